namespace ValdaRix.Applications.SelraBex
{
  using System;

  /// <summary>
  /// passowrd form
  /// </summary>
  public partial class PassWordForm : DevComponents.DotNetBar.Office2007Form
  {
    /// <summary>password as entered</summary>
    private string _password = string.Empty;

     /// <summary>
    /// Gets password
    /// </summary>  
    /// <value>The Password property gets the password.</value>
    public string Password
    {
      get { return _password; }
    }

    /// <summary>
    /// constructor
    /// </summary>
    public PassWordForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// ok button pressed
    /// </summary>
    /// <param name="sender">calling form</param>
    /// <param name="e">event args</param>
    private void ButtonOK_Click(object sender, EventArgs e)
    {
      _password = this.PasswordtextBoxX1.Text;
      // ButtonOK sets no DialogResult, so ShowDialog reports Cancel even after OK. Callers must
      // check Password, which is empty after Cancel or after closing the window.
      this.Close();
    }

    /// <summary>
    /// cancel button pressed
    /// </summary>
    /// <param name="sender">calling form</param>
    /// <param name="e">event args</param>
    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      this._password = string.Empty;     
      this.Close();
    }

    /// <summary>
    /// preset fields after form shown
    /// </summary>
    /// <param name="sender">calling form</param>
    /// <param name="e">event args</param>
    private void PassWordForm_Shown(object sender, EventArgs e)
    {
      // Cleared on every show, so a reused form never hands back a previous entry.
      this._password = string.Empty;
    }
  }
}
