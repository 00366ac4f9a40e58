using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DicomObjects;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// Writes the loaded study's images, and optionally its presentation states, as DICOM files
    /// (IM00001.dcm ..., PR00001.dcm ...) into a chosen folder.
    /// </summary>
    public class DicomExport : Form
    {
        private readonly DicomImageCollection _images;
        private readonly DicomDataSetCollection _gsps;
        private readonly TextBox _folder = new TextBox();
        private readonly CheckBox _withGsps = new CheckBox { Text = "With presentation states", Checked = true };

        public DicomExport(DicomImageCollection images, DicomDataSetCollection gsps)
        {
            _images = images;
            _gsps = gsps;
            DialogParts.Setup(this, "Export DICOM files", 420);
            _folder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DialogParts.AddRow(this, new Label(), "Folder", _folder);
            Button browse = DialogParts.AddRow(this, new Label(), "", new Button { Text = "Browse..." });
            browse.Width = 90;
            browse.Click += delegate
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog { SelectedPath = _folder.Text })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        _folder.Text = dlg.SelectedPath;
                }
            };
            DialogParts.AddRow(this, new Label(), "", _withGsps);
            DialogParts.AddButtons(this, Export);
        }

        private bool Export()
        {
            try
            {
                Directory.CreateDirectory(_folder.Text);
                int skipped;
                int written = 0;
                foreach (KeyValuePair<string, DicomDataSet> file in Files(_images, _withGsps.Checked ? _gsps : null, out skipped))
                {
                    file.Value.Write(Path.Combine(_folder.Text, file.Key + ".dcm"));
                    written++;
                }
                MessageBox.Show(this, string.Format("{0} files written to {1}.{2}", written, _folder.Text,
                    skipped > 0 ? string.Format(" {0} images not read from the disc were left out.", skipped) : ""), Text);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Export failed: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The data sets to hand on, named IMnnnnn / PRnnnnn in viewer order: every image read from
        /// the disc (skipped counts those not read yet) and every presentation state that was read.
        /// </summary>
        internal static List<KeyValuePair<string, DicomDataSet>> Files(DicomImageCollection images, DicomDataSetCollection gsps, out int skipped)
        {
            List<KeyValuePair<string, DicomDataSet>> files = new List<KeyValuePair<string, DicomDataSet>>();
            skipped = 0;
            foreach (DicomImage image in images)
            {
                // Until its file is read, an image holds only a few DICOMDIR attributes and no SOP
                // Instance UID.
                if (!image.DataSet[0x00080018].ExistsWithValue)
                    skipped++;
                else
                    files.Add(new KeyValuePair<string, DicomDataSet>(string.Format("IM{0:D5}", files.Count + 1), image.DataSet));
            }
            int n = 0;
            if (gsps != null)
            {
                foreach (DicomDataSet ps in gsps)
                {
                    if (ps[0x00080018].ExistsWithValue)
                        files.Add(new KeyValuePair<string, DicomDataSet>(string.Format("PR{0:D5}", ++n), ps));
                }
            }
            return files;
        }
    }
}
