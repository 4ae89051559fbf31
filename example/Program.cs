using System;
using System.Linq;

/// <summary>
/// The library's caller: makes a grey gradient of the size given, sends it through each codec's
/// wrappers and back, and prints the encoded size and whether the decoded image equals the input,
/// or the library's own error when it refuses.
/// </summary>
internal static unsafe class Program
{
	private static int Main(string[] args)
	{
		if (args.Length != 2 || !int.TryParse(args[0], out int width) || !int.TryParse(args[1], out int height) || width < 0 || height < 0)
		{
			Console.Error.WriteLine("usage: mono Example.exe WIDTH HEIGHT");
			return 2;
		}
		int[] image8 = Gradient(width, height, 8);
		Report("JPEG-LS", image8, () => JpegLsCodec.RoundTrip(image8, width, height));
		foreach (IjgBuild build in IjgBuild.All)
		{
			int[] image = Gradient(width, height, build.Bits);
			Report("JPEG lossless " + build.Bits + "-bit", image, () => JpegCodec.RoundTrip(build, image, width, height, build.SimpleLossless));
		}
		Report("JPEG 2000 J2K", image8, () => Jpeg2000Codec.RoundTrip(CODEC_FORMAT.CODEC_J2K, image8, width, height));
		Report("JPEG 2000 JP2", image8, () => Jpeg2000Codec.RoundTrip(CODEC_FORMAT.CODEC_JP2, image8, width, height));
		return 0;
	}

	/// <summary>
	/// Samples that rise from 0 at the top left to the largest value of the precision at the
	/// bottom right.
	/// </summary>
	internal static int[] Gradient(int width, int height, int bits)
	{
		int[] image = new int[width * height];
		int span = Math.Max(1, width + height - 2);
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				image[y * width + x] = (int)((long)((1 << bits) - 1) * (x + y) / span);
			}
		}
		return image;
	}

	private static void Report(string codec, int[] image, Func<(int Size, int[] Decoded)> roundTrip)
	{
		try
		{
			(int size, int[] decoded) = roundTrip();
			bool equal = decoded.SequenceEqual(image);
			Console.WriteLine(codec + ": " + size + " bytes, decoded image " + (equal ? "equals" : "differs from") + " the input");
		}
		catch (CodecException e)
		{
			Console.WriteLine(codec + ": refused: " + e.Message);
		}
	}
}

/// <summary>
/// A codec library's refusal, with the library's own message.
/// </summary>
internal sealed class CodecException : Exception
{
	internal CodecException(string message) : base(message)
	{
	}
}
