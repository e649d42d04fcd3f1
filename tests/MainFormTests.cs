/*
 * Drives MainForm through start, refresh, site switching and exit, using feeds served from the
 * woot folder, and reads the results from the form's private labels, picture box and progress bar.
 * Each test writes settings.xml and the feeds before building the form, since the form loads
 * settings and fetches the feed as it is created. AssertBlank describes a screen with no deal:
 * empty labels, no picture and the progress bar at zero.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static PocketWoot.Tests.Woot;

namespace PocketWoot.Tests
{
	public class MainFormTests
	{
		static void AllowData()
		{
			WriteSettings(new Settings { allowData = true });
		}

		static void AssertBlank(MainForm form)
		{
			// lblTitle is left out because it carries the error or no-connection text.
			foreach(string label in new[] { "lblPrice", "lblCondition", "lblPubDate", "lblSoldout", "lblWootoff" })
				Assert.Equal("", Text(form, label));
			Assert.Null(Get<PictureBox>(form, "pictBox").Image);
			Assert.Equal(0, Get<ProgressBar>(form, "progressBar").Value);
		}

		[Fact]
		public void StartShowsEveryFieldOfTheDeal()
		{
			AllowData();
			// Sold-out 0.25 shows as 75 in the progress bar, the share still available: (1 − 0.25)
			// × 100.
			WriteFeed(WootHost, "Cordless Drill", "$29.99", soldoutPercentage: "0.25");
			using(MainForm form = new MainForm())
			{
				Assert.Equal("Cordless Drill", Text(form, "lblTitle"));
				Assert.Equal("$29.99", Text(form, "lblPrice"));
				Assert.Equal("New", Text(form, "lblCondition"));
				Assert.Equal("Sun, 13 Dec 2026 09:00:00 GMT", Text(form, "lblPubDate"));
				Assert.Equal("Available", Text(form, "lblSoldout"));
				Assert.Equal("Standard", Text(form, "lblWootoff"));
				Assert.Equal(75, Get<ProgressBar>(form, "progressBar").Value);
				Assert.NotNull(Get<PictureBox>(form, "pictBox").Image);
			}
		}

		[Fact]
		public void FirstStartWritesDefaultsAndRefusesWithoutConnection()
		{
			// The tests run with only loopback up, so the device reports no connection.
			File.Delete(SettingPath);
			WriteFeed(WootHost, "Cordless Drill", "$29.99");
			using(MainForm form = new MainForm())
			{
				// The feed exists, so this message comes from the connection check and not from a
				// failed fetch.
				Assert.Equal("No connection available", Text(form, "lblTitle"));
				AssertBlank(form);
			}
			// The defaults written on first start have allowData false.
			Assert.False(ReadSettings().allowData);
		}

		[Fact]
		public void FailedFeedShowsErrorAndRefreshBringsTheDealAndPictureBack()
		{
			AllowData();
			WriteFeed(WootHost, "Cordless Drill", "$29.99");
			using(MainForm form = new MainForm())
			{
				// Deleting the feed makes the next fetch fail; the error text starts with a fixed
				// line and CRLF, followed by details the test does not pin down.
				RemoveFeed(WootHost);
				Click(form, "mnuRefresh");
				Assert.StartsWith("Error while synchronizing\r\n", Text(form, "lblTitle"));
				AssertBlank(form);

				// The new price shows the refresh fetched again instead of keeping the old deal,
				// and the picture, cleared by the error, returns.
				WriteFeed(WootHost, "Cordless Drill", "$19.99");
				Click(form, "mnuRefresh");
				Assert.Equal("Cordless Drill", Text(form, "lblTitle"));
				Assert.Equal("$19.99", Text(form, "lblPrice"));
				Assert.NotNull(Get<PictureBox>(form, "pictBox").Image);
			}
		}

		[Fact]
		public void SiteSwitchesTheFeedAndKeepsOneCheckMark()
		{
			AllowData();
			WriteFeed(WootHost, "Cordless Drill", "$29.99");
			// Every shown field differs from the woot feed, so each assertion shows which feed was
			// read.
			WriteFeed(ShirtHost, "Robot Tee", "$15.00", soldout: true, wootoff: true, soldoutPercentage: "0.5");
			using(MainForm form = new MainForm())
			{
				Click(form, "mnuSiteShirt");
				Assert.Equal("Robot Tee", Text(form, "lblTitle"));
				Assert.Equal("Sold out", Text(form, "lblSoldout"));
				Assert.Equal("Woot-off!", Text(form, "lblWootoff"));
				Assert.Equal(50, Get<ProgressBar>(form, "progressBar").Value);
				// The two site items behave as a radio pair: checking one clears the other.
				Assert.True(Get<MenuItem>(form, "mnuSiteShirt").Checked);
				Assert.False(Get<MenuItem>(form, "mnuSiteWoot").Checked);

				Click(form, "mnuSiteWoot");
				Assert.Equal("Cordless Drill", Text(form, "lblTitle"));
				Assert.True(Get<MenuItem>(form, "mnuSiteWoot").Checked);
				Assert.False(Get<MenuItem>(form, "mnuSiteShirt").Checked);
			}
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			AllowData();
			WriteFeed(WootHost, "Cordless Drill", "$29.99");
			using(MainForm form = new MainForm())
			{
				bool timedOut = false;
				// Application.Run blocks until the form closes; this timer closes it after ten
				// seconds, so a broken Exit fails the test instead of hanging it.
				Timer fallback = new Timer { Interval = 10000 };
				fallback.Tick += (s, e) => { timedOut = true; form.Close(); };
				fallback.Start();
				// Shown fires once the message loop is running, so mnuExit is clicked from inside
				// Run, where exiting can end the loop.
				form.Shown += (s, e) => Click(form, "mnuExit");
				Application.Run(form);
				fallback.Stop();
				Assert.False(timedOut);
			}
		}
	}
}
