using System;
using System.IO;
using VsHost;
using static DalteRia.Tests.FormDriver;

namespace DalteRia.Tests
{
	/// <summary>Project folders and wizard runs through WizardHost, with the dialogs driven.</summary>
	static class Wizards
	{
		public static string NewFolder(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "dalteria-prj-" + Guid.NewGuid().ToString("N"), name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>An existing project made from the host's class-library template.</summary>
		public static string NewProject(string lang, string name = "Shop", string template = null)
		{
			string dir = NewFolder(name);
			template = template ?? Path.Combine(lang == "vb" ? "VisualBasic" : "CSharp", "ClassLibrary");
			new HostDte().CreateProject(Path.Combine(WizardHost.Program.InstallDir, "ProjectTemplates", template.Replace('\\', Path.DirectorySeparatorChar)), name, dir);
			return dir;
		}

		/// <summary>Runs an entry point while the driver answers its forms; the driver's steps must all be used.</summary>
		public static FormDriver Run(string entry, string lang, string kind, string folder, params Func<bool>[] steps)
		{
			using (var driver = new FormDriver(steps))
			{
				try
				{
					WizardHost.Program.Run(entry, lang, kind, folder);
				}
				catch (Exception) when (driver.Error != null)
				{
				}
				if (driver.Error != null)
					throw new Exception("Driving the wizard failed; messages: " + string.Join(" | ", driver.Messages), driver.Error);
				return driver;
			}
		}

		/// <summary>The connection step filled with the sample program.</summary>
		public static Func<bool>[] Connect()
		{
			return new[] { Set("txtConnection", "SAMPLE"), Set("txtSystem", "DEMO"), Set("txtProgram", "ORDERS"), Set("txtUser", "demo"), Click("butNext") };
		}
	}
}
