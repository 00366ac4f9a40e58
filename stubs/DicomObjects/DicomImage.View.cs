// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomImage's view state: area in the viewer, zoom, scroll, stretch mode,
// rotation, flip, window/level and VOI LUT, frame, overlays, labels, the grayscale presentation
// state and its features, the display matrix, Bitmap() (pixels mapped through the window/level)
// and PrinterImage(). It is not a renderer rebuild. Written from the callers; not the vendor's code.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DicomObjects.Enums;
using DicomObjects.Rendering;
using DicomObjects.Utility;

namespace DicomObjects
{
    public partial class DicomImage
    {
        /// <summary>Every feature bit: what a newly set presentation state controls.</summary>
        const PresentationStateFeatures AllFeatures = (PresentationStateFeatures)0xFFFF;

        float? width, level;
        short? voiLUT;
        int frame = 1;
        DicomDataSet presentationState;
        DicomLabelCollection presentationStateLabels;

        /// <summary>The viewer whose Images hold this image (set by DicomImageCollection).</summary>
        internal DicomViewer Viewer;

        /// <summary>The VOI LUT an image with a VOI LUT Sequence starts with (0 = window/level).</summary>
        public static short DefaultVoiLUT = 0;

        public DicomLabelCollection Labels { get; } = new DicomLabelCollection();

        /// <summary>The image's cell, as fractions of the viewer's width and height; empty = not shown.</summary>
        public RectangleF Area { get; set; }

        /// <summary>Screen position of the image's top-left corner within its cell (fixed-zoom modes).</summary>
        public Point Scroll { get { return scroll; } set { scroll = value; Update(); } }
        Point scroll;

        /// <summary>Screen pixels per image pixel (fixed-zoom modes).</summary>
        public float Zoom { get { return zoom; } set { zoom = value; Update(); } }
        float zoom = 1;

        // Setting what the viewer paints repaints it.
        public StretchModes StretchMode { get { return stretchMode; } set { stretchMode = value; Update(); } }
        public RotateState RotateState { get { return rotateState; } set { rotateState = value; Update(); } }
        public FlipState FlipState { get { return flipState; } set { flipState = value; Update(); } }
        StretchModes stretchMode = StretchModes.SizeToFit;
        RotateState rotateState;
        FlipState flipState;
        public Pen BorderPen { get; set; } = new Pen(Color.Gray, 1);

        /// <summary>Shown or hidden, per overlay group 6000..601E.</summary>
        public bool[] OverlayVisible { get; } = { true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };

        /// <summary>Interpolation when the image is shown larger / smaller than its pixels.</summary>
        public FilterMode MagnificationMode { get { return magnification; } set { magnification = value; Update(); } }
        public FilterMode MinificationMode { get { return minification; } set { minification = value; Update(); } }
        FilterMode magnification = FilterMode.BiLinear, minification = FilterMode.MovingAvg;

        public float LevelShift { get; set; }
        public float WidthMultiplier { get; set; } = 1;

        /// <summary>Frames per second for cine: Cine Rate (0018,0040), else from Frame Time (0018,1063), else 10.</summary>
        public float CineRate
        {
            get
            {
                if (cineRate.HasValue) return cineRate.Value;
                double rate = DoubleOf(dataSet, 0x00180040, 0, 0);
                double frameTime = DoubleOf(dataSet, 0x00181063, 0, 0);
                return rate > 0 ? (float)rate : frameTime > 0 ? (float)(1000 / frameTime) : 10;
            }
            set { cineRate = value; }
        }
        float? cineRate;

        /// <summary>The frame shown, from 1 to FrameCount.</summary>
        public int Frame
        {
            get { return frame; }
            set { frame = Math.Max(1, Math.Min(FrameCount, value)); Update(); }
        }

        /// <summary>Columns x Rows.</summary>
        public Size Size { get { return new Size(Columns, Rows); } }

        /// <summary>Window width; by default the image's first Window Width, else the pixel range.</summary>
        public float Width
        {
            get { if (!width.HasValue) DefaultWindow(); return width.Value; }
            set { width = value; }
        }

        public float Level
        {
            get { if (!level.HasValue) DefaultWindow(); return level.Value; }
            set { level = value; }
        }

        /// <summary>The VOI LUT Sequence item in use, counted from 1; 0 uses Width and Level.</summary>
        public short VoiLUT
        {
            get
            {
                if (!voiLUT.HasValue)
                    voiLUT = dataSet[Keyword.VOILUTSequence].ExistsWithValue ? DefaultVoiLUT : (short)0;
                return voiLUT.Value;
            }
            set { voiLUT = value; }
        }

        /// <summary>The grayscale softcopy presentation state applied to the image; setting one hands
        /// every feature to it (PresentationStateFeaturesUsed) and holds it in PresentationStates.</summary>
        public DicomDataSet PresentationState
        {
            get { return presentationState; }
            set
            {
                presentationState = value;
                presentationStateLabels = null;
                PresentationStateFeaturesUsed = value == null ? 0 : AllFeatures;
                PresentationStates = value == null ? null : new DicomDataSetCollection { value };
            }
        }

        /// <summary>Features still taken from the presentation state rather than from the image's own state.</summary>
        public PresentationStateFeatures PresentationStateFeaturesUsed { get; set; }

        public DicomDataSetCollection PresentationStates { get; set; }

        void DefaultWindow()
        {
            float w = (float)DoubleOf(dataSet, 0x00281051, 0, 0);
            float c = (float)DoubleOf(dataSet, 0x00281050, 0, 0);
            if (w <= 0)
            {
                double min = 0, max = 255;
                try
                {
                    double[] v = FrameValues(frame - 1);
                    if (v.Length > 0)
                    {
                        min = double.MaxValue;
                        max = double.MinValue;
                        foreach (double x in v) { if (x < min) min = x; if (x > max) max = x; }
                    }
                }
                catch (Exception)
                {
                }
                w = (float)Math.Max(1, max - min);
                c = (float)((max + min) / 2);
            }
            if (!width.HasValue) width = w;
            if (!level.HasValue) level = c;
        }

        /// <summary>The window and VOI LUT come from the presentation state until any of these is taken back.</summary>
        const PresentationStateFeatures WindowFeatures = PresentationStateFeatures.Voi | PresentationStateFeatures.SoftcopyVoiceLutApplied | PresentationStateFeatures.ModalityLUTSequence;

        /// <summary>True while the presentation state still holds every one of these features.</summary>
        bool Uses(PresentationStateFeatures f)
        {
            return presentationState != null && (PresentationStateFeaturesUsed & f) == f;
        }

        /// <summary>Repaints the image in its viewer.</summary>
        public void Update()
        {
            DicomViewer v = Viewer;
            if (v != null && !v.IsDisposed)
                v.Invalidate();
        }

        // ---- geometry ----

        internal int RotationDegrees()
        {
            if (Uses(PresentationStateFeatures.Rotation | PresentationStateFeatures.RotationAlt))
                return Gsps.Rotation(presentationState);
            // RotateState counts its quarter turns anticlockwise: the viewer's right turn is ROTATE_270.
            switch (RotateState)
            {
                case RotateState.ROTATE_90: return 270;
                case RotateState.ROTATE_180: return 180;
                case RotateState.ROTATE_270: return 90;
                default: return 0;
            }
        }

        /// <summary>The presentation state's flip is drawn only while it also holds RotationAlt; once
        /// that is taken back, the image's own RotateState and FlipState set its orientation.</summary>
        const PresentationStateFeatures FlipFeatures = PresentationStateFeatures.Flip | PresentationStateFeatures.RotationAlt;

        internal bool FlipH()
        {
            if (Uses(FlipFeatures))
                return Gsps.Flip(presentationState);
            return FlipState == FlipState.Horizontally || FlipState == FlipState.Both;
        }

        bool FlipV()
        {
            return !Uses(FlipFeatures) && (FlipState == FlipState.Vertically || FlipState == FlipState.Both);
        }

        /// <summary>Rotation (clockwise) and flips, mapping image pixels into the rotated image's box at 0,0.</summary>
        internal Matrix Orientation()
        {
            float w = Columns, h = Rows;
            var m = new Matrix();
            switch (RotationDegrees())
            {
                case 90: m = new Matrix(0, 1, -1, 0, h, 0); break;
                case 180: m = new Matrix(-1, 0, 0, -1, w, h); break;
                case 270: m = new Matrix(0, -1, 1, 0, 0, w); break;
            }
            bool turned = RotationDegrees() % 180 != 0;
            float bw = turned ? h : w, bh = turned ? w : h;
            if (FlipH()) m.Multiply(new Matrix(-1, 0, 0, 1, bw, 0), MatrixOrder.Append);
            if (FlipV()) m.Multiply(new Matrix(1, 0, 0, -1, 0, bh), MatrixOrder.Append);
            return m;
        }

        public Matrix Matrix(Size size)
        {
            return Matrix(size, StretchMode);
        }

        /// <summary>The display matrix: image pixel coordinates to coordinates in a cell of this size.</summary>
        public Matrix Matrix(Size size, StretchModes mode)
        {
            Matrix m = Orientation();
            RectangleF region = RectangleF.Empty;
            float scale = 0;
            // The displayed area is drawn while the presentation state holds zoom, scroll and the
            // orientation; after that the image's own Zoom and Scroll place it.
            bool psShape = Uses(PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll | PresentationStateFeatures.RotationAlt);
            bool psArea = psShape && Gsps.DisplayedArea(presentationState, this, out region, out scale);
            bool fit = psArea ? scale <= 0
                : mode == StretchModes.SizeToFit || mode == StretchModes.DCSApplyMEROIAndFitWindowWidthToMT
                  || (mode == StretchModes.USE_PRESENTATION_STATE_SHAPE && psShape)
                  || mode == StretchModes.DotNetSingleBit;
            if (!psArea)
            {
                region = new RectangleF(0, 0, Columns, Rows);
                scale = Zoom;
            }
            if (!fit && !psArea)
            {
                // Fixed zoom: Scroll is where the rotated image's top-left corner lands.
                m.Multiply(new Matrix(Zoom, 0, 0, Zoom, Scroll.X, Scroll.Y), MatrixOrder.Append);
                return m;
            }
            PointF[] corners = { region.Location, new PointF(region.Right, region.Bottom) };
            m.TransformPoints(corners);
            float rw = Math.Abs(corners[1].X - corners[0].X), rh = Math.Abs(corners[1].Y - corners[0].Y);
            float cx = (corners[0].X + corners[1].X) / 2, cy = (corners[0].Y + corners[1].Y) / 2;
            if (fit)
                scale = rw > 0 && rh > 0 ? Math.Min(size.Width / rw, size.Height / rh) : 1;
            m.Multiply(new Matrix(scale, 0, 0, scale, size.Width / 2f - scale * cx, size.Height / 2f - scale * cy), MatrixOrder.Append);
            return m;
        }

        // ---- presentation state ----

        public void PresentationStateToCurrent(DicomViewer viewer, PresentationStateFeatures features)
        {
            Rectangle cell = viewer != null ? viewer.CellOf(this) : new Rectangle(Point.Empty, Size);
            PresentationStateToCurrent(Matrix(cell.Size), features);
        }

        /// <summary>Copies what the presentation state sets for these features into the image's own
        /// state: zoom and scroll (from the matrix), rotation, flip (RotationAlt copies both),
        /// window/level, and its annotations as labels.</summary>
        public void PresentationStateToCurrent(Matrix matrix, PresentationStateFeatures features)
        {
            if ((features & (PresentationStateFeatures.Zoom | PresentationStateFeatures.Scroll)) != 0)
            {
                Zoom = DicomGlobal.Zoom(matrix);
                PointF[] corners = { PointF.Empty, new PointF(Columns, Rows) };
                matrix.TransformPoints(corners);
                Scroll = Point.Round(new PointF(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y)));
            }
            if (presentationState == null)
                return;
            if ((features & (PresentationStateFeatures.Rotation | PresentationStateFeatures.RotationAlt)) != 0)
            {
                switch (Gsps.Rotation(presentationState))
                {
                    case 90: RotateState = RotateState.ROTATE_270; break;
                    case 180: RotateState = RotateState.ROTATE_180; break;
                    case 270: RotateState = RotateState.ROTATE_90; break;
                    default: RotateState = RotateState.ROTATE_0; break;
                }
            }
            if ((features & FlipFeatures) != 0)
                FlipState = Gsps.Flip(presentationState) ? FlipState.Horizontally : FlipState.None;
            if ((features & WindowFeatures) != 0 && Uses(WindowFeatures))
            {
                float w, c;
                if (Gsps.Window(presentationState, this, out w, out c))
                {
                    Width = w;
                    Level = c;
                }
            }
            if ((features & PresentationStateFeatures.LabelsVectors) != 0)
                foreach (DicomLabel l in PresentationStateLabels())
                    if (!Labels.Contains(l))
                        Labels.Add(l);
        }

        /// <summary>The presentation state's annotations for this image, made into labels once.</summary>
        internal DicomLabelCollection PresentationStateLabels()
        {
            if (presentationStateLabels == null)
                presentationStateLabels = presentationState == null ? new DicomLabelCollection() : Gsps.Annotations(presentationState, this);
            return presentationStateLabels;
        }

        internal bool ShowsPresentationStateLabels { get { return Uses(PresentationStateFeatures.LabelsVectors); } }

        // ---- pixels to a bitmap ----

        /// <summary>The current frame as a bitmap of Columns x Rows, grey values mapped through the
        /// VOI LUT or window/level (after the rescale slope/intercept), with visible overlays.</summary>
        public Bitmap Bitmap()
        {
            int w = Columns, h = Rows, spp = SamplesPerPixel;
            if (w <= 0 || h <= 0)
                throw new DicomException("The image has no rows or columns", 0x305);
            double[] values = FrameValues(frame - 1);
            var argb = new int[w * h];
            string photometric = dataSet[0x00280004].ToString();
            if (spp >= 3)
            {
                bool planar = IntOf(0x00280006, 0) == 1;
                double max = Math.Pow(2, IntOf(0x00280101, 8)) - 1;
                bool ybr = photometric.StartsWith("YBR");
                for (int i = 0; i < w * h; i++)
                {
                    double a = planar ? values[i] : values[i * spp], b = planar ? values[w * h + i] : values[i * spp + 1], c = planar ? values[2 * w * h + i] : values[i * spp + 2];
                    if (ybr)
                    {
                        double y = a, cb = b - (max + 1) / 2, cr = c - (max + 1) / 2;
                        a = y + 1.402 * cr; b = y - 0.344136 * cb - 0.714136 * cr; c = y + 1.772 * cb;
                    }
                    argb[i] = unchecked((int)0xFF000000) | (Byte(a, max) << 16) | (Byte(b, max) << 8) | Byte(c, max);
                }
            }
            else
            {
                Func<double, double> map = GreyMap();
                bool invert = photometric == "MONOCHROME1";
                for (int i = 0; i < w * h; i++)
                {
                    int g = (int)Math.Round(Math.Max(0, Math.Min(255, map(values[i]))));
                    if (invert) g = 255 - g;
                    argb[i] = unchecked((int)0xFF000000) | (g << 16) | (g << 8) | g;
                }
            }
            Overlays.Burn(this, argb, w, h);
            var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < h; y++)
                System.Runtime.InteropServices.Marshal.Copy(argb, y * w, bd.Scan0 + y * bd.Stride, w);
            bmp.UnlockBits(bd);
            return bmp;
        }

        Bitmap shown;
        string shownKey;

        /// <summary>Bitmap() for painting, made again only when what it depends on has changed.</summary>
        internal Bitmap DisplayBitmap()
        {
            float w, c;
            EffectiveWindow(out w, out c);
            int overlays = 0;
            for (int i = 0; i < OverlayVisible.Length; i++) if (OverlayVisible[i]) overlays |= 1 << i;
            string key = string.Join("|", frame, w, c, VoiLUT, WidthMultiplier, LevelShift, overlays, Uses(WindowFeatures));
            lock (this)
                if (shown != null && key == shownKey)
                    return shown;
            Bitmap made = Bitmap();
            lock (this)
            {
                shown = made;
                shownKey = key;
            }
            return made;
        }

        static int Byte(double v, double max)
        {
            return (int)Math.Max(0, Math.Min(255, Math.Round(v * 255 / max)));
        }

        /// <summary>Modality value to 0..255: through the selected VOI LUT (with WidthMultiplier and
        /// LevelShift), else the linear window of DICOM PS3.3 C.11.2.1.2.</summary>
        Func<double, double> GreyMap()
        {
            DicomDataSetCollection luts = dataSet[Keyword.VOILUTSequence].Value as DicomDataSetCollection;
            if (!Uses(WindowFeatures) && VoiLUT > 0 && luts != null && VoiLUT <= luts.Count)
            {
                DicomDataSet lut = luts[VoiLUT - 1];
                object d = lut[0x00283002].Value;
                int[] desc = new int[3];
                if (d is Array) for (int i = 0; i < 3 && i < ((Array)d).Length; i++) desc[i] = Convert.ToInt32(((Array)d).GetValue(i));
                object data = lut[0x00283006].Value;
                ushort[] table = data as ushort[];
                if (data is ushort) table = new[] { (ushort)data };
                if (data is byte[]) { byte[] b = (byte[])data; table = new ushort[b.Length / 2]; Buffer.BlockCopy(b, 0, table, 0, table.Length * 2); }
                if (table != null && table.Length > 0)
                {
                    // The LUT's output is windowed over the range its data actually spans.
                    int first = desc[1] > 32767 && IntOf(0x00280103, 0) == 1 ? desc[1] - 65536 : desc[1];
                    int low = int.MaxValue, high = int.MinValue;
                    foreach (ushort t in table) { low = Math.Min(low, t); high = Math.Max(high, t); }
                    double c = (low + high) / 2.0 + LevelShift, w = Math.Max(1, (high - low) * WidthMultiplier);
                    return v =>
                    {
                        int i = (int)Math.Max(0, Math.Min(table.Length - 1, Math.Round(v) - first));
                        return Window(table[i], c, w);
                    };
                }
            }
            float ww, wc;
            EffectiveWindow(out ww, out wc);
            return v => Window(v, wc, Math.Max(1, ww));
        }

        /// <summary>The window in force: the presentation state's while it controls the VOI, else Width and Level.</summary>
        internal void EffectiveWindow(out float width, out float center)
        {
            width = Width;
            center = Level;
            if (Uses(WindowFeatures))
                Gsps.Window(presentationState, this, out width, out center);
        }

        static double Window(double v, double c, double w)
        {
            if (w <= 1) return v < c - 0.5 ? 0 : 255;
            return ((v - (c - 0.5)) / (w - 1) + 0.5) * 255;
        }

        /// <summary>The image drawn through the matrix into a bitmap of the rectangle's size (with its
        /// labels when asked), as a new 8-bit image: grey when samplesPerPixel is 1, else RGB.</summary>
        public DicomImage PrinterImage(int bitsAllocated, int samplesPerPixel, bool labels, Matrix matrix, Rectangle area, int frame, int flags)
        {
            if (bitsAllocated != 8)
                throw new DicomException("Only 8-bit printer images are made", 0x306);
            int old = this.frame;
            Frame = frame;
            try
            {
                using (var page = new Bitmap(Math.Max(1, area.Width), Math.Max(1, area.Height), PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.Black);
                        Painter.DrawImage(g, this, new Rectangle(Point.Empty, page.Size), matrix);
                        if (labels)
                            Painter.DrawImageLabels(g, this, new Rectangle(Point.Empty, page.Size), matrix);
                    }
                    return FromBitmap(page, samplesPerPixel == 1);
                }
            }
            finally
            {
                this.frame = old;
            }
        }

        static DicomImage FromBitmap(Bitmap bmp, bool grey)
        {
            int w = bmp.Width, h = bmp.Height, spp = grey ? 1 : 3;
            var pixels = new byte[w * h * spp + (w * h * spp) % 2];
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var row = new int[w];
            for (int y = 0; y < h; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(bd.Scan0 + y * bd.Stride, row, 0, w);
                for (int x = 0; x < w; x++)
                {
                    int r = (row[x] >> 16) & 255, g = (row[x] >> 8) & 255, b = row[x] & 255, i = (y * w + x) * spp;
                    if (grey)
                        pixels[i] = (byte)((r * 299 + g * 587 + b * 114) / 1000);
                    else
                    {
                        pixels[i] = (byte)r; pixels[i + 1] = (byte)g; pixels[i + 2] = (byte)b;
                    }
                }
            }
            bmp.UnlockBits(bd);
            var image = new DicomImage();
            DicomDataSet ds = image.DataSet;
            ds.Add(0x00080016, DicomUIDs.SOPClasses.SecondaryCapture);
            ds.Add(0x00280002, (ushort)spp);
            ds.Add(0x00280004, grey ? "MONOCHROME2" : "RGB");
            if (!grey) ds.Add(0x00280006, (ushort)0);
            ds.Add(0x00280010, (ushort)h);
            ds.Add(0x00280011, (ushort)w);
            ds.Add(0x00280100, (ushort)8);
            ds.Add(0x00280101, (ushort)8);
            ds.Add(0x00280102, (ushort)7);
            ds.Add(0x00280103, (ushort)0);
            ds.Add(0x00281050, "127.5");
            ds.Add(0x00281051, "256");
            ds.Add(0x7FE0, 0x0010, "OB", pixels);
            return image;
        }
    }
}
