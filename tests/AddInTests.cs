/*
 * Tests of the add-in, run against a hosted DTE. ProjectWithTypedInstances starts the sample,
 * creates a C# project with the wizard and runs the typed-instance wizard on the CUSTOMERS card.
 * The first test connects the add-in and checks its commands and their status for each selection.
 * The other two edit the repository definition DEMO.ORDERS.xml, then run the add-in's update or
 * sync through WizardHost and check which generated files appear, change or disappear.
 */
using System;
using System.IO;
using System.Linq;
using DalteRia.VSAddIn;
using VsHost;
using Xunit;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>The add-in: its commands, updating and synchronising typed instances.</summary>
	[Collection("runtime")]
	public class AddInTests
	{
		const string Update = "DalteRia72.VSAddIn.UpdateTypedInstances", Sync = "DalteRia72.VSAddIn.SyncAllTypedInstances";

		/// <summary>A project with typed instances of the CUSTOMERS card, made by the wizard.</summary>
		static string ProjectWithTypedInstances()
		{
			Sample.Start();
			string dir = Wizards.NewProject("cs");
			// Wizard steps: Next, the connection pages, tick CUSTOMERS in the card list, two more
			// Next clicks, then Finish.
			Wizards.Run("typedinst", "cs", "item", dir, new[] { Click("butNext") }.Concat(Wizards.Connect())
				.Concat(new[] { Check("chkLstCards", "CUSTOMERS"), Click("butNext"), Click("butNext"), Finish() }).ToArray());
			return Path.Combine(dir, "TypedInstances");
		}

		[Fact]
		public void CommandsAreRegisteredAndShownOnATypedInstancesFolderOnly()
		{
			string ti = ProjectWithTypedInstances();
			var dte = new HostDte();
			HostProject prj = dte.OpenProject(Directory.GetFiles(Path.GetDirectoryName(ti), "*.csproj").Single());
			var addin = new RepPPVSAddIn();
			Array custom = new object[0];
			addin.OnConnection(dte, Extensibility.ext_ConnectMode.ext_cm_UISetup, new HostAddIn("DalteRia72.VSAddIn"), ref custom);
			// Order matters: exactly these two commands, with Update registered before Sync.
			Assert.Equal(new[] { Update, Sync }, dte.Commands.Cast<HostCommand>().Select(c => c.Name));

			Func<EnvDTE.vsCommandStatus> status = () =>
			{
				var st = EnvDTE.vsCommandStatus.vsCommandStatusUnsupported;
				object text = null;
				addin.QueryStatus(Update, EnvDTE.vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref st, ref text);
				return st;
			};
			// A TypedInstances folder makes the command supported and enabled; any other item,
			// such as AssemblyInfo.cs, keeps it supported but invisible.
			dte.Select(WizardHost.Program.Find(prj.ProjectItems, "TypedInstances"));
			Assert.Equal(EnvDTE.vsCommandStatus.vsCommandStatusSupported | EnvDTE.vsCommandStatus.vsCommandStatusEnabled, status());
			dte.Select(WizardHost.Program.Find(prj.ProjectItems, "AssemblyInfo.cs"));
			Assert.Equal(EnvDTE.vsCommandStatus.vsCommandStatusSupported | EnvDTE.vsCommandStatus.vsCommandStatusInvisible, status());
		}

		[Fact]
		public void UpdateRewritesAChangedFileOnly()
		{
			string ti = ProjectWithTypedInstances();
			string order = Path.Combine(ti, "I_GCORDERS.cs"), line = Path.Combine(ti, "I_GCORDLINE.cs");
			// The line file gets an old write time; if update rewrote it, the time would change
			// and the check below would fail.
			File.SetLastWriteTimeUtc(line, new DateTime(2020, 1, 1));
			string def = Path.Combine(Application.RepositoryDir, "DEMO.ORDERS.xml");
			// Adds a REMARK field just before ORDDATE in the definition, so only the orders type
			// changes.
			File.WriteAllText(def, File.ReadAllText(def).Replace("<field name=\"ORDDATE\"", "<field name=\"REMARK\" type=\"String\" size=\"20\" />\n    <field name=\"ORDDATE\""));

			WizardHost.Program.Run("addin-update", "cs", "item", Path.GetDirectoryName(ti));
			Assert.Contains("REMARK", File.ReadAllText(order));
			Assert.Equal(new DateTime(2020, 1, 1), File.GetLastWriteTimeUtc(line));
			// Update only refreshes types already generated; it adds no file for the PRODUCTS
			// card.
			Assert.False(File.Exists(Path.Combine(ti, "I_CCPRODUCTS.cs")));
		}

		[Fact]
		public void SyncGeneratesEveryTypeAndDropsObsoleteGeneratedFiles()
		{
			string ti = ProjectWithTypedInstances();
			// The obsolete file has the generated I_ prefix and a copied body, while the user file
			// lacks the prefix; sync must delete the first and keep the second.
			string obsolete = Path.Combine(ti, "I_GCGONE.cs"), user = Path.Combine(ti, "GCGONE.cs");
			File.WriteAllText(obsolete, File.ReadAllText(Path.Combine(ti, "I_GCORDERS.cs")));
			File.WriteAllText(user, "// user code");
			string def = Path.Combine(Application.RepositoryDir, "DEMO.ORDERS.xml");
			// Giving PRODUCTS the class Vendor makes the expected card files I_CCVendor and
			// CCVendor.
			File.WriteAllText(def, File.ReadAllText(def).Replace("<card name=\"PRODUCTS\"", "<card name=\"PRODUCTS\" class=\"Vendor\""));

			WizardHost.Program.Run("addin-sync", "cs", "item", Path.GetDirectoryName(ti));
			// The assertions below must hold after a second sync as well.
			WizardHost.Program.Run("addin-sync", "cs", "item", Path.GetDirectoryName(ti));
			foreach (string f in new[] { "I_CCVendor", "CCVendor", "I_GCPRODUCT", "I_GCLOGINFO" })
				Assert.True(File.Exists(Path.Combine(ti, f + ".cs")), f);
			Assert.False(File.Exists(obsolete));
			Assert.True(File.Exists(user));
		}
	}
}
