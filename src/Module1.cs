using System;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;

/// <summary>
/// The module's start, its process-wide state and the exit lists' runs.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// How many domains have loaded the module.
	/// </summary>
	internal static int domainCount;

	/// <summary>
	/// The per-process part is initialized.
	/// </summary>
	internal static bool perProcessInitialized;

	/// <summary>
	/// The native part is initialized.
	/// </summary>
	internal static bool nativeInitialized;

	/// <summary>
	/// The native part was initialized by this module, so CRT teardown is owed.
	/// </summary>
	internal static bool ownsNativeStartup;

	/// <summary>
	/// The flag GetModuleFlag reports.
	/// </summary>
	internal static bool moduleFlag;

	/// <summary>
	/// The DllMain call in progress: none unless one sets it.
	/// </summary>
	internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	/// <summary>
	/// The process-wide exit list: begin and end, both stored encoded, and capacity in entries.
	/// </summary>
	internal static unsafe void** __onexitbegin_m;

	internal static unsafe void** __onexitend_m;

	internal static uint __exit_list_size_m;

	internal enum __scrt_native_startup_state
	{
		__scrt_uninitialized,
		__scrt_initializing,
		__scrt_initialized
	}

	[SecuritySafeCritical]
	static unsafe Module1()
	{
		LanguageSupport languageSupport;
		ConstructLanguageSupport(&languageSupport);
		try
		{
			InitializeLanguageSupport(&languageSupport);
		}
		finally
		{
			DestructLanguageSupport(&languageSupport);
		}
	}

	/// <summary>
	/// The module has a per-process part to initialize: the process-wide exit list.
	/// </summary>
	internal static bool HasPerProcess()
	{
		return true;
	}

	/// <summary>
	/// The module has a native part to initialize: the C runtime state that NativeExitCallback
	/// tears down.
	/// </summary>
	internal static bool HasNative()
	{
		return true;
	}

	/// <summary>
	/// The start-up steps. Each sets its message first, so that a failure reports it.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void RunStartupSteps(LanguageSupport* b)
	{
		SetHandleString((gcroot*)b, "The C++ module failed to load during vtable initialization.\n");
		vtablesProgress = Progress.Started;
		// No native vtables need fixing up here.
		vtablesProgress = Progress.Finished;
		isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
		if (isDefaultDomain)
		{
			InitializeDefaultAppDomain(b);
		}
		if (HasNative() && !nativeInitialized)
		{
			SetHandleString((gcroot*)b, "The C++ module failed to load during native initialization.\n");
			nativeProgress = Progress.Started;
			if (__scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_uninitialized)
			{
				__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_initializing;
				// The codecs' libraries initialize themselves, so no native initializers run here.
				__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_initialized;
				ownsNativeStartup = true;
			}
			nativeInitialized = true;
			nativeProgress = Progress.Finished;
		}
		if (HasPerProcess() && !perProcessInitialized)
		{
			SetHandleString((gcroot*)b, "The C++ module failed to load during process initialization.\n");
			perProcessProgress = Progress.Started;
			_initatexit_m();
			perProcessInitialized = true;
			perProcessProgress = Progress.Finished;
		}
		SetHandleString((gcroot*)b, "The C++ module failed to load during appdomain initialization.\n");
		perAppDomainProgress = Progress.Started;
		_initatexit_app_domain();
		perAppDomainProgress = Progress.Finished;
		InitializeUninitializer(b);
		initializedFlag = 1;
	}

	/// <summary>
	/// Runs DefaultDomainCallback. InitializeDefaultAppDomain calls it, in the default domain only.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe void RunDefaultDomainCallback()
	{
		DefaultDomainCallback(null);
	}

	/// <summary>
	/// The process-wide teardown that the last domain to leave runs.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void RunProcessTeardown()
	{
		if (perProcessProgress != Progress.NotStarted || nativeProgress != Progress.NotStarted)
		{
			NativeExitCallback(null);
		}
	}

	[SecurityCritical]
	internal static unsafe void _app_exit_callback()
	{
		if (__exit_list_size_app_domain != 0)
		{
			__exit_list_size_app_domain = 0;
			RunExitList((void**)DecodePointer(__onexitbegin_app_domain), (void**)DecodePointer(__onexitend_app_domain));
		}
	}

	[SecurityCritical]
	internal static unsafe void _exit_callback()
	{
		if (__exit_list_size_m != 0)
		{
			__exit_list_size_m = 0;
			RunExitList((void**)DecodePointer(__onexitbegin_m), (void**)DecodePointer(__onexitend_m));
		}
	}

	/// <summary>
	/// Runs a list's entries last registered first, then frees it and drops the globals reference
	/// that its set-up took.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void RunExitList(void** begin, void** end)
	{
		try
		{
			while (end > begin)
			{
				((delegate*<void>)*--end)();
			}
		}
		finally
		{
			Marshal.FreeHGlobal(new IntPtr(begin));
			ReleaseGlobals();
		}
	}

	[SecurityCritical]
	internal static unsafe void AllocateGlobalsHandle(object value)
	{
		globalsHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	[SecurityCritical]
	internal static object GetGlobals()
	{
		ValueType handle = GetGlobalsHandle();
		return (handle == null) ? null : ((GCHandle)handle).Target;
	}

	[SecurityCritical]
	internal static unsafe void FreeGlobalsHandle()
	{
		GCHandle handle = (GCHandle)GetGlobalsHandle();
		globalsHandle = null;
		handle.Free();
	}

	internal static void ThrowBadArrayNewLength()
	{
		throw new OutOfMemoryException("bad array new length");
	}

	/// <summary>
	/// Destroys count elements of size bytes each, last first.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void __ehvec_dtor(void* ptr, uint size, uint count, delegate*<void*,void> destructor)
	{
		byte* element = (byte*)ptr + (ulong)size * count;
		while (count-- != 0)
		{
			element -= size;
			destructor(element);
		}
	}
}
