using System;
using System.Windows.Forms;

namespace $safeprojectname$
{
	/// <summary>
	/// The application's first form.
	/// </summary>
	public class Form1 : Form
	{
		public Form1()
		{
			Text = "Form1";
		}
	}
}
