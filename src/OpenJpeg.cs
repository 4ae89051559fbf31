using System.Runtime.InteropServices;

// OpenJPEG's types, with the layout of OpenJPEG 2.5 on 64-bit, and the handle that the Opj_*
// wrappers build.

internal enum CODEC_FORMAT
{
	CODEC_UNKNOWN = -1,
	CODEC_J2K = 0,
	CODEC_JPT = 1,
	CODEC_JP2 = 2
}

internal enum COLOR_SPACE
{
	CLRSPC_UNKNOWN = -1,
	CLRSPC_UNSPECIFIED = 0,
	CLRSPC_SRGB = 1,
	CLRSPC_GRAY = 2,
	CLRSPC_SYCC = 3,
	CLRSPC_EYCC = 4,
	CLRSPC_CMYK = 5
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
internal unsafe struct opj_image
{
	[FieldOffset(8)]
	internal uint x1;

	[FieldOffset(12)]
	internal uint y1;

	/// <summary>
	/// The components, 64 bytes each, with their samples as ints from offset 48.
	/// </summary>
	[FieldOffset(24)]
	internal void* comps;
}

[StructLayout(LayoutKind.Explicit, Size = 36)]
internal struct opj_image_comptparm
{
	[FieldOffset(0)]
	internal uint dx;

	[FieldOffset(4)]
	internal uint dy;

	[FieldOffset(8)]
	internal uint w;

	[FieldOffset(12)]
	internal uint h;

	[FieldOffset(24)]
	internal uint prec;
}

[StructLayout(LayoutKind.Explicit, Size = 18720)]
internal unsafe struct opj_cparameters
{
	[FieldOffset(20)]
	internal int cp_disto_alloc;

	[FieldOffset(4796)]
	internal int tcp_numlayers;

	[FieldOffset(4800)]
	internal fixed float tcp_rates[100];

	[FieldOffset(5600)]
	internal int numresolution;
}

[StructLayout(LayoutKind.Sequential, Size = 8252)]
internal struct opj_dparameters
{
}

/// <summary>
/// The error, warning and info handlers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct opj_event_mgr
{
}

internal struct opj_stream_private
{
}

/// <summary>
/// The fields that the compress and decompress handles share: the event manager and its context,
/// whether the handle decompresses, the codec format, and one slot for each codec.
/// </summary>
internal unsafe struct opj_common_struct
{
	internal opj_event_mgr* event_mgr;

	internal void* client_data;

	internal int is_decompressor;

	internal CODEC_FORMAT codec_format;

	internal void** j2k_handle;

	internal void** jp2_handle;

	internal void** mj2_handle;
}

internal struct opj_cinfo
{
	internal opj_common_struct common;
}

internal struct opj_dinfo
{
	internal opj_common_struct common;
}
