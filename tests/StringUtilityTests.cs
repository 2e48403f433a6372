/*
 * Starts the runtime in French and checks that SetControlText sets the texts of a form and a
 * button from their Names, while a label with no matching name keeps its text.
 */
using System.Windows.Forms;
using DalteRia.Toolkit;
using Xunit;

namespace DalteRia.Tests
{
	public class StringUtilityTests
	{
		[Fact]
		public void ControlTextsComeFromAtomsInTheProgramLanguage()
		{
			var app = Sample.Start(DalteRia.LanguageCode.French);
			var frm = new Form { Name = "frmMain", Text = "?" };
			var btn = new Button { Name = "btnOk", Text = "?" };
			var other = new Label { Name = "lblNone", Text = "keep" };
			frm.Controls.Add(btn);
			frm.Controls.Add(other);
			StringUtility.SetControlText(app, frm);
			Assert.Equal("Commandes", frm.Text);
			Assert.Equal("OK", btn.Text);
			Assert.Equal("keep", other.Text);
		}
	}
}
