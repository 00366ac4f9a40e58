// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers the plain painting the stand-in does (it is not a renderer rebuild): an
// image's Bitmap() drawn through its display matrix into its cell, overlays burnt into the
// bitmap, and labels drawn as simple shapes and text, with formatted-text tokens such as [Width],
// [Level], [(0008,0080)/N01], [Frame], [FrameCount], [$Mag/G2], [MagnificationMode] expanded.
// Written from the callers; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text.RegularExpressions;
using DicomObjects.Enums;

namespace DicomObjects.Rendering
{
    internal static class Painter
    {
        static readonly Regex Token = new Regex(@"\[([^\[\]/]+)(?:/([^\[\]]+))?\]");

        /// <summary>The matrix from image pixels to the graphics' coordinates for a cell.</summary>
        static Matrix ToCell(Matrix m, Rectangle cell)
        {
            Matrix t = m.Clone();
            t.Translate(cell.X, cell.Y, MatrixOrder.Append);
            return t;
        }

        public static void DrawImage(Graphics g, DicomImage image, Rectangle cell, Matrix m)
        {
            Bitmap bmp = image.DisplayBitmap();
            GraphicsState state = g.Save();
            g.SetClip(cell);
            g.Transform = ToCell(m, cell);
            bool magnified = DicomGlobal.Zoom(m) >= 1;
            switch (magnified ? image.MagnificationMode : image.MinificationMode)
            {
                case FilterMode.PixReplication: g.InterpolationMode = InterpolationMode.NearestNeighbor; break;
                case FilterMode.Cubic:
                case FilterMode.CubicSpline:
                case FilterMode.BSpline: g.InterpolationMode = InterpolationMode.HighQualityBicubic; break;
                case FilterMode.Average:
                case FilterMode.MovingAvg: g.InterpolationMode = InterpolationMode.HighQualityBilinear; break;
                default: g.InterpolationMode = InterpolationMode.Bilinear; break;
            }
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            g.Restore(state);
        }

        public static void DrawImageLabels(Graphics g, DicomImage image, Rectangle cell, Matrix m)
        {
            var labels = new List<DicomLabel>();
            lock (image.Labels)
                labels.AddRange(image.Labels);
            if (image.ShowsPresentationStateLabels)
                foreach (DicomLabel l in image.PresentationStateLabels())
                    if (!labels.Contains(l)) labels.Add(l);
            foreach (DicomLabel l in labels)
                DrawLabel(g, l, image, cell, m);
        }

        /// <summary>A label point in graphics coordinates: image-pixel modes go through the matrix,
        /// Relative/Aspect are fractions of the cell; without an image, points are already on screen.</summary>
        internal static PointF ToScreen(PointF p, ScaleMode mode, DicomImage image, Rectangle cell, Matrix m)
        {
            if (image == null)
                return p;
            if (mode == ScaleMode.Relative || mode == ScaleMode.Aspect)
                return new PointF(cell.X + p.X * cell.Width, cell.Y + p.Y * cell.Height);
            PointF[] pts = { p };
            m.TransformPoints(pts);
            return new PointF(pts[0].X + cell.X, pts[0].Y + cell.Y);
        }

        public static void DrawLabel(Graphics g, DicomLabel l, DicomImage image, Rectangle cell, Matrix m)
        {
            RectangleF a = l.Area;
            PointF p1 = ToScreen(a.Location, l.ScaleMode, image, cell, m);
            PointF p2 = ToScreen(new PointF(a.Right, a.Bottom), l.ScaleMode, image, cell, m);
            RectangleF box = RectangleF.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
            float scale = l.ScaleFontSize && image != null ? Math.Max(0.25f, Math.Min(4f, cell.Height / 512f)) : 1f;
            Pen pen = l.Pen ?? Pens.White;
            if (l.ScalePenWidth && scale != 1f)
            {
                pen = (Pen)pen.Clone();
                pen.Width *= scale;
            }
            SmoothingMode smoothing = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            switch (l.LabelType)
            {
                case LabelType.Line:
                    g.DrawLine(pen, p1, p2);
                    break;
                case LabelType.Rectangle:
                case LabelType.Selection:
                    g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                    break;
                case LabelType.Ellipse:
                    g.DrawEllipse(pen, box);
                    break;
                case LabelType.Polygon:
                case LabelType.PolyLine:
                    PointF[] pts = l.Points.ToArray();
                    for (int i = 0; i < pts.Length; i++) pts[i] = ToScreen(pts[i], l.ScaleMode, image, cell, m);
                    if (pts.Length > 1)
                    {
                        if (l.LabelType == LabelType.Polygon) g.DrawPolygon(pen, pts);
                        else g.DrawLines(pen, pts);
                    }
                    break;
                case LabelType.AnatomicRuler:
                    DrawRuler(g, pen, l, image, box, m);
                    break;
                case LabelType.Anatomic:
                    DrawText(g, l, Orientation(l.Text, image), box, scale);
                    break;
                default:
                    // Text, and None: no shape, only its text (the pixel probe).
                    string text = l.LabelType == LabelType.FormattedText ? Expand(l.Text, image, cell, m) : l.Text;
                    DrawText(g, l, text, box, scale);
                    break;
            }
            if (l.ShowAnchor)
                g.DrawLine(pen, p1, ToScreen(l.Anchor, l.AnchorScaleMode, image, cell, m));
            g.SmoothingMode = smoothing;
        }

        static void DrawText(Graphics g, DicomLabel l, string text, RectangleF box, float scale)
        {
            if (string.IsNullOrEmpty(text))
                return;
            Font font = l.Font ?? (DicomLabel.Fonts.Count > 0 ? DicomLabel.Fonts[Math.Max(0, Math.Min(DicomLabel.Fonts.Count - 1, l.FontIndex))] : SystemFonts.DefaultFont);
            bool scaled = scale != 1f;
            if (scaled)
                font = new Font(font.FontFamily, Math.Max(1f, font.Size * scale), font.Style);
            try
            {
                StringFormat format = l.StringFormat ?? StringFormat.GenericDefault;
                SizeF size = g.MeasureString(text, font);
                RectangleF layout = box.Width >= 1 && box.Height >= 1 && !(l.AutoSize && l.ShowTextBox) ? box : new RectangleF(box.Location, size);
                if (l.ShowTextBox)
                {
                    var back = new RectangleF(layout.Location, size);
                    if (l.Brush != null) g.FillRectangle(l.Brush, back);
                    if (l.Pen != null) g.DrawRectangle(l.Pen, back.X, back.Y, back.Width, back.Height);
                }
                Brush brush = l.TextBrush ?? Brushes.White;
                if (l.Shadow > 0)
                {
                    Color c = brush is SolidBrush ? ((SolidBrush)brush).Color : Color.White;
                    Color shade = c.GetBrightness() > 0.5f ? Color.Black : Color.White;
                    using (var shadow = new SolidBrush(Color.FromArgb(Math.Min(255, l.Shadow), shade)))
                        g.DrawString(text, font, shadow, new RectangleF(layout.X + 1, layout.Y + 1, layout.Width, layout.Height), format);
                }
                g.DrawString(text, font, brush, layout, format);
            }
            finally
            {
                if (scaled) font.Dispose();
            }
        }

        /// <summary>A ruler along the longer side of the label's area, with a tick every centimetre
        /// (every 10 image pixels, or RulerSpacing screen pixels, without pixel spacing).</summary>
        static void DrawRuler(Graphics g, Pen pen, DicomLabel l, DicomImage image, RectangleF box, Matrix m)
        {
            if (image == null) return;
            bool vertical = box.Height >= box.Width;
            float length = vertical ? box.Height : box.Width;
            double spacing = image.DoubleOf(image.DataSet, Keyword.PixelSpacing, 1, 0);
            float step = spacing > 0 ? (float)(10 / spacing * DicomGlobal.Zoom(m)) : DicomGlobal.GetRegWord("RulerSpacing", 50);
            if (step < 3) return;
            float x = vertical ? box.Right : box.Left, y = vertical ? box.Top : box.Bottom;
            g.DrawLine(pen, x, y, vertical ? x : x + length, vertical ? y + length : y);
            int i = 0;
            for (float d = 0; d <= length + 0.5f; d += step, i++)
            {
                float tick = i % 5 == 0 ? 8 : 4;
                if (vertical) g.DrawLine(pen, x, y + d, x - tick, y + d);
                else g.DrawLine(pen, x + d, y, x + d, y - tick);
            }
        }

        /// <summary>For an anatomic label whose text names a screen edge (LEFT, RIGHT, TOP, BOTTOM),
        /// the patient directions towards that edge, from Image Orientation (Patient) and the
        /// image's rotation and flip.</summary>
        static string Orientation(string edge, DicomImage image)
        {
            if (image == null) return edge;
            PointF screen;
            switch (edge)
            {
                case "LEFT": screen = new PointF(-1, 0); break;
                case "RIGHT": screen = new PointF(1, 0); break;
                case "TOP": screen = new PointF(0, -1); break;
                case "BOTTOM": screen = new PointF(0, 1); break;
                default: return edge;
            }
            double[] r = new double[6];
            for (int i = 0; i < 6; i++)
                r[i] = image.DoubleOf(image.DataSet, Keyword.ImageOrientationPatient, i, double.NaN);
            if (double.IsNaN(r[5])) return "";
            Matrix o = image.Orientation();
            o.Invert();
            PointF[] v = { screen };
            o.TransformVectors(v);
            double x = v[0].X * r[0] + v[0].Y * r[3], y = v[0].X * r[1] + v[0].Y * r[4], z = v[0].X * r[2] + v[0].Y * r[5];
            var parts = new List<KeyValuePair<double, string>>
            {
                new KeyValuePair<double, string>(Math.Abs(x), x > 0 ? "L" : "R"),
                new KeyValuePair<double, string>(Math.Abs(y), y > 0 ? "P" : "A"),
                new KeyValuePair<double, string>(Math.Abs(z), z > 0 ? "H" : "F")
            };
            parts.Sort((p, q) => q.Key.CompareTo(p.Key));
            string letters = "";
            foreach (var p in parts)
                if (p.Key > 0.25) letters += p.Value;
            return letters;
        }

        /// <summary>Replaces [Name] and [Name/format] tokens with the image's values.</summary>
        internal static string Expand(string text, DicomImage image, Rectangle cell, Matrix m)
        {
            if (string.IsNullOrEmpty(text) || image == null)
                return text;
            return Token.Replace(text, match =>
            {
                string name = match.Groups[1].Value.Trim();
                string format = match.Groups[2].Success ? match.Groups[2].Value : null;
                if (name.StartsWith("(") && name.EndsWith(")"))
                {
                    string[] ge = name.Trim('(', ')').Split(',');
                    int group, element;
                    if (ge.Length == 2 && int.TryParse(ge[0], NumberStyles.HexNumber, null, out group) && int.TryParse(ge[1], NumberStyles.HexNumber, null, out element))
                    {
                        DicomAttribute a = image.DataSet[group, element];
                        return format == null ? a.ToString() : a.ToString(format);
                    }
                    return match.Value;
                }
                float width, center;
                image.EffectiveWindow(out width, out center);
                switch (name)
                {
                    case "Width": return Number(width, format);
                    case "Level": return Number(center, format);
                    case "WidthMultiplier": return Number(image.WidthMultiplier, format);
                    case "LevelShift": return Number(image.LevelShift, format);
                    case "Frame": return Number(image.Frame, format);
                    case "FrameCount": return Number(image.FrameCount, format);
                    case "$Mag": return Number(DicomGlobal.Zoom(m), format);
                    case "MagnificationMode": return (DicomGlobal.Zoom(m) >= 1 ? image.MagnificationMode : image.MinificationMode).ToString();
                    case "SeriesDescription": return image.DataSet.SeriesDescription;
                    case "PatientID": return image.PatientID;
                    case "Name": return image.Name;
                    case "Sex": return image.DataSet[0x00100040].ToString();
                    default: return match.Value;
                }
            });
        }

        static string Number(double v, string format)
        {
            return v.ToString(format ?? "0.##");
        }
    }

    /// <summary>Overlay planes (groups 6000-601E) burnt into a bitmap's pixels where OverlayVisible is set.</summary>
    internal static class Overlays
    {
        public static void Burn(DicomImage image, int[] argb, int width, int height)
        {
            // Only the first frame of each overlay is burnt in. Number of Frames in Overlay and
            // Image Frame Origin are not read, and overlay bits kept in the high bits of the pixel
            // data are not looked for.
            for (int n = 0; n < 16; n++)
            {
                if (!image.OverlayVisible[n]) continue;
                int group = 0x6000 + 2 * n;
                byte[] data = image.DataSet[group, 0x3000].RawData;
                if (data == null || data.Length == 0) continue;
                int rows = image.IntOf((group << 16) | 0x0010, 0), cols = image.IntOf((group << 16) | 0x0011, 0);
                object origin = image.DataSet[group, 0x0050].Value;
                int oy = 1, ox = 1;
                if (origin is Array && ((Array)origin).Length >= 2) { oy = Convert.ToInt32(((Array)origin).GetValue(0)); ox = Convert.ToInt32(((Array)origin).GetValue(1)); }
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < cols; c++)
                    {
                        int bit = r * cols + c;
                        if (bit / 8 >= data.Length || (data[bit / 8] & (1 << (bit % 8))) == 0) continue;
                        int y = r + oy - 1, x = c + ox - 1;
                        if (x >= 0 && y >= 0 && x < width && y < height)
                            argb[y * width + x] = unchecked((int)0xFFFFFFFF);
                    }
            }
        }
    }
}
