/*
 * Handles keys and rotate buttons that change window/level, presets, presentation states and
 * rotation on the image at _currindex in dicomViewer1.Images, then spread the change over its
 * series. A series is the ImageCount images stored together from SeriesTag.SeriesPos onward.
 * Window/level changes run from the key handler through GetNextWindowLevel, or through
 * ProcessWLKey and InsertPresetWindowLevel, and end in ApplyWindowLevelToSeries. Before a property
 * held by a presentation state is changed, that feature is unlocked and PresentationStateToCurrent
 * copies its values into the image, inside a lock on the image's Labels. The rotate handlers step
 * the series rotation state and recompute zoom and scroll for each displayed series image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DicomObjects;
using DicomObjects.Enums;
using DotNetBarControls = DevComponents.DotNetBar;
using ValdaRix.Applications.SelraBex.Properties;
using ValdaRix.Config;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : DevComponents.DotNetBar.Office2007RibbonForm
    {
        /// <summary>
        /// Copies img's width, level and WindowLevelInUse to the other images of its series, at
        /// viewer indexes SeriesPos to SeriesPos + ImageCount - 1, and gives each the same label
        /// text. The series-wide ModalityLUTSequence unlock runs once, before any image gets new
        /// values. Example: SeriesPos 10, ImageCount 3 and _currindex 11 update indexes 10 and 12.
        /// </summary>
        private void ApplyWindowLevelToSeries(DCSDicomImage img, String LabelText)
        {

            SeriesNode iSeriesTag = img.SeriesTag;


            SeriesUnlockPresentationStateFeaturesUsed(img.SeriesTag, PresentationStateFeatures.ModalityLUTSequence);

            for (int j = 0; j < iSeriesTag.ImageCount; j++)
            {

                // The skip compares the viewer index with _currindex, not with img, so the image
                // at the current position keeps what its caller set.
                if (j + iSeriesTag.SeriesPos != _currindex)
                {
                    DCSDicomImage tmpimg = (DCSDicomImage)dicomViewer1.Images[j + iSeriesTag.SeriesPos];
                    // Copying WindowLevelInUse keeps the table position shared, so the next step
                    // continues from the same entry on every image of the series.
                    tmpimg.VoiLUT = 0;
                    tmpimg.Width = img.Width;
                    tmpimg.Level = img.Level;
                    tmpimg.WindowLevelInUse = img.WindowLevelInUse;

                    DicomObjects.DicomLabel imagelabel = tmpimg.WindowLevelLabel;
                    imagelabel.Text = "";
                    imagelabel.Text = LabelText;



                }
            }
        }
        /// <summary>
        /// Sets a preset level and width on img and spreads them over its series. It returns true
        /// on every path. WindowLevelInUse is not changed, so later F2 stepping resumes from the
        /// table entry in use before the preset.
        /// </summary>
        private Boolean InsertPresetWindowLevel(DCSDicomImage img, Single level, Single width)
        {
            bool _didUpdate = false;


            DicomObjects.DicomLabel imagelabel = img.WindowLevelLabel;
            imagelabel.Text = "";
            // A preset has no position in the window/level table, so this label has no "n of m"
            // prefix.
            imagelabel.Text = "W: [Width] L: [Level]";

            // Presentation state values go to the image only when it has a presentation state and
            // the unlock returns true. Otherwise the new values are set directly.
            if (img.PresentationState != null)
            {
                if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.ModalityLUTSequence))
                {
                    Matrix imgMatrix;

                    // The ModalityLUTSequence bit is removed from the features the image takes
                    // from its presentation state. PresentationStateToCurrent then copies that
                    // feature into the image's own settings, using the matrix for its display
                    // area. The Labels lock is the same one taken around BuildImageLabels in the
                    // key handler.
                    img.PresentationStateFeaturesUsed = img.PresentationStateFeaturesUsed &
                                                        ~PresentationStateFeatures.ModalityLUTSequence;

                    imgMatrix = img.Matrix(GetSizeFromArea(img.Area));
                    lock (img.Labels)
                        img.PresentationStateToCurrent(
                            imgMatrix, PresentationStateFeatures.ModalityLUTSequence);
                }
            }

            // A VOI LUT in use would hide the preset, so it is turned off, as for the rest of the series.
            img.VoiLUT = 0;
            img.Level = level;
            img.Width = width;

            // The label text built above is passed on, so every series image shows the same label
            // form.
            ApplyWindowLevelToSeries(img, imagelabel.Text);

            // Update is called only on img here. The other series images get their values in
            // ApplyWindowLevelToSeries without an Update call.
            img.Update();
            _didUpdate = true;
            return _didUpdate;
        }
        /// <summary>
        /// Advances WindowLevelInUse by one, like GetNextWindowLevel, but without the presentation
        /// state hand-over and without wrapping to the first entry. WindowLevelInUse is one-based,
        /// so entry WindowLevelInUse - 1 of WindowLevelTable is read. Returns false and leaves the
        /// image unchanged when the table is empty or its last entry is already in use.
        /// </summary>
        private Boolean GetCurrentWindowLevel(DCSDicomImage img)
        {
            bool _didUpdate = false;
            int iLastIndex = img.WindowLevelTable.Count;
            if (img.WindowLevelTable.Count > 0)
            {
                // Example: with 3 entries and WindowLevelInUse 1, the test 1 < 3 passes. The index
                // becomes 2, the label reads "2 of 3: ..." and entry 1 is applied. At
                // WindowLevelInUse 3 nothing happens.
                if (img.WindowLevelInUse < img.WindowLevelTable.Count)
                {
                    img.VoiLUT = 0;
                    img.WindowLevelInUse++;

                    DicomObjects.DicomLabel imagelabel = img.WindowLevelLabel;
                    imagelabel.Text = "";
                    // iLastIndex holds the entry count and becomes the "of" total. With a single
                    // entry the count prefix is left out.
                    if (iLastIndex > 1)
                    {
                        imagelabel.Text = String.Format("{0} of {1}: W: [Width] L: [Level]", 
                                                        img.WindowLevelInUse, iLastIndex);					
                    }
                    else
                    {
                        imagelabel.Text = "W: [Width] L: [Level]";					
                    }

                    img.Level = img.WindowLevelTable[img.WindowLevelInUse - 1].Level;
                    img.Width = img.WindowLevelTable[img.WindowLevelInUse - 1].Width;

                    ApplyWindowLevelToSeries(img, imagelabel.Text);

                    img.Update();
                    _didUpdate = true;
                }

            }
            return _didUpdate;
        }
        /// <summary>
        /// Steps img to the next entry of its window/level table, copies it to the series and
        /// returns true when something was applied. Without allowReset, being on the last entry
        /// returns false; the F2 handler relies on that to move on to the next list. With
        /// allowReset, it wraps to entry 0 instead, so repeated calls cycle 1, 2, ..., n, 1.
        /// </summary>
        private Boolean GetNextWindowLevel(DCSDicomImage img, Boolean allowReset)
        {
            bool _didUpdate = false;
            int iLastIndex = img.WindowLevelTable.Count;
            // A WindowLevelInUse of 0 also passes this test and steps to entry 0.
            if (img.WindowLevelTable.Count > 0 && img.WindowLevelInUse < img.WindowLevelTable.Count)
            {
                // The presentation state hand-over matches InsertPresetWindowLevel and runs before
                // any new value is set.
                if (img.PresentationState != null)
                {
                    if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.ModalityLUTSequence))
                    {
                        Matrix imgMatrix;

                        img.PresentationStateFeaturesUsed = img.PresentationStateFeaturesUsed &
                                                            ~PresentationStateFeatures.ModalityLUTSequence;

                        imgMatrix = img.Matrix(GetSizeFromArea(img.Area));
                        lock (img.Labels)
                            img.PresentationStateToCurrent(
                                imgMatrix, PresentationStateFeatures.ModalityLUTSequence);
                    }
                }

                img.VoiLUT = 0;
                // The increment comes before the label and values are read, which is why the table
                // index below is WindowLevelInUse - 1.
                img.WindowLevelInUse++;

                DicomObjects.DicomLabel imagelabel = img.WindowLevelLabel;
                imagelabel.Text = "";
                if (iLastIndex > 1)
                {
                    imagelabel.Text = String.Format("{0} of {1}: W: [Width] L: [Level]", 
                                                    img.WindowLevelInUse,
                                                    iLastIndex);
                }
                else
                {
                    imagelabel.Text = "W: [Width] L: [Level]";					
                }

                img.Level = img.WindowLevelTable[img.WindowLevelInUse - 1].Level;
                img.Width = img.WindowLevelTable[img.WindowLevelInUse - 1].Width;

                ApplyWindowLevelToSeries(img, imagelabel.Text);

                img.Update();
                _didUpdate = true;
            }
            else
            {
                // With allowReset, WindowLevelInUse returns to 1 and entry 0 is read; an empty
                // table leaves the image as it is.
                if (allowReset && img.WindowLevelTable.Count > 0)
                {
                    if (img.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.ModalityLUTSequence))
                        {
                            Matrix imgMatrix;

                            img.PresentationStateFeaturesUsed = img.PresentationStateFeaturesUsed &
                                                                ~PresentationStateFeatures.ModalityLUTSequence;

                            imgMatrix = img.Matrix(GetSizeFromArea(img.Area));
                            lock (img.Labels)
                                img.PresentationStateToCurrent(
                                    imgMatrix, PresentationStateFeatures.ModalityLUTSequence);
                        }
                    }

                    img.VoiLUT = 0;
                    // Example: with 4 entries and WindowLevelInUse 4, the first branch fails. Here
                    // the index becomes 1, the label reads "1 of 4: ..." and entry 0 is applied.
                    img.WindowLevelInUse = 1;

                    DicomObjects.DicomLabel imagelabel = img.WindowLevelLabel;
                    imagelabel.Text = "";
                    if (iLastIndex > 1)
                    {
                        imagelabel.Text = String.Format("{0} of {1}:  W: [Width] L: [Level]", 
                                                        img.WindowLevelInUse,
                                                        iLastIndex);
                    }
                    else
                    {
                        imagelabel.Text = "W: [Width] L: [Level]";					
                    }

                    img.Level = img.WindowLevelTable[img.WindowLevelInUse - 1].Level;
                    img.Width = img.WindowLevelTable[img.WindowLevelInUse - 1].Width;

                    ApplyWindowLevelToSeries(img, imagelabel.Text);

                    img.Update();
                    _didUpdate = true;
                }
            }
            return _didUpdate;
        }
        /// <summary>
        /// Looks up a preset by the series modality and a function key name such as "F5" in
        /// WLPreset_table, which is keyed first by modality and then by key. A preset found with a
        /// valid window level is applied through InsertPresetWindowLevel. Only "CT" and "MR" are
        /// handled. Any other modality, a missing modality or key, or a preset without a valid
        /// window level leaves the image unchanged.
        /// </summary>
        private void ProcessWLKey(DCSDicomImage img, String fkey)
        {
            SeriesNode seriesNode = img.SeriesTag;
            // CompareTo is case-sensitive, so a modality of "ct" matches neither branch.
            if (seriesNode.SeriesModality.CompareTo("CT") == 0)
            {
                if (WLPreset_table.ContainsKey("CT"))
                {
                    var localTable = WLPreset_table["CT"];

                    if (localTable.ContainsKey(fkey))
                    {
                        ModalityWindowLevelPresets mWindowLevelPreset = localTable[fkey];
                        if (mWindowLevelPreset.containsValidWindowLevel)
                        {
                            // The preset's level value goes to the level argument and its window
                            // value to the width argument.
                            InsertPresetWindowLevel(img, mWindowLevelPreset.GetLevelValue(), mWindowLevelPreset.GetWindowValue());
                        }
                    }
                }
            }
            else if (seriesNode.SeriesModality.CompareTo("MR") == 0)
            {
                if (WLPreset_table.ContainsKey("MR"))
                {
                    var localTable = WLPreset_table["MR"];
                    if (localTable.ContainsKey(fkey))
                    {
                        ModalityWindowLevelPresets mWindowLevelPreset = localTable[fkey];
                        if (mWindowLevelPreset.containsValidWindowLevel)
                        {
                            InsertPresetWindowLevel(img, mWindowLevelPreset.GetLevelValue(), mWindowLevelPreset.GetWindowValue());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Every key acts on the image at _currindex. F2 steps VOI LUTs or window/level entries,
        /// bare F3 to F10 apply presets, Ctrl+F3 changes the series sort and F12 cycles grayscale
        /// presentation states.
        /// </summary>
        private void dicomViewer1_KeyDown(object sender, KeyEventArgs e)
        {

            // With no images loaded, _currindex indexes nothing, so every key is ignored.
            if (dicomViewer1.Images.Count <= 0) return;
            var img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            
            if (e.KeyCode == Keys.F2)
            {
                if ((e.Modifiers & Keys.Control) > 0)
                {
                    // Ctrl+F2 with VOI LUTs present tries each list in turn. A call without reset
                    // that returns false hands on to the next call. When both lists are used up,
                    // the VOI LUT list is reset first; the window/level table is reset only if
                    // that reset also returns false.
                    if (img.VOILutTable.Count > 0)
                    {
                        if (true != GetNextVoiLut(img, false))
                        {
                            if (true != GetNextWindowLevel(img, false))
                            {
                                if (true != GetNextVoiLut(img, true))
                                {
                                    GetNextWindowLevel(img, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without VOI LUTs, or without Ctrl, F2 cycles only the window/level table
                        // and wraps to its first entry.
                        GetNextWindowLevel(img, true);
                    }
                }
                else
                {
                    GetNextWindowLevel(img, true);
                }
            }
            else if (e.KeyCode == Keys.F3 && !e.Alt && !e.Shift)
            {
                // The F3 to F10 presets fire on a bare key press; Ctrl+F3 steps the sort method.
                if ((e.Modifiers & Keys.Control) > 0)
                {
                    var iSeries = img.SeriesTag;
                    // The sort method moves to the next ImageSorting value. If that value is
                    // UNKNOWN, ASCENDING is used instead.
                    ImageSorting iType = iSeries.SortMethod + 1;
                    if (iType == ImageSorting.UNKNOWN)
                        iType = ImageSorting.ASCENDING;

                    iType = SeriesSort(iType, iSeries);
                }
                else
                {
                    // Keys.F3.ToString() gives the key name "F3", which is the key looked up in
                    // the preset table.
                    ProcessWLKey(img, Keys.F3.ToString());
                }

            }
            else if (e.KeyCode == Keys.F4 && !e.Alt && !e.Control && !e.Shift)
            {
                // F4 to F10 need no modifier at all. Pressed with Ctrl, Alt or Shift, they do
                // nothing here.
                ProcessWLKey(img, Keys.F4.ToString());
            }

            else if (e.KeyCode == Keys.F5 && !e.Alt && !e.Control && !e.Shift)
            {
                ProcessWLKey(img, Keys.F5.ToString());
            }

            else if (e.KeyCode == Keys.F6 && !e.Alt && !e.Control && !e.Shift)
            {
                ProcessWLKey(img, Keys.F6.ToString());
            }

            else if (e.KeyCode == Keys.F7 && !e.Alt && !e.Control && !e.Shift)
            {
                ProcessWLKey(img, Keys.F7.ToString());
            }

            else if (e.KeyCode == Keys.F8 && !e.Alt && !e.Control && !e.Shift)
            {
                ProcessWLKey(img, Keys.F8.ToString());
            }

            else if (e.KeyCode == Keys.F9 && !e.Alt && !e.Control && !e.Shift)
            {
                ProcessWLKey(img, Keys.F9.ToString());
            }
            else if (e.KeyCode == Keys.F10 && !e.Alt && !e.Control && !e.Shift)
            {
                ProcessWLKey(img, Keys.F10.ToString());
            }
            // This switch runs after the if/else chain rather than inside it. F12 matches none of
            // the keys above, so one key press triggers only one action.
            switch (e.KeyCode)
            {
                case Keys.F12:
                    // Cycling needs more than one state. With zero or one state, or with
                    // ShowPresentationStates off, F12 does nothing.
                    if (img.GSPresentationStates != null && img.GSPresentationStates.Count > 1 && ShowPresentationStates)
                    {
                        // The reset image is written back to the viewer slot, and the presentation
                        // state fields of the reference still held in img are cleared. img is then
                        // read again from the viewer, so the remaining steps act on the image that
                        // now sits at _currindex.
                        dicomViewer1.Images[_currindex] = img.ImageReset();
                        img.PresentationStateApplied = null;
                        img.PresentationState = null;

                        img = (DCSDicomImage)dicomViewer1.Images[_currindex];

                        lock (img.Labels)
                        {
                            BuildImageLabels(img);						
                        }

                        // Recentering is only done for an image whose area is on screen.
                        if (IsDisplayed(dicomViewer1.Images[_currindex].Area))
                        {
                            RecenterImage(dicomViewer1.Images[_currindex], true);
                        }

                        // Example: with 3 states and CurrentPresentationState 2, the step gives 3.
                        // That is not below the count, so it wraps to 0.
                        img.CurrentPresentationState = img.CurrentPresentationState + 1;

                        if (img.CurrentPresentationState >= img.GSPresentationStates.Count)
                        {
                            img.CurrentPresentationState = 0;
                        }

                        // The chosen state is applied before labels and icons are rebuilt, so they
                        // are built from the image with that state in place.
                        ApplyPresentationStates(img, img.CurrentPresentationState);

                        lock (img.Labels)
                        {
                            BuildImageLabels(img);						
                        }

                        BuildIcons(true);
                    }

                    break;
            }
        }
        /// <summary>
        /// Returns the zoom factor that img's display matrix yields. The matrix is built for the
        /// image's own area when that area is shown, otherwise for its series rectangle.
        /// </summary>
        private Single GetZoom(DCSDicomImage img)
        {
            RectangleF rect = _rect;
            if (IsDisplayed(img.Area))
            {
                rect = img.Area;
            }
            else
            {
                rect = img.SeriesTag.SeriesRect;
            }

            Matrix matrix = img.Matrix(GetSizeFromArea(rect));
            return DicomGlobal.Zoom(matrix);
        }
        /// <summary>
        /// Finds the top-left point, in display coordinates, of the image after its display matrix
        /// is applied. It uses the same area choice as GetZoom.
        /// </summary>
        private Point GetScroll(DCSDicomImage img)
        {
            RectangleF rect = _rect;
            if (IsDisplayed(img.Area))
            {
                rect = img.Area;
            }
            else
            {
                rect = img.SeriesTag.SeriesRect;
            }

            Matrix matrix = img.Matrix(GetSizeFromArea(rect));

            // Two opposite corners of the image are transformed. After a rotation or flip either
            // corner can end up on the left or at the top, so the smaller X and smaller Y are
            // taken. Example: corners mapped to (300, 200) and (-212, -312) give (-212, -312).
            Point[] point = new Point[]
            {
                new Point(0, 0),
                new Point(img.Size.Width, img.Size.Height)
            };

            matrix.TransformPoints(point);
            return new Point(Math.Min(point[0].X, point[1].X), Math.Min(point[0].Y, point[1].Y));
        }
        /// <summary>
        /// Turns the series a quarter step based on the current image's RotateState: 0 to 90, 90 to
        /// 180, 180 to 270 and 270 back to 0. First, if the current image has a presentation state
        /// whose rotation unlock succeeds, that geometry becomes the image's own. The resulting
        /// zoom, scroll and flip are then stored on the series.
        /// </summary>
        private void RotateLeftbutton_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0) return;

            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            SeriesNode iSeries = img.SeriesTag;

            if (img.PresentationState != null)
            {
                if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.RotationAlt) == true)
                {
                    Size size;
                    Matrix matrix;

                    size = GetSizeFromArea(img.Area);
                    matrix = img.Matrix(size);
                    lock (img.Labels)
                    {						
                        img.PresentationStateToCurrent(
                            matrix, PresentationStateFeatures.RotationAlt);
                    }
                    // Zoom and scroll are read back from the matrix after
                    // PresentationStateToCurrent, so the image keeps the size and position it had
                    // under the presentation state.
                    img.Zoom = GetZoom(img);
                    img.Scroll = GetScroll(img);
                    img.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                    // The series-wide unlock is given the series so the rotation unlock covers its
                    // other images too. Its result is not checked.
                    SeriesUnlockPresentationStateFeaturesUsed(img.SeriesTag, PresentationStateFeatures.RotationAlt);

                    img.SeriesTag.SeriesFlipState = img.FlipState;
                    img.SeriesTag.SeriesScroll = img.Scroll;
                    img.SeriesTag.SeriesZoom = img.Zoom;
                }
            }
 
            // Only SeriesRotationState receives the new state. A RotateState outside the four
            // listed cases leaves it as it was.
            switch (img.RotateState)
            {
                case RotateState.ROTATE_0:
                    iSeries.SeriesRotationState = RotateState.ROTATE_90;
                    break;
                case RotateState.ROTATE_90:
                    iSeries.SeriesRotationState = RotateState.ROTATE_180;
                    break;
                case RotateState.ROTATE_180:
                    iSeries.SeriesRotationState = RotateState.ROTATE_270;
                    break;
                case RotateState.ROTATE_270:
                    iSeries.SeriesRotationState = RotateState.ROTATE_0;
                    break;
            }

            // Each series image is visited at viewer index SeriesPos + i. Displayed images get
            // their stretch mode, zoom and scroll recomputed through ProcessTransformations, whose
            // return value is used as a scroll. Images off screen that have a presentation state
            // only have their RotationAlt bit cleared.
            for (int i = 0; i < iSeries.ImageCount; ++i)
            {
                DCSDicomImage iImage = 
                    (DCSDicomImage)dicomViewer1.Images[i + iSeries.SeriesPos];
                if (true == IsDisplayed(iImage.Area))
                {
                    if (iImage.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(
                            iImage, PresentationStateFeatures.RotationAlt) == true)
                        {
                            Size size;
                            Matrix matrix;

                            iImage.PresentationStateFeaturesUsed =
                                iImage.PresentationStateFeaturesUsed &
                                ~PresentationStateFeatures.RotationAlt;

                            size = GetSizeFromArea(iImage.Area);
                            matrix = iImage.Matrix(size);
                            lock (iImage.Labels)
                            {						
                                iImage.PresentationStateToCurrent(
                                    matrix, PresentationStateFeatures.RotationAlt);
                            }
                        }

                        // The current image's ProcessTransformations result becomes the series
                        // scroll. Other images take the series zoom before processing and the
                        // series scroll after it, so they match the stored series values.
                        if (iImage == img)
                        {
                            iImage.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                            iSeries.SeriesScroll = ProcessTransformations(
                                iImage.SeriesTag.SeriesZoom, iImage);
                        }
                        else
                        {
                            iImage.Zoom = iImage.SeriesTag.SeriesZoom;
                            iImage.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                            ProcessTransformations(
                                iImage.SeriesTag.SeriesZoom, iImage);
                            iImage.Scroll = iImage.SeriesTag.SeriesScroll;

                        }
                    }
                    else
                    {
                        // Without a presentation state, a displayed image computes the series
                        // scroll from its own transformation and then takes that scroll itself.
                        iImage.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                        iImage.SeriesTag.SeriesScroll = ProcessTransformations(
                                                            iImage.SeriesTag.SeriesZoom, iImage);

                        iImage.Scroll = iImage.SeriesTag.SeriesScroll;
                    }
                }
                else if (iImage.PresentationState != null)
                {
                    // Images that are not displayed get no transformation here. Only their
                    // rotation use from the presentation state is switched off, when the unlock
                    // succeeds.
                    if (UnlockPresentationStateFeaturesUsed(
                        iImage, PresentationStateFeatures.RotationAlt) == true)
                    {
                        iImage.PresentationStateFeaturesUsed =
                            iImage.PresentationStateFeaturesUsed &
                            ~PresentationStateFeatures.RotationAlt;
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as RotateLeftbutton_Click with the opposite step: 0 to 270, 270 to 180, 180 to
        /// 90 and 90 to 0. The handling of the current image, the series values and each series
        /// image is the same. The one difference is that in the loop the RotationAlt bit is cleared
        /// after PresentationStateToCurrent rather than before it.
        /// </summary>
        private void RotateRightbutton_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0) return;

            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            SeriesNode iSeries = img.SeriesTag;

            if (img.PresentationState != null)
            {
                if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.RotationAlt) == true)
                {
                    Size size;
                    Matrix matrix;

                    size = GetSizeFromArea(img.Area);
                    matrix = img.Matrix(size);
                    lock (img.Labels)
                    {						
                        img.PresentationStateToCurrent(
                            matrix, PresentationStateFeatures.RotationAlt);
                    }
                    img.Zoom = GetZoom(img);
                    img.Scroll = GetScroll(img);
                    img.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                    SeriesUnlockPresentationStateFeaturesUsed(img.SeriesTag, PresentationStateFeatures.RotationAlt);

                    img.SeriesTag.SeriesFlipState = img.FlipState;
                    img.SeriesTag.SeriesScroll = img.Scroll;
                    img.SeriesTag.SeriesZoom = img.Zoom;
                }
            }


            switch (img.RotateState)
            {
                case RotateState.ROTATE_0:
                    iSeries.SeriesRotationState = RotateState.ROTATE_270;
                    break;
                case RotateState.ROTATE_270:
                    iSeries.SeriesRotationState = RotateState.ROTATE_180;
                    break;
                case RotateState.ROTATE_180:
                    iSeries.SeriesRotationState = RotateState.ROTATE_90;
                    break;
                case RotateState.ROTATE_90:
                    iSeries.SeriesRotationState = RotateState.ROTATE_0;
                    break;
            }

            for (int i = 0; i < iSeries.ImageCount; ++i)
            {
                DCSDicomImage iImage = 
                    (DCSDicomImage)dicomViewer1.Images[i + iSeries.SeriesPos];
                if (true == IsDisplayed(iImage.Area))
                {
                    if (iImage.PresentationState != null)
                    {
                        if (UnlockPresentationStateFeaturesUsed(
                            iImage, PresentationStateFeatures.RotationAlt) == true)
                        {
                            Size size;
                            Matrix matrix;

                            size = GetSizeFromArea(iImage.Area);
                            matrix = iImage.Matrix(size);
                            lock (iImage.Labels)
                            {						
                                iImage.PresentationStateToCurrent(
                                    matrix, PresentationStateFeatures.RotationAlt);
                            }

                            iImage.PresentationStateFeaturesUsed =
                                iImage.PresentationStateFeaturesUsed &
                                ~PresentationStateFeatures.RotationAlt;
                        }

                        if (iImage == img)
                        {
                            iImage.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                            iSeries.SeriesScroll = ProcessTransformations(
                                iImage.SeriesTag.SeriesZoom, iImage);
                        }
                        else
                        {
                            iImage.Zoom = iImage.SeriesTag.SeriesZoom;
                            iImage.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                            // iImage.Zoom was just set from SeriesZoom, so the zoom passed here
                            // equals the one the left rotation passes.
                            ProcessTransformations(
                                iImage.Zoom, iImage);
                            iImage.Scroll = iImage.SeriesTag.SeriesScroll;
                        }
                    }
                    else
                    {
                        iImage.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
                        iSeries.SeriesScroll = ProcessTransformations(
                                                            iImage.SeriesTag.SeriesZoom, iImage);

                        iImage.Scroll = iSeries.SeriesScroll;
                    }
                }
                else if (iImage.PresentationState != null)
                {
                    if (UnlockPresentationStateFeaturesUsed(
                        iImage, PresentationStateFeatures.RotationAlt) == true)
                    {
                        iImage.PresentationStateFeaturesUsed =
                            iImage.PresentationStateFeaturesUsed &
                            ~PresentationStateFeatures.RotationAlt;
                    }
                }
            }
        }


    }
}
