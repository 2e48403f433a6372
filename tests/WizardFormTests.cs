using System;
using System.Windows.Forms;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The wizard's forms open with their resources.</summary>
	[Collection("runtime")]
	public class WizardFormTests
	{
		[Theory]
		[InlineData("DalteRia.VSNetWizard.TypedInst.frmMain")]
		[InlineData("DalteRia.VSNetWizard.Web.frmMain")]
		[InlineData("DalteRia.VSNetWizard.Web.frmStep1")]
		[InlineData("DalteRia.VSNetWizard.Windows.frmMain")]
		public void FormConstructsAndShows(string typeName)
		{
			Type type = typeof(DalteRia.VSNetWizard.Web.Connect).Assembly.GetType(typeName, true);
			using (var frm = (Control)Activator.CreateInstance(type, true))
			{
				frm.Show();
				Assert.True(frm.Visible);
			}
		}
	}
}
