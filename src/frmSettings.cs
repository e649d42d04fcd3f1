/*
 * Edits a Settings object in a modal dialog. putSettings must be called before the dialog is
 * shown; it keeps the caller's object and fills the checkboxes, number boxes and unit lists from
 * it. Save checks both intervals through getInterval, writes them into that same object and closes
 * with OK. Cancel closes without writing anything. On load, three labels show the device's current
 * connection counts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;

namespace PocketWoot
{
	public class frmSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuOK;
		private System.Windows.Forms.MenuItem mnuCancel;
		
		/// <summary>
		/// This is the caller's object, not a copy; only mnuOK_Click writes into it, and
		/// getSettings hands it back.
		/// </summary>
		private Settings _settings;
		
		private System.Windows.Forms.Label lblDebug3;
		private System.Windows.Forms.Label lblDebug2;
		private System.Windows.Forms.Label lblDebug1;
		private System.Windows.Forms.Label lblDebugInfo;
		private System.Windows.Forms.CheckBox chkAutoWootoff;
		private System.Windows.Forms.Label lblIntervalWootoff;
		private System.Windows.Forms.TextBox txtIntervalWootoff;
		private System.Windows.Forms.ComboBox cboIntervalWootoff;
		private System.Windows.Forms.ComboBox cboIntervalNormal;
		private System.Windows.Forms.TextBox txtIntervalNormal;
		private System.Windows.Forms.Label lblIntervalNormal;
		private System.Windows.Forms.CheckBox chkAutoNormal;
		private System.Windows.Forms.CheckBox chkAllowData;

		private System.ComponentModel.IContainer components = null;
		
		public frmSettings()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// Save and Cancel are built after InitializeComponent and assigned as the form's menu.
			mnuMain = new System.Windows.Forms.MainMenu();
			mnuOK = new MenuItem();
			mnuOK.Text = "Save";
			mnuOK.Click += new EventHandler(mnuOK_Click);
			mnuMain.MenuItems.Add(mnuOK);
			mnuCancel = new MenuItem();
			mnuCancel.Text = "Cancel";
			mnuCancel.Click += new EventHandler(mnuCancel_Click);
			mnuMain.MenuItems.Add(mnuCancel);
			Menu = mnuMain;
		}
		/// <summary>
		/// The counts are read once on load and are not updated while the dialog is open; the
		/// network and desktop counts are the two that MainForm adds up before it refreshes.
		/// </summary>
		void FrmSettingsLoad(object sender, System.EventArgs e)
		{
			SystemState pConnections = new SystemState(SystemProperty.ConnectionsCount);
			lblDebug1.Text = "Connections count: " + pConnections.CurrentValue.ToString();
			SystemState pConnectionsNetwork = new SystemState(SystemProperty.ConnectionsNetworkCount);
			lblDebug2.Text = "Network count: " + pConnectionsNetwork.CurrentValue.ToString();
			SystemState pConnectionsDesktop = new SystemState(SystemProperty.ConnectionsDesktopCount);
			lblDebug3.Text = "Desktop count: " + pConnectionsDesktop.CurrentValue.ToString();
		}
		/// <summary>
		/// Stores the controls into the settings object and closes with OK. A checked interval
		/// that is not a whole number above 0 stores nothing and keeps the dialog open.
		/// </summary>
		void mnuOK_Click(object sender, EventArgs e)
		{
			int normalInterval, wootoffInterval;
			bool normalIsMinutes, wootoffIsMinutes;
			// The || stops early, so when the normal interval fails the woot-off one is not
			// parsed; either failure shows the message and leaves the dialog open with the
			// settings untouched.
			if(!getInterval(chkAutoNormal, txtIntervalNormal, cboIntervalNormal, out normalInterval, out normalIsMinutes)
			   || !getInterval(chkAutoWootoff, txtIntervalWootoff, cboIntervalWootoff, out wootoffInterval, out wootoffIsMinutes))
			{
				MessageBox.Show("Each auto-refresh interval must be a whole number above 0.");
				return;
			}
			_settings.allowData = chkAllowData.Checked;
			_settings.autoRefreshInterval = normalInterval;
			_settings.autoRefreshIsMinutes = normalIsMinutes;
			_settings.wootoffRefreshInterval = wootoffInterval;
			_settings.wootoffRefreshIsMinutes = wootoffIsMinutes;
			// Setting DialogResult closes the modal dialog, and ShowDialog returns OK to the
			// caller.
			this.DialogResult = DialogResult.OK;
		}
		void mnuCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		/// <summary>
		/// The reverse of putSettings for one interval: 0 when its box is unchecked, else the
		/// number in its unit (seconds as they are, minutes with the minutes flag, hours as minutes
		/// with the minutes flag). False when the number is not a whole number above 0.
		/// </summary>
		bool getInterval(CheckBox chkAuto, TextBox txtInterval, ComboBox cboInterval, out int interval, out bool isMinutes)
		{
			interval = 0;
			isMinutes = false;
			if(!chkAuto.Checked)
				return true;
			// TryParse rejects empty text, non-digits and values beyond the int range, and the
			// check after it rejects 0 and negatives such as -5.
			if(!int.TryParse(txtInterval.Text, out interval) || interval <= 0)
				return false;
			// Unit indexes follow the list order seconds, minutes, hours, and an index of -1
			// counts as seconds. Hours are stored as minutes, so 2 hours becomes 120 with the
			// minutes flag.
			isMinutes = cboInterval.SelectedIndex > 0;
			if(cboInterval.SelectedIndex == 2)
				interval *= 60;
			return true;
		}
		
		
		/// <summary>
		/// Fills the controls from the given object and keeps a reference to it for mnuOK_Click; an
		/// interval of 0 shows its box unchecked, with a disabled placeholder of 15 seconds.
		/// </summary>
		public void putSettings(Settings newSettings)
		{
			_settings = newSettings;
			
			// The box is only ever set to checked here, so it stays unchecked when allowData is
			// false.
			if(_settings.allowData)
				chkAllowData.Checked = true;
			if(_settings.autoRefreshInterval == 0)
			{
				chkAutoNormal.Checked = false;
				// If the user ticks the box without editing, this placeholder is saved as 15
				// seconds.
				txtIntervalNormal.Text = "15";
				txtIntervalNormal.Enabled = false;
				cboIntervalNormal.SelectedIndex = 0;
				cboIntervalNormal.Enabled = false;
			}
			else
			{
				// Without the minutes flag, the stored number is in seconds and is shown unchanged
				// at unit index 0.
				if(!_settings.autoRefreshIsMinutes)
				{
					chkAutoNormal.Checked = true;
					txtIntervalNormal.Text = Convert.ToString(_settings.autoRefreshInterval);
					txtIntervalNormal.Enabled = true;
					cboIntervalNormal.SelectedIndex = 0;
					cboIntervalNormal.Enabled = true;
				}
				else
				{
					// With the minutes flag, whole hours are divided by 60 and shown with unit
					// index 2; other minutes are shown unchanged with unit index 1. For example,
					// 900 shows as 15 hours and 90 shows as 90 minutes.
					if(_settings.autoRefreshInterval % 60 == 0)
					{
						chkAutoNormal.Checked = true;
						txtIntervalNormal.Text = Convert.ToString(_settings.autoRefreshInterval/60);
						txtIntervalNormal.Enabled = true;
						cboIntervalNormal.SelectedIndex = 2;
						cboIntervalNormal.Enabled = true;
					}
					else
					{
						chkAutoNormal.Checked = true;
						txtIntervalNormal.Text = Convert.ToString(_settings.autoRefreshInterval);
						txtIntervalNormal.Enabled = true;
						cboIntervalNormal.SelectedIndex = 1;
						cboIntervalNormal.Enabled = true;
					}
				}
			}
			
			if(_settings.wootoffRefreshInterval == 0)
			{
				chkAutoWootoff.Checked = false;
				txtIntervalWootoff.Text = "15";
				txtIntervalWootoff.Enabled = false;
				cboIntervalWootoff.SelectedIndex = 0;
				cboIntervalWootoff.Enabled = false;
			}
			else
			{
				if(!_settings.wootoffRefreshIsMinutes)
				{
					chkAutoWootoff.Checked = true;
					txtIntervalWootoff.Text = Convert.ToString(_settings.wootoffRefreshInterval);
					txtIntervalWootoff.Enabled = true;
					cboIntervalWootoff.SelectedIndex = 0;
					cboIntervalWootoff.Enabled = true;
				}
				else
				{
					// The same rule as the normal interval applies: 120 shows as 2 hours and 45
					// shows as 45 minutes.
					if(_settings.wootoffRefreshInterval % 60 == 0)
					{
						chkAutoWootoff.Checked = true;
						txtIntervalWootoff.Text = Convert.ToString(_settings.wootoffRefreshInterval/60);
						txtIntervalWootoff.Enabled = true;
						cboIntervalWootoff.SelectedIndex = 2;
						cboIntervalWootoff.Enabled = true;
					}
					else
					{
						chkAutoWootoff.Checked = true;
						txtIntervalWootoff.Text = Convert.ToString(_settings.wootoffRefreshInterval);
						txtIntervalWootoff.Enabled = true;
						cboIntervalWootoff.SelectedIndex = 1;
						cboIntervalWootoff.Enabled = true;
					}
				}
			}
		}
		/// <summary>
		/// Returns the same object passed to putSettings, including any changes Save wrote into it.
		/// </summary>
		public Settings getSettings()
		{
			return _settings;
		}
		/// <summary>
		/// The number box and unit list are usable only while their auto-refresh box is ticked.
		/// </summary>
		void ChkAutoNormalCheckedChanged(object sender, System.EventArgs e)
		{
			txtIntervalNormal.Enabled = chkAutoNormal.Checked;
			cboIntervalNormal.Enabled = chkAutoNormal.Checked;
		}
		void ChkAutoWootoffCheckedChanged(object sender, System.EventArgs e)
		{
			txtIntervalWootoff.Enabled = chkAutoWootoff.Checked;
			cboIntervalWootoff.Enabled = chkAutoWootoff.Checked;	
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
		
		/// <summary>
		/// The unit lists are filled as seconds, minutes, hours, which is the order the index
		/// checks in getInterval and putSettings depend on.
		/// </summary>
		void InitializeComponent()
		{
			this.chkAllowData = new System.Windows.Forms.CheckBox();
			this.chkAutoNormal = new System.Windows.Forms.CheckBox();
			this.lblIntervalNormal = new System.Windows.Forms.Label();
			this.txtIntervalNormal = new System.Windows.Forms.TextBox();
			this.cboIntervalNormal = new System.Windows.Forms.ComboBox();
			this.cboIntervalWootoff = new System.Windows.Forms.ComboBox();
			this.txtIntervalWootoff = new System.Windows.Forms.TextBox();
			this.lblIntervalWootoff = new System.Windows.Forms.Label();
			this.chkAutoWootoff = new System.Windows.Forms.CheckBox();
			this.lblDebugInfo = new System.Windows.Forms.Label();
			this.lblDebug1 = new System.Windows.Forms.Label();
			this.lblDebug2 = new System.Windows.Forms.Label();
			this.lblDebug3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// chkAllowData
			// 
			this.chkAllowData.Location = new System.Drawing.Point(12, 12);
			this.chkAllowData.Name = "chkAllowData";
			this.chkAllowData.Size = new System.Drawing.Size(164, 24);
			this.chkAllowData.TabIndex = 0;
			this.chkAllowData.Text = "Allow data connections";
			// 
			// chkAutoNormal
			// 
			this.chkAutoNormal.Location = new System.Drawing.Point(12, 63);
			this.chkAutoNormal.Name = "chkAutoNormal";
			this.chkAutoNormal.Size = new System.Drawing.Size(164, 24);
			this.chkAutoNormal.TabIndex = 1;
			this.chkAutoNormal.Text = "Auto-refresh (normal)";
			this.chkAutoNormal.CheckStateChanged += new System.EventHandler(this.ChkAutoNormalCheckedChanged);
			// 
			// lblIntervalNormal
			// 
			this.lblIntervalNormal.Location = new System.Drawing.Point(29, 90);
			this.lblIntervalNormal.Name = "lblIntervalNormal";
			this.lblIntervalNormal.Size = new System.Drawing.Size(100, 23);
			this.lblIntervalNormal.TabIndex = 2;
			this.lblIntervalNormal.Text = "Interval: ";
			// 
			// txtIntervalNormal
			// 
			this.txtIntervalNormal.Location = new System.Drawing.Point(76, 87);
			this.txtIntervalNormal.Name = "txtIntervalNormal";
			this.txtIntervalNormal.Size = new System.Drawing.Size(53, 20);
			this.txtIntervalNormal.TabIndex = 3;
			// 
			// cboIntervalNormal
			// 
			this.cboIntervalNormal.Items.AddRange(new object[] {"seconds", "minutes", "hours"});
			this.cboIntervalNormal.Location = new System.Drawing.Point(135, 87);
			this.cboIntervalNormal.Name = "cboIntervalNormal";
			this.cboIntervalNormal.Size = new System.Drawing.Size(91, 21);
			this.cboIntervalNormal.TabIndex = 4;
			// 
			// cboIntervalWootoff
			// 
			this.cboIntervalWootoff.Items.AddRange(new object[] {"seconds", "minutes", "hours"});
			this.cboIntervalWootoff.Location = new System.Drawing.Point(135, 145);
			this.cboIntervalWootoff.Name = "cboIntervalWootoff";
			this.cboIntervalWootoff.Size = new System.Drawing.Size(91, 21);
			this.cboIntervalWootoff.TabIndex = 8;
			// 
			// txtIntervalWootoff
			// 
			this.txtIntervalWootoff.Location = new System.Drawing.Point(76, 145);
			this.txtIntervalWootoff.Name = "txtIntervalWootoff";
			this.txtIntervalWootoff.Size = new System.Drawing.Size(53, 20);
			this.txtIntervalWootoff.TabIndex = 7;
			// 
			// lblIntervalWootoff
			// 
			this.lblIntervalWootoff.Location = new System.Drawing.Point(29, 148);
			this.lblIntervalWootoff.Name = "lblIntervalWootoff";
			this.lblIntervalWootoff.Size = new System.Drawing.Size(100, 23);
			this.lblIntervalWootoff.TabIndex = 6;
			this.lblIntervalWootoff.Text = "Interval: ";
			// 
			// chkAutoWootoff
			// 
			this.chkAutoWootoff.Location = new System.Drawing.Point(12, 121);
			this.chkAutoWootoff.Name = "chkAutoWootoff";
			this.chkAutoWootoff.Size = new System.Drawing.Size(164, 24);
			this.chkAutoWootoff.TabIndex = 5;
			this.chkAutoWootoff.Text = "Auto-refresh (woot-off)";
			this.chkAutoWootoff.CheckStateChanged += new System.EventHandler(this.ChkAutoWootoffCheckedChanged);
			// 
			// lblDebugInfo
			// 
			this.lblDebugInfo.Location = new System.Drawing.Point(1, 181);
			this.lblDebugInfo.Name = "lblDebugInfo";
			this.lblDebugInfo.Size = new System.Drawing.Size(100, 23);
			this.lblDebugInfo.TabIndex = 9;
			this.lblDebugInfo.Text = "Debug Info:";
			// 
			// lblDebug1
			// 
			this.lblDebug1.Location = new System.Drawing.Point(19, 197);
			this.lblDebug1.Name = "lblDebug1";
			this.lblDebug1.Size = new System.Drawing.Size(214, 23);
			this.lblDebug1.TabIndex = 10;
			this.lblDebug1.Text = "label1";
			// 
			// lblDebug2
			// 
			this.lblDebug2.Location = new System.Drawing.Point(19, 212);
			this.lblDebug2.Name = "lblDebug2";
			this.lblDebug2.Size = new System.Drawing.Size(214, 23);
			this.lblDebug2.TabIndex = 11;
			this.lblDebug2.Text = "label2";
			// 
			// lblDebug3
			// 
			this.lblDebug3.Location = new System.Drawing.Point(19, 228);
			this.lblDebug3.Name = "lblDebug3";
			this.lblDebug3.Size = new System.Drawing.Size(214, 23);
			this.lblDebug3.TabIndex = 12;
			this.lblDebug3.Text = "label3";
			// 
			// frmSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(238, 295);
			this.ControlBox = false;
			this.Controls.Add(this.lblDebug3);
			this.Controls.Add(this.lblDebug2);
			this.Controls.Add(this.lblDebug1);
			this.Controls.Add(this.lblDebugInfo);
			this.Controls.Add(this.cboIntervalWootoff);
			this.Controls.Add(this.txtIntervalWootoff);
			this.Controls.Add(this.lblIntervalWootoff);
			this.Controls.Add(this.chkAutoWootoff);
			this.Controls.Add(this.cboIntervalNormal);
			this.Controls.Add(this.txtIntervalNormal);
			this.Controls.Add(this.lblIntervalNormal);
			this.Controls.Add(this.chkAutoNormal);
			this.Controls.Add(this.chkAllowData);
			this.Name = "frmSettings";
			this.Text = "PocketWoot";
			this.Load += new System.EventHandler(this.FrmSettingsLoad);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
