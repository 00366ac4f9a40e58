/*
 * Holds the lookup tables of MasterDicomDictionary: two fixed maps from SOP class UID and transfer
 * syntax UID to their names, and two tag maps that the private constructor fills once from the
 * Tags text. The constructor splits Tags into entries and parses each entry's hex tag into group
 * and element. It then adds the name under LK(group, element) in DicomNameTable and the TagValue
 * under the name in DicomTagTable, so each map is the inverse of the other. The UID maps use the
 * default comparer, so a UID must match its key exactly, character for character. The two static
 * fields are shared by every instance and thread, while the four tables belong to each instance.
 */
using System;
using System.Collections.Generic;

namespace ValdaRix.Dicom.Dictionary
{
    public partial class MasterDicomDictionary
    {
        /// <summary>
        /// Static, so one lock object serves the whole process rather than one per dictionary
        /// instance.
        /// </summary>
        private static object _ClassLock = new object();
        /// <summary>
        /// Static and null until assigned; being static, it is shared by every thread that uses the
        /// class.
        /// </summary>
        private static MasterDicomDictionary _dcmdict;

        /// <summary>
        /// SOP class UID -> abstract-syntax name, which is also its LocalizedDicomStrings key.
        /// </summary>
        private Dictionary<String, String> _aSyntax = new Dictionary<String, String>
        {
            { "1.2.840.10008.1.1", "VerificationSOPClass" },
            { "1.2.840.10008.1.3.10", "MediaStorageDirectoryStorage" },
            { "1.2.840.10008.5.1.4.1.1.1", "ComputedRadiographyImageStorage" },
            { "1.2.840.10008.5.1.4.1.1.2", "CTImageStorage" },
            { "1.2.840.10008.5.1.4.1.1.4", "MRImageStorage" },
            { "1.2.840.10008.5.1.4.1.1.7", "SecondaryCaptureImageStorage" },
            { "1.2.840.10008.5.1.4.1.1.11.1", "GrayscaleSoftcopyPresentationStateStorage" },
            { "1.2.840.10008.5.1.4.1.1.20", "NuclearMedicineImageStorage" },
        };

        /// <summary>
        /// Transfer syntax UID -> transfer syntax name (PS3.6 Table A-1).
        /// </summary>
        private Dictionary<String, String> _tSyntax = new Dictionary<String, String>
        {
            { "1.2.840.10008.1.2", "Implicit VR Little Endian" },
            { "1.2.840.10008.1.2.1", "Explicit VR Little Endian" },
            { "1.2.840.10008.1.2.1.99", "Deflated Explicit VR Little Endian" },
            { "1.2.840.10008.1.2.2", "Explicit VR Big Endian" },
            { "1.2.840.10008.1.2.4.50", "JPEG Baseline (Process 1)" },
            { "1.2.840.10008.1.2.4.51", "JPEG Extended (Process 2 & 4)" },
            { "1.2.840.10008.1.2.4.57", "JPEG Lossless, Non-Hierarchical (Process 14)" },
            { "1.2.840.10008.1.2.4.70", "JPEG Lossless, Non-Hierarchical, First-Order Prediction (Process 14 [Selection Value 1])" },
            { "1.2.840.10008.1.2.4.80", "JPEG-LS Lossless Image Compression" },
            { "1.2.840.10008.1.2.4.81", "JPEG-LS Lossy (Near-Lossless) Image Compression" },
            { "1.2.840.10008.1.2.4.90", "JPEG 2000 Image Compression (Lossless Only)" },
            { "1.2.840.10008.1.2.4.91", "JPEG 2000 Image Compression" },
            { "1.2.840.10008.1.2.5", "RLE Lossless" },
        };

        /// <summary>
        /// LK(group, element) -> tag name.
        /// </summary>
        private Dictionary<ulong, String> DicomNameTable = new Dictionary<ulong, String>();

        /// <summary>
        /// Tag name -> entry; an unknown name reads as null.
        /// </summary>
        private TagTable DicomTagTable = new TagTable();

        /// <summary>
        /// Has the default string comparer, so tag names are matched case-sensitively and exactly
        /// as Tags spells them.
        /// </summary>
        private class TagTable : Dictionary<String, TagValue>
        {
            /// <summary>
            /// The new keyword hides the base indexer only when the table is reached through a
            /// TagTable reference; through a Dictionary&lt;String, TagValue&gt; reference a missing
            /// key still throws KeyNotFoundException. There is no setter, so entries go in through
            /// Add.
            /// </summary>
            public new TagValue this[String key]
            {
                get
                {
                    TagValue tv;
                    // TryGetValue leaves tv null when the key is absent: "Rows" yields the entry
                    // for group 0x0028, element 0x0010, VR "US", while a misspelt "Row" yields
                    // null. A null key still throws ArgumentNullException.
                    TryGetValue(key, out tv);
                    return tv;
                }
            }
        }

        /// <summary>
        /// "ggggeeee VR Name" entries of the PS3.6 data dictionary: the attributes the viewer and
        /// the sample disc use, the file meta group and the DICOMDIR, image pixel, VOI LUT and
        /// presentation state modules.
        /// </summary>
        private const String Tags =
            "00020000 UL FileMetaInformationGroupLength|00020001 OB FileMetaInformationVersion|" +
            "00020002 UI MediaStorageSOPClassUID|00020003 UI MediaStorageSOPInstanceUID|" +
            "00020010 UI TransferSyntaxUID|00020012 UI ImplementationClassUID|" +
            "00020013 SH ImplementationVersionName|00020016 AE SourceApplicationEntityTitle|" +
            "00041130 CS FileSetID|00041141 CS FileSetDescriptorFileID|" +
            "00041142 CS SpecificCharacterSetOfFileSetDescriptorFile|" +
            "00041200 UL OffsetOfTheFirstDirectoryRecordOfTheRootDirectoryEntity|" +
            "00041202 UL OffsetOfTheLastDirectoryRecordOfTheRootDirectoryEntity|" +
            "00041212 US FileSetConsistencyFlag|00041220 SQ DirectoryRecordSequence|" +
            "00041400 UL OffsetOfTheNextDirectoryRecord|00041410 US RecordInUseFlag|" +
            "00041420 UL OffsetOfReferencedLowerLevelDirectoryEntity|00041430 CS DirectoryRecordType|" +
            "00041500 CS ReferencedFileID|00041510 UI ReferencedSOPClassUIDInFile|" +
            "00041511 UI ReferencedSOPInstanceUIDInFile|00041512 UI ReferencedTransferSyntaxUIDInFile|" +
            "0004151A UI ReferencedRelatedGeneralSOPClassUIDInFile|00080005 CS SpecificCharacterSet|" +
            "00080008 CS ImageType|00080012 DA InstanceCreationDate|00080013 TM InstanceCreationTime|" +
            "00080016 UI SOPClassUID|00080018 UI SOPInstanceUID|00080020 DA StudyDate|00080021 DA SeriesDate|" +
            "00080022 DA AcquisitionDate|00080023 DA ContentDate|00080030 TM StudyTime|" +
            "00080031 TM SeriesTime|00080032 TM AcquisitionTime|00080033 TM ContentTime|" +
            "00080050 SH AccessionNumber|00080052 CS QueryRetrieveLevel|00080060 CS Modality|" +
            "00080064 CS ConversionType|00080070 LO Manufacturer|00080080 LO InstitutionName|00080081 ST InstitutionAddress|" +
            "00080090 PN ReferringPhysicianName|00080100 SH CodeValue|00080102 SH CodingSchemeDesignator|" +
            "00080104 LO CodeMeaning|00081010 SH StationName|00081030 LO StudyDescription|" +
            "0008103E LO SeriesDescription|00081040 LO InstitutionalDepartmentName|00081070 PN OperatorsName|" +
            "00081090 LO ManufacturerModelName|00081115 SQ ReferencedSeriesSequence|" +
            "00081140 SQ ReferencedImageSequence|00081150 UI ReferencedSOPClassUID|" +
            "00081155 UI ReferencedSOPInstanceUID|00081160 IS ReferencedFrameNumber|" +
            "00082111 ST DerivationDescription|00100010 PN PatientName|00100020 LO PatientID|" +
            "00100030 DA PatientBirthDate|00100040 CS PatientSex|00101010 AS PatientAge|" +
            "00101020 DS PatientSize|00101030 DS PatientWeight|00180010 LO ContrastBolusAgent|" +
            "00180015 CS BodyPartExamined|00180020 CS ScanningSequence|00180021 CS SequenceVariant|" +
            "00180023 CS MRAcquisitionType|00180050 DS SliceThickness|00180060 DS KVP|" +
            "00180080 DS RepetitionTime|00180081 DS EchoTime|00180087 DS MagneticFieldStrength|" +
            "00180088 DS SpacingBetweenSlices|00180091 IS EchoTrainLength|00181020 LO SoftwareVersions|" +
            "00181030 LO ProtocolName|00181100 DS ReconstructionDiameter|00181120 DS GantryDetectorTilt|" +
            "00181150 IS ExposureTime|00181151 IS XRayTubeCurrent|00181152 IS Exposure|" +
            "00181210 SH ConvolutionKernel|00181310 US AcquisitionMatrix|" +
            "00181312 CS InPlanePhaseEncodingDirection|00185100 CS PatientPosition|00185101 CS ViewPosition|" +
            "00189309 FD TableSpeed|00189311 FD SpiralPitchFactor|0020000D UI StudyInstanceUID|" +
            "0020000E UI SeriesInstanceUID|00200010 SH StudyID|00200011 IS SeriesNumber|" +
            "00200012 IS AcquisitionNumber|00200013 IS InstanceNumber|00200020 CS PatientOrientation|" +
            "00200032 DS ImagePositionPatient|00200037 DS ImageOrientationPatient|" +
            "00200052 UI FrameOfReferenceUID|00200060 CS Laterality|00200062 CS ImageLaterality|" +
            "00201041 DS SliceLocation|00280002 US SamplesPerPixel|00280004 CS PhotometricInterpretation|" +
            "00280006 US PlanarConfiguration|00280008 IS NumberOfFrames|00280009 AT FrameIncrementPointer|" +
            "00280010 US Rows|00280011 US Columns|00280030 DS PixelSpacing|00280034 IS PixelAspectRatio|" +
            "00280100 US BitsAllocated|00280101 US BitsStored|00280102 US HighBit|" +
            "00280103 US PixelRepresentation|00281050 DS WindowCenter|00281051 DS WindowWidth|" +
            "00281052 DS RescaleIntercept|00281053 DS RescaleSlope|00281054 LO RescaleType|" +
            "00281055 LO WindowCenterWidthExplanation|00282110 CS LossyImageCompression|" +
            "00283000 SQ ModalityLUTSequence|00283002 US LUTDescriptor|00283003 LO LUTExplanation|" +
            "00283004 LO ModalityLUTType|00283006 US LUTData|00283010 SQ VOILUTSequence|" +
            "00283110 SQ SoftcopyVOILUTSequence|00540011 US NumberOfEnergyWindows|" +
            "00540021 US NumberOfDetectors|00540080 US SliceVector|00540081 US NumberOfSlices|" +
            "00540220 SQ ViewCodeSequence|00700001 SQ GraphicAnnotationSequence|00700002 CS GraphicLayer|" +
            "00700003 CS BoundingBoxAnnotationUnits|00700004 CS AnchorPointAnnotationUnits|" +
            "00700005 CS GraphicAnnotationUnits|00700006 ST UnformattedTextValue|" +
            "00700008 SQ TextObjectSequence|00700009 SQ GraphicObjectSequence|" +
            "00700010 FL BoundingBoxTopLeftHandCorner|00700011 FL BoundingBoxBottomRightHandCorner|" +
            "00700012 CS BoundingBoxTextHorizontalJustification|00700014 FL AnchorPoint|" +
            "00700015 CS AnchorPointVisibility|00700020 US GraphicDimensions|" +
            "00700021 US NumberOfGraphicPoints|00700022 FL GraphicData|00700023 CS GraphicType|" +
            "00700024 CS GraphicFilled|00700041 CS ImageHorizontalFlip|00700042 US ImageRotation|" +
            "00700052 SL DisplayedAreaTopLeftHandCorner|00700053 SL DisplayedAreaBottomRightHandCorner|" +
            "0070005A SQ DisplayedAreaSelectionSequence|00700060 SQ GraphicLayerSequence|" +
            "00700062 IS GraphicLayerOrder|00700066 US GraphicLayerRecommendedDisplayGrayscaleValue|" +
            "00700068 LO GraphicLayerDescription|00700080 CS ContentLabel|00700081 LO ContentDescription|" +
            "00700082 DA PresentationCreationDate|00700083 TM PresentationCreationTime|" +
            "00700084 PN ContentCreatorName|00700100 CS PresentationSizeMode|" +
            "00700101 DS PresentationPixelSpacing|00700102 IS PresentationPixelAspectRatio|" +
            "00700103 FL PresentationPixelMagnificationRatio|20500020 CS PresentationLUTShape|" +
            "7FE00010 OW PixelData";

        /// <summary>
        /// Builds both tag maps in the order the entries appear in Tags; a malformed or duplicate
        /// entry throws out of the constructor, so no partly filled dictionary is returned.
        /// </summary>
        private MasterDicomDictionary()
        {
            // Splitting on '|' means Tags must not start or end with a separator, because the
            // resulting empty entry would fail when its hex tag is parsed.
            foreach (String entry in Tags.Split('|'))
            {
                // Each entry must be exactly "tag VR name" with single spaces; a double space
                // would leave parts[2] empty and store an empty name.
                String[] parts = entry.Split(' ');
                // Eight hex digits give the full 32-bit tag, e.g. "00280010" becomes 0x00280010;
                // "7FE00010" is still below int.MaxValue and so stays positive.
                int tag = Convert.ToInt32(parts[0], 16);
                // The upper 16 bits are the group and the lower 16 the element: 0x00280010 gives
                // group 0x0028 (40) and element 0x0010 (16). Masking after the shift keeps the
                // group in 0..65535 even if the parsed tag were negative.
                TagValue tv = new TagValue((tag >> 16) & 0xffff, tag & 0xffff, parts[1]);
                // Add is used rather than the indexer, so a second entry with the same group and
                // element throws ArgumentException instead of silently replacing the first name.
                DicomNameTable.Add(LK(tv.Group, tv.Element), parts[2]);
                // The same holds for names: two tags sharing one name throw here, which keeps the
                // name-to-tag map unambiguous and the two maps inverse.
                DicomTagTable.Add(parts[2], tv);
            }
        }
    }
}
