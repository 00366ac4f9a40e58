/*
 * Shows a one-field dialog seeded with the caller's magnifier zoom factor; the edited value is
 * read back through ZoomFactor.
 */
using System;
using System.Windows.Forms;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>Asks for the magnifier's zoom factor.</summary>
    public class ZoomFactorForm : Form
    {
        private readonly NumericUpDown _factor = DialogParts.Number(1, 10, 1);

        public ZoomFactorForm(float zoomFactor)
        {
            DialogParts.Setup(this, "Magnifier zoom factor", 260);
            DialogParts.AddRow(this, new Label(), "Zoom factor", _factor);
            DialogParts.AddButtons(this, null);
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the incoming
            // factor is clamped first; a factor above Maximum is shown as Maximum.
            _factor.Value = Math.Max(_factor.Minimum, Math.Min(_factor.Maximum, (decimal)zoomFactor));
        }

        public float ZoomFactor
        {
            get { return (float)_factor.Value; }
        }
    }
}
