// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers the tag and UID names the callers use (Keyword, DicomTags, DicomUIDs) and the
// small internal data dictionary (VR and multiplicity per tag) needed to read implicit VR files.
// Written from the callers in this repository; not the vendor's code.
using System.Collections.Generic;

namespace DicomObjects
{
    /// <summary>Tag numbers, (group &lt;&lt; 16) | element, under the names the callers use.</summary>
    public static class Keyword
    {
        public const int AccessionNumber = 0x00080050;
        public const int AcquisitionTime = 0x00080032;
        public const int BitsStored = 0x00280101;
        public const int Columns = 0x00280011;
        public const int ContentTime = 0x00080033;
        public const int ContrastBolusAgent = 0x00180010;
        public const int ConvolutionKernel = 0x00181210;
        public const int EchoTime = 0x00180081;
        public const int EchoTrainLength = 0x00180091;
        public const int ExposureTime = 0x00181150;
        public const int GantryDetectorTilt = 0x00181120;
        public const int ImageLaterality = 0x00200062;
        public const int ImageOrientationPatient = 0x00200037;
        public const int ImagePositionPatient = 0x00200032;
        public const int InstanceNumber = 0x00200013;
        public const int InstitutionAddress = 0x00080081;
        public const int InstitutionName = 0x00080080;
        public const int KVP = 0x00180060;
        public const int MagneticFieldStrength = 0x00180087;
        public const int Manufacturer = 0x00080070;
        public const int ManufacturerModelName = 0x00081090;
        public const int Modality = 0x00080060;
        public const int OperatorsName = 0x00081070;
        public const int PatientBirthDate = 0x00100030;
        public const int PatientID = 0x00100020;
        public const int PatientPosition = 0x00185100;
        public const int PatientSex = 0x00100040;
        public const int PixelSpacing = 0x00280030;
        public const int ReconstructionDiameter = 0x00181100;
        public const int ReferencedFileID = 0x00041500;
        public const int ReferencedSOPClassUIDInFile = 0x00041510;
        public const int RepetitionTime = 0x00180080;
        public const int RescaleIntercept = 0x00281052;
        public const int Rows = 0x00280010;
        public const int SeriesDate = 0x00080021;
        public const int SeriesDescription = 0x0008103E;
        public const int SeriesNumber = 0x00200011;
        public const int SeriesTime = 0x00080031;
        public const int SliceThickness = 0x00180050;
        public const int SpiralPitchFactor = 0x00189311;
        public const int StationName = 0x00081010;
        public const int StudyDate = 0x00080020;
        public const int StudyID = 0x00200010;
        public const int StudyTime = 0x00080030;
        public const int TableSpeed = 0x00189309;
        public const int VOILUTSequence = 0x00283010;
        public const int XRayTubeCurrent = 0x00181151;
    }

    /// <summary>Tag numbers under their older DicomTags names.</summary>
    public static class DicomTags
    {
        public const int PhotometricInterpretation = 0x00280004;
    }

    /// <summary>Standard UIDs. A class (not a namespace), so that DicomUIDs.SOPClasses.X works with
    /// only "using DicomObjects;".</summary>
    public static class DicomUIDs
    {
        public static class SOPClasses
        {
            public const string CT = "1.2.840.10008.5.1.4.1.1.2";
            public const string MR = "1.2.840.10008.5.1.4.1.1.4";
            public const string SecondaryCapture = "1.2.840.10008.5.1.4.1.1.7";
            public const string ComputedRadiography = "1.2.840.10008.5.1.4.1.1.1";
            public const string NuclearMedicine = "1.2.840.10008.5.1.4.1.1.20";
            public const string GrayscaleSoftcopyPresentationState = "1.2.840.10008.5.1.4.1.1.11.1";
        }

        public static class TransferSyntaxes
        {
            public const string ImplicitVRLittleEndian = "1.2.840.10008.1.2";
            public const string ExplicitVRLittleEndian = "1.2.840.10008.1.2.1";
            public const string JPEG2000Lossless = "1.2.840.10008.1.2.4.90";
            public const string JPEG2000Lossy = "1.2.840.10008.1.2.4.91";
        }
    }

    /// <summary>VR and value multiplicity of the tags the stand-in must know: those the callers read,
    /// the DICOMDIR, image pixel, VOI LUT, overlay and presentation state modules, the file meta
    /// group and the C-STORE command fields.
    /// "M" marks a tag whose standard multiplicity is not exactly 1: its Value is always an array.</summary>
    internal static class VRTable
    {
        const string Table =
            "00000002 UI|00000100 US|00000110 US|00000120 US|00000700 US|00000800 US|00000900 US|00001000 UI|" +
            "00020000 UL|00020001 OB|00020002 UI|00020003 UI|00020010 UI|00020012 UI|00020013 SH|00020016 AE|" +
            "00041130 CS|00041141 CS M|00041142 CS|00041200 UL|00041202 UL|00041212 US|00041220 SQ|00041400 UL|" +
            "00041410 US|00041420 UL|00041430 CS|00041500 CS M|00041510 UI|00041511 UI|00041512 UI|0004151A UI M|" +
            "00080005 CS M|00080008 CS M|00080012 DA|00080013 TM|00080016 UI|00080018 UI|00080020 DA|00080021 DA|" +
            "00080022 DA|00080023 DA|00080030 TM|00080031 TM|00080032 TM|00080033 TM|00080050 SH|00080060 CS|" +
            "00080064 CS|00080070 LO|00080080 LO|00080081 ST|00080090 PN|00080100 SH|00080102 SH|00080104 LO|" +
            "00081010 SH|00081030 LO|0008103E LO|00081040 LO|00081070 PN M|00081090 LO|00081115 SQ|00081140 SQ|" +
            "00081150 UI|00081155 UI|00081160 IS M|00082111 ST|" +
            "00100010 PN|00100020 LO|00100030 DA|00100040 CS|00101010 AS|00101020 DS|00101030 DS|" +
            "00180010 LO|00180015 CS|00180050 DS|00180060 DS|00180080 DS|00180081 DS|00180087 DS|00180088 DS|" +
            "00180091 IS|00181020 LO M|00181030 LO|00181100 DS|00181120 DS|00181150 IS|00181151 IS|00181152 IS|" +
            "00181210 SH M|00181310 US M|00181312 CS|00185100 CS|00185101 CS|00189309 FD|00189311 FD|" +
            "0020000D UI|0020000E UI|00200010 SH|00200011 IS|00200012 IS|00200013 IS|00200020 CS M|00200032 DS M|" +
            "00200037 DS M|00200052 UI|00200060 CS|00200062 CS|00201041 DS|" +
            "00280002 US|00280004 CS|00280006 US|00280008 IS|00280009 AT M|00280010 US|00280011 US|00280030 DS M|" +
            "00280034 IS M|00280100 US|00280101 US|00280102 US|00280103 US|00281050 DS M|00281051 DS M|00281052 DS|" +
            "00281053 DS|00281054 LO|00281055 LO M|00282110 CS|00283000 SQ|00283002 US M|00283003 LO|00283004 LO|" +
            "00283006 US M|00283010 SQ|00540220 SQ|" +
            "00700001 SQ|00700002 CS|00700003 CS|00700004 CS|00700005 CS|00700006 ST|00700008 SQ|00700009 SQ|" +
            "00700010 FL M|00700011 FL M|00700014 FL M|00700015 CS|00700020 US|00700021 US|00700022 FL M|" +
            "00700023 CS|00700024 CS|00700041 CS|00700042 US|00700052 SL M|00700053 SL M|0070005A SQ|00700060 SQ|" +
            "00700062 IS|00700066 US|00700068 LO|00700080 CS|00700081 LO|00700082 DA|00700083 TM|00700084 PN|" +
            "00700100 CS|00700101 DS M|00700102 IS M|00700103 FL|" +
            "60000010 US|60000011 US|60000040 CS|60000050 SS M|60000100 US|60000102 US|60003000 OW|" +
            "7FE00010 OW";

        static readonly Dictionary<int, string> vrs = new Dictionary<int, string>();
        static readonly HashSet<int> multi = new HashSet<int>();

        static VRTable()
        {
            foreach (string entry in Table.Split('|'))
            {
                string[] parts = entry.Split(' ');
                int tag = System.Convert.ToInt32(parts[0], 16);
                vrs[tag] = parts[1];
                if (parts.Length > 2)
                    multi.Add(tag);
            }
        }

        /// <summary>Overlay groups 6000-601E share the entries of group 6000.</summary>
        static int Base(int tag)
        {
            int group = (tag >> 16) & 0xFFFF;
            return group >= 0x6000 && group <= 0x601E && group % 2 == 0 ? (0x6000 << 16) | (tag & 0xFFFF) : tag;
        }

        /// <summary>VR of a tag for implicit VR reading and Add without a VR; "UN" when unknown.</summary>
        public static string VR(int tag)
        {
            string vr;
            tag = Base(tag);
            if (vrs.TryGetValue(tag, out vr))
                return vr;
            int group = (tag >> 16) & 0xFFFF, element = tag & 0xFFFF;
            if (element == 0)
                return "UL";                                    // group length
            if ((group & 1) == 1 && element >= 0x10 && element <= 0xFF)
                return "LO";                                    // private creator
            return "UN";
        }

        public static bool IsKnown(int tag)
        {
            return vrs.ContainsKey(Base(tag));
        }

        public static bool IsMulti(int tag)
        {
            return multi.Contains(Base(tag));
        }
    }
}
