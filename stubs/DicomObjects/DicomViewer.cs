// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomViewer, a plain WinForms Control and not a renderer rebuild: it holds the
// images (each shown in its Area, given as fractions of the viewer), the viewer's own labels and
// the properties the designer sets, raises DrawStart and DrawException, maps screen points to
// images, and paints each shown image's Bitmap() into its cell with its labels' text. Also
// DicomImageCollection and the DrawExceptionHandler delegate. Written from the callers; not the
// vendor's code.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DicomObjects.Delegates;
using DicomObjects.Rendering;

namespace DicomObjects.Delegates
{
    /// <summary>Raised when an image cannot be drawn; the viewer goes on with the next image.</summary>
    public delegate void DrawExceptionHandler(object sender, DrawExceptionEventArgs e);
}

namespace DicomObjects
{
    public class DrawExceptionEventArgs : EventArgs
    {
        public DrawExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>What went wrong while an image was drawn.</summary>
        public Exception Exception { get; private set; }
    }

    public class DicomViewer : Control
    {
        public DicomViewer()
        {
            Images = new DicomImageCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public DicomImageCollection Images { get; private set; }

        /// <summary>Labels drawn over the whole viewer, in viewer pixels.</summary>
        public DicomLabelCollection Labels { get; } = new DicomLabelCollection();

        public int CurrentIndex { get; set; }
        public bool AutoDisplay { get; set; }
        public Color BackColour { get; set; } = Color.Black;
        public short Border { get; set; }
        public short CellSpacing { get; set; }
        public int CineUpdateTime { get; set; }
        public int HitMargin { get; set; }
        public short MultiColumns { get; set; } = 1;
        public short MultiRows { get; set; } = 1;

        /// <summary>Size of a screen pixel in mm (for true-size display).</summary>
        public SizeF PixelSize { get; set; } = new SizeF(0.3f, 0.3f);
        public bool ShowLabels { get; set; } = true;
        public bool UseScrollBars { get; set; }
        public bool UseThreads { get; set; }

        /// <summary>Raised before the images are drawn.</summary>
        public event PaintEventHandler DrawStart;
        public event DrawExceptionHandler DrawException;

        internal Rectangle CellOf(DicomImage image)
        {
            RectangleF a = image.Area;
            return new Rectangle((int)(Width * a.X), (int)(Height * a.Y), (int)(Width * a.Width), (int)(Height * a.Height));
        }

        /// <summary>The image's cell in viewer pixels.</summary>
        public Rectangle CellArea(int index)
        {
            return CellOf(Images[index]);
        }

        public bool isImageDisplayed(int index)
        {
            if (index < 0 || index >= Images.Count) return false;
            Rectangle cell = CellArea(index);
            return cell.Width > 0 && cell.Height > 0 && cell.IntersectsWith(ClientRectangle);
        }

        /// <summary>Index of the shown image whose cell holds the point, or -1.</summary>
        public int ImageIndex(Point point)
        {
            for (int i = Images.Count - 1; i >= 0; i--)
                if (isImageDisplayed(i) && CellArea(i).Contains(point))
                    return i;
            return -1;
        }

        /// <summary>The image pixel position under a viewer point (in the image there, else the current image).</summary>
        public PointF ImagePosition(Point point)
        {
            int index = ImageIndex(point);
            if (index < 0) index = CurrentIndex;
            if (index < 0 || index >= Images.Count) return PointF.Empty;
            Rectangle cell = CellArea(index);
            Matrix m = Images[index].Matrix(cell.Size);
            m.Invert();
            PointF[] pts = { new PointF(point.X - cell.X, point.Y - cell.Y) };
            m.TransformPoints(pts);
            return pts[0];
        }

        /// <summary>Draws one label straight onto the viewer, in viewer pixels, until the next repaint.</summary>
        public void DrawLabel(DicomLabel label)
        {
            using (Graphics g = CreateGraphics())
                Painter.DrawLabel(g, label, null, ClientRectangle, new Matrix());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawStart?.Invoke(this, e);
            Graphics g = e.Graphics;
            g.Clear(BackColour);
            for (int i = 0; i < Images.Count; i++)
            {
                if (!isImageDisplayed(i)) continue;
                DicomImage image = Images[i];
                Rectangle cell = CellArea(i);
                try
                {
                    Matrix m = image.Matrix(cell.Size);
                    Painter.DrawImage(g, image, cell, m);
                    if (ShowLabels)
                    {
                        GraphicsState state = g.Save();
                        g.SetClip(cell);
                        Painter.DrawImageLabels(g, image, cell, m);
                        g.Restore(state);
                    }
                }
                catch (Exception ex)
                {
                    DicomGlobal.Log(1, string.Format("Drawing image {0}: {1}", i, ex));
                    DrawException?.Invoke(this, new DrawExceptionEventArgs(ex));
                }
                if (image.BorderPen != null)
                    g.DrawRectangle(image.BorderPen, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
            }
            DicomLabel[] own;
            lock (Labels)
            {
                own = new DicomLabel[Labels.Count];
                Labels.CopyTo(own, 0);
            }
            foreach (DicomLabel l in own)
                Painter.DrawLabel(g, l, null, ClientRectangle, new Matrix());
            base.OnPaint(e);
        }
    }

    public class DicomImageCollection : Collection<DicomImage>
    {
        readonly DicomViewer viewer;

        internal DicomImageCollection(DicomViewer viewer)
        {
            this.viewer = viewer;
        }

        protected override void InsertItem(int index, DicomImage item)
        {
            base.InsertItem(index, item);
            item.Viewer = viewer;
        }

        protected override void SetItem(int index, DicomImage item)
        {
            base.SetItem(index, item);
            item.Viewer = viewer;
        }
    }
}
