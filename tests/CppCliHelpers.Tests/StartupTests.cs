/*
 * Exercises the module's start and shut-down on its shared static state. The helper methods
 * register callbacks on the app-domain or the process exit list through _atexit_helper. Restart
 * clears the initialized and uninitialized flags and reruns InitializeLanguageSupport, so a test
 * that tears the module down leaves it started again. The registered callbacks append to one
 * shared list of calls, and the unload test reads that list back in order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using CrtImplementationDetails;
using Xunit;

/// <summary>
/// The module's start, its exit lists, its globals lock and its shut-down, all on the module's own
/// state: each test that tears the module down starts it again through InitializeLanguageSupport.
/// </summary>
public unsafe class StartupTests
{
	private static readonly List<string> calls = new();

	private static void First() => calls.Add("first");

	private static void Second() => calls.Add("second");

	private static void Process() => calls.Add("process");

	private static void Throws() => throw new InvalidOperationException("exit callback failed");

	/// <summary>
	/// Each exit list is a size, an end pointer and a begin pointer held in Module1's statics;
	/// fixed pins them so _atexit_helper can update them in place.
	/// </summary>
	private static int RegisterForAppDomain(delegate*<void> func)
	{
		fixed (uint* size = &Module1.__exit_list_size_app_domain)
		fixed (void*** end = &Module1.__onexitend_app_domain)
		fixed (void*** begin = &Module1.__onexitbegin_app_domain)
		{
			return Module1._atexit_helper(func, size, end, begin);
		}
	}

	private static int RegisterForProcess(delegate*<void> func)
	{
		fixed (uint* size = &Module1.__exit_list_size_m)
		fixed (void*** end = &Module1.__onexitend_m)
		fixed (void*** begin = &Module1.__onexitbegin_m)
		{
			return Module1._atexit_helper(func, size, end, begin);
		}
	}

	private static void Restart()
	{
		Module1.ResetInitializedFlag();
		Module1.ResetUninitializedFlag();
		LanguageSupport languageSupport;
		Module1.ConstructLanguageSupport(&languageSupport);
		try
		{
			Module1.InitializeLanguageSupport(&languageSupport);
		}
		finally
		{
			// The finally releases the language support even when the start throws.
			Module1.DestructLanguageSupport(&languageSupport);
		}
	}

	[Fact]
	public void FirstUseStartsTheModule()
	{
		Assert.Equal(1, Module1.initializedFlag);
		Assert.True(Module1.perProcessInitialized && Module1.nativeInitialized && Module1.ownsNativeStartup);
		Assert.Equal(Module1.__scrt_native_startup_state.__scrt_initialized, Module1.__scrt_current_native_startup_state);
		Assert.Equal(new[] { Progress.Finished, Progress.Finished, Progress.Finished, Progress.Finished }, new[] { Module1.vtablesProgress, Module1.nativeProgress, Module1.perProcessProgress, Module1.perAppDomainProgress });
		Assert.True(Module1.HasGlobals());
		Assert.True(Module1.__scrt_is_safe_for_managed_code());

		LanguageSupport languageSupport;
		Module1.ConstructLanguageSupport(&languageSupport);
		// After this call, the handle in the language support holds the message for a failed start
		// of the default domain.
		Module1.InitializeDefaultAppDomain(&languageSupport);
		Assert.Equal("The C++ module failed to load while attempting to initialize the default appdomain.\n", Module1.GetHandleString((gcroot*)&languageSupport));
		Module1.DestructLanguageSupport(&languageSupport);
	}

	[Fact]
	public void CleanupAfterAFailedStartReportsBothExceptions()
	{
		// The throwing callback sits on the app-domain list, so the clean-up's run of that list
		// fails.
		Assert.Equal(0, RegisterForAppDomain(&Throws));
		Exception inner = new ModuleLoadException("The C++ module failed to load.\n");
		LanguageSupport languageSupport;
		ModuleLoadExceptionHandlerException thrown = null;
		try
		{
			// Cleanup throws a new exception that has the passed exception as its inner one and
			// the callback's failure as its nested one.
			Module1.Cleanup(&languageSupport, inner);
		}
		catch (ModuleLoadExceptionHandlerException e)
		{
			thrown = e;
		}
		// Restarting before the asserts leaves the module started even when an assertion fails.
		Restart();

		Assert.NotNull(thrown);
		Assert.Same(inner, thrown.InnerException);
		Assert.Equal("exit callback failed", thrown.NestedException.Message);
	}

	[Fact]
	public void DomainUnloadRunsTheExitListsOnceLastRegisteredFirst()
	{
		calls.Clear();
		RegisterForAppDomain(&First);
		RegisterForAppDomain(&Second);
		RegisterForProcess(&Process);

		Module1.DomainUnload(null, EventArgs.Empty);
		// The second unload finds the lists empty, so no callback runs twice.
		Module1.DomainUnload(null, EventArgs.Empty);

		// The app-domain list runs last registered first, and the process list runs after it.
		Assert.Equal(new[] { "second", "first", "process" }, calls);
		Assert.Equal(0, Module1.domainCount);
		Assert.False(Module1.perProcessInitialized || Module1.nativeInitialized || Module1.ownsNativeStartup);
		Assert.Equal(Module1.__scrt_native_startup_state.__scrt_uninitialized, Module1.__scrt_current_native_startup_state);
		Assert.False(Module1.HasGlobals());
		// After shut-down the check reports true, and once the module has started again it reports
		// false.
		Assert.True(Module1.CheckNativeStartupState());

		Restart();

		Assert.False(Module1.CheckNativeStartupState());
		Assert.Equal(1, Module1.domainCount);
		// The earlier callbacks were used up by the unload, so the restart adds no calls.
		Assert.Equal(new[] { "second", "first", "process" }, calls);
	}

	[Fact]
	public void RegistrationGrowsPastThirtyTwoEntriesAndKeepsTheirOrder()
	{
		uint size = 32u;
		// The list starts full at 32 slots, so the 33rd registration has to grow it. begin and end
		// are kept in encoded form.
		void** begin = (void**)Module1.EncodePointer(Marshal.AllocHGlobal(32 * IntPtr.Size).ToPointer());
		void** end = begin;

		for (int i = 1; i <= 40; i++)
		{
			Assert.Equal(0, Module1._atexit_helper((delegate*<void>)i, &size, &end, &begin));
		}
		// A null callback is refused with -1.
		Assert.Equal(-1, Module1._atexit_helper(null, &size, &end, &begin));

		void** first = (void**)Module1.DecodePointer(begin);
		// Forty entries grew the capacity from 32 to 64, and the entries stay in registration
		// order.
		Assert.Equal(64u, size);
		Assert.Equal(40, (int)((void**)Module1.DecodePointer(end) - first));
		for (int i = 0; i < 40; i++)
		{
			Assert.Equal(i + 1, (int)first[i]);
		}
		Marshal.FreeHGlobal(new IntPtr(first));
	}

	[Fact]
	public void GlobalsLockIsCountedAndGoesWithItsLastReference()
	{
		// After the acquire below there are count+1 references, so the release loop runs count+1
		// times to bring the count to zero.
		int count = Module1.globalsRefCount;
		Assert.True(Module1.AcquireGlobals());
		Assert.Equal(count + 1, Module1.globalsRefCount);
		Assert.True(Module1.TryEnterGlobalsLock());
		Assert.True(Monitor.IsEntered(Module1.GetGlobals()));
		Assert.True(Module1.TryExitGlobalsLock());
		Assert.False(Monitor.IsEntered(Module1.GetGlobals()));

		for (int i = 0; i <= count; i++)
		{
			Module1.ReleaseGlobals();
		}
		bool hadGlobals = Module1.HasGlobals();
		// With the globals gone, neither the lock nor a registration is possible, and the
		// registration reports -1.
		bool entered = Module1.TryEnterGlobalsLock();
		uint size = 32u;
		void** list = null;
		int registered = Module1._atexit_helper(&First, &size, &list, &list);
		// Acquiring count times restores the starting reference count for the other tests.
		for (int i = 0; i < count; i++)
		{
			Module1.AcquireGlobals();
		}

		Assert.False(hadGlobals);
		Assert.False(entered);
		Assert.Equal(-1, registered);
		Assert.Equal(count, Module1.globalsRefCount);
		Assert.True(Module1.HasGlobals());
	}
}
