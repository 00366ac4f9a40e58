// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers the enumerations the callers name, with every value they use. Written from the
// callers; not the vendor's code.
using System;

namespace DicomObjects.Enums
{
    public enum ValidationTypes
    {
        None
    }

    /// <summary>How an image is fitted into its area.</summary>
    public enum StretchModes
    {
        None,
        Normal,
        SizeToFit,
        UserDefined,
        DCSFixedZoom,
        USE_PRESENTATION_STATE_SHAPE,
        DotNetSingleBit,
        DCSApplyMEROIAndFitWindowWidthToMT
    }

    /// <summary>Quarter turns counted anticlockwise; None, ROTATE_0 and Exact (as stored, no turn) are one
    /// state, as the callers switch on it.</summary>
    public enum RotateState
    {
        None,
        ROTATE_0 = None,
        ROTATE_90,
        ROTATE_180,
        ROTATE_270,
        Exact = None
    }

    /// <summary>None and Exact (as stored, no flip) are one state, as the callers switch on it.</summary>
    public enum FlipState
    {
        None,
        Horizontally,
        Vertically,
        Both,
        Exact = None
    }

    /// <summary>Coordinates of a label's Area and points.</summary>
    public enum ScaleMode
    {
        Image,
        ImageCoords,
        Relative,
        Aspect,
        AbsolutePixel
    }

    public enum SelectMode
    {
        None,
        Select,
        Moveable,
        Resize,
        Rotate
    }

    public enum LabelType
    {
        None,
        Text,
        FormattedText,
        Line,
        Rectangle,
        Ellipse,
        Polygon,
        PolyLine,
        Anatomic,
        AnatomicRuler,
        Selection
    }

    /// <summary>Interpolation used when an image is magnified or minified.</summary>
    public enum FilterMode
    {
        PixReplication,
        Linear,
        BiLinear,
        Cubic,
        CubicSpline,
        BSpline,
        Average,
        MovingAvg
    }

    /// <summary>Parts of a presentation state that are still applied to an image.</summary>
    [Flags]
    public enum PresentationStateFeatures
    {
        None = 0,
        Voi = 1,
        SoftcopyVoiceLutApplied = 2,
        ModalityLUTSequence = 4,
        Rotation = 8,
        RotationAlt = 16,
        Flip = 32,
        ImageOrientation = Rotation | RotationAlt | Flip,
        Zoom = 64,
        Scroll = 128,
        LabelsVectors = 256
    }
}
