using System.Runtime.InteropServices;

// The IJG library's types, with the layout of its 8, 12 and 16-bit builds on 64-bit.

internal enum J_COLOR_SPACE
{
	JCS_UNKNOWN,
	JCS_GRAYSCALE,
	JCS_RGB,
	JCS_YCbCr,
	JCS_CMYK,
	JCS_YCCK
}

[StructLayout(LayoutKind.Explicit, Size = 168)]
internal struct jpeg_error_mgr
{
	[FieldOffset(0)]
	internal System.IntPtr error_exit;

	/// <summary>
	/// Writes the message text into a buffer of 200 chars.
	/// </summary>
	[FieldOffset(24)]
	internal System.IntPtr format_message;
}

[StructLayout(LayoutKind.Explicit, Size = 512)]
internal unsafe struct jpeg_compress_struct
{
	[FieldOffset(0)]
	internal jpeg_error_mgr* err;

	[FieldOffset(40)]
	internal void* dest;

	[FieldOffset(48)]
	internal uint image_width;

	[FieldOffset(52)]
	internal uint image_height;

	[FieldOffset(56)]
	internal int input_components;

	[FieldOffset(60)]
	internal J_COLOR_SPACE in_color_space;

	[FieldOffset(304)]
	internal uint next_scanline;
}

[StructLayout(LayoutKind.Explicit, Size = 624)]
internal unsafe struct jpeg_decompress_struct
{
	[FieldOffset(0)]
	internal jpeg_error_mgr* err;

	[FieldOffset(40)]
	internal void* src;

	[FieldOffset(136)]
	internal uint output_width;

	[FieldOffset(140)]
	internal uint output_height;

	[FieldOffset(148)]
	internal int output_components;

	[FieldOffset(168)]
	internal uint output_scanline;
}
