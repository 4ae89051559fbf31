using System.Runtime.InteropServices;

// The C++ standard library types that the helpers take by pointer, with their 64-bit sizes.
namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct exception_ptr
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Container_base0
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Fake_allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct _Fake_proxy_ptr_impl
	{
	}

	internal unsafe struct _Iterator_base12
	{
		internal void* _Myproxy;

		internal _Iterator_base12* _Mynextiter;
	}

	/// <summary>
	/// The string: up to 15 chars inline in _Bx, else a heap pointer in its first word.
	/// </summary>
	internal struct basic_string
	{
		internal _String_val._Bxty _Bx;

		internal uint _Mysize;

		internal uint _Myres;
	}

	/// <summary>
	/// The string's value.
	/// </summary>
	internal struct _String_val
	{
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe struct _Bxty
		{
			[FieldOffset(0)]
			internal fixed sbyte _Buf[16];

			[FieldOffset(0)]
			internal sbyte* _Ptr;
		}

		internal _Bxty _Bx;

		internal uint _Mysize;

		internal uint _Myres;
	}

	/// <summary>
	/// The pair of the allocator, which takes no room, and the string's value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct _Compressed_pair
	{
	}

	/// <summary>
	/// The string's allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct allocator
	{
	}
}
