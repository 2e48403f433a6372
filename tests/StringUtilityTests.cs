using System.Windows.Forms;
using DalteRia.Toolkit;
using Xunit;
using SK = DalteRia.Toolkit.StringUtility.SearchTypeE;

namespace DalteRia.Tests
{
	public class StringUtilityTests
	{
		[Fact]
		public void KeywordIsFoundOutsideQuotesAndCommentsOnly()
		{
			string text = "x = \"end\" <!-- end --> ( end ) END ;";
			int pos;
			int after = StringUtility.StrFindKeyword(text, 0, out pos, "end",
				SK.SK_IGNORE_CASE | SK.SK_NOT_IN_DOUBLE_QUOTE | SK.SK_NOT_IN_COMMENT | SK.SK_NOT_IN_PARENTHESES);
			Assert.Equal(text.IndexOf("END"), pos);
			Assert.Equal(pos + 3, after);

			Assert.Equal(-1, StringUtility.StrFindKeyword("'end'", 0, out pos, "end", SK.SK_NOT_IN_SIMPLE_QUOTE));
			Assert.Equal(-1, StringUtility.StrFindKeyword("append", 0, out pos, "end", SK.SK_NON_ALNUM_BEFORE));
		}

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
