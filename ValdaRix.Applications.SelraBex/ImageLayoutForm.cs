using System;
using System.Windows.Forms;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// Asks for a rows by columns grid, for the images of a series or for the series on screen.
    /// Rows and Cols go in with the current grid and come out with the chosen one on OK.
    /// </summary>
    public class ImageLayoutForm : Form
    {
        private readonly Label _rowsLabel = new Label();
        private readonly Label _colsLabel = new Label();
        private readonly NumericUpDown _rows = DialogParts.Number(1, 8, 0);
        private readonly NumericUpDown _cols = DialogParts.Number(1, 8, 0);

        public ImageLayoutForm()
        {
            DialogParts.Setup(this, "Layout", 260);
            DialogParts.AddRow(this, _rowsLabel, "Rows", _rows);
            DialogParts.AddRow(this, _colsLabel, "Columns", _cols);
            DialogParts.AddButtons(this, null);
        }

        public int Rows
        {
            get { return (int)_rows.Value; }
            set { _rows.Value = Math.Max(_rows.Minimum, Math.Min(_rows.Maximum, value)); }
        }

        public int Cols
        {
            get { return (int)_cols.Value; }
            set { _cols.Value = Math.Max(_cols.Minimum, Math.Min(_cols.Maximum, value)); }
        }

        public string TitleText
        {
            set { Text = value; }
        }

        /// <summary>What is laid out, e.g. "Image": the fields read "Image rows" and "Image columns".</summary>
        public string MsgString
        {
            set
            {
                _rowsLabel.Text = value + " rows";
                _colsLabel.Text = value + " columns";
            }
        }
    }
}
