/*
 * Checks that an open MainForm picks up a feed rewritten after it starts, as long as the matching
 * refresh interval allows it. Both tests write the settings and the first feed before building the
 * form, because the form loads them when it is created.
 */
using Xunit;
using static PocketWoot.Tests.Woot;

namespace PocketWoot.Tests
{
	public class AutoRefreshTests
	{
		[Fact]
		public void NormalIntervalFollowsAChangedFeed()
		{
			WriteSettings(new Settings { allowData = true, autoRefreshInterval = 1 });
			WriteFeed(WootHost, "Cordless Drill", "$29.99");
			using(MainForm form = new MainForm())
			{
				WriteFeed(WootHost, "Garden Hose", "$9.99");
				Assert.True(WaitFor(() => Text(form, "lblTitle") == "Garden Hose", 5000));
			}
		}

		[Fact]
		public void WootoffIntervalRunsOnlyDuringAWootoff()
		{
			WriteSettings(new Settings { allowData = true, wootoffRefreshInterval = 1 });
			WriteFeed(WootHost, "Cordless Drill", "$29.99", wootoff: true);
			using(MainForm form = new MainForm())
			{
				WriteFeed(WootHost, "Last Deal", "$1.00", wootoff: false);
				Assert.True(WaitFor(() => Text(form, "lblTitle") == "Last Deal", 5000));

				WriteFeed(WootHost, "Tomorrow's Deal", "$5.00");
				// With wootoff false in the last feed, the wootoff interval no longer applies, and
				// autoRefreshInterval is not set here, so no refresh should come within 2.5
				// seconds; the test passes when WaitFor returns false.
				Assert.False(WaitFor(() => Text(form, "lblTitle") == "Tomorrow's Deal", 2500));
			}
		}
	}
}
