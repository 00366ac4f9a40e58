using System;
using System.Windows.Forms;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>Asks for the cine rate, in frames per second.</summary>
    public class CineRateForm : Form
    {
        private readonly NumericUpDown _rate = DialogParts.Number(1, 60, 0);

        public CineRateForm()
        {
            DialogParts.Setup(this, "Cine rate", 260);
            DialogParts.AddRow(this, new Label(), "Frames per second", _rate);
            DialogParts.AddButtons(this, null);
        }

        public float RateMultiplier
        {
            get { return (float)_rate.Value; }
            set { _rate.Value = Math.Max(_rate.Minimum, Math.Min(_rate.Maximum, (decimal)value)); }
        }
    }
}
