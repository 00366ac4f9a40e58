using System;

namespace ValdaRix.Dicom.Dictionary
{
    /// <summary>
    /// One dictionary entry: the group, element and VR under which a tag name is known.
    /// </summary>
    public class TagValue
    {
        public TagValue(int group, int element, String vr)
        {
            Group = group;
            Element = element;
            VR = vr;
        }

        public int Group { get; private set; }

        public int Element { get; private set; }

        public String VR { get; private set; }
    }
}
