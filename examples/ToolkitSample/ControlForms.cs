/*
 * The WinForms jobs (T1-T3, T13): small forms of the Toolkit's controls bound to the sample's
 * customers, each reading the CUSTOMERS card as an application would.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalteRia;
using DalteRia.Toolkit;
using DalteRia.Toolkit.Window;

namespace ToolkitSample
{
	/// <summary>A top-level window that the Window menu arranges; it can always be closed.</summary>
	public class NmdiForm : Form, NMDIFormHelperBase.INMDIForm
	{
		public bool AskBeforeClosing() { return true; }
	}

	public static class ControlForms
	{
		public static readonly Dictionary<string, Func<DalteRia.Application, Form>> All = new Dictionary<string, Func<DalteRia.Application, Form>>
		{
			{ "T1 Field controls", FieldControls },
			{ "T2 Labels", Labels },
			{ "T3 Error marks", ErrorMarks },
			{ "T4 Order lines in a grid", OrderLinesGrid },
			{ "T5 Order lines in a grid view", app => OrderLinesView(app, Layout) },
			{ "T6 Products picked into an order", PickProducts },
			{ "T7 Customers tree", CustomersTree },
			{ "T10 Commands", Commands },
			{ "T11 Windows", TopWindows },
			{ "T12 Integrity", Integrity },
			{ "T13 Dynamic form", Dynamic },
			{ "T14 Blob", app => Native("T14 Blob", () => new BlobCtl()) },
			{ "T15 Virtual combo box", app => Native("T15 Virtual combo box", () => CustomersCombo(app)) },
			{ "T16 Toolbar", Toolbar },
			{ "T17 Design-time binding", DesignBinding },
		};

		/// <summary>Where the forms keep their layout: set by the program at its start.</summary>
		public static UIConfigurationHelper Layout;

		/// <summary>A form over the customers read from the database (the boxes of every form show them), its controls in a flowing panel.</summary>
		static Form Customers(DalteRia.Application app, string title, params Control[] controls)
		{
			DataJobs.Read(app, "CUSTOMERS");
			var frm = new Form { Text = title, Width = 700, Height = 500 };
			var panel = new FlowLayoutPanel { Name = "pnlFields", Dock = DockStyle.Fill };
			panel.Controls.AddRange(controls);
			frm.Controls.Add(panel);
			return frm;
		}

		static FldFullName Customer(string field) { return new FldFullName("CUSTOMER", field); }

		/// <summary>T1: each edit control on a customer field; two text boxes share the name.</summary>
		public static Form FieldControls(DalteRia.Application app)
		{
			return Customers(app, "T1 Field controls",
				new FldTextBox { Name = "txtName", FieldFullName = Customer("NAME") },
				new FldTextBox { Name = "txtName2", FieldFullName = Customer("NAME") },
				new FldComboBox { Name = "cboStatus", FieldFullName = Customer("STATUS") },
				new FldListBox { Name = "lstChannels", FieldFullName = Customer("CHANNELS") },
				new FldCheckBox { Name = "chkVip", FieldFullName = Customer("VIP"), ChoiceIndex = 1 },
				new FldRadioButton { Name = "optActive", FieldFullName = Customer("STATUS"), ChoiceIndex = 0 },
				new FldRadioButton { Name = "optInactive", FieldFullName = Customer("STATUS"), ChoiceIndex = 1 },
				new FldDateTimePicker { Name = "dtpSince", FieldFullName = Customer("SINCE") },
				new FldMonthCalendar { Name = "calSince", FieldFullName = Customer("SINCE") });
		}

		/// <summary>T2: the name's prompt and value, its prompt as a link, and a label on a field the program lacks.</summary>
		public static Form Labels(DalteRia.Application app)
		{
			return Customers(app, "T2 Labels",
				new FldLabel { Name = "lblName", Width = 240, FieldFullName = Customer("NAME") },
				new FldValue { Name = "valName", Width = 240, FieldFullName = Customer("NAME") },
				new FldLinkLabel { Name = "lnkName", Width = 240, FieldFullName = Customer("NAME") },
				new FldLabel { Name = "lblUnknown", Width = 240, FieldFullName = Customer("NICKNAME") });
		}

		/// <summary>T3: Check marks the controls of every field that fails validation; Clear takes the marks away.</summary>
		public static Form ErrorMarks(DalteRia.Application app)
		{
			var provider = new FldErrorProvider(ErrorIconAlignment.MiddleRight, 2);
			var check = new Button { Name = "btnCheck", Text = "Check" };
			var clear = new Button { Name = "btnClear", Text = "Clear" };
			Form frm = Customers(app, "T3 Error marks",
				new FldTextBox { Name = "txtName", FieldFullName = Customer("NAME") },
				new FldTextBox { Name = "txtSince", FieldFullName = Customer("SINCE") }, check, clear);
			check.Click += delegate
			{
				provider.Reset();
				foreach (Field fld in app.Groups["CUSTOMER"].Fields)
				{
					string err = null;
					if (fld.Validate(ref err) != 0)
						provider.AddError(frm, fld, err);
				}
			};
			clear.Click += delegate { provider.Reset(); };
			frm.Tag = provider;
			return frm;
		}

		/// <summary>The lines of customer 1's first order, read from the database.</summary>
		static GroupInstance FirstOrderLines(DalteRia.Application app)
		{
			CardInstance customers = DataJobs.Read(app, "CUSTOMERS");
			GroupInstance orders = customers.RootGroupInstance.GetChild(0, false, false);
			orders.Select(false, false);
			GroupInstance lines = orders.GetChild(0, false, false);
			lines.Select(false, false);
			return lines;
		}

		/// <summary>T4: an order's lines in a DataGrid: keys protected, lines moved up and down and numbered
		/// by 10, inserted, duplicated, deleted; a line without a product cannot be left.</summary>
		public static Form OrderLinesGrid(DalteRia.Application app)
		{
			var grid = new DataGrid { Name = "grdLines", Dock = DockStyle.Fill };
			var frm = new Form { Text = "T4 Order lines in a grid", Width = 700, Height = 400 };
			frm.Controls.Add(grid);
			var table = new GridDataTable(FirstOrderLines(app), grid, true, true, 40, 200) { FieldProtection = GridDataTable.FieldProtectionE.FP_PK };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
			var up = new Button { Name = "btnUp", Text = "Up" };
			var down = new Button { Name = "btnDown", Text = "Down" };
			var insert = new Button { Name = "btnInsert", Text = "Insert" };
			var duplicate = new Button { Name = "btnDuplicate", Text = "Duplicate" };
			var delete = new Button { Name = "btnDelete", Text = "Delete" };
			buttons.Controls.AddRange(new Control[] { up, down, insert, duplicate, delete });
			table.UpButton = up;
			table.DownButton = down;
			table.AutoRenumField = app.Groups["ORDLINE"].Fields["LINENO"];
			insert.Click += delegate { table.InsertLine(); };
			duplicate.Click += delegate { table.DuplicateCurrentLine(); };
			delete.Click += delegate { table.DeleteCurrentLine(); };
			table.BeforeSelectingLine += delegate(object sender, BeforeSelectingLineEventArgs e) { e.bCancel = app.Field("ORDLINE", "PRODNO").Value.Length == 0; };
			frm.Tag = table;
			frm.Controls.Add(buttons);
			// Below, the customers: the VIP mark in a combo box column, the date in a date picker column. They
			// are read apart, so that moving from row to row there leaves the order lines' customer current.
			var customers = new DataGrid { Name = "grdCustomers", Dock = DockStyle.Bottom, Height = 150 };
			frm.Controls.Add(customers);
			new GridDataTable(DataJobs.Read(app, "CUSTOMERS").RootGroupInstance, customers, true, true, 40, 200);
			return frm;
		}

		/// <summary>T5: an order's lines in a DataGridView, saved with Save; its column widths and order kept in the layout.</summary>
		public static Form OrderLinesView(DalteRia.Application app, UIConfigurationHelper layout)
		{
			GroupInstance lines = FirstOrderLines(app);
			var grid = new DataGridViewGInst { Name = "dgvLines", Dock = DockStyle.Fill, AutoGenerateColumns = false };
			foreach (Field fld in lines.Group.Fields)
				grid.Columns.Add(new DataGridViewTextBoxColumn { Name = fld.Name, DataPropertyName = fld.Name, HeaderText = fld.Prompt });
			var save = new Button { Name = "btnSave", Text = app.GetAtomText("cmdSave", AtomType.Gui), Dock = DockStyle.Top };
			// T9: the buttons' panel, sized with the splitter above it, keeps its height with the layout.
			var buttons = new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 40 };
			buttons.Controls.Add(save);
			var frm = new Form { Name = "frmOrderLines", Text = "T5 Order lines in a grid view", Width = 700, Height = 400 };
			frm.Controls.Add(grid);
			frm.Controls.Add(new Splitter { Dock = DockStyle.Bottom });
			frm.Controls.Add(buttons);
			grid.GroupInstance = lines;
			// A line added from the grid's new row is numbered on by 10, as T4 and T6 number theirs.
			((DataSourceGInst)grid.DataSource).ListChanged += delegate(object sender, System.ComponentModel.ListChangedEventArgs e)
			{
				if (e.ListChangedType != System.ComponentModel.ListChangedType.ItemAdded)
					return;
				Field lineNo = lines.Group.Fields["LINENO"];
				int last = 0;
				for (int i = 0; i < lines.LineCount; i++)
				{
					string no = lines.GetFieldValue(lineNo, i, false);
					if (no.Length > 0)
						last = Math.Max(last, int.Parse(no));
				}
				if (lineNo.Value.Length == 0)
					lineNo.Value = (last + 10).ToString();
			};
			save.Click += delegate
			{
				// Mono's grid, which drops its edit box as the button takes the focus, gets the keyboard back.
				grid.Focus();
				if (grid.IsCurrentCellInEditMode)
					grid.CommitEdit();
				// A line the new row added and left untouched is taken back.
				if (grid.CurrentCell != null)
					grid.CancelNewLine(grid.CurrentCell.RowIndex);
				// Only valid lines are saved: a line in error is marked on its row, the others' marks cleared.
				for (int i = 0, row = 0; i < lines.LineCount; i++)
				{
					lines.SelectLine(i, false, false);
					if (lines.ThisLineState(i) == LineState.Deleted)
						continue;
					bool valid = lines.ValidActiveLine(false) == 0;
					grid.Rows[row].ErrorText = valid ? "" : "Not saved: a value of this line is not valid";
					grid.InvalidateRow(row++);
					if (!valid)
						return;
				}
				if (lines.CardInstance.UpdateToDb() != 0)
					MessageBox.Show(app.DataConnection.ErrorMessage, frm.Text);
			};
			if (layout != null)
				layout.RegisterForm(frm);
			return frm;
		}

		/// <summary>T6: the products moved into the lines of customer 1's first order, numbered on by 10.</summary>
		public static Form PickProducts(DalteRia.Application app)
		{
			CardInstance products = DataJobs.Read(app, "PRODUCTS");
			var lvProducts = new ListViewGInst { Name = "lvProducts", GroupInstance = products.RootGroupInstance };
			var lvLines = new ListViewGInst { Name = "lvLines", GroupInstance = FirstOrderLines(app), AutoRenumField = app.Groups["ORDLINE"].Fields["LINENO"] };
			var add = new Button { Name = "btnAdd", Text = ">" };
			var remove = new Button { Name = "btnRemove", Text = "<" };
			var frm = new Form { Text = "T6 Products picked into an order", Width = 700, Height = 500 };
			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
			panel.Controls.AddRange(new Control[] { lvProducts, add, remove, lvLines });
			frm.Controls.Add(panel);
			var lists = new DoubleSelectList(lvProducts, false, lvLines, true, add, remove);
			frm.FormClosed += delegate { lists.Dispose(); };
			return frm;
		}

		/// <summary>T14, T15: a control over a native Win32 window class; off Windows, where the class
		/// cannot be had, the form says so.</summary>
		public static Form Native(string title, Func<Control> make)
		{
			var frm = new Form { Text = title, Width = 400, Height = 200 };
			var status = new Label { Name = "lblStatus", Dock = DockStyle.Top, Height = 40 };
			frm.Controls.Add(status);
			Control ctl = make();
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				ctl.Dock = DockStyle.Fill;
				frm.Controls.Add(ctl);
			}
			else
				status.Text = ctl.GetType().Name + ": its native window cannot be created here (Win32 window classes only).";
			return frm;
		}

		/// <summary>T15: the customers' names in a virtual combo box, each item's text asked of their group instance.</summary>
		static VComboBox CustomersCombo(DalteRia.Application app)
		{
			GroupInstance ginst = DataJobs.Read(app, "CUSTOMERS").RootGroupInstance;
			var combo = new VComboBox { ItemCount = ginst.LineCount };
			combo.GetItemText += delegate(object sender, VComboBox.ItemTextArg e) { e.Text = ginst.GetFieldValue(ginst.Group.Fields["NAME"], e.Index, false); };
			return combo;
		}

		/// <summary>T17: a field control in a property grid; Field... opens its field page, as the
		/// designer's editor does, and the control follows the field chosen there; Card group... does
		/// the same for a grid view's card group.</summary>
		public static Form DesignBinding(DalteRia.Application app)
		{
			var txt = new FldTextBox { Name = "txtBound", FieldFullName = Customer("NAME") };
			var props = new PropertyGrid { Name = "pgProps", Dock = DockStyle.Right, Width = 300, SelectedObject = txt };
			var field = new Button { Name = "btnField", Text = "Field..." };
			var lines = new DataGridViewGInst { Name = "dgvBound", CardGroupFullName = new CrdGrpFullName("CUSTOMERS", "CUSTOMER") };
			var cardGroup = new Button { Name = "btnCardGroup", Text = "Card group...", AutoSize = true };
			// The atom page edits the web Atm controls, the ones that show an atom.
			var title = new DalteRia.Toolkit.Web.AtmLabel { ID = "atmTitle", AtomFullName = new AtmFullName(AtomType.Effective, "txtfrmMain") };
			var atom = new Button { Name = "btnAtom", Text = "Atom..." };
			var shown = new Label { Name = "lblAtom", AutoSize = true, Text = title.Text };
			Form frm = Customers(app, "T17 Design-time binding", txt, field, lines, cardGroup, atom, shown);
			// Beside the controls, the text box's properties and the grid view's (bound to a card group).
			var linesProps = new PropertyGrid { Name = "pgLines", Dock = DockStyle.Right, Width = 300, SelectedObject = lines };
			frm.Controls.Add(props);
			frm.Controls.Add(linesProps);
			props.SendToBack();
			linesProps.SendToBack();
			frm.Width = 1200;
			field.Click += delegate
			{
				using (var page = new FormFldControlPropPage(txt))
					page.ShowDialog(frm);
				props.Refresh();
			};
			cardGroup.Click += delegate
			{
				using (var page = new FormCgrpControlPropPage(lines))
					page.ShowDialog(frm);
			};
			atom.Click += delegate
			{
				using (var page = new FormAtmControlPropPage(title))
					page.ShowDialog(frm);
				shown.Text = title.Text;
			};
			return frm;
		}

		/// <summary>A square of one colour, as a toolbar image.</summary>
		static Bitmap Square(Color color)
		{
			var bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(color);
			return bmp;
		}

		/// <summary>T16: Save enabled and Delete disabled; the images' second half are the disabled ones.</summary>
		public static Form Toolbar(DalteRia.Application app)
		{
			var images = new ImageList();
			images.Images.AddRange(new Image[] { Square(Color.Green), Square(Color.Red), Square(Color.Silver), Square(Color.Gray) });
			var bar = new ToolBarExt { Name = "tbrMain", ImageList = images, TextAlign = ToolBarTextAlign.Right };
			bar.Buttons.Add(new ToolBarButton { Text = app.GetAtomText("cmdSave", AtomType.Gui), ImageIndex = 0 });
			bar.Buttons.Add(new ToolBarButton { Text = app.GetAtomText("cmdDelete", AtomType.Gui), ImageIndex = 1, Enabled = false });
			var frm = new Form { Text = "T16 Toolbar", Width = 400, Height = 200 };
			frm.Controls.Add(bar);
			return frm;
		}

		/// <summary>T7: a customer's node lists, before its orders, the customers it referred, and theirs below them.</summary>
		class ReferralNodes : TreeNodeGInst.IGInstChildNodeFactory
		{
			public TreeNodeGInst CreateGInstNode(TreeViewCInst treeFather, GroupInstance ginst, int iLineIndex, TreeNodeGInst.IGInstChildNodeFactory childNodeFactory)
			{
				var node = new TreeNodeGInst(treeFather, ginst, iLineIndex, childNodeFactory);
				if (ginst.CardInstance != null && ginst.CardInstance.RootGroupInstance == ginst)
					node.SetRecursive1Level("WHERE REFBY = :CUSTOMER.CUSTNO", null);
				return node;
			}
		}

		/// <summary>T7: the customers as a tree, their orders and lines read on expanding; an order dragged
		/// onto another customer moves there (copied with the right button); each drop is logged below.
		/// T8: customers added, deleted and stepped through as the tree's selection buffer.</summary>
		public static Form CustomersTree(DalteRia.Application app)
		{
			CardInstance customers = DataJobs.Read(app, "CUSTOMERS");
			var tree = new TreeViewCInst { Name = "tvCustomers", Dock = DockStyle.Fill, AutoDragDrop = true, AllowDrop = true };
			var log = new Label { Name = "lblLog", Dock = DockStyle.Bottom, Height = 40 };
			tree.AfterNodeMoved += delegate(object sender, TreeViewCInst.AfterNodeMovedEventArgs e) { log.Text = e.MovedNode.Text + " moved from " + (e.OldFatherNode == null ? "the top" : e.OldFatherNode.Text); };
			tree.AfterNodeCopied += delegate(object sender, TreeViewCInst.AfterNodeCopiedEventArgs e) { log.Text = e.OriginalNode.Text + " copied to " + (e.NewNode.Parent == null ? "the top" : e.NewNode.Parent.Text); };
			var frm = new Form { Text = "T7 Customers tree", Width = 400, Height = 500 };
			frm.Controls.Add(tree);
			frm.Controls.Add(log);
			tree.FillNodes(customers.RootGroupInstance, new ReferralNodes());
			// Beside it, a text node over the products card's lines.
			var catalog = new TreeViewCInst { Name = "tvCatalog", Dock = DockStyle.Right, Width = 150 };
			catalog.Nodes.Add(new TreeNodeText(catalog, "Products", new[] { DataJobs.Read(app, "PRODUCTS").RootGroupInstance }, null));
			frm.Controls.Add(catalog);
			// T8: the tree as the customers' selection buffer.
			var add = new Button { Name = "btnAdd", Text = "New customer" };
			var delete = new Button { Name = "btnDelete", Text = app.GetAtomText("cmdDelete", AtomType.Gui) };
			var next = new Button { Name = "btnNext", Text = "Next" };
			var refresh = new Button { Name = "btnRefresh", Text = "Refresh" };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
			buttons.Controls.AddRange(new Control[] { add, delete, next, refresh });
			frm.Controls.Add(buttons);
			GroupInstance root = customers.RootGroupInstance;
			add.Click += delegate
			{
				root.Select(false, false);
				int no = DoubleSelectList.GetMaxFieldValuei(root, app.Groups["CUSTOMER"].Fields["CUSTNO"]) + 1;
				root.AddBlankLine();
				app.Field("CUSTOMER", "CUSTNO").Value = no.ToString();
				app.Field("CUSTOMER", "NAME").Value = "New customer";
				tree.SelectedNode = null;
				tree.AddItemToSelectionBuffer(root, false);
			};
			delete.Click += delegate { tree.DeleteItemFromSelectionBuffer(true); };
			next.Click += delegate { tree.SelectItem(tree.GetCurrentItem() + 1); };
			// The selected customer's node shows its line anew, as after an edit elsewhere.
			refresh.Click += delegate { tree.RefreshItemInSelectionBuffer(root); };
			return frm;
		}

		/// <summary>T10: a Save command on a menu item and a button, enabled once a field changes and
		/// disabled again after the save; it saves the customers the boxes show, whatever form read them.</summary>
		public static Form Commands(DalteRia.Application app)
		{
			var menu = new MenuStrip();
			var menuSave = new ToolStripMenuItem("Save") { Name = "mnuSave" };
			menu.Items.Add(menuSave);
			var butSave = new Button { Name = "btnSave", Text = "Save" };
			Form frm = Customers(app, "T10 Commands", new FldTextBox { Name = "txtName", FieldFullName = Customer("NAME") }, butSave);
			frm.Controls.Add(menu);
			frm.MainMenuStrip = menu;
			var holder = new CmdHolder();
			holder.AddCmd("Save", delegate
			{
				if (app.Groups["CUSTOMER"].ActiveGroupInstance.CardInstance.UpdateToDb() == 0)
					holder.SetCmdState("Save", CmdHolder.CmdStateE.Disabled);
			}, CmdHolder.CmdStateE.Disabled);
			holder.AddTrigger(app, "Save", menuSave, butSave);
			FldChangeEventHandler changed = delegate { holder.SetCmdState("Save", CmdHolder.CmdStateE.Enabled); };
			app.FldChange += changed;
			frm.FormClosed += delegate { app.FldChange -= changed; };
			frm.Tag = holder;
			return frm;
		}

		/// <summary>The Window menus of the T11 windows.</summary>
		public static readonly NMDIFormHelperUI Windows = new NMDIFormHelperUI();

		/// <summary>T11: three windows sharing a Window menu; the first is handed back to be shown.</summary>
		public static Form TopWindows(DalteRia.Application app)
		{
			Form first = null;
			for (int i = 1; i <= 3; i++)
			{
				var frm = new NmdiForm { Name = "frmWindow" + i, Text = "Window " + i, Width = 300, Height = 200 };
				var menu = new MenuStrip();
				var window = new ToolStripMenuItem("&Window") { Name = "mnuWindow" };
				menu.Items.Add(window);
				frm.Controls.Add(menu);
				frm.MainMenuStrip = menu;
				Windows.RegisterForm(frm, true, window, new CmdHolder(), null);
				if (first == null)
					first = frm;
				else
					frm.Show();
			}
			return first;
		}

		/// <summary>T12: Delete removes the current customer unless orders refer to it, which the integrity
		/// dialog lists (a click on the list tells which list below); Check tells whether the customer's number is taken.</summary>
		public static Form Integrity(DalteRia.Application app)
		{
			var delete = new Button { Name = "btnDelete", Text = app.GetAtomText("cmdDelete", AtomType.Gui) };
			var check = new Button { Name = "btnCheck", Text = "Check" };
			var picked = new Label { Name = "lblPicked", AutoSize = true };
			Form frm = Customers(app, "T12 Integrity", new FldTextBox { Name = "txtNo", FieldFullName = Customer("CUSTNO") },
				new FldTextBox { Name = "txtName", FieldFullName = Customer("NAME") }, delete, check, picked);
			// Each customer's number as the database holds it (as the boxes showed it before it was typed over,
			// or as a save wrote it), by instance and line.
			Field custNo = app.Field("CUSTOMER", "CUSTNO");
			var shownNos = new Dictionary<Tuple<GroupInstance, int>, string>();
			Func<GroupInstance, Tuple<GroupInstance, int>> currentLine = g => Tuple.Create(g, g.LineBookmark(g.CurrentLine));
			FldChangeEventHandler follow = delegate
			{
				GroupInstance g = custNo.Group.ActiveGroupInstance;
				if (g.CurrentLine >= 0 && g.ThisLineState(g.CurrentLine) == LineState.Normal)
					shownNos[currentLine(g)] = custNo.Value;
			};
			DbAfterUpdLineEventHandler saved = delegate(object sender, GroupInstanceEventArgs e)
			{
				if (e.GroupInstance.Group == custNo.Group)
					shownNos[currentLine(e.GroupInstance)] = custNo.Value;
			};
			follow(null, null);
			app.FldChange += follow;
			app.DbAfterUpdLine += saved;
			frm.FormClosed += delegate { app.FldChange -= follow; app.DbAfterUpdLine -= saved; };
			delete.Click += delegate
			{
				// The customer checked and deleted is the one the boxes show (their group's active instance,
				// which another form may switch, whatever read it), as the database holds him, in an instance
				// of his own: nothing typed in the boxes is written. Their instance then drops him.
				GroupInstance ginst = app.Groups["CUSTOMER"].ActiveGroupInstance;
				// With no customer in the boxes, none is deleted; one never saved has no number in the database.
				if (ginst.CurrentLine < 0)
					return;
				string no;
				if (!shownNos.TryGetValue(currentLine(ginst), out no))
				{
					// One changed since it was read, his number as read not recorded, cannot be told: none is deleted.
					LineState state = ginst.ThisLineState(ginst.CurrentLine);
					if (state == LineState.Updated)
						return;
					if (state != LineState.Inserted)
						no = custNo.Value;
				}
				GroupInstance one = DataJobs.Read(app, "CUSTOMERS").RootGroupInstance;
				int line = 0;
				while (line < one.LineCount && one.GetFieldValue(custNo, line, false) != no)
					line++;
				// The boxes, which now show that instance, show him while he is checked.
				one.SelectLine(line, false, true);
				using (var ui = new CheckIntegrityUI(app.DataConnection))
				{
					ui.IntegrityClick += delegate(object sender, CheckIntegrityUI.IntegrityEventArgs e) { picked.Text = e.ListBoxIntegrity.Items.Count + " orders in list " + e.IndexIntegrity; };
					// One the database does not hold (a new customer never saved) is only dropped.
					if (line == one.LineCount || !ui.IsRefencedBy(one, "ORDERS", new[] { "CUSTNO" }, new[] { "ORDERNO", "ORDDATE" }, "Delete", "Customer {0} has orders"))
					{
						one.DeleteLine();
						if (one.CardInstance.UpdateToDb() != 0)
							MessageBox.Show(app.DataConnection.ErrorMessage, frm.Text);
						else
						{
							ginst.Select(false, false);
							ginst.RemoveLine();
						}
					}
				}
				ginst.Select(false, true);
			};
			check.Click += delegate
			{
				using (var ui = new CheckIntegrityUI(app.DataConnection))
					ui.IsPKExist(app.Groups["CUSTOMER"].ActiveGroupInstance, "Check", "Customer " + app.Field("CUSTOMER", "CUSTNO").Value + " exists");
			};
			return frm;
		}

		/// <summary>T13: the customer group's fields laid out by DynamicForm.</summary>
		public static Form Dynamic(DalteRia.Application app)
		{
			DataJobs.Read(app, "CUSTOMERS");
			var frm = new Form { Text = "T13 Dynamic form", Width = 700, Height = 500 };
			var panel = new Panel { Name = "pnlFields", Dock = DockStyle.Fill, AutoScroll = true };
			frm.Controls.Add(panel);
			frm.Load += delegate { DynamicForm.CreateGroupFields(panel, app.Groups["CUSTOMER"], null, 20, 30); };
			return frm;
		}
	}
}
