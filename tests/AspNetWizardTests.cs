/*
 * Tests that drive the ASP.NET generation wizard through its pages and then check the site it
 * writes to disk. Steps builds the list of step delegates that the wizard runner plays in order.
 * The list holds the connection steps, then a template path with ".missing" appended and a Next,
 * then the real path and a Next, then the steps for one mode, then two Nexts and Finish. The local
 * template is shared by the first and third of the template steps, so those steps must run in that
 * order. AssertSite checks the error for the bad path and the generated page, code-behind, toolkit
 * assembly and Web.config.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>The ASP.NET wizard: pages and code-behind from a template description.</summary>
	[Collection("runtime")]
	public class AspNetWizardTests
	{
		/// <summary>A copy of the template description beside it that also lists a parsed file of its own.</summary>
		static string WithExtraParsedFile(string template)
		{
			// The copy goes in a new folder with a GUID name beside the template's own folder. For
			// example, C:\t\web\site.xml is copied as C:\t\<guid>\site.xml, so the original folder
			// is left as it was.
			string dir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(template)), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string f in Directory.GetFiles(Path.GetDirectoryName(template)))
				File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			File.WriteAllText(Path.Combine(dir, "Extra.txt"), "extra");
			string copy = Path.Combine(dir, Path.GetFileName(template));
			// Replace acts on every occurrence of "<Files>". Each one gets an entry for Extra.txt
			// with parsetext set, placed right after the opening tag.
			File.WriteAllText(copy, File.ReadAllText(template).Replace("<Files>", "<Files>\n    <File fullname=\"./Extra.txt\" parsetext=\"true\" />"));
			return copy;
		}

		static Func<bool>[] Steps(bool extraFile, params Func<bool>[] modeSteps)
		{
			// The first step assigns this and the third step reads it back. If the wrong path were
			// typed first, the wizard would reject it. The later step then puts the real path
			// back.
			string template = null;
			// The template box is filled in two rounds. The path with ".missing" appended must
			// give a message and leave the wizard on the same page. The real path then lets Next
			// go on.
			return Wizards.Connect()
				.Concat(new[] {
					Do(() => { var t = Find<TextBox>("txtTemplate"); if (t == null) return false; template = extraFile ? WithExtraParsedFile(t.Text) : t.Text; t.Text = template + ".missing"; return true; }),
					Click("butNext"),
					Do(() => { Find<TextBox>("txtTemplate").Text = template; return true; }),
					Click("butNext") })
				.Concat(modeSteps)
				.Concat(new[] { Click("butNext"), Click("butNext"), Finish() }).ToArray();
		}

		static void AssertSite(string dir, FormDriver driver, string page, string ext)
		{
			// This is the message left by the first, failing template step in Steps.
			Assert.Contains(driver.Messages, m => m.Contains(".missing"));
			Assert.True(File.Exists(Path.Combine(dir, page + ".aspx")), string.Join(" | ", driver.Messages));
			string aspx = File.ReadAllText(Path.Combine(dir, page + ".aspx"));
			// The page file must not contain "$$", whatever the template puts around the generated
			// markup.
			Assert.DoesNotContain("$$", aspx);
			Assert.Contains("reptk:FldTextBox", aspx);
			// The code-behind is lowercased so that one check covers both C# and Visual Basic. VB
			// writes "Namespace Site" and "Class ORDERS".
			string code = File.ReadAllText(Path.Combine(dir, page + ".aspx" + ext)).ToLower();
			Assert.Contains("namespace site", code);
			Assert.Contains("class " + page.ToLower(), code);
			Assert.True(File.Exists(Path.Combine(dir, "Bin", "DalteRia.Toolkit.V1.dll")));
			// Single requires exactly one file whose name is web.config in any casing. The next
			// assert then requires the exact casing "Web.config".
			string config = Directory.GetFiles(dir).Single(f => Path.GetFileName(f).ToLower() == "web.config");
			Assert.Equal("Web.config", Path.GetFileName(config));
			Assert.Contains("sddnet, Version=7.2.0.0", File.ReadAllText(config));
		}

		[Fact]
		public void CSharpApplicationGetsAPagePerGroupOfTheCard()
		{
			Sample.Start();
			string dir = Wizards.NewFolder("Site");
			// This is project mode in C#, with a group-or-card and a second card chosen. The site
			// must get a page for CUSTOMER and also pages for ORDERS and ORDLINE.
			FormDriver driver = Wizards.Run("aspnet", "cs", "project", dir, Steps(false, Select("cboGroupOrCard", "CUSTOMERS"), Select("cboSBCard", "PRODUCTS")));
			AssertSite(dir, driver, "CUSTOMER", ".cs");
			Assert.Contains("fldAMOUNT", File.ReadAllText(Path.Combine(dir, "ORDERS.aspx")));
			Assert.True(File.Exists(Path.Combine(dir, "ORDLINE.aspx.cs")));
		}

		[Fact]
		public void VisualBasicGroupPageGoesIntoAnExistingSite()
		{
			Sample.Start();
			string dir = Wizards.NewProject("vb", "Site", @"Web\VisualBasic\WebApplication");
			// This is item mode in Visual Basic, added into an existing web application. The
			// template copy lists Extra.txt as a parsed file.
			FormDriver driver = Wizards.Run("aspnet", "vb", "item", dir, Steps(true, Choose("radGroup"), Select("cboGroupOrCard", "ORDERS")));
			AssertSite(dir, driver, "ORDERS", ".vb");
			// Extra.txt is parsed as text, and it reaches the site with its content "extra"
			// unchanged.
			Assert.Equal("extra", File.ReadAllText(Path.Combine(dir, "Extra.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "App_Code", "TypedInstances", "I_GCORDERS.vb")));
			Assert.True(File.Exists(Path.Combine(dir, "App_GlobalResources", "DalteRiaInfo.resx")));
		}
	}
}
