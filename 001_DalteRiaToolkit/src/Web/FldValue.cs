/*
 * Shows and edits a field's value as label text, binding to the field through one FldControlUtil
 * created in the constructor. When AttachedLine is zero or more, reads and writes go to that line
 * of the group's active instance; at the default -1 they use the field's ExtValue. Visible follows
 * the field outside design mode, setting it throws, and Render writes nothing while hidden.
 */
namespace DalteRia.Toolkit.Web {
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Displays the value of a field which is attached
	/// </summary>
	[DefaultProperty("Text"), 
	 ToolboxData("<{0}:FldValue runat=server></{0}:FldValue>")
	]
	public class FldValue : System.Web.UI.WebControls.Label, IFldValueControl, FldControlUtil.IFldControl, ControlUtil.IRepControl {
		protected FldControlUtil m_fldControlUtil;

		public FldValue() {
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
		/// Empty override: ViewState from earlier requests is not restored, so AttachedLine falls
		/// back to -1 on a postback unless it is set again during that request.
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
		Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override string Text {
			get {
				string s;
				FldFullName nm;
				Field f = m_fldControlUtil.Field;

				// In the designer, or with no resolved field, the stored full name is shown, e.g.
				// Orders.Total, rather than any data.
				if (f == null || m_fldControlUtil.IsDesignMode) {
					nm = m_fldControlUtil.FieldFullName;
					s = nm.GroupName + "." + nm.FieldName;
				} else {
					if (AttachedLine > -1) {
							s = f.Group.ActiveGroupInstance.GetFieldValue(f, AttachedLine, true);
					}
					else {
						s = f.ExtValue;
					}
				}
				return s;
			}

			set {
				// Writes are dropped in design mode or when no field resolves; otherwise they
				// follow the same line-or-ExtValue choice as the getter.
				if (m_fldControlUtil != null && !m_fldControlUtil.IsDesignMode) {
					Field f = m_fldControlUtil.Field;
					if (f != null) {
						if (AttachedLine > -1) {
							f.Group.ActiveGroupInstance.SetFieldValue(f, AttachedLine, true, SetFieldOpt.SFO_DEFAULT, value);
						}
						else {
							f.ExtValue = value;
						}
					}
				}
			}
		}
		/// <summary>
		/// Determine the index of the line that where attached to the field 
		/// </summary>
		[
		Browsable(false), 
		DefaultValue(-1), 
		Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Description("Attached group instance line index")
		] 
		public virtual int AttachedLine {
			get {
				int eReturn;
				// A missing ViewState entry means no line is attached, so the getter returns -1.
				Object o = ViewState["AttachedLine"];

				if (o != null) {
					eReturn = (int)o;
				} else {
						eReturn = -1;
				}
				return eReturn;
			}

			set {
				ViewState["AttachedLine"] = value;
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
