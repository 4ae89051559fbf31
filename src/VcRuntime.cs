using System.Runtime.InteropServices;

// The Microsoft C runtime types that the module takes by pointer, with their 64-bit sizes.

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
}

/// <summary>
/// The exception record's pointer, then the context record's.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _EXCEPTION_POINTERS
{
}

/// <summary>
/// A C++ exception's record: its exception code comes first.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct EHExceptionRecord
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct __std_exception_data
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _iobuf
{
}
