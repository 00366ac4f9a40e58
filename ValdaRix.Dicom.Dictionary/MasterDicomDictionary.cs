/*
 * Keyword and tag lookups for DICOM data, plus conversion of a DicomAttribute to display text. One
 * shared instance, created lazily by GetInstance, holds the tables the other members read:
 * DicomTagTable maps keywords to TagValue entries, DicomNameTable maps packed keys built by LK to
 * tag names, and _aSyntax and _tSyntax map syntax identifiers to text. The description methods
 * pass names to LocalizedDicomStrings.ResourceManager for localized text. GetAttrAsString picks a
 * formatting rule from the attribute's VR, joins multiple values with backslashes and, for one
 * sequence tag, recurses into its items to fetch a CodeMeaning value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ValdaRix.Dicom.Dictionary
{
    using DicomObjects;

    public partial class MasterDicomDictionary
    {
        /// <summary>
        /// The _aSyntax entry is used as a resource name, not shown directly; an identifier missing
        /// from _aSyntax gives an empty string.
        /// </summary>
        public string GetDicomSyntaxDescription(string SyntaxUID)
        {
            string retVal = "";
            if (_aSyntax.ContainsKey(SyntaxUID))
            {
                retVal = LocalizedDicomStrings.ResourceManager.GetString(_aSyntax[SyntaxUID]);
            }
            return retVal;
        }

        public string GetDicomTagName(ulong Key)
        {
            if (DicomNameTable.ContainsKey(Key))
            {
                return DicomNameTable[Key];
            }
            return "";
        }

        /// <summary>
        /// Same lookup as the ulong overload, after packing group and element with LK.
        /// </summary>
        public string GetDicomTagName(int Group, int Element)
        {
            ulong key = LK(Group, Element);
            if (DicomNameTable.ContainsKey(key))
            {
                return DicomNameTable[key];
            }
            return "";
        }

        /// <summary>
        /// Converts the tag to its name first, then localizes that name; an unknown tag gives an
        /// empty string rather than falling back.
        /// </summary>
        public string GetDicomTagDescription(int Group, int Element)
        {
            string retVal = "";
            ulong key = LK(Group, Element);
            if (DicomNameTable.ContainsKey(key))
            {
                retVal = GetDicomTagDescription(DicomNameTable[key]);
            }
            return retVal;
        }

        /// <summary>
        /// Any exception from the resource lookup is swallowed, and a missing resource falls back
        /// to the tag name itself, so the result is never null for a non-null TagName.
        /// </summary>
        public static string GetDicomTagDescription(string TagName)
        {
            string retVal = null;
            try
            {
                retVal = LocalizedDicomStrings.ResourceManager.GetString(TagName);
            }
            catch (Exception)
            {
            }
            if (retVal == null)
            {
                retVal = TagName;
            }
            return retVal;
        }

        /// <summary>
        /// Unlike the description methods, an unknown key is returned unchanged rather than as an
        /// empty string.
        /// </summary>
        public string GetTransferSyntax(string Key)
        {
            if (_tSyntax.ContainsKey(Key))
            {
                return _tSyntax[Key];
            }
            return Key;
        }

        public String GetAbstractSyntax(String Key)
        {
            if (_aSyntax.ContainsKey(Key))
            {
                return _aSyntax[Key];
            }
            return Key;
        }

        /// <summary>
        /// The lock makes concurrent first calls share one instance instead of each constructing
        /// its own.
        /// </summary>
        public static MasterDicomDictionary GetInstance()
        {
            lock (_ClassLock)
            {
                if (_dcmdict == null)
                        _dcmdict = new MasterDicomDictionary();
                return _dcmdict;
            }
        }

        public bool IsIn(String Key)
        {
            return DicomTagTable.ContainsKey(Key);
        }

        /// <summary>
        /// A null entry becomes a NotSupportedException, which DicomDataSetEx and GRP, ELM and VR
        /// catch to report a missing keyword.
        /// </summary>
        public TagValue Find(String Key)
        {
            TagValue rval = DicomTagTable[Key];
            if (rval != null) return rval;
            throw new NotSupportedException(String.Format("Dicom Dictionary - Key: {0} Not found.", Key));
        }

        /// <summary>
        /// Packs group into the high 16 bits and element into the low 16 bits, e.g. group 0x0010,
        /// element 0x0020 gives 0x00100020.
        /// </summary>
        public static ulong LK(int g, int e)
        {
            uint sum = (uint)((g << 16) + e);
            return sum;
        }

        /// <summary>
        /// Returns 0xffff when Find rejects the keyword; ELM below follows the same rule.
        /// </summary>
        public int GRP(String Key)
        {
            try
            {
                TagValue rval = Find(Key);
                return rval.Group;
            }
            catch (NotSupportedException)
            {
                return 0xffff;
            }
        }

        public int ELM(String Key)
        {
            try
            {
                TagValue rval = Find(Key);
                return rval.Element;
            }
            catch (NotSupportedException)
            {
                return 0xffff;
            }
        }

        /// <summary>
        /// An unknown keyword gives an empty VR string instead of throwing.
        /// </summary>
        public String VR(String Key)
        {
            try
            {
                TagValue rval = Find(Key);
                return rval.VR;
            }
            catch (NotSupportedException)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns an empty string when the attribute is absent, has a null Value or has a VR not
        /// listed in the switch.
        /// </summary>
        public static String GetAttrAsString(DicomAttribute attr)
        {
            String vr = attr.VR;

            /* mettiamo come default la stringa vuota */
            String retVal = "";

            if (attr.Exists)
            {
                if (attr.Value != null)      // it is not too usefull, but it's may be better to avoid some erros when converting to string.
                {
                    switch (vr)
                    {
                        case "AE":
                        case "CS":
                        case "LO":
                        case "SH":
                        case "PN":
                            // Multiple values are joined with a backslash; a single-element array
                            // is returned as that element alone.
                            if (attr.IsMultiple)
                            {
                                retVal = "";
                                String[] rvalM = (String[])attr.Value;
                                if (rvalM.Length > 1)
                                {
                                    foreach (String s in rvalM)
                                    {
                                        retVal += s;
                                        retVal += "\\";
                                    }
                                    // Strips the separator added after the last value, e.g. "A\B\"
                                    // becomes "A\B".
                                    if (retVal[retVal.Length - 1] == '\\')
                                        retVal = retVal.Remove(retVal.Length - 1);
                                }
                                else
                                    retVal = rvalM[0];
                            }
                            else
                                retVal = attr.Value.ToString();
                            break;
                        // These VRs are rebuilt from the raw bytes instead of from Value.
                        case "AS":
                        case "DA":
                        case "DT":
                        case "LT":
                        case "ST":
                        case "TM":
                        case "UT":
                            retVal = "";
                            // A digit byte appends its numeric value, which prints as the same
                            // digit; other non-zero bytes are appended as characters and zero
                            // bytes are skipped.
                            foreach (Byte b in attr.RawData)
                                if ((b >= 0x30) && (b <= 0x39)) retVal += (Byte)(b - 0x30); else
                                    if (b != 0x00) retVal += Convert.ToChar(b);
                            // Removes padding at either end, e.g. raw bytes "123 " give "123".
                            retVal = retVal.Trim();
                            break;
                        // Same joining rule as the text VRs above.
                        case "UI":
                        case "DS":
                        case "IS":
                            if (attr.IsMultiple)
                            {
                                retVal = "";
                                String[] rvalM = (String[])attr.Value;
                                if (rvalM.Length > 1)
                                {
                                    foreach (String s in rvalM)
                                    {
                                        retVal += s;
                                        retVal += '\\';
                                    }
                                    if (retVal[retVal.Length - 1] == '\\')
                                        retVal = retVal.Remove(retVal.Length - 1, 1);
                                }
                                else
                                    retVal = rvalM[0];
                            }
                            else
                                retVal = attr.Value.ToString();
                            break;
                        // These VRs rely on Value.ToString() alone, with no joining of multiple
                        // values.
                        case "AT":
                        case "FD":
                        case "FL":
                        case "OB":
                        case "OW":
                        case "UN":
                            retVal = attr.Value.ToString();
                            break;
                        // The multi-value branch expects an Int16 array; a single value goes
                        // through Convert.ToInt32.
                        case "SS":
                            retVal = "";
                            if (attr.IsMultiple)
                            {
                                Int16[] tagss = (Int16[])attr.Value;
                                if (tagss.Length > 1)
                                {
                                    foreach (Int16 s in tagss)
                                    {
                                        retVal += s.ToString();
                                        retVal += '\\';
                                    }
                                    if (retVal[retVal.Length - 1] == '\\')
                                        retVal = retVal.Remove(retVal.Length - 1, 1);
                                }
                                else
                                    retVal = tagss[0].ToString();
                            }
                            else
                                retVal = Convert.ToInt32(attr.Value).ToString();
                            break;
                        // The multi-value branch expects a UInt16 array; a single value goes
                        // through Convert.ToInt32.
                        case "US":
                            retVal = "";
                            if (attr.IsMultiple)
                            {
                                UInt16[] tagms = (ushort[])attr.Value;
                                if (tagms.Length > 1)
                                {
                                    foreach (UInt16 s in tagms)
                                    {
                                        retVal += s.ToString(); 
                                        retVal += '\\';
                                    }
                                    if (retVal[retVal.Length - 1] == '\\')
                                        retVal = retVal.Remove(retVal.Length - 1, 1);
                                }
                                else
                                    retVal = tagms[0].ToString();
                            }
                            else
                                retVal = Convert.ToInt32(attr.Value).ToString();
                            break;
                        // The multi-value branch expects an Int64 array; a single value goes
                        // through Convert.ToInt32.
                        case "SL":
                            retVal = "";
                            if (attr.IsMultiple)
                            {
                                Int64[] tagsl = (Int64[])attr.Value;
                                if (tagsl.Length > 1)
                                {
                                    foreach (Int64 s in tagsl)
                                    {
                                        retVal += s.ToString();
                                        retVal += '\\';
                                    }
                                    if (retVal[retVal.Length - 1] == '\\')
                                        retVal = retVal.Remove(retVal.Length - 1, 1);
                                }
                                else
                                    retVal = tagsl[0].ToString();
                            }
                            else
                                retVal = Convert.ToInt32(attr.Value).ToString();
                            break;
                        case "UL":
                            retVal = "";
                            // The multi-value branch expects a UInt64 array. The single-value
                            // branch goes through Convert.ToUInt32.
                            if (attr.IsMultiple)
                            {
                                UInt64[] tagml = (UInt64[])attr.Value;
                                if (tagml.Length > 1)
                                {
                                    foreach (UInt64 s in tagml)
                                    {
                                        retVal += s.ToString(); 
                                        retVal += '\\';
                                    }
                                    if (retVal[retVal.Length - 1] == '\\')
                                        retVal = retVal.Remove(retVal.Length - 1, 1);
                                }
                                else
                                    retVal = tagml[0].ToString();
                            }
                            else
                                retVal = Convert.ToUInt32(attr.Value).ToString();
                            break;
                        // Only one specific group and element gets item-by-item handling; any
                        // other sequence falls back to attr.ToString().
                        case "SQ":
                            retVal = "";
                            if ((attr.Group == 0x54) & (attr.Element == 0x220))
                            {
                                DicomDataSetCollection data = (DicomDataSetCollection)attr.Value;
                                foreach (DicomDataSet ds in data)
                                {
                                    // Each item's attributes are scanned for the CodeMeaning group
                                    // and element, and the match is formatted recursively.
                                    foreach (DicomAttribute obj in ds)
                                      {
                                          if ((MasterDicomDictionary.GetInstance().GRP("CodeMeaning") == obj.Group)    
                                              && (MasterDicomDictionary.GetInstance().ELM("CodeMeaning") == obj.Element))
                                          {
                                              retVal = GetAttrAsString(obj);
                                              // This leaves only the inner loop, so later items
                                              // keep overwriting retVal and the last item holding
                                              // CodeMeaning wins.
                                              break; // we get the interesting value
                                          }
                                      }
                                }
                            }
                            else
                                retVal = attr.ToString();
                            break;
                        // An unlisted VR keeps the empty default.
                        default:
                            break;


                    }

                }

            }
            return retVal;
        }
    }
}
