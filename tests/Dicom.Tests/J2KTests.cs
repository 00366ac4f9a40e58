/*
 * Tests the JPEG 2000 codec in three ways: registering it makes both JPEG 2000 transfer syntaxes
 * available; a sample codestream from the disc decodes to the pixels of its uncompressed source,
 * and re-encoding those pixels decodes back to them; and CheckStart recognises the start of a
 * codestream.
 */
using System;
using System.IO;
using DicomObjects;
using DicomObjects.DicomCodecs;
using ValdaRix.Dicom.Objects.J2K.Codec;
using ValdaRix.Dicom.Objects.J2K.Factory;
using Xunit;

namespace Dicom.Tests
{
	public class J2KTests
	{
		/// <summary>
		/// The lossless-only and the lossy JPEG 2000 transfer syntax UIDs.
		/// </summary>
		const string Lossless = "1.2.840.10008.1.2.4.90", Lossy = "1.2.840.10008.1.2.4.91";

		[Fact]
		public void RegisterCodec_MakesJpeg2000Available()
		{
			Assert.True(J2KCodec.IsLoaded);
			J2KCodecFactory.RegisterCodec(true);
			// The lossy syntax is expected in the list requested with the first flag set to true.
			Assert.Contains(Lossless, CodecGlobal.AvailableTransferSyntaxes(false, false));
			Assert.Contains(Lossy, CodecGlobal.AvailableTransferSyntaxes(true, false));
			J2KCodec.SetRetainedMemoryMode(false);
		}

		[Fact]
		public void SampleImage_DecodesToThePixelsOfItsSource_AndEncodesBack()
		{
			DicomDataSet j2k = Disc.Read("IMAGES/CTJ2K"), source = Disc.Read("IMAGES/CT1");
			byte[] expected = source[0x7FE0, 0x0010].RawData;
			// Encapsulated pixel data starts with the basic offset table item, so the codestream
			// is taken from item 1.
			byte[] codestream = ((byte[][])j2k[0x7FE0, 0x0010].Value)[1];
			J2KCodecFactory factory = new J2KCodecFactory();
			Assert.True(factory.CheckStart(codestream, Lossless));

			IDecompressor decompressor = factory.Decompressor(Lossless, new MemoryStream(codestream), j2k, 0);
			Assert.Equal(expected, decompressor.Decompress(new MemoryStream(codestream), j2k, 0));

			byte[] encoded = factory.Compressor(Lossless).Compress(expected, source);
			Assert.True(factory.CheckStart(encoded, Lossless));
			Assert.Equal(expected, new J2KCodec().Decompress(new MemoryStream(encoded), source, 0));
			// SOC and SIZ markers followed by just two bytes pass the marker check but are too
			// short to decode, which must raise DicomException.
			Assert.Throws<DicomException>(() => new J2KCodec().Decompress(new MemoryStream(new byte[] { 0xFF, 0x4F, 0xFF, 0x51, 0, 1 }), j2k, 0));
		}

		[Fact]
		public void CheckStart_WantsSocThenSiz()
		{
			J2KCodecFactory factory = new J2KCodecFactory();
			// FF4F is the SOC marker and FF51 is SIZ; a stream with COD (FF52) second, or one that
			// starts with a JP2 signature box instead of a bare codestream, is refused.
			Assert.True(factory.CheckStart(new byte[] { 0xFF, 0x4F, 0xFF, 0x51, 0x00, 0x29 }, Lossless));
			Assert.False(factory.CheckStart(new byte[] { 0xFF, 0x4F, 0xFF, 0x52, 0x00, 0x29 }, Lossless));
			Assert.False(factory.CheckStart(new byte[] { 0x00, 0x00, 0x00, 0x0C, 0x6A, 0x50 }, Lossless));
		}
	}
}
