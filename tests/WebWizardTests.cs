/*
 * Drives the web wizard through Wizards.Run with a fixed list of dialog steps, then checks the
 * files it writes and the MODHTMLFILE rows it records. Steps builds the shared sequence and
 * splices in each test's own mode steps. Every test calls Sample.Start first, then reads the
 * generated pages, project file and typed instances, and counts rows for module SALES through
 * HtmlFilesRecorded.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>The web wizard: a new web application, card forms and a group form.</summary>
	[Collection("runtime")]
	public class WebWizardTests
	{
		/// <summary>
		/// The mode steps go after the ninth step, which is the Next that leaves the connection
		/// page, and before the last two Next clicks and Finish, so they act on the page that
		/// chooses the form.
		/// </summary>
		static Func<bool>[] Steps(params Func<bool>[] modeStep)
		{
			// The refusal check on txtConnection runs before that field is set, so it sees the
			// field still empty.
			return new[] { Click("butNext"), Click("butNext"), NextRefusedWith("txtConnection"), Set("txtConnection", "SAMPLE"), Set("txtSystem", "DEMO"), Set("txtProgram", "ORDERS"),
				Set("txtUser", "demo"), Check("lstLanguage", "Default"), Click("butNext") }
				.Concat(modeStep).Concat(new[] { Click("butNext"), Click("butNext"), Finish() }).ToArray();
		}

		static int HtmlFilesRecorded(Application app)
		{
			// The module name is bound to the :MOD parameter, so only rows for SALES are counted.
			return Sample.Count(app, "SELECT COUNT(*) FROM MODHTMLFILE WHERE MODNAME = :MOD", "MOD", "SALES");
		}

		[Theory]
		[InlineData("cs")]
		[InlineData("vb")]
		public void NewApplicationIsMadeUnderTheWebRoot(string lang)
		{
			Sample.Start();
			// The "project" kind gets a fresh empty folder; the two Select steps pick CUSTOMERS as
			// the form and PRODUCTS for cboSBCard.
			FormDriver driver = Wizards.Run("web", lang, "project", Wizards.NewFolder("WebShop"), Steps(Select("cboGroupOrCard", "CUSTOMERS"), Select("cboSBCard", "PRODUCTS")));
			Assert.Empty(driver.Messages);
			// The output is read from the repository's html folder, under the system name DEMO
			// typed in Steps, not from the folder passed to Run.
			string dir = Path.Combine(Application.RepositoryDir, "html", "DEMO", "SALES");
			string ext = lang == "cs" ? ".cs" : ".vb";
			// The project file name adds "proj" to the extension, for example SALES.vbproj when
			// lang is "vb".
			string prj = File.ReadAllText(Path.Combine(dir, "SALES" + ext + "proj"));
			// Each reference is matched with its quotes, so a longer name that only contains it
			// does not pass.
			foreach (string reference in new[] { "sdfwwebcsnet", "sddnet", "DalteRia.Toolkit.V1" })
				Assert.Contains("\"" + reference + "\"", prj);
			Assert.Contains("indexCUSTOMERS.html", prj);
			Assert.True(Directory.Exists(Path.Combine(dir, "DalteRiaSession")));
			Assert.True(File.Exists(Path.Combine(dir, "SCUserDispatch" + ext)));
			Assert.Contains("*.rem", File.ReadAllText(Path.Combine(dir, "Web.config")));
			Assert.Contains("name=\"CUSTOMER.NAME\"", File.ReadAllText(Path.Combine(dir, "CUSTOMERSCUSTOMER.html")));
			Assert.Contains("PRODUCTS", File.ReadAllText(Path.Combine(dir, "indexCUSTOMERS.html")));
			Assert.True(File.Exists(Path.Combine(dir, "DalteRiaInternetFramework.xml")));
			Assert.True(File.Exists(Path.Combine(dir, "style.css")));
			Assert.True(File.Exists(Path.Combine(dir, "TypedInstances", "I_CCCUSTOMERS" + ext)));
			Assert.Equal(3, HtmlFilesRecorded(Application.GetApplication()));
		}

		[Fact]
		public void CardFormsGoIntoAnExistingProject()
		{
			Sample.Start();
			string dir = Wizards.NewProject("cs", "Shop", @"Web\CSharp\WebApplication");
			Wizards.Run("web", "cs", "item", dir, Steps(Select("cboGroupOrCard", "CUSTOMERS"), Select("cboSBCard", "PRODUCTS")));
			// The page name is passed as the assertion message, so a failure names the missing
			// file.
			foreach (string page in new[] { "CUSTOMERSCUSTOMER", "CUSTOMERSORDERS", "CUSTOMERSORDLINE", "indexCUSTOMERS" })
				Assert.True(File.Exists(Path.Combine(dir, page + ".html")), page);
			Assert.True(File.Exists(Path.Combine(dir, "TypedInstances", "I_CCCUSTOMERS.cs")));
			Assert.Equal(3, HtmlFilesRecorded(Application.GetApplication()));
		}

		[Fact]
		public void GroupFormGoesThroughATemporaryCard()
		{
			Sample.Start();
			string dir = Wizards.NewProject("vb", "Shop", @"Web\VisualBasic\WebApplication");
			// The radio button step returns false while radGroup cannot be found, and true once it
			// has been checked.
			Wizards.Run("web", "vb", "item", dir, Steps(Do(() => { var r = Find<System.Windows.Forms.RadioButton>("radGroup"); if (r == null) return false; r.Checked = true; return true; }),
				Select("cboGroupOrCard", "ORDERS")));
			Assert.Contains("name=\"ORDERS.AMOUNT\"", File.ReadAllText(Path.Combine(dir, "$DUMMYORDERS.html")));
			Assert.True(File.Exists(Path.Combine(dir, "TypedInstances", "I_GCORDERS.vb")));
			// After the run, the application no longer holds a card named $DUMMY, although a page
			// with that prefix was written.
			Assert.Null(Application.GetApplication().Cards["$DUMMY"]);
		}
	}
}
