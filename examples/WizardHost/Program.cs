/*
 * Does Visual Studio's part and no more: writes the registry values an installation holds
 * (InstallDir pointing at the Install folder beside this program), builds the Visual Studio
 * stand-in around a project folder, and calls the wizards' and the add-in's entry points once
 * each, in Visual Studio's order. The wizards' own forms then show and take input. Afterwards it
 * prints what the project folder holds.
 *
 *   WizardHost typedinst|web|windows|aspnet|addin-update|addin-sync cs|vb item|project|web <folder>
 *
 * item: a new item in the existing project of <folder>; project: a new project made in <folder>;
 * web: a new project from a template under \Web\.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TemplateWizard;
using Microsoft.Win32;
using VsHost;

namespace WizardHost
{
	public static class Program
	{
		public const string InstallKey = @"SOFTWARE\Elvirio SQL\Rep++studio\07.00.000\InstallDir";

		public static string InstallDir { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Install"); } }

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length != 4)
			{
				Console.Error.WriteLine("usage: WizardHost typedinst|web|windows|aspnet|addin-update|addin-sync cs|vb item|project|web <folder>");
				return 2;
			}
			try
			{
				Run(args[0], args[1], args[2], Path.GetFullPath(args[3]));
			}
			catch (WizardCancelledException e)
			{
				Console.WriteLine("Cancelled: " + e.Message);
				return 1;
			}
			foreach (string f in Directory.GetFiles(args[3], "*", SearchOption.AllDirectories).OrderBy(f => f))
				Console.WriteLine(f.Substring(Path.GetFullPath(args[3]).Length + 1));
			return 0;
		}

		/// <summary>Runs one entry point on the project folder, as Visual Studio would.</summary>
		public static HostDte Run(string entry, string lang, string kind, string folder)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
				key.SetValue("", InstallDir);
			// The installation's public DLLs, which the wizards add to the projects they make.
			string bin = Path.Combine(InstallDir, "bin", "sdwin32", "V20", "public");
			Directory.CreateDirectory(bin);
			foreach (string dll in new[] { "sddnet", "sdfwwebcsnet", "DalteRia.Toolkit.V1", "DalteRia.Framework.Window.V2" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll + ".dll"), Path.Combine(bin, dll + ".dll"), true);
			var dte = new HostDte { TemplateDir = Path.Combine(InstallDir, "ProjectTemplates") };
			string language = lang == "vb" ? "VisualBasic" : "CSharp";
			switch (entry)
			{
			case "typedinst":
				RunTemplateWizard(dte, Create("DalteRia.VSNetWizard.TypedInst.Connect"), "TypedInstances", language, kind, folder,
					kind == "web" ? "WebApplication" : "ClassLibrary");
				break;
			case "windows":
				RunTemplateWizard(dte, new DalteRia.VSNetWizard.Windows.Connect(), "WindowsForm", language, kind, folder, "WindowsApplication");
				break;
			case "web":
			case "aspnet":
				RunWebWizard(dte, entry, lang, kind, folder);
				break;
			case "addin-update":
			case "addin-sync":
				RunAddIn(dte, OpenProject(dte, folder), entry == "addin-sync" ? "SyncAllTypedInstances" : "UpdateTypedInstances");
				break;
			default:
				throw new ArgumentException("Unknown entry point " + entry);
			}
			return dte;
		}

		static IWizard Create(string typeName)
		{
			return (IWizard)Activator.CreateInstance(typeof(DalteRia.VSNetWizard.Web.Connect).Assembly.GetType(typeName, true), true);
		}

		static HostProject OpenProject(HostDte dte, string folder)
		{
			string file = Directory.GetFiles(folder, "*.*proj").FirstOrDefault();
			if (file == null)
				throw new ArgumentException("No project file in " + folder);
			return dte.OpenProject(file);
		}

		/// <summary>
		/// A template with a wizard extension: RunStarted, then for an item ShouldAddProjectItem,
		/// for a project the project made from the template and ProjectFinishedGenerating.
		/// </summary>
		static void RunTemplateWizard(HostDte dte, IWizard wizard, string template, string language, string kind, string folder, string projectTemplate)
		{
			bool item = kind == "item";
			string web = kind == "web" ? @"Web\" : "";
			string templatePath = InstallDir + @"\" + (item ? "ItemTemplates" : "ProjectTemplates") + @"\" + web + language + @"\" + template + ".vstemplate";
			var replacements = new Dictionary<string, string>();
			HostProject project = null;
			if (item)
				project = OpenProject(dte, folder);
			else
			{
				replacements["$safeprojectname$"] = Path.GetFileName(folder);
				replacements["$destinationdirectory$"] = folder;
			}
			wizard.RunStarted(dte, replacements, item ? WizardRunKind.AsNewItem : WizardRunKind.AsNewProject, new object[] { templatePath });
			if (item)
				wizard.ShouldAddProjectItem(Path.Combine(folder, template + (language == "CSharp" ? ".cs" : ".vb")));
			else
			{
				string dir = Path.Combine(dte.TemplateDir, web.TrimEnd('\\'), language, projectTemplate);
				wizard.ProjectFinishedGenerating(dte.CreateProject(dir, replacements["$safeprojectname$"], folder));
			}
			wizard.RunFinished();
		}

		/// <summary>
		/// The web or ASP.NET wizard, as a .vsz runs it: for a new application the local web server's root is
		/// the runtime's HTML folder, as an installation sets it up; for an item, the folder's project.
		/// </summary>
		static void RunWebWizard(HostDte dte, string entry, string lang, string kind, string folder)
		{
			string html = new DalteRia.Application().Tool.GetDir(DalteRia.DirType.sdTemplateHTMLDir);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\InetStp"))
				key.SetValue("PathWWWRoot", Path.GetDirectoryName(html));
			bool item = kind == "item";
			string name = item ? OpenProject(dte, folder).Name : Path.GetFileName(folder);
			object[] context = item ? new object[] { "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", name, null, folder, "", "" }
				: new object[] { "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}", name, folder, "", false, "", false };
			object[] custom = { "LANGUAGE = " + (lang == "vb" ? "VB" : "CS"), "TYPE = " + (item ? "ITEM" : "APPLICATION") };
			var result = EnvDTE.wizardResult.wizardResultSuccess;
			EnvDTE.IDTWizard wizard = entry == "web" ? (EnvDTE.IDTWizard)new DalteRia.VSNetWizard.Web.Connect() : new DalteRia.VSNetWizard.ASPNet.Connect();
			wizard.Execute(dte, IntPtr.Zero, ref context, ref custom, ref result);
		}

		/// <summary>The add-in: connected, the project's TypedInstances folder selected, the command queried then run.</summary>
		static void RunAddIn(HostDte dte, HostProject project, string command)
		{
			var addin = new DalteRia.VSAddIn.RepPPVSAddIn();
			Array custom = new object[0];
			addin.OnConnection(dte, Extensibility.ext_ConnectMode.ext_cm_AfterStartup, new HostAddIn("DalteRia72.VSAddIn"), ref custom);
			HostProjectItem folder = Find(project.ProjectItems, "TypedInstances");
			if (folder != null)
				dte.Select(folder);
			string name = "DalteRia72.VSAddIn." + command;
			var status = EnvDTE.vsCommandStatus.vsCommandStatusUnsupported;
			object text = null;
			addin.QueryStatus(name, EnvDTE.vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Console.WriteLine(name + ": " + status);
			object varIn = null, varOut = null;
			bool handled = false;
			addin.Exec(name, EnvDTE.vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
		}

		public static HostProjectItem Find(HostProjectItems items, string name)
		{
			foreach (HostProjectItem i in items)
			{
				if (i.Name == name)
					return i;
				HostProjectItem found = Find(i.ProjectItems, name);
				if (found != null && i.IsFolder)
					return found;
			}
			return null;
		}
	}
}
