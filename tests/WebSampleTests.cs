using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The WebSample site served by its web host, as a browser uses it (W1, W6).</summary>
	public class WebSampleTests
	{
		static string Hidden(string html, string name)
		{
			return WebUtility.HtmlDecode(Regex.Match(html, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		[Fact]
		public void CustomerPageShowsTheNameAndTakesAPostedOneBack()
		{
			string site = Path.Combine(Path.GetDirectoryName(Sample.Dir), "WebSample");
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(site, "bin", "WebHost.exe") + "\" --port " + port + " --root \"" + site + "\"")
			{
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			start.EnvironmentVariables["DALTERIA_REPOSITORY"] = Sample.Copy();
			using (Process host = Process.Start(start))
			{
				try
				{
					Assert.StartsWith("Listening", host.StandardOutput.ReadLine());
					string url = "http://localhost:" + port + "/Customer.aspx";
					var web = new WebClient();
					string page = web.DownloadString(url);
					Assert.Contains("<span id=\"lblName\">Name</span>", page);
					Assert.Contains("value=\"Ada Lovelace\"", page);

					var form = new System.Collections.Specialized.NameValueCollection
					{
						{ "__VIEWSTATE", Hidden(page, "__VIEWSTATE") }, { "__EVENTVALIDATION", Hidden(page, "__EVENTVALIDATION") },
						{ "txtName", "Ada King" }, { "btnSend", "Send" },
					};
					string answer = System.Text.Encoding.UTF8.GetString(web.UploadValues(url, form));
					Assert.Contains("<span id=\"valName\">Ada King</span>", answer);
				}
				finally
				{
					host.Kill();
				}
			}
		}
	}
}
