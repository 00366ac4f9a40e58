/*
 * Handles mouse drags over the DICOM viewer and routes each one to the active tool. It decides the
 * drag direction by comparing the screen cursor with _previousPointOnScreen, which is saved at the
 * end of each handled move. A right drag always adjusts window/level. A left drag acts according
 * to _mousefunction: it slices through a series or through frames, moves the magnifier, zooms,
 * pans, adjusts window/level, draws annotations or shows a pixel probe. Zoom and pan start from
 * the image at _currindex and spread to every displayed image of its SeriesNode. They first clear
 * that image's presentation-state Zoom/Scroll flags so the user's values take over. The helpers at
 * the end compute scroll offsets and test, set or clear those flags per image or per series.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using DicomObjects;
using DicomObjects.Enums;
using DevComponents.DotNetBar;


using ValdaRix.Config;
using ValdaRix.Dicom.Dictionary;
using ValdaRix.Dicom.Objects.J2K.Factory;

using PowerCollections;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        /// <summary>
        /// Called for every pointer move over dicomViewer1, but acts only while the left or right
        /// button is held.
        /// </summary>
        private void dicomViewer1_MouseMove(object sender, MouseEventArgs e)

        {
          try
          {
            // An empty viewer has nothing to act on, so the handler leaves before any state
            // changes.
            if (dicomViewer1.Images.Count <= 0) return;
            // p is in viewer client coordinates and is used for hit-testing and tool positions;
            // screenPoint is used only to work out direction and movement deltas against
            // _previousPointOnScreen.
            Point p = new Point(e.X, e.Y);  //location of mouse in dicom viewer
            Point screenPoint = new Point(Cursor.Position.X, Cursor.Position.Y);
            // Plain hover returns here, before _previousPointOnScreen is updated, so the first
            // drag event compares against the point where the last handled drag ended.
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) return;
            // The check further down treats a negative value as no image under the pointer, which
            // skips all left-button tools.
            int currImageIndex = dicomViewer1.ImageIndex(p);

            //Determine which mouse direction is being moved with respect to the screen
            
            if (screenPoint.Y > _previousPointOnScreen.Y)
            {
                // Screen Y grows downward, so a larger Y than on the last handled move means the
                // pointer went down.
                _updown = MouseDirection.DOWN;
            }
            else if (screenPoint.Y < _previousPointOnScreen.Y)
            {
                _updown = MouseDirection.UP;
            }
            else
            {
                // An unchanged Y gives HORIZONTALNOCHANGE, which the zoom tool treats as no zoom
                // step.
                _updown = MouseDirection.HORIZONTALNOCHANGE;
            }
            if (screenPoint.X > _previousPointOnScreen.X)
            {
                _leftright = MouseDirection.RIGHT; 
            }
            else if (screenPoint.X< _previousPointOnScreen.X)
            {
                _leftright = MouseDirection.LEFT;
            }
            else
            {
                // _leftright is only stored here; the tools below in this handler branch on
                // _updown alone.
                _leftright = MouseDirection.VERTICALNOCHANGE;
            }
            // The right button does window/level in every mode, even when the pointer is off an
            // image, and returns before _lastpoint and _previousPointOnScreen are saved.
            if (e.Button == MouseButtons.Right)
            {
                AdjustWindowLevel(screenPoint);
                return;
            }
           //First look at the left Button
            if (currImageIndex >= 0)
            {
                // Slicing moves through a series one step per move event, whatever the distance
                // moved, using DisplayOffset on the series node as the position.
                if (_mousefunction == MouseMode.SLICE)
                {
                    _slicing = true; 
                    // Multi-frame images step frames by pointer position relative to _sliceBase:
                    // above it advances one frame per move event up to the last, below it goes
                    // back one down to the first, on it nothing changes.
                    if (_framescrolling && dicomViewer1.Images[_currindex].FrameCount > 1)
                    {
                        // Frame numbers run from 1 to FrameCount. For example, with FrameCount 10
                        // and Frame 10, a pointer above _sliceBase leaves the frame unchanged.
                        if (p.Y < _sliceBase && dicomViewer1.Images[_currindex].Frame < dicomViewer1.Images[_currindex].FrameCount)
                        {
                            dicomViewer1.Images[_currindex].Frame += 1;
                        }
                        else if (p.Y > _sliceBase && dicomViewer1.Images[_currindex].Frame > 1)
                        {
                            dicomViewer1.Images[_currindex].Frame -= 1;
                        }
                        // Redraws the image so the new frame appears; this also runs when the
                        // frame stayed the same.
                        dicomViewer1.Images[_currindex].Update();
                    }
                    else if (_updown == MouseDirection.DOWN)
                    {
                        // The series is looked up from _currindex, not from the image under the
                        // pointer, so slicing continues in the series where it started.
                        SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
                        // lastIndex is one past the series' last viewer slot; for example,
                        // SeriesPos 10 and ImageCount 5 give 15, covering slots 10 to 14.
                        int lastIndex = node.SeriesPos + node.ImageCount;
                        int off = node.DisplayOffset;
                        if (_currindex < lastIndex)
                        {
                            // The offset is raised first and then clamped. With ImageCount 5 and
                            // DisplayOffset 4, it becomes 5, is set back to 4, and the else branch
                            // with its redraw is skipped.
                            node.DisplayOffset += 1;
                            if (node.DisplayOffset > node.ImageCount - 1)
                            {
                                node.DisplayOffset = node.ImageCount - 1;
                            }
                            else
                            {
                                // A 1x1 layout shows one cell per series, so the new image takes
                                // over the old one's display area instead of the whole series
                                // being laid out again.
                                if (node.ImageCols == 1 && node.ImageRows == 1)
                                {
                                    try
                                    {
                                        if (_referenceLines)
                                        {
                                            doReferenceLines(node.SeriesPos + node.DisplayOffset);
                                        }
                                        // Passes the display area of the image at the old offset
                                        // (SeriesPos + off), the old slot and the new slot. For
                                        // example, SeriesPos 10 and offset 2→3 give slots 12 and
                                        // 13.
                                        UpdateAwithB(dicomViewer1.Images[node.SeriesPos + off].Area, node.SeriesPos + off, node.SeriesPos + node.DisplayOffset);
                                        refreshBorders(node.SeriesPos + node.DisplayOffset);
                                    }
                                    catch (Exception err)
                                    {
                                        // Errors here are reported and the move continues, so the
                                        // saved pointer positions at the end are still updated.
                                        MessageBoxEx.Show(err.Message, "Reference Line Error");
                                    }
    
                                }
                                else
                                {
                                     try
                                    {
                                        if (_referenceLines)
                                        {

                                            doReferenceLines(node.SeriesPos + node.DisplayOffset);
                                        }
                                        // In a multi-cell layout the whole series is redrawn from
                                        // its new DisplayOffset, and _currindex then follows the
                                        // shown image.
                                        UpdateSeries(node);
                                        refreshBorders(node.SeriesPos + node.DisplayOffset);
                                        // Only this branch moves _currindex. The 1x1 branch keeps
                                        // it, so the next move still finds the same series node
                                        // and relies on DisplayOffset for position.
                                        _currindex = node.SeriesPos + node.DisplayOffset;
                                      
                                    }
                                    catch (Exception err)
                                    {
                                        MessageBoxEx.Show(err.Message, "Reference Line Error");
                                    }

                                }

                            }
                        }
                    }
                    else if(_updown == MouseDirection.UP)
                    {
                        SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
                        int lastIndex = node.SeriesPos + node.ImageCount;
                        int off = node.DisplayOffset;
                        if (_currindex < lastIndex)
                        {
                            // Mirrors the DOWN case: with DisplayOffset 0, it drops to -1, is
                            // clamped back to 0, and nothing is redrawn.
                            node.DisplayOffset -= 1;
                            if (node.DisplayOffset < 0)
                            {
                                node.DisplayOffset = 0;
                            }
                            else
                            {
                                if (node.ImageCols == 1 && node.ImageRows == 1)
                                {
                                    try
                                    {
                                        if (_referenceLines)
                                        {
                                            doReferenceLines(node.SeriesPos + node.DisplayOffset);
                                        }
                                        // Same replacement as for DOWN, from the slot at the old
                                        // offset to the slot one lower.
                                        UpdateAwithB(dicomViewer1.Images[node.SeriesPos + off].Area, node.SeriesPos + off, node.SeriesPos + node.DisplayOffset);
                                        refreshBorders(node.SeriesPos + node.DisplayOffset);
                                    }
                                    catch (Exception err)
                                    {
                                        MessageBoxEx.Show(err.Message, "Reference Line Error");
                                    }
                                    
                                }
                                else
                                {
                                    try
                                    {
                                        if (_referenceLines)
                                        {
                                            doReferenceLines(node.SeriesPos + node.DisplayOffset);
                                        }
                                        UpdateSeries(node);
                                        refreshBorders(node.SeriesPos + node.DisplayOffset);
                                        // As for DOWN, only the multi-cell branch moves _currindex
                                        // to the newly shown image.
                                        _currindex = node.SeriesPos + node.DisplayOffset;
                                    }
                                    catch (Exception err)
                                    {
                             
                                        MessageBoxEx.Show(err.Message, "Reference Line Error");
                                    }
       
                                }
                            }
                        }
                    }
                }
                // This chain is separate from the SLICE test above. In SLICE mode none of the
                // tests match except the left-button branch, and that branch does nothing for
                // SLICE.
                if (_mousefunction == MouseMode.MAGNIFY)
                {
                    if (_magnifying) 
                        try
                        {
                            // _isCursorVisible makes sure Cursor.Hide runs once per magnify
                            // session rather than on every move.
                            if (_isCursorVisible)
                            {
                                Cursor.Hide();
                                _isCursorVisible = false;
                            }
                            SetMagnifier(p);
                             
                        }
                        catch (Exception Er)
                        {
                            // Magnifier errors are only logged, so a failure does not raise a
                            // dialog on every move.
                            ValdaRix.Common.Logger.DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.ERROR, "MouseMove",  string.Format("Set Magnifier: {0}", Er.Message));
                        }
                }
                else if (_mousefunction == MouseMode.ZOOM)
                {
                    if (_zooming)
                    {
                        // Zoom acts on the image at _currindex, not necessarily the one under the
                        // pointer.
                        DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
                        float zm = 0;
                        if (img.PresentationState != null)
                        {
                            // Runs only when both Zoom and Scroll are flagged as taken from the
                            // presentation state.
                            if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.Scroll | PresentationStateFeatures.Zoom))
                            {
                                Size s = GetSizeFromArea(img.Area);
                                Matrix mx = img.Matrix(s);
                                // Holds the label collection's lock during the conversion, so
                                // other code that locks the same collection waits.
                                lock (img.Labels)
                                img.PresentationStateToCurrent(mx, PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
                                img.Zoom = GetZoom(img);
                                img.Scroll = GetScroll(img);
                                img.StretchMode = StretchModes.None;      
                                // Clears the Zoom/Scroll flags across the series, so later moves
                                // take the plain GetZoom path and the user's zoom is no longer
                                // overridden.
                                SeriesUnlockPresentationStateFeaturesUsed(img.SeriesTag, PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
                                img.SeriesTag.SeriesFlipState = img.FlipState;
                                img.SeriesTag.SeriesRotationState = img.RotateState;
                                img.SeriesTag.SeriesScroll = img.Scroll;
                                img.SeriesTag.SeriesZoom = img.Zoom;
                                zm = img.Zoom;
                            }
                            else zm = GetZoom(img);
                        }
                        else zm = GetZoom(img);
                        {
                            //Determine which mouse direction is being moved with respect to the screen
                            if (_updown == MouseDirection.UP)
                            {
                                // The step is 0.01 per screen pixel: moving 10 pixels up from zoom
                                // 1.0 gives 0.9. The result never goes below 0.01.
                                zm -= 0.01F * (_previousPointOnScreen.Y - screenPoint.Y);
                                if (zm < 0.01F)
                                {
                                    zm = 0.01F;
                                }
                            }
                            else if (_updown == MouseDirection.DOWN)                            
                            {
                                // Moving down enlarges the image: 20 pixels down from 1.0 gives
                                // 1.2. The result is capped at 50.
                                zm += 0.01F * (screenPoint.Y - _previousPointOnScreen.Y);
                                if (zm > 50)
                                {
                                    zm = 50.0F;
                                }
                            }
                            else
                            {
                                // A move that only changes X returns here, so
                                // _previousPointOnScreen keeps its old value until a move with
                                // vertical change is handled.
                                _lastpoint = p;
                                return;
                            }
                            //set the zoom for all of the images in the series
                            for (int i = 0; i < img.SeriesTag.ImageCount; i++)
                            {
                                // The series' images must occupy consecutive viewer slots starting
                                // at SeriesPos.
                                var im = (DCSDicomImage)dicomViewer1.Images[i + img.SeriesTag.SeriesPos];
                                // Images in the series that are not shown in any cell are skipped
                                // and keep their old zoom and scroll.
                                if (IsDisplayed(im.Area))
                                {
                                    if (im.PresentationState != null)
                                    {
                                        if (UnlockPresentationStateFeaturesUsed(im, PresentationStateFeatures.Scroll | PresentationStateFeatures.Zoom))
                                        {
                                            // For images still flagged, the flags are cleared and
                                            // the presentation-state zoom and scroll are copied
                                            // into the current display, so ProcessZoom starts from
                                            // what the user sees.
                                            im.PresentationStateFeaturesUsed &= ~(PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
                                            Matrix mx = im.Matrix(GetSizeFromArea(im.Area));
                                            lock (im.Labels)
                                            im.PresentationStateToCurrent(mx, PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
                                        }     
                                    }
                                    if (im == img)
                                    {
                                        im.StretchMode = StretchModes.None;
                                        // Only the active image's recentring result is stored as
                                        // the series scroll. The other images are zoomed about
                                        // their own centres, and their results are discarded.
                                        im.SeriesTag.SeriesScroll = ProcessZoom(zm, im);
                                    }
                                    else
                                    {
                                        im.StretchMode = StretchModes.None;
                                        ProcessZoom(zm, im);
                                    }
                                    // Each displayed image takes SeriesScroll as it stands when
                                    // the loop reaches it. Images after the active one therefore
                                    // get its new scroll, and images before it get the previous
                                    // value.
                                    im.Scroll = im.SeriesTag.SeriesScroll;
                                }
                            }
                        }
                    }
                }
                else if (_mousefunction == MouseMode.PAN)
                {
                    if (_panning)
                    {
                        int eX = e.X; 
                        int eY = e.Y;
                        float temp = 0;
                        DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
                        // Unlike the zoom path, this test runs whether or not the image has a
                        // presentation state.
                        if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.Scroll | PresentationStateFeatures.Zoom))
                        {
                            Size s = GetSizeFromArea(img.Area);
                            Matrix mx = img.Matrix(s);
                            lock (img.Labels)
                                img.PresentationStateToCurrent(mx, PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
                            img.Zoom = GetZoom(img);
                            img.Scroll = GetScroll(img);
                            img.StretchMode = StretchModes.None;
                            SeriesUnlockPresentationStateFeaturesUsed(img.SeriesTag, PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
                            img.SeriesTag.SeriesFlipState = img.FlipState;
                            img.SeriesTag.SeriesRotationState = img.RotateState;
                            img.SeriesTag.SeriesScroll = img.Scroll;
                            img.SeriesTag.SeriesZoom = img.Zoom;

                            // temp carries the zoom that is written into the series along with the
                            // new pan.
                            temp = img.Zoom;
                        }
                        else temp = GetZoom(img);
                        //////Update all images in the series with the pan given eX and eY as deltas
                        for (int i = 0; i < img.SeriesTag.ImageCount; i++)
                        {
                            DCSDicomImage im = (DCSDicomImage)dicomViewer1.Images[i + img.SeriesTag.SeriesPos];
                             // As for zoom, only images currently shown in a cell are moved.
                             if (IsDisplayed(im.Area))
                             {
                                if (im.PresentationState != null)
                                {
                                    if (im == img)
                                    {
                                        // For the active image with a presentation state, the pan
                                        // point becomes the series scroll, and the series zoom is
                                        // set to temp.
                                        Point sp = ProcessPan(eX, eY, im);
                                        im.SeriesTag.SeriesScroll = sp;
                                        im.SeriesTag.SeriesZoom = temp;
                                        im.Scroll = sp;
                                    }
                                    else
                                    {
                                        im.StretchMode = StretchModes.None;
                                        // Other images that have a presentation state take the
                                        // series zoom and the series scroll stored earlier.
                                        ProcessTransformations(im.SeriesTag.SeriesZoom, im);
                                        im.Scroll = im.SeriesTag.SeriesScroll;
                                    }
                                }
                                else
                                {
                                    // Images without a presentation state each compute their own
                                    // pan. Because ProcessPan's result depends only on eX, eY and
                                    // _BaseX/_BaseY, they all receive the same point.
                                    Point sp = ProcessPan(eX, eY, im);
                                    im.SeriesTag.SeriesScroll = sp;
                                    im.SeriesTag.SeriesZoom = temp;
                                    im.Scroll = sp;
                                }
                            }
                        }
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {  

                    // Reached only with the left button, because right drags and other buttons
                    // have already returned. Left-button window/level also returns before the
                    // pointer positions are saved.
                    if (_mousefunction == MouseMode.WINDOWLEVEL)
                    {
                        AdjustWindowLevel(screenPoint);
                        return;
                    }

                     else if (_mousefunction == MouseMode.LINE || _mousefunction == MouseMode.ELLIPSE || _mousefunction == MouseMode.ANGLES)
                  
      {
                         // this is where the annotations are being drawn.
                         
                         if (_currentlineLabelInUse)  //tracks the process from the start spot
                            {
                                   
                                   try
                                    {
                                        // Stretches the label's area so its bottom-right corner
                                        // follows the pointer. Area Left 100, Top 50 with the
                                        // pointer at (160,90) gives a 60x40 size; a pointer left
                                        // of or above the start gives a negative size.
                                        RectangleF area1 = new RectangleF();
                                        SizeF sizef = new SizeF();
                                        area1 = _currentLinelabel.Area;
                                        sizef.Width = p.X - area1.Left;
                                        sizef.Height = p.Y - area1.Top;
                                        area1.Size = sizef;
                                        _currentLinelabel.Area = area1;
                                        // Each move also adds the pointer to the label's point
                                        // list, so the drawn path records every handled position.
                                        _currentLinelabel.AddPoint(p.X, p.Y);
                                    }
                                    catch (Exception Er)
                                    {
                                        MessageBoxEx.Show(Er.Message, "Annotation Update Error");
                                    }
                            }
                        }
                    else if (_mousefunction == MouseMode.PROBE)
                    {

                        // When the pointer crosses into another series, probe labels are taken off
                        // the image at _lastindex and a fresh label is prepared. The method then
                        // returns without saving the pointer positions.
                        if (InDifferentSeries(_lastindex, currImageIndex)) //eliminate values from the last series
                        {
                            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_lastindex];
                            foreach (DicomLabel labl in _currentProbAnnotationlabelTable)
                            {
                                if (img.Labels.Contains(labl))
                                {
                                    lock (img.Labels)
                                    img.Labels.Remove(labl);
                                    // Probe labels are removed from both the drawn Labels and the
                                    // LabelTable of that image.
                                    img.LabelTable.Remove(labl);
                                }
                               
                            }
                            _currentProbAnnotationlabelTable.Clear();
                            _currentProbeAnnotationlabel = new DicomLabel();
                            return;
                        }
                        else
                        {                       
                            //display probe values. Should only run
                            //if we presently proceeded through the first step 
                                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[dicomViewer1.ImageIndex(p)];
                                //if the modality is monochrome clear the points already on the graphic
                                //before drawing a new probe.
                                switch (img.DataSet[0x0028, 0x0004].ToString().Contains("MONOCHROME"))
                                {
                                    // Tag (0028,0004) is Photometric Interpretation, so only
                                    // MONOCHROME1/MONOCHROME2 images get a probe.
                                    case true:

                                        // Previous probe labels are taken off the drawn Labels
                                        // only. The table keeps them, and the same
                                        // _currentProbeAnnotationlabel object is removed and
                                        // re-added on each move.
                                        foreach (DicomLabel labl in _currentProbAnnotationlabelTable)
                                        {
                                            if (img.Labels.Contains(labl))
                                            {
                                                lock (img.Labels)
                                                 img.Labels.Remove(labl);
                                            }
                                        }
                                        _currentProbeAnnotationlabel.LabelType = LabelType.Text;
                                        DicomLabel drawlabel = new DicomLabel();
                                        drawlabel.ScaleMode = ScaleMode.Image;
                                        // ImagePosition converts the viewer point to image
                                        // coordinates, so the 1x1 ellipse sits on the image pixel
                                        // under the pointer.
                                        drawlabel.Area = new RectangleF(Point.Truncate(dicomViewer1.ImagePosition(new Point(p.X, p.Y))), new Size(1, 1));
                                        drawlabel.LabelType = LabelType.Ellipse;
                                        // The mean over that 1x1 ellipse is used as the pixel
                                        // reading at the pointer.
                                        double meanpixelvalue = drawlabel.ROIMean(img, true);
                                        // Only the CT SOP class gets the HU unit. Other monochrome
                                        // images show the bare value.
                                        if (img.DataSet.SOPClass == DicomUIDs.SOPClasses.CT)
                                        {
                                                // The coordinates shown are viewer coordinates, not
                                                // image pixels. For example, the pointer at
                                                // (312,140) over a mean of -45.2 shows
                                                // "(312,140)=-45.20 HU".
                                                _currentProbeAnnotationlabel.Text = string.Format("({0:F0},{1:F0})={2:F2} HU", p.X, p.Y,meanpixelvalue);
                                        }
                                        else
                                        {
                                                _currentProbeAnnotationlabel.Text = string.Format("({0:F0},{1:F0})={2:F2}", p.X, p.Y, meanpixelvalue);
                                        }
                                        
                                        _currentProbeAnnotationlabel.TextBrush = new SolidBrush (Color.Black);
                                        _currentProbeAnnotationlabel.FontIndex = GetFontIndex(img);
                                        _currentProbeAnnotationlabel.Pen = new Pen(ColorTable[_currentMeasurementColor],1);
                                        _currentProbeAnnotationlabel.ShowTextBox = true;
                                        _currentProbeAnnotationlabel.ScaleFontSize = true;
                                        _currentProbeAnnotationlabel.AutoSize = true;
                                        _currentProbeAnnotationlabel.RotateTextWithImage = false;
                                        _currentProbeAnnotationlabel.RotateAlignmentWithImage = true;
                                        // The size is in image units because ScaleMode is Image,
                                        // and the label is placed at the probed pixel's top-left.
                                        _currentProbeAnnotationlabel.Height = 250;
                                        _currentProbeAnnotationlabel.Width = 800;
                                        _currentProbeAnnotationlabel.Top = drawlabel.Top;
                                        _currentProbeAnnotationlabel.Left = drawlabel.Left;
                                        _currentProbeAnnotationlabel.ScaleMode = ScaleMode.Image;
                                        _currentProbeAnnotationlabel.SelectMode = SelectMode.None;
                                        _currentProbeAnnotationlabel.Brush = Brushes.WhiteSmoke;
                                        lock (img.Labels)
                                        img.Labels.Add(_currentProbeAnnotationlabel);
                                        // Recording the label in the table lets the next move, or
                                        // a switch to another series, find and remove it.
                                        _currentProbAnnotationlabelTable.Add(_currentProbeAnnotationlabel);
                                        break;
                                    // Colour images get no probe; the earlier labels stay on them.
                                    default:
                                        break;
                                }
                            
                        }

                    }

                }

            }

            // Saved for the next move event: _previousPointOnScreen drives the direction tests,
            // and _lastpoint records the last viewer position.
            _lastpoint = p;
            _previousPointOnScreen = screenPoint;
          }
          catch (Exception ex)
          {
              // Any error that escapes the inner handlers ends this move with a dialog and leaves
              // both saved pointer positions unchanged.
              MessageBoxEx.Show(string.Format("{0}", ex.Message), "Mouse Move Error");
          }
        }


        /// <summary>
        /// Returns the pan for a drag: the pointer position in viewer coordinates minus the
        /// _BaseX/_BaseY base values after their int casts.
        /// </summary>
        Point ProcessPan(int eX, int eY, DCSDicomImage im)
        {
            int X;
            int Y;

            Matrix mx = im.Matrix(GetSizeFromArea(im.Area));

            Point[] pts = new Point[] { new Point(0, 0), new Point(im.Size.Width, im.Size.Height) };
            mx.TransformPoints(pts);
            // Sets the image's Scroll to the top-left of its transformed bounds. Every caller
            // overwrites Scroll with the returned point afterwards.
            im.Scroll = new Point(Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y));

            Point pt = im.Scroll;
            X = pt.X;
            Y = pt.Y;
            Point ep = new Point(X, Y);
            Point[] eps = new Point[] { ep };

            mx.Invert();
            mx.TransformPoints(eps);

            Matrix mx1 = im.Matrix(GetSizeFromArea(im.Area));
            mx1.TransformPoints(eps);

            // For example, a pointer at (300,220) with bases 120 and 80 gives (180,140).
            Point newpan = new Point(eX - (int)_BaseX, eY - (int)_BaseY);        // this is the mouse position plus any offsets
            return newpan;
        }


        /// <summary>
        /// Zooms an image while keeping the image pixel at the centre of its cell in place. It
        /// returns the scroll that achieves this but leaves im.Scroll at Point.Empty, so the caller
        /// must assign Scroll afterwards.
        /// </summary>
        Point ProcessZoom(float zm, DCSDicomImage im)
        {
            // Captures, in image coordinates, the pixel at the cell centre before the zoom
            // changes.
            Point[] pc = PreTransform(im, Point.Empty);
            im.SeriesTag.SeriesZoom = zm;
            im.Zoom = zm;
            // Must run after Zoom is set, so the matrix used there reflects the new zoom.
            Point pt = PostTransform(im, pc);
            return pt;
        }

        /// <summary>
        /// Works out the scroll that brings image point pts[0] back to the cell centre under the
        /// current zoom.
        /// </summary>
        Point PostTransform(DCSDicomImage img, Point[] pts)
        {
            int X, Y;

            // Clearing Scroll first makes the matrix below describe the image with no scroll
            // applied.
            img.Scroll = Point.Empty;
            Point pt = GetCenterPoint(img.Area);
            X = pt.X;
            Y = pt.Y;

            Matrix mx = img.Matrix(GetSizeFromArea(img.Area));
            mx.TransformPoints(pts);
            // The offset is the centre minus the point's new position. For example, centre
            // (200,150) with the point landing at (260,190) gives (-60,-40).
            X = X - pts[0].X;
            Y = Y - pts[0].Y;
            Point newpan = new Point(X, Y);
            return newpan;
        }

        /// <summary>
        /// Maps a viewer point back to image coordinates through the inverse of the image's display
        /// matrix.
        /// </summary>
        Point[] PreTransform(DCSDicomImage img,Point cp)
        {
            Point[] pts;

            Matrix mx = img.Matrix(GetSizeFromArea(img.Area));
            
            int X, Y;

            // Point.Empty, the point (0,0), selects the cell centre, so an actual (0,0) viewer
            // point cannot be passed in.
            if (cp == Point.Empty)
            {
                Point ppt = GetCenterPoint(img.Area);
                X = ppt.X;
                Y = ppt.Y;
            }
            else
            {
                X = cp.X;
                Y = cp.Y;

            }
            Point p = new Point(X, Y);
            pts = new Point[] { p };
            mx.Invert();
            mx.TransformPoints(pts);
            return pts;
        }

        //Resets the Image zoom (and pan) presentation state values
        void ResetPresentationStateZoomAndScroll(DCSDicomImage img)
        {
            // Clears the Zoom/Scroll flags only when both are set; a single set flag is left as it
            // is.
            if (UnlockPresentationStateFeaturesUsed(img, PresentationStateFeatures.Scroll | PresentationStateFeatures.Zoom))
            { 
                img.PresentationStateFeaturesUsed &= ~(PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll);
            }
            // Flip state is not copied here, unlike in the zoom and pan paths.
            img.SeriesTag.SeriesRotationState = img.RotateState;  //not currently a feature
            img.SeriesTag.SeriesScroll = img.Scroll;
            img.SeriesTag.SeriesZoom = img.Zoom;
        }

        /// <summary>
        /// Returns true when any of the low 16 bits is clear. Bits above 16 are ignored, and only a
        /// low half of 0xFFFF gives false.
        /// </summary>
        bool TestUnlockPresentationStateFeaturesUsed(DCSDicomImage img)
        {
            // For example, a flag value of 0x0003 masks to 0x0003, which is below 0xFFFF, so the
            // result is true.
            uint pre32 = 0xffff;
            bool ret = false;
            uint preppspuse = (uint)img.PresentationStateFeaturesUsed;
            if ((preppspuse & pre32) < pre32)
            {
                ret = true;

            }
            return ret;
        }


        /// <summary>
        /// Only tests the flags and changes nothing: it is true when every requested feature bit is
        /// set. For example, with only Zoom set and Zoom|Scroll requested, it is false.
        /// </summary>
        bool UnlockPresentationStateFeaturesUsed(DCSDicomImage img, PresentationStateFeatures feature)
        {
            bool ret = false;
            uint preppspused = (uint)img.PresentationStateFeaturesUsed;
            uint fes = (uint)feature;
            // Only the low 16 bits of the request count. A request with none of those bits returns
            // true for every image.
            fes &= 0xffff;
            if ((preppspused & fes) == fes)
            { 
                ret= true;
            }
            return ret;
        }

        /// <summary>
        /// Acts only when none of the requested bits are set. It sets them, passes the viewer and
        /// the same features to PresentationStateToCurrent, and turns stretching off.
        /// </summary>
        void LockPresentationStateFeaturesUsed(DCSDicomImage img, PresentationStateFeatures feature)
        {
            if ((img.PresentationStateFeaturesUsed & feature) == 0)
            {
                img.PresentationStateFeaturesUsed |= feature;
                img.PresentationStateToCurrent (dicomViewer1, feature);
                img.StretchMode = StretchModes.None;
            }

        }

        /// <summary>
        /// Clears the feature bits on each image of the series that has a presentation state and
        /// all requested bits set. Images with only some of the bits set keep them.
        /// </summary>
        void SeriesUnlockPresentationStateFeaturesUsed(SeriesNode node, PresentationStateFeatures feature)
        {
            for (int i = 0; i < node.ImageCount; i++)
            {
                DCSDicomImage im = (DCSDicomImage)dicomViewer1.Images[i + node.SeriesPos];
                if (im.PresentationState != null)
                {
                    if (UnlockPresentationStateFeaturesUsed(im, feature))
                    {
                        im.PresentationStateFeaturesUsed &= ~feature;
                    }
                }
            }
        }

        /// <summary>
        /// Applies LockPresentationStateFeaturesUsed to each image of the series that has a
        /// presentation state. Like the other series loops, it expects consecutive viewer slots
        /// from SeriesPos.
        /// </summary>
        void SeriesLockPresentationStateFeaturesUsed(SeriesNode node, PresentationStateFeatures feature)
        {
            for (int i = 0; i < node.ImageCount; i++)
            {
                DCSDicomImage im = (DCSDicomImage)dicomViewer1.Images[i + node.SeriesPos];
                if (im.PresentationState !=null)
                {
                    LockPresentationStateFeaturesUsed(im, feature);
                }
            }

        }
    }
}
