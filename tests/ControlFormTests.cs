/*
 * Tests of the sample's control forms that are bound to a running sample application. Each test
 * first calls Sample.Start, then builds a form through ControlForms and shows it. It then drives
 * the form's controls by name and checks both the controls and the group instances, fields or
 * database rows behind them. Some steps open dialogs, and a FormDriver runs its step delegates
 * against them while the triggering click is in progress. The "runtime" collection shares its
 * xUnit collection with the wizard tests, so none of these tests runs in parallel with another in
 * that collection.
 */
using System.Linq;
using System.Windows.Forms;
using DalteRia.Toolkit.Window;
using ToolkitSample;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The ToolkitSample's control forms (T1-T17).</summary>
	[Collection("runtime")]
	public class ControlFormTests
	{
		/// <summary>
		/// Controls.Find searches every nested container. Single fails the test if no control or
		/// more than one control has the name, and the cast fails if the control is of another
		/// type.
		/// </summary>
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

				// Setting Text alone, with no focus change or validation, writes the field value.
				// The second box bound to the same field follows at once.
				Find<FldTextBox>(frm, "txtName").Text = "Ada King";
				Assert.Equal("Ada King", app.Field("CUSTOMER", "NAME").Value);
				Assert.Equal("Ada King", Find<FldTextBox>(frm, "txtName2").Text);
				// The customer group moves to its second line. Every box, check box and radio
				// button on the form then shows Blaise's values.
				app.Groups["CUSTOMER"].ActiveGroupInstance.SelectLine(1, false, true);
				Assert.Equal("Blaise Pascal", Find<FldTextBox>(frm, "txtName").Text);
				Assert.False(Find<FldCheckBox>(frm, "chkVip").Checked);
				// The group moves back to the first line, so the radio button checks below act on
				// Ada.
				app.Groups["CUSTOMER"].ActiveGroupInstance.SelectLine(0, false, true);

				// Checking the inactive button stores "I" in STATUS. The active button of the same
				// field is unchecked.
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
				Assert.Equal("Name", Find<FldLinkLabel>(frm, "lnkName").Text);
				// CUSTOMER has no NICKNAME field. The label shows the marker text instead of
				// throwing.
				Assert.Equal("[? CUSTOMER.NICKNAME ?]", Find<FldLabel>(frm, "lblUnknown").Text);
				app.Field("CUSTOMER", "NAME").Value = "Ada King";
				Assert.Equal("Ada King", Find<FldValue>(frm, "valName").Text);
			}
		}

		[Fact]
		public void ErrorMarksGoOnTheControlsOfAFailingFieldAndClear()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.ErrorMarks(app))
			{
				frm.Show();
				// The form keeps its error provider in Tag so the test can read the error text of
				// each control.
				var provider = (FldErrorProvider)frm.Tag;
				// An empty name is followed by Check. Only the name box gets the required-value
				// message, and a control without an error returns "".
				app.Field("CUSTOMER", "NAME").Value = "";
				Find<Button>(frm, "btnCheck").PerformClick();
				Assert.Equal("Name: a value is required", provider.GetError(Find<FldTextBox>(frm, "txtName")));
				Assert.Equal("", provider.GetError(Find<FldTextBox>(frm, "txtSince")));
				Find<Button>(frm, "btnClear").PerformClick();
				Assert.Equal("", provider.GetError(Find<FldTextBox>(frm, "txtName")));
				// A date typed a character at a time, with T1's picker on the same field.
				using (Form t1 = ControlForms.FieldControls(app))
				{
					t1.Show();
					var since = Find<FldTextBox>(frm, "txtSince");
					// None of these partial entries is a full date. The field keeps its earlier
					// value, 2020/01/15, while the text is typed, even with T1's date picker bound
					// to the same field.
					foreach (string typed in new[] { "2", "2019/1", "2019/11/", "2019/11/0" })
						since.Text = typed;
					Assert.Equal("2020/01/15", app.Field("CUSTOMER", "SINCE").Value);
					// A complete date is written to the field, and T1's picker follows it.
					since.Text = "2019/11/05";
					Assert.Equal(new System.DateTime(2019, 11, 5), Find<FldDateTimePicker>(t1, "dtpSince").Value.Date);
					// Month 13 does not parse. Check then puts "not a date" on the box.
					since.Text = "2019/13/45";
					Find<Button>(frm, "btnCheck").PerformClick();
					Assert.Equal("Customer since: not a date", provider.GetError(since));
				}
			}
		}

		/// <summary>
		/// Reads one field down every line of the instance, from 0 to LineCount - 1, as strings in
		/// line order.
		/// </summary>
		static string[] Column(GroupInstance ginst, string field)
		{
			return Enumerable.Range(0, ginst.LineCount).Select(i => ginst.GetFieldValue(ginst.Group.Fields[field], i, false)).ToArray();
		}

		[Fact]
		public void OrderLinesGridMovesRenumbersInsertsDuplicatesAndDeletesLines()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.OrderLinesGrid(app))
			{
				frm.Show();
				var grid = Find<DataGrid>(frm, "grdLines");
				var table = (GridDataTable)frm.Tag;
				GroupInstance ginst = table.GroupInstance;
				// LINENO is read-only in the grid because the form numbers the lines itself.
				Assert.True(grid.TableStyles[0].GridColumnStyles["LINENO"].ReadOnly);
				Assert.False(grid.TableStyles[0].GridColumnStyles["QTY"].ReadOnly);

				// Down moves the current first line (P1) below P2. The line numbers stay 10 and 20
				// by position, so each line is renumbered.
				Find<Button>(frm, "btnDown").PerformClick();
				Assert.Equal(new[] { "P2", "P1" }, Column(ginst, "PRODNO"));
				Assert.Equal(new[] { "10", "20" }, Column(ginst, "LINENO"));

				// Duplicate copies the current P1 line, and the copy becomes current as the third
				// line. The first Up swaps two identical P1 lines, so only the second Up shows a
				// change: P1, P2, P1. The lines are still numbered 10, 20, 30.
				Find<Button>(frm, "btnDuplicate").PerformClick();
				Assert.Equal(3, table.LineCount);
				Find<Button>(frm, "btnUp").PerformClick();
				Assert.Equal(new[] { "P2", "P1", "P1" }, Column(ginst, "PRODNO"));
				Find<Button>(frm, "btnUp").PerformClick();
				Assert.Equal(new[] { "P1", "P2", "P1" }, Column(ginst, "PRODNO"));
				Assert.Equal(new[] { "10", "20", "30" }, Column(ginst, "LINENO"));
				// Insert adds a fourth line, and Delete then removes the current one. The grid's
				// binding manager must agree with the table's three lines.
				Find<Button>(frm, "btnInsert").PerformClick();
				Assert.Equal(4, table.LineCount);
				Assert.True(Find<Button>(frm, "btnDelete").Enabled);
				Find<Button>(frm, "btnDelete").PerformClick();
				Assert.Equal(3, table.LineCount);
				Assert.Equal(3, grid.BindingContext[grid.DataSource, grid.DataMember].Count);
				// Sorted the other way round, the group's current line stays the grid's current row.
				table.DefaultView.Sort = "LINENO DESC";
				ginst.SelectLine(0, false, false);
				table.Refresh();
				Assert.Equal(2, grid.CurrentRowIndex);
			}
		}

		[Fact]
		public void CustomersGridEditsTheVipMarkInItsComboColumnAndDatesInADateColumn()
		{
			Application app = Sample.Start();
			// The order lines form also holds a customers grid, grdCustomers, whose VIP and SINCE
			// columns use their own column styles.
			using (Form frm = ControlForms.OrderLinesGrid(app))
			{
				frm.Show();
				var grid = Find<DataGrid>(frm, "grdCustomers");
				GridColumnStylesCollection styles = grid.TableStyles[0].GridColumnStyles;
				Assert.Equal(DalteRia.Toolkit.Window.DataGridColumn.ColStyleE.CS_DATE, ((DalteRia.Toolkit.Window.DataGridColumn)styles["SINCE"]).ColStyle);
				var vip = (DalteRia.Toolkit.Window.DataGridColumn)styles["VIP"];
				Assert.Equal(DalteRia.Toolkit.Window.DataGridColumn.ColStyleE.CS_COMBO, vip.ColStyle);
				// BeginEdit on the VIP cell of row 1 shows the column's combo box among the grid's
				// child controls. Only the visible combo box is the one being edited.
				grid.CurrentCell = new DataGridCell(1, styles.IndexOf(vip));
				grid.BeginEdit(vip, 1);
				ComboBox combo = grid.Controls.OfType<ComboBox>().Single(c => c.Visible);
				Assert.Equal(new[] { "No", "Yes" }, combo.Items.Cast<object>().Select(i => i.ToString()));
				combo.SelectedIndex = 1;
				grid.EndEdit(vip, 1, false);
				GroupInstance ginst = app.Groups["CUSTOMER"].ActiveGroupInstance;
				Assert.Equal("1", ginst.GetFieldValue(app.Groups["CUSTOMER"].Fields["VIP"], 1, false));
				var since = styles["SINCE"];
				grid.CurrentCell = new DataGridCell(1, styles.IndexOf(since));
				grid.BeginEdit(since, 1);
				DateTimePicker picker = grid.Controls.OfType<DateTimePicker>().Single(c => c.Visible);
				Assert.Equal(new System.DateTime(2021, 6, 30), picker.Value.Date);
				picker.Value = new System.DateTime(2023, 7, 13);
				grid.EndEdit(since, 1, false);
				Assert.Equal("2023/07/13", ginst.GetFieldValue(app.Groups["CUSTOMER"].Fields["SINCE"], 1, false));
			}
		}

		[Fact]
		public void OrderLinesGridKeepsAVetoedOrInvalidLine()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.OrderLinesGrid(app))
			{
				frm.Show();
				var grid = Find<DataGrid>(frm, "grdLines");
				GroupInstance ginst = ((GridDataTable)frm.Tag).GroupInstance;
				// The grid's binding manager is moved directly, as a click on another row would
				// move it.
				BindingManagerBase rows = grid.BindingContext[grid.DataSource, grid.DataMember];

				// With an empty product number, the move to row 1 is refused. The group line and
				// the grid row both stay at 0. DoEvents lets any posted work run before the check.
				app.Field("ORDLINE", "PRODNO").Value = "";
				rows.Position = 1;
				System.Windows.Forms.Application.DoEvents();
				Assert.Equal(0, ginst.CurrentLine);
				Assert.Equal(0, grid.CurrentRowIndex);

				app.Field("ORDLINE", "PRODNO").Value = "P3";
				// A quantity of "many" blocks the move in the same way. The position is set to 0
				// first so that setting it to 1 is a real change.
				app.Field("ORDLINE", "QTY").Value = "many";
				rows.Position = 0;
				rows.Position = 1;
				Assert.Equal(0, ginst.CurrentLine);

				app.Field("ORDLINE", "QTY").Value = "3";
				rows.Position = 0;
				rows.Position = 1;
				Assert.Equal(1, ginst.CurrentLine);
			}
		}

		[Fact]
		public void OrderLinesViewSavesAnEditAndKeepsItsBoundsPanelAndColumnWidths()
		{
			Application app = Sample.Start();
			// Deleting the temp file leaves a free path. The layout helper then starts with no
			// saved layout and writes a new one there.
			string file = System.IO.Path.GetTempFileName();
			System.IO.File.Delete(file);
			var layout = new UIConfigurationHelper(file);
			using (Form frm = ControlForms.OrderLinesView(app, layout))
			{
				frm.Show();
				var grid = Find<DataGridViewGInst>(frm, "dgvLines");
				// The text "abc" in Quantity stops the move to row 1. The row keeps an error that
				// names the Quantity field.
				grid.CurrentCell = grid.Rows[0].Cells["QTY"];
				grid.BeginEdit(false);
				grid.EditingControl.Text = "abc";
				grid.CurrentCell = grid.Rows[1].Cells["QTY"];
				System.Windows.Forms.Application.DoEvents();
				Assert.Equal(0, grid.CurrentCell.RowIndex);
				Assert.Contains("Quantity", grid.Rows[0].ErrorText);
				// Save refuses while a line is invalid and replaces the row error with its own
				// message. After "5" is typed, Save succeeds and the row error is cleared.
				Find<Button>(frm, "btnSave").PerformClick();
				Assert.Equal("Not saved: a value of this line is not valid", grid.Rows[0].ErrorText);
				grid.BeginEdit(false);
				grid.EditingControl.Text = "5";
				Find<Button>(frm, "btnSave").PerformClick();
				Assert.Equal("", grid.Rows[0].ErrorText);
				// The new row's cells entered one after the other before a value is typed: its line stays.
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				grid.CurrentCell = grid.Rows[2].Cells["QTY"];
				grid.BeginEdit(false);
				grid.EditingControl.Text = "4";
				grid.CurrentCell = grid.Rows[2].Cells["PRODNO"];
				grid.BeginEdit(false);
				grid.EditingControl.Text = "P3";
				// A new row left untouched: its line is taken back as the user moves off it.
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				grid.CurrentCell = grid.Rows[0].Cells["QTY"];
				// Three lines means two existing lines plus the P3 line typed into the new row.
				// The untouched new row that was left added none.
				Assert.Equal(3, grid.GroupInstance.LineCount);
				// Entered and moved within, untouched, at Save (the button focused): no line, and the grid has the
				// keyboard back, its current cell on the last line.
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				// This moves to another cell of the same new row, whatever index it has.
				grid.CurrentCell = grid.Rows[grid.CurrentCell.RowIndex].Cells["QTY"];
				Find<Button>(frm, "btnSave").Focus();
				Find<Button>(frm, "btnSave").PerformClick();
				// After Save, the keyboard is back in the grid, on row 2, the last real line.
				Assert.True(grid.Focused);
				Assert.Equal(2, grid.CurrentCell.RowIndex);
				// The column width, panel height and form width set here are written by SaveToFile
				// after the form closes. The second form, built with a new helper on the same
				// file, must read them back.
				grid.Columns["QTY"].Width = 123;
				Find<Panel>(frm, "pnlButtons").Height = 77;
				frm.Width = 650;
				frm.Close();
			}
			Assert.True(layout.SaveToFile());

			using (Form frm = ControlForms.OrderLinesView(app, new UIConfigurationHelper(file)))
			using (Form after = ControlForms.OrderLinesGrid(app))
			{
				frm.Show();
				// A second, independent order lines form is open beside the view. Its first two
				// rows must still hold different products.
				Assert.NotEqual(((GridDataTable)after.Tag).Rows[0]["PRODNO"], ((GridDataTable)after.Tag).Rows[1]["PRODNO"]);
				var grid = Find<DataGridViewGInst>(frm, "dgvLines");
				Assert.Equal("5", grid.GroupInstance.GetFieldValue(app.Groups["ORDLINE"].Fields["QTY"], 0, false));
				Assert.Equal(new[] { "30", "P3", "4" }, new[] { "LINENO", "PRODNO", "QTY" }.Select(f => grid.GroupInstance.GetFieldValue(app.Groups["ORDLINE"].Fields[f], 2, false)));
				Assert.Equal(3, grid.GroupInstance.LineCount);
				Assert.Equal(123, grid.Columns["QTY"].Width);
				Assert.Equal(650, frm.Width);
				Assert.Equal(77, Find<Panel>(frm, "pnlButtons").Height);
				// The new row entered, untouched, Tab past its last cell, then Left: onto its Quantity; no line, the grid keeps its rows.
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				// OnKeyDown is protected, so reflection is used to feed key presses straight to
				// the grid without a real keyboard.
				System.Reflection.MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				// 0x100 is the Windows key-down message. PreProcessMessage lets the grid handle
				// Tab as it would a typed key.
				Message tab = Message.Create(grid.Handle, 0x100, (System.IntPtr)Keys.Tab, System.IntPtr.Zero);
				for (int i = 0; i < 3; i++)
					grid.PreProcessMessage(ref tab);
				onKeyDown.Invoke(grid, new object[] { new KeyEventArgs(Keys.Left) });
				Assert.Equal(grid.NewRowIndex, grid.CurrentCell.RowIndex);
				Assert.Equal("QTY", grid.CurrentCell.OwningColumn.Name);
				// The new row has not been touched, so Save adds no line. The grid still shows the
				// three lines plus its new row.
				Find<Button>(frm, "btnSave").PerformClick();
				Assert.Equal(3, grid.GroupInstance.LineCount);
				Assert.Equal(4, grid.Rows.Count);
				// The last line's row, current, deleted with the Delete key and saved: its line is gone, the other rows stay.
				grid.CurrentCell = grid.Rows[2].Cells["QTY"];
				// The row is selected as well as current, so the Delete key removes it. After Save
				// there are two lines and three rows, counting the new row.
				grid.Rows[2].Selected = true;
				onKeyDown.Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
				Find<Button>(frm, "btnSave").PerformClick();
				Assert.Equal(2, grid.GroupInstance.LineCount);
				Assert.Equal(3, grid.Rows.Count);
				for (int i = 0; i < grid.GroupInstance.LineCount; i++)
				{
					grid.GroupInstance.SelectLine(i, false, false);
					grid.GroupInstance.DeleteLine();
				}
				// The lines deleted in the loop are written out through the card instance, and the
				// result must be 0. The next form then opens on an order with no lines.
				Assert.Equal(0, grid.GroupInstance.CardInstance.UpdateToDb());
			}
			// An order without lines: its new row, entered and left untouched at Save, stays for a line typed into it.
			using (Form frm = ControlForms.OrderLinesView(app, null))
			{
				frm.Show();
				var grid = Find<DataGridViewGInst>(frm, "dgvLines");
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				Find<Button>(frm, "btnSave").PerformClick();
				// Typing there cancelled by Escape: no line, the grid keeps the keyboard and its new row.
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				grid.BeginEdit(false);
				grid.EditingControl.Text = "Z1";
				// Escape is sent to the editing control as a key-down message. It cancels the
				// typed "Z1", so no line is made, and the grid keeps the focus and its new row.
				Message escape = Message.Create(grid.EditingControl.Handle, 0x100, (System.IntPtr)Keys.Escape, System.IntPtr.Zero);
				grid.EditingControl.PreProcessMessage(ref escape);
				Assert.Equal(0, grid.GroupInstance.LineCount);
				Assert.True(grid.Focused);
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["PRODNO"];
				grid.BeginEdit(false);
				grid.EditingControl.Text = "K2";
				// The typed "K2" is saved as the first line, and its line state is Normal after
				// Save.
				Find<Button>(frm, "btnSave").PerformClick();
				Assert.Equal("K2", grid.GroupInstance.GetFieldValue(app.Groups["ORDLINE"].Fields["PRODNO"], 0, false));
				Assert.Equal(LineState.Normal, grid.GroupInstance.ThisLineState(0));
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
				// Add starts disabled because no product is selected.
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

				// Only the first line is selected. Remove then drops that line and puts its
				// product back in the product list.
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
				// The bar draws on the screen: its form is kept above any other window, and read
				// once the window manager has shown it.
				frm.TopMost = true;
				frm.Show();
				var bar = Find<ToolBarExt>(frm, "tbrMain");
				System.Drawing.Rectangle r = bar.Buttons[1].Rectangle;
				int argb = 0;
				// The loop tries up to 20 times, sleeping 50 ms each time, and stops once the
				// pixel is gray.
				for (int i = 0; i < 20 && argb != System.Drawing.Color.Gray.ToArgb(); i++)
				{
					frm.Activate();
					bar.Refresh();
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(50);
					using (var shot = new System.Drawing.Bitmap(1, 1))
					{
						using (var g = System.Drawing.Graphics.FromImage(shot))
							g.CopyFromScreen(bar.PointToScreen(new System.Drawing.Point(r.X + 4 + 8, r.Y + 3 + 8)), System.Drawing.Point.Empty, shot.Size);
						argb = shot.GetPixel(0, 0).ToArgb();
					}
				}
				Assert.Equal(System.Drawing.Color.Gray.ToArgb(), argb);
			}
		}

		[Fact]
		public void SaveCommandFollowsAnEditOnItsMenuItemAndButton()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.Commands(app))
			{
				frm.Show();
				var menuSave = (ToolStripMenuItem)frm.MainMenuStrip.Items["mnuSave"];
				var butSave = Find<Button>(frm, "btnSave");
				// The menu item and the button share the command's text, with its "&" mnemonic.
				Assert.Equal(new[] { "&Save", "&Save" }, new[] { menuSave.Text, butSave.Text });
				Assert.False(menuSave.Enabled || butSave.Enabled);

				// Editing the name enables both of them. Saving from the menu disables both again.
				Find<FldTextBox>(frm, "txtName").Text = "Ada King";
				Assert.True(menuSave.Enabled && butSave.Enabled);
				menuSave.PerformClick();
				Assert.False(menuSave.Enabled || butSave.Enabled);
				Assert.Equal("Ada King", app.Field("CUSTOMER", "NAME").Value);
				Sample.Customers(app);
				Assert.Equal("Ada King", app.Field("CUSTOMER", "NAME").Value);
				// With a customers form made after T10's, whose instance the box then shows, a name typed there is saved.
				ControlForms.FieldControls(app).Dispose();
				Find<FldTextBox>(frm, "txtName").Text = "Ada X";
				butSave.PerformClick();
				Sample.Customers(app);
				Assert.Equal("Ada X", app.Field("CUSTOMER", "NAME").Value);
				// A data job run from the menu, which edits and deletes customers of its own, leaves them unsaved.
				DataJobs.Run(app, "D8 Group instance as a DataTable");
				Assert.Equal("Ada X", Find<FldTextBox>(frm, "txtName").Text);
				butSave.PerformClick();
				// Three customers remain after the save.
				Assert.Equal(3, Sample.Customers(app).RootGroupInstance.LineCount);
				// Ada deleted in T7's tree, which then shows Blaise, and saved: her orders and their lines go with her,
				// and the field's customer stays Blaise.
				using (Form customers = ControlForms.CustomersTree(app))
				{
					customers.Show();
					var tree = Find<TreeViewCInst>(customers, "tvCustomers");
					tree.SelectedNode = tree.Nodes[0];
					Find<Button>(customers, "btnDelete").PerformClick();
					butSave.PerformClick();
				}
				Assert.Equal("Blaise Pascal", app.Field("CUSTOMER", "NAME").Value);
				// The :NO parameter is bound to "1". The sum of ORDERS and ORDLINE rows for that
				// customer must be 0.
				Assert.Equal(0, Sample.Count(app, "SELECT (SELECT COUNT(*) FROM ORDERS WHERE CUSTNO = :NO) + (SELECT COUNT(*) FROM ORDLINE WHERE CUSTNO = :NO)", "NO", "1"));

				var holder = (DalteRia.Toolkit.Window.CmdHolder)frm.Tag;
				// The "Save" command already exists in this holder. Adding it again throws
				// ApplicationException.
				Assert.Throws<System.ApplicationException>(() => holder.AddCmd("Save", delegate { }, DalteRia.Toolkit.Window.CmdHolder.CmdStateE.Enabled));
			}
		}

		[Fact]
		public void WindowMenuArrangesMinimisesRestoresAndClosesTheWindows()
		{
			Application app = Sample.Start();
			Form first = ControlForms.TopWindows(app);
			first.Show();
			// The list of registered top-level windows is taken once. The same three forms are
			// checked after every menu command, even after they are closed.
			Form[] windows = ControlForms.Windows.NMDIFormListArray;
			Assert.Equal(3, windows.Length);
			// The Window menu is refreshed for the active window, the one a user opens it in.
			System.Action<string> choose = text =>
			{
				// Each window's Window menu is opened in turn, and ShowDropDown refreshes its
				// items. The item is clicked in the first window where it is enabled, and the loop
				// stops there.
				foreach (Form w in windows)
				{
					var menu = (ToolStripMenuItem)w.MainMenuStrip.Items["mnuWindow"];
					menu.ShowDropDown();
					// The "&" mnemonics are stripped so that items match on their visible text.
					ToolStripItem item = menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.Replace("&", "") == text);
					if (item.Enabled)
						item.PerformClick();
					menu.HideDropDown();
					if (item.Enabled)
						break;
				}
			};
			choose("Arrange Vertically");
			// Three different Top values mean the windows were placed one beside another rather
			// than stacked.
			Assert.Equal(3, windows.Select(w => w.Top).Distinct().Count());
			// Minimising goes through the window manager, which answers in its own time.
			System.Action<FormWindowState> waitFor = state =>
			{
				// This waits up to 40 × 50 ms for the window manager before checking that every
				// window has the state.
				for (int i = 0; i < 40 && windows.Any(w => w.WindowState != state); i++)
				{
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
				Assert.All(windows, w => Assert.Equal(state, w.WindowState));
			};
			choose("Minimize All");
			waitFor(FormWindowState.Minimized);
			choose("Restore All");
			waitFor(FormWindowState.Normal);
			choose("Close All");
			// Close All removes every window from the list and disposes it.
			Assert.Empty(ControlForms.Windows.NMDIFormListArray);
			Assert.All(windows, w => Assert.True(w.IsDisposed));
			// A window refusing to close stays, and Close All says so; the others close.
			Form refusing = ControlForms.TopWindows(app);
			refusing.Show();
			FormClosingEventHandler refuse = (s, e) => e.Cancel = true;
			refusing.FormClosing += refuse;
			// The refusing window cancels its own closing. CloseAllNMDIForm returns false and
			// leaves only that window registered.
			Assert.False(ControlForms.Windows.CloseAllNMDIForm());
			Assert.Equal(new[] { refusing }, ControlForms.Windows.NMDIFormListArray);
			// The handler is removed first so that Close can go through and no window is left open
			// for later tests.
			refusing.FormClosing -= refuse;
			refusing.Close();

			// RegisterForm with these arguments throws ApplicationException.
			Assert.Throws<System.ApplicationException>(() => ControlForms.Windows.RegisterForm(new Form(), true, new ToolStripMenuItem(), new DalteRia.Toolkit.Window.CmdHolder(), null));
		}

		[Fact]
		public void IntegrityListsTheOrdersOfACustomerAndDeletesOneWithout()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.Integrity(app))
			{
				frm.Show();
				GroupInstance ginst = app.Groups["CUSTOMER"].ActiveGroupInstance;
				string[] listed = null;
				string shown = null;
				// Each integrity dialog: its orders listed, the customer the boxes show, a click on the list, closed.
				System.Func<bool> list = () =>
				{
					shown = Find<FldTextBox>(frm, "txtName").Text;
					var box = System.Windows.Forms.Application.OpenForms.OfType<CheckIntegrityUI>().Single().Controls.Find("pnlMain", true)[0].Controls.OfType<ListBox>().Single();
					listed = box.Items.Cast<string>().ToArray();
					typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { System.EventArgs.Empty });
					box.FindForm().Close();
					return true;
				};
				// 3 typed over Ada, then a second T12 made, and Ada shown again: Ada as read cannot be told, none is deleted.
				Find<FldTextBox>(frm, "txtNo").Text = "3";
				using (Form second = ControlForms.Integrity(app))
				{
					second.Show();
					ginst.Select(false, true);
					Find<Button>(second, "btnDelete").PerformClick();
					second.Close();
				}
				// Still three customers.
				Assert.Equal(3, Sample.Customers(app).RootGroupInstance.LineCount);
				// With a customers form made after T12's, whose instance the boxes then show, 3 and a name typed over
				// Ada: her orders; the boxes then show what was typed again.
				ControlForms.FieldControls(app).Dispose();
				Find<FldTextBox>(frm, "txtNo").Text = "3";
				Find<FldTextBox>(frm, "txtName").Text = "Ada T";
				// The driver answers the dialog that Delete opens with the list step. A null Error
				// means that step ran without failing.
				using (var driver = new FormDriver(list))
				{
					Find<Button>(frm, "btnDelete").PerformClick();
					Assert.Null(driver.Error);
				}
				// The dialog listed two orders, the first starting with "10", and the click was
				// reported in lblPicked. The customer group still has three lines, so nothing was
				// deleted.
				Assert.Equal(2, listed.Length);
				Assert.StartsWith("10", listed[0]);
				Assert.Equal("2 orders in list 0", Find<Label>(frm, "lblPicked").Text);
				Assert.Equal(3, ginst.LineCount);
				Assert.Equal("Ada T", Find<FldTextBox>(frm, "txtName").Text);

				// In T7, a new customer never saved, with Carl's number typed over his, is only dropped; then a click
				// on Blaise under Ada, his referrer, shows him in the boxes in place of the customer they showed: Delete lists his order.
				using (Form customers = ControlForms.CustomersTree(app))
				using (var driver = new FormDriver(list, list))
				{
					customers.Show();
					Find<Button>(customers, "btnAdd").PerformClick();
					Find<FldTextBox>(frm, "txtNo").Text = "3";
					Find<Button>(frm, "btnDelete").PerformClick();
					Assert.Equal(3, Sample.Customers(app).RootGroupInstance.LineCount);
					var tree = Find<TreeViewCInst>(customers, "tvCustomers");
					tree.Nodes[0].Expand();
					tree.SelectedNode = tree.Nodes[0].Nodes[0];
					Assert.Equal("Blaise Pascal", Find<FldTextBox>(frm, "txtName").Text);
					Find<Button>(frm, "btnDelete").PerformClick();
					Assert.StartsWith("20", Assert.Single(listed));
					Assert.Equal("Blaise Pascal", shown);
					// Carl clicked, then T5's form made, which reads the customers: the boxes show its Ada, whom Delete acts on.
					tree.SelectedNode = tree.Nodes[2];
					Assert.Equal("Carl Gauss", Find<FldTextBox>(frm, "txtName").Text);
					ControlForms.OrderLinesView(app, null).Dispose();
					Assert.Equal("Ada Lovelace", Find<FldTextBox>(frm, "txtName").Text);
					Find<Button>(frm, "btnDelete").PerformClick();
					Assert.Null(driver.Error);
				}
				// The last dialog, for Ada, again listed order 10 first.
				Assert.StartsWith("10", listed[0]);

				// In T12's instance, 3 typed over Ada, then Carl stepped to: he is deleted, the number typed over Ada
				// unwritten; the boxes then show Blaise.
				ginst.Select(false, true);
				Find<FldTextBox>(frm, "txtNo").Text = "3";
				ginst.SelectLine(2, false, true);
				// A driver with no steps must see no message at all from this Delete.
				using (var driver = new FormDriver())
				{
					Find<Button>(frm, "btnDelete").PerformClick();
					Assert.Empty(driver.Messages);
				}
				Assert.Equal("2", Find<FldTextBox>(frm, "txtNo").Text);
				GroupInstance left = Sample.Customers(app).RootGroupInstance;
				// Customers 1 and 2 remain, so Carl, customer 3, was the one deleted.
				Assert.Equal(new[] { "1", "2" }, Enumerable.Range(0, left.LineCount).Select(i => left.GetFieldValue(left.Group.Fields["CUSTNO"], i, false)));

				var ui = new CheckIntegrityUI(app.DataConnection);
				// Two table names are given with one column array each. IsRefencedBy throws
				// System.Exception.
				Assert.Throws<System.Exception>(() => ui.IsRefencedBy(ginst, new[] { "ORDERS", "ORDLINE" }, new[] { new[] { "CUSTNO" } }, new[] { new[] { "ORDERNO" } }, "", new[] { "" }, ""));
			}
		}

		/// <summary>The node's line's last key: a customer's number or an order's.</summary>
		static string Key(TreeNode node)
		{
			GroupInstance ginst = ((TreeNodeGInst)node).GroupInstance;
			// Last throws if the group has no primary key field. The node's bookmark is turned
			// back into its current line index before the value is read.
			Field key = ginst.Group.Fields.Cast<Field>().Last(f => f.IsPrimaryKey);
			return ginst.GetFieldValue(key, ginst.LineFromBookmark(((TreeNodeGInst)node).LineBookmark), false);
		}

		[Fact]
		public void CustomersTreeReadsReferralsAndOrdersOnExpandingAndMovesAndCopiesAnOrderBesideAProductsTextNode()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.CustomersTree(app))
			{
				frm.Show();
				var tree = Find<TreeViewCInst>(frm, "tvCustomers");
				Assert.Equal(3, tree.Nodes.Count);
				TreeNode ada = tree.Nodes[0], blaise = tree.Nodes[1], carl = tree.Nodes[2];
				Assert.Equal("Ada Lovelace", ada.Text);
				bool moved = false;
				// Calling OnMouseMove by reflection shows that the tree still raises MouseMove to
				// its subscribers.
				tree.MouseMove += delegate { moved = true; };
				typeof(Control).GetMethod("OnMouseMove", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 5, 5, 0) });
				Assert.True(moved);
				ada.Expand();
				// Ada's children list the referred customer (2) before her orders (10, 11).
				// Blaise's children likewise list customer 3 before order 20.
				Assert.Equal(new[] { "2", "10", "11" }, ada.Nodes.Cast<TreeNode>().Select(Key));
				ada.Nodes[0].Expand();
				Assert.Equal(new[] { "3", "20" }, ada.Nodes[0].Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal("10", ada.Nodes[1].Text);
				tree.SelectedNode = ada.Nodes[2];
				// Selecting an order node makes that order the current line, so ORDERS.ORDERNO
				// reads 11.
				Assert.Equal("11", app.Field("ORDERS", "ORDERNO").Value);

				var order = (TreeNodeGInst)ada.Nodes[2];
				order.Expand();
				Assert.Equal(new[] { "10" }, order.Nodes.Cast<TreeNode>().Select(Key));
				// An order cannot be dropped back onto the customer it already belongs to.
				Assert.Equal(TreeViewCInst.AllowedDropMode.NoDrop, tree.CanDropThere(order, ada));
				// The move (false) puts order 11 last under Blaise and takes it from Ada. The log
				// names the customer it came from.
				Assert.Equal(TreeViewCInst.AllowedDropMode.ChildDrop, tree.DropNode(order, (TreeNodeGInst)blaise, false));
				blaise.Expand();
				Assert.Equal(new[] { "3", "20", "11" }, blaise.Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal(new[] { "2", "10" }, ada.Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal("11 moved from Ada Lovelace", Find<Label>(frm, "lblLog").Text);
				// The order and its lines are now Blaise's, in the tree and in the card instance.
				var movedOrder = (TreeNodeGInst)blaise.Nodes[2];
				movedOrder.Expand();
				Assert.Equal(new[] { "10" }, movedOrder.Nodes.Cast<TreeNode>().Select(Key));
				// Blaise's orders instance is fetched as child 0 of his line. The moved node and
				// its order lines node must point into it.
				GroupInstance blaiseOrders = ((TreeNodeGInst)blaise).GroupInstance.GetChild(0, blaise.Index, false, false);
				Assert.Same(blaiseOrders, movedOrder.GroupInstance);
				int line = blaiseOrders.LineFromBookmark(movedOrder.LineBookmark);
				Assert.Equal("11", blaiseOrders.GetFieldValue(app.Groups["ORDERS"].Fields["ORDERNO"], line, false));
				Assert.Same(blaiseOrders.GetChild(0, line, false, false), ((TreeNodeGInst)movedOrder.Nodes[0]).GroupInstance);

				var kept = (TreeNodeGInst)ada.Nodes[1];
				kept.Expand();
				// The copy (true) gives Carl his own order 10 with both lines. Ada keeps hers,
				// with the node and its lines unchanged.
				Assert.Equal(TreeViewCInst.AllowedDropMode.ChildDrop, tree.DropNode(kept, (TreeNodeGInst)carl, true));
				carl.Expand();
				Assert.Equal(new[] { "10" }, carl.Nodes.Cast<TreeNode>().Select(Key));
				carl.Nodes[0].Expand();
				Assert.Equal(new[] { "10", "20" }, carl.Nodes[0].Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal(new[] { "2", "10" }, ada.Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal(new[] { "10", "20" }, kept.Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal(kept.Text + " copied to " + carl.Text, Find<Label>(frm, "lblLog").Text);

				TreeNode products = Find<TreeViewCInst>(frm, "tvCatalog").Nodes[0];
				products.Expand();
				// The product catalog's text node expands to the products, keyed P1 to P3.
				Assert.Equal(new[] { "P1", "P2", "P3" }, products.Nodes.Cast<TreeNode>().Select(Key));
				// Disabled and enabled again, as Mono does around a dialog: both trees stand as they were.
				frm.Enabled = false;
				frm.Enabled = true;
				Assert.Same(products, Find<TreeViewCInst>(frm, "tvCatalog").Nodes[0]);
				Assert.Same(ada, tree.Nodes[0]);
				Assert.True(ada.IsExpanded);
			}
		}

		[Fact]
		public void CustomersTreeAddsStepsThroughAndDeletesCustomers()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.CustomersTree(app))
			{
				frm.Show();
				var tree = Find<TreeViewCInst>(frm, "tvCustomers");
				GroupInstance root = ((TreeNodeGInst)tree.Nodes[0]).GroupInstance;
				// Add appends a fourth customer, numbered 4, and selects its node.
				Find<Button>(frm, "btnAdd").PerformClick();
				Assert.Equal(4, tree.Nodes.Count);
				Assert.Same(tree.Nodes[3], tree.SelectedNode);
				Assert.Equal("4", app.Field("CUSTOMER", "CUSTNO").Value);

				tree.SelectedNode = tree.Nodes[0];
				// Next selects the following node, so Blaise becomes current. Refresh then shows
				// his edited name in the node.
				Find<Button>(frm, "btnNext").PerformClick();
				Assert.Same(tree.Nodes[1], tree.SelectedNode);
				Assert.Equal("Blaise Pascal", app.Field("CUSTOMER", "NAME").Value);
				app.Field("CUSTOMER", "NAME").Value = "B. Pascal";
				Find<Button>(frm, "btnRefresh").PerformClick();
				Assert.Equal("B. Pascal", tree.Nodes[1].Text);

				// Deleting Blaise leaves three nodes and three undeleted lines out of four. Carl
				// becomes current.
				Find<Button>(frm, "btnDelete").PerformClick();
				Assert.Equal(3, tree.Nodes.Count);
				Assert.Equal(3, root.UndelLineCount);
				Assert.Equal("Carl Gauss", app.Field("CUSTOMER", "NAME").Value);

				// Carl dropped onto Ada leaves the top, in the tree and in the root instance, for Ada's referrals.
				tree.DropNode((TreeNodeGInst)tree.Nodes[1], (TreeNodeGInst)tree.Nodes[0], false);
				// Ada (1) and customer 4 remain at the top. Carl is now under Ada, still keyed 3,
				// in an instance other than the root.
				Assert.Equal(new[] { "1", "4" }, tree.Nodes.Cast<TreeNode>().Select(Key));
				Assert.Equal("Carl Gauss moved from the top", Find<Label>(frm, "lblLog").Text);
				Assert.Equal(2, root.UndelLineCount);
				var carl = (TreeNodeGInst)tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Carl Gauss");
				Assert.Equal("3", Key(carl));
				Assert.NotSame(root, carl.GroupInstance);
			}
		}

		[Fact]
		public void PropertyPagesRebindTheControlsToTheChosenFieldCardGroupAndAtom()
		{
			Application app = Sample.Start();
			using (Form frm = ControlForms.DesignBinding(app))
			{
				frm.Show();
				// These steps pick PRODUCT and LABEL in the dialog that btnField opens, and press
				// OK there.
				using (var driver = new FormDriver(FormDriver.Select("comboBoxGrpName", "PRODUCT"), FormDriver.Select("comboBoxFldName", "LABEL"), FormDriver.Click("butOk")))
				{
					Find<Button>(frm, "btnField").PerformClick();
					Assert.Null(driver.Error);
				}
				var txt = Find<FldTextBox>(frm, "txtBound");
				// The box is rebound by name, and its Field resolves to the same object held by
				// the PRODUCT group.
				Assert.Equal(new[] { "PRODUCT", "LABEL" }, new[] { txt.FieldFullName.GroupName, txt.FieldFullName.FieldName });
				Assert.Same(app.Groups["PRODUCT"].Fields["LABEL"], txt.Field);

				using (var driver = new FormDriver(FormDriver.Select("comboBoxCardName", "CUSTOMERS"), FormDriver.Select("comboBoxGroupName", "ORDERS"), FormDriver.Click("butOk")))
				{
					Find<Button>(frm, "btnCardGroup").PerformClick();
					Assert.Null(driver.Error);
				}
				DalteRia.Toolkit.CrdGrpFullName cgrp = Find<DataGridViewGInst>(frm, "dgvBound").CardGroupFullName;
				Assert.Equal(new[] { "CUSTOMERS", "ORDERS" }, new[] { cgrp.CardName, cgrp.CardGroupName });

				// The atom label changes from "Orders" to "OK" once txtbtnOk is chosen as the
				// atom.
				Assert.Equal("Orders", Find<Label>(frm, "lblAtom").Text);
				using (var driver = new FormDriver(FormDriver.Select("comboBoxAtomName", "txtbtnOk"), FormDriver.Click("butOk")))
				{
					Find<Button>(frm, "btnAtom").PerformClick();
					Assert.Null(driver.Error);
				}
				Assert.Equal("OK", Find<Label>(frm, "lblAtom").Text);
			}
		}

		/// <summary>Hosts a name editor's drop-down as the property grid does: keeps the names listed and picks one.</summary>
		sealed class DropDownHost : System.ComponentModel.ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
		{
			readonly string m_pick;
			public string[] Listed;

			public DropDownHost(object instance, string pick) { Instance = instance; m_pick = pick; }

			public object Instance { get; private set; }
			public System.ComponentModel.IContainer Container { get { return null; } }
			public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
			/// <summary>
			/// An editor that asks for the editor service gets this host. Its drop-down then comes
			/// here, to DropDownControl, and no real window is shown.
			/// </summary>
			public object GetService(System.Type type) { return type == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }

			/// <summary>
			/// This records the names the editor listed and selects the pick at once. EditValue can
			/// then read the choice when the call returns.
			/// </summary>
			public void DropDownControl(Control control)
			{
				var list = (ListBox)control;
				Listed = list.Items.Cast<string>().ToArray();
				list.SelectedItem = m_pick;
			}

			/// <summary>The value the property's editor gives.</summary>
			public object Edit(string property)
			{
				// The editor is found through the property's TypeDescriptor. EditValue gets this
				// host as both context and service provider, and null as the current value.
				var editor = (System.Drawing.Design.UITypeEditor)System.ComponentModel.TypeDescriptor.GetProperties(Instance)[property].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
				return editor.EditValue(this, this, null);
			}
		}

		[Fact]
		public void NameEditorsListTheSamplesGroupsFieldsCardsAndCardGroups()
		{
			Sample.Start();
			var fld = new DalteRia.Toolkit.FldFullName("CUSTOMER", "NAME");
			var host = new DropDownHost(fld, "PRODUCT");
			// The group editor lists every group, including ORDLINE, and returns the pick. At this
			// point the field name must be empty.
			Assert.Equal("PRODUCT", host.Edit("GroupName"));
			Assert.Contains("ORDLINE", host.Listed);
			Assert.Equal("", fld.FieldName);
			fld.GroupName = "PRODUCT";
			host = new DropDownHost(fld, "LABEL");
			Assert.Equal("LABEL", host.Edit("FieldName"));
			// Once the group is PRODUCT, the field editor lists only PRODUCT's fields, in their
			// order.
			Assert.Equal(new[] { "PRODNO", "LABEL", "PRICE" }, host.Listed);
			fld.FieldName = "LABEL";
			// With nothing picked, the editor still returns LABEL, the field name set just before.
			Assert.Equal("LABEL", new DropDownHost(fld, null).Edit("FieldName"));

			var cgrp = new DalteRia.Toolkit.CrdGrpFullName("PRODUCTS", "PRODUCT");
			host = new DropDownHost(cgrp, "CUSTOMERS");
			Assert.Equal("CUSTOMERS", host.Edit("CardName"));
			// The card editor lists the sample's two cards. The card group name must be empty at
			// this point.
			Assert.Equal(new[] { "CUSTOMERS", "PRODUCTS" }, host.Listed);
			Assert.Equal("", cgrp.CardGroupName);
			cgrp.CardName = "CUSTOMERS";
			host = new DropDownHost(cgrp, "ORDERS");
			Assert.Equal("ORDERS", host.Edit("CardGroupName"));
			// The CUSTOMERS card's groups are compared after sorting, so the order of the list is
			// not checked.
			Assert.Equal(new[] { "CUSTOMER", "ORDERS", "ORDLINE" }, host.Listed.OrderBy(n => n));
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
				// There is one prompt and one field control for each visible CUSTOMER field.
				Assert.Equal(shown.Length, panel.Controls.OfType<DalteRiaStat>().Count());
				Assert.Equal(shown.Length, panel.Controls.OfType<DalteRiaField>().Count());
				var tops = panel.Controls.OfType<DalteRiaField>().Select(c => c.Top).ToArray();
				// Tops that are both sorted and distinct mean that each field control sits
				// strictly below the one before it.
				Assert.Equal(tops.OrderBy(t => t), tops);
				Assert.Equal(tops.Length, tops.Distinct().Count());
			}
		}
	}
}
