/*
 * Windows Forms dialog that acts as the view for a presenter of type __00__. The constructor
 * creates the presenter with this form and the license service before it builds the controls. The
 * form forwards load, link-click and register events to presenter calls, and the presenter answers
 * through ShowProcessName, ShowError, ShowInfo and Close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

internal class LicenseForm : Form, ILicenseView
{
    private readonly __00__ presenter;
    private IContainer components;
    private LinkLabel _license;
    private Button cancelButton;
    private Button registerButton;
    private OpenFileDialog openFileDialog;

    public LicenseForm(ILicenseService licenseService)
    {
        presenter = new __00__(this, licenseService);

        InitializeComponent();
        // The stream from __00__0.___ is disposed once the Icon constructor has read it.
        using (Stream icon = __00__0.___("favicon.ico"))
        {
            Icon = new Icon(icon);
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        presenter.__00();
    }

    private void _license_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        presenter.__("http://www.limilabs.com/docs/barcode-license-error#trialExpired");
    }

    private void registerButton_Click(object sender, EventArgs e)
    {
        openFileDialog.Filter = "Files(*.lic)|*.lic";
        // Only a confirmed file choice reaches the presenter; cancelling the dialog does nothing.
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            presenter.___(openFileDialog.FileName);
        }
    }

    public void ShowProcessName(string processName)
    {
        Text += " (" + processName;
    }

    public void ShowError(string message)
    {
        MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    public void ShowInfo(string message)
    {
        MessageBox.Show(this, message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        _license = new LinkLabel();
        cancelButton = new Button();
        registerButton = new Button();
        openFileDialog = new OpenFileDialog();
        SuspendLayout();
        _license.AutoSize = true;
        _license.LinkArea = new LinkArea(40, 24);
        _license.Location = new Point(12, 27);
        _license.Name = "_license";
        _license.Size = new Size(340, 17);
        _license.TabIndex = 2;
        _license.TabStop = true;
        _license.Text = "Trial license expired. Please buy license at www.limilabs.com";
        _license.UseCompatibleTextRendering = true;
        _license.LinkClicked += new LinkLabelLinkClickedEventHandler(_license_LinkClicked);
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(234, 67);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new Size(140, 23);
        cancelButton.TabIndex = 0;
        cancelButton.Text = "Close";
        cancelButton.UseVisualStyleBackColor = true;
        registerButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        registerButton.Location = new Point(88, 67);
        registerButton.Name = "registerButton";
        registerButton.Size = new Size(140, 23);
        registerButton.TabIndex = 1;
        registerButton.Text = "Register...";
        registerButton.UseVisualStyleBackColor = true;
        registerButton.Click += new EventHandler(registerButton_Click);
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(383, 102);
        Controls.Add(registerButton);
        Controls.Add(cancelButton);
        Controls.Add(_license);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        Name = "DialogForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "License";
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Explicit implementation so the interface's Close maps onto Form.Close.
    /// </summary>
    void ILicenseView.Close()
    {
        Close();
    }
}
