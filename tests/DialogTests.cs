/*
 * Exercises the settings and about dialogs. putSettings maps the stored intervals onto each row's
 * checkbox, text box and unit combo, and pressing OK writes settings.xml and resets MainForm's
 * refreshTimer. A bad interval or Cancel leaves both the file and the form's settings unchanged.
 * The dialogs run modally, so each test registers a WhenShown handler before clicking the menu
 * item that opens one. That handler runs inside the dialog's message loop and ends with OK, Cancel
 * or Close so the click can return.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static PocketWoot.Tests.Woot;

namespace PocketWoot.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Checks one row, Normal or Wootoff: the text box is enabled exactly when its checkbox is,
		/// and unit is the combo's selected index.
		/// </summary>
		static void AssertInterval(frmSettings dialog, string kind, bool isChecked, string text, int unit)
		{
			Assert.Equal(isChecked, Get<CheckBox>(dialog, "chkAuto" + kind).Checked);
			Assert.Equal(text, Get<TextBox>(dialog, "txtInterval" + kind).Text);
			Assert.Equal(isChecked, Get<TextBox>(dialog, "txtInterval" + kind).Enabled);
			Assert.Equal(unit, Get<ComboBox>(dialog, "cboInterval" + kind).SelectedIndex);
		}

		[Fact]
		public void PutSettingsShowsEachIntervalInItsUnit()
		{
			using(frmSettings dialog = new frmSettings())
			{
				dialog.putSettings(new Settings { allowData = true, autoRefreshInterval = 0, wootoffRefreshInterval = 30 });
				Assert.True(Get<CheckBox>(dialog, "chkAllowData").Checked);
				// An interval of 0 reads as off, yet the text box still shows 15 in unit 0, so
				// there is a value to edit.
				AssertInterval(dialog, "Normal", false, "15", 0);
				AssertInterval(dialog, "Wootoff", true, "30", 0);
			}
			using(frmSettings dialog = new frmSettings())
			{
				dialog.putSettings(new Settings { autoRefreshInterval = 120, autoRefreshIsMinutes = true, wootoffRefreshInterval = 90, wootoffRefreshIsMinutes = true });
				// With IsMinutes set, the stored numbers are minutes: 120 shows as 2 in index 2
				// (hours, 120 / 60), while 90, which is not a whole number of hours, stays 90 in
				// index 1 (minutes).
				AssertInterval(dialog, "Normal", true, "2", 2);
				AssertInterval(dialog, "Wootoff", true, "90", 1);
			}
		}

		[Fact]
		public void SaveStoresTheEditedSettingsAndANewStartReadsThem()
		{
			WriteSettings(new Settings());
			WriteFeed(WootHost, "Cordless Drill", "$29.99");
			using(MainForm form = new MainForm())
			{
				// Runs inside the modal dialog opened by the click below; it fills in both rows
				// and presses OK, which closes the dialog so Click can return.
				WhenShown(f => f is frmSettings, dialog =>
				{
					Get<CheckBox>(dialog, "chkAllowData").Checked = true;
					Get<CheckBox>(dialog, "chkAutoNormal").Checked = true;
					Get<TextBox>(dialog, "txtIntervalNormal").Text = "2";
					// Index 2 is hours, so "2" is saved as 120 with autoRefreshIsMinutes set, and
					// the timer gets 2 × 3600 × 1000 ms.
					Get<ComboBox>(dialog, "cboIntervalNormal").SelectedIndex = 2;
					Get<CheckBox>(dialog, "chkAutoWootoff").Checked = true;
					Get<TextBox>(dialog, "txtIntervalWootoff").Text = "45";
					// Index 1 is minutes, so 45 is saved as it is, with wootoffRefreshIsMinutes
					// set.
					Get<ComboBox>(dialog, "cboIntervalWootoff").SelectedIndex = 1;
					Click(dialog, "mnuOK");
				});
				Click(form, "mnuSettings");
				// The feed has wootoff false, so the timer follows the normal interval.
				Assert.Equal(60 * 60 * 2 * 1000, Get<Timer>(form, "refreshTimer").Interval);
			}
			Settings saved = ReadSettings();
			Assert.True(saved.allowData);
			Assert.Equal(120, saved.autoRefreshInterval);
			Assert.True(saved.autoRefreshIsMinutes);
			Assert.Equal(45, saved.wootoffRefreshInterval);
			Assert.True(saved.wootoffRefreshIsMinutes);
			// A fresh MainForm reads the saved file, and because allowData is now true it fetches
			// the deal on start.
			using(MainForm form = new MainForm())
				Assert.Equal("Cordless Drill", Text(form, "lblTitle"));
		}

		[Fact]
		public void BadIntervalKeepsTheDialogOpenAndCancelStoresNothing()
		{
			WriteSettings(new Settings());
			string before = File.ReadAllText(SettingPath);
			using(MainForm form = new MainForm())
			{
				bool warned = false, stillOpen = false;
				WhenShown(f => f is frmSettings, dialog =>
				{
					Get<CheckBox>(dialog, "chkAllowData").Checked = true;
					Get<CheckBox>(dialog, "chkAutoNormal").Checked = true;
					Get<TextBox>(dialog, "txtIntervalNormal").Text = "0";
					// Registered inside the first handler so it catches the warning box raised by
					// OK with "0"; closing that box lets the OK click return with the dialog still
					// visible.
					WhenShown(f => !(f is frmSettings) && !(f is MainForm), box => { warned = true; box.Close(); });
					Click(dialog, "mnuOK");
					stillOpen = dialog.Visible;
					Click(dialog, "mnuCancel");
				});
				Click(form, "mnuSettings");
				Assert.True(warned);
				Assert.True(stillOpen);
				// Cancel leaves the form's own settings object unchanged, and the file comparison
				// below shows nothing was written.
				Assert.False(Get<Settings>(form, "appSettings").allowData);
			}
			Assert.Equal(before, File.ReadAllText(SettingPath));
		}

		[Fact]
		public void AboutShowsTheLicenceAndCloses()
		{
			WriteSettings(new Settings());
			using(MainForm form = new MainForm())
			{
				string licence = null;
				frmAbout shown = null;
				WhenShown(f => f is frmAbout, about =>
				{
					shown = (frmAbout)about;
					licence = Get<TextBox>(about, "txtLicense").Text;
					// The button hides the dialog, which ends its modal loop and lets the menu
					// click return, so shown.Visible is read after that.
					Get<Button>(about, "btnClose").PerformClick();
				});
				Click(form, "mnuAbout");
				Assert.StartsWith("GNU GENERAL PUBLIC LICENSE", licence.Trim());
				Assert.Contains("Version 2, June 1991", licence);
				Assert.False(shown.Visible);
			}
		}
	}
}
