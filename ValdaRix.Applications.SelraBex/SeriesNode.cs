using System;
using System.Collections.Generic;
using System.Drawing;
using DicomObjects.Enums;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// One series of the loaded study: the run of viewer images Images[SeriesPos] to
    /// Images[SeriesPos + ImageCount - 1], with the state shared by the whole series (its cell on
    /// screen, image grid, zoom, scroll, rotation, flip, sort order and print selection).
    /// </summary>
    public class SeriesNode
    {
        public SeriesNode()
        {
            ImageRows = 1;
            ImageCols = 1;
            SavedRows = 1;
            SavedCols = 1;
            SeriesZoom = 1.0f;
            SeriesScroll = Point.Empty;
            SeriesRotationState = RotateState.None;
            SeriesFlipState = FlipState.None;
            SortMethod = ImageSorting.Ascending;
            SelectionList = new SortedList<int, int>();
            interslice_gap = float.NaN;
            SeriesNumber = string.Empty;
            SeriesDateTime = string.Empty;
            SeriesModality = string.Empty;
        }

        /// <summary>Absolute viewer index of the first image of the series.</summary>
        public int SeriesPos { get; set; }

        /// <summary>Number of images in the series.</summary>
        public int ImageCount { get; set; }

        /// <summary>Absolute index of the image the series display starts from.</summary>
        public int CurrentImage { get; set; }

        /// <summary>First shown image, counted from CurrentImage (0 .. ImageCount - 1).</summary>
        public int DisplayOffset { get; set; }

        /// <summary>Position of the series in the series collection.</summary>
        public int SeriesIndex { get; set; }

        public int ImageRows { get; set; }
        public int ImageCols { get; set; }
        public int SavedRows { get; set; }
        public int SavedCols { get; set; }

        /// <summary>The series cell, as fractions of the viewer.</summary>
        public RectangleF SeriesRect { get; set; }
        public RectangleF OldSeriesRect { get; set; }

        public float SeriesZoom { get; set; }
        public Point SeriesScroll { get; set; }
        public RotateState SeriesRotationState { get; set; }
        public FlipState SeriesFlipState { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>Every image of the series is selected for printing.</summary>
        public bool AllSelected { get; set; }

        /// <summary>Images selected for printing, by absolute viewer index (key and value alike).</summary>
        public SortedList<int, int> SelectionList { get; private set; }

        /// <summary>The thumbnail button of the series.</summary>
        public object Tag { get; set; }

        public string SeriesModality { get; set; }
        public string SeriesNumber { get; set; }

        /// <summary>Series date and time as "yyyyMMddHHmmss" text, so text order is time order.</summary>
        public string SeriesDateTime { get; set; }

        public ImageSorting SortMethod { get; set; }

        /// <summary>Distance between neighbouring slices in mm; NaN when unknown.</summary>
        public float interslice_gap { get; set; }
    }
}
