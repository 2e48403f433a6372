// Stand-in for the window framework (DalteRia.Framework.Window.V2) that the applications the
// Windows wizard generates derive from and call. The framework is not rebuilt: these are plain
// forms and classes with only the members the generated code uses, enough for a generated
// application to start and edit its cards over the runtime: a selection buffer listed beside the
// card's child editor, card group handlers that follow their father's current line, toolbars that
// step through the lines, add, duplicate, delete and save them.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalteRia.Toolkit.Window;

[assembly: AssemblyDescription("Stand-in for the window framework referenced by generated applications")]

namespace DalteRia.Framework.Window
{
	/// <summary>The group instance of a card group: the root one of a card, or the child one of its father's current line.</summary>
	public class CardGroupHandler : IDisposable
	{
		readonly CardGroupHandler m_father;

		public CardGroupHandler(CardInstance cinst, CardGroup cgrp)
		{
			CardGroup = cgrp;
			GroupInstance = cinst.RootGroupInstance;
			SelectLine(GroupInstance.LineCount > 0 ? 0 : -1);
		}

		public CardGroupHandler(CardGroupHandler father, CardGroup cgrp, bool bFollowFather)
		{
			m_father = father;
			CardGroup = cgrp;
			if (bFollowFather)
				father.LineChanged += OnFatherLineChanged;
			OnFatherLineChanged(father, EventArgs.Empty);
		}

		public CardGroup CardGroup { get; private set; }
		public GroupInstance GroupInstance { get; private set; }

		/// <summary>A grid that lists the lines (DataGridViewGInst or DataGrid).</summary>
		public object LineListHandler
		{
			get { return m_list; }
			set
			{
				m_list = value;
				ShowLines();
			}
		}
		object m_list;

		/// <summary>Raised when another line becomes current.</summary>
		public event EventHandler LineChanged;

		void OnFatherLineChanged(object sender, EventArgs e)
		{
			GroupInstance father = m_father.GroupInstance;
			GroupInstance = father == null ? null : father.GetChild(CardGroup.ChildId, father.CurrentLine, false, false);
			ShowLines();
			SelectLine(GroupInstance != null && GroupInstance.LineCount > 0 ? 0 : -1);
		}

		void ShowLines()
		{
			if (GroupInstance == null)
				return;
			if (m_list is DataGridViewGInst)
				((DataGridViewGInst)m_list).GroupInstance = GroupInstance;
			else if (m_list is DataGrid)
				new GridDataTable(GroupInstance, (DataGrid)m_list, true, true, 40, 200);
		}

		/// <summary>Makes the line current (-1: none) and the field controls show it.</summary>
		public void SelectLine(int iLine)
		{
			if (GroupInstance == null)
				return;
			GroupInstance.Select(false, false);
			GroupInstance.SelectLine(iLine, false, true);
			if (LineChanged != null)
				LineChanged(this, EventArgs.Empty);
		}

		public bool InsertNewLine()
		{
			GroupInstance.AddBlankLine(false);
			SelectLine(GroupInstance.LineCount - 1);
			return true;
		}

		public bool DuplicateLine()
		{
			GroupInstance.DuplicateLine();
			SelectLine(GroupInstance.CurrentLine);
			return true;
		}

		public bool DeleteCurrentLine()
		{
			GroupInstance.DeleteLine();
			SelectLine(GroupInstance.CurrentLine);
			return true;
		}

		/// <summary>Saves the card once the current line is valid, then shows the current line (a deleted one is gone);
		/// a failed save tells the connection's error.</summary>
		public bool SaveLine()
		{
			if (GroupInstance.ValidActiveLine(true) != 0)
				return false;
			if (GroupInstance.CardInstance.UpdateToDb() == 0)
			{
				SelectLine(GroupInstance.CurrentLine);
				return true;
			}
			MessageBox.Show(GroupInstance.Application.DataConnection.ErrorMessage, "Save");
			return false;
		}

		public void Dispose()
		{
			if (m_father != null)
				m_father.LineChanged -= OnFatherLineChanged;
		}
	}

	/// <summary>
	/// A card group's toolbar: steps through its lines, adds, duplicates and deletes one, saves the card.
	/// On a child editor it does so through the editor, whose overrides a generated application writes.
	/// </summary>
	public class CardGroupToolbar : FlowLayoutPanel
	{
		public enum ToolBarSize { Small, Big }

		CardGroupHandler m_handler;

		public CardGroupToolbar()
		{
			foreach (string strText in new[] { "<", ">", "+", "Dup", "Del", "Save" })
			{
				var btn = new Button { Name = "btn" + strText, Text = strText, Width = strText.Length > 1 ? 50 : 30, Height = 22, Margin = new Padding(1) };
				btn.Click += OnButton;
				Controls.Add(btn);
			}
		}

		public ToolBarSize ToolBarButtonSize { get; set; }

		public CardGroupHandler CardGroupHandler
		{
			get { return m_handler; }
			set { m_handler = value; }
		}

		void OnButton(object sender, EventArgs e)
		{
			GroupInstance ginst = m_handler == null ? null : m_handler.GroupInstance;
			if (ginst == null)
				return;
			var editor = FindForm() as frmSBChildEditor;
			if (editor != null && editor.Handler != m_handler)
				editor = null;
			switch (((Button)sender).Text)
			{
			case "<": if (ginst.CurrentLine > 0) m_handler.SelectLine(ginst.CurrentLine - 1); break;
			case ">": if (ginst.CurrentLine + 1 < ginst.LineCount) m_handler.SelectLine(ginst.CurrentLine + 1); break;
			case "+": if (editor != null) editor.InsertNewLine(true); else m_handler.InsertNewLine(); break;
			case "Dup": if (editor != null) editor.DuplicateLine(); else m_handler.DuplicateLine(); break;
			case "Del": if (editor != null) editor.DeleteCurrentLine(); else m_handler.DeleteCurrentLine(); break;
			default: if (editor != null) editor.SaveLine(); else m_handler.SaveLine(); break;
			}
		}

		/// <summary>True when the current line's fields are valid.</summary>
		public bool ValidateCurLine()
		{
			return m_handler == null || m_handler.GroupInstance == null || m_handler.GroupInstance.ValidActiveLine(true) == 0;
		}
	}

	/// <summary>The top form of an editor: holds the application and the forms' layouts.</summary>
	public class frmSBEditorBase : Form
	{
		public DalteRia.Application Application { get; private set; }

		public void InitEditor(DalteRia.Application app, UIConfigurationHelper cfg, object objReserved1, object objReserved2)
		{
			Application = app;
			if (cfg != null)
				cfg.RegisterForm(this);
		}
	}

	/// <summary>Makes the child editor of a card: a form of the given class.</summary>
	public class SingleChildEditorFactory
	{
		readonly frmSBEditorBase m_editor;
		readonly string m_strCardName;
		readonly Type m_type;

		public SingleChildEditorFactory(frmSBEditorBase editor, string strCardName, Type type)
		{
			m_editor = editor;
			m_strCardName = strCardName;
			m_type = type;
		}

		public frmSBChildEditor Create()
		{
			return (frmSBChildEditor)Activator.CreateInstance(m_type, m_editor, m_strCardName);
		}
	}

	/// <summary>The selection buffer's lines listed on the left, the card's child editor on the right.</summary>
	public class frmSBEditorListView : frmSBEditorBase
	{
		readonly ListView m_lvSB = new ListView { Name = "lvSB", Dock = DockStyle.Left, Width = 220, View = View.Details, FullRowSelect = true, HideSelection = false };
		readonly Panel m_pnlChild = new Panel { Name = "pnlChild", Dock = DockStyle.Fill };
		CardInstance m_cinstSB;
		frmSBChildEditor m_child;

		public frmSBEditorListView()
		{
			Controls.Add(m_pnlChild);
			Controls.Add(m_lvSB);
			m_lvSB.SelectedIndexChanged += OnSBSelected;
		}

		/// <summary>Lists the selection buffer card's lines and attaches the child editor.</summary>
		public void InitSelectionBuffer(string strSBCardName, SingleChildEditorFactory factory)
		{
			m_cinstSB = Application.Cards[strSBCardName].CardInstances.Add();
			m_cinstSB.ReadFromDb(false);
			GroupInstance ginst = m_cinstSB.RootGroupInstance;
			Field[] arrFlds = ginst.Group.Fields.Cast<Field>().Where(f => f.IsVisible).Take(3).ToArray();
			foreach (Field fld in arrFlds)
				m_lvSB.Columns.Add(fld.Prompt, 70);
			for (int i = 0; i < ginst.LineCount; i++)
				m_lvSB.Items.Add(new ListViewItem(arrFlds.Select(f => ginst.GetFieldValue(f, i, false)).ToArray()));
			m_child = factory.Create();
			m_child.AttachChildEditor(m_pnlChild);
		}

		void OnSBSelected(object sender, EventArgs e)
		{
			if (m_lvSB.SelectedIndices.Count == 0 || m_child == null)
				return;
			GroupInstance ginst = m_cinstSB.RootGroupInstance;
			int iLine = m_lvSB.SelectedIndices[0];
			m_child.SelectItem(ginst.Group.Fields.Cast<Field>().Where(f => f.IsPrimaryKey).Select(f => ginst.GetFieldValue(f, iLine, false)).ToArray());
		}
	}

	/// <summary>The card's editor inside its top editor: reads the card and edits its root card group.</summary>
	public class frmSBChildEditor : Form
	{
		readonly string m_strCardName;

		public frmSBChildEditor() { }

		public frmSBChildEditor(frmSBEditorBase fatherEditor, string strCardName, int iReserved)
		{
			FatherEditor = fatherEditor;
			m_strCardName = strCardName;
		}

		public frmSBEditorBase FatherEditor { get; private set; }
		public CardInstance CardInstance { get; private set; }
		public CardGroup CardGroup { get; private set; }
		public CardGroupHandler Handler { get; private set; }

		public virtual void AttachChildEditor(Control ctlFather)
		{
			Card crd = FatherEditor.Application.Cards[m_strCardName];
			CardInstance = crd.CardInstances.Add();
			CardInstance.ReadFromDb(false);
			CardGroup = crd.ChildCardGroups[0];
			Handler = new CardGroupHandler(CardInstance, CardGroup);
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			Dock = DockStyle.Fill;
			ctlFather.Controls.Add(this);
			Show();
		}

		/// <summary>Makes current the line of these key values; false when there is none.</summary>
		public virtual bool SelectItem(string[] arrPK)
		{
			GroupInstance ginst = Handler.GroupInstance;
			Field[] arrKeys = ginst.Group.Fields.Cast<Field>().Where(f => f.IsPrimaryKey).ToArray();
			for (int i = 0; i < ginst.LineCount; i++)
			{
				if (arrKeys.Length == arrPK.Length && arrKeys.Select(f => ginst.GetFieldValue(f, i, false)).SequenceEqual(arrPK))
				{
					Handler.SelectLine(i);
					return true;
				}
			}
			return false;
		}

		public virtual bool InsertNewLine(bool bAtEnd) { return Handler.InsertNewLine(); }

		public virtual bool DuplicateLine() { return Handler.DuplicateLine(); }

		public virtual bool DeleteCurrentLine() { return Handler.DeleteCurrentLine(); }

		public virtual bool SaveLine() { return Handler.SaveLine(); }
	}

	/// <summary>A child card group's form, opened from its father's: edits the lines below the father's current line.</summary>
	public class frmPopupChildEditorUI : Form
	{
		readonly CardGroupHandler m_father;
		readonly bool m_bFollowFather;

		public frmPopupChildEditorUI() { }

		public frmPopupChildEditorUI(frmSBEditorBase fatherEditor, CardGroupHandler crdGrpFather, CardGroup cgrp, bool bFollowFather)
		{
			FatherEditor = fatherEditor;
			m_father = crdGrpFather;
			CardGroup = cgrp;
			m_bFollowFather = bFollowFather;
		}

		public frmSBEditorBase FatherEditor { get; private set; }
		public CardGroup CardGroup { get; private set; }
		public CardGroupHandler Handler { get; private set; }

		protected override void OnLoad(EventArgs e)
		{
			if (m_father != null)
				Handler = new CardGroupHandler(m_father, CardGroup, m_bFollowFather);
			base.OnLoad(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Handler != null)
				Handler.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>A form with a menu, the base a group form may take.</summary>
	public class SCMenuForm : Form { }
}
