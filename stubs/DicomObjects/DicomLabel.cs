// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomLabel (a text or shape overlay on an image or on the viewer, with the
// drawing properties the callers set, and the measurements ROIMean, ROIStandardDeviation,
// ROILength, ROIArea, ROIDistanceUnits and ScaledAngle computed from the image's pixels and its
// Pixel Spacing (0028,0030)) and DicomLabelCollection. Written from the callers; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DicomObjects.Enums;

namespace DicomObjects
{
    public class DicomLabel
    {
        /// <summary>The fonts labels choose from by FontIndex.</summary>
        public static List<Font> Fonts = new List<Font>
        {
            new Font(FontFamily.GenericSansSerif, 3), new Font(FontFamily.GenericSansSerif, 4), new Font(FontFamily.GenericSansSerif, 6),
            new Font(FontFamily.GenericSansSerif, 12), new Font(FontFamily.GenericSansSerif, 36)
        };

        internal readonly List<PointF> Points = new List<PointF>();

        public DicomLabel()
        {
        }

        public string Text { get; set; } = "";
        public LabelType LabelType { get; set; } = LabelType.Text;

        /// <summary>Position and size, in the coordinates ScaleMode names (image pixels, or fractions
        /// of the image's cell for Relative and Aspect; viewer pixels for the viewer's own labels).
        /// Width and Height may be negative: a line runs from Left,Top to Left+Width,Top+Height.</summary>
        public RectangleF Area { get; set; }

        public float Left
        {
            get { return Area.X; }
            set { Area = new RectangleF(value, Area.Y, Area.Width, Area.Height); }
        }

        public float Top
        {
            get { return Area.Y; }
            set { Area = new RectangleF(Area.X, value, Area.Width, Area.Height); }
        }

        public float Width
        {
            get { return Area.Width; }
            set { Area = new RectangleF(Area.X, Area.Y, value, Area.Height); }
        }

        public float Height
        {
            get { return Area.Height; }
            set { Area = new RectangleF(Area.X, Area.Y, Area.Width, value); }
        }

        public ScaleMode ScaleMode { get; set; } = ScaleMode.Image;
        public StringFormat StringFormat { get; set; } = new StringFormat();
        public bool AutoSize { get; set; }
        public int FontIndex { get; set; }
        public Font Font { get; set; }
        public Pen Pen { get; set; } = new Pen(Color.White, 1);
        public Pen SelectPen { get; set; }
        public Brush Brush { get; set; }
        public Brush TextBrush { get; set; } = Brushes.White;

        /// <summary>Opacity (0-255) of the contrasting shadow drawn under the text.</summary>
        public int Shadow { get; set; }
        public SelectMode SelectMode { get; set; }
        public bool Reversible { get; set; }
        public bool ShowTextBox { get; set; }
        public bool RotateTextWithImage { get; set; }
        public bool RotateAlignmentWithImage { get; set; }
        public bool ScaleFontSize { get; set; }
        public bool ScalePenWidth { get; set; }

        /// <summary>A point the label points at (a line is drawn to it when ShowAnchor), in AnchorScaleMode coordinates.</summary>
        public PointF Anchor { get; set; }
        public bool ShowAnchor { get; set; }
        public ScaleMode AnchorScaleMode { get; set; } = ScaleMode.Image;

        /// <summary>Adds a vertex (polygons and polylines).</summary>
        public void AddPoint(float x, float y)
        {
            Points.Add(new PointF(x, y));
        }

        /// <summary>Converts a label drawn in viewer pixels (a label of the viewer's own Labels) into
        /// the given mode for the image at index, and sets ScaleMode to it.</summary>
        public void Rescale(DicomViewer viewer, int index, ScaleMode mode)
        {
            DicomImage image = viewer.Images[index];
            Rectangle cell = viewer.CellArea(index);
            Matrix inverse = image.Matrix(cell.Size);
            inverse.Invert();
            Func<PointF, PointF> convert = p =>
            {
                if (mode == ScaleMode.Relative || mode == ScaleMode.Aspect)
                    return new PointF((p.X - cell.X) / Math.Max(1, cell.Width), (p.Y - cell.Y) / Math.Max(1, cell.Height));
                PointF[] pts = { new PointF(p.X - cell.X, p.Y - cell.Y) };
                inverse.TransformPoints(pts);
                return pts[0];
            };
            PointF a = convert(Area.Location), b = convert(new PointF(Area.Right, Area.Bottom));
            Area = new RectangleF(a.X, a.Y, b.X - a.X, b.Y - a.Y);
            for (int i = 0; i < Points.Count; i++)
                Points[i] = convert(Points[i]);
            ScaleMode = mode;
        }

        // ---- measurements ----

        /// <summary>A label point in the image's pixel coordinates.</summary>
        PointF ToImage(PointF p, DicomImage image)
        {
            if (ScaleMode != ScaleMode.Relative && ScaleMode != ScaleMode.Aspect)
                return p;
            if (image.Viewer == null)
                return new PointF(p.X * image.Columns, p.Y * image.Rows);
            Rectangle cell = image.Viewer.CellOf(image);
            Matrix inverse = image.Matrix(cell.Size);
            inverse.Invert();
            PointF[] pts = { new PointF(p.X * cell.Width, p.Y * cell.Height) };
            inverse.TransformPoints(pts);
            return pts[0];
        }

        /// <summary>Pixel spacing between columns (x) and between rows (y) in mm; 0 when unknown.</summary>
        static void Spacing(DicomImage image, out double x, out double y)
        {
            y = image.DoubleOf(image.DataSet, Keyword.PixelSpacing, 0, 0);
            x = image.DoubleOf(image.DataSet, Keyword.PixelSpacing, 1, y);
            if (x <= 0 || y <= 0) x = y = 0;
        }

        PointF[] Vertices(DicomImage image)
        {
            var list = new List<PointF>();
            if (LabelType == LabelType.Polygon || LabelType == LabelType.PolyLine)
                foreach (PointF p in Points) list.Add(ToImage(p, image));
            else
            {
                list.Add(ToImage(Area.Location, image));
                list.Add(ToImage(new PointF(Area.Right, Area.Bottom), image));
            }
            return list.ToArray();
        }

        /// <summary>"mm" when the image has a pixel spacing, else "Pixels".</summary>
        public string ROIDistanceUnits(DicomImage image)
        {
            double x, y;
            Spacing(image, out x, out y);
            return x > 0 ? "mm" : "Pixels";
        }

        /// <summary>Length of a line (from Left,Top to the opposite corner) or of a polyline's segments.</summary>
        public float ROILength(DicomImage image)
        {
            double sx, sy;
            Spacing(image, out sx, out sy);
            if (sx <= 0) sx = sy = 1;
            PointF[] v = Vertices(image);
            double length = 0;
            for (int i = 1; i < v.Length; i++)
                length += Math.Sqrt(Math.Pow((v[i].X - v[i - 1].X) * sx, 2) + Math.Pow((v[i].Y - v[i - 1].Y) * sy, 2));
            return (float)length;
        }

        /// <summary>Area enclosed by a rectangle, ellipse or polygon.</summary>
        public float ROIArea(DicomImage image)
        {
            double sx, sy;
            Spacing(image, out sx, out sy);
            if (sx <= 0) sx = sy = 1;
            PointF[] v = Vertices(image);
            double area;
            if (LabelType == LabelType.Polygon || LabelType == LabelType.PolyLine)
            {
                area = 0;
                for (int i = 0; i < v.Length; i++)
                {
                    PointF p = v[i], q = v[(i + 1) % v.Length];
                    area += p.X * q.Y - q.X * p.Y;
                }
                area = Math.Abs(area) / 2;
            }
            else
            {
                area = Math.Abs((v[1].X - v[0].X) * (v[1].Y - v[0].Y));
                if (LabelType == LabelType.Ellipse) area *= Math.PI / 4;
            }
            return (float)(area * sx * sy);
        }

        /// <summary>Angle of a line in radians, measured in millimetres when the pixel spacing is known.</summary>
        public double ScaledAngle(DicomImage image)
        {
            double sx, sy;
            Spacing(image, out sx, out sy);
            if (sx <= 0) sx = sy = 1;
            PointF[] v = Vertices(image);
            return Math.Atan2((v[v.Length - 1].Y - v[0].Y) * sy, (v[v.Length - 1].X - v[0].X) * sx);
        }

        public double ROIMean(DicomImage image, bool rescaled)
        {
            double mean, sd;
            Statistics(image, rescaled, out mean, out sd);
            return mean;
        }

        public double ROIStandardDeviation(DicomImage image, bool rescaled)
        {
            double mean, sd;
            Statistics(image, rescaled, out mean, out sd);
            return sd;
        }

        /// <summary>Mean and standard deviation of the pixels whose centres lie inside the rectangle,
        /// ellipse or polygon, in the frame shown; modality values (rescaled) or stored values.</summary>
        void Statistics(DicomImage image, bool rescaled, out double mean, out double sd)
        {
            if (LabelType != LabelType.Rectangle && LabelType != LabelType.Ellipse && LabelType != LabelType.Polygon && LabelType != LabelType.Selection)
                throw new DicomException("Only rectangles, ellipses and polygons enclose pixels", 0x19C);
            double[] values = image.FrameValues(image.Frame - 1);
            int w = image.Columns, h = image.Rows, spp = image.SamplesPerPixel;
            PointF[] v = Vertices(image);
            float x0 = Math.Min(v[0].X, v[v.Length - 1].X), x1 = Math.Max(v[0].X, v[v.Length - 1].X);
            float y0 = Math.Min(v[0].Y, v[v.Length - 1].Y), y1 = Math.Max(v[0].Y, v[v.Length - 1].Y);
            GraphicsPath polygon = null;
            if (LabelType == LabelType.Polygon)
            {
                polygon = new GraphicsPath();
                polygon.AddPolygon(v);
                RectangleF b = polygon.GetBounds();
                x0 = b.Left; x1 = b.Right; y0 = b.Top; y1 = b.Bottom;
            }
            double slope = image.DoubleOf(image.DataSet, 0x00281053, 0, 1), intercept = image.DoubleOf(image.DataSet, 0x00281052, 0, 0);
            double sum = 0, sum2 = 0;
            int n = 0;
            for (int y = Math.Max(0, (int)Math.Floor(y0)); y < Math.Min(h, (int)Math.Ceiling(y1)); y++)
                for (int x = Math.Max(0, (int)Math.Floor(x0)); x < Math.Min(w, (int)Math.Ceiling(x1)); x++)
                {
                    double cx = x + 0.5, cy = y + 0.5;
                    bool inside;
                    if (polygon != null)
                        inside = polygon.IsVisible((float)cx, (float)cy);
                    else if (LabelType == LabelType.Ellipse)
                    {
                        double rx = (x1 - x0) / 2, ry = (y1 - y0) / 2;
                        inside = rx > 0 && ry > 0 && Math.Pow((cx - (x0 + rx)) / rx, 2) + Math.Pow((cy - (y0 + ry)) / ry, 2) <= 1;
                    }
                    else
                        inside = cx >= x0 && cx <= x1 && cy >= y0 && cy <= y1;
                    if (!inside) continue;
                    double value = values[(y * w + x) * spp];
                    if (!rescaled && image.IsMonochrome) value = (value - intercept) / slope;
                    sum += value;
                    sum2 += value * value;
                    n++;
                }
            if (n == 0)
                throw new DicomException("The region holds no pixels", 0x19C);
            mean = sum / n;
            sd = Math.Sqrt(Math.Max(0, sum2 / n - mean * mean));
        }
    }

    public class DicomLabelCollection : Collection<DicomLabel>
    {
        /// <summary>Adds a new label and returns it.</summary>
        public DicomLabel AddNew()
        {
            DicomLabel label = new DicomLabel();
            Add(label);
            return label;
        }
    }
}
