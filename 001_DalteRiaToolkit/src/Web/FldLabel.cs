/*
 * Shows a field's prompt as label text, with the field lookup, full name and design-mode state all
 * held by one FldControlUtil created in the constructor. Text and Visible are computed on every
 * read from that helper's Field, so setting Text does nothing and setting Visible throws; Render
 * writes output only while Visible is true.
 */
namespace DalteRia.Toolkit.Web {
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel.Design.Serialization;
		
	/// <summary>
	///	Displays the name of a field which is attached
	/// </summary>
	[DefaultProperty("Text"), 
	ToolboxData("<{0}:FldLabel runat=server></{0}:FldLabel>")
	]
	public class FldLabel : System.Web.UI.WebControls.Label, FldControlUtil.IFldControl, ControlUtil.IRepControl {
		protected FldControlUtil m_fldControlUtil;

		public FldLabel() {
			m_fldControlUtil = new FldControlUtil(this, true);
		}

		public override void Dispose() {
			if (m_fldControlUtil != null) {
				m_fldControlUtil.Dispose();
			}
			base.Dispose();
		}

		public void DalteRiaReInit() {
		}

		public void DalteRiaReset() {
			// Nothing to do in label
		}

		/// <summary>
		/// Empty override: state saved in earlier requests is never restored, so on each request
		/// the label takes its text from the field.
		/// </summary>
		protected override void LoadViewState(object savedState) {
		}

		public virtual void TriggerComponentChange() {
			if (m_fldControlUtil != null) {
				m_fldControlUtil.TriggerComponentChange();
			}
		}

		[Category("Data"), 
		Bindable(true), 
		Description("Full name of the field attached to the label"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		PersistenceMode(PersistenceMode.Attribute), 
		Editor(typeof(FldControlUtil.FldControlEditor), typeof(UITypeEditor)), 
		Browsable(true)
		]
		public FldFullName FieldFullName {
			get {
				return m_fldControlUtil.FieldFullName;
			}

			set {
				m_fldControlUtil.FieldFullName = value;
			}
		}


		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]		
		public Application Application {
			get {
				return m_fldControlUtil.Application;
			}
		}

		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Field Field {
			get {
				return m_fldControlUtil.Field;
			}

			set {
				m_fldControlUtil.Field = value;
			}
		}

		[Browsable(false), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Bindable(false)
		]
		
		public override string Text {
			get {
				string s;
				Field f;
				FldFullName nm;
				bool blDesignMode = m_fldControlUtil.IsDesignMode;

				f = m_fldControlUtil.Field;

				// Without a resolved field, the stored full name is shown instead, e.g. group
				// Orders and field Total give Orders.Total.
				if (f == null) {
					nm = m_fldControlUtil.FieldFullName;
					s = nm.GroupName + "." + nm.FieldName;
				}
				else {
					s = f.Prompt;
					// An empty prompt in the designer shows the control ID in brackets so the
					// label stays visible on the design surface, e.g. [lblTotal].
					if (s == string.Empty && blDesignMode) {
						s = "[" + this.ID + "]";
					}
				}
				return s;
			}

			// Empty setter: assigned text is discarded, since the getter always derives it.
			set {

			}
		}

		[Browsable(false), 
		Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerProperty)]

		public override bool Visible { 
			get {
				bool bln;
				Field f = m_fldControlUtil.Field;

				// Visible with no field or in design mode; otherwise the field's IsVisible
				// decides.
				bln = f == null || m_fldControlUtil.IsDesignMode ? true : f.IsVisible;
				return bln;
			}

			set {
				throw new System.NotSupportedException();
			}
		}

		protected override void Render(HtmlTextWriter writer) {
			if (Visible) {
				base.Render(writer);
			}
		}
	}
}
