/*
 * Edits the attached field's extended value as text and keeps the text box in step with the
 * field's attributes. InitializeCtlv copies the read-only, visibility, maximum length, password,
 * multi-line and upper-case settings and the value from the field. In the designer it shows a
 * "[group.field]" style marker instead. Typing flows through OnTextChanged into SetFieldValuev,
 * and IsInputChar passes printable characters through the field's own check. m_bFilling is raised
 * whenever one side updates the other, so the change is not echoed back. Only the FldChange event
 * is subscribed: OnCreateControl adds it and Dispose removes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	//====================================================================================
	/// <summary>
	/// Text box that edits the value of the attached field.
	/// </summary>
	//====================================================================================
	public class FldTextBox : TextBox, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		protected WndFldControlUtil		m_fldControlUtil;	// fld <--> wnd util object
		/// <summary>
		/// While this flag is true, OnTextChanged and OnFldChange do nothing, which stops the field
		/// and the text box from updating each other in a loop.
		/// </summary>
		private bool					m_bFilling;	// flag to indicate whether we are in auto-update mode

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//================================================================================
		public FldTextBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_bFilling   = false;
			m_fldControlUtil = new WndFldControlUtil(this, false);
		}

		//================================================================================
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if(bDisposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				if (m_fldControlUtil != null)
				{
					// Only FldChange is removed, since it is the one event OnCreateControl adds.
					// The removal must come before m_fldControlUtil is disposed, because
					// Application is read through it.
					Application app = Application;
					if (app != null)
					{
						app.FldChange-= new FldChangeEventHandler(OnFldChange);
					}
					m_fldControlUtil.Dispose();
					m_fldControlUtil = null;
				}
			}
			base.Dispose(bDisposing);
		}

		#region DalteRia Control methods
		//================================================================================
		public void DalteRiaReInit()
		{
			InitializeCtlv();
		}

		//================================================================================
		public void DalteRiaReset()
		{
			// A marker such as "[Cust.Name]" is written under the flag so it never reaches the
			// field.
			m_bFilling = true;
			Text = "[" + FieldFullName.GroupName + "." + FieldFullName.FieldName + "]";
			m_bFilling = false;
		}
		#endregion

		//================================================================================
		/// <summary>
		/// Trigger the ComponentChange chain and redisplay the control.
		/// </summary>
		//================================================================================
		public virtual void TriggerComponentChange()
		{
			if (m_fldControlUtil != null)
			{
				m_fldControlUtil.TriggerComponentChange();
				// Re-reads the field so the box reflects whatever the component change produced.
				InitializeCtlv();
			}
		}

		#region FldControl methods and properties
		//================================================================================
		[Category("Data"), Bindable(true), Browsable(true), 
		Editor(typeof(FldControlUtil.FldControlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Full name of the field attached to the label")]
		public FldFullName FieldFullName
		{
			get { return m_fldControlUtil.FieldFullName; }
			set { m_fldControlUtil.FieldFullName = value;
				}
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Application Application
		{
			get { return m_fldControlUtil.Application; }
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FieldName
		{
			get	{ return FieldFullName.FieldName; }
			set { FieldFullName.FieldName = value;
				  Invalidate(); }
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string GroupName
		{
			get	{ return FieldFullName.GroupName; }
			set { FieldFullName.GroupName = value;
				  Invalidate(); }
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get { return m_fldControlUtil.Field; }
			set { m_fldControlUtil.Field = value; }
		}

		//================================================================================
		private void InitializeCtlv()
		{
			Field fld = m_fldControlUtil.Field;
			bool   designMode = DesignMode;

			if (!designMode && fld != null)
			{
				ReadOnly  = !fld.IsSelectable;
				Visible   = fld.IsVisible;
				// MaxLength limits typing to the field's size.
				MaxLength = fld.MaxSize;
				// A PasswordChar of '\0' turns masking off.
				PasswordChar = fld.IsPassword ? '*' : '\0';
				Multiline = (fld.Type == FieldType.ExtString);
				// Only ExtString fields get several lines, and only UpperString fields force upper
				// case. Every other type gets one line and normal casing.
				CharacterCasing = (fld.Type == FieldType.UpperString) ? CharacterCasing.Upper : CharacterCasing.Normal;

				// Loading ExtValue under the flag stops OnTextChanged from writing the same text
				// straight back.
				m_bFilling = true;
				Text = fld.ExtValue;
				m_bFilling = false;
			}
			else if(designMode)
			{
				m_bFilling = true;
				// For group Cust and field Name, the designer shows "[? Cust.Name ?]" when the
				// field cannot be resolved and "[Cust.Name]" when it can.
				if (fld == null)
				{
					Text = "[? "+m_fldControlUtil.FieldFullName.GroupName +"."+
						            m_fldControlUtil.FieldFullName.FieldName + " ?]";
				}
				else
				{
					// Multiline is applied in the designer too, so the designed layout matches run
					// time.
					Multiline = (fld.Type == FieldType.ExtString);
					Text = "[" + m_fldControlUtil.FieldFullName.GroupName + "." + m_fldControlUtil.FieldFullName.FieldName + "]";
				}
				m_bFilling = false;
			}
		}
		#endregion

		//================================================================================
		[Browsable(false), Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			// The attributes hide Text from the property grid and from data binding, and keep the
			// designer from serializing the marker text into form code.
			get { return base.Text;   }
			set	{ base.Text = value; }
		}

		//================================================================================
		// Hide the following properties from the control
		[Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Multiline
		{
			// Hidden the same way, because InitializeCtlv sets Multiline from the field type.
			get { return base.Multiline;   }
			set	{ base.Multiline = value; }
		}

		//================================================================================
		private void SetFieldValuev()
		{
			Field fld = m_fldControlUtil.Field;

			if (fld != null)
			{
				// The value is written only when the text and the field differ, so a text change
				// that already matches the field raises no field event.
				if (fld.ExtValue != Text)
				{
					// We don't want the OnFldChange to update our TextBox, so we temporarily
					// turn off property updates, then restore the state when done.
					m_bFilling = true;
					fld.ExtValue = Text;
					m_bFilling = false;
				}
			}
		}

		#region FldWnd event handlers
		//================================================================================
		private void OnFldChange(object sender, FieldGenEventArgs e)
		{
			Field fld = (m_fldControlUtil != null) ? m_fldControlUtil.Field : null;
			if (fld != null)
			{
				if (fld == e.Field && !m_bFilling)
				{
					// Reloads the box when this field is changed from outside. The control's own
					// writes are skipped because of the flag.
					InitializeCtlv();
				}
			}
		}
		#endregion


		#region Control overrides
		//================================================================================
		protected override void OnTextChanged(EventArgs e)
		{
			// Nothing reaches the field in the designer or while text is being loaded from it.
			if(!DesignMode && !m_bFilling)
			{
				SetFieldValuev();
			}
			base.OnTextChanged(e);
		}

		//================================================================================
		protected override bool IsInputChar(char CharCode)
		{
			bool is_input;

			Field fld = m_fldControlUtil.Field;
			// Characters from space to 255 are accepted only when the box is editable, a field is
			// attached and the field accepts the character, so 'A' with no field attached is
			// rejected. Other characters, such as backspace (8) or anything above 255, are left to
			// the base TextBox.
			if ((CharCode >= ' ') && (CharCode <= 255))
			{
				is_input = !ReadOnly && fld != null && fld.ValidateChar(CharCode);
			}
			else
			{
				// allow special characters such as backspace, delete etc. 
				is_input = base.IsInputChar(CharCode);
			}
			return is_input;
	    }
		
		//================================================================================
		protected override void OnCreateControl()
		{
			Application app = Application;
			if (app != null)
			{
				// This also runs in the designer, so the marker shows there. The FldChange handler
				// is attached only at run time, and nothing happens without an Application.
				InitializeCtlv();

				if (!DesignMode)
				{
					app.FldChange += new FldChangeEventHandler(OnFldChange);
				}
			}
			base.OnCreateControl();
		}
		#endregion

		#region Component Designer generated code
		//================================================================================
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		//================================================================================
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
