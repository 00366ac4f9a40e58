using System;
using System.Collections.Generic;
using DicomObjects;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// A viewer image made for one DICOMDIR instance. It holds the directory attributes until
    /// LoadSingleImage reads InstancePath, and carries the viewer's own state for the image: its
    /// series, window/level and VOI LUT tables, labels and presentation states.
    /// </summary>
    public class DCSDicomImage : DicomImage
    {
        public DCSDicomImage()
        {
            LevelShiftRange = 128;
            WindowLevelTable = new List<WindowLevel>();
            VOILutTable = new List<string>();
            LabelTable = new List<DicomLabel>();
            MitraLabelTable = new List<DicomLabel>();
            GSPresentationStates = new List<DicomDataSet>();
            IsMitraLabelDisplayed = true;
        }

        /// <summary>The series the image belongs to.</summary>
        public SeriesNode SeriesTag { get; set; }

        /// <summary>The file has been read (also set when the read failed, so it is not retried).</summary>
        public bool IsLoaded { get; set; }

        /// <summary>Full path of the image file on the disc.</summary>
        public string InstancePath { get; set; }

        /// <summary>Largest level shift for VOI LUT images: 2^BitsStored / 2, or 128.</summary>
        public float LevelShiftRange { get; set; }

        /// <summary>Window width/level pairs of the image; WindowLevelInUse counts from 1 (0 = none).</summary>
        public List<WindowLevel> WindowLevelTable { get; private set; }
        public int WindowLevelInUse { get; set; }

        /// <summary>Explanations of the image's VOI LUTs, in sequence order.</summary>
        public List<string> VOILutTable { get; private set; }

        /// <summary>The VOI LUT in use, counted from 1 (0 = none).</summary>
        public short VoiLUTInUse
        {
            get { return VoiLUT; }
        }

        /// <summary>The label showing the window/level, and the selection marker.</summary>
        public DicomLabel WindowLevelLabel { get; set; }
        public DicomLabel SelectionLabel { get; set; }

        /// <summary>The user's measurements, put back after the labels are rebuilt.</summary>
        public List<DicomLabel> LabelTable { get; private set; }

        /// <summary>Labels made from the vendor's private markup, and whether they are shown.</summary>
        public List<DicomLabel> MitraLabelTable { get; private set; }
        public bool IsMitraLabelDisplayed { get; set; }

        /// <summary>The presentation states that apply to this image; CurrentPresentationState is the
        /// 0-based index of the one in use, PresentationStateApplied that state (null: none).</summary>
        public List<DicomDataSet> GSPresentationStates { get; private set; }
        public int CurrentPresentationState { get; set; }
        public DicomDataSet PresentationStateApplied { get; set; }

        /// <summary>Patient name for titles.</summary>
        public string FormattedName
        {
            get { return Formatter.PersonNameForDisplay(Name, false); }
        }

        /// <summary>
        /// A new image on the same data, without presentation state or labels, that keeps the
        /// viewer's state of this one; the caller puts it in this image's place in the viewer.
        /// </summary>
        public DCSDicomImage ImageReset()
        {
            DCSDicomImage copy = new DCSDicomImage();
            copy.DataSet = DataSet;
            copy.Area = Area;
            copy.Frame = Frame;
            copy.SeriesTag = SeriesTag;
            copy.IsLoaded = IsLoaded;
            copy.InstancePath = InstancePath;
            copy.LevelShiftRange = LevelShiftRange;
            copy.WindowLevelTable.AddRange(WindowLevelTable);
            copy.WindowLevelInUse = WindowLevelInUse;
            copy.VOILutTable.AddRange(VOILutTable);
            copy.LabelTable.AddRange(LabelTable);
            copy.MitraLabelTable.AddRange(MitraLabelTable);
            copy.IsMitraLabelDisplayed = IsMitraLabelDisplayed;
            copy.GSPresentationStates.AddRange(GSPresentationStates);
            copy.CurrentPresentationState = CurrentPresentationState;
            return copy;
        }
    }
}
