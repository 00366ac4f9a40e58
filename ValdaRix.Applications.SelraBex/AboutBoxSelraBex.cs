using System;
using System.Drawing;
using System.Windows.Forms;
using DicomObjects;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>Product name and version, the DICOM library version and the disc's disclaimer.</summary>
    public class AboutBoxSelraBex : Form
    {
        public AboutBoxSelraBex()
        {
            Text = "About SelraBex";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 300);
            Label title = new Label
            {
                Text = string.Format("ValdaRix DICOM Viewer (SelraBex) {0}\r\nDICOM library {1}", Application.ProductVersion, DicomGlobal.FileVersion),
                Font = new Font(Font, FontStyle.Bold),
                Dock = DockStyle.Top,
                Height = 44
            };
            // The resource text is turned into CRLF line breaks, because a multiline TextBox only
            // breaks lines on those.
            TextBox disclaimer = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Text = Properties.Resources.Disclaimer.Replace("\n", "\r\n")
            };
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // The Fill box is added first so docking gives the top label and the bottom button
            // their space before it fills what is left.
            Controls.Add(disclaimer);
            Controls.Add(title);
            Controls.Add(ok);
            // The OK button answers both Enter and Escape.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
