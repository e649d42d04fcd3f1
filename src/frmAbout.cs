/*
 * Shows a fixed information dialog with header, license and warranty labels, plus a read-only
 * license text loaded from the form's resources. The main form opens it modally, and Close
 * dismisses it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PocketWoot
{
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.Label lblLicense;
		private System.Windows.Forms.Label lblWarranty;
		private System.Windows.Forms.TextBox txtLicense;
		private System.Windows.Forms.Button btnClose;

		private System.ComponentModel.IContainer components = null;

		public frmAbout()
		{
			InitializeComponent();
		}
		void BtnCloseClick(object sender, System.EventArgs e)
		{
			Close();
		}
		#region Designer-generated methods
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			this.lblHeader = new System.Windows.Forms.Label();
			this.lblLicense = new System.Windows.Forms.Label();
			this.lblWarranty = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.txtLicense = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblHeader
			// 
			this.lblHeader.Location = new System.Drawing.Point(12, 4);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(214, 32);
			this.lblHeader.TabIndex = 0;
			this.lblHeader.Text = "PocketWoot 0.1\r\nCopyright 2007 Sam Placeholder";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblLicense
			// 
			this.lblLicense.Location = new System.Drawing.Point(13, 41);
			this.lblLicense.Name = "lblLicense";
			this.lblLicense.Size = new System.Drawing.Size(213, 45);
			this.lblLicense.TabIndex = 1;
			this.lblLicense.Text = "This software is distributed under the terms of the GNU General Public License, " +
				"version 2.";
			this.lblLicense.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblWarranty
			// 
			this.lblWarranty.Location = new System.Drawing.Point(12, 92);
			this.lblWarranty.Name = "lblWarranty";
			this.lblWarranty.Size = new System.Drawing.Size(214, 83);
			this.lblWarranty.TabIndex = 2;
			this.lblWarranty.Text = "PocketWoot comes with ABSOLUTELY NO WARRANTY; without even the implied warranties" +
				" of merchantability or fitness for a particular purpose.";
			this.lblWarranty.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(151, 260);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
			// 
			// txtLicense
			// 
			this.txtLicense.Location = new System.Drawing.Point(12, 178);
			this.txtLicense.Multiline = true;
			this.txtLicense.Name = "txtLicense";
			this.txtLicense.ReadOnly = true;
			this.txtLicense.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLicense.Size = new System.Drawing.Size(214, 76);
			this.txtLicense.TabIndex = 4;
			this.txtLicense.Text = resources.GetString("txtLicense.Text");
			// 
			// frmAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(238, 295);
			this.ControlBox = false;
			this.Controls.Add(this.txtLicense);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblWarranty);
			this.Controls.Add(this.lblLicense);
			this.Controls.Add(this.lblHeader);
			this.Name = "frmAbout";
			this.Text = "PocketWoot";
			this.Load += new System.EventHandler(this.FrmAboutLoad);
			this.ResumeLayout(false);
		}
		#endregion
		
		void FrmAboutLoad(object sender, System.EventArgs e)
		{	}
	}
}
