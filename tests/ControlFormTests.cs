using System.Linq;
using System.Windows.Forms;
using DalteRia.Toolkit.Window;
using ToolkitSample;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The ToolkitSample's control forms (T1-T3, T13).</summary>
	[Collection("runtime")]
	public class ControlFormTests
	{
		static T Find<T>(Form frm, string name) where T : Control { return (T)frm.Controls.Find(name, true).Single(); }

		[Fact]
		public void FieldControlsShowTheCustomerAndFollowAnEdit()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.FieldControls(app))
			{
				frm.Show();
				Assert.Equal("Ada Lovelace", Find<FldTextBox>(frm, "txtName2").Text);
				Assert.Equal(3, Find<FldComboBox>(frm, "cboStatus").Items.Count);
				Assert.Equal(3, Find<FldListBox>(frm, "lstChannels").Items.Count);
				Assert.True(Find<FldCheckBox>(frm, "chkVip").Checked);
				Assert.True(Find<FldRadioButton>(frm, "optActive").Checked);

				Find<FldTextBox>(frm, "txtName").Text = "Ada King";
				Assert.Equal("Ada King", app.Field("CUSTOMER", "NAME").Value);
				Assert.Equal("Ada King", Find<FldTextBox>(frm, "txtName2").Text);

				Find<FldRadioButton>(frm, "optInactive").Checked = true;
				Assert.Equal("I", app.Field("CUSTOMER", "STATUS").Value);
				Assert.False(Find<FldRadioButton>(frm, "optActive").Checked);
			}
		}

		[Fact]
		public void LabelsShowThePromptAndTheValueAndMarkAnUnknownField()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.Labels(app))
			{
				frm.Show();
				Assert.Equal("Name", Find<FldLabel>(frm, "lblName").Text);
				Assert.Equal("Ada Lovelace", Find<FldValue>(frm, "valName").Text);
				Assert.Equal("[? CUSTOMER.NICKNAME ?]", Find<FldLabel>(frm, "lblUnknown").Text);
			}
		}

		[Fact]
		public void ErrorMarksGoOnTheControlsOfAFailingFieldAndClear()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.ErrorMarks(app))
			{
				frm.Show();
				var provider = (FldErrorProvider)frm.Tag;
				app.Field("CUSTOMER", "NAME").Value = "";
				Find<Button>(frm, "btnCheck").PerformClick();
				Assert.Equal("Name: a value is required", provider.GetError(Find<FldTextBox>(frm, "txtName")));
				Assert.Equal("", provider.GetError(Find<FldTextBox>(frm, "txtSince")));
				Find<Button>(frm, "btnClear").PerformClick();
				Assert.Equal("", provider.GetError(Find<FldTextBox>(frm, "txtName")));
			}
		}

		[Fact]
		public void PickedProductsBecomeOrderLinesNumberedOnByTen()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.PickProducts(app))
			{
				frm.Show();
				var products = Find<ListViewGInst>(frm, "lvProducts");
				var lines = Find<ListViewGInst>(frm, "lvLines");
				Assert.False(Find<Button>(frm, "btnAdd").Enabled);
				products.Items[0].Selected = true;
				products.Items[2].Selected = true;
				Find<Button>(frm, "btnAdd").PerformClick();

				Assert.Equal(new[] { "P2" }, products.Items.Cast<ListViewItem>().Select(i => i.Text));
				GroupInstance ginst = lines.GroupInstance;
				Assert.Equal(4, ginst.LineCount);
				Assert.Equal(new[] { "30", "P1", "40", "P3" }, new[] { ginst.GetFieldValue(app.Groups["ORDLINE"].Fields["LINENO"], 2, false),
					ginst.GetFieldValue(app.Groups["ORDLINE"].Fields["PRODNO"], 2, false), ginst.GetFieldValue(app.Groups["ORDLINE"].Fields["LINENO"], 3, false),
					ginst.GetFieldValue(app.Groups["ORDLINE"].Fields["PRODNO"], 3, false) });

				foreach (ListViewItem item in lines.Items)
					item.Selected = item.Index == 0;
				Find<Button>(frm, "btnRemove").PerformClick();
				Assert.Equal(3, lines.Items.Count);
				Assert.Equal(2, products.Items.Count);
			}
		}

		[Fact]
		public void ToolbarDrawsADisabledButtonFromTheSecondHalfOfItsImages()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.Toolbar(app))
			{
				frm.Show();
				var bar = Find<ToolBarExt>(frm, "tbrMain");
				bar.Refresh();
				System.Windows.Forms.Application.DoEvents();
				using (var shot = new System.Drawing.Bitmap(bar.Width, bar.Height))
				{
					using (var g = System.Drawing.Graphics.FromImage(shot))
						g.CopyFromScreen(bar.PointToScreen(System.Drawing.Point.Empty), System.Drawing.Point.Empty, shot.Size);
					System.Drawing.Rectangle r = bar.Buttons[1].Rectangle;
					Assert.Equal(System.Drawing.Color.Gray.ToArgb(), shot.GetPixel(r.X + 4 + 8, r.Y + 3 + 8).ToArgb());
				}
			}
		}

		[Fact]
		public void DynamicFormLaysOutAPromptAndAControlPerField()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.Dynamic(app))
			{
				frm.Show();
				Control panel = frm.Controls["pnlFields"];
				Field[] shown = app.Groups["CUSTOMER"].Fields.Cast<Field>().Where(f => f.IsVisible).ToArray();
				Assert.Equal(shown.Length, panel.Controls.OfType<DalteRiaStat>().Count());
				Assert.Equal(shown.Length, panel.Controls.OfType<DalteRiaField>().Count());
				var tops = panel.Controls.OfType<DalteRiaField>().Select(c => c.Top).ToArray();
				Assert.Equal(tops.OrderBy(t => t), tops);
				Assert.Equal(tops.Length, tops.Distinct().Count());
			}
		}
	}
}
