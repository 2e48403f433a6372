/*
 * Drives the Windows wizard through Wizards.Run and checks the generated designer files,
 * resources, start form and, for C#, that the project compiles. The tests build their step lists
 * from Connect, the card or group choice, optional field configuration, and FinishWindows. A new
 * application goes into an empty folder. An item goes into a project that WindowsProject creates
 * from a host template.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>The Windows wizard: a new application, a card form, a group form.</summary>
	[Collection("runtime")]
	public class WindowsWizardTests
	{
		/// <summary>
		/// Unqualified calls to Connect in this class resolve here, not to Wizards.Connect, which
		/// clicks butNext and makes no refusal check.
		/// </summary>
		static Func<bool>[] Connect()
		{
			return new[] { Click("cmdNext"), NextRefusedWith("txtConnection"), Set("txtConnection", "SAMPLE"), Set("txtSystem", "DEMO"),
				Set("txtProgram", "ORDERS"), Set("txtUser", "demo"), Click("cmdNext") };
		}

		/// <summary>The first form of the tree selected, as a click on it does.</summary>
		static Func<bool> SelectForm()
		{
			// Returns false while the tree is missing or has no nodes, so no node is selected
			// before the forms are listed.
			return Do(() => { var t = Find<TreeView>("TreeView1"); if (t == null || t.Nodes.Count == 0) return false; t.SelectedNode = t.Nodes[0]; return true; });
		}

		/// <summary>The field configuration dialog on the first form of the tree: fields aligned right.</summary>
		static Func<bool>[] ConfigureFields()
		{
			// SelectForm comes first so that cmdFldConfig3 opens the dialog for the selected form.
			return new[] { SelectForm(), Click("cmdFldConfig3"), Choose("optRight"), Click("btnOk") };
		}

		/// <summary>
		/// The Windows wizard's finish button is passed by name, as cmdFinish.
		/// </summary>
		static Func<bool> FinishWindows() { return Finish("cmdFinish"); }

		/// <summary>The errors of a generated C# project compiled against the references the wizard writes into it.</summary>
		static string[] CompileProject(string dir)
		{
			// The framework assemblies are listed by file name; the three project assemblies are
			// given by the paths they were loaded from.
			var options = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Data.dll", "System.Windows.Forms.dll", "System.Drawing.dll",
				typeof(Application).Assembly.Location, typeof(DalteRia.Toolkit.Window.FldTextBox).Assembly.Location, typeof(DalteRia.Framework.Window.CardGroupHandler).Assembly.Location });
			var provider = new Microsoft.CSharp.CSharpCodeProvider();
			var result = provider.CompileAssemblyFromFile(options, Directory.GetFiles(dir, "*.cs", SearchOption.AllDirectories));
			// Warnings are dropped, so an empty array means the project compiled.
			return result.Errors.Cast<System.CodeDom.Compiler.CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()).ToArray();
		}

		[Theory]
		[InlineData("cs")]
		[InlineData("vb")]
		public void NewApplicationWritesItsFormsWithTheFieldControls(string lang)
		{
			Sample.Start();
			string dir = Wizards.NewFolder("Desk");
			Wizards.Run("windows", lang, "project", dir, Connect()
				.Concat(new[] { Select("cboCards", "CUSTOMERS"), Select("cboSBCards", "PRODUCTS"), Click("cmdNext") })
				.Concat(ConfigureFields())
				.Concat(new[] { Click("cmdNext"), Click("cmdNext"), FinishWindows() }).ToArray());
			string ext = lang == "cs" ? ".cs" : ".vb";
			// The form file is named after the card, so CUSTOMERS gives frmCUSTOMER.Designer.cs or
			// .vb.
			string designer = File.ReadAllText(Path.Combine(dir, "frmCUSTOMER.Designer" + ext));
			foreach (string fld in new[] { "NAME", "STATUS", "SINCE" })
				Assert.Contains("\"" + fld + "\"", designer);
			// Right alignment comes from the optRight choice in ConfigureFields.
			Assert.Contains("HorizontalAlignment.Right", designer);
			Assert.True(File.Exists(Path.Combine(dir, "App_GlobalResources", "DalteRiaInfo.resx")));
			Assert.True(File.Exists(Path.Combine(dir, "TypedInstances", "TypedConfig.xml")));
			// The start form is looked up in Program.cs for C#, and in My
			// Project\Application.myapp for VB.
			string main = lang == "cs" ? File.ReadAllText(Path.Combine(dir, "Program.cs")) : File.ReadAllText(Path.Combine(dir, "My Project", "Application.myapp"));
			Assert.Contains("frmCUSTOMERMain", main);
			// Only C# is compiled, because CompileProject uses the C# code provider.
			if (lang == "cs")
				Assert.Empty(CompileProject(dir));
		}

		static string WindowsProject(string lang)
		{
			// The template path follows the language, for example "vb" gives
			// VisualBasic\WindowsApplication.
			return Wizards.NewProject(lang, "Desk", (lang == "vb" ? "VisualBasic" : "CSharp") + @"\WindowsApplication");
		}

		[Fact]
		public void CardFormGoesIntoAnExistingProject()
		{
			Sample.Start();
			string dir = WindowsProject("cs");
			FormDriver driver = Wizards.Run("windows", "cs", "item", dir, Connect()
				.Concat(new[] { Select("cboCards", "PRODUCTS"), Select("cboSBCards", "CUSTOMERS"), Click("cmdNext"), SelectForm(), Click("cmdNext"), Click("cmdNext"), FinishWindows() }).ToArray());
			Assert.Empty(driver.Messages);
			Assert.Contains("fldLABEL", File.ReadAllText(Path.Combine(dir, "frmPRODUCT.Designer.cs")));
			Assert.Empty(CompileProject(dir));
			Assert.Contains("frmPRODUCTMain", File.ReadAllText(Path.Combine(dir, "Program.cs")));
		}

		[Fact]
		public void GroupFormGoesIntoAnExistingProject()
		{
			Sample.Start();
			string dir = WindowsProject("vb");
			FormDriver driver = Wizards.Run("windows", "vb", "item", dir, Connect()
				.Concat(new[] { Choose("optGroupForm"), Select("cboCards", "ORDERS"), Click("cmdNext"), Click("cmdNext"), Click("cmdNext"), FinishWindows() }).ToArray());
			Assert.Empty(driver.Messages);
			string designer = File.ReadAllText(Path.Combine(dir, "frmORDERS.Designer.vb"));
			Assert.Contains("fldAMOUNT", designer);
			Assert.True(File.Exists(Path.Combine(dir, "TypedInstances", "I_GCORDERS.vb")));
		}
	}
}
