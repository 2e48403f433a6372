/*
 * Binds a control to one atom of the application: AtmFullName names it by type and name,
 * AtmControlUtil resolves its text, and AtmControlEditor opens FormAtmControlPropPage on the
 * control being designed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DalteRia.Toolkit
{
	/// <summary>An atom's type and name.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AtmFullName
	{
		readonly AtomType m_eAtomType;
		readonly string m_strAtomName;

		public AtmFullName(AtomType eType, string strName)
		{
			m_eAtomType = eType;
			m_strAtomName = strName == null ? "" : strName;
		}

		public AtmFullName() : this(AtomType.Effective, "")
		{
		}

		public AtomType AtomType
		{
			get { return m_eAtomType; }
		}

		public string AtomName
		{
			get { return m_strAtomName; }
		}

		public override string ToString() { return AtomName; }
	}

	public class AtmControlUtil : ControlUtil
	{
		/// <summary>Implemented by the controls that show an atom's text.</summary>
		public interface IAtmControl : ControlUtil.IRepControl
		{
			AtmFullName AtomFullName { get; set; }
			Application Application { get; }
			void TriggerComponentChange();
		}

		/// <summary>Opens the atom dialog on the control being designed.</summary>
		public class AtmControlEditor : UITypeEditor
		{
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				return context != null && context.Instance != null ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				IAtmControl control = context == null ? null : context.Instance as IAtmControl;
				IWindowsFormsEditorService editorService = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				if (control == null || editorService == null)
					return base.EditValue(context, provider, value);
				using (FormAtmControlPropPage editForm = new FormAtmControlPropPage(control))
					editorService.ShowDialog(editForm);
				return control.AtomFullName;
			}
		}

		AtmFullName m_atmFullName = new AtmFullName();

		public AtmControlUtil(object parent, bool bResDispenserOnly) : base(parent, bResDispenserOnly)
		{
		}

		public AtmFullName AtomFullName
		{
			get { return m_atmFullName; }
			set { m_atmFullName = value == null ? new AtmFullName() : value; }
		}

		/// <summary>The atom's text in the program's language; empty without an application or a name.</summary>
		public string AtomText
		{
			get
			{
				Application app = Application;
				if (app == null || m_atmFullName.AtomName.Length == 0)
					return "";
				return app.GetAtomText(m_atmFullName.AtomName, m_atmFullName.AtomType);
			}
		}
	}
}
