/*
 * Sets up and drives a partial DICOM viewer form. On load it reads window/level presets, creates
 * the log folders, reads the DICOMDIR, asks the user to pick a study and fills the viewer with its
 * images and presentation states. LoadSingleImage decodes one image at a time under a shared
 * mutex. The series routines tile a series' images into a grid inside the series rectangle and
 * copy the series' zoom, scroll, rotation and flip (held on its SeriesNode) onto each image.
 * UpdateBubbleBorder redraws thumbnail frames to mark the active series.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using System.Collections.Generic;
using Wintellect.PowerCollections;
using DicomObjects;
using DicomObjects.Enums;
using System.Net.Mime;
using System.Xml;
using System.Threading;
using ValdaRix.Common.Logger;
using ValdaRix.Common.AppPaths;
using Microsoft.Win32;



namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : DevComponents.DotNetBar.Office2007RibbonForm
    {
        /// <summary>
        /// Loads one image on demand and returns the shared image counter's new value, or 0 when
        /// the image was already loaded or loading threw before the counter step. The whole body
        /// runs while holding loadMutex, and the finally block releases it even when an exception
        /// escapes.
        /// </summary>
        private long LoadSingleImage(DCSDicomImage im)
        {
            long ic=0 ;

            loadMutex.WaitOne();
            try
            {
                if (!im.IsLoaded)
                {
                    try
                    {
                       // A failed read is only logged; IsLoaded is still set below, so later calls
                       // skip this image.
                       im.ReadEncrypted(im.InstancePath, _password);
                    }
                    catch (Exception r)
                    {
                        DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.Error, "LoadSingleImage", string.Format("LoadSingleImage: {0}: {1}", im.InstancePath, r.ToString()));
                    }                

                    im.IsLoaded = true;
                    im.StretchMode = StretchModes.DCSApplyMEROIAndFitWindowWidthToMT;
                    // For MR data the RescaleIntercept element is removed from the dataset after
                    // reading.
                    if (im.DataSet[Keyword.Modality].ToString() == "MR")
                        im.DataSet.Remove(Keyword.RescaleIntercept);


                    // Interlocked makes the counter value unique per load even when several
                    // threads call this method.
                    ic = Interlocked.Increment(ref _imageCounter);
                    if (im.PresentationState == null)
                    {
                        // The labels list is locked because UpdateSeries also locks img.Labels
                        // while it rewrites presentation-state content.
                        lock (im.Labels)
                            BuildImageLabels(im);
                    }
                }
            }
            catch (System.OutOfMemoryException ex)
            {
                DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.Error, "LoadSingleImage", string.Format("Caught an execption <<<< {0}", ex.ToString()));             
            }
            catch (Exception ex)
            {
                DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.Error, "LoadSingleImage", string.Format("Caught an execption <<<< {0}", ex.ToString()));
             }
            finally
            {
                loadMutex.ReleaseMutex();
        }
            return ic;
    }

        /// <summary>
        /// Startup sequence. Presets are read before the window/level buttons are mapped, logging
        /// folders are prepared, and on first load the DICOMDIR is read and a study is chosen.
        /// After that the thumbnail bar, font commands and title-bar mode are set, and the form is
        /// refreshed.
        /// </summary>
        private void SelraBexForm_Load(object sender, EventArgs e)
        {
            ShowPresentationStates = ValdaRix.Applications.SelraBex.Properties.Settings.Default.ApplyPresentationStates;
            if (!_ShowMitraMarkup)
            {
                ShowHideMitraMarkup.Checked = false;
            }
            this.ribbonControl1.SelectedRibbonTabItem = this.DirectoryTabItem;
            string strDLLVersion = DicomGlobal.FileVersion;

            this.Cursor = Cursors.WaitCursor;

            // Fills WLPreset_table from the preset XML; see InitializeWLPresets for the fallback
            // to the embedded defaults.
            InitializeWLPresets(Properties.Settings.Default.XMLPresetsName);

            mapWindowLevelButtons();

            cineStop.Enabled = false;
            cineForward.Enabled = true;
            cineReverse.Enabled = true;

            OpenViewer();

            _bShowExportOptions = true;
            _helpNamespace = Application.StartupPath + "\\DCSLiteViewer.chm";

            //Keep files open after reading
            DicomGlobal.CloseFilesAfterReading = false;

            DicomGlobal.SetRegWord("Cache16BitData", 1);
            // Any failure while creating the app-data and log folders is swallowed, so startup
            // goes on without file logging.
            try
            {
                string appDataRoot = AppPaths.GetUserAppDataRoot();
                Directory.CreateDirectory(appDataRoot);

                string logRoot = AppPaths.GetUserAppDataLogPath();
                DCSLog.LogFileLocation = logRoot;
                Directory.CreateDirectory(logRoot);

                string dicomObjectsLogRoot = Path.Combine(logRoot, "DicomObjects");
                Directory.CreateDirectory(dicomObjectsLogRoot);

                DicomObjects.DicomGlobal.LogToFile(dicomObjectsLogRoot, 7);
            }
            catch (Exception)
            {

            }
            // The DICOMDIR is only read when no reader exists yet, so a second Load does not
            // reload the study.
            if (theDicomDir == null)
            {
                ExamInfoList = new List<DicomDirExamInfo>();
                bool bGetGSPS = true;
                // The reader fills ExamInfoList with one entry per exam; true asks it to collect
                // GSPS objects as well.
                theDicomDir = new CReadDicomDir(ExamInfoList, bGetGSPS);

                // With zero studies the error is logged, the thread sleeps 2000 ms, and the
                // application exits.
                if (theDicomDir.TotalStudies > 0)
                {
                    _startingDataDir = theDicomDir.StartingDirectory;
                    _password = theDicomDir.Password;

                    DicomDirGridView frmGrid = new DicomDirGridView(ExamInfoList);
                    frmGrid.RootDir = theDicomDir.DicomDirRoot;

                    frmGrid.ShowDialog();

                    // Application.Exit returns to this method, so the setup code after this
                    // if-block still runs during shutdown.
                    if (frmGrid.DialogResult == DialogResult.Cancel)
                    {
                        Application.Exit();
                    }
                    else
                    {
                        // Images and presentation states are loaded only when the chosen study
                        // reports at least one image.
                        int iimagecount = theDicomDir.getImagecount(frmGrid.SelectedStudyUID);
                        if (iimagecount > 0)
                        {
                            // Fills dicomViewer1.Images and GSPSTable for the chosen study;
                            // LoadGSPS runs only when the table has entries.
                            theDicomDir.GetImageListEx(frmGrid.SelectedStudyUID, dicomViewer1.Images, this.GSPSTable);
                            if (GSPSTable.Count > 0)
                                LoadGSPS();

                            dicomViewer1.Focus();

                            // _canRun is set to 0 atomically before LoadImages starts.
                            Interlocked.Exchange(ref _canRun, 0);

                            LoadImages();
                            ResetAllMouseButtons();

                            dicomViewer1.Focus();
                        }
                    }
                }
                else
                {
                    DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.Error, string.Format("CReadDicomDir total Studies returned {0}", theDicomDir.TotalStudies));
                    Thread.Sleep(2000);
                    Application.Exit();
                }
            }

            ThumbnailBubbleBar.TabsVisible = false;

            ShowHideThumbNails();
            ShowHideThumbNails();

            Rectangle dicomRect = this.dicomViewer1.Bounds;
            Rectangle thumbnailRect = this.ThumbnailBubbleBar.Bounds;

            this.CommandFontBold.Enabled = true;
            this.CommandFontItalic.Enabled = true;
            this.CommandFontUnderline.Enabled = true;
            this.CommandFontStrike.Enabled = true;
            ShowExportOptions(false);
            this.CommandFontSize.Enabled = true;
            this.CommandFont.Enabled = true;

            DisplayMouseStatus("Slice/Scroll");

            // WinForms Timer intervals are in milliseconds, so the wheel timer fires every half
            // second.
            WheelTimer1.Interval = 500;

            dicomViewer1.Focus();

            ForceUpdateMainForm(false);

        }

        /// <summary>
        /// Saves the mode so the parameterless overload can put the same text back into the title
        /// bar later.
        /// </summary>
        private void DisplayMouseStatus(string strMode)
        {
            _strModeSaved = strMode;
            this.Text = string.Format("ValdaRix DICOM Viewer       Mode: {0}", strMode);
        }

        private void DisplayMouseStatus()
        {
            this.Text = string.Format("ValdaRix DICOM Viewer       Mode: {0}", _strModeSaved);
        }

        /// <summary>
        /// Reapplies the series' geometry using the series' own zoom; see ProcessTransformations.
        /// </summary>
        private Point ProcessRotation(DCSDicomImage img)
        {
            return ProcessTransformations(img.SeriesTag.SeriesZoom, img);
        }

        /// <summary>
        /// Moves an image to its series' scroll, rotation, flip and zoom while keeping the same
        /// content in view. PreTransform captures reference points under the old state, the new
        /// state is applied, and PostTransform turns those points into a matching scroll.
        /// StretchMode is set to fixed zoom so the viewer keeps the computed zoom and scroll
        /// instead of refitting. The returned scroll is not written back to the SeriesNode; that is
        /// left to the caller.
        /// </summary>
        private Point ProcessTransformations(float zm, DCSDicomImage img)
        {
            SeriesNode node = img.SeriesTag;
            Point scroll = node.SeriesScroll;

            Point[] relativelocation = PreTransform(img, Point.Empty);
            img.Scroll = node.SeriesScroll;
            img.RotateState = node.SeriesRotationState;
            img.FlipState = node.SeriesFlipState;
            img.Zoom = zm;

            // Zoom is already set above, so PostTransform computes the scroll for the new zoom as
            // well as the new orientation.
            Point pos = PostTransform(img, relativelocation); 
            img.StretchMode = StretchModes.DCSFixedZoom;
            img.Scroll = pos;
            scroll = pos;

            return scroll;
        }

        /// <summary>
        /// Syncs only the flip state with the series, and only when it differs, so images already
        /// matching are untouched. Rotation is not changed here. The series zoom is applied after
        /// PostTransform has computed the new scroll.
        /// </summary>
        private void ProcessFlip(DCSDicomImage img)
        {
            SeriesNode node = img.SeriesTag;

           if (img.FlipState != node.SeriesFlipState)
            {
                Point[] relativelocation = PreTransform(img, Point.Empty);
                img.Scroll = node.SeriesScroll;
                img.FlipState = node.SeriesFlipState;

                Point pos = PostTransform(img, relativelocation);
                img.StretchMode = StretchModes.DCSFixedZoom;
                img.Zoom = node.SeriesZoom;
                img.Scroll = pos;
            }
        }


        /// <summary>
        /// Swaps which image is shown in a viewing slot: image a is taken out, and image b takes
        /// over rectangle dispRec with its series' geometry. The method returns b and always
        /// records the previous and new current indices, even if an exception was shown.
        /// </summary>
        private int UpdateAwithB(RectangleF dispRec, int a, int b)
        {
            try
            {
                SeriesNode node = ((DCSDicomImage)this.dicomViewer1.Images[b]).SeriesTag;
                bool bUpdatePS = false;

                if (this.dicomViewer1.Images[a] != this.dicomViewer1.Images[b])
                {

                    // The outgoing image keeps its series zoom and scroll and is given the shared
                    // _rect area.
                    SetSeriesImageZoomandScrollNoUpdate((DCSDicomImage)this.dicomViewer1.Images[a]);
                    this.dicomViewer1.Images[a].Area = _rect;

                    if (this.dicomViewer1.Images[b].PresentationState != null)
                    {
                        // When the incoming image has a presentation state, it is tested against
                        // the outgoing image. If the test passes, the features the outgoing image
                        // did not use (the bitwise complement of its mask) are unlocked on the
                        // incoming image.
                        bUpdatePS = TestUnlockPresentationStateFeaturesUsed((DCSDicomImage)this.dicomViewer1.Images[a]);

                        if (bUpdatePS)
                        {
                            if (UnlockPresentationStateFeaturesUsed((DCSDicomImage)this.dicomViewer1.Images[b], ~(this.dicomViewer1.Images[a].PresentationStateFeaturesUsed)))
                            {
                                DCSDicomImage dcsImage = (DCSDicomImage)this.dicomViewer1.Images[b];
                                dcsImage.StretchMode = StretchModes.DCSFixedZoom;
                            }
                        }
                    }

                    this.dicomViewer1.Images[b].Area = dispRec;

                    // The geometry is read from b's SeriesNode, so an image takes the zoom,
                    // scroll, rotation and flip shared by its series.
                    this.dicomViewer1.Images[b].Scroll = node.SeriesScroll;
                    this.dicomViewer1.Images[b].Zoom = node.SeriesZoom;
                    this.dicomViewer1.Images[b].RotateState = node.SeriesRotationState;
                    this.dicomViewer1.Images[b].FlipState = node.SeriesFlipState;
                    this.dicomViewer1.Images[b].StretchMode = StretchModes.DCSFixedZoom;
                }
            
                //Has to be set in order to update presentation state
                dicomViewer1.CurrentIndex = b;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than rethrown, so the index bookkeeping
                // below still runs.
                MessageBoxEx.Show("DicomViever Exception:" + ex.Message, "Swapping Viewing area error", MessageBoxButtons.OK);
            }

            _lastindex = _currindex;
            _currindex = b;

            return b;
        }

        /// <summary>
        /// Lays out a series' images in an ImageRows by ImageCols grid inside SeriesRect and
        /// returns the indices placed. Placing starts at CurrentImage + DisplayOffset and stops
        /// before CurrentImage + ImageCount. Example: CurrentImage 10, ImageCount 5 and
        /// DisplayOffset 2 give indices 12 to 14; in a 2x2 grid the fourth cell is left empty.
        /// </summary>
        private Set<int> UpdateImagesInSeries(SeriesNode node)
        {
            RectangleF recbase = node.SeriesRect;
            int Rows = node.ImageRows;
            int Cols = node.ImageCols;
            int startindex = node.CurrentImage;
            int count = node.ImageCount;
            int offset = node.DisplayOffset;

            Set<int> updated = new Set<int>();

            // Cell size is the series rectangle split evenly. Example: a rectangle 0.5 wide and
            // 1.0 high with 2 rows and 2 columns gives cells 0.25 wide and 0.5 high.
            float rheight = (float)recbase.Height / (float)Rows;
            float cwidth = (float)recbase.Width / (float)Cols;

            int start = startindex + offset;

            SizeF templateSize = new SizeF(0.0f,0.0f);

            int count2 = startindex + count;

            if (start < count2)
            {
                 // The template size is the first image's current area scaled by the viewer's
                 // pixel size, for example 0.5 x 0.5 in an 800 x 600 viewer gives 400 x 300. An
                 // empty area falls back to the series' OldSeriesRect. RescaleImage uses this size
                 // to fit the first image to its new cell.
                 templateSize = new SizeF(this.dicomViewer1.Images[startindex+offset].Area.Size);
                if (templateSize.IsEmpty)
                {
                    RectangleF oldRec = ((DCSDicomImage)this.dicomViewer1.Images[start]).SeriesTag.OldSeriesRect;
                    templateSize = new SizeF(_ViewerWidth * oldRec.Width, _ViewerHeight * oldRec.Height);
                }
                else
                    templateSize = new SizeF(_ViewerWidth * templateSize.Width, _ViewerHeight * templateSize.Height);
            }

            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Cols; c++)
                {
                  
                    if (start < count2)
                    {
                        updated.Add(start);
                        try
                        {
                            // Stores the image's area before it is moved. For the first cell this
                            // is replaced below by the new rectangle.
                            node.OldSeriesRect = this.dicomViewer1.Images[start].Area;
                        
                            // Cell origin is offset by column and row. Example: with the 0.25 x
                            // 0.5 cells above and the series at (0,0), cell r=1, c=0 starts at (0,
                            // 0.5).
                            RectangleF dispRec = new RectangleF((float)(c * cwidth + recbase.X),
                                                                (float)(r * rheight + recbase.Y),
                                                                cwidth,
                                                                rheight);

                            // Only the first cell is rescaled from the template size; the rest
                            // reuse the series' stored scroll and zoom with fixed zoom.
                            if(c == 0 && r == 0)
                            {
                                DCSDicomImage img = (DCSDicomImage)this.dicomViewer1.Images[start];
                                RescaleImage(start, templateSize, dispRec);
                                img.SeriesTag.OldSeriesRect = dispRec;
                            }
                            else
                            {
                                DCSDicomImage img = (DCSDicomImage)this.dicomViewer1.Images[start];
                                img.StretchMode = StretchModes.DCSFixedZoom;
                                img.Scroll = img.SeriesTag.SeriesScroll;
                                img.Zoom = img.SeriesTag.SeriesZoom;

                            }

                            this.dicomViewer1.Images[start].Area = dispRec;

                            // Each placed image is made current in turn, the same step
                            // UpdateAwithB uses to refresh the presentation state.
                            dicomViewer1.CurrentIndex = start;
                        }
                        catch (Exception ex)
                        {
                            MessageBoxEx.Show("DicomViever Exception:" + ex.Message, "Update Images In Series Error", MessageBoxButtons.OK);
                        }

                        // start advances only when a cell is filled, so cells past the last index
                        // stay empty.
                        start++;
                    }
                }
            }

            return updated;
        }

        /// <summary>
        /// Same grid layout as the SeriesNode overload, but with the rectangle, grid size, first
        /// index, count and offset passed in. It does not record the prior area. Instead, each
        /// image's new area is stored in its series' OldSeriesRect after placement.
        /// </summary>
        private Set<int> UpdateImagesInSeries(RectangleF recbase,int Rows,int Cols,int startindex,int count,int offset)
        {

            Set<int> updated = new Set<int> ();
           
            float rheight = (float)recbase.Height / (float)Rows;
            float cwidth = (float)recbase.Width / (float)Cols;

            int start = startindex + offset;
            SizeF templateSize = new SizeF(0.0f, 0.0f);

            int count2 = startindex + count;
            if (start < count2)
            {
                templateSize = new SizeF(this.dicomViewer1.Images[startindex + offset].Area.Size);
                if (templateSize.IsEmpty)
                {
                    RectangleF oldRec = ((DCSDicomImage)this.dicomViewer1.Images[start]).SeriesTag.OldSeriesRect;
                    templateSize = new SizeF(_ViewerWidth * oldRec.Width, _ViewerHeight * oldRec.Height);
                }
                else
                    templateSize = new SizeF(_ViewerWidth * templateSize.Width, _ViewerHeight * templateSize.Height);

            }

            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Cols; c++)
                {
               
                   if (start < count2)
                    {
                        updated.Add(start);

                        try
                        {
                            RectangleF dispRec = new RectangleF((float)(c * cwidth + recbase.X),
                                                                (float)(r * rheight + recbase.Y),
                                                                cwidth,
                                                                rheight);


                            if (c == 0 && r == 0)
                            {
                                DCSDicomImage img = (DCSDicomImage)this.dicomViewer1.Images[start];
                                RescaleImage(start, templateSize, dispRec);
                                img.SeriesTag.OldSeriesRect = dispRec;
     
                            }
                            else
                            {
                                DCSDicomImage img = (DCSDicomImage)this.dicomViewer1.Images[start];
                                img.StretchMode = StretchModes.DCSFixedZoom;
                                img.Scroll = img.SeriesTag.SeriesScroll;
                                img.Zoom = img.SeriesTag.SeriesZoom;
                            }

                            this.dicomViewer1.Images[start].Area = dispRec;
                            
                            DCSDicomImage dispImg = (DCSDicomImage)this.dicomViewer1.Images[start];
                            // Saves the rectangle just assigned, which the template-size fallback
                            // reads when an area is empty.
                            dispImg.SeriesTag.OldSeriesRect = this.dicomViewer1.Images[start].Area;
                            dicomViewer1.CurrentIndex = start;
                        }
                        catch (Exception ex)
                        {
                            MessageBoxEx.Show("DicomViewer Exception:" + ex.Message, "Update Images In Series Error", MessageBoxButtons.OK);
                        }
                        start++;
                    }
                }
            }

            return updated;
        }


        /// <summary>
        /// Lays out a series and then fixes up every image from SeriesPos up to SeriesPos +
        /// ImageCount. Placed images get presentation-state sync and series geometry. The others
        /// are moved to _rect with fixed zoom. Nothing is changed when no image was placed.
        /// </summary>
        private Set<int> UpdateSeries(SeriesNode node)
        {
            

            Set<int> updated = UpdateImagesInSeries(node);
            DCSDicomImage img;
            System.Drawing.Drawing2D.Matrix NewOrig;
            bool bUpdatePS;

            if (updated.Count > 0)
            {
                for (int i = node.SeriesPos; i < node.SeriesPos + node.ImageCount; i++)
                {
                    if (updated.Contains(i))
                    {
                        if (this.dicomViewer1.Images[i].PresentationStates != null)
                        {
                            bUpdatePS = false;
                            // ipos is the image under the last recorded point; -1 means no image
                            // is there, and the image itself is skipped.
                            int ipos = this.dicomViewer1.ImageIndex(new Point(_currpoint.X, _currpoint.Y));

                            if (ipos != i && ipos != -1)
                            {
                                bUpdatePS = TestUnlockPresentationStateFeaturesUsed((DCSDicomImage)this.dicomViewer1.Images[ipos]);

                            
                            if (bUpdatePS)
                                {
                                    // Unlocks on image i the features not used by the image under
                                    // the point, then rebuilds the presentation state for i's
                                    // current display matrix.
                                    if (UnlockPresentationStateFeaturesUsed((DCSDicomImage)this.dicomViewer1.Images[i], ~(this.dicomViewer1.Images[ipos].PresentationStateFeaturesUsed)))
                                    {
                                        img = (DCSDicomImage)this.dicomViewer1.Images[i];

                                        NewOrig = img.Matrix(GetSizeFromArea(img.Area));
                                        lock (img.Labels)
                                        {
                                            img.PresentationStateToCurrent(NewOrig, ~(this.dicomViewer1.Images[ipos].PresentationStateFeaturesUsed));
                                        }
                                        // Afterwards image i keeps only the feature bits that both
                                        // it and the image under the point use.
                                        img.PresentationStateFeaturesUsed = img.PresentationStateFeaturesUsed & this.dicomViewer1.Images[ipos].PresentationStateFeaturesUsed;
                                        img.StretchMode = StretchModes.DCSFixedZoom;
                                    }
                                }
                            }
                        }

                        // Each placed image takes its series' shared scroll, zoom, rotation and
                        // flip.
                        this.dicomViewer1.Images[i].Scroll = ((DCSDicomImage)this.dicomViewer1.Images[i]).SeriesTag.SeriesScroll;
                        this.dicomViewer1.Images[i].Zoom = ((DCSDicomImage)this.dicomViewer1.Images[i]).SeriesTag.SeriesZoom;
                        this.dicomViewer1.Images[i].RotateState = ((DCSDicomImage)this.dicomViewer1.Images[i]).SeriesTag.SeriesRotationState;
                        this.dicomViewer1.Images[i].FlipState = ((DCSDicomImage)this.dicomViewer1.Images[i]).SeriesTag.SeriesFlipState;
                        this.dicomViewer1.Images[i].StretchMode = StretchModes.DCSFixedZoom;
                    
                    }
                    else
                    {
                        this.dicomViewer1.Images[i].Area = _rect;
                        this.dicomViewer1.Images[i].StretchMode = StretchModes.DCSFixedZoom;
                    }
                }
            }


            return updated;
        }
            
        /// <summary>
        /// Redraws thumbnail frames on both the small and large bubble images. The given node gets
        /// bordercolor, other visible series get blue, and hidden series get white. The bar is then
        /// invalidated so the new frames are painted.
        /// </summary>
        private void UpdateBubbleBorder(SeriesNode node, Color bordercolor)
        {


            // Update borders
            BubbleButton mtb = (BubbleButton)node.Tag;
            Bitmap image = (Bitmap)mtb.Image;
            BuildFrame(image, image.Height - 1, image.Width - 1, bordercolor, System.Drawing.Drawing2D.DashStyle.Solid);
            image = (Bitmap)mtb.ImageLarge;
            BuildFrame(image, image.Height - 1, image.Width - 1, bordercolor, System.Drawing.Drawing2D.DashStyle.Solid);
            // The frames are drawn into the existing bitmaps, so every series is redrawn to clear
            // an older highlight.
            foreach (SeriesNode mtn in _seriesCollection)
            {
                if (mtn != node)
                {
                    if (mtn.IsVisible)
                    {
                        mtb = (BubbleButton)mtn.Tag;
                        image = (Bitmap)mtb.Image;
                        BuildFrame(image, image.Height - 1, image.Width - 1, Color.Blue, System.Drawing.Drawing2D.DashStyle.Solid);
                        image = (Bitmap)mtb.ImageLarge;
                        BuildFrame(image, image.Height - 1, image.Width - 1, Color.Blue, System.Drawing.Drawing2D.DashStyle.Solid);
                    }
                    else
                    {
                        mtb = (BubbleButton)mtn.Tag;
                        image = (Bitmap)mtb.Image;
                        BuildFrame(image, image.Height - 1, image.Width - 1, Color.White, System.Drawing.Drawing2D.DashStyle.Solid);
                        image = (Bitmap)mtb.ImageLarge;
                        BuildFrame(image, image.Height - 1, image.Width - 1, Color.White, System.Drawing.Drawing2D.DashStyle.Solid);
                    }
                }
            }
            this.ThumbnailBubbleBar.Invalidate();
        }
        #region StrBytes

        /// <summary>
        /// Encodes text as UTF-8 bytes; used to wrap the embedded schema and preset strings in
        /// memory streams for the XML readers.
        /// </summary>
        public static byte[] StrToByteArray(string str)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }
        public static string ByteArrayToStr(byte[] dBytes)
        {

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetString(dBytes);
        }

        /// <summary>
        /// False for null or for a value whose text is empty; DBNull.Value's text is empty, so
        /// missing DataRow fields count as having no value.
        /// </summary>
        static bool hasValue<T>(T val)
        {
            if (val == null)
                return false;
            if (string.IsNullOrEmpty(val.ToString()))
                return false;
            else
                return true;
        }

        #endregion
        /// <summary>
        /// Fills WLPreset_table, a two-level map from modality to preset key to preset. The schema
        /// is loaded first so that ReadXml maps the XML into the schema's tables. Any failure is
        /// logged and the presets read so far are kept.
        /// </summary>
        private void InitializeWLPresets(string XMLFileName)
        {
            try
            {
                MemoryStream WLXSDStream = new MemoryStream(StrToByteArray(Properties.Resources.WindowLevelPresetsSchema));
                _WindowLevelPresets.ReadXmlSchema(WLXSDStream);

                // stream is declared outside the inner try so the catch can close a file that was
                // opened before the read failed.
                FileStream stream = null;
                XmlTextReader textReader;

                try
                {
                    stream = new FileStream(Application.StartupPath + "\\" + XMLFileName, FileMode.Open);
                    textReader = new XmlTextReader(stream);
                    // A null resolver stops the reader from fetching external entities or DTDs.
                    textReader.XmlResolver = null;
                    _WindowLevelPresets.ReadXml(textReader);
                    textReader.Close();
                }
                catch (Exception ex)
                {
                    //probably file not found or policy imcompatible with the schema
                    if (stream != null)
                        stream.Close();
                    // Any error opening or parsing the preset file falls back to the defaults
                    // embedded as a resource.
                    MemoryStream WLXMLStream = new MemoryStream(StrToByteArray(Properties.Resources.WindowLevelPresetsDefault));
                    textReader = new XmlTextReader(WLXMLStream);
                    _WindowLevelPresets.ReadXml(textReader);
                    textReader.Close();
                }

                int rows = _WindowLevelPresets.Tables["preset"].Rows.Count;
                string table;

                table = _WindowLevelPresets.Tables["preset"].TableName;



                for (int i = 0; i < rows; i++)
                {
                    DataRow row = _WindowLevelPresets.Tables["preset"].Rows[i];
                    // Rows with a null or empty modality are skipped.
                    if (hasValue(row["modality"]))
                    {
                        // Rows are grouped by modality. Example: rows (CT, key 1), (CT, key 2) and
                        // (MR, key 1) give a CT map with two presets and an MR map with one. A
                        // repeated key within one modality makes Dictionary.Add throw, which the
                        // outer catch logs, and the remaining rows are not read.
                        if (WLPreset_table.ContainsKey(row["modality"].ToString()))
                        {
                            Dictionary<string, ModalityWindowLevelPresets> wlpr_dict = WLPreset_table[row["modality"].ToString()];
                            wlpr_dict.Add(row["key"].ToString(),
                                new ModalityWindowLevelPresets(row["modality"].ToString(),
                                row["presetName"].ToString(),
                                row["window"].ToString(),
                                row["level"].ToString(),
                                row["key"].ToString()));
                        }
                        else
                        {
                            Dictionary<string, ModalityWindowLevelPresets> wlpr_dict = new Dictionary<string, ModalityWindowLevelPresets>();
                            wlpr_dict.Add(row["key"].ToString(),
                                new ModalityWindowLevelPresets(row["modality"].ToString(),
                                row["presetName"].ToString(),
                                row["window"].ToString(),
                                row["level"].ToString(),
                                row["key"].ToString()));
                            WLPreset_table.Add(row["modality"].ToString(), wlpr_dict); 
                        }
                    }
                }
            
        }
            catch(Exception ex)
            {
                DCSLog.LogMessage(ValdaRix.Common.Logger.DCSLog.LogMessageType.Error, "InitializeWLPresets", string.Format("Caught an exception <<<< {0}",ex.ToString()));
            }
        }
    }
}
