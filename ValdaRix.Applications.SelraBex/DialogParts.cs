using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// Layout shared by the viewer's small dialogs: fixed dialog frame, labelled fields one per
    /// row, and OK/Cancel buttons that close the dialog with their DialogResult.
    /// </summary>
    internal static class DialogParts
    {
        internal const int RowHeight = 30;

        internal static void Setup(Form form, string title, int width)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.ClientSize = new Size(width, 60);
        }

        /// <summary>Adds "caption [control]" as the next row and returns the control.</summary>
        internal static T AddRow<T>(Form form, Label caption, string text, T control) where T : Control
        {
            int top = 12 + RowHeight * (form.Controls.Count / 2);
            caption.Text = text;
            caption.SetBounds(12, top + 3, 120, 20);
            control.SetBounds(136, top, form.ClientSize.Width - 148, 22);
            form.Controls.Add(caption);
            form.Controls.Add(control);
            return control;
        }

        /// <summary>Adds OK and Cancel below the rows; OK runs accept first when given, and a
        /// false result keeps the dialog open.</summary>
        internal static void AddButtons(Form form, Func<bool> accept)
        {
            int top = 12 + RowHeight * (form.Controls.Count / 2) + 8;
            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(form.ClientSize.Width - 176, top, 80, 26);
            cancel.SetBounds(form.ClientSize.Width - 88, top, 76, 26);
            ok.Click += delegate
            {
                if (accept == null || accept())
                {
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
            };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.ClientSize = new Size(form.ClientSize.Width, top + 38);
        }

        internal static NumericUpDown Number(decimal min, decimal max, int decimals)
        {
            return new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals, Increment = decimals > 0 ? 0.5m : 1m };
        }
    }
}
