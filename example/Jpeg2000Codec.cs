/*
 * Runs a one-component grey image through OpenJPEG's compressor into a memory stream and back
 * through its decompressor, returning the encoded size and the decoded samples. RoundTrip builds
 * the image and encoder parameters, encodes into a stream from CreateStream, copies the bytes out
 * and passes them to Decode, which reads them from a second stream. Both streams carry a
 * StreamData block with the data after its header, and Read and Write move through it. Library
 * messages collect in one shared builder, cleared at the start of each round trip, and become the
 * text of a CodecException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Reversible JPEG 2000, as J2K or JP2, through the Opj_* wrappers, on memory streams whose skip,
/// seek and free functions are the file's StreamSkip, StreamSeek and StreamFree.
/// </summary>
internal static unsafe class Jpeg2000Codec
{
	/// <summary>
	/// Buffer size in bytes, 1 MiB, passed to opj_stream_create for both the output and the input
	/// stream.
	/// </summary>
	private const uint ChunkSize = 1u << 20;

	/// <summary>
	/// A stream's user data, from opj_calloc: the length of its data, the position as an int at
	/// offset 4, where StreamSeek and StreamSkip keep it, the capacity, then the data itself.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct StreamData
	{
		/// <summary>
		/// Bytes of valid data: Write raises it to the furthest position written, and Decode sets
		/// it to the encoded length before reading.
		/// </summary>
		internal int length;
		internal int position;
		/// <summary>
		/// Bytes of room after the header, fixed by CreateStream; Write refuses anything that would
		/// pass it.
		/// </summary>
		internal int capacity;
	}

	/// <summary>
	/// An image component: its samples lie at offset 48.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 64)]
	private struct opj_image_comp
	{
		[FieldOffset(48)]
		internal int* data;
	}

	/// <summary>
	/// The userData each stream callback gets is the StreamData pointer that CreateStream
	/// registers.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate nuint StreamTransfer(byte* buffer, nuint count, StreamData* userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate long StreamSkipFunction(long count, void* userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate int StreamSeekFunction(long count, void* userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void StreamFreeFunction(void* userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void MessageHandler(sbyte* message, void* clientData);

	[DllImport("libopenjp2.so.7")]
	private static extern void opj_set_default_encoder_parameters(opj_cparameters* parameters);

	[DllImport("libopenjp2.so.7")]
	private static extern int opj_set_error_handler(void** codec, MessageHandler handler, void* clientData);

	[DllImport("libopenjp2.so.7")]
	private static extern void opj_stream_set_read_function(void** stream, StreamTransfer read);

	[DllImport("libopenjp2.so.7")]
	private static extern void opj_stream_set_write_function(void** stream, StreamTransfer write);

	[DllImport("libopenjp2.so.7")]
	private static extern void opj_stream_set_skip_function(void** stream, StreamSkipFunction skip);

	[DllImport("libopenjp2.so.7")]
	private static extern void opj_stream_set_seek_function(void** stream, StreamSeekFunction seek);

	[DllImport("libopenjp2.so.7")]
	private static extern void opj_stream_set_user_data(void** stream, StreamData* data, StreamFreeFunction free);

	/// <summary>
	/// The delegates sit in static fields so that the function pointers handed to the library stay
	/// valid for every stream and codec.
	/// </summary>
	private static readonly StreamTransfer read = Read;
	private static readonly StreamTransfer write = Write;
	private static readonly StreamSkipFunction skip = Module1.StreamSkip;
	private static readonly StreamSeekFunction seek = Module1.StreamSeek;
	private static readonly StreamFreeFunction free = Module1.StreamFree;
	/// <summary>
	/// RoundTrip clears the builder, so the messages from one round trip's encode and decode add up
	/// in it.
	/// </summary>
	private static readonly MessageHandler error = (message, clientData) => errors.Append(new string(message));
	private static readonly StringBuilder errors = new();

	internal static (int Size, int[] Decoded) RoundTrip(CODEC_FORMAT format, int[] samples, int width, int height)
	{
		errors.Clear();
		opj_image_comptparm component = default;
		component.dx = component.dy = 1u;
		component.w = (uint)width;
		component.h = (uint)height;
		// Eight-bit precision, to match the 8-bit gradient that Program passes; the samples are
		// still stored as ints in the component's buffer.
		component.prec = 8u;
		opj_image* image = Module1.Opj_image_create(1, &component, COLOR_SPACE.CLRSPC_GRAY);
		if (image == null)
		{
			throw new CodecException("opj_image_create returned no image for " + width + "x" + height);
		}
		// The image area ends at width and height; Decode later sizes its result as x1 times y1.
		image->x1 = (uint)width;
		image->y1 = (uint)height;
		// Copies samples.Length ints into component 0's buffer, which holds width times height
		// ints, so the array has to be exactly that long.
		Marshal.Copy(samples, 0, (IntPtr)((opj_image_comp*)image->comps)->data, samples.Length);
		opj_cparameters parameters;
		opj_set_default_encoder_parameters(&parameters);
		// One quality layer with a rate of 0 and distortion allocation on; OpenJPEG treats a rate
		// of 0 as no rate cut, so the layer keeps all the data.
		parameters.tcp_numlayers = 1;
		parameters.tcp_rates[0] = 0f;
		parameters.cp_disto_alloc = 1;
		parameters.numresolution = 1;
		// Adds resolution levels while the smaller side can take one more halving, up to 6: for
		// 100 by 40 the smaller side is 40, and 2, 4, 8, 16 and 32 all fit, so the count goes from
		// 1 to 6; for 5 by 9 it stops at 3, since 8 exceeds 5; sides of 0 or 1 keep 1.
		while (parameters.numresolution < 6 && (1 << parameters.numresolution) <= Math.Min(width, height))
		{
			parameters.numresolution++;
		}

		opj_cinfo* cinfo = Module1.Opj_create_compress(format);
		// The handler goes on the inner handle that Codec picks for the format, so the encoder's
		// messages reach the builder.
		opj_set_error_handler(Codec(&cinfo->common), error, null);
		Module1.Opj_setup_encoder(cinfo, &parameters, image);
		// Four bytes per sample plus 1024: 100 by 40 gives 4000 × 4 + 1024 = 17024 bytes. The 0
		// makes it an output stream.
		void** output = CreateStream(samples.Length * 4 + 1024, 0, out StreamData* data);
		if (Module1.Opj_encode(cinfo, output, image, null) == 0)
		{
			// The compression could not start: Opj_encode has destroyed the stream, the codec and
			// the image, and only the handle is left.
			Module1.opj_free(cinfo);
			throw new CodecException(errors.ToString().Trim());
		}
		// The stream's position after encoding gives the encoded length, and the bytes sit right
		// after the 12-byte StreamData header, hence data + 1.
		byte[] encoded = new byte[(int)Module1.Cio_tell(output)];
		Marshal.Copy((IntPtr)(data + 1), encoded, 0, encoded.Length);
		// data was handed to this stream with StreamFree as its free function, so the bytes are
		// copied out before the close.
		Module1.Opj_cio_close(output);
		Module1.Opj_destroy_compress(cinfo);
		Module1.Opj_image_destroy(image);
		return (encoded.Length, Decode(format, encoded));
	}

	private static int[] Decode(CODEC_FORMAT format, byte[] encoded)
	{
		opj_dinfo* dinfo = Module1.Opj_create_decompress(format);
		opj_dparameters parameters;
		Module1.Opj_set_default_decode_parameters(&parameters);
		Module1.Opj_setup_decoder(dinfo, &parameters);
		void** codec = Codec(&dinfo->common);
		opj_set_error_handler(codec, error, null);
		// An input stream sized to the encoded bytes, which are copied in and recorded as its
		// length so that Read can hand them out.
		void** input = CreateStream(encoded.Length, 1, out StreamData* data);
		Marshal.Copy(encoded, 0, (IntPtr)(data + 1), encoded.Length);
		data->length = encoded.Length;
		// Tells the library the total length, separately from the length field that Read checks.
		Module1.opj_stream_set_user_data_length(input, (ulong)encoded.Length);
		opj_image* image = null;
		try
		{
			// The three steps run in order, and the first that fails stops the rest; its messages,
			// already in errors, become the exception text.
			if (Module1.opj_read_header(input, codec, &image) == 0 || Module1.opj_decode(codec, input, image) == 0 || Module1.opj_end_decompress(codec, input) == 0)
			{
				throw new CodecException(errors.ToString().Trim());
			}
			opj_image_comp* component = (opj_image_comp*)image->comps;
			// One component of x1 × y1 samples, the shape RoundTrip encoded.
			int[] decoded = new int[(int)(image->x1 * image->y1)];
			Marshal.Copy((IntPtr)component->data, decoded, 0, decoded.Length);
			return decoded;
		}
		finally
		{
			// Frees the image, the input stream with its data, and the codec on both the success
			// and the failure path.
			Module1.Opj_image_destroy(image);
			Module1.Opj_cio_close(input);
			Module1.Opj_destroy_decompress(dinfo);
		}
	}

	private static void** Codec(opj_common_struct* handle)
	{
		// Each format has its own handle inside the common struct; the error handler and the read
		// calls go to the one that matches codec_format.
		return handle->codec_format == CODEC_FORMAT.CODEC_JP2 ? handle->jp2_handle : handle->j2k_handle;
	}

	/// <summary>
	/// A stream on user data from opj_calloc with room for capacity bytes.
	/// </summary>
	private static void** CreateStream(int capacity, int isInput, out StreamData* data)
	{
		void** stream = Module1.opj_stream_create(ChunkSize, isInput);
		// opj_calloc zeroes the block, so length and position start at 0; the data follows the
		// 12-byte header.
		data = (StreamData*)Module1.opj_calloc(1u, (uint)(sizeof(StreamData) + capacity));
		data->capacity = capacity;
		opj_stream_set_read_function(stream, read);
		opj_stream_set_write_function(stream, write);
		opj_stream_set_skip_function(stream, skip);
		opj_stream_set_seek_function(stream, seek);
		// From here the stream owns the block and frees it through StreamFree.
		opj_stream_set_user_data(stream, data, free);
		return stream;
	}

	private static nuint Read(byte* buffer, nuint count, StreamData* data)
	{
		// Takes what remains, capped at count: with length 500 and position 480, a request for
		// 1048576 bytes gets 20.
		int length = (int)Math.Min((long)count, data->length - data->position);
		if (length <= 0)
		{
			// (nuint)-1 is the value OpenJPEG reads as the end of the stream.
			return unchecked((nuint)(-1));
		}
		Buffer.MemoryCopy((byte*)(data + 1) + data->position, buffer, length, length);
		data->position += length;
		return (nuint)length;
	}

	private static nuint Write(byte* buffer, nuint count, StreamData* data)
	{
		// A write that would pass the capacity returns the same end value and copies nothing.
		if (data->position + (long)count > data->capacity)
		{
			return unchecked((nuint)(-1));
		}
		Buffer.MemoryCopy(buffer, (byte*)(data + 1) + data->position, data->capacity - data->position, (long)count);
		data->position += (int)count;
		// A write after a backward seek can land below the current length, so length only grows.
		data->length = Math.Max(data->length, data->position);
		return count;
	}
}
