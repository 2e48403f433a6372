using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace DalteRia.Toolkit.Web
{
	/// <summary>
	/// This Checkbox control is attached to a numerical or alpha multiple choice field.
	/// When the checkbox is checked, the field value is the "checked" value of the
	/// attached field (YES, ON like in the .AMP file). Unchecked fields are set to
	/// their corresponding unchecked value.
	/// </summary>
	/// <remarks>
	/// <para>
	/// IMPORTANT: the ChoiceList of the field MUST contain EXACTLY two choices.
	/// </para>
	/// <para>
	/// A second restriction is that fields with ChoiceList properties with leading-or-trailing
	/// spaces are not supported and will cause an exception to be thrown.
	/// This is part of a larger issue, where leading/trailing spaces of ChoiceList are not
	/// handled in the proper way.
	/// </para>
	/// <para>
	/// But ChoiceList Value with blanks are supported, for example: "Yes, No.", which is
	/// Ok for this control.
	/// </para>
	/// <para>
	/// Also, checkbox controls and fields that have duplicated ChoiceList Value(s)
	/// are not supported.
	/// </para>
	/// </remarks>
	public class FldCheckBox : CheckBox, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		/// <summary>Common code handling the field attach logic, it's an aggregate object</summary>
		protected FldControlUtil  m_fldControlUtil;
		/// <summary>Text used to override the prompt from the associated field</summary>
		protected string       m_strForcedText   = String.Empty;
		////////////////////////////////////////////////////////////////
		//
		// CST
		//
		////////////////////////////////////////////////////////////////
		public FldCheckBox()
		{
			m_fldControlUtil = new FldControlUtil(this, true);
		}

		////////////////////////////////////////////////////////////////
		//
		// Dispose (IDisposable)
		//
		////////////////////////////////////////////////////////////////
		public override void Dispose()
		{
			if (m_fldControlUtil != null)
				m_fldControlUtil.Dispose();

			base.Dispose();
		}


		////////////////////////////////////////////////////////////////
		//
		// IRepControl
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Currently does nothing, left in for later use</summary>
		public void DalteRiaReInit() {
		}

		/// <summary>Currently does nothing, left in for later use</summary>
		public void DalteRiaReset() {
		}

		/// <summary>Forgets cached information on the client handles, so the next intialization will recompute it</summary>
		public virtual void TriggerComponentChange()
		{
			if (m_fldControlUtil != null)
				m_fldControlUtil.TriggerComponentChange();
		}


		////////////////////////////////////////////////////////////////
		//
		// Public properties
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Full name of the field attached to the control</summary>
		[Bindable(true), Browsable(true), Category("Data")]
		[Description("Full name of the field attached to the CheckBox")]
		[Editor(typeof(FldControlUtil.FldControlEditor), typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.Attribute)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FldFullName FieldFullName
		{
			get { return m_fldControlUtil.FieldFullName; }
			set { m_fldControlUtil.FieldFullName = value; }
		}

		/// <summary>Current DalteRia application, null if not set</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Application Application
		{
			get { return m_fldControlUtil.Application; }
		}

		/// <summary>Current DalteRia application's field, null if not set</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get { return m_fldControlUtil.Field; }
			set { m_fldControlUtil.Field = value; }
		}

		/// <summary>Attached group instance line index</summary>
		[Browsable(false)]
		[Bindable(false)]
		[Description("Attached group instance line index")]
		[DefaultValue(-1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int AttachedLine
		{
			get
			{
				object o = ViewState["AttachedLine"];
				if (o != null) return (int)o;
				return (-1);
			}
			set 
			{
				ViewState["AttachedLine"] = value;
			}
		}

		/// <summary>Boolean value that determines if the control value is reversed as defined by the field</summary>
		[Browsable(true)]
		[Description("Reverses the way the 'Checked' property is set")]
		[DefaultValue(false)]
		public virtual bool Reverse
		{
			get
			{
				object o;
				bool b = false;

				o = ViewState["Reverse"];
				if (o != null)
					b = (bool)o;
				return b;
			}
			set
			{
				ViewState["Reverse"] = value;
			}
		}

		/// <summary>Text label displayed next to the control</summary>
		public override string Text
		{
			get
			{
				// For the case of the overridden prompt, we ignore the field completely,
				// since we are going to use this prompt no matter what the field is.

				if (!m_strForcedText.Equals(String.Empty))
					return m_strForcedText;
				else
				{
					// Save on reentrancy with these 2 variables
					bool bIsDesignMode    = m_fldControlUtil.IsDesignMode;
					Field fld             = m_fldControlUtil.Field;

					if (fld == null)
					{
						FldFullName ffn = m_fldControlUtil.FieldFullName;
						return ffn.GroupName + "." + ffn.FieldName;
					}
					else
					{
						string s = fld.Prompt;

						// Hack for quick reading of form HTML: also, since a control without text
						// is displayed as small and invisible, we show it as its name instead
						if (s == String.Empty && bIsDesignMode)
							s = "[" + ID + "]";

						return s;
					}
				}
			}
			set
			{
				if (value != null)
				{
					m_strForcedText = value;
					base.Text = value;
				}
			}
		}

		/// <summary>CheckBox Checked property mapped onto the underlying field</summary>
		public override bool Checked
		{
			get
			{
				bool b = false;
				Field fld = m_fldControlUtil.Field;

				if (IsFieldValid(fld))
				{
					//
					// It is valid, so we can read it into the checkbox
					//
					string s = GetFieldValue(fld);

					switch (fld.Type)
					{
						case FieldType.FIELD_BOOLEAN:
							b = s.Equals("1");
							break;

						case FieldType.FIELD_ALPHA_MULTIPLE_CHOICE:
						case FieldType.FIELD_NUMERIC_MULTIPLE_CHOICE:
							// Use the second list item to define "checked"
							b = s == fld.ChoiceList.GetValue(1);
							break;

						case FieldType.FIELD_ALPHA:
							b = s != String.Empty;
							break;
	
						case FieldType.FIELD_NUMERIC:
						  	// Numbers that are different from Zero are always checked
							b = s != System.String.Empty && s != "0";
							break;
					}
				}

				// If we are nested, we are reversing the appearence
				// Notet that if the underlying field is invalid, this will display wrong, so let the
				// management in the XHTML build the card carefully
				if (Reverse)
					b = !b;

				base.Checked = b;
				return b;
			}

			set
			{
				Field fld;
				bool b = Reverse ? !value : value;

				// Set it only if it changes, so we do not cause unnecesary repaints
				if (Checked != value)
				{
					base.Checked = value;

					//
					// Now try to update the underlying field
					//
					fld = m_fldControlUtil.Field;

					if (IsFieldValid(fld))
					{
						switch (fld.Type)
						{
							case FieldType.FIELD_BOOLEAN:
								SetFieldValue(fld, b ? "1" : "0");
								break;

							case FieldType.FIELD_ALPHA_MULTIPLE_CHOICE:
							case FieldType.FIELD_NUMERIC_MULTIPLE_CHOICE:
								// Use the second list item to define "checked"
								if (b)
									SetFieldValue(fld, fld.ChoiceList.GetValue(1));
								else
									SetFieldValue(fld, fld.ChoiceList.GetValue(0));
								break;
	
							case FieldType.FIELD_ALPHA:
								if (b)
									SetFieldValue(fld, fld.ChoiceList.GetValue(0));
								else
									SetFieldValue(fld, String.Empty);
								break;
	
							case FieldType.FIELD_NUMERIC:
								if (b)
									SetFieldValue(fld, fld.ChoiceList.GetValue(0));
								else
									// Setting 0 doesn't behave different to set it to "Off", since
									// we get a ChoiceList validation error.
									SetFieldValue(fld, "0");
								break;
						}
					}
				}
			}
		}

		/// <summary>Checks if the underlying field is valid for the control</summary>
		/// <returns>True if the field is valid</returns>
		protected virtual bool IsFieldValid(Field fld)
		{
			bool b = false;

			if (fld != null && fld.ChoiceList != null)
			{
				switch (fld.Type)
				{	
					case FieldType.FIELD_BOOLEAN:
						break;

					// multiple
					case FieldType.FIELD_ALPHA_MULTIPLE_CHOICE:
					case FieldType.FIELD_NUMERIC_MULTIPLE_CHOICE:
						if (fld.ChoiceList.Count != 2)
							throw new ApplicationException("ChoiceList must contain exactly two choices to represent checked and unchecked states");
						break;

					// alpha + numeric
					case FieldType.FIELD_ALPHA:
					case FieldType.FIELD_NUMERIC:
						if (fld.ChoiceList.Count != 1)
							throw new ApplicationException("ChoiceList must contain exactly one choice to represent checked state");
						break;

					default:
						throw new ApplicationException("This control can only be used with simple/multiple choice fields");
				}

				b = true;
			}

			return b;
		}

		/// <summary>Gets the field value based on multi-instance group support, if enabled</summary>
		/// <returns>Field value</returns>
		private string GetFieldValue(Field fld)
		{
			if (AttachedLine > -1)
				return fld.Group.ActiveGroupInstance.GetFieldValue(fld, AttachedLine, false);
			else
				// Otherwise, it just gets the first one available
				return fld.Value;
		}

		/// <summary>Sets the field value based on multi-instance group support, if enabled</summary>
		private void SetFieldValue(Field fld, string strValue)
		{
			if (AttachedLine > -1)
				fld.Group.ActiveGroupInstance.SetFieldValue(fld, AttachedLine, false, SetFieldOpt.OPTION_NONE, strValue);
			else
				// Otherwise, it just sets the first one available
				fld.Value = strValue;
		}

		/// <summary>Disabled to avoid serialization</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Enabled
		{
			get {
				Field fld = m_fldControlUtil.Field;
				return fld == null || fld.IsSelectable;
			}
			set { throw new NotSupportedException(); }
		}

		/// <summary>Disabled to avoid serialization</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Visible
		{
			get {
				Field fld = m_fldControlUtil.Field;

				if (fld == null || m_fldControlUtil.IsDesignMode)
					return true;

				return fld.IsVisible;
			}
			set { throw new NotSupportedException(); }
		}

		/// <summary>Renders the control only when it is visible</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (Visible)
				base.Render(writer);
		}
	}
}
