/*
 * The Toolkit's example: a WinForms program on the sample repository (DALTERIA_REPOSITORY), one
 * menu entry a job. Each entry only creates and joins the Toolkit's classes, as an application
 * would, and shows what they give.
 */
using System;
using System.Windows.Forms;
using DalteRia;

namespace ToolkitSample
{
	public static class Program
	{
		/// <summary>Starts the sample program on the repository's SAMPLE connection.</summary>
		public static DalteRia.Application Start()
		{
			DalteRia.Application app = DalteRia.Application.Create();
			if (app.Init("DEMO", "ORDERS", "SAMPLE", Environment.UserName, "", LanguageCode.Neutral, 0) != 0)
				throw new ApplicationException("The sample program could not start: is DALTERIA_REPOSITORY the sample repository?");
			return app;
		}

		[STAThread]
		public static void Main()
		{
			DalteRia.Application app = Start();
			var menu = new MenuStrip();
			var data = new ToolStripMenuItem("&Data helpers");
			menu.Items.Add(data);
			foreach (var job in DataJobs.All)
			{
				var j = job;
				data.DropDownItems.Add(j.Key, null, delegate { Show(j.Key, DataJobs.Run(app, j.Key)); });
			}
			var controls = new ToolStripMenuItem("&Controls");
			menu.Items.Add(controls);
			foreach (var job in ControlForms.All)
			{
				var j = job;
				controls.DropDownItems.Add(j.Key, null, delegate { j.Value(app).Show(); });
			}
			var main = new Form { Name = "frmMain", Text = "Toolkit sample", Width = 600, Height = 400, MainMenuStrip = menu };
			main.Controls.Add(menu);
			DalteRia.Toolkit.StringUtility.SetControlText(app, main);
			string layout = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ToolkitSample.layout.xml");
			ControlForms.Layout = new DalteRia.Toolkit.Window.UIConfigurationHelper(layout) { AttachedForm = main };
			System.Windows.Forms.Application.Run(main);
		}

		/// <summary>A job's result in a window of its own.</summary>
		static void Show(string title, string text)
		{
			var frm = new Form { Text = title, Width = 800, Height = 600 };
			frm.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n") });
			frm.Show();
		}
	}
}
