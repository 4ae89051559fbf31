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
	internal static int mg;

	/// <summary>
	/// The per-process part is initialized.
	/// </summary>
	internal static bool mf;

	/// <summary>
	/// The native part is initialized.
	/// </summary>
	internal static bool mm;

	/// <summary>
	/// The native part was initialized by this module, so CRT teardown is owed.
	/// </summary>
	internal static bool mj;

	/// <summary>
	/// The flag GetModuleFlag reports.
	/// </summary>
	internal static bool md;

	/// <summary>
	/// The DllMain call in progress: none unless one sets it.
	/// </summary>
	internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	/// <summary>
	/// The process-wide exit list: begin and end, both stored encoded, and capacity in entries.
	/// </summary>
	internal static unsafe void** mw;

	internal static unsafe void** na;

	internal static uint mx;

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
	internal static bool rl()
	{
		return true;
	}

	/// <summary>
	/// The module has a native part to initialize: the C runtime state that NativeExitCallback
	/// tears down.
	/// </summary>
	internal static bool rm()
	{
		return true;
	}

	/// <summary>
	/// The start-up steps. Each sets its message first, so that a failure reports it.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void sd(LanguageSupport* b)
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
		if (rm() && !mm)
		{
			SetHandleString((gcroot*)b, "The C++ module failed to load during native initialization.\n");
			nativeProgress = Progress.Started;
			if (__scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_uninitialized)
			{
				__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_initializing;
				// The codecs' libraries initialize themselves, so no native initializers run here.
				__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_initialized;
				mj = true;
			}
			mm = true;
			nativeProgress = Progress.Finished;
		}
		if (rl() && !mf)
		{
			SetHandleString((gcroot*)b, "The C++ module failed to load during process initialization.\n");
			perProcessProgress = Progress.Started;
			_initatexit_m();
			mf = true;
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
	/// Runs DefaultDomainCallback, from the default domain, where sd calls it.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe void rp()
	{
		DefaultDomainCallback(null);
	}

	/// <summary>
	/// The process-wide teardown that the last domain to leave runs.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void sg()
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
		if (mx != 0)
		{
			mx = 0;
			RunExitList((void**)DecodePointer(mw), (void**)DecodePointer(na));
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
	internal static unsafe void ss(object value)
	{
		globalsHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	[SecurityCritical]
	internal static object st()
	{
		ValueType handle = GetGlobalsHandle();
		return (handle == null) ? null : ((GCHandle)handle).Target;
	}

	[SecurityCritical]
	internal static unsafe void su()
	{
		GCHandle handle = (GCHandle)GetGlobalsHandle();
		globalsHandle = null;
		handle.Free();
	}

	internal static void no()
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
