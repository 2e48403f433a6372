/*
 * Tests the WebSample site as a browser uses it. Each GetAndPost call starts the site's
 * WebHost.exe under mono on a free loopback port with a fresh sample repository, gets a page and
 * posts its form back once per step. Every post carries the cookies and the hidden view state and
 * event validation of the last answer, and the host is killed at the end. The button-column test
 * instead renders a DataGrid in-process, and the check box test also reads a field through a
 * started runtime.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The WebSample site served by its web host, as a browser uses it.</summary>
	public class WebSampleTests
	{
		/// <summary>A client that sends back the cookies it was given, as a browser does.</summary>
		class CookieClient : WebClient
		{
			/// <summary>
			/// One container for the client's whole life, so cookies set by any answer go out with
			/// every later request.
			/// </summary>
			readonly CookieContainer m_cookies = new CookieContainer();

			protected override WebRequest GetWebRequest(Uri address)
			{
				var request = (HttpWebRequest)base.GetWebRequest(address);
				request.CookieContainer = m_cookies;
				return request;
			}
		}

		static string Hidden(string html, string name)
		{
			// Reads the HTML-decoded value attribute of the element with that id; if none matches,
			// Groups[1].Value is an empty string.
			return WebUtility.HtmlDecode(Regex.Match(html, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		/// <summary>The page as a browser gets it, then its form posted back with the values given, if any.</summary>
		static void GetAndPost(string page, Action<string> got, string[] posted, Action<string> answered)
		{
			// A null posted array means a get with no post step.
			GetAndPost(page, got, posted == null ? new (string[], Action<string>)[0] : new[] { (posted, answered) });
		}

		/// <summary>The page as a browser gets it, then its form posted back once a step, each post from the last answer.</summary>
		static void GetAndPost(string page, Action<string> got, params (string[] Posted, Action<string> Answered)[] steps)
		{
			string site = Path.Combine(Path.GetDirectoryName(Sample.Dir), "WebSample");
			// Port 0 lets the system pick a free port; the listener is stopped at once so that the
			// host can bind that port.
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
					// Reading the first line of output blocks until the host has written it, and
					// it must start with Listening.
					Assert.StartsWith("Listening", host.StandardOutput.ReadLine());
					string url = "http://localhost:" + port + "/" + page;
					var web = new CookieClient();
					// A browser that Mono's browser list knows to run the validators' scripts.
					web.Headers[HttpRequestHeader.UserAgent] = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
					string html = web.DownloadString(url);
					got(html);
					foreach (var step in steps)
					{
						// Each post sends back the last page's __VIEWSTATE and __EVENTVALIDATION,
						// as a browser's postback of that form does.
						var form = new System.Collections.Specialized.NameValueCollection
						{
							{ "__VIEWSTATE", Hidden(html, "__VIEWSTATE") }, { "__EVENTVALIDATION", Hidden(html, "__EVENTVALIDATION") },
						};
						// A step that names an __EVENTTARGET is a script postback; any other step
						// is sent as a click on btnSend.
						if (System.Array.IndexOf(step.Posted, "__EVENTTARGET") < 0)
							form.Add("btnSend", "Send");
						// Posted holds pairs in turn: a name at each even index and its value
						// after it.
						for (int i = 0; i < step.Posted.Length; i += 2)
							form.Add(step.Posted[i], step.Posted[i + 1]);
						html = System.Text.Encoding.UTF8.GetString(web.UploadValues(url, form));
						step.Answered(html);
					}
				}
				finally
				{
					// Killed whether or not an assertion failed, so no host outlives its test.
					host.Kill();
				}
			}
		}

		[Fact]
		public void CustomerPageShowsTheNameAndTakesAPostedOneBack()
		{
			GetAndPost("Customer.aspx", page =>
			{
				Assert.Contains("<span id=\"lblName\">Name</span>", page);
				Assert.Contains("value=\"Ada Lovelace\"", page);
				Assert.Contains("<input type=\"password\" maxlength=\"20\" name=\"txtPassword\"", page);
			}, new[] { "txtName", "Ada King" }, answer => Assert.Contains("<span id=\"valName\">Ada King</span>", answer));
		}

		[Fact]
		public void ValidatorRegistersItsScriptsAndRefusesAnEmptyNameOnTheServer()
		{
			GetAndPost("Customer.aspx", page =>
			{
				Assert.Contains("clientvalidationfunction=\"DalteRia_ValidateField_CUSTOMER_NAME\"", page);
				Assert.Contains("function DalteRia_ValidateField_CUSTOMER_NAME(val, args)", page);
				Assert.Contains("function DalteRia_Valid_CUSTOMER_NAME(ctl, value)", page);
				Assert.Contains("Page_Validators =  new Array(document.getElementById(\"validatetxtName\")", page);
			}, new[] { "txtName", "" }, answer => Assert.Matches("<span id=\"validatetxtName\"[^>]*>Name: a value is required</span>", answer));
		}

		[Fact]
		public void CheckBoxMapsTheTwoChoicesOfItsFieldAndRefusesAThreeChoiceField()
		{
			// The box starts checked; the post leaves chkVip out, as a browser does for an
			// unchecked box, so the field gets 0.
			GetAndPost("Customer.aspx", page => Assert.Contains("<input id=\"chkVip\" type=\"checkbox\" name=\"chkVip\" checked=\"checked\" />", page),
				new string[0], answer => Assert.Contains("<span id=\"valVip\">0</span>", answer));
			Sample.Start();
			var channels = new DalteRia.Toolkit.Web.FldCheckBox { FieldFullName = new DalteRia.Toolkit.FldFullName("CUSTOMER", "CHANNELS") };
			// CHANNELS has three choices, so reading Checked on a box bound to it throws.
			Assert.Throws<System.ApplicationException>(() => channels.Checked);
		}

		[Fact]
		public void CalendarShowsTheDateAndStoresAPickedDay()
		{
			// The calendar's day argument counts days from 2000-01-01: 2020-01-20 is 7305 + 19 =
			// 7324, and the 15th of that month is 7319, five less.
			int day = (new System.DateTime(2020, 1, 20) - new System.DateTime(2000, 1, 1)).Days;
			GetAndPost("Customer.aspx", page => Assert.Matches("background-color:Silver[^>]*><a href=\"javascript:__doPostBack\\('calSince','" + (day - 5) + "'\\)\"[^>]*>15<", page),
				new[] { "__EVENTTARGET", "calSince", "__EVENTARGUMENT", day.ToString() },
				answer => Assert.Contains("<span id=\"valSince\">2020-01-20</span>", answer));
		}

		[Fact]
		public void ButtonsPostBackAndRaiseClickAndCommand()
		{
			GetAndPost("Buttons.aspx", page =>
			{
				Assert.Contains("onclick=\"__doPostBack(&#39;btnSave&#39;,&#39;&#39;)\"", page);
				Assert.Contains("href=\"javascript:__doPostBack(&#39;lnkDelete&#39;,&#39;&#39;)\"", page);
			}, new[] { "__EVENTTARGET", "btnSave", "__EVENTARGUMENT", "" },
				answer => Assert.Contains("<span id=\"lblHeard\">Click btnSave;Command Save;</span>", answer));
		}

		[Fact]
		public void ToolbarRaisesClickForThePostedItem()
		{
			GetAndPost("Buttons.aspx", page => Assert.Contains("id=\"tbrMain_Itemprint\" onclick=\"if(this.State=='Disabled')return;if (typeof(Page_ClientValidate) != 'function' || Page_ClientValidate()) __doPostBack('tbrMain','print')\">", page),
				new[] { "__EVENTTARGET", "tbrMain", "__EVENTARGUMENT", "print" },
				answer => Assert.Contains("<span id=\"lblHeard\">Toolbar PrintAll;</span>", answer));
		}

		[Fact]
		public void GridPagesTheCustomersAndEditsAClickedRowInItsTemplatesAndTheListKeysThem()
		{
			GetAndPost("Grid.aspx", page =>
			{
				// With two pages, customer 3's select link is not on the first page, while
				// customer 2's row is.
				Assert.Contains("PageCount=\"2\"", page);
				Assert.Contains("<tr RowKey=\"2\">", page);
				Assert.DoesNotContain("<td FieldName=\"NAME\" OnClick=\"__doPostBack(&#39;grdCustomers&#39;,&#39;_SELECTITEM=3&#39;)", page);
				Assert.Contains("<span id=\"lblKeys\">Keys 1;2;3</span>", page);
			}, (new[] { "__EVENTTARGET", "grdCustomers", "__EVENTARGUMENT", "_SELECTITEM=2" }, answer =>
				{
					Assert.Contains("<span id=\"lblSelected\">Selected 2</span>", answer);
					// After selecting row 2, its name is an input named after the third grid row,
					// while Ada's row stays a label; an empty name is then refused and Blaise P.
					// is saved.
					Assert.Contains("value=\"Blaise Pascal\" maxlength=\"30\" name=\"grdCustomers$ctl03$fldNAME\"", answer);
					Assert.Contains("fldNAME_0\">Ada Lovelace</span>", answer);
				}),
				(new[] { "grdCustomers$ctl03$fldNAME", "" }, answer => Assert.DoesNotContain("Saved", answer)),
				(new[] { "grdCustomers$ctl03$fldNAME", "Blaise P." }, answer => Assert.Contains("<span id=\"lblSelected\">Saved Blaise P.</span>", answer)));
		}

		[Fact]
		public void GridSortsOnAClickedTitleAndItsButtonColumnRaisesTheColumnsCommand()
		{
			// Posting the ctl03 header link sorts on VIP.
			GetAndPost("Grid.aspx", page => Assert.Contains("grdCustomers$ctl01$ctl03&#39;,&#39;&#39;)\">VIP</a>", page),
				(new[] { "__EVENTTARGET", "grdCustomers$ctl01$ctl03", "__EVENTARGUMENT", "" }, answer =>
				{
					// Ada, the current customer, is last by VIP mark: the grid shows her page.
					Assert.Contains("<tr RowKey=\"1\">", answer);
					Assert.DoesNotContain("<tr RowKey=\"2\">", answer);
				}),
				// Sorted by name, Carl's name emptied: the refused post shows his own row, whose next post saves him.
				(new[] { "__EVENTTARGET", "grdCustomers$ctl01$ctl01", "__EVENTARGUMENT", "" }, answer => Assert.Matches("<tr RowKey=\"1\">[\\s\\S]*<tr RowKey=\"2\">", answer)),
				// Ada opened, the next page ends the edit: no edit row over Carl.
				(new[] { "__EVENTTARGET", "grdCustomers", "__EVENTARGUMENT", "_SELECTITEM=1" }, answer => Assert.Contains("name=\"grdCustomers$ctl02$fldNAME\"", answer)),
				(new[] { "__EVENTTARGET", "grdCustomers$ctl05$ctl01", "__EVENTARGUMENT", "" }, answer =>
				{
					Assert.Contains("<tr RowKey=\"3\">", answer);
					Assert.DoesNotContain("$fldNAME\"", answer);
				}),
				(new[] { "__EVENTTARGET", "grdCustomers", "__EVENTARGUMENT", "_SELECTITEM=3" }, answer => Assert.Contains("value=\"Carl Gauss\" maxlength=\"30\"", answer)),
				(new[] { "grdCustomers$ctl02$fldNAME", "" }, answer =>
				{
					Assert.DoesNotContain("Saved", answer);
					Assert.Contains("value=\"3\" maxlength=\"6\" name=\"grdCustomers$ctl02$fldCUSTNO\"", answer);
					Assert.Contains("style=\"color:Red;\">Name: a value is required</span>", answer);
				}),
				// Renamed, he goes second: the edit row, where the next post goes, stays on him on the first page;
				// the data list below shows the customers as saved.
				(new[] { "grdCustomers$ctl02$fldNAME", "Adam Gauss" }, answer =>
				{
					Assert.Contains("PageIndex=\"0\"", answer);
					Assert.Contains("<span id=\"lblSelected\">Saved Adam Gauss</span>", answer);
					Assert.Contains("value=\"3\" maxlength=\"6\" name=\"grdCustomers$ctl03$fldCUSTNO\"", answer);
					Assert.Contains("<span id=\"lblKeys\">Keys 1;3;2</span>", answer);
				}),
				(new[] { "grdCustomers$ctl03$fldNAME", "Adam G." }, answer => Assert.Contains("<span id=\"lblSelected\">Saved Adam G.</span>", answer)));
			// A new host and repository: the button in the ctl03 row, customer 2's, raises the
			// column's Orders command with that key.
			GetAndPost("Grid.aspx", page => { }, new[] { "__EVENTTARGET", "grdCustomers$ctl03$ctl00", "__EVENTARGUMENT", "" },
				answer => Assert.Contains("<span id=\"lblSelected\">Command Orders 2</span>", answer));
		}

		[Fact]
		public void ButtonColumnWithADataFieldShowsEachRowsValueAndItsHeaderTextOnlyWhereItsPositionsSay()
		{
			var table = new System.Data.DataTable();
			table.Columns.Add("NAME");
			table.Rows.Add("Ada Lovelace");
			var grid = new System.Web.UI.WebControls.DataGrid { AutoGenerateColumns = false, ShowFooter = true, DataSource = table };
			// The button is drawn in the item and the footer only, so the row shows a name link,
			// the header is a plain cell and there are two anchors in all.
			grid.Columns.Add(new DalteRia.Toolkit.Web.ButtonColumnNP { DataTextField = "NAME", HeaderText = "Customers", ButtonPosition = DalteRia.Toolkit.Web.ButtonPositionE.Item | DalteRia.Toolkit.Web.ButtonPositionE.Footer });
			grid.DataBind();
			var html = new StringWriter();
			grid.RenderControl(new System.Web.UI.HtmlTextWriter(html));
			Assert.Contains(">Ada Lovelace</a>", html.ToString());
			Assert.Contains("<td>Customers</td>", html.ToString());
			Assert.Equal(2, Regex.Matches(html.ToString(), "<a[ >]").Count);
		}

		[Fact]
		public void ChoicesPageListsTheChoicesAndKeepsAPostedOne()
		{
			GetAndPost("Choices.aspx", page =>
			{
				Assert.Contains("<span id=\"atmTitle\">Orders</span>", page);
				Assert.Contains("<a id=\"atmHome\" href=\"Customer.aspx\">Orders</a>", page);
				Assert.Contains("name=\"atmOk\" value=\"OK\"", page);
				Assert.Contains("name=\"atmOkNP\" value=\"OK\"", page);
				Assert.Matches("<a id=\"atmOkLink\"[^>]*>OK</a>", page);
				Assert.Contains("name=\"cblStatus$0\" checked=\"checked\" value=\"A\"", page);
				Assert.Contains("value=\"1\" checked=\"checked\"", page);
				Assert.Contains("<option selected=\"selected\" value=\"O\">Open</option>", page);
				Assert.Matches("id=\"lstState\">\\s*<option value=\"O\">Open</option>\\s*<option selected=\"selected\" value=\"C\">", page);
			}, (new[] { "cblStatus$1", "I", "rblVip", "0", "ddlState", "C", "lstState", "O" }, answer =>
			{
				Assert.Contains("<span id=\"valStatus\">I</span>", answer);
				Assert.Contains("<span id=\"valVip\">0</span>", answer);
				Assert.Contains("<span id=\"valState0\">C</span>", answer);
				Assert.Contains("<span id=\"valState1\">O</span>", answer);
			}), (new[] { "cblStatus$1", "I", "rblVip", "0", "ddlState", "C", "lstState", "O" }, answer =>
			{
				Assert.Contains("<span id=\"valStatus\">I</span>", answer);
				Assert.Contains("name=\"cblStatus$1\" checked=\"checked\" value=\"I\"", answer);
			}));
		}

		[Fact]
		public void ContextMenuOpensFromItsLinksAndRaisesItemClickForAPostedItem()
		{
			GetAndPost("Menu.aspx", page =>
			{
				Assert.Contains("onclick=\"alert(&#39;Edit&#39;);\"", page);
				Assert.Contains("<td title=\"Delete the customer\">Delete</td>", page);
				Assert.Matches("<div [^>]*style=\"background-color:White;[^\"]*position:absolute;display:none;\"", page);
				// Four menu images open cmnCustomer by its id; posting delete as the event
				// argument raises the Delete item's click.
				Assert.Equal(4, Regex.Matches(page, "<img [^>]*src=\"/menu.gif\"[^>]*getElementById\\(&#39;cmnCustomer&#39;\\)").Count);
			}, new[] { "__EVENTTARGET", "cmnCustomer", "__EVENTARGUMENT", "delete" },
				answer => Assert.Contains("<span id=\"lblHeard\">Menu Delete</span>", answer));
		}

		[Fact]
		public void FilterFormReadsTheCustomersMatchingThePostedOperatorsAndValues()
		{
			GetAndPost("Filter.aspx", page =>
			{
				Assert.Contains("<option value=\"between\">between</option>", page);
				Assert.Contains("name=\"tblFilter$betCUSTNO\"", page);
			}, new[] { "tblFilter$comCUSTNO", "between", "tblFilter$fldCUSTNO", "1", "tblFilter$betCUSTNO", "2", "tblFilter$comNAME", "<>", "tblFilter$fldNAME", "*Ada*" },
				answer => Assert.Contains("<span id=\"lblFound\">CUSTNO BETWEEN '1' AND '2' AND NAME NOT LIKE '*Ada*': Blaise Pascal</span>", answer));
			GetAndPost("Filter.aspx", page => { },
				(new[] { "tblFilter$comVIP", "=", "tblFilter$fldVIP", "0", "tblFilter$comSINCE", "between", "tblFilter$fldSINCE", "2021/01/01", "tblFilter$betSINCE", "2022/12/31" },
					answer => Assert.Contains(": Blaise Pascal Carl Gauss</span>", answer)));
			// A between with an empty upper bound becomes CUSTNO >= '2'.
			GetAndPost("Filter.aspx", page => { }, new[] { "tblFilter$comCUSTNO", "between", "tblFilter$fldCUSTNO", "2", "tblFilter$betCUSTNO", "" },
				answer => Assert.Contains("<span id=\"lblFound\">CUSTNO >= '2': Blaise Pascal Carl Gauss", answer));
		}

		[Fact]
		public void PageWithAMasterFindsTheMastersControlByItsID()
		{
			// On a master page the label's id carries the content placeholder's prefix, and the
			// page still finds lblSite by its ID on the master.
			GetAndPost("Master.aspx", page => Assert.Contains("<span id=\"ctl00_cphMain_lblFound\">Found lblSite DalteRia sample; lblFound; missing True</span>", page),
				new string[0], answer => Assert.Contains("; lblFound; missing True</span>", answer));
		}
	}
}
