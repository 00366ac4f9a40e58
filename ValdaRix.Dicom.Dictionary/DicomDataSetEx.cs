/*
 * Static helpers that read, test, add and remove attributes in a DicomDataSet by keyword instead
 * of by group and element numbers. Each method first resolves the keyword through
 * MasterDicomDictionary.GetInstance().Find and then indexes the data set with the returned group
 * and element. The readers turn a failed lookup into a neutral result (null, true or an empty
 * string), while Add, QueryRetrieveLevelAdd and Remove let Find's NotSupportedException reach the
 * caller.
 */
using System;

namespace ValdaRix.Dicom.Dictionary
{
    using DicomObjects;

    public class DicomDataSetEx
    {
        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private DicomDataSetEx()
        { }

        /// <summary>
        /// Returns null instead of throwing when Find rejects the keyword or a null reference is
        /// hit along the way.
        /// </summary>
        public static DicomAttribute Attr(DicomDataSet ds, String Key)
        {
            try
            {
                TagValue tv = MasterDicomDictionary.GetInstance().Find(Key);
                return ds[tv.Group, tv.Element];
            }
            catch (NullReferenceException)
            {
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true for an unknown keyword, a null attribute or a null Value alike, so false
        /// means a value is actually present.
        /// </summary>
        public static bool IsEmpty(DicomDataSet ds, String Key)
        {
            DicomAttribute da;
            bool rval = false;
            try
            {
                TagValue tv = MasterDicomDictionary.GetInstance().Find(Key);
                da = ds[tv.Group, tv.Element];
                if (da.Value == null)
                    rval = true;
            }
            catch (NullReferenceException)
            {
                rval = true;
            }
            catch (NotSupportedException)
            {
                rval = true;
            }
            return rval;
        }

        /// <summary>
        /// Gives Value.ToString() only when the attribute exists and is not null; every other path,
        /// including an unknown keyword, gives an empty string.
        /// </summary>
        public static String AttrString(DicomDataSet ds, String Key)
        {
            try
            {
                TagValue tv = MasterDicomDictionary.GetInstance().Find(Key);
                if (ds[tv.Group, tv.Element].Exists)
                {
                    if (!ds[tv.Group, tv.Element].IsNull)
                    {
                        return ds[tv.Group, tv.Element].Value.ToString();
                    }
                    else
                        return "";
                }
                else
                    return "";
            }
            catch (NullReferenceException)
            {
                return "";
            }
            catch (NotSupportedException)
            {
                return "";
            }
        }

        public static void QueryRetrieveLevelAdd(DicomDataSet ds, String Key, String VR, object value)
        {
            TagValue tv = MasterDicomDictionary.GetInstance().Find(Key);
            ds.Add( tv.Group, tv.Element, VR, value );
        }

        public static void Add(DicomDataSet ds, String Key, object value)
        {
            TagValue tv = MasterDicomDictionary.GetInstance().Find(Key);
            ds.Add(tv.Group, tv.Element, value ); 
        }

        /// <summary>
        /// Exists is checked first so only a present attribute is removed; an unknown keyword still
        /// throws from Find.
        /// </summary>
        public static void Remove(DicomDataSet ds, String Key)
        {
            TagValue tv = MasterDicomDictionary.GetInstance().Find(Key);
            if (ds[tv.Group, tv.Element].Exists)
                ds.Remove(tv.Group, tv.Element);
        }
    }
}
