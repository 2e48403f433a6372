/*
 * Runs the typed-instance wizard through FormDriver steps, once adding an item to a new project
 * and once creating a project from the template, then checks the files it wrote. Steps builds the
 * shared page sequence: past the first page, the connection, the card and group lists, an optional
 * namespace, and then Finish.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>The typed-instance wizard as a new item and as a project template.</summary>
	[Collection("runtime")]
	public class TypedInstWizardTests
	{
		static Func<bool>[] Steps(bool checkRefusal, string ns = null)
		{
			bool refused = false;
			// The second step records whether Next was disabled on the connection page; when
			// checkRefusal is set, the step before Finish asserts that it was.
			return new Func<bool>[] { Click("butNext"),
				Do(() => { var b = Find<System.Windows.Forms.Button>("butNext"); if (b == null || Find<System.Windows.Forms.Control>("txtConnection") == null) return false; refused = !b.Enabled; return true; }) }
				.Concat(Wizards.Connect())
				.Concat(new[] { Check("chkLstCards", "CUSTOMERS", "PRODUCTS") })
				// Back to the connection and on again: the cards come unchecked, to be checked afresh.
				.Concat(checkRefusal ? new[] { Click("butBack"), Click("butNext"), Check("chkLstCards", "CUSTOMERS", "PRODUCTS") } : new Func<bool>[0])
				.Concat(new[] { Check("chkLstGroups", "LOGINFO"), Click("butNext"),
					ns == null ? Do(() => true) : Set("txtNamespace", ns),
					Click("butNext"), Do(() => { Assert.True(!checkRefusal || refused); return true; }), Finish() }).ToArray();
		}

		[Theory]
		[InlineData("cs")]
		[InlineData("vb")]
		public void NewItemWritesTypedInstancesConfigAndAttribute(string lang)
		{
			Sample.Start();
			string dir = Wizards.NewProject(lang);
			string ext = lang == "cs" ? ".cs" : ".vb";
			FormDriver driver = Wizards.Run("typedinst", lang, "item", dir, Steps(true));
			// Done is also true when only the Finish step is left and it reports its click
			// handled.
			Assert.True(driver.Done);
			string ti = Path.Combine(dir, "TypedInstances");
			// Both checked cards and LOGINFO get their files, and so does I_GCCUSTOMER, although
			// no step checked CUSTOMER.
			foreach (string f in new[] { "I_CCCUSTOMERS", "CCCUSTOMERS", "I_CCPRODUCTS", "CCPRODUCTS", "I_GCLOGINFO", "GCLOGINFO", "I_GCCUSTOMER" })
				Assert.True(File.Exists(Path.Combine(ti, f + ext)), f);
			Assert.Contains("SAMPLE", File.ReadAllText(Path.Combine(ti, "TypedConfig.xml")));
			string info = Directory.GetFiles(dir, "AssemblyInfo" + ext, SearchOption.AllDirectories).Single();
			Assert.Contains("DalteRia.AssemblyIncludeTypes", File.ReadAllText(info));
		}

		[Theory]
		[InlineData("cs", "project", "TypedInstances")]
		[InlineData("vb", "web", "App_Code/TypedInstances")]
		public void ProjectTemplateWritesTypedInstancesIntoTheNewProject(string lang, string kind, string folder)
		{
			Sample.Start();
			string dir = Wizards.NewFolder("Store");
			Wizards.Run("typedinst", lang, kind, dir, Steps(false, "Store"));
			string ext = lang == "cs" ? ".cs" : ".vb";
			// The project file is named after the namespace Store, with the language's extension
			// followed by proj.
			Assert.True(File.Exists(Path.Combine(dir, "Store" + ext + "proj")));
			Assert.True(File.Exists(Path.Combine(dir, folder, "I_CCCUSTOMERS" + ext)));
			Assert.Contains("Store", File.ReadAllText(Path.Combine(dir, folder, "TypedConfig.xml")));
		}
	}
}
