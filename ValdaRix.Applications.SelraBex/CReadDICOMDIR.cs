/*
 * Finds a DICOMDIR file, checks it against a stored checksum or asks for its password, reads it,
 * and turns its patient, study, series and instance records into exam summaries and per-study
 * image lists. The constructor does all of the locating and reading. It searches from the startup
 * folder upward, then removable drives, then CD drives, and keeps the folder it found in
 * _startingDirectory. It then appends one DicomDirExamInfo per study record to the caller's list.
 * The loaded dicomdir dataset is kept, and getImagecount, GetImageList and GetImageListEx walk it
 * later to match a StudyInstanceUID and build file paths from ReferencedFileID under that folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DicomObjects;
using DicomObjects.Enums;
using DevComponents.DotNetBar;
using System.Drawing;
using System.IO;


using ValdaRix.Common.Logger;
using ValdaRix.Dicom.Dictionary;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// Holds a patient ID together with a study count; both are plain settable values with no
    /// checks.
    /// </summary>
    public class PatientStudy
    {
        string _patientID;
        int _studyCount;

        public string PatientID
        {
            get { return _patientID; }
            set { _patientID = value; }
        }

        public int StudyCount
        {
            get { return _studyCount; }
            set { _studyCount = value; }
        }

    }

    public class NodeTagType
    {
        // This is the type of object that is stored in the Tag property of the [Series] nodes
        public string Name;
        public string SOPClassUID;
        public string SOPClassLabel;

        /// <summary>
        /// Stores the three values exactly as given; nothing is validated or trimmed.
        /// </summary>
        public NodeTagType(string n, string UID, string Label)
        {
            Name = n;
            SOPClassUID = UID;
            SOPClassLabel = Label;
        }
        /// <summary>
        /// Being private, this leaves the three-argument constructor as the only way for other
        /// classes to create an instance, so every instance gets a name, UID and label.
        /// </summary>
        private NodeTagType() { }
    }

    

    public class CReadDicomDir
    {
        
        #region Private Variables

        /// <summary>
        /// Incremented once per study record while the constructor reads the DICOMDIR, and never
        /// reset, so it counts studies seen by this instance.
        /// </summary>
        int _totalStudies;
        /// <summary>
        /// When a DICOMDIR is found this always ends with a backslash: either startup path plus
        /// "\\", a parent folder plus "\\", or a drive root name such as "E:\\". Every path in this
        /// class is built by appending straight to it, so that trailing separator must be kept.
        /// </summary>
        string _startingDirectory = "";
        /// <summary>
        /// Stays empty unless the DICOMDIR was read and had at least one element.
        /// </summary>
        string _DicomPath = "";
        List<PatientStudy> _patientStudyList;
        bool _requiresValidation = true;
        /// <summary>
        /// Filled either from the crc32 check or from the password form, then handed to
        /// ReadEncrypted.
        /// </summary>
        string _password;

        DicomDataSetCollection datasets;
        DicomDataSet dicomdir;
        /// <summary>
        /// Only its FileName ("dicomdir") is used, as the file name appended to each candidate
        /// folder; this class never displays the dialog.
        /// </summary>
        OpenFileDialog openFileDialog1;

        System.IO.DriveInfo _imageDrive; //Driver where Images exist

        #endregion

        #region Accessors

        public int TotalStudies
        {
            get { return _totalStudies; }
            set { _totalStudies = value; }
        }

        public List<PatientStudy> PatientStudyList
        {
            get { return _patientStudyList; }
            set { _patientStudyList = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Changing this after construction moves the root that IsWithinStartingDirectory checks
        /// against and that image paths are built from.
        /// </summary>
        public string StartingDirectory
        {
            get { return _startingDirectory; }
            set { _startingDirectory = value; }
        }
        
        /// <summary>
        /// Read-only; returns an empty string until a non-empty DICOMDIR has been read.
        /// </summary>
        public string DicomDirRoot
        {
            get { return _DicomPath; }
        }

        public System.IO.DriveInfo ImageDrive
        {
            get { return _imageDrive; }
            set { _imageDrive = value; }
        }

        /// <summary>
        /// The constructor reads its bValidate argument, not this property, so setting it later
        /// does not repeat any check.
        /// </summary>
        public bool RequiresValidation
        {
            get { return _requiresValidation; }
            set { _requiresValidation = value; }
        }

        #endregion

        #region Create Object

        /// <summary>
        /// ExamList is appended to and never cleared, so entries already in it are kept. With
        /// bValidate true, the DICOMDIR's CRC must match the first line of a DCSValid file in the
        /// same folder; with false, only a password is asked for if the file is encrypted.
        /// </summary>
        public CReadDicomDir(List<DicomDirExamInfo> ExamList, bool bValidate)
        {
            _requiresValidation = bValidate;
            // Kept in a local copy because the upward search below cuts it down one folder at a
            // time.
            string AppStartPath = Application.StartupPath;
            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.AddExtension = false;
            openFileDialog1.FileName = "dicomdir";

            bool bFound = false;
            // The dicomdir file is located in the directory of the application
            // if you run the app from VS then this is in a lower level from where 
            // the dicomdir will be. This code searches for a dicomdir file starting 
            // at the application startpath and then searches recursively upwards.
            if (File.Exists(AppStartPath + "\\" + openFileDialog1.FileName) == true)
            {
                _startingDirectory = Application.StartupPath + "\\";
                bFound = true;
            }
            else
            {
                // Each pass strips the last "\\" segment and tests that folder; the loop ends once
                // no backslash is left. Example: "C:\\App\\bin\\Debug" tests "C:\\App\\bin", then
                // "C:\\App", then "C:", and stops.
                while (AppStartPath.LastIndexOf("\\") <= AppStartPath.Length && AppStartPath.LastIndexOf("\\") != -1)
                {
                    AppStartPath = AppStartPath.Remove(AppStartPath.LastIndexOf("\\"));
                    if (File.Exists(AppStartPath + "\\" + openFileDialog1.FileName) == true)
                    {
                        _startingDirectory = AppStartPath + "\\";
                        bFound = true;
                        break;
                    }
                }
            }

            if (!bFound)
            {
                // Removable drives are all checked before any CD drive, and in each pass the first
                // drive in GetDrives order that holds the file wins. IsReady is checked first so
                // drives with no medium are not probed.
                DriveInfo[] allDrives = DriveInfo.GetDrives();
                foreach (DriveInfo driv in allDrives)
                {
                    if (driv.DriveType == DriveType.Removable && driv.IsReady == true)
                    {
                        if (File.Exists(driv.Name + openFileDialog1.FileName) == true)
                        {
                            _startingDirectory = driv.Name;
                            bFound = true;
                            break;
                        }
                    }
                }

                if (!bFound)
                {
                    foreach (DriveInfo driv in allDrives)
                    {
                        if (driv.DriveType == DriveType.CDRom && driv.IsReady == true)
                        {
                            if (File.Exists(driv.Name + openFileDialog1.FileName) == true)
                            {
                                _startingDirectory = driv.Name;
                                bFound = true;
                                break;
                            }
                        }
                    }
                }
            }


            if (!bFound)
            {
                // On this branch the rest of the constructor is skipped, so nothing is read and
                // ExamList is left unchanged.
                MessageBoxEx.Show("The Dicom Viewer will only run on a removable drive. ");

                System.Windows.Forms.Application.Exit();
            }
            else
            {
                // The viewer application requires configuration files to be present
                // post-release 02-12;2007 this test has been made optional

                // If we have to check against the Configuration Files test for them
                if (bValidate == true)
                {
                    // Recalculate the CRC value
                    try
                    {
                        // The crc32 constructor computes the CRC of the DICOMDIR itself and asks
                        // for a password if the file is encrypted; that password is kept here so
                        // ReadEncrypted below can use it.
                        crc32 chk = new crc32(_startingDirectory + openFileDialog1.FileName);
                        _password = chk.Password;
                        //Get the CRC from the Validation file
                        using (StreamReader sr = new StreamReader(_startingDirectory + "DCSValid"))
                        {
                            // Only the first line of DCSValid is used. After the transform it must
                            // equal the decimal text of the CRC, so a CRC of 305419896 needs the
                            // string "305419896".
                            string line = sr.ReadLine();
                            //Decrypt
                            string value = line;
                            value = Formatter.TransformToDisplay(value, "VALIDATION_KEY_PLACEHOLDER");
                            if (value.CompareTo(chk.crc.ToString()) != 0)
                            {
                                MessageBoxEx.Show("Invalid copy of ValdaRix DicomViewer. Please contact ValdaRix Systems Technical Support.");
                                System.Windows.Forms.Application.Exit();
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // A missing or unreadable DCSValid, or any other exception during the
                        // check, gets the same message and exit request as a mismatch.
                        MessageBoxEx.Show("Invalid copy of ValdaRix DicomViewer. Please contact ValdaRix Systems Technical Support.");
                        System.Windows.Forms.Application.Exit();
                    }
                }
                else
                {
                    // Each pass reopens the file. A wrong password followed by Retry jumps back
                    // through continue, skipping the line that ends the loop, so the form is shown
                    // again.
                    bool bPWFinished = false;
                    while (bPWFinished == false)
                    {
                        using (FileStream sr = File.OpenRead(_startingDirectory + openFileDialog1.FileName))
                        {
                            if (DicomGlobal.IsEncrypted(_startingDirectory + openFileDialog1.FileName))
                            {
                                PassWordForm PW = new PassWordForm();

                                PW.ShowDialog();
                                _password = PW.Password;

                                try
                                {
                                    // Here Decrypt only tests the password; its result is
                                    // discarded, and the actual reading is done later by
                                    // ReadEncrypted with the same _password.
                                    DicomGlobal.Decrypt(sr, Password);
                                    bPWFinished = true;
                                }
                                catch (DicomException)
                                {
                                    DialogResult dr = MessageBoxEx.Show("You have entered an Invalid Password.", "Security Error",
                                                        MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                                    if (dr == DialogResult.Retry)
                                    {
                                        continue;
                                    }
                                    else if (dr == DialogResult.Cancel)
                                    {
                                        MessageBoxEx.Show("The application will now exit.", "Security Error",
                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        Application.Exit();
                                    }
                                }
                            }
                            // Reached after an unencrypted file, a correct password, or Cancel.
                            // Because this branch runs only when bValidate is false, every one of
                            // those cases ends the loop after the current pass.
                            if (bValidate == false)
                            {
                                bPWFinished = true;
                            }
                        }
                    }
                }

                datasets = new DicomDataSetCollection();
                try
                {

                    // The top-level children are patient records; their children are studies, then
                    // series, then instance records. The methods below rely on exactly this
                    // nesting.
                    dicomdir = datasets.ReadEncrypted(_startingDirectory + openFileDialog1.FileName, _password);

                    // An empty DICOMDIR leaves DicomDirRoot empty and adds no exams.
                    if (dicomdir.Count > 0)
                    {
                        _DicomPath = _startingDirectory;
                        foreach (DicomDataSet PtntLvl in dicomdir.Children)
                        {
                            foreach (DicomDataSet dds in PtntLvl.Children)
                            {
                                _totalStudies++;
                                DicomDirExamInfo newExam = new DicomDirExamInfo();
                                newExam.PatientName = PtntLvl.Name;
                                newExam.PatientID = PtntLvl.PatientID;
                                newExam.Accession = dds.AccessionNumber;
                                newExam.Description = dds.StudyDescription;
                                newExam.StudyInstanceUID = dds.StudyUID;

                                // Missing date, time or study ID are replaced by the display
                                // strings "No Date", "No Time" and "Missing ID", so these fields
                                // are never left unset.
                                if (dds[Keyword.StudyDate].Exists)
                                {
                                    newExam.Date = MasterDicomDictionary.GetAttrAsString(dds[Keyword.StudyDate]);
                                }
                                else
                                {
                                    newExam.Date = "No Date";
                                }
                                if (dds[Keyword.StudyTime].Exists)
                                {
                                    newExam.Time = MasterDicomDictionary.GetAttrAsString(dds[Keyword.StudyTime]);
                                }
                                else
                                {
                                    newExam.Time = "No Time";
                                }
                                // IsNull is checked as well because Value.ToString() is called on
                                // the value.
                                if (dds[Keyword.StudyID].Exists && !dds[Keyword.StudyID].IsNull)
                                {
                                    newExam.StudyID = dds[Keyword.StudyID].Value.ToString();
                                }
                                else
                                {
                                    newExam.StudyID = "Missing ID";
                                }

                                //Build a list of Unique Modalities throughout the studY
                                List<string> lstMod = new List<string>();
                                foreach (DicomDataSet dst in dds.Children)
                                {
                                    try
                                    {
                                        // A series whose Modality lookup throws is skipped by the
                                        // empty catch and adds nothing. Modalities keep the order
                                        // in which they were first seen.
                                        if (lstMod.Contains(dst[Keyword.Modality].ToString()) == false)
                                        {
                                            lstMod.Add(dst[Keyword.Modality].ToString());
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                                // Convert this to a list of modalities seperated by "/"
                                string sModList = "";
                                foreach (string s in lstMod)
                                {
                                    sModList += s;
                                    sModList += "/";
                                }
                                // Drops the trailing slash: CT then PR gives "CT/PR/", stored as
                                // "CT/PR". With no modalities the empty string is kept, because
                                // Remove(-1) would throw.
                                newExam.Modalities = sModList.Length > 0 ? sModList.Remove(sModList.Length - 1) : sModList;


                                //Add the Exam to the List
                                ExamList.Add(newExam);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure while reading or walking the file lands here. Exams added before
                    // the failure stay in ExamList, and if ReadEncrypted itself threw, dicomdir
                    // stays unset.
                    DCSLog.LogMessage(DCSLog.LogMessageType.Error, "", string.Format("Exception Reading DICOMDIR Data from: {0},{1},{2}",
                                                                                  _startingDirectory + "\\" + openFileDialog1.FileName, 
                                                                                  e.Message, e.StackTrace));
                }
            }
        }


        /// <summary>
        /// Returns 0 when no study matches. Unlike GetImageListEx, this count includes instances
        /// whose SOP class has the prefix excluded there and applies no path check, so it can
        /// exceed what GetImageListEx returns for the same study.
        /// </summary>
        public int getImagecount(string StudyInstanceUID)
        {
            int iImageCount = 0;


            foreach (DicomDataSet PtntLvl in dicomdir.Children)
            {
                foreach (DicomDataSet dds in PtntLvl.Children)
                {
                    if (dds.StudyUID.CompareTo(StudyInstanceUID) == 0)
                    {
                        foreach (DicomDataSet dss in dds.Children)
                        {
                            foreach (DicomDataSet dis in dss.Children)
                            {
                                if (dis[Keyword.ReferencedSOPClassUIDInFile].Value.ToString()
                                    != DicomUIDs.SOPClasses.GrayscaleSoftcopyPresentationState.ToString())
                                {
                                    iImageCount++;
                                }
                            }
                        }
                        // This break only leaves the loop over one patient's studies; later
                        // patients are still scanned, so the same StudyInstanceUID under another
                        // patient adds to the count.
                        break;
                    }

                }
            }
            return iImageCount;
        }


        /// <summary>
        /// Both paths go through Path.GetFullPath, which resolves ".." segments before the prefix
        /// test. Example: root "E:\\View\\" with refPath "..\\Other\\f" resolves to "E:\\Other\\f"
        /// and is rejected. Any exception, such as invalid path characters, also returns false.
        /// </summary>
        private bool IsWithinStartingDirectory(string refPath)
        {
            try
            {
                // An empty StartingDirectory falls back to the current directory.
                string root = Path.GetFullPath(string.IsNullOrEmpty(StartingDirectory) ? "." : StartingDirectory);
                // The trailing separator keeps "E:\\Data" from accepting "E:\\Data2\\x".
                if (!root.EndsWith("\\") && !root.EndsWith("/"))
                {
                    root += "\\";
                }
                // Joined without a separator; this relies on StartingDirectory ending in a
                // backslash, as the constructor leaves it.
                string target = Path.GetFullPath(StartingDirectory + refPath);
                // Case-insensitive, matching Windows path rules.
                return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true for any SOP Class UID that begins with this fixed prefix. This is a plain
        /// prefix test, so longer UIDs that start with the same characters are excluded too.
        /// </summary>
        public bool ExcludedSRImageOfAnyKind(string SOPClassUID)
        {
            bool bExcluded = false;

            if (SOPClassUID.StartsWith("1.2.840.10008.5.1.4.1.1.88"))
            {
                bExcluded = true;
            }

            return bExcluded;
        }

        /// <summary>
        /// Populates a list of both Images and GSPS objects
        /// </summary>
        /// <param name="StudyInstanceUID"></param>
        /// <param name="ImageCollection"></param>
        /// <param name="GSPSCollection"></param>
        public void GetImageListEx(string StudyInstanceUID, DicomImageCollection ImageCollection, DicomDataSetCollection GSPSCollection)
        {
            // Every image gets this zero-size rectangle as its Area.
            RectangleF r = new RectangleF(0, 0, 0, 0);

            ImageCollection.Clear();
            GSPSCollection.Clear();

            foreach (DicomDataSet PtntLvl in dicomdir.Children)
            {
                foreach (DicomDataSet dds in PtntLvl.Children)
                {
                    if (dds.StudyUID.CompareTo(StudyInstanceUID) == 0)
                    {
                        foreach (DicomDataSet dss in dds.Children)
                        {
                            foreach (DicomDataSet dis in dss.Children)
                            {
                                if (dis[Keyword.ReferencedSOPClassUIDInFile].Value.ToString() == 
                                    DicomUIDs.SOPClasses.GrayscaleSoftcopyPresentationState.ToString())
                                {
                                    DicomDataSet GSPS = new DicomDataSet();
                                    // Validation is switched off before attributes are copied in
                                    // from the directory records.
                                    GSPS.ValidationTypes = ValidationTypes.None;
                                    GSPS.StudyUID = dds.StudyUID;
                                    GSPS.SeriesUID = dss.SeriesUID;
                                    // Series-level fields come from the series record and
                                    // InstanceNumber from the instance record, since each level of
                                    // the DICOMDIR holds only its own attributes.
                                    if (dss[Keyword.SeriesDescription].ExistsWithValue)
                                        GSPS.Add(Keyword.SeriesDescription, dss.SeriesDescription);

                                    if (dss[Keyword.SeriesNumber].ExistsWithValue)
                                        GSPS.Add(Keyword.SeriesNumber, dss[Keyword.SeriesNumber].Value);

                                    if (dss[Keyword.SeriesDate].ExistsWithValue)
                                    {
                                        // A date the dataset refuses is dropped instead of
                                        // stopping the whole listing; the same holds for the time
                                        // below.
                                        try
                                        {
                                            GSPS.Add(Keyword.SeriesDate, dss[Keyword.SeriesDate].Value);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        
                                    }

                                    if (dss[Keyword.SeriesTime].ExistsWithValue)
                                    {
                                        try
                                        {
                                            GSPS.Add(Keyword.SeriesTime, dss[Keyword.SeriesTime].Value);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        
                                    }

                                    if (dis[Keyword.InstanceNumber].ExistsWithValue)
                                        GSPS.Add(Keyword.InstanceNumber, dis[Keyword.InstanceNumber].Value);

                                    // Handle the ReferencedFileID
                                    string[] filePathArray = (string[])dis[Keyword.ReferencedFileID].Value;
                                    string refPath = "";

                                    // An empty array leaves refPath empty; the check below then
                                    // resolves to the root itself and passes, and the stored path
                                    // is just StartingDirectory.
                                    if (filePathArray.Length >= 1)
                                    {
                                        // Make the path
                                        foreach (string s in filePathArray)
                                        {
                                            refPath += s;
                                            refPath += "\\";
                                        }
                                        // The loop always leaves a trailing backslash, and this
                                        // removes it.
                                        if (refPath[refPath.Length - 1] == '\\')
                                        {
                                            refPath = refPath.Remove(refPath.Length - 1);
                                        }
                                    }

                                    // continue moves on to the next instance record, so a file
                                    // outside the root is silently left out of the results.
                                    if (!IsWithinStartingDirectory(refPath))
                                    {
                                        continue;
                                    }

                                    GSPS.Tag = StartingDirectory + refPath;

                                    // Add the GSPS data to the list
                                    GSPSCollection.Add(GSPS);
                                }
                                else if (!ExcludedSRImageOfAnyKind(dis[Keyword.ReferencedSOPClassUIDInFile].Value.ToString()))               
                                {
                                    DCSDicomImage i = new DCSDicomImage();
                                    i.Area = r;
                                    i.DataSet.ValidationTypes = ValidationTypes.None;
                                    i.StudyUID = dds.StudyUID;
                                    i.SeriesUID = dss.SeriesUID;

                                    if (dss[Keyword.SeriesDescription].ExistsWithValue)
                                        i.DataSet.Add(Keyword.SeriesDescription, dss.SeriesDescription);
                               
                                    if (dss[Keyword.SeriesNumber].ExistsWithValue)
                                        i.DataSet.Add(Keyword.SeriesNumber, dss[Keyword.SeriesNumber].Value);

                                    if (dss[Keyword.SeriesDate].ExistsWithValue)
                                    {
                                        try
                                        {
                                            i.DataSet.Add(Keyword.SeriesDate, dss[Keyword.SeriesDate].Value);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        
                                    }


                                    if (dss[Keyword.SeriesTime].ExistsWithValue)
                                    {
                                        try
                                        {
                                            i.DataSet.Add(Keyword.SeriesTime, dss[Keyword.SeriesTime].Value);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        
                                    }


                                    if (dis[Keyword.InstanceNumber].ExistsWithValue)
                                        i.DataSet.Add(Keyword.InstanceNumber, dis[Keyword.InstanceNumber].Value);

                                    // Position and orientation are copied only for images, not for
                                    // presentation states.
                                    if (dis[Keyword.ImagePositionPatient].ExistsWithValue)
                                        i.DataSet.Add(Keyword.ImagePositionPatient, dis[Keyword.ImagePositionPatient].Value);

                                    if (dis[Keyword.ImageOrientationPatient].ExistsWithValue)
                                        i.DataSet.Add(Keyword.ImageOrientationPatient, dis[Keyword.ImageOrientationPatient].Value);

                                    // Handle the ReferencedFileID
                                    string[] filePathArray = (string[])dis[Keyword.ReferencedFileID].Value;
                                    string refPath = "";

                                    if (filePathArray.Length >= 1)
                                    {
                                        // Make the path
                                        foreach (string s in filePathArray)
                                        {
                                            refPath += s;
                                            refPath += "\\";
                                        }
                                        if (refPath[refPath.Length - 1] == '\\')
                                        {
                                            refPath = refPath.Remove(refPath.Length - 1);
                                        }
                                    }

                                    if (!IsWithinStartingDirectory(refPath))
                                    {
                                        continue;
                                    }

                                    i.InstancePath = StartingDirectory + refPath;

                                    // Add the image data to the list
                                    ImageCollection.Add(i);
                                }
                            }
                        }
                        // As in getImagecount, this only ends the scan of the current patient's
                        // studies.
                        break;
                    }

                }
            }
        }


        /// <summary>
        /// Same walk as GetImageListEx, but with no split and no exclusion: every instance record
        /// under the matching study, presentation states included, becomes an image entry, except
        /// those whose path falls outside the starting directory.
        /// </summary>
        public void GetImageList(string StudyInstanceUID, DicomImageCollection ImageCollection)
        {

            RectangleF r = new RectangleF(0, 0, 0, 0);

            ImageCollection.Clear();

            foreach (DicomDataSet PtntLvl in dicomdir.Children)
            {
                foreach (DicomDataSet dds in PtntLvl.Children)
                {
                    if (dds.StudyUID.CompareTo(StudyInstanceUID) == 0)
                    {
                        foreach (DicomDataSet dss in dds.Children)
                        {
                            foreach (DicomDataSet dis in dss.Children)
                            {
                                DCSDicomImage i = new DCSDicomImage();
                                i.Area = r;
                                i.DataSet.ValidationTypes = ValidationTypes.None;
                                i.StudyUID = dds.StudyUID;
                                i.SeriesUID = dss.SeriesUID;

                                if (dss[Keyword.SeriesDescription].ExistsWithValue)
                                    i.DataSet.Add(Keyword.SeriesDescription, dss.SeriesDescription);


                                if (dss[Keyword.SeriesNumber].ExistsWithValue)
                                    i.DataSet.Add(Keyword.SeriesNumber, dss[Keyword.SeriesNumber].Value);

                                if (dss[Keyword.SeriesDate].ExistsWithValue)
                                {
                                    try
                                    {
                                        i.DataSet.Add(Keyword.SeriesDate, dss[Keyword.SeriesDate].Value);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    
                                }

                                if (dss[Keyword.SeriesTime].ExistsWithValue)
                                {
                                    try
                                    {
                                        i.DataSet.Add(Keyword.SeriesTime, dss[Keyword.SeriesTime].Value);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    
                                }
                                

                                if (dis[Keyword.InstanceNumber].ExistsWithValue)
                                    i.DataSet.Add(Keyword.InstanceNumber, dis[Keyword.InstanceNumber].Value);

                                if (dis[Keyword.ImagePositionPatient].ExistsWithValue)
                                    i.DataSet.Add(Keyword.ImagePositionPatient, dis[Keyword.ImagePositionPatient].Value);

                                if (dis[Keyword.ImageOrientationPatient].ExistsWithValue)
                                    i.DataSet.Add(Keyword.ImageOrientationPatient, dis[Keyword.ImageOrientationPatient].Value);


                                // Handle the ReferencedFileID
                                string[] filePathArray = (string[])dis[Keyword.ReferencedFileID].Value;
                                string refPath = "";

                                if (filePathArray.Length >= 1)
                                {
                                    // Make the path
                                    foreach (string s in filePathArray)
                                    {
                                        refPath += s;
                                        refPath += "\\";
                                    }
                                    if (refPath[refPath.Length - 1] == '\\')
                                    {
                                        refPath = refPath.Remove(refPath.Length - 1);
                                    }
                                }

                                if (!IsWithinStartingDirectory(refPath))
                                {
                                    continue;
                                }

                                i.InstancePath = StartingDirectory + refPath;

                                // Add the image data to the list
                                ImageCollection.Add(i);
                            }
                        }
                        break;
                    }

                }
            }
        }
        #endregion
    }
}
