using System;
using System.Collections.Generic;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// Text forms of DICOM values for display.
    /// </summary>
    public static class Formatter
    {
        /// <summary>
        /// Would turn the first line of the disc's DCSValid file back into the CRC it stands for,
        /// using the validation key. That decoder is the maker's copy protection and is not written
        /// here: every call refuses, so the copy check in CReadDicomDir always reports an invalid copy.
        /// </summary>
        public static string TransformToDisplay(string text, string key)
        {
            throw new NotSupportedException("The DCSValid copy-check transform is not available.");
        }

        /// <summary>
        /// Turns a DICOM person name "Family^Given^Middle^Prefix^Suffix" (first, alphabetic group)
        /// into display text: "Prefix Given Middle Family, Suffix" when givenNameFirst, else
        /// "Family, Prefix Given Middle, Suffix". Empty components are left out.
        /// </summary>
        public static string PersonNameForDisplay(string personName, bool givenNameFirst)
        {
            if (string.IsNullOrEmpty(personName))
                return string.Empty;

            string alphabetic = personName.Split('=')[0];
            string[] parts = alphabetic.Split('^');
            string family = Part(parts, 0), given = Part(parts, 1), middle = Part(parts, 2);
            string prefix = Part(parts, 3), suffix = Part(parts, 4);

            string forenames = Join(" ", prefix, given, middle);
            string name = givenNameFirst ? Join(" ", forenames, family) : Join(", ", family, forenames);
            return Join(", ", name, suffix);
        }

        private static string Part(string[] parts, int index)
        {
            return index < parts.Length ? parts[index].Trim() : string.Empty;
        }

        private static string Join(string separator, params string[] values)
        {
            List<string> present = new List<string>();
            foreach (string v in values)
            {
                if (!string.IsNullOrEmpty(v))
                    present.Add(v);
            }
            return string.Join(separator, present.ToArray());
        }
    }
}
