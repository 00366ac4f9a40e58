using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using DicomObjects;
using DicomObjects.Enums;

using ValdaRix.Common.Logger;
using ValdaRix.Dicom.Dictionary;
using Media3D = System.Windows.Media.Media3D;

namespace ValdaRix.Applications.SelraBex
{
    public partial class SelraBexForm : Office2007RibbonForm
    {
        #region Viewer state kept by this part
        /// <summary>
        /// Every feature a grayscale presentation state can control; all of them are in use when a
        /// state is first applied, and the handlers release them one by one.
        /// </summary>
        private static readonly PresentationStateFeatures AllPresentationStateFeatures =
            PresentationStateFeatures.SoftcopyVoiceLutApplied | PresentationStateFeatures.ImageOrientation |
            PresentationStateFeatures.RotationAlt | PresentationStateFeatures.Scroll | PresentationStateFeatures.Zoom |
            PresentationStateFeatures.ModalityLUTSequence | PresentationStateFeatures.LabelsVectors |
            PresentationStateFeatures.Voi | PresentationStateFeatures.Rotation | PresentationStateFeatures.Flip;

        private System.Windows.Forms.Timer _cineTimer;
        private CineMode _cineModeInUse;
        private int _cineDirection = 1;

        private PictureBox _magnifierBox;
        private Image _magnifierSource;
        #endregion

        #region Opening and loading a study

        /// <summary>
        /// Empties the viewer before a study is read: stops cine, the magnifier and the loader of
        /// an earlier study, and clears the images, series, screen map and thumbnails.
        /// </summary>
        private void OpenViewer()
        {
            StopCine();
            EndMagnifier();

            // The loader of an earlier study sees that it is no longer the current one and stops.
            Interlocked.Exchange(ref _canRun, 1);
            Volatile.Write(ref _loadThread, null);
            Interlocked.Exchange(ref _canRescale, 0);
            Interlocked.Exchange(ref _imageCounter, 0);

            _labelTable.Clear();
            _currentProbAnnotationlabelTable.Clear();
            _currentLinelabel = null;
            _currentlineLabelInUse = false;

            dicomViewer1.Labels.Clear();
            dicomViewer1.Images.Clear();

            _seriesCollection.Clear();
            theScreenMap.SortIndexCollection.Clear();
            theScreenMap.SearchStartPos = 0;
            SeriesBarTab1.Buttons.Clear();

            _currindex = 0;
            _lastindex = 0;
            _ViewerWidth = dicomViewer1.Width;
            _ViewerHeight = dicomViewer1.Height;
        }

        /// <summary>
        /// Makes one SeriesNode per run of images that share a series UID, sorts each series as the
        /// SelraBex_ImageSort setting asks, reads the first shown image of every series, lays the
        /// series out and builds the thumbnails. The other images are read by a background thread.
        /// </summary>
        private void LoadImages()
        {
            DicomImageCollection images = dicomViewer1.Images;
            ImageSorting startSort = (ImageSorting)Properties.Settings.Default.SelraBex_ImageSort;

            _ViewerWidth = dicomViewer1.Width;
            _ViewerHeight = dicomViewer1.Height;

            int start = 0;
            while (start < images.Count)
            {
                // GetImageListEx adds the images series by series, so a series is a contiguous run.
                int end = start + 1;
                while (end < images.Count && images[end].SeriesUID == images[start].SeriesUID)
                    end++;

                SeriesNode node = new SeriesNode();
                node.SeriesIndex = _seriesCollection.Count;
                node.SeriesPos = start;
                node.CurrentImage = start;
                node.ImageCount = end - start;
                node.DisplayOffset = 0;
                node.ImageRows = 1;
                node.ImageCols = 1;
                node.SavedRows = 1;
                node.SavedCols = 1;
                node.SeriesZoom = 1.0f;
                node.SeriesScroll = Point.Empty;
                node.SeriesRotationState = RotateState.None;
                node.SeriesFlipState = FlipState.None;
                node.SeriesModality = "";
                node.SeriesNumber = images[start].DataSet[Keyword.SeriesNumber].ToString();
                string seriesTime = images[start].DataSet[Keyword.SeriesTime].ToString();
                node.SeriesDateTime = images[start].DataSet[Keyword.SeriesDate].ToString() + (seriesTime.Length > 6 ? seriesTime.Substring(0, 6) : seriesTime);
                node.interslice_gap = float.NaN;
                node.SortMethod = ImageSorting.UNKNOWN;

                for (int i = start; i < end; i++)
                {
                    ((DCSDicomImage)images[i]).SeriesTag = node;
                }

                _seriesCollection.Add(node);
                theScreenMap.SortIndexCollection.Add(node.SeriesIndex);

                // Sorting needs only the positions and numbers the DICOMDIR records carry.
                node.SortMethod = SeriesSort(startSort, node);
                start = end;
            }

            if (_seriesCollection.Count == 0)
                return;

            // The first shown image of each series is read now: it gives the modality, the fit of
            // the series in its cell and the thumbnail.
            foreach (SeriesNode node in _seriesCollection)
            {
                DCSDicomImage first = (DCSDicomImage)images[node.SeriesPos + node.DisplayOffset];
                LoadImageAndPresentationStates(first);
                node.SeriesModality = first.DataSet[Keyword.Modality].ToString();
            }

            SeriesNode shown = _seriesCollection[theScreenMap.SortIndexCollection[0]];
            _currindex = shown.SeriesPos + shown.DisplayOffset;
            _lastindex = _currindex;

            // The layout draws the thumbnails' borders, so the thumbnails come first.
            BuildIcons(false);
            Interlocked.Exchange(ref _canRescale, 1);
            UpdateSeriesDisplays(true);
            refreshBorders(_currindex);
            UpdateWindowLevelPresets(shown);

            // The loader works on its own list of the image objects, so sorting or replacing
            // images in the viewer meanwhile does not upset it.
            List<DCSDicomImage> pending = new List<DCSDicomImage>();
            foreach (SeriesNode node in _seriesCollection)
            {
                for (int i = 0; i < node.ImageCount; i++)
                    pending.Add((DCSDicomImage)images[node.SeriesPos + i]);
            }
            Thread loader = new Thread(new ParameterizedThreadStart(LoadImagesInBackground));
            loader.IsBackground = true;
            Volatile.Write(ref _loadThread, loader);
            loader.Start(pending);
        }

        /// <summary>
        /// Reads every image not yet read, series after series. When a series is complete its
        /// labels are rebuilt on the form's thread (the slice gap needs the whole series); at the
        /// end the thumbnails are rebuilt and the form redrawn.
        /// </summary>
        private void LoadImagesInBackground(object state)
        {
            List<DCSDicomImage> pending = (List<DCSDicomImage>)state;
            try
            {
                for (int i = 0; i < pending.Count; i++)
                {
                    if (!IsCurrentLoader())
                        return;
                    LoadImageAndPresentationStates(pending[i]);
                    if (i + 1 == pending.Count || pending[i + 1].SeriesTag != pending[i].SeriesTag)
                    {
                        BeginInvoke(new Action<SeriesNode>(SeriesLoaded), pending[i].SeriesTag);
                    }
                }
                if (IsCurrentLoader())
                {
                    BuildIcons(false);
                    ForceUpdateMainForm(true);
                }
            }
            catch (Exception ex)
            {
                // The form closing while the loader still runs ends up here.
                DCSLog.LogMessage(DCSLog.LogMessageType.ERROR, "LoadImagesInBackground", string.Format("Caught an exception <<<< {0}", ex.Message));
            }
        }

        private bool IsCurrentLoader()
        {
            return Interlocked.CompareExchange(ref _canRun, 0, 0) == 0 && Volatile.Read(ref _loadThread) == Thread.CurrentThread;
        }

        /// <summary>
        /// Runs on the form's thread once the loader has read a whole series.
        /// </summary>
        private void SeriesLoaded(SeriesNode node)
        {
            if (!_seriesCollection.Contains(node))
                return;
            BuildImagelabelsInSeries(node);
            if (node.IsVisible)
            {
                UpdateSeries(node);
                if (_referenceLines)
                    doReferenceLines(_currindex);
                dicomViewer1.Invalidate();
            }
        }

        /// <summary>
        /// Reads the image (once), finds the presentation states that refer to it and, when they
        /// are shown, applies the current one.
        /// </summary>
        private void LoadImageAndPresentationStates(DCSDicomImage img)
        {
            bool wasLoaded = img.IsLoaded;
            LoadAnImage(img);
            if (wasLoaded)
                return;
            CollectPresentationStates(img);
            if (ShowPresentationStates && img.GSPresentationStates.Count > 0)
            {
                ApplyPresentationStates(img);
                lock (img.Labels)
                {
                    BuildImageLabels(img);
                }
            }
        }

        private void CollectPresentationStates(DCSDicomImage img)
        {
            img.GSPresentationStates.Clear();
            foreach (DicomDataSet gsps in GSPSTable)
            {
                if (gsps.IsPresentationStateFor(img))
                    img.GSPresentationStates.Add(gsps);
            }
        }

        /// <summary>
        /// Redraws the form; called from the loader thread through its delegate.
        /// </summary>
        private void ForceUpdateMainForm(bool updateChildren)
        {
            if (this.InvokeRequired)
            {
                ForceUpdateMainFormCallback d = new ForceUpdateMainFormCallback(ForceUpdateMainForm);
                this.Invoke(d, new object[] { updateChildren });
                return;
            }
            this.Invalidate(updateChildren);
            if (updateChildren)
                dicomViewer1.Refresh();
            this.Update();
        }

        /// <summary>
        /// Shows or hides the non-DICOM choices under the export button; the export tab itself is
        /// shown while _bShowExportOptions allows it.
        /// </summary>
        private void ShowExportOptions(bool bShow)
        {
            if (this.InvokeRequired)
            {
                ShowExportOptionsCallback d = new ShowExportOptionsCallback(ShowExportOptions);
                this.Invoke(d, new object[] { bShow });
                return;
            }
            ExportTabItem.Visible = _bShowExportOptions;
            NonDICOMButton.Visible = bShow;
            Exportbutton.ShowSubItems = bShow;
        }

        private void DirectoryButton_Click(object sender, EventArgs e)
        {
            if (theDicomDir == null || theDicomDir.TotalStudies <= 0)
                return;

            DicomDirGridView frmGrid = new DicomDirGridView(ExamInfoList);
            frmGrid.RootDir = theDicomDir.DicomDirRoot;
            frmGrid.ShowDialog();

            // Unlike at start-up, cancelling here keeps the study already on screen.
            if (frmGrid.DialogResult == DialogResult.Cancel)
                return;
            if (theDicomDir.getImagecount(frmGrid.SelectedStudyUID) <= 0)
                return;

            this.Cursor = Cursors.WaitCursor;
            OpenViewer();
            theDicomDir.GetImageListEx(frmGrid.SelectedStudyUID, dicomViewer1.Images, this.GSPSTable);
            if (GSPSTable.Count > 0)
                LoadGSPS();

            Interlocked.Exchange(ref _canRun, 0);
            LoadImages();
            ResetAllMouseButtons();
            ForceUpdateMainForm(false);
            dicomViewer1.Focus();
        }

        private void SelraBexForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopCine();
            EndMagnifier();
            Interlocked.Exchange(ref _canRun, 1);
            Volatile.Write(ref _loadThread, null);
            if (!_isCursorVisible)
            {
                Cursor.Show();
                _isCursorVisible = true;
            }
        }
        #endregion

        #region Thumbnails

        /// <summary>
        /// One bubble button per series, drawn from the series' shown image. On a slow device
        /// (FastDevice false) an image not yet read is not read for its thumbnail.
        /// </summary>
        private void BuildIcons(bool FastDevice)
        {
            if (this.InvokeRequired)
            {
                BuildIconsCallback d = new BuildIconsCallback(BuildIcons);
                this.Invoke(d, new object[] { FastDevice });
                return;
            }

            SeriesBarTab1.Buttons.Clear();
            List<Bitmap> oldIcons = new List<Bitmap>();
            if (_IconImageList != null)
                oldIcons.AddRange(_IconImageList);
            if (_IconSmallImageList != null)
                oldIcons.AddRange(_IconSmallImageList);
            IconImageList = new List<Bitmap>();
            IconSmallImageList = new List<Bitmap>();

            foreach (SeriesNode node in _seriesCollection)
            {
                DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[node.SeriesPos + node.DisplayOffset];
                if (FastDevice && !img.IsLoaded)
                    LoadImageAndPresentationStates(img);

                BubbleButton button = new BubbleButton();
                Bitmap large = MakeThumbnail(img, node, ThumbnailBubbleBar.ImageSizeLarge);
                Bitmap small = MakeThumbnail(img, node, ThumbnailBubbleBar.ImageSizeNormal);
                button.Image = small;
                button.ImageLarge = large;
                button.TooltipText = img.DataSet.SeriesDescription;
                node.Tag = button;
                SeriesBarTab1.Buttons.Add(button);
                IconImageList.Add(large);
                IconSmallImageList.Add(small);
            }
            SeriesBarTab1.Visible = _seriesCollection.Count > 0;

            if (_seriesCollection.Count > 0 && _currindex < dicomViewer1.Images.Count)
                UpdateBubbleBorder(((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag, Color.LightGreen);
            ThumbnailBubbleBar.Invalidate();

            foreach (Bitmap b in oldIcons)
                b.Dispose();
        }

        private Bitmap MakeThumbnail(DCSDicomImage img, SeriesNode node, Size size)
        {
            Bitmap thumb = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(thumb))
            {
                g.Clear(Color.Black);
                if (img.IsLoaded)
                {
                    try
                    {
                        using (Image source = img.Bitmap())
                        {
                            float scale = Math.Min((float)size.Width / source.Width, (float)size.Height / source.Height);
                            int w = Math.Max(1, (int)(source.Width * scale));
                            int h = Math.Max(1, (int)(source.Height * scale));
                            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                            g.DrawImage(source, (size.Width - w) / 2, (size.Height - h) / 2, w, h);
                        }
                    }
                    catch (Exception ex)
                    {
                        DCSLog.LogMessage(DCSLog.LogMessageType.ERROR, "BuildIcons", string.Format("Thumbnail of {0}: {1}", img.InstancePath, ex.Message));
                    }
                }
                using (Font f = new Font(FontFamily.GenericSansSerif, Math.Max(7f, size.Height / 10f), GraphicsUnit.Pixel))
                {
                    g.DrawString(string.Format("Se {0} ({1})", node.SeriesNumber, node.ImageCount), f, Brushes.Yellow, 2, 2);
                }
            }
            return thumb;
        }

        /// <summary>
        /// Draws a frame of the given colour and dash style round the bitmap's edge.
        /// </summary>
        private void BuildFrame(Bitmap image, int height, int width, Color color, DashStyle dashStyle)
        {
            using (Graphics g = Graphics.FromImage(image))
            using (Pen pen = new Pen(color, 2.0f))
            {
                pen.DashStyle = dashStyle;
                g.DrawRectangle(pen, 1, 1, width - 1, height - 1);
            }
        }

        private void ShowHideThumbNails()
        {
            ThumbnailBubbleBar.Visible = !ThumbnailBubbleBar.Visible;
            ThumbnailsbuttonItem.Checked = ThumbnailBubbleBar.Visible;
            // Gives the viewer the room the bar leaves; the viewer's resize lays the series out.
            panelEx1_SizeChanged(panelEx1, EventArgs.Empty);
        }

        private void ThumbnailsButton_Click(object sender, EventArgs e)
        {
            ShowHideThumbNails();
        }

        /// <summary>
        /// A thumbnail click puts its series in the cell under the last pointer position.
        /// </summary>
        private void ThumbnailBubbleBarClick(object sender, MouseEventArgs e)
        {
            foreach (SeriesNode node in _seriesCollection)
            {
                if (node.Tag == sender)
                {
                    FindAndDisplayDroppedSeries(node, _currpoint.X, _currpoint.Y);
                    if (node.IsVisible)
                    {
                        _currindex = node.SeriesPos + node.DisplayOffset;
                        refreshBorders(_currindex);
                        if (_referenceLines)
                            doReferenceLines(_currindex);
                    }
                    break;
                }
            }
            dicomViewer1.Focus();
        }
        #endregion

        #region Series navigation and layout

        private void PrevSeriesButton_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            FindAndDisplayPrevSeries();
            SelectImageUnderPointer();
        }

        private void NextSeriesButton_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            FindAndDisplayNextSeries();
            SelectImageUnderPointer();
        }

        /// <summary>
        /// After a series change the image now in the cell under the pointer becomes current.
        /// </summary>
        private void SelectImageUnderPointer()
        {
            int index = dicomViewer1.ImageIndex(_currpoint);
            if (index >= 0)
            {
                _currindex = index;
                refreshBorders(index);
                if (_referenceLines)
                    doReferenceLines(index);
            }
            dicomViewer1.Focus();
        }

        private void SeriesLayoutButton_Click(object sender, EventArgs e)
        {
            _seriesLayout.Rows = theScreenMap.SeriesRows;
            _seriesLayout.Cols = theScreenMap.SeriesCols;
            _seriesLayout.TitleText = "Series layout";
            _seriesLayout.MsgString = "Series";
            _seriesLayout.ShowDialog();
            if (_seriesLayout.DialogResult == DialogResult.OK)
            {
                theScreenMap.SeriesRows = _seriesLayout.Rows;
                theScreenMap.SeriesCols = _seriesLayout.Cols;
                if (dicomViewer1.Images.Count > 0)
                {
                    UpdateSeriesDisplays(true);
                    if (!IsDisplayed(dicomViewer1.Images[_currindex].Area))
                    {
                        SeriesNode first = _seriesCollection[theScreenMap.SortIndexCollection[0]];
                        _currindex = first.SeriesPos + first.DisplayOffset;
                    }
                    refreshBorders(_currindex);
                }
            }
            dicomViewer1.Focus();
        }

        /// <summary>
        /// Swaps the series' image grid with the one saved in SavedRows/SavedCols (1x1 after a
        /// layout choice) and lays the series out again; a second call restores the grid.
        /// </summary>
        private void LayoutToggle(DCSDicomImage im)
        {
            SeriesNode node = im.SeriesTag;
            int rows = node.ImageRows;
            int cols = node.ImageCols;
            node.ImageRows = node.SavedRows;
            node.ImageCols = node.SavedCols;
            node.SavedRows = rows;
            node.SavedCols = cols;
            if (node.IsVisible)
                UpdateSeries(node);
        }

        /// <summary>
        /// A double click switches the series under the pointer between its image grid and a
        /// single image.
        /// </summary>
        private void dicomViewer1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int index = dicomViewer1.ImageIndex(e.Location);
            if (index < 0)
                return;
            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[index];
            LayoutToggle(img);
            _currindex = img.SeriesTag.SeriesPos + img.SeriesTag.DisplayOffset;
            refreshBorders(_currindex);
        }

        /// <summary>
        /// Shows in the status bar where the click fell: image number in its series and the
        /// image pixel position.
        /// </summary>
        private void dicomViewer1_MouseClick(object sender, MouseEventArgs e)
        {
            int index = dicomViewer1.ImageIndex(e.Location);
            if (index < 0)
                return;
            SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[index]).SeriesTag;
            PointF pos = dicomViewer1.ImagePosition(e.Location);
            toolStripStatusLabel2.Text = string.Format("Image {0} of {1}   x: {2:F0}  y: {3:F0}",
                index - node.SeriesPos + 1, node.ImageCount, pos.X, pos.Y);
        }

        private bool InDifferentSeries(int a, int b)
        {
            if (a < 0 || b < 0 || a >= dicomViewer1.Images.Count || b >= dicomViewer1.Images.Count)
                return true;
            return ((DCSDicomImage)dicomViewer1.Images[a]).SeriesTag != ((DCSDicomImage)dicomViewer1.Images[b]).SeriesTag;
        }

        private void SetSeriesImageZoomandScroll(DCSDicomImage img)
        {
            SetSeriesImageZoomandScrollNoUpdate(img);
            img.Update();
        }

        /// <summary>
        /// Gives the image the zoom and scroll of its series, fixed so the viewer keeps them.
        /// </summary>
        private void SetSeriesImageZoomandScrollNoUpdate(DCSDicomImage img)
        {
            SeriesNode node = img.SeriesTag;
            img.StretchMode = StretchModes.DCSFixedZoom;
            img.Zoom = node.SeriesZoom;
            img.Scroll = node.SeriesScroll;
        }

        /// <summary>
        /// Images shown before the loader reached them are read as they are drawn.
        /// </summary>
        private void dicomViewer1_DrawStart(object sender, PaintEventArgs e)
        {
            bool loaded = false;
            for (int i = 0; i < dicomViewer1.Images.Count; i++)
            {
                DCSDicomImage img = dicomViewer1.Images[i] as DCSDicomImage;
                if (img != null && !img.IsLoaded && IsDisplayed(img.Area) && img.SeriesTag != null)
                {
                    LoadImageAndPresentationStates(img);
                    SetSeriesImageZoomandScrollNoUpdate(img);
                    img.RotateState = img.SeriesTag.SeriesRotationState;
                    img.FlipState = img.SeriesTag.SeriesFlipState;
                    loaded = true;
                }
            }
            if (loaded)
                dicomViewer1.Invalidate();
        }

        private void dicomViewer1_DrawException(object sender, DrawExceptionEventArgs e)
        {
            DCSLog.LogMessage(DCSLog.LogMessageType.ERROR, "DrawException", string.Format("Drawing failed <<<< {0}", e.Exception));
        }
        #endregion

        #region Image sorting

        /// <summary>
        /// Reorders the series' images in the viewer: by slice position along the axis the slices
        /// face, or by instance number up or down. Returns the order now in force; a series that
        /// cannot be sorted that way keeps its order and its method.
        /// </summary>
        private ImageSorting SeriesSort(ImageSorting sortMethod, SeriesNode node)
        {
            IComparer<DicomImage> comparer = null;
            if (sortMethod == ImageSorting.Position)
                comparer = GetPositionComparer(node);
            else if (sortMethod == ImageSorting.Descending)
                comparer = new PositionComparerImageNumberDown();
            else if (sortMethod == ImageSorting.Ascending || sortMethod == ImageSorting.ASCENDING)
                comparer = new PositionComparerImageNumberUp();
            if (comparer == null)
                return node.SortMethod;

            List<DicomImage> images = new List<DicomImage>();
            for (int i = 0; i < node.ImageCount; i++)
                images.Add(dicomViewer1.Images[node.SeriesPos + i]);
            DicomImage shown = images[node.DisplayOffset];
            List<DicomImage> selected = new List<DicomImage>();
            foreach (int index in node.SelectionList.Values)
                selected.Add(dicomViewer1.Images[index]);

            images.Sort(comparer);
            for (int i = 0; i < images.Count; i++)
                dicomViewer1.Images[node.SeriesPos + i] = images[i];

            // Selections follow their images to the new places.
            node.SelectionList.Clear();
            foreach (DicomImage img in selected)
            {
                int index = node.SeriesPos + images.IndexOf(img);
                node.SelectionList.Add(index, index);
            }
            node.SortMethod = sortMethod;

            // A series on screen keeps showing the same image; otherwise it starts at the first.
            node.DisplayOffset = node.IsVisible ? images.IndexOf(shown) : 0;
            if (_currindex >= node.SeriesPos && _currindex < node.SeriesPos + node.ImageCount)
                _currindex = node.SeriesPos + node.DisplayOffset;

            bool allLoaded = true;
            foreach (DicomImage img in images)
                allLoaded &= ((DCSDicomImage)img).IsLoaded;
            // A series still being read gets its labels from the loader when it is complete.
            if (allLoaded)
                BuildImagelabelsInSeries(node);
            if (node.IsVisible)
            {
                UpdateSeries(node);
                refreshBorders(_currindex);
            }
            return sortMethod;
        }

        /// <summary>
        /// The comparer for the patient axis the slice normal lies closest to, or null when an
        /// image lacks its position.
        /// </summary>
        private IComparer<DicomImage> GetPositionComparer(SeriesNode node)
        {
            for (int i = 0; i < node.ImageCount; i++)
            {
                if (GetDoubles(dicomViewer1.Images[node.SeriesPos + i], 0x0020, 0x0032, 3) == null)
                    return null;
            }
            int axis = AXIAL;
            double[] ori = GetDoubles(dicomViewer1.Images[node.SeriesPos], 0x0020, 0x0037, 6);
            if (ori != null)
            {
                Media3D.Vector3D normal = SliceNormal(ori);
                double x = Math.Abs(Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(1, 0, 0)));
                double y = Math.Abs(Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(0, 1, 0)));
                double z = Math.Abs(Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(0, 0, 1)));
                if (x > y && x > z)
                    axis = SAGGITAL;
                else if (y > x && y > z)
                    axis = CORONAL;
            }
            if (axis == SAGGITAL)
                return new PositionComparerX();
            if (axis == CORONAL)
                return new PositionComparerY();
            return new PositionComparerZ();
        }
        #endregion

        #region Geometry helpers

        /// <summary>
        /// The numeric values of a decimal-string attribute, or null when it is missing or has
        /// fewer than count values.
        /// </summary>
        private static double[] GetDoubles(DicomImage img, int group, int element, int count)
        {
            try
            {
                DicomAttribute attr = img[group, element];
                if (!attr.ExistsWithValue)
                    return null;
                string[] text = attr.Value as string[];
                if (text == null)
                    text = attr.ToString().Split('\\');
                if (text.Length < count)
                    return null;
                double[] values = new double[count];
                for (int i = 0; i < count; i++)
                    values[i] = double.Parse(text[i].Trim(), CultureInfo.InvariantCulture);
                return values;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Media3D.Vector3D SliceNormal(double[] ori)
        {
            Media3D.Vector3D normal = Media3D.Vector3D.CrossProduct(
                new Media3D.Vector3D(ori[0], ori[1], ori[2]), new Media3D.Vector3D(ori[3], ori[4], ori[5]));
            normal.Normalize();
            return normal;
        }

        /// <summary>
        /// True when every image of the run has an orientation and all slice planes are parallel.
        /// </summary>
        private bool SeriesContainsParallelIOP(int start, int count)
        {
            if (count <= 0 || start < 0 || start + count > dicomViewer1.Images.Count)
                return false;
            Media3D.Vector3D reference = new Media3D.Vector3D();
            for (int i = 0; i < count; i++)
            {
                double[] ori = GetDoubles(dicomViewer1.Images[start + i], 0x0020, 0x0037, 6);
                if (ori == null)
                    return false;
                Media3D.Vector3D normal = SliceNormal(ori);
                if (i == 0)
                    reference = normal;
                else if (Math.Abs(Media3D.Vector3D.DotProduct(reference, normal)) < 0.999)
                    return false;
            }
            return true;
        }
        #endregion

        #region Reference lines

        /// <summary>
        /// Turns reference lines off (removing them) or on (drawing them for the current image).
        /// </summary>
        private void ReferenceLines()
        {
            if (_referenceLines)
            {
                undoReferenceLines();
                _referenceLines = false;
            }
            else
            {
                _referenceLines = true;
                doReferenceLines(_currindex);
            }
            ReferenceLinesButton.Checked = _referenceLines;
        }

        private void ReferenceLinesButton_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            ReferenceLines();
            dicomViewer1.Refresh();
        }

        /// <summary>
        /// Draws, on every shown image of another series in the same frame of reference, the line
        /// where the slice of image imageIndex cuts that image's plane. Earlier lines go first.
        /// </summary>
        private void doReferenceLines(int imageIndex)
        {
            undoReferenceLines();
            if (imageIndex < 0 || imageIndex >= dicomViewer1.Images.Count)
                return;
            DicomImage source = dicomViewer1.Images[imageIndex];
            double[] srcOri = GetDoubles(source, 0x0020, 0x0037, 6);
            double[] srcPos = GetDoubles(source, 0x0020, 0x0032, 3);
            if (srcOri == null || srcPos == null)
                return;
            Media3D.Vector3D normal = SliceNormal(srcOri);
            double planeOffset = Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(srcPos[0], srcPos[1], srcPos[2]));
            string frame = source.DataSet[0x0020, 0x0052].ToString();

            for (int j = 0; j < dicomViewer1.Images.Count; j++)
            {
                DicomImage target = dicomViewer1.Images[j];
                if (!IsDisplayed(target.Area) || !InDifferentSeries(imageIndex, j))
                    continue;
                string targetFrame = target.DataSet[0x0020, 0x0052].ToString();
                if (frame.Length > 0 && targetFrame.Length > 0 && frame != targetFrame)
                    continue;
                DicomLabel line = MakeReferenceLine(target, normal, planeOffset);
                if (line == null)
                    continue;
                lock (target.Labels)
                {
                    target.Labels.Add(line);
                }
                _labelTable[j] = line;
                target.Update();
            }
        }

        /// <summary>
        /// The plane n.p = offset meets the target's pixel plane on the line a*x + b*y + c = 0 in
        /// column/row pixel units; the line is clipped to the image. Null when the planes are
        /// parallel, the line misses the image or the target lacks its geometry.
        /// </summary>
        private DicomLabel MakeReferenceLine(DicomImage target, Media3D.Vector3D normal, double planeOffset)
        {
            double[] ori = GetDoubles(target, 0x0020, 0x0037, 6);
            double[] pos = GetDoubles(target, 0x0020, 0x0032, 3);
            double[] spacing = GetDoubles(target, 0x0028, 0x0030, 2);
            if (ori == null || pos == null || spacing == null || !target[0x0028, 0x0010].ExistsWithValue || !target[0x0028, 0x0011].ExistsWithValue)
                return null;
            float rows = Convert.ToSingle(target[0x0028, 0x0010].Value);
            float cols = Convert.ToSingle(target[0x0028, 0x0011].Value);

            // Pixel (x, y) lies at pos + x * spacing[1] * row + y * spacing[0] * column.
            double a = spacing[1] * Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(ori[0], ori[1], ori[2]));
            double b = spacing[0] * Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(ori[3], ori[4], ori[5]));
            double c = Media3D.Vector3D.DotProduct(normal, new Media3D.Vector3D(pos[0], pos[1], pos[2])) - planeOffset;
            if (Math.Abs(a) < 1e-6 && Math.Abs(b) < 1e-6)
                return null;

            List<PointF> ends = new List<PointF>();
            PointF corner0 = new PointF(0, 0);
            PointF corner1 = new PointF(cols, rows);
            if (Math.Abs(b) >= 1e-6)
            {
                ends.Add(new PointF(0, (float)(-c / b)));
                ends.Add(new PointF(cols, (float)(-(c + a * cols) / b)));
            }
            if (Math.Abs(a) >= 1e-6)
            {
                ends.Add(new PointF((float)(-c / a), 0));
                ends.Add(new PointF((float)(-(c + b * rows) / a), rows));
            }
            ends.RemoveAll(p => !inBetween(corner0, corner1, p));
            if (ends.Count < 2)
                return null;
            PointF p1 = ends[0];
            PointF p2 = ends[0];
            foreach (PointF p in ends)
            {
                if (Math.Abs(p.X - p1.X) + Math.Abs(p.Y - p1.Y) > Math.Abs(p2.X - p1.X) + Math.Abs(p2.Y - p1.Y))
                    p2 = p;
            }
            if (p1 == p2)
                return null;

            DicomLabel line = new DicomLabel();
            line.LabelType = LabelType.Line;
            line.ScaleMode = ScaleMode.Image;
            line.Area = new RectangleF(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
            line.Pen = new Pen(Color.Yellow, 1f);
            line.SelectMode = SelectMode.None;
            return line;
        }

        /// <summary>
        /// Removes every reference line from whichever image now holds it.
        /// </summary>
        private void undoReferenceLines()
        {
            foreach (DicomLabel line in _labelTable.Values)
            {
                foreach (DicomImage img in dicomViewer1.Images)
                {
                    if (img.Labels.Contains(line))
                    {
                        lock (img.Labels)
                        {
                            img.Labels.Remove(line);
                        }
                        img.Update();
                    }
                }
            }
            _labelTable.Clear();
        }
        #endregion

        #region Mouse modes and cursors

        /// <summary>
        /// Makes the button's mode the mouse mode: only it is checked, the viewer takes its cursor
        /// and the title names the mode.
        /// </summary>
        private void SelectMouseMode(ButtonItem button, string strMode)
        {
            ButtonInfo info = (ButtonInfo)button.Tag;
            if (info.mode != MouseMode.MAGNIFY)
                EndMagnifier();
            foreach (ButtonItem item in _CheckableButtonSet)
            {
                item.Checked = (item == button);
            }
            _mousefunction = info.mode;
            dicomViewer1.Cursor = info.cur;
            DisplayMouseStatus(strMode);
            dicomViewer1.Focus();
        }

        /// <summary>
        /// Back to the start mode, slice/scroll, with the normal cursor on the form.
        /// </summary>
        private void ResetAllMouseButtons()
        {
            _magnifying = false;
            _zooming = false;
            _panning = false;
            _leveling = false;
            _slicing = false;
            this.Cursor = Cursors.Default;
            SelectMouseMode(StackButtonItem, "Slice/Scroll");
        }

        private void MagnifyButtonItem_Click(object sender, EventArgs e)
        {
            SelectMouseMode(MagnifybuttonItem, "Magnify");
        }

        private void ZoombuttonItem_Click(object sender, EventArgs e)
        {
            SelectMouseMode(ZoombuttonItem, "Zoom");
        }

        private void PanButton_Click(object sender, EventArgs e)
        {
            SelectMouseMode(PanButton, "Pan");
        }

        private void WindowLevelButton_Click(object sender, EventArgs e)
        {
            SelectMouseMode(WindowLevelButton, "Window/Level");
        }

        private void StackButtonItem_Click(object sender, EventArgs e)
        {
            SelectMouseMode(StackButtonItem, "Slice/Scroll");
        }

        private void LineMeasureButton_Click(object sender, EventArgs e)
        {
            SelectMouseMode(LineMeasureButton, "Line Measurement");
        }

        private void EllipseMeasurementButton_Click(object sender, EventArgs e)
        {
            SelectMouseMode(EllipseMeasurementButton, "Ellipse Measurement");
        }

        private void AngleMeasureButton_Click(object sender, EventArgs e)
        {
            SelectMouseMode(AngleMeasureButton, "Angle Measurement");
        }

        private void HounsFieldbutton_Click(object sender, EventArgs e)
        {
            SelectMouseMode(HounsFieldbutton, "Pixel Probe");
        }

        private Cursor GetModeCursor(MouseMode mode)
        {
            Cursor cursor;
            if (_modeCursorTable.TryGetValue(mode, out cursor))
                return cursor;
            return Cursors.Default;
        }

        /// <summary>
        /// Keeps the viewer's cursor while the right button window/levels.
        /// </summary>
        private void PushCursor()
        {
            _saveCursor = dicomViewer1.Cursor;
        }

        /// <summary>
        /// The kept cursor, or the mode's cursor when none was kept.
        /// </summary>
        private Cursor PopCursor()
        {
            Cursor cursor = _saveCursor ?? GetModeCursor(_mousefunction);
            _saveCursor = null;
            return cursor;
        }
        #endregion

        #region Magnifier

        /// <summary>
        /// Opens a lens over the image under the point; SetMagnifier fills and moves it.
        /// </summary>
        private void SetNewMagnifier(Point p)
        {
            EndMagnifier();
            int index = dicomViewer1.ImageIndex(p);
            if (index < 0)
                return;
            ZoomIndex = index;
            ZoomImage = (DCSDicomImage)dicomViewer1.Images[index];
            LoadImageAndPresentationStates(ZoomImage);
            _magnifierSource = ZoomImage.Bitmap();

            Rectangle cell = dicomViewer1.CellArea(index);
            int side = Math.Max(64, Math.Min(cell.Width, cell.Height) / 3);
            _magnifierBox = new PictureBox();
            _magnifierBox.Size = new Size(side, side);
            _magnifierBox.BorderStyle = BorderStyle.FixedSingle;
            _magnifierBox.BackColor = Color.Black;
            _magnifierBox.Visible = false;
            dicomViewer1.Controls.Add(_magnifierBox);
            _magnifierBox.BringToFront();
        }

        /// <summary>
        /// Shows, centred on the point, the image under it enlarged _zoomFactor times over the
        /// display, with the display's zoom, scroll, rotation and flip.
        /// </summary>
        private void SetMagnifier(Point p)
        {
            int index = dicomViewer1.ImageIndex(p);
            if (index < 0)
            {
                if (_magnifierBox != null)
                    _magnifierBox.Visible = false;
                return;
            }
            if (_magnifierBox == null || index != ZoomIndex)
                SetNewMagnifier(p);
            if (_magnifierBox == null || _magnifierSource == null)
                return;

            Size lens = _magnifierBox.ClientSize;
            Rectangle cell = dicomViewer1.CellArea(ZoomIndex);
            // Image pixels -> cell (the display's matrix) -> around the point -> enlarged -> lens.
            Matrix view = new Matrix();
            view.Translate(lens.Width / 2f, lens.Height / 2f);
            view.Scale(_zoomFactor, _zoomFactor);
            view.Translate(cell.X - p.X, cell.Y - p.Y);
            view.Multiply(ZoomImage.Matrix(GetSizeFromArea(ZoomImage.Area)));

            Bitmap lensImage = new Bitmap(lens.Width, lens.Height);
            using (Graphics g = Graphics.FromImage(lensImage))
            {
                g.Clear(Color.Black);
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.Transform = view;
                g.DrawImage(_magnifierSource, new Rectangle(0, 0, _magnifierSource.Width, _magnifierSource.Height));
            }
            Image old = _magnifierBox.Image;
            _magnifierBox.Image = lensImage;
            if (old != null)
                old.Dispose();
            _magnifierBox.Location = new Point(p.X - lens.Width / 2, p.Y - lens.Height / 2);
            _magnifierBox.Visible = true;
        }

        private void EndMagnifier()
        {
            if (_magnifierBox != null)
            {
                dicomViewer1.Controls.Remove(_magnifierBox);
                if (_magnifierBox.Image != null)
                    _magnifierBox.Image.Dispose();
                _magnifierBox.Dispose();
                _magnifierBox = null;
            }
            if (_magnifierSource != null)
            {
                _magnifierSource.Dispose();
                _magnifierSource = null;
            }
            ZoomImage = null;
            ZoomIndex = -1;
        }
        #endregion

        #region Filters, fonts and labels

        private void ApplyMagnificationToSeries(FilterMode mode)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
            for (int i = 0; i < node.ImageCount; i++)
            {
                DicomImage img = dicomViewer1.Images[node.SeriesPos + i];
                img.MagnificationMode = mode;
                if (IsDisplayed(img.Area))
                    img.Update();
            }
        }

        private void ApplyMinificationToSeries(FilterMode mode)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
            for (int i = 0; i < node.ImageCount; i++)
            {
                DicomImage img = dicomViewer1.Images[node.SeriesPos + i];
                img.MinificationMode = mode;
                if (IsDisplayed(img.Area))
                    img.Update();
            }
        }

        /// <summary>
        /// The largest of the label fonts of which about forty lines fit in the image's cell, so
        /// measurement text keeps a size readable against the cell.
        /// </summary>
        private int GetFontIndex(DCSDicomImage img)
        {
            RectangleF area = IsDisplayed(img.Area) ? img.Area : img.SeriesTag.SeriesRect;
            int cellHeight = GetSizeFromArea(area).Height;
            int index = 0;
            for (int i = 0; i < DicomLabel.Fonts.Count; i++)
            {
                if (DicomLabel.Fonts[i].GetHeight() * 40 <= cellHeight)
                    index = i;
            }
            return index;
        }

        /// <summary>
        /// Full labels when bShow, the minimal set otherwise.
        /// </summary>
        private void ShowLabels(bool bShow)
        {
            if (ShowLabelsOnDisplay != bShow)
                ToggleLabelDisplay();
        }

        /// <summary>
        /// One dump line per attribute with its dictionary name; sequence items are indented.
        /// </summary>
        private void AppendAttributes(StringBuilder sb, string indent, DicomDataSet ds)
        {
            MasterDicomDictionary dictionary = MasterDicomDictionary.GetInstance();
            foreach (DicomAttribute attr in ds)
            {
                string name = dictionary.GetDicomTagName(attr.Group, attr.Element);
                if (name.Length == 0)
                    name = (attr.Group % 2 == 1) ? "PrivateTag" : "UnknownTag";
                if (attr.VR == "SQ")
                {
                    sb.AppendFormat("{0}({1:x4},{2:x4}) SQ (Sequence)  # {3}\r\n", indent, attr.Group, attr.Element, name);
                    DicomDataSetCollection items = attr.Value as DicomDataSetCollection;
                    if (items != null)
                    {
                        int n = 0;
                        foreach (DicomDataSet item in items)
                        {
                            n++;
                            sb.AppendFormat("{0}  (fffe,e000) na (Item #{1})\r\n", indent, n);
                            AppendAttributes(sb, indent + "    ", item);
                        }
                    }
                    sb.AppendFormat("{0}(fffe,e0dd) na (SequenceDelimitationItem)\r\n", indent);
                }
                else
                {
                    sb.AppendFormat("{0}({1:x4},{2:x4}) {3} [{4}]  # {5}, {6}\r\n", indent, attr.Group, attr.Element,
                        attr.VR, AttributeText(attr), attr.VM, name);
                }
            }
        }

        private static string AttributeText(DicomAttribute attr)
        {
            if (attr.VR == "OB" || attr.VR == "OW" || attr.VR == "OF" || attr.VR == "UN")
            {
                // Encapsulated pixel data holds its fragments, not raw bytes.
                long length = attr.RawData == null ? 0 : attr.RawData.Length;
                if (attr.Value is byte[][] fragments)
                    foreach (byte[] fragment in fragments)
                        length += fragment.Length;
                return string.Format("{0} bytes", length);
            }
            try
            {
                string text = MasterDicomDictionary.GetAttrAsString(attr);
                if (text.Length > 0 || attr.IsNull)
                    return text;
            }
            catch (Exception)
            {
            }
            return attr.ToString();
        }
        #endregion

        #region Presentation states

        /// <summary>
        /// Applies the image's current presentation state, finding the states that refer to the
        /// image first when it has none yet.
        /// </summary>
        private void ApplyPresentationStates(DCSDicomImage img)
        {
            if (img.GSPresentationStates.Count == 0)
                CollectPresentationStates(img);
            if (img.GSPresentationStates.Count == 0)
                return;
            int index = img.CurrentPresentationState;
            if (index < 0 || index >= img.GSPresentationStates.Count)
                index = 0;
            ApplyPresentationStates(img, index);
        }

        /// <summary>
        /// Puts presentation state number index (0-based) on the image, with all its features in
        /// use; the handlers release them as the user changes the view.
        /// </summary>
        private void ApplyPresentationStates(DCSDicomImage img, int index)
        {
            DicomDataSet ps = img.GSPresentationStates[index];
            img.CurrentPresentationState = index;
            img.PresentationState = ps;
            img.PresentationStateApplied = ps;
            img.PresentationStateFeaturesUsed = AllPresentationStateFeatures;
            img.StretchMode = StretchModes.USE_PRESENTATION_STATE_SHAPE;
            // The loader thread leaves drawing to the form's thread.
            if (!this.InvokeRequired && IsDisplayed(img.Area))
                img.Update();
        }
        #endregion

        #region Window/level, selection, measurements

        /// <summary>
        /// Asks for the window/level mouse sensitivity (1 to 100).
        /// </summary>
        private void WindowLevelSensitivity(object sender, EventArgs e)
        {
            using (Form dialog = new Form())
            {
                NumericUpDown value = new NumericUpDown();
                value.Minimum = 1;
                value.Maximum = 100;
                value.Value = Math.Max(1, Math.Min(100, _sensitivityValue));
                value.Dock = DockStyle.Top;
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                dialog.Text = "Window/Level sensitivity";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = new Size(240, 60);
                dialog.Controls.Add(value);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _sensitivityValue = (int)value.Value;
            }
        }

        /// <summary>
        /// Back to the first window/level stored in the image, for its whole series.
        /// </summary>
        private void WindowLevelReset(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            img.LevelShift = 0.0f;
            img.WidthMultiplier = 1.0f;
            img.WindowLevelInUse = 0;
            GetNextWindowLevel(img, true);
        }

        private void SelectImage_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
            if (node.SelectionList.ContainsKey(_currindex))
                node.SelectionList.Remove(_currindex);
            else
                node.SelectionList.Add(_currindex, _currindex);
            node.AllSelected = node.SelectionList.Count == node.ImageCount;
            ShowSelection(node);
        }

        private void SelectAllInSeries_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            SeriesNode node = ((DCSDicomImage)dicomViewer1.Images[_currindex]).SeriesTag;
            bool selectAll = !node.AllSelected;
            node.SelectionList.Clear();
            if (selectAll)
            {
                for (int i = node.SeriesPos; i < node.SeriesPos + node.ImageCount; i++)
                    node.SelectionList.Add(i, i);
            }
            node.AllSelected = selectAll;
            ShowSelection(node);
        }

        private void ShowSelection(SeriesNode node)
        {
            toolStripStatusLabel2.Text = string.Format("{0} of {1} images selected", node.SelectionList.Count, node.ImageCount);
        }

        /// <summary>
        /// Removes the measurements and pixel probes from every image.
        /// </summary>
        private void MeasureClear_Click(object sender, EventArgs e)
        {
            foreach (DicomImage image in dicomViewer1.Images)
            {
                DCSDicomImage img = (DCSDicomImage)image;
                lock (img.Labels)
                {
                    foreach (DicomLabel label in img.LabelTable)
                    {
                        if (img.Labels.Contains(label))
                            img.Labels.Remove(label);
                    }
                    foreach (DicomLabel label in _currentProbAnnotationlabelTable)
                    {
                        if (img.Labels.Contains(label))
                            img.Labels.Remove(label);
                    }
                }
                img.LabelTable.Clear();
            }
            _currentProbAnnotationlabelTable.Clear();
            if (_currentLinelabel != null && dicomViewer1.Labels.Contains(_currentLinelabel))
                dicomViewer1.Labels.Remove(_currentLinelabel);
            _currentLinelabel = null;
            _currentlineLabelInUse = false;
            dicomViewer1.Refresh();
        }

        private void FrameScrollButton_Click(object sender, EventArgs e)
        {
            _framescrolling = !_framescrolling;
            frameScroll.Checked = _framescrolling;
        }

        /// <summary>
        /// Saves the current image, as drawn with its window/level, as a JPEG file.
        /// </summary>
        private void JPEGMenuItem_Click(object sender, EventArgs e)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_currindex];
            LoadImageAndPresentationStates(img);
            saveFileDialog1.Filter = "JPEG image (*.jpg)|*.jpg";
            saveFileDialog1.DefaultExt = "jpg";
            saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(img.InstancePath) + ".jpg";
            if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                using (Image bitmap = img.Bitmap())
                {
                    bitmap.Save(saveFileDialog1.FileName, ImageFormat.Jpeg);
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(string.Format("JPEG export failed: {0}", ex.Message), "Export Error", MessageBoxButtons.OK);
            }
        }
        #endregion

        #region Cine

        private void cineNextButton_Click(object sender, EventArgs e)
        {
            StartCine(_CineMode, 1);
        }

        private void cinePrevButton_Click(object sender, EventArgs e)
        {
            StartCine(_CineModeReverse, -1);
        }

        private void cineStopButton_Click(object sender, EventArgs e)
        {
            StopCine();
        }

        /// <summary>
        /// Plays the current image's frames, or the series' images when it has one frame, at the
        /// image's cine rate (frames per second).
        /// </summary>
        private void StartCine(CineMode mode, int direction)
        {
            if (dicomViewer1.Images.Count <= 0)
                return;
            StopCine();
            _cineindex = _currindex;
            _cineModeInUse = mode;
            _cineDirection = direction;
            if (_cineTimer == null)
            {
                _cineTimer = new System.Windows.Forms.Timer(this.components);
                _cineTimer.Tick += new EventHandler(CineTimer_Tick);
            }
            double rate = Convert.ToDouble(dicomViewer1.Images[_cineindex].CineRate);
            _cineTimer.Interval = Math.Max(10, (int)(1000.0 / (rate > 0 ? rate : 1.0)));
            _cineOn = true;
            cineStop.Enabled = true;
            cineForward.Enabled = false;
            cineReverse.Enabled = false;
            _cineTimer.Start();
        }

        private void StopCine()
        {
            if (_cineTimer != null)
                _cineTimer.Stop();
            _cineOn = false;
            cineStop.Enabled = false;
            cineForward.Enabled = true;
            cineReverse.Enabled = true;
        }

        private void CineTimer_Tick(object sender, EventArgs e)
        {
            if (!_cineOn || _cineindex >= dicomViewer1.Images.Count || !IsDisplayed(dicomViewer1.Images[_cineindex].Area))
            {
                StopCine();
                return;
            }
            DCSDicomImage img = (DCSDicomImage)dicomViewer1.Images[_cineindex];
            if (img.FrameCount > 1)
            {
                int frame = NextCineStep(img.Frame, 1, img.FrameCount);
                if (frame != img.Frame)
                {
                    img.Frame = frame;
                    img.Update();
                }
            }
            else
            {
                SeriesNode node = img.SeriesTag;
                int offset = NextCineStep(node.DisplayOffset, 0, node.ImageCount - 1);
                if (offset != node.DisplayOffset)
                    _cineindex = ShowSeriesImage(node, offset);
            }
        }

        /// <summary>
        /// The next position within first..last for the cine mode: a single pass stops at the end,
        /// repeat wraps, oscillate turns round.
        /// </summary>
        private int NextCineStep(int position, int first, int last)
        {
            int next = position + _cineDirection;
            if (next >= first && next <= last)
                return next;
            if (_cineModeInUse == CineMode.ForwardRepeat)
                return first;
            if (_cineModeInUse == CineMode.ReverseRepeat)
                return last;
            if (_cineModeInUse == CineMode.Oscillate && first < last)
            {
                _cineDirection = -_cineDirection;
                return position + _cineDirection;
            }
            StopCine();
            return position;
        }

        /// <summary>
        /// Shows image offset of the series in place of the one shown, as the slice scroll does;
        /// returns its viewer index.
        /// </summary>
        private int ShowSeriesImage(SeriesNode node, int offset)
        {
            int old = node.DisplayOffset;
            node.DisplayOffset = offset;
            int index = node.SeriesPos + offset;
            if (_referenceLines)
                doReferenceLines(index);
            if (node.ImageRows == 1 && node.ImageCols == 1)
            {
                UpdateAwithB(dicomViewer1.Images[node.SeriesPos + old].Area, node.SeriesPos + old, index);
            }
            else
            {
                UpdateSeries(node);
                _currindex = index;
            }
            refreshBorders(index);
            return index;
        }
        #endregion
    }
}
