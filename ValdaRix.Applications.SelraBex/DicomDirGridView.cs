using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>
    /// The study picker: one row per study of the disc's DICOMDIR. OK (or a double click on a row)
    /// closes with DialogResult.OK and the row's SelectedStudyUID; Cancel closes with Cancel.
    /// </summary>
    public class DicomDirGridView : Form
    {
        private readonly DataGridView _grid = new DataGridView();
        private string _selectedStudyUID = string.Empty;

        public DicomDirGridView(List<DicomDirExamInfo> exams)
        {
            Text = "Select a study";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(760, 320);

            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.MultiSelect = false;
            _grid.RowHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string column in new[] { "Patient", "Patient ID", "Date", "Time", "Description", "Accession", "Study ID", "Modalities" })
                _grid.Columns.Add(column.Replace(" ", ""), column);
            foreach (DicomDirExamInfo exam in exams)
            {
                int row = _grid.Rows.Add(Formatter.PersonNameForDisplay(exam.PatientName, false), exam.PatientID, exam.Date,
                    exam.Time, exam.Description, exam.Accession, exam.StudyID, exam.Modalities);
                _grid.Rows[row].Tag = exam.StudyInstanceUID;
            }
            _grid.CellDoubleClick += delegate(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex >= 0)
                    Choose();
            };
            _grid.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    Choose();
                }
            };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Choose(); };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The folder that holds the DICOMDIR; shown in the title.</summary>
        public string RootDir
        {
            set { Text = string.Format("Select a study - {0}", value); }
        }

        /// <summary>Study Instance UID of the chosen row; empty until OK.</summary>
        public string SelectedStudyUID
        {
            get { return _selectedStudyUID; }
        }

        private void Choose()
        {
            if (_grid.CurrentRow == null)
                return;
            _selectedStudyUID = (string)_grid.CurrentRow.Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
