/// <summary>
/// One build of the IJG library, 8, 12 or 16-bit, through the file's jpeg_*_N wrappers. A row's
/// samples are one byte each in the 8-bit build and two in the others.
/// </summary>
internal abstract unsafe class IjgBuild
{
	/// <summary>
	/// One shared instance per build, in the order 8, 12, 16, and Program runs a round trip through
	/// each in that order; the subclasses keep no fields, so one instance serves any number of
	/// calls.
	/// </summary>
	internal static readonly IjgBuild[] All = { new Build8(), new Build12(), new Build16() };

	/// <summary>
	/// The build's sample precision; Program also uses it for the gradient, so each build gets
	/// samples up to 2^Bits - 1, e.g. 4095 at 12 bits.
	/// </summary>
	internal abstract int Bits { get; }

	/// <summary>
	/// Bytes per sample in the row buffers that JpegCodec fills and reads: 1 for 8 bits and 2 for
	/// 12 and 16, whose builds both take rows of 16-bit values.
	/// </summary>
	internal int SampleSize => Bits > 8 ? 2 : 1;

	/// <summary>
	/// Fills the given error manager with the build's standard handlers and returns it. JpegCodec
	/// stores the result in err before CreateCompress or CreateDecompress, then replaces
	/// error_exit.
	/// </summary>
	internal abstract jpeg_error_mgr* StdError(jpeg_error_mgr* err);

	internal abstract void CreateCompress(jpeg_compress_struct* cinfo);

	internal abstract void SetDefaults(jpeg_compress_struct* cinfo);

	internal abstract void SimpleLossless(jpeg_compress_struct* cinfo);

	internal abstract void StartCompress(jpeg_compress_struct* cinfo);

	internal abstract void WriteScanline(jpeg_compress_struct* cinfo, void* row);

	internal abstract void FinishCompress(jpeg_compress_struct* cinfo);

	internal abstract void DestroyCompress(jpeg_compress_struct* cinfo);

	internal abstract void CreateDecompress(jpeg_decompress_struct* dinfo);

	internal abstract int ReadHeader(jpeg_decompress_struct* dinfo);

	internal abstract int StartDecompress(jpeg_decompress_struct* dinfo);

	internal abstract uint ReadScanline(jpeg_decompress_struct* dinfo, void* row);

	internal abstract void DestroyDecompress(jpeg_decompress_struct* dinfo);

	internal abstract int ResyncToRestart(jpeg_decompress_struct* dinfo, int desired);

	/// <summary>
	/// Each override forwards to the _8 wrapper for the same step; the other two builds use their
	/// own suffix and row pointer type.
	/// </summary>
	private sealed class Build8 : IjgBuild
	{
		internal override int Bits => 8;
		internal override jpeg_error_mgr* StdError(jpeg_error_mgr* err) => Module1.jpeg_std_error_8(err);
		internal override void CreateCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_create_compress_8(cinfo);
		internal override void SetDefaults(jpeg_compress_struct* cinfo) => Module1.jpeg_set_defaults_8(cinfo);
		/// <summary>
		/// The arguments 1 and 0 are the predictor and the point transform, the same in all three
		/// builds; a point transform of 0 keeps every bit of each sample.
		/// </summary>
		internal override void SimpleLossless(jpeg_compress_struct* cinfo) => Module1.jpeg_simple_lossless_8(cinfo, 1, 0);
		/// <summary>
		/// The 1 asks the library to write all tables, so the stream stands alone.
		/// </summary>
		internal override void StartCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_start_compress_8(cinfo, 1);
		/// <summary>
		/// &amp;row is the address of the parameter itself, so the one row pointer becomes a
		/// one-entry row array, and the count of 1 writes exactly that row. The library then
		/// advances next_scanline, which drives JpegCodec's loop.
		/// </summary>
		internal override void WriteScanline(jpeg_compress_struct* cinfo, void* row) => Module1.jpeg_write_scanlines_8(cinfo, (byte**)&row, 1u);
		internal override void FinishCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_finish_compress_8(cinfo);
		internal override void DestroyCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_destroy_compress_8(cinfo);
		internal override void CreateDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_create_decompress_8(dinfo);
		/// <summary>
		/// The 1 requires an image, so a stream that holds only tables leads to an error through
		/// error_exit.
		/// </summary>
		internal override int ReadHeader(jpeg_decompress_struct* dinfo) => Module1.jpeg_read_header_8(dinfo, 1);
		internal override int StartDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_start_decompress_8(dinfo);
		/// <summary>
		/// Uses the same one-entry row array as WriteScanline; it returns the count of rows read,
		/// which JpegCodec ignores, relying on output_scanline instead.
		/// </summary>
		internal override uint ReadScanline(jpeg_decompress_struct* dinfo, void* row) => Module1.jpeg_read_scanlines_8(dinfo, (byte**)&row, 1u);
		internal override void DestroyDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_destroy_decompress_8(dinfo);
		/// <summary>
		/// JpegCodec installs this as the source manager's resync_to_restart, so restart-marker
		/// recovery uses the build that decodes.
		/// </summary>
		internal override int ResyncToRestart(jpeg_decompress_struct* dinfo, int desired) => Module1.jpeg_resync_to_restart_8(dinfo, desired);
	}

	private sealed class Build12 : IjgBuild
	{
		internal override int Bits => 12;
		internal override jpeg_error_mgr* StdError(jpeg_error_mgr* err) => Module1.jpeg_std_error_12(err);
		internal override void CreateCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_create_compress_12(cinfo);
		internal override void SetDefaults(jpeg_compress_struct* cinfo) => Module1.jpeg_set_defaults_12(cinfo);
		internal override void SimpleLossless(jpeg_compress_struct* cinfo) => Module1.jpeg_simple_lossless_12(cinfo, 1, 0);
		internal override void StartCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_start_compress_12(cinfo, 1);
		/// <summary>
		/// The 12-bit wrapper takes short rows; JpegCodec writes ushort values into the same bytes,
		/// and samples up to 4095 have the same bits either way.
		/// </summary>
		internal override void WriteScanline(jpeg_compress_struct* cinfo, void* row) => Module1.jpeg_write_scanlines_12(cinfo, (short**)&row, 1u);
		internal override void FinishCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_finish_compress_12(cinfo);
		internal override void DestroyCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_destroy_compress_12(cinfo);
		internal override void CreateDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_create_decompress_12(dinfo);
		internal override int ReadHeader(jpeg_decompress_struct* dinfo) => Module1.jpeg_read_header_12(dinfo, 1);
		internal override int StartDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_start_decompress_12(dinfo);
		internal override uint ReadScanline(jpeg_decompress_struct* dinfo, void* row) => Module1.jpeg_read_scanlines_12(dinfo, (short**)&row, 1u);
		internal override void DestroyDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_destroy_decompress_12(dinfo);
		internal override int ResyncToRestart(jpeg_decompress_struct* dinfo, int desired) => Module1.jpeg_resync_to_restart_12(dinfo, desired);
	}

	private sealed class Build16 : IjgBuild
	{
		internal override int Bits => 16;
		internal override jpeg_error_mgr* StdError(jpeg_error_mgr* err) => Module1.jpeg_std_error_16(err);
		internal override void CreateCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_create_compress_16(cinfo);
		internal override void SetDefaults(jpeg_compress_struct* cinfo) => Module1.jpeg_set_defaults_16(cinfo);
		internal override void SimpleLossless(jpeg_compress_struct* cinfo) => Module1.jpeg_simple_lossless_16(cinfo, 1, 0);
		internal override void StartCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_start_compress_16(cinfo, true);
		/// <summary>
		/// The 16-bit wrapper takes ushort rows, matching the values JpegCodec writes.
		/// </summary>
		internal override void WriteScanline(jpeg_compress_struct* cinfo, void* row) => Module1.jpeg_write_scanlines_16(cinfo, (ushort**)&row, 1u);
		internal override void FinishCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_finish_compress_16(cinfo);
		internal override void DestroyCompress(jpeg_compress_struct* cinfo) => Module1.jpeg_destroy_compress_16(cinfo);
		internal override void CreateDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_create_decompress_16(dinfo);
		internal override int ReadHeader(jpeg_decompress_struct* dinfo) => Module1.jpeg_read_header_16(dinfo, 1);
		internal override int StartDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_start_decompress_16(dinfo);
		internal override uint ReadScanline(jpeg_decompress_struct* dinfo, void* row) => Module1.jpeg_read_scanlines_16(dinfo, (ushort**)&row, 1u);
		internal override void DestroyDecompress(jpeg_decompress_struct* dinfo) => Module1.jpeg_destroy_decompress_16(dinfo);
		internal override int ResyncToRestart(jpeg_decompress_struct* dinfo, int desired) => Module1.jpeg_resync_to_restart_16(dinfo, desired);
	}
}
