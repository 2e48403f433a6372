using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>The ASP.NET wizard (Z12): pages and code-behind from a template description.</summary>
	[Collection("runtime")]
	public class AspNetWizardTests
	{
		static Func<bool>[] Steps(params Func<bool>[] modeSteps)
		{
			string template = null;
			return Wizards.Connect()
				.Concat(new[] {
					Do(() => { var t = Find<TextBox>("txtTemplate"); if (t == null) return false; template = t.Text; t.Text = template + ".missing"; return true; }),
					Click("butNext"),
					Do(() => { Find<TextBox>("txtTemplate").Text = template; return true; }),
					Click("butNext") })
				.Concat(modeSteps)
				.Concat(new[] { Click("butNext"), Click("butNext"), Finish() }).ToArray();
		}

		static void AssertSite(string dir, FormDriver driver, string page, string ext)
		{
			Assert.Contains(driver.Messages, m => m.Contains(".missing"));
			Assert.True(File.Exists(Path.Combine(dir, page + ".aspx")), string.Join(" | ", driver.Messages));
			string aspx = File.ReadAllText(Path.Combine(dir, page + ".aspx"));
			Assert.DoesNotContain("$$", aspx);
			Assert.Contains("reptk:FldTextBox", aspx);
			string code = File.ReadAllText(Path.Combine(dir, page + ".aspx" + ext)).ToLower();
			Assert.Contains("namespace site", code);
			Assert.Contains("class " + page.ToLower(), code);
			Assert.True(File.Exists(Path.Combine(dir, "Bin", "DalteRia.Toolkit.V1.dll")));
			Assert.Contains("sddnet, Version=7.2.0.0", File.ReadAllText(Path.Combine(dir, "Web.Config")));
		}

		[Fact]
		public void CSharpApplicationGetsAPagePerGroupOfTheCard()
		{
			Sample.Start();
			string dir = Wizards.NewFolder("Site");
			FormDriver driver = Wizards.Run("aspnet", "cs", "project", dir, Steps(Select("cboGroupOrCard", "CUSTOMERS"), Select("cboSBCard", "PRODUCTS")));
			AssertSite(dir, driver, "CUSTOMER", ".cs");
			Assert.Contains("fldAMOUNT", File.ReadAllText(Path.Combine(dir, "ORDERS.aspx")));
			Assert.True(File.Exists(Path.Combine(dir, "ORDLINE.aspx.cs")));
		}

		[Fact]
		public void VisualBasicGroupPageGoesIntoAnExistingSite()
		{
			Sample.Start();
			string dir = Wizards.NewProject("vb", "Site", @"Web\VisualBasic\WebApplication");
			FormDriver driver = Wizards.Run("aspnet", "vb", "item", dir, Steps(Choose("radGroup"), Select("cboGroupOrCard", "ORDERS")));
			AssertSite(dir, driver, "ORDERS", ".vb");
		}
	}
}
