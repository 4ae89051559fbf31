/*
 * Turns int samples into bytes, encodes them with CharLS into an oversized array trimmed to the
 * written length, and decodes them back into width times height bytes; any result other than
 * success becomes a CodecException.
 */
using System.Linq;

/// <summary>
/// JPEG-LS through JpegLSEncode and JpegLSDecode, on 8-bit grey samples.
/// </summary>
internal static unsafe class JpegLsCodec
{
	/// <summary>
	/// CharLS writes its message into a buffer of this many chars.
	/// </summary>
	private const int MessageSize = 256;

	internal static (int Size, int[] Decoded) RoundTrip(int[] image, int width, int height)
	{
		// Samples keep only their low byte; the destination has room for twice the samples plus
		// 1024.
		byte[] encoded = Encode(image.Select(sample => (byte)sample).ToArray(), width, height, image.Length * 2 + 1024);
		return (encoded.Length, Decode(encoded, width * height).Select(sample => (int)sample).ToArray());
	}

	internal static byte[] Encode(byte[] source, int width, int height, int destinationLength)
	{
		JlsParameters parameters = default;
		parameters.width = width;
		parameters.height = height;
		parameters.bitsPerSample = 8;
		parameters.components = 1;
		byte[] destination = new byte[destinationLength];
		sbyte* message = stackalloc sbyte[MessageSize];
		nuint written = 0;
		fixed (byte* to = destination, from = source)
		{
			Check(Module1.JpegLSEncode(to, (uint)destination.Length, &written, from, (uint)source.Length, &parameters, message), message);
		}
		// written holds the encoded length, so the unused tail is dropped.
		return destination.Take((int)written).ToArray();
	}

	internal static byte[] Decode(byte[] encoded, int length)
	{
		JlsParameters parameters = default;
		byte[] destination = new byte[length];
		sbyte* message = stackalloc sbyte[MessageSize];
		fixed (byte* to = destination, from = encoded)
		{
			Check(Module1.JpegLSDecode(to, destination.Length, from, (uint)encoded.Length, &parameters, message), message);
		}
		return destination;
	}

	private static void Check(charls.ApiResult result, sbyte* message)
	{
		// The result's name, or its number if it is not listed, leads the message.
		if (result != charls.ApiResult.success)
		{
			throw new CodecException(result + ": " + new string(message));
		}
	}
}
