/*
 * Checks Module1's string, allocation, comparison, GUID, array-destruction and exception-filter
 * helpers against memory the tests build by hand. Destroy appends each element it is given to a
 * shared list, so the order of destruction can be read back.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The string, allocator, comparison, GUID, array-destruction and exception-filter helpers.
/// </summary>
public unsafe class HelperTests
{
	private static readonly List<long> destroyed = new();

	/// <summary>
	/// Reads the element as a long, matching the 8-byte elements passed to __ehvec_dtor.
	/// </summary>
	private static void Destroy(void* element) => destroyed.Add(*(long*)element);

	[Fact]
	public void StringsKeepFifteenCharsInlineAndAHeapPointerFromCapacitySixteen()
	{
		std.basic_string text;
		Module1.TidyInitString(&text);
		std._String_val* value = (std._String_val*)&text;
		Assert.Equal(0u, text._Mysize);
		Assert.Equal(0, text._Bx._Buf[0]);
		Assert.False(Module1.IsLargeString(value));
		// A small string's pointer is the string's own address, since the inline buffer sits at
		// offset 0.
		Assert.True(Module1.GetStringPointer(value) == (sbyte*)&text);

		sbyte* heap = Module1.AllocateChars(null, 32u);
		value->_Bx._Ptr = heap;
		// Capacity 16 is the first that counts as large, so the pointer now comes from _Ptr.
		value->_Myres = 16u;
		Assert.True(Module1.IsLargeString(value));
		Assert.True(Module1.GetStringPointer(value) == heap);

		heap[0] = (sbyte)'a';
		heap[1] = (sbyte)'b';
		heap[2] = (sbyte)'c';
		// The ranges overlap: moving "ab" one place right gives "aab", and the destination is
		// returned.
		Assert.True(Module1.MoveChars(heap + 1, heap, 2u) == heap + 1);
		Assert.Equal("aab", new string(heap, 0, 3));
	}

	[Fact]
	public void AllocatorsGiveNullForZeroAndAlignLargeBlocksAboveTheirRawAddress()
	{
		Assert.True(Module1.AllocateBytes(0u) == null);
		Assert.True(Module1.AllocateChars(null, 0u) == null);
		Assert.True(Module1.AllocateBytes(4095u) != null);

		byte* block = (byte*)Module1.AllocateBytes(4096u);
		// The raw allocation address is stored in the word just before the aligned block.
		byte* raw = *(byte**)(block - IntPtr.Size);
		Assert.Equal(0L, (long)block % 32);
		// The gap is at least one pointer, which holds that word, and at most 31 bytes more for
		// the alignment to 32.
		Assert.InRange((long)(block - raw), IntPtr.Size, IntPtr.Size + 31);

		Assert.Throws<OutOfMemoryException>(() => Module1.AllocateAligned(uint.MaxValue - 8u));
	}

	[Fact]
	public void MinOfAndMaxOfReturnTheLeftOnATie()
	{
		uint left = 7u;
		uint right = 7u;
		Assert.True(Module1.MinOf(&left, &right) == &left);
		Assert.True(Module1.MaxOf(&left, &right) == &left);
	}

	[Fact]
	public void FromGuidReadsTheNativeLayout()
	{
		Guid guid = new("00112233-4455-6677-8899-aabbccddeeff");
		// The first three GUID fields are stored with their bytes reversed, and the last eight
		// bytes are in order.
		byte[] native = { 0x33, 0x22, 0x11, 0x00, 0x55, 0x44, 0x77, 0x66, 0x88, 0x99, 0xaa, 0xbb, 0xcc, 0xdd, 0xee, 0xff };
		fixed (byte* bytes = native)
		{
			Assert.Equal(guid, Module1.FromGuid((_GUID*)bytes));
		}
	}

	[Fact]
	public void VectorDestructorDestroysTheLastElementFirst()
	{
		destroyed.Clear();
		long* elements = stackalloc long[] { 1, 2, 3 };
		Module1.__ehvec_dtor(elements, 8u, 3, &Destroy);
		Assert.Equal(new long[] { 3, 2, 1 }, destroyed);
	}

	[Fact]
	public void TerminateFilterPassesOnAnExceptionThatIsNotACppOne()
	{
		int* record = stackalloc int[16];
		record[0] = unchecked((int)0xC0000005);
		void** pointers = stackalloc void*[] { record, null };
		// The filter returns 0 for a record whose code is not the C++ one and leaves the current
		// exception unset.
		Assert.Equal(0, Module1.TerminateFilter((_EXCEPTION_POINTERS*)pointers));
		Assert.True(*Module1.__current_exception() == null);
	}
}
