/*
 * Gives JpegLsCodec CharLS's parameter block and result codes. JlsParameters declares only the
 * fields JpegLsCodec sets, at fixed offsets in an 88-byte block. ApiResult lets Check turn a
 * failed call's code into a name.
 */
using System.Runtime.InteropServices;

/// <summary>
/// CharLS's parameters, 88 bytes on 64-bit.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
internal struct JlsParameters
{
	/// <summary>
	/// Only the fields JpegLsCodec sets are declared; the rest of the 88 bytes stay zero when the
	/// struct starts as default.
	/// </summary>
	[FieldOffset(0)]
	internal int width;

	[FieldOffset(4)]
	internal int height;

	[FieldOffset(8)]
	internal int bitsPerSample;

	[FieldOffset(16)]
	internal int components;
}

namespace charls
{
	/// <summary>
	/// CharLS 2.4's result codes.
	/// </summary>
	internal enum ApiResult
	{
		/// <summary>
		/// Check compares against success only; any other result is printed by its name here, and a
		/// code not listed prints as its number.
		/// </summary>
		success = 0,
		invalid_argument = 1,
		parameter_value_not_supported = 2,
		destination_buffer_too_small = 3,
		source_buffer_too_small = 4,
		invalid_encoded_data = 5,
		too_much_encoded_data = 6,
		invalid_operation = 7,
		bit_depth_for_transform_not_supported = 8,
		color_transform_not_supported = 9,
		encoding_not_supported = 10,
		unknown_jpeg_marker_found = 11,
		jpeg_marker_start_byte_not_found = 12,
		not_enough_memory = 13,
		unexpected_failure = 14,
		start_of_image_marker_not_found = 15,
		unexpected_marker_found = 16,
		invalid_marker_segment_size = 17,
		duplicate_start_of_image_marker = 18,
		duplicate_start_of_frame_marker = 19,
		duplicate_component_id_in_sof_segment = 20,
		unexpected_end_of_image_marker = 21,
		invalid_jpegls_preset_parameter_type = 22,
		jpegls_preset_extended_parameter_type_not_supported = 23,
		missing_end_of_spiff_directory = 24,
		unexpected_restart_marker = 25,
		restart_marker_not_found = 26,
		callback_failed = 27,
		end_of_image_marker_not_found = 28,
		invalid_spiff_header = 29,
		invalid_argument_width = 100,
		invalid_argument_height = 101,
		invalid_argument_component_count = 102,
		invalid_argument_bits_per_sample = 103,
		invalid_argument_interleave_mode = 104,
		invalid_argument_near_lossless = 105,
		invalid_argument_jpegls_pc_parameters = 106,
		invalid_argument_size = 110,
		invalid_argument_color_transformation = 111,
		invalid_argument_stride = 112,
		invalid_argument_encoding_options = 113,
		invalid_parameter_width = 200,
		invalid_parameter_height = 201,
		invalid_parameter_component_count = 202,
		invalid_parameter_bits_per_sample = 203,
		invalid_parameter_interleave_mode = 204,
		invalid_parameter_near_lossless = 205,
		invalid_parameter_jpegls_preset_parameters = 206
	}
}
