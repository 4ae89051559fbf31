/*
 * Compresses a grey image with one IJG build into a growing unmanaged buffer, then decompresses
 * the bytes from a pinned array, one scanline at a time in both directions. Each call builds its
 * error manager and its source or destination manager on the stack and points the library's
 * structure at them. It also swaps error_exit for ErrorExit, so a library error throws a
 * CodecException that unwinds through finally blocks that destroy the structure and free the
 * buffers. The callbacks live in static delegate fields, and Decompress keeps its build-bound
 * resync delegate alive until the structure is destroyed.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// JPEG through one IJG build, with a memory destination and source, and an error_exit that hands
/// the library's message back to the caller instead of ending the process.
/// </summary>
internal static unsafe class JpegCodec
{
	/// <summary>
	/// Runs after SetDefaults and before StartCompress, so it can change any default; Program
	/// passes the build's SimpleLossless.
	/// </summary>
	internal delegate void CompressionSetup(jpeg_compress_struct* cinfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void CommonCallback(void* cinfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate int BooleanCallback(void* cinfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void SkipCallback(void* dinfo, long count);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate int ResyncCallback(jpeg_decompress_struct* dinfo, int desired);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void FormatMessageCallback(void* cinfo, sbyte* buffer);

	/// <summary>
	/// jpeg_destination_mgr, then the buffer that it fills.
	/// </summary>
	private struct MemoryDestination
	{
		internal byte* next_output_byte;
		internal nuint free_in_buffer;
		internal IntPtr init_destination;
		internal IntPtr empty_output_buffer;
		internal IntPtr term_destination;
		/// <summary>
		/// buffer and size follow the manager's five fields, so EmptyOutputBuffer reaches them by
		/// casting cinfo-&gt;dest back to this struct.
		/// </summary>
		internal byte* buffer;
		internal nuint size;
	}

	/// <summary>
	/// jpeg_source_mgr.
	/// </summary>
	private struct MemorySource
	{
		internal byte* next_input_byte;
		internal nuint bytes_in_buffer;
		internal IntPtr init_source;
		internal IntPtr fill_input_buffer;
		internal IntPtr skip_input_data;
		internal IntPtr resync_to_restart;
		internal IntPtr term_source;
	}

	/// <summary>
	/// Static fields, so that the function pointers taken from them stay valid for every call.
	/// </summary>
	private static readonly CommonCallback errorExit = ErrorExit;
	private static readonly CommonCallback nothing = _ => { };
	private static readonly BooleanCallback emptyOutputBuffer = EmptyOutputBuffer;
	private static readonly BooleanCallback fillInputBuffer = FillInputBuffer;
	private static readonly SkipCallback skipInputData = SkipInputData;
	/// <summary>
	/// Allocated once and shared by every decoder; FillInputBuffer only points at it and never
	/// writes to it.
	/// </summary>
	private static readonly byte* endOfImage = EndOfImage();

	internal static (int Size, int[] Decoded) RoundTrip(IjgBuild build, int[] image, int width, int height, CompressionSetup setup)
	{
		byte[] encoded = Compress(build, image, width, height, setup);
		return (encoded.Length, Decompress(build, encoded));
	}

	internal static byte[] Compress(IjgBuild build, int[] image, int width, int height, CompressionSetup setup)
	{
		int sampleSize = build.SampleSize;
		jpeg_error_mgr err;
		jpeg_compress_struct cinfo;
		// err has to be in place before CreateCompress, which reports failures through it;
		// error_exit is then replaced so that failures throw.
		cinfo.err = build.StdError(&err);
		err.error_exit = Marshal.GetFunctionPointerForDelegate(errorExit);
		build.CreateCompress(&cinfo);
		MemoryDestination destination = default;
		// Twice the raw sample bytes, at least 1024: 100 by 40 gives 8000 at 8 bits and 16000 at
		// 16 bits. EmptyOutputBuffer doubles it if compression needs more.
		destination.size = (nuint)Math.Max(1024, image.Length * sampleSize * 2);
		destination.buffer = (byte*)Marshal.AllocHGlobal((IntPtr)(long)destination.size);
		destination.next_output_byte = destination.buffer;
		destination.free_in_buffer = destination.size;
		destination.init_destination = destination.term_destination = Marshal.GetFunctionPointerForDelegate(nothing);
		destination.empty_output_buffer = Marshal.GetFunctionPointerForDelegate(emptyOutputBuffer);
		// At least one byte, so the size passed is never 0 even for a width of 0.
		byte* row = (byte*)Marshal.AllocHGlobal(Math.Max(1, width * sampleSize));
		try
		{
			cinfo.dest = &destination;
			// These are set before SetDefaults, which picks its defaults from in_color_space.
			cinfo.image_width = (uint)width;
			cinfo.image_height = (uint)height;
			cinfo.input_components = 1;
			cinfo.in_color_space = J_COLOR_SPACE.JCS_GRAYSCALE;
			build.SetDefaults(&cinfo);
			setup(&cinfo);
			build.StartCompress(&cinfo);
			// WriteScanline advances next_scanline, so each pass fills and writes row
			// next_scanline until every row is in.
			while (cinfo.next_scanline < cinfo.image_height)
			{
				for (int x = 0; x < width; x++)
				{
					int sample = image[cinfo.next_scanline * width + x];
					if (sampleSize == 1)
					{
						// Samples are cut to the row's type: 8-bit builds keep the low byte, and
						// 12 and 16-bit builds keep the low 16 bits.
						row[x] = (byte)sample;
					}
					else
					{
						((ushort*)row)[x] = (ushort)sample;
					}
				}
				build.WriteScanline(&cinfo, row);
			}
			build.FinishCompress(&cinfo);
			// The bytes written are the buffer size less the free space, after any doubling: a
			// buffer grown to 16000 with 3000 free gives 13000.
			byte[] encoded = new byte[(int)(destination.size - destination.free_in_buffer)];
			Marshal.Copy((IntPtr)destination.buffer, encoded, 0, encoded.Length);
			return encoded;
		}
		finally
		{
			// Runs on success and after a thrown error alike; destination.buffer is read here, so
			// the buffer that is freed is the one EmptyOutputBuffer last moved to.
			build.DestroyCompress(&cinfo);
			Marshal.FreeHGlobal((IntPtr)row);
			Marshal.FreeHGlobal((IntPtr)destination.buffer);
		}
	}

	internal static int[] Decompress(IjgBuild build, byte[] encoded)
	{
		int sampleSize = build.SampleSize;
		jpeg_error_mgr err;
		jpeg_decompress_struct dinfo;
		dinfo.err = build.StdError(&err);
		err.error_exit = Marshal.GetFunctionPointerForDelegate(errorExit);
		build.CreateDecompress(&dinfo);
		// A delegate bound to this build, held in a local; the GC.KeepAlive in finally keeps it
		// alive while the library can still call through the pointer taken from it.
		ResyncCallback resyncToRestart = build.ResyncToRestart;
		byte* row = null;
		// The array stays pinned for the whole decode, since next_input_byte points into it.
		fixed (byte* data = encoded)
		{
			try
			{
				MemorySource source = default;
				source.next_input_byte = data;
				// All the data is available from the start, so FillInputBuffer is reached only if
				// the library reads past the end.
				source.bytes_in_buffer = (nuint)encoded.Length;
				source.init_source = source.term_source = Marshal.GetFunctionPointerForDelegate(nothing);
				source.fill_input_buffer = Marshal.GetFunctionPointerForDelegate(fillInputBuffer);
				source.skip_input_data = Marshal.GetFunctionPointerForDelegate(skipInputData);
				source.resync_to_restart = Marshal.GetFunctionPointerForDelegate(resyncToRestart);
				dinfo.src = &source;
				build.ReadHeader(&dinfo);
				build.StartDecompress(&dinfo);
				// Samples per row are the output width times the components, e.g. 100 × 1 = 100.
				int width = (int)dinfo.output_width * dinfo.output_components;
				int[] decoded = new int[width * (int)dinfo.output_height];
				row = (byte*)Marshal.AllocHGlobal(Math.Max(1, width * sampleSize));
				while (dinfo.output_scanline < dinfo.output_height)
				{
					// Read before ReadScanline, which advances output_scanline.
					int y = (int)dinfo.output_scanline;
					build.ReadScanline(&dinfo, row);
					for (int x = 0; x < width; x++)
					{
						// 12-bit rows are read as ushort too, which gives the same values for
						// samples from 0 to 4095.
						decoded[y * width + x] = sampleSize == 1 ? row[x] : ((ushort*)row)[x];
					}
				}
				return decoded;
			}
			finally
			{
				// row is still null if an error came before its allocation, and FreeHGlobal does
				// nothing for a zero pointer.
				build.DestroyDecompress(&dinfo);
				Marshal.FreeHGlobal((IntPtr)row);
				GC.KeepAlive(resyncToRestart);
			}
		}
	}

	private static void ErrorExit(void* cinfo)
	{
		// Both structs start with err, so the same code serves compression and decompression.
		jpeg_error_mgr* err = *(jpeg_error_mgr**)cinfo;
		sbyte* message = stackalloc sbyte[200];
		Marshal.GetDelegateForFunctionPointer<FormatMessageCallback>(err->format_message)(cinfo, message);
		// Throwing leaves the library call, and the callers' finally blocks destroy the structure.
		throw new CodecException(new string(message));
	}

	/// <summary>
	/// Doubles the buffer once it is full.
	/// </summary>
	private static int EmptyOutputBuffer(void* cinfo)
	{
		MemoryDestination* destination = (MemoryDestination*)((jpeg_compress_struct*)cinfo)->dest;
		nuint size = destination->size;
		// A full 8000-byte buffer becomes 16000 bytes with the first 8000 kept, and output resumes
		// at offset 8000 with 8000 free. Returning 1 tells the library there is room again.
		destination->buffer = (byte*)Marshal.ReAllocHGlobal((IntPtr)destination->buffer, (IntPtr)(long)(size * 2));
		destination->size = size * 2;
		destination->next_output_byte = destination->buffer + size;
		destination->free_in_buffer = size;
		return 1;
	}

	/// <summary>
	/// The data has run out: hands the library an end-of-image marker, as a truncated file would.
	/// </summary>
	private static int FillInputBuffer(void* dinfo)
	{
		MemorySource* source = (MemorySource*)((jpeg_decompress_struct*)dinfo)->src;
		// Every call hands out the same two bytes, so a decoder that keeps reading keeps seeing
		// the end of the image.
		source->next_input_byte = endOfImage;
		source->bytes_in_buffer = 2;
		return 1;
	}

	private static void SkipInputData(void* dinfo, long count)
	{
		MemorySource* source = (MemorySource*)((jpeg_decompress_struct*)dinfo)->src;
		// Clamped to what is left, and to 0 for a negative count: skipping 10 with 4 left moves
		// past 4.
		nuint skipped = (nuint)Math.Max(0L, Math.Min(count, (long)source->bytes_in_buffer));
		source->next_input_byte += skipped;
		source->bytes_in_buffer -= skipped;
	}

	private static byte* EndOfImage()
	{
		// FF D9 is the JPEG end-of-image marker.
		byte* marker = (byte*)Marshal.AllocHGlobal(2);
		marker[0] = 0xFF;
		marker[1] = 0xD9;
		return marker;
	}
}
