/*
 * Offers a fixed list of culture names, preselects the current UI culture and copies the chosen
 * name into CurrentCulture when the button callback runs.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace ValdaRix.Applications.SelraBex
{
    /// <summary>Picks the user interface culture. CurrentCulture is the chosen name after OK, else null.</summary>
    public class frmLanguageSelection : Form
    {
        private readonly ComboBox _cultures = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private string _currentCulture;

        public frmLanguageSelection()
        {
            DialogParts.Setup(this, "Language", 320);
            foreach (string name in new[] { "en-US", "en-GB", "de-DE", "fr-FR", "es-ES", "it-IT", "nl-NL" })
                _cultures.Items.Add(new CultureInfo(name).Name);
            // If the current UI culture is not in the list, no item matches and SelectedIndex
            // stays -1, so the first entry is chosen.
            _cultures.SelectedItem = CultureInfo.CurrentUICulture.Name;
            if (_cultures.SelectedIndex < 0)
                _cultures.SelectedIndex = 0;
            DialogParts.AddRow(this, new Label(), "Language", _cultures);
            DialogParts.AddButtons(this, delegate
            {
                _currentCulture = (string)_cultures.SelectedItem;
                return true;
            });
        }

        /// <summary>
        /// Stays null until the callback has run.
        /// </summary>
        public string CurrentCulture
        {
            get { return _currentCulture; }
        }
    }
}
