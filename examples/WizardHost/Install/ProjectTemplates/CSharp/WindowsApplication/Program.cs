using System;
using System.Windows.Forms;

namespace $safeprojectname$
{
	static class Program
	{
		/// <summary>
		/// The application's entry point.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Form1());
		}
	}
}
