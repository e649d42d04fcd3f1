using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using PocketWoot;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PocketWoot.Tests
{
	/// <summary>
	/// What the tests share: the woot stand-in server on a free port, serving feeds that the tests
	/// write (reached through http_proxy, as the program is started), settings.xml beside the
	/// program, and the forms' private controls.
	/// </summary>
	public static class Woot
	{
		public const string WootHost = "www.woot.com";
		public const string ShirtHost = "shirt.woot.com";
		public static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "woot");
		public static readonly string SettingPath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath), "settings.xml");
		static Process server;

		static Woot()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if(Directory.Exists(Folder))
				Directory.Delete(Folder, true);
			Directory.CreateDirectory(Folder);
			string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.py");
			server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port + " \"" + Folder + "\"") { UseShellExecute = false });
			AppDomain.CurrentDomain.DomainUnload += (s, e) => server.Kill();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
			for(int i = 0; i < 100; i++)
			{
				try { new TcpClient("127.0.0.1", port).Close(); return; }
				catch(SocketException) { Thread.Sleep(100); }
			}
		}

		/// <summary>Writes HOST/salerss.aspx with one deal, and its picture HOST/deal.png.</summary>
		public static void WriteFeed(string host, string title, string price, bool soldout = false, bool wootoff = false, string soldoutPercentage = "0.25")
		{
			string dir = Path.Combine(Folder, host);
			Directory.CreateDirectory(dir);
			using(Bitmap picture = new Bitmap(4, 3))
				picture.Save(Path.Combine(dir, "deal.png"), ImageFormat.Png);
			File.WriteAllText(Path.Combine(dir, "salerss.aspx"),
				"<?xml version=\"1.0\"?><rss version=\"2.0\" xmlns:woot=\"http://www.woot.com/\"><channel>" +
				"<title>Channel of " + host + "</title><lastBuildDate>Sun, 13 Dec 2026 09:00:00 GMT</lastBuildDate><item>" +
				"<title>" + title + "</title><woot:price>" + price + "</woot:price><woot:condition>New</woot:condition>" +
				"<woot:substandardimage>http://" + host + "/deal.png</woot:substandardimage>" +
				"<woot:soldout>" + soldout + "</woot:soldout><woot:wootoff>" + wootoff + "</woot:wootoff>" +
				"<woot:soldoutpercentage>" + soldoutPercentage + "</woot:soldoutpercentage></item></channel></rss>");
		}

		public static void RemoveFeed(string host)
		{
			File.Delete(Path.Combine(Folder, host, "salerss.aspx"));
		}

		public static void WriteSettings(Settings settings)
		{
			using(FileStream file = File.Create(SettingPath))
				new XmlSerializer(typeof(Settings)).Serialize(file, settings);
		}

		public static Settings ReadSettings()
		{
			using(FileStream file = File.OpenRead(SettingPath))
				return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(file);
		}

		/// <summary>A private field of a form, such as one of its controls.</summary>
		public static T Get<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		public static string Text(Form form, string label)
		{
			return Get<Control>(form, label).Text;
		}

		public static void Click(Form form, string menuItem)
		{
			Get<MenuItem>(form, menuItem).PerformClick();
		}

		/// <summary>
		/// Runs act on the first visible open form that match accepts, once the message loop of a
		/// modal dialog goes idle; register it before opening the dialog.
		/// </summary>
		public static void WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			EventHandler idle = null;
			idle = (s, e) =>
			{
				Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if(shown == null)
					return;
				Application.Idle -= idle;
				act(shown);
			};
			Application.Idle += idle;
		}

		/// <summary>Pumps messages until done holds or the time runs out; returns done().</summary>
		public static bool WaitFor(Func<bool> done, int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while(!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return done();
		}
	}
}
