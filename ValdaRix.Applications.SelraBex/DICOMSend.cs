using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DicomObjects;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// Sends the loaded study's images and presentation states to a DICOM node: asks for the
    /// node's AE title, host and port (and the AE title to call from), then stores every data set
    /// over one association.
    /// </summary>
    public class DICOMSend : Form
    {
        private readonly DicomImageCollection _images;
        private readonly DicomDataSetCollection _gsps;
        private readonly TextBox _calledAE = new TextBox { Text = "STORESCP" };
        private readonly TextBox _host = new TextBox { Text = "127.0.0.1" };
        private readonly NumericUpDown _port = DialogParts.Number(1, 65535, 0);
        private readonly TextBox _callingAE = new TextBox { Text = "SELRABEX" };

        public DICOMSend(DicomImageCollection images, DicomDataSetCollection gsps)
        {
            _images = images;
            _gsps = gsps;
            DialogParts.Setup(this, "DICOM send", 360);
            _port.Value = 104;
            DialogParts.AddRow(this, new Label(), "Called AE title", _calledAE);
            DialogParts.AddRow(this, new Label(), "Host", _host);
            DialogParts.AddRow(this, new Label(), "Port", _port);
            DialogParts.AddRow(this, new Label(), "Calling AE title", _callingAE);
            DialogParts.AddButtons(this, Send);
        }

        private bool Send()
        {
            int skipped;
            DicomDataSetCollection outgoing = new DicomDataSetCollection();
            foreach (KeyValuePair<string, DicomDataSet> file in DicomExport.Files(_images, _gsps, out skipped))
                outgoing.Add(file.Value);
            if (outgoing.Count == 0)
            {
                MessageBox.Show(this, "No images have been read from the disc yet.", Text);
                return false;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                outgoing.Send(_host.Text.Trim(), (int)_port.Value, _callingAE.Text.Trim(), _calledAE.Text.Trim());
                MessageBox.Show(this, string.Format("{0} objects sent to {1} at {2}:{3}.", outgoing.Count,
                    _calledAE.Text.Trim(), _host.Text.Trim(), _port.Value), Text);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Send failed: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
