using System.Resources;

namespace ValdaRix.Dicom.Dictionary
{
    /// <summary>
    /// Resource class of LocalizedDicomStrings.resx: display texts keyed by tag name and by
    /// abstract-syntax name.
    /// </summary>
    internal class LocalizedDicomStrings
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ValdaRix.Dicom.Dictionary.LocalizedDicomStrings", typeof(LocalizedDicomStrings).Assembly);
                return resourceMan;
            }
        }
    }
}
