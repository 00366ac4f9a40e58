/*
 * Reads the DICOMDIR in the disc folder named by the first argument, passing the optional second
 * argument as the access code or null, and prints its record tree. Each record becomes one line,
 * indented four more spaces per level of nesting by the recursive Print.
 */
using System;
using System.IO;
using DicomObjects;
using ValdaRix.Dicom.Dictionary;

namespace DicomDirTree
{
    /// <summary>
    /// Example: prints a disc's DICOMDIR record tree with the dictionary's display names.
    /// Usage: DicomDirTree.exe DISCFOLDER [ACCESSCODE]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            DicomDataSet dir = new DicomDataSetCollection().ReadEncrypted(Path.Combine(args[0], "dicomdir"), args.Length > 1 ? args[1] : null);
            Print(dir.Children, "");
        }

        static void Print(DicomDataSetCollection records, string indent)
        {
            MasterDicomDictionary dict = MasterDicomDictionary.GetInstance();
            foreach (DicomDataSet record in records)
            {
                // (0004,1430) is DirectoryRecordType in the dictionary, so every line starts with
                // the record's type before its attributes are appended.
                string line = indent + record[0x0004, 0x1430];
                foreach (DicomAttribute a in record)
                {
                    string value = MasterDicomDictionary.GetAttrAsString(a);
                    // From group 0004 only ReferencedFileID (1500) is printed as it is, and the
                    // referenced SOP class UID (1510) is printed as its syntax name.
                    // SpecificCharacterSet is skipped as well; && binds tighter than ||.
                    if (a.Group == 0x0004 && a.Element == 0x1510)
                        value = dict.GetDicomSyntaxDescription(value);
                    else if ((a.Group == 0x0004 && a.Element != 0x1500) || a.Group == 0x0008 && a.Element == 0x0005)
                        continue;
                    line += string.Format("; {0}: {1}", dict.GetDicomTagDescription(a.Group, a.Element), value);
                }
                Console.WriteLine(line);
                Print(record.Children, indent + "    ");
            }
        }
    }
}
