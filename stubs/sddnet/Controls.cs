// Stand-in for the DalteRia runtime (sddnet): the field and static-text controls, the connection
// dialog, the file-security helper and the DalteRiaInfo component of generated forms.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DalteRia
{
	/// <summary>A control that edits one field, with the inner control its ControlType names.</summary>
	public class DalteRiaField : Control
	{
		Control m_inner;
		bool m_filling;
		Application m_app;

		public string GroupName { get; set; }
		public string FieldName { get; set; }
		public CtlType ControlType { get; set; }
		public bool AutoHScroll { get; set; }
		public bool AutoVScroll { get; set; }
		public BorderStyle BorderStyle { get; set; }
		public ComboBoxStyle ComboBoxStyle { get; set; } = ComboBoxStyle.DropDownList;
		public bool HideSelection { get; set; }
		public bool LeftText { get; set; }
		public bool Multiline { get; set; }
		public Placement Placement { get; set; }
		public ScrollBars ScrollBars { get; set; }
		public HorizontalAlignment TextAlign { get; set; }

		public Field Field
		{
			get { return Application.GetApplication().Field(GroupName, FieldName); }
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			Field fld = Field;
			// None: the field's own kind of control.
			switch (ControlType == CtlType.None && fld != null ? fld.ControlType : ControlType)
			{
			case CtlType.Check:
				m_inner = new CheckBox { Text = fld == null ? "" : fld.Prompt };
				((CheckBox)m_inner).CheckedChanged += delegate { Write(((CheckBox)m_inner).Checked ? fld.ChoiceList.GetValue(1) : fld.ChoiceList.GetValue(0)); };
				break;
			case CtlType.ListBox:
				// Several choices: the field holds their values separated by commas.
				var lst = new ListBox { SelectionMode = SelectionMode.MultiSimple };
				if (fld != null)
					for (int i = 0; i < fld.ChoiceList.Count; i++)
						lst.Items.Add(fld.ChoiceList.GetCode(i));
				lst.SelectedIndexChanged += delegate
				{
					Write(string.Join(",", lst.SelectedIndices.Cast<int>().Select(i => fld.ChoiceList.GetValue(i))));
				};
				m_inner = lst;
				break;
			case CtlType.Dropdown:
			case CtlType.Radio:
				var cbo = new ComboBox { DropDownStyle = ComboBoxStyle };
				if (fld != null)
					for (int i = 0; i < fld.ChoiceList.Count; i++)
						cbo.Items.Add(fld.ChoiceList.GetCode(i));
				cbo.SelectedIndexChanged += delegate { Write(fld.ChoiceList.GetValue(cbo.SelectedIndex)); };
				m_inner = cbo;
				break;
			default:
				var txt = new TextBox { Multiline = Multiline, ScrollBars = ScrollBars, BorderStyle = BorderStyle, TextAlign = TextAlign, HideSelection = HideSelection };
				if (fld != null && fld.IsPassword)
					txt.PasswordChar = '*';
				txt.Validated += delegate { Write(txt.Text); };
				m_inner = txt;
				break;
			}
			m_inner.Dock = DockStyle.Fill;
			Controls.Add(m_inner);
			m_app = Application.GetApplication();
			m_app.FldChange += OnFldChange;
			Show(fld);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_app != null)
				m_app.FldChange -= OnFldChange;
			base.Dispose(disposing);
		}

		void Write(string value)
		{
			Field fld = Field;
			if (!m_filling && fld != null)
				fld.Value = value;
		}

		void OnFldChange(object sender, FieldGenEventArgs e)
		{
			if (e.Field == Field)
				Show(e.Field);
		}

		void Show(Field fld)
		{
			if (fld == null || m_inner == null)
				return;
			m_filling = true;
			if (m_inner is CheckBox)
				((CheckBox)m_inner).Checked = fld.ChoiceList.FindValue(fld.Value) == 1;
			else if (m_inner is ListBox)
			{
				var lst = (ListBox)m_inner;
				lst.ClearSelected();
				foreach (int i in fld.Value.Split(',').Select(v => fld.ChoiceList.FindValue(v)).Where(i => i >= 0))
					lst.SetSelected(i, true);
			}
			else if (m_inner is ComboBox)
				((ComboBox)m_inner).SelectedIndex = fld.ChoiceList.FindValue(fld.Value);
			else
				m_inner.Text = fld.Value;
			m_filling = false;
		}
	}

	/// <summary>A static text: an atom's text, or a field's prompt.</summary>
	public class DalteRiaStat : Label
	{
		public string AtomName { get; set; }
		public AtomType AtomType { get; set; }
		public new BorderStyle BorderStyle { get { return base.BorderStyle; } set { base.BorderStyle = value; } }
		public CtlType ControlType { get; set; }
		public string FieldName { get; set; }
		public string GroupName { get; set; }
		public bool Prefix { get; set; }
		/// <summary>The text's alignment, set on the label's middle line.</summary>
		public new HorizontalAlignment TextAlign
		{
			get { return base.TextAlign == ContentAlignment.MiddleRight ? HorizontalAlignment.Right : base.TextAlign == ContentAlignment.MiddleCenter ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
			set { base.TextAlign = value == HorizontalAlignment.Right ? ContentAlignment.MiddleRight : value == HorizontalAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft; }
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			Application app = Application.GetApplication();
			Field fld = app.Field(GroupName, FieldName);
			if (!string.IsNullOrEmpty(AtomName))
				Text = app.GetAtomText(AtomName, AtomType);
			else if (fld != null)
				Text = fld.Prompt;
		}
	}

	/// <summary>The connection dialog: lists the repository's programs and connections.</summary>
	public static class ConnWizard
	{
		public static int DALTERIA_WIZARD { get { return 2; } }

		public static void ShowDialog(ref string connection, ref string user, ref string password, ref string system, ref string program, int mode, int hwndOwner)
		{
			string dir = Application.RepositoryDir;
			using (var frm = new Form { Text = "Connection", Width = 420, Height = 300, StartPosition = FormStartPosition.CenterScreen })
			{
				var lstPrograms = new ListBox { Left = 10, Top = 10, Width = 190, Height = 200 };
				var lstConnections = new ListBox { Left = 210, Top = 10, Width = 190, Height = 200 };
				if (Directory.Exists(dir))
				{
					foreach (string f in Directory.GetFiles(dir, "*.xml").Select(Path.GetFileNameWithoutExtension).Where(n => n.Contains('.')))
						lstPrograms.Items.Add(f);
					foreach (string f in Directory.GetFiles(dir, "*.sql").Concat(Directory.GetFiles(dir, "*.db")).Select(Path.GetFileNameWithoutExtension).Distinct())
						lstConnections.Items.Add(f);
				}
				if (lstPrograms.Items.Count > 0) lstPrograms.SelectedIndex = 0;
				if (lstConnections.Items.Count > 0) lstConnections.SelectedIndex = 0;
				var ok = new Button { Text = "OK", Left = 240, Top = 220, DialogResult = DialogResult.OK };
				var cancel = new Button { Text = "Cancel", Left = 320, Top = 220, DialogResult = DialogResult.Cancel };
				frm.Controls.AddRange(new Control[] { lstPrograms, lstConnections, ok, cancel });
				frm.AcceptButton = ok;
				frm.CancelButton = cancel;
				if (frm.ShowDialog() != DialogResult.OK || lstPrograms.SelectedItem == null || lstConnections.SelectedItem == null)
					return;
				string[] sp = ((string)lstPrograms.SelectedItem).Split('.');
				system = sp[0];
				program = sp[1];
				connection = (string)lstConnections.SelectedItem;
				user = Environment.UserName;
				password = string.Empty;
			}
		}
	}
}

namespace DalteRia.Dispenser
{
	/// <summary>File access rights: Windows ACLs, which Mono lacks, so nothing is granted.</summary>
	public static class SCFileSecurity
	{
		public static bool SetFileAccessRights(string path, string account, System.Security.AccessControl.FileSystemRights rights)
		{
			Console.Error.WriteLine("SCFileSecurity: ACLs are Windows-only; no rights granted to " + account + " on " + path);
			return false;
		}
	}
}

namespace DalteRia
{
	/// <summary>The component a generated form holds: it marks the form as one over the program of its project's DalteRiaInfo.resx.</summary>
	public class DalteRiaInfo : System.ComponentModel.Component
	{
		public DalteRiaInfo(System.ComponentModel.IContainer container)
		{
			if (container != null)
				container.Add(this);
		}
	}
}
