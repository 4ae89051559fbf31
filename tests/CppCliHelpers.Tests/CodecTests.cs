/*
 * Drives the JPEG-LS, IJG JPEG and OpenJPEG wrappers: the round-trip tests build a gradient with
 * Program.Gradient, then encode and decode it and compare every sample. The other tests call
 * Module1's OpenJPEG and stream helpers directly with null or hand-built arguments. Each OpenJPEG
 * handle is destroyed in the test that creates it.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The codec wrappers on Debian's CharLS, IJG and OpenJPEG libraries, through the example's host
/// code.
/// </summary>
public unsafe class CodecTests
{
	/// <summary>
	/// 40 by 24 gives 960 samples, so at 8 bits an encoded size within 1..960 bytes is no larger
	/// than the raw samples.
	/// </summary>
	private const int Width = 40;

	private const int Height = 24;

	[Fact]
	public void JpegLsRoundTripsAndReportsATooSmallDestination()
	{
		int[] image = Program.Gradient(Width, Height, 8);
		(int size, int[] decoded) = JpegLsCodec.RoundTrip(image, Width, Height);
		Assert.InRange(size, 1, image.Length);
		Assert.Equal(image, decoded);

		byte[] source = image.Select(sample => (byte)sample).ToArray();
		// A 16-byte destination cannot hold the 960-sample encoding, so Encode throws instead of
		// returning a partial result.
		CodecException refused = Assert.Throws<CodecException>(() => JpegLsCodec.Encode(source, Width, Height, 16));
		Assert.StartsWith("destination_buffer_too_small: ", refused.Message);
		// The message carries some detail after the fixed prefix, not just the prefix.
		Assert.True(refused.Message.Length > "destination_buffer_too_small: ".Length);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void LosslessJpegRoundTrips(int buildIndex)
	{
		// The build index picks an IJG build: its Bits sets the gradient's range, and its
		// SimpleLossless setting goes to the encoder.
		IjgBuild build = IjgBuild.All[buildIndex];
		int[] image = Program.Gradient(Width, Height, build.Bits);
		(int size, int[] decoded) = JpegCodec.RoundTrip(build, image, Width, Height, build.SimpleLossless);
		Assert.True(size > 0);
		Assert.Equal(image, decoded);
	}

	[Fact]
	public void ProgressiveJpegRoundTripsWithinTheTolerance()
	{
		IjgBuild build = IjgBuild.All[0];
		int[] image = Program.Gradient(Width, Height, 8);
		// The callback runs on the compress object before encoding, so quality 90 and progressive
		// scans replace the defaults.
		byte[] encoded = JpegCodec.Compress(build, image, Width, Height, cinfo =>
		{
			Module1.jpeg_set_quality_8(cinfo, 90, 1);
			Module1.jpeg_simple_progression_8(cinfo);
		});
		int[] decoded = JpegCodec.Decompress(build, encoded);

		// A progressive frame starts with the SOF2 marker.
		Assert.Contains(Enumerable.Range(0, encoded.Length - 1), i => encoded[i] == 0xFF && encoded[i + 1] == 0xC2);
		Assert.Equal(image.Length, decoded.Length);
		// At quality 90 no sample of the smooth gradient moves by more than 8 levels.
		Assert.All(image.Zip(decoded, (a, b) => Math.Abs(a - b)), difference => Assert.InRange(difference, 0, 8));
	}

	[Fact]
	public void JpegErrorComesBackAsTheLibraryMessage()
	{
		// A zero width makes the library reject the image, and its own message text reaches the
		// caller unchanged.
		CodecException refused = Assert.Throws<CodecException>(() => JpegCodec.RoundTrip(IjgBuild.All[1], new int[0], 0, Height, IjgBuild.All[1].SimpleLossless));
		Assert.Equal("Empty JPEG image (DNL not supported)", refused.Message);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void Jpeg2000RoundTripsAsJ2kAndJp2(int format)
	{
		int[] image = Program.Gradient(Width, Height, 8);
		(int size, int[] decoded) = Jpeg2000Codec.RoundTrip((CODEC_FORMAT)format, image, Width, Height);
		Assert.InRange(size, 1, image.Length);
		Assert.Equal(image, decoded);
	}

	[Fact]
	public void OpenJpegHandlesRefuseUnknownFormatsAndNullArguments()
	{
		// Only J2K and JP2 get handles; the unknown format and JPT give null.
		Assert.True(Module1.Opj_create_compress(CODEC_FORMAT.CODEC_UNKNOWN) == null);
		Assert.True(Module1.Opj_create_compress(CODEC_FORMAT.CODEC_JPT) == null);
		Assert.True(Module1.Opj_create_decompress(CODEC_FORMAT.CODEC_UNKNOWN) == null);

		opj_cparameters parameters;
		// Setup with a null handle has to return quietly.
		Module1.Opj_setup_encoder(null, &parameters, null);
		Module1.Opj_setup_decoder(null, null);
		Assert.Equal(0, Module1.Opj_encode(null, null, null, null));
		opj_cinfo* cinfo = Module1.Opj_create_compress(CODEC_FORMAT.CODEC_J2K);
		// A real handle with a null stream and a null image still yields 0.
		Assert.Equal(0, Module1.Opj_encode(cinfo, null, null, null));
		Module1.Opj_destroy_compress(cinfo);
	}

	[Fact]
	public void StreamSeekAndSkipMoveThePosition()
	{
		int* data = stackalloc int[] { 7, 0 };
		// Seek returns 1 and sets the second int to 100. Skip then returns 20 and adds it, giving
		// 120, and the first int stays 7.
		Assert.Equal(1, Module1.StreamSeek(100L, data));
		Assert.Equal(20L, Module1.StreamSkip(20L, data));
		Assert.Equal(new[] { 7, 120 }, new[] { data[0], data[1] });
	}

	[Fact]
	public void EventManagerSwapHandsBackThePreviousManagerAndLeavesTheHandleWhole()
	{
		opj_dinfo* dinfo = Module1.Opj_create_decompress(CODEC_FORMAT.CODEC_JP2);
		void** codec = dinfo->common.jp2_handle;
		opj_event_mgr first;
		opj_event_mgr second;

		// Each set returns the manager it replaces: null the first time, then the one installed
		// before.
		Assert.True(Module1.Opj_set_event_mgr(&dinfo->common, &first, (void*)1) == null);
		Assert.True(Module1.opj_set_event_mgr(&dinfo->common, &second, (void*)2) == &first);
		Assert.True(Module1.Opj_set_event_mgr(&dinfo->common, null, null) == &second);
		Assert.True(Module1.Opj_set_event_mgr(null, &first, null) == null);

		// Swapping managers leaves the decompressor flag, the format and the codec slot as they
		// were.
		Assert.Equal(1, dinfo->common.is_decompressor);
		Assert.Equal(CODEC_FORMAT.CODEC_JP2, dinfo->common.codec_format);
		Assert.True(dinfo->common.jp2_handle == codec && codec != null);
		Module1.Opj_destroy_decompress(dinfo);
	}
}
