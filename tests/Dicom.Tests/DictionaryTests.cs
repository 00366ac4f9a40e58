/*
 * Tests MasterDicomDictionary lookups between attribute keywords, tags, VRs and UIDs, and what
 * each lookup gives for unknown input. It also tests the DicomDataSetEx helpers and the text
 * GetAttrAsString produces for each kind of value. Disc locates the sample disc by walking up from
 * the test binaries' folder and reads its files, encrypted ones with a password. The data-set
 * tests read fixed images from that disc, so their expected values depend on its contents.
 */
using System;
using System.IO;
using DicomObjects;
using ValdaRix.Dicom.Dictionary;
using Xunit;

namespace Dicom.Tests
{
	/// <summary>The sample disc that tests/run.sh lays in tests/disc (stubs/SampleDisc/make-disc.sh).</summary>
	static class Disc
	{
		public static string File(string name)
		{
			// Walks from the base directory up to the file-system root and takes the first
			// ancestor whose tests/disc folder holds a dicomdir file.
			for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
				if (System.IO.File.Exists(Path.Combine(d.FullName, "tests", "disc", "dicomdir")))
					return Path.Combine(d.FullName, "tests", "disc", name);
			throw new FileNotFoundException("No sample disc: run bash stubs/SampleDisc/make-disc.sh tests/disc");
		}

		public static DicomDataSet Read(string name, string password = null)
		{
			DicomDataSet ds = new DicomDataSet();
			// The plain images are read with a null password; the encrypted copy is read with one.
			ds.ReadEncrypted(File(name), password);
			return ds;
		}
	}

	public class DictionaryTests
	{
		static readonly MasterDicomDictionary dict = MasterDicomDictionary.GetInstance();

		[Fact]
		public void Lookups_ByName_Tag_AndSyntaxUid()
		{
			TagValue tv = dict.Find("PatientName");
			// Boxing group, element and VR into one object array lets a single assertion check all
			// three.
			Assert.Equal(new object[] { 0x0010, 0x0010, "PN" }, new object[] { tv.Group, tv.Element, tv.VR });
			Assert.Equal(0x0028, dict.GRP("WindowCenter"));
			Assert.Equal(0x1050, dict.ELM("WindowCenter"));
			Assert.Equal("SQ", dict.VR("VOILUTSequence"));
			Assert.Equal("CodeMeaning", dict.GetDicomTagName(0x0008, 0x0104));
			// LK packs group and element into one key with the group in the upper 16 bits; for
			// example, LK(0xFFFE, 0xE000) gives 0xFFFEE000.
			Assert.Equal("PixelData", dict.GetDicomTagName(MasterDicomDictionary.LK(0x7FE0, 0x0010)));
			Assert.Equal("Patient's Name", dict.GetDicomTagDescription(0x0010, 0x0010));
			Assert.Equal("JPEG 2000 Image Compression (Lossless Only)", dict.GetTransferSyntax("1.2.840.10008.1.2.4.90"));
			Assert.Equal("CTImageStorage", dict.GetAbstractSyntax("1.2.840.10008.5.1.4.1.1.2"));
			Assert.Equal("Grayscale Softcopy Presentation State Storage", dict.GetDicomSyntaxDescription("1.2.840.10008.5.1.4.1.1.11.1"));
			Assert.Same(dict, MasterDicomDictionary.GetInstance());
		}

		[Fact]
		public void UnknownKeys_GiveTheDocumentedNotFoundValues()
		{
			Assert.Throws<NotSupportedException>(() => dict.Find("NoSuchTag"));
			Assert.False(dict.IsIn("NoSuchTag"));
			Assert.Equal(0xffff, dict.GRP("NoSuchTag"));
			Assert.Equal(0xffff, dict.ELM("NoSuchTag"));
			Assert.Equal("", dict.VR("NoSuchTag"));
			// Group 0009 is odd, which DICOM reserves for private attributes, so the dictionary
			// has no name or description for it.
			Assert.Equal("", dict.GetDicomTagName(0x0009, 0x1001));
			Assert.Equal("", dict.GetDicomTagDescription(0x0009, 0x1001));
			// The static overload that takes a name gives back the name itself when it is unknown,
			// whereas the tag overloads give an empty string.
			Assert.Equal("NoSuchTag", MasterDicomDictionary.GetDicomTagDescription("NoSuchTag"));
			// Unknown UIDs come back unchanged from the name lookups but give an empty
			// description.
			Assert.Equal("1.2.3", dict.GetTransferSyntax("1.2.3"));
			Assert.Equal("1.2.3", dict.GetAbstractSyntax("1.2.3"));
			Assert.Equal("", dict.GetDicomSyntaxDescription("1.2.3"));
			Assert.Equal(0xFFFEE000UL, MasterDicomDictionary.LK(0xFFFE, 0xE000));
		}

		[Fact]
		public void DicomDataSetEx_OnAnImageOfTheDisc()
		{
			DicomDataSet ds = Disc.Read("IMAGES/CT1");
			Assert.Equal("DOE^JOHN", DicomDataSetEx.Attr(ds, "PatientName").Value);
			Assert.Equal("CT", DicomDataSetEx.AttrString(ds, "Modality"));
			// AttrString gives an empty string both for a known name with no value in this image
			// and for a name the dictionary lacks, whereas Attr gives null for the latter.
			Assert.Equal("", DicomDataSetEx.AttrString(ds, "ContrastBolusAgent"));
			Assert.Equal("", DicomDataSetEx.AttrString(ds, "NoSuchTag"));
			Assert.Null(DicomDataSetEx.Attr(ds, "NoSuchTag"));
			Assert.False(DicomDataSetEx.IsEmpty(ds, "Rows"));
			// IsEmpty is true both for an attribute without a value and for an unknown name, so it
			// cannot tell them apart.
			Assert.True(DicomDataSetEx.IsEmpty(ds, "ReferringPhysicianName"));
			Assert.True(DicomDataSetEx.IsEmpty(ds, "NoSuchTag"));

			DicomDataSetEx.Add(ds, "StationName", "CT01");
			// QueryRetrieveLevelAdd takes the VR as an argument; the check on (0008,0052) confirms
			// it was stored as CS.
			DicomDataSetEx.QueryRetrieveLevelAdd(ds, "QueryRetrieveLevel", "CS", "IMAGE");
			Assert.Equal("CT01", DicomDataSetEx.AttrString(ds, "StationName"));
			Assert.Equal("CS", ds[0x0008, 0x0052].VR);
			DicomDataSetEx.Remove(ds, "StationName");
			// Removing a known attribute is expected not to throw; only a name the dictionary
			// lacks raises NotSupportedException.
			DicomDataSetEx.Remove(ds, "ContrastBolusAgent");
			Assert.False(ds[0x0008, 0x1010].Exists);
			Assert.Throws<NotSupportedException>(() => DicomDataSetEx.Add(ds, "NoSuchTag", "x"));
			Assert.Throws<NotSupportedException>(() => DicomDataSetEx.Remove(ds, "NoSuchTag"));

			// Disc.File joins the name to tests/disc, so the ../ prefix reaches the sibling
			// disc-encrypted folder; its copy of CT1 opens with password 1234 and holds the same
			// patient name.
			Assert.Equal("DOE^JOHN", DicomDataSetEx.AttrString(Disc.Read("../disc-encrypted/IMAGES/CT1", "1234"), "PatientName"));
		}

		[Fact]
		public void GetAttrAsString_PerVRGroup()
		{
			DicomDataSet ct = Disc.Read("IMAGES/CT1"), nm = Disc.Read("IMAGES/NM1");
			// Item 0 of MR1's VOI LUT Sequence (0028,3010) and item 0 of PR1's Displayed Area
			// Selection Sequence (0070,005A) supply the nested attributes tested below.
			DicomDataSet lut = ((DicomDataSetCollection)Disc.Read("IMAGES/MR1")[0x0028, 0x3010].Value)[0];
			DicomDataSet area = ((DicomDataSetCollection)Disc.Read("IMAGES/PR1")[0x0070, 0x005A].Value)[0];
			// Looks the keyword up with Attr, then formats the attribute; an unknown keyword would
			// pass null to GetAttrAsString.
			Func<DicomDataSet, string, string> s = (ds, key) => MasterDicomDictionary.GetAttrAsString(DicomDataSetEx.Attr(ds, key));

			Assert.Equal("DOE^JOHN", s(ct, "PatientName"));
			// Multiple values come back joined by a backslash, the DICOM value separator, whatever
			// the VR: strings here, and decimal and binary integer values further down, with
			// binary values shown in decimal.
			Assert.Equal("ORIGINAL\\PRIMARY\\AXIAL", s(ct, "ImageType"));
			Assert.Equal("SOFT TISSUE\\LUNG", s(ct, "WindowCenterWidthExplanation"));
			Assert.Equal("20240111", s(ct, "StudyDate"));
			Assert.Equal("101500", s(ct, "StudyTime"));
			Assert.Equal("40\\-600", s(ct, "WindowCenter"));
			Assert.Equal("-80\\-80\\-5", s(ct, "ImagePositionPatient"));
			Assert.Equal("5", s(ct, "SliceThickness"));
			Assert.Equal("1.2.840.10008.5.1.4.1.1.2", s(ct, "SOPClassUID"));
			Assert.Equal("32", s(ct, "Rows"));
			Assert.Equal("1\\2\\3\\4", s(nm, "SliceVector"));
			Assert.Equal("4\\0\\16", s(lut, "LUTDescriptor"));
			Assert.Equal("32\\32", s(area, "DisplayedAreaBottomRightHandCorner"));
			// For a code sequence, the test expects a single readable text taken from its item.
			Assert.Equal("antero-posterior", s(nm, "ViewCodeSequence"));
			Assert.Equal("", s(ct, "ContrastBolusAgent"));
			Assert.Equal("", s(ct, "ReferringPhysicianName"));
		}

		[Fact]
		public void GetAttrAsString_UL_AboveInt32Max()
		{
			DicomDataSet ds = new DicomDataSet();
			// 3000000000 exceeds Int32.MaxValue (2147483647); read as a signed int it would be
			// -1294967296, so the expected text shows the value is kept unsigned.
			ds.Add(0x0004, 0x1400, "UL", 3000000000u);
			Assert.Equal("3000000000", MasterDicomDictionary.GetAttrAsString(ds[0x0004, 0x1400]));
		}
	}
}
