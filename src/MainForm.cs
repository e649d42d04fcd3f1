/*
 * Shows the current deal from the selected RSS sale feed on a Windows Mobile form and keeps it
 * refreshed. The constructor builds the menu, loads settings.xml from beside the executable
 * (writing defaults when the file is absent) and arms the timer through applySettings. It then
 * does a first reload. Every refresh goes through reloadWoot, whether it comes from the menu, the
 * timer or a site switch. reloadWoot checks device connections, loads the feed XML and fills the
 * labels, picture and progress bar. It ends by calling applySettings so that the timer follows the
 * woot-off flag it just read. Changes accepted in the settings dialog are saved to the file and
 * reapplied.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;

namespace PocketWoot
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The Site menu switches currentFeed between these two feeds, and each switch reloads at
		/// once.
		/// </summary>
		private const string wootRSS = "http://www.woot.com/salerss.aspx";
		private const string shirtRSS = "http://shirt.woot.com/salerss.aspx";
		
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuSettings;
		private System.Windows.Forms.MenuItem mnuRefresh;
		private System.Windows.Forms.MenuItem mnuSite;
		private System.Windows.Forms.MenuItem mnuSiteWoot;
		private System.Windows.Forms.MenuItem mnuSiteShirt;
		private System.Windows.Forms.MenuItem mnuAbout;
		
		/// <summary>
		/// Each reloadWoot sets this from the feed's woot:wootoff element and clears it on any
		/// failure; applySettings reads it to choose between the woot-off interval and the normal
		/// one.
		/// </summary>
		private bool isWootOff;
		/// <summary>
		/// URL of the last picture fetched. The picture is downloaded again only when the feed
		/// names a different URL, or after the picture was cleared.
		/// </summary>
		private string thumbnailURL_Old;
		
		private System.Windows.Forms.PictureBox pictBox;
		private System.Windows.Forms.Label lblPubDate;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Timer refreshTimer;
		/// <summary>
		/// The feed URL that reloadWoot loads; it starts at the main feed and changes only in the
		/// Site menu handlers, which also keep exactly one Site item checked.
		/// </summary>
		private string currentFeed;
		
		private Settings appSettings;
		private string settingPath;
		
		/// <summary>
		/// Runs the form's message loop until the Exit menu calls Application.Exit.
		/// </summary>
		public static void Main(string[] args)
		{
			Application.Run(new MainForm());
		}
		private System.Windows.Forms.Label lblCondition;
		private System.Windows.Forms.Label lblWootoff;
		private System.Windows.Forms.Label lblSoldout;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.Label lblTitle;
		
		private System.ComponentModel.IContainer components = null;
		
		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			currentFeed = wootRSS;
			
			// The menu is built after InitializeComponent and assigned to Menu only once all items
			// and their Click handlers are in place.
			mnuMain = new System.Windows.Forms.MainMenu();
			mnuExit = new System.Windows.Forms.MenuItem();
			mnuExit.Text = "Exit";
			mnuExit.Click += new EventHandler(mnuExit_Click);
			mnuMain.MenuItems.Add(mnuExit);
			mnuSettings = new System.Windows.Forms.MenuItem();
			mnuSettings.Text = "Settings";
			mnuSettings.Click += new EventHandler(mnuSettings_Click);
			mnuMain.MenuItems.Add(mnuSettings);
			mnuRefresh = new System.Windows.Forms.MenuItem();
			mnuRefresh.Text = "Refresh";
			mnuRefresh.Click += new EventHandler(mnuRefresh_Click);
			mnuMain.MenuItems.Add(mnuRefresh);
			mnuSite = new System.Windows.Forms.MenuItem();
			mnuSite.Text = "Site";
			mnuSiteWoot = new System.Windows.Forms.MenuItem();
			mnuSiteWoot.Text = "woot!";
			mnuSiteWoot.Checked = true;
			mnuSiteWoot.Click += new EventHandler(mnuSiteWoot_Click);
			mnuSite.MenuItems.Add(mnuSiteWoot);
			mnuSiteShirt = new System.Windows.Forms.MenuItem();
			mnuSiteShirt.Text = "shirt.woot!";
			mnuSiteShirt.Checked = false;
			mnuSiteShirt.Click += new EventHandler(mnuSiteShirt_Click);
			mnuSite.MenuItems.Add(mnuSiteShirt);
			mnuMain.MenuItems.Add(mnuSite);
			mnuAbout = new System.Windows.Forms.MenuItem();
			mnuAbout.Text = "About";
			mnuAbout.Click += new EventHandler(mnuAbout_Click);
			mnuMain.MenuItems.Add(mnuAbout);
			Menu = mnuMain;
			
			// CodeBase is the executable's location as a URI. Its folder, as a local path, gets
			// settings.xml, so \Program Files\PocketWoot\PocketWoot.exe becomes \Program
			// Files\PocketWoot\settings.xml.
			settingPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
			settingPath = Path.Combine(Path.GetDirectoryName(new Uri(settingPath).LocalPath), "settings.xml");

			// These defaults (no data use, no auto-refresh) are what a first start writes out, so
			// the next start reads them back.
			appSettings = new Settings();
			
			if(!File.Exists(settingPath))
				putSettingsToFile();
			else
				getSettingsFromFile();
			// Order matters here: InitializeComponent has already created refreshTimer and the
			// settings are loaded before applySettings uses both; reloadWoot then calls
			// applySettings again once the woot-off state is known.
			applySettings();
			
			reloadWoot();
		}
		
		private void getSettingsFromFile()
		{
			// Deserializing replaces appSettings with a new object; an unreadable or malformed
			// file throws out of the constructor, because nothing here catches it.
			using(FileStream settingFile = File.OpenRead(settingPath))
				appSettings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(settingFile);
		}
		private void putSettingsToFile()
		{
			// File.Create truncates any existing file, so the whole object is rewritten each time.
			using(FileStream settingFile = File.Create(settingPath))
				new XmlSerializer(typeof(Settings)).Serialize(settingFile, appSettings);
		}
		/// <summary>
		/// Sets the auto-refresh timer from the woot-off interval while a woot-off is on, else
		/// from the normal one. An interval of 0 turns it off.
		/// </summary>
		private void applySettings()
		{
			int interval;
			bool isMinutes;
			if(isWootOff)
			{
				interval = appSettings.wootoffRefreshInterval;
				isMinutes = appSettings.wootoffRefreshIsMinutes;
			}
			else
			{
				interval = appSettings.autoRefreshInterval;
				isMinutes = appSettings.autoRefreshIsMinutes;
			}
			// Disabling first means that re-enabling starts a fresh countdown, so every call,
			// including the one after each refresh, restarts the wait from now; an interval of 0
			// leaves the timer stopped.
			refreshTimer.Enabled = false;
			if(interval > 0)
			{
				// Example: 15 with the minutes flag gives 15 × 60000 = 900000 ms, and 30 seconds
				// gives 30000 ms; hours arrive stored as minutes, so 2 hours is 120 × 60000 =
				// 7200000 ms.
				refreshTimer.Interval = interval * (isMinutes ? 60000 : 1000);
				refreshTimer.Enabled = true;
			}
		}
		
		
		void mnuExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		void mnuRefresh_Click(object sender, EventArgs e)
		{
			reloadWoot();
		}
		void RefreshTimerTick(object sender, EventArgs e)
		{
			reloadWoot();
		}
		void mnuSettings_Click(object sender, EventArgs e)
		{
			frmSettings newSettings = new frmSettings();
			newSettings.putSettings(appSettings);
			if(newSettings.ShowDialog() == DialogResult.OK)
			{
				// getSettings returns the very object passed to putSettings, edited in place;
				// Cancel writes nothing into it, so appSettings stays as it was.
				appSettings = newSettings.getSettings();
				putSettingsToFile();
				applySettings();
			}
		}
		void mnuAbout_Click(object sender, EventArgs e)
		{
			frmAbout newAbout = new frmAbout();
			newAbout.ShowDialog();
		}
		void mnuSiteWoot_Click(object sender, EventArgs e)
		{
			mnuSiteWoot.Checked = true;
			mnuSiteShirt.Checked = false;
			currentFeed = wootRSS;
			reloadWoot();
		}
		void mnuSiteShirt_Click(object sender, EventArgs e)
		{	
			mnuSiteWoot.Checked = false;
			mnuSiteShirt.Checked = true;
			currentFeed = shirtRSS;
			reloadWoot();
		}
		private void reloadWoot()
		{
			// Live device counts of network and desktop connections, read below as integers.
			SystemState pConnectionsNetwork = new SystemState(SystemProperty.ConnectionsNetworkCount);
			SystemState pConnectionsDesktop = new SystemState(SystemProperty.ConnectionsDesktopCount);
			
			// The feed is fetched only if at least one network or desktop connection is up, or if
			// data use is allowed; counts of 0 and 0 with allowData false show the no-connection
			// screen.
			if(Convert.ToInt32(pConnectionsNetwork.CurrentValue) + Convert.ToInt32(pConnectionsDesktop.CurrentValue) == 0 && !appSettings.allowData)
			{
				lblTitle.Text = "No connection available";
				lblPrice.Text = "";
				lblCondition.Text = "";
				lblPubDate.Text = "";
				pictBox.Image = null;
				// Clearing the remembered URL makes the next successful refresh download the
				// picture again.
				thumbnailURL_Old = null;
				lblSoldout.Text = "";
				lblWootoff.Text = "";
				isWootOff = false;
				progressBar.Value = 0;
			}
			else
			{
				try
				{
					XmlDocument xd = new XmlDocument();
					// From here on, any failure lands in the catch below. Examples are no network,
					// malformed XML, text that does not parse, or a missing element, where the [0]
					// index yields null.
					xd.Load(currentFeed);
					// The deal's title is the item's, not the channel's.
					lblTitle.Text = xd.GetElementsByTagName("item")[0]["title"].InnerText;
					lblPrice.Text = xd.GetElementsByTagName("woot:price")[0].InnerText;
					lblCondition.Text = xd.GetElementsByTagName("woot:condition")[0].InnerText;
					lblPubDate.Text = xd.GetElementsByTagName("lastBuildDate")[0].InnerText;
					string thumbnailURL = xd.GetElementsByTagName("woot:substandardimage")[0].InnerText;
					// The picture is fetched only when its URL changes, so repeated refreshes
					// during one deal download only the feed.
					if(thumbnailURL != thumbnailURL_Old)
					{
						// This is remembered before the download; if the download fails, the catch
						// clears it so the next refresh tries again.
						thumbnailURL_Old = thumbnailURL;
						
						
						HttpWebRequest thumbnailRequest;
						HttpWebResponse thumbnailResponse;
						Stream thumbnailStream;

						thumbnailRequest = (HttpWebRequest)WebRequest.Create(thumbnailURL);

						thumbnailResponse = (HttpWebResponse)thumbnailRequest.GetResponse();
						thumbnailStream = thumbnailResponse.GetResponseStream();
						
						// The old image stays in the box until the new Bitmap is assigned and is
						// disposed only after that; the finally closes the stream and response
						// even when the Bitmap constructor throws.
						Image thumbnailOld = pictBox.Image;
						try
						{
							pictBox.Image = new Bitmap(thumbnailStream);
						}
						finally
						{
							thumbnailStream.Close();
							thumbnailResponse.Close();
						}
						if(thumbnailOld != null)
							thumbnailOld.Dispose();
					}
					string temp = xd.GetElementsByTagName("woot:soldout")[0].InnerText;
					// Convert.ToBoolean accepts true or false in any letter case; any other text
					// throws into the catch.
					if(Convert.ToBoolean(temp))
					{lblSoldout.Text = "Sold out";}
					else
					{lblSoldout.Text = "Available";}
					
					temp = xd.GetElementsByTagName("woot:wootoff")[0].InnerText;
					if(Convert.ToBoolean(temp))
					{
						lblWootoff.Text = "Woot-off!";
						isWootOff = true;
					}
					else
					{
						lblWootoff.Text = "Standard";
						isWootOff = false;
					}
					temp = xd.GetElementsByTagName("woot:soldoutpercentage")[0].InnerText;
					// The bar shows the share still available: a sold-out fraction of 0.25 gives
					// (1 − 0.25) × 100 = 75; checked turns an out-of-range conversion into an
					// OverflowException, which the catch handles.
					progressBar.Value = checked((int)((1-Convert.ToDouble(temp))*100));
				}
				catch (Exception x)
				{
					// When the exception wraps another, the inner message is shown instead of the
					// outer one.
					lblTitle.Text = "Error while synchronizing\r\n" + (x.InnerException != null ? x.InnerException.Message : x.Message);
					lblPrice.Text = "";
					lblCondition.Text = "";
					lblPubDate.Text = "";
					pictBox.Image = null;
					thumbnailURL_Old = null;
					lblSoldout.Text = "";
					lblWootoff.Text = "";
					// Clearing the flag makes the trailing applySettings fall back to the normal
					// interval.
					isWootOff = false;
					progressBar.Value = 0;
				}
			}
			// The timer follows the woot-off state this refresh found.
			applySettings();
		}
		
		
		#region Designer-generated methods
		/// <summary>
		/// components owns refreshTimer, which InitializeComponent created with it, so disposing
		/// components also releases the timer.
		/// </summary>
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
		/// Creates and places the controls; refreshTimer gets only its Tick handler here and stays
		/// off until applySettings gives it an interval.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblPrice = new System.Windows.Forms.Label();
			this.lblCondition = new System.Windows.Forms.Label();
			this.lblWootoff = new System.Windows.Forms.Label();
			this.lblSoldout = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lblPubDate = new System.Windows.Forms.Label();
			this.pictBox = new System.Windows.Forms.PictureBox();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(214, 36);
			this.lblTitle.TabIndex = 6;
			this.lblTitle.Text = "lblTitle";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblPrice
			// 
			this.lblPrice.Location = new System.Drawing.Point(12, 45);
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Size = new System.Drawing.Size(100, 23);
			this.lblPrice.TabIndex = 5;
			this.lblPrice.Text = "lblPrice";
			// 
			// lblCondition
			// 
			this.lblCondition.Location = new System.Drawing.Point(126, 45);
			this.lblCondition.Name = "lblCondition";
			this.lblCondition.Size = new System.Drawing.Size(100, 23);
			this.lblCondition.TabIndex = 4;
			this.lblCondition.Text = "lblCondition";
			this.lblCondition.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblWootoff
			// 
			this.lblWootoff.Location = new System.Drawing.Point(126, 68);
			this.lblWootoff.Name = "lblWootoff";
			this.lblWootoff.Size = new System.Drawing.Size(100, 23);
			this.lblWootoff.TabIndex = 2;
			this.lblWootoff.Text = "lblWootoff";
			this.lblWootoff.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblSoldout
			// 
			this.lblSoldout.Location = new System.Drawing.Point(12, 68);
			this.lblSoldout.Name = "lblSoldout";
			this.lblSoldout.Size = new System.Drawing.Size(100, 23);
			this.lblSoldout.TabIndex = 3;
			this.lblSoldout.Text = "lblSoldout";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 221);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(214, 21);
			this.progressBar.TabIndex = 0;
			// 
			// lblPubDate
			// 
			this.lblPubDate.Location = new System.Drawing.Point(12, 245);
			this.lblPubDate.Name = "lblPubDate";
			this.lblPubDate.Size = new System.Drawing.Size(214, 23);
			this.lblPubDate.TabIndex = 7;
			this.lblPubDate.Text = "lblPubDate";
			this.lblPubDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pictBox
			// 
			this.pictBox.Location = new System.Drawing.Point(12, 94);
			this.pictBox.Name = "pictBox";
			this.pictBox.Size = new System.Drawing.Size(214, 121);
			this.pictBox.SizeMode = PictureBoxSizeMode.StretchImage;			
			this.pictBox.TabIndex = 8;
			this.pictBox.TabStop = false;
			// 
			// refreshTimer
			// 
			this.refreshTimer.Tick += new System.EventHandler(this.RefreshTimerTick);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(238, 295);
			this.ControlBox = false;
			this.Controls.Add(this.pictBox);
			this.Controls.Add(this.lblPubDate);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lblWootoff);
			this.Controls.Add(this.lblSoldout);
			this.Controls.Add(this.lblCondition);
			this.Controls.Add(this.lblPrice);
			this.Controls.Add(this.lblTitle);
			this.Name = "MainForm";
			this.Text = "PocketWoot";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
