namespace ValdaRix.Applications.SelraBex
{
  using System;

  /// <summary>
  /// passowrd form
  /// </summary>
  partial class PassWordForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PassWordForm));
        this.labelX1 = new DevComponents.DotNetBar.LabelX();
        this.PasswordtextBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.ButtonOK = new DevComponents.DotNetBar.ButtonX();
        this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
        this.SuspendLayout();
        // 
        // labelX1
        // 
        // 
        // 
        // 
        this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelX1.Location = new System.Drawing.Point(16, 15);
        this.labelX1.Name = "labelX1";
        this.labelX1.Size = new System.Drawing.Size(237, 48);
        this.labelX1.TabIndex = 0;
        this.labelX1.Text = "Viewing the images on this media requires an access code.  Please enter the acces" +
    "s code and press <OK>.";
        this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
        this.labelX1.WordWrap = true;
        // 
        // PasswordtextBoxX1
        // 
        this.PasswordtextBoxX1.Border.Class = "TextBoxBorder";
        this.PasswordtextBoxX1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.PasswordtextBoxX1.Location = new System.Drawing.Point(16, 71);
        this.PasswordtextBoxX1.Name = "PasswordtextBoxX1";
        this.PasswordtextBoxX1.PasswordChar = '*';
        this.PasswordtextBoxX1.Size = new System.Drawing.Size(226, 20);
        this.PasswordtextBoxX1.TabIndex = 1;
        this.PasswordtextBoxX1.UseSystemPasswordChar = true;
        this.PasswordtextBoxX1.WordWrap = false;
        // 
        // ButtonOK
        // 
        this.ButtonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.ButtonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
        this.ButtonOK.Location = new System.Drawing.Point(41, 107);
        this.ButtonOK.Name = "ButtonOK";
        this.ButtonOK.Size = new System.Drawing.Size(75, 23);
        this.ButtonOK.TabIndex = 2;
        this.ButtonOK.Text = "Ok";
        this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
        // 
        // ButtonCancel
        // 
        this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
        this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.ButtonCancel.Location = new System.Drawing.Point(151, 107);
        this.ButtonCancel.Name = "ButtonCancel";
        this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
        this.ButtonCancel.TabIndex = 3;
        this.ButtonCancel.Text = "Cancel";
        this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
        // 
        // PassWordForm
        // 
        this.AcceptButton = this.ButtonOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.ButtonCancel;
        this.ClientSize = new System.Drawing.Size(271, 145);
        this.Controls.Add(this.ButtonCancel);
        this.Controls.Add(this.ButtonOK);
        this.Controls.Add(this.PasswordtextBoxX1);
        this.Controls.Add(this.labelX1);
        this.DoubleBuffered = true;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.Name = "PassWordForm";
        this.Text = "Access Code";
        this.Shown += new System.EventHandler(this.PassWordForm_Shown);
        this.ResumeLayout(false);

    }

    #endregion

    private DevComponents.DotNetBar.LabelX labelX1;
    private DevComponents.DotNetBar.Controls.TextBoxX PasswordtextBoxX1;
    private DevComponents.DotNetBar.ButtonX ButtonOK;
    private DevComponents.DotNetBar.ButtonX ButtonCancel;
  }
}
