/*
 * Binds a text box to one field of the toolkit's data model, so its text, read-only state,
 * visibility, length, mode and size all come from that field. Text reads and writes the field's
 * external value, either directly or through one line of the group's active instance when
 * AttachedLine is set; in design mode it shows the group and field names. An optional
 * FldValidator, managed through ValidatorPosition, is rendered after the box. At render time the
 * size attribute is derived from the field's maximum size. Fields of mask type get client event
 * handlers named after the group and field, and these handlers force a validator to exist.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web.UI.Design;
using System.Drawing.Design;
using static DalteRia.Toolkit.ControlUtil;
using static DalteRia.Toolkit.FldControlUtil;

namespace DalteRia.Toolkit.Web
{
	/// <summary>
	/// TextBox précisant le champ auquel est attaché
	/// </summary>
	[DefaultProperty("Text")]
	[ToolboxData("<{0}:FldTextBox runat=server></{0}:FldTextBox>")]
	public class FldTextBox : TextBox, IFldEditableControl, IFldValueControl, IFldControl, IRepControl
	{
		//-------------------------------------------
		//
		// STARTUP
		//
		//-------------------------------------------
		public FldTextBox() : base()
		{
			// The second argument is passed as true; the helper created here holds the field
			// binding that all field-driven properties read.
			m_fldControlUtil = new FldControlUtil(this, true);
			// Goes through the property so that a validator exists by default at position After.
			ValidatorPosition = FldValidator.AutoPos.After;
		}

		//-------------------------------------------
		//
		// SHUTDOWN
		//
		//-------------------------------------------
		public override void Dispose()
		{
			// The validator and the helper are released before the base control.
			if(m_fldValidator != null)
				m_fldValidator.Dispose();

			if(m_fldControlUtil != null)
				m_fldControlUtil.Dispose();

			base.Dispose();
		}
		
		//-------------------------------------------
		//
		//  DalteRia spec
		//
		//-------------------------------------------
        //-------------------------------------------
        public       void        DalteRiaReInit           ()
        {
		} // DalteRiaReInit

        //-------------------------------------------
        public       void        DalteRiaReset            ()
        {
		} // DalteRiaReset

		//-------------------------------------------
		public virtual void TriggerComponentChange()
		{
			// Does nothing when there is no helper.
			if(m_fldControlUtil != null)
				m_fldControlUtil.TriggerComponentChange();
		}

		//-------------------------------------------
		//
		// Properties
		//
		//-------------------------------------------
		[Category("Data"), 
		Bindable(true), 
		Editor(typeof(FldControlEditor), typeof(UITypeEditor)),
		Description("Full name of the field attached to the TextBox"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		Browsable(true),
		PersistenceMode(PersistenceMode.Attribute)]
		public FldFullName FieldFullName 
		{
			get {return m_fldControlUtil.FieldFullName;}
			set {m_fldControlUtil.FieldFullName = value;}
		}//FieldFullName
		
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Application Application
		{
			get {return m_fldControlUtil.Application;}
		}

		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get {return m_fldControlUtil.Field;}
			set	{m_fldControlUtil.Field = value;}
		}
		
		//-------------------------------------------
		//
		// ID
		//
		//-------------------------------------------
		public override string ID
		{
			get {return base.ID;}
			set
			{
				base.ID = value;
				// Keeps the validator pointed at this control when the ID changes after the
				// validator was created.
				if(m_fldValidator != null)
					m_fldValidator.ControlToValidate = value;
			}
		}
		//-------------------------------------------
		[DefaultValue(typeof(FldValidator.AutoPos), "After"), 
		Category("Layout"), 
		Bindable(true), 
		Description("Position of the automatic validator")]
		public virtual FldValidator.AutoPos ValidatorPosition
		{
			get
			{
				// A missing validator is reported as None, so after Render drops the validator for
				// lack of a field, this reads None.
				return (m_fldValidator == null ? FldValidator.AutoPos.None : m_fldValidator.AutoPosition);
			}
			set
			{
				// None disposes and forgets the validator; any other value creates one on first
				// use, bound to the current ID, and then only moves it.
				if (value == FldValidator.AutoPos.None)
				{
					if (m_fldValidator != null)
					{
						m_fldValidator.Dispose();
						m_fldValidator = null;
					}        
				}
				else
				{
					if (m_fldValidator == null)
					{
						m_fldValidator = new FldValidator(this);
						m_fldValidator.ControlToValidate = this.ID;
					}
					m_fldValidator.AutoPosition = value;
				}
			}
		}
		protected FldValidator m_fldValidator;
		protected FldControlUtil m_fldControlUtil;
        //
        // Group management
		//-------------------------------------------
		[Bindable(false), 
		Browsable(false),
		Description("Attached group instance line index"),
		DefaultValue(-1),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int AttachedLine
		{
			// -1, the default, means Text uses the field's own value; 0 or more selects a row in
			// the group's active instance.
			get 
			{
				// ViewState : important pour la persistance entre les Postbacks
				object l_temp = ViewState["AttachedLine"];
				int l_iIndex;

				if(l_temp != null)
					l_iIndex = (int)l_temp;
				else
					l_iIndex = -1;

				return l_iIndex;
			}
			set
			{ 
				// ViewState : important pour la persistance entre les Postbacks
				ViewState["AttachedLine"] = value;
			}
		}//AttachedLine

		//-------------------------------------------
		protected override void Render(HtmlTextWriter writer)
		{
			if(Visible)
			{
				// Render the text box
				base.Render(writer);

				// Update validator
				if(m_fldValidator != null)
				{
					// Without a field the validator is disposed and ValidatorPosition falls back
					// to None. Because this check runs after base.Render, a validator created
					// during AddAttributesToRender is still rendered in the same pass.
					if(Field != null)
					{
						m_fldValidator.InitFromFather(this);
						m_fldValidator.RenderControl(writer);
					}
					else
					{
						m_fldValidator.Dispose();
						m_fldValidator = null;
					}
				}//if
			}//if visible
		}//Render
	
		//-------------------------------------------
		//
		// Text
		//
		//-------------------------------------------
		[Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public override string Text 
		{
			get 
			{
				string l_sText;
				// In design mode the box shows a field reference in place of data, for example
				// "Orders.Total" for group Orders and field Total.
				bool l_bDesignMode = m_fldControlUtil.IsDesignMode;

				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;

				// Si le champ n'est pas défini
				if(l_fld == null)
				{
					string sFullName = m_fldControlUtil.FieldFullName.GroupName + "."
						+ m_fldControlUtil.FieldFullName.FieldName;
					// At run time an unbound box shows an empty string.
					if( l_bDesignMode )
						l_sText = sFullName;
					else
						l_sText = "";
				}
				else
				{
					// Rend le nom ou la valeur du champ
					if( l_bDesignMode )
					{
						l_sText = l_fld.Group.Name + "." + l_fld.Name;
					}
					else if( AttachedLine > -1 )
					{
						// With an attached line the text comes from that row of the group's active
						// instance, with true passed as the third argument.
						l_sText = l_fld.Group.ActiveGroupInstance.GetFieldValue(l_fld, this.AttachedLine, true);
					}
					else
					{
						l_sText = l_fld.ExtValue;
					}

					//je désactive les espaces de tete
					if(l_sText != String.Empty)
					{
					// An empty character array makes TrimStart remove leading white space; this is
					// done only for the listed types, so other types keep their leading spaces.
					if(l_fld.Type == FieldType.Char || 
					   l_fld.Type == FieldType.Date || 
					   l_fld.Type == FieldType.Int || 
					   l_fld.Type == FieldType.Integer ||
					   l_fld.Type == FieldType.Real || 
					   l_fld.Type == FieldType.Float
					   )
					    l_sText = l_sText.TrimStart(new Char[]{});
					}
				}//if
						
				return l_sText;
			}
			set 
			{ 
				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;

				// Si le champ est défini
				if(l_fld != null)
				{
					// Without a bound field the assigned text is dropped.
					if( AttachedLine > -1 )
					{
						l_fld.Group.ActiveGroupInstance.SetFieldValue(l_fld, this.AttachedLine, true, 0, value);
					}
					else
					{
						l_fld.ExtValue = value;
					} // if
				} // if
			} 
		}//Text

		//-------------------------------------------
		[Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public override bool ReadOnly 
		{
			get 
			{
				// ViewState : important pour la persistance entre les Postbacks
				object l_readOnly = ViewState["ReadOnly"];
				bool l_bReadOnly;

				if(l_readOnly != null)
					l_bReadOnly = (bool) l_readOnly;
				else
					l_bReadOnly= false;

				// A stored true always wins; otherwise the box is also read-only when its field is
				// not selectable, so storing false cannot unlock a non-selectable field.
				if( ! l_bReadOnly)
				{
					// Obtient le champ
					Field l_fld = m_fldControlUtil.Field;
					
					l_bReadOnly = (l_fld != null && ! l_fld.IsSelectable);
				}//if
				
				return l_bReadOnly;
			}
			set 
			{ 
				// ViewState : important pour la persistance entre les Postbacks
				ViewState["ReadOnly"] = value;
			} 
		}//ReadOnly

		//-------------------------------------------
		[PersistenceMode(PersistenceMode.InnerProperty), 
		Bindable(false), 
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]			
		public override bool Visible 
		{
			// Always visible without a field or in design mode; otherwise the field's IsVisible
			// decides, and Render writes nothing when this is false.
			get 
			{
				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;
						
				// Si le champ est défini
				return (l_fld == null || m_fldControlUtil.IsDesignMode || (l_fld.IsVisible));
			}
			set {throw new System.NotSupportedException();}
		}//Visible


		//-------------------------------------------
		[Bindable(false), 
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int MaxLength
		{
			get 
			{
				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;
				
				// The field's MaxSize becomes the HTML maximum length; an unbound box allows 16
				// characters.
				return ( (l_fld == null) ? 16 : l_fld.MaxSize);
			}//get
			set {throw new System.NotSupportedException();}
		}//MaxLength
		
		//-------------------------------------------
		[Bindable(false), 
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextBoxMode TextMode
		{
			get 
			{
				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;
					
				// retour
				if(l_fld == null)
				{
					return TextBoxMode.SingleLine;
				}//if

				// Si texte riche
				if(l_fld.Type == FieldType.RickText)
				{
					// RickText fields become multi-line; otherwise IsPassword chooses between
					// password and single-line input.
					return TextBoxMode.MultiLine;
				}//if

				// Sinon renvoi Normal ou Password
				return (l_fld.IsPassword ? TextBoxMode.Password : TextBoxMode.SingleLine);
			}//get
			set {throw new System.NotSupportedException();}
		}

		//---------------------------
		/// <summary>
		/// Adds the attributes that patch scripts in order to Mask the text
		/// </summary>
		/// <param name="writer"></param>
		private void AddMaskAttributes(HtmlTextWriter writer)
		{
			// Ensures to display error, if validator is not there
			if (ValidatorPosition == FldValidator.AutoPos.None)
				ValidatorPosition = FldValidator.AutoPos.After;

			// Generate handler names
			string ShortName = FieldFullName.GroupName + "_" + FieldFullName.FieldName;

			// Add standard masking handlers
			writer.AddAttribute("onkeydown", @"DalteRia_OnKeyDown_" + ShortName + @"(event, this)");
			// Each handler name carries the group and field, for example
			// "DalteRia_OnKeyPress_Orders_Total(event, this)" for group Orders and field Total, so
			// several masked boxes on one page call separate functions.
			writer.AddAttribute("onkeypress", @"DalteRia_OnKeyPress_" + ShortName + @"(event, this)");
			writer.AddAttribute("onclick", @"DalteRia_OnClick_" + ShortName + @"(event, this)");
			writer.AddAttribute("onfocus", @"DalteRia_OnFocus_" + ShortName + @"(this)");
			// These four handlers return their result to the browser, which lets them cancel drag,
			// drop, cut and paste.
			writer.AddAttribute("ondrag", @"return DalteRia_OnIgnore_" + ShortName + @"()");
			writer.AddAttribute("ondrop", @"return DalteRia_OnIgnore_" + ShortName + @"()");
			writer.AddAttribute("oncut", @"return DalteRia_OnIgnore_" + ShortName + @"()");
			writer.AddAttribute("onpaste", @"return DalteRia_OnIgnore_" + ShortName + @"()");
			writer.AddAttribute("onblur", @"DalteRia_OnBlur_" + ShortName + @"(this)");
		}

		//-------------------------------------------
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Call base implementation
			base.AddAttributesToRender(writer);

			// Determine the size of the control
			if(Width.IsEmpty)
				writer.AddAttribute( HtmlTextWriterAttribute.Size, GetAutoSize().ToString() );

			// Mask handlers are written only at run time and only when the bound field has the
			// FieldMask type.
			if (!m_fldControlUtil.IsDesignMode)
			{
				if (Field != null)
				{
					if (Field.Type == FieldType.FieldMask)
					{
						AddMaskAttributes(writer);
					} // if
				} // if
			} // if
		} // AddAttributes

		//-------------------------------------------
		//
		// AutoSize
		//
		//-------------------------------------------
		protected virtual int GetAutoSize()
		{
			// Obtient le champ
			Field l_fld = m_fldControlUtil.Field;

			// The size is the field's MaxSize, or 32 without a field, capped at MaxAutoSize and
			// then increased by 4. For example MaxSize 10 gives 14, no field gives 36, and MaxSize
			// 100 with the default cap of 40 gives 44.
			int l_iAutoSize;

			if(l_fld != null)
			{
				l_iAutoSize = l_fld.MaxSize;
			}
			else
			{
				l_iAutoSize = 32;
			}//if
				
			// Le boundedSize
			l_iAutoSize			= Math.Min(this.MaxAutoSize, l_iAutoSize);
			l_iAutoSize			+= 4;

			return l_iAutoSize;
		}//GetAutoSize

		//-------------------------------------------
		[Category("Layout"), 
		Bindable(true), 
		DefaultValue(40),
		Description("Maximum size for automatically size control")]
		public virtual int MaxAutoSize 
		{
			get 
			{
				// ViewState : important pour la persistance entre les Postbacks
				object l_autosize = ViewState["MaxAutoSize"];
				int l_iAutoSize;

				// Defaults to 40 when nothing has been stored in ViewState.
				if(l_autosize != null)
					l_iAutoSize = (int) l_autosize;
				else
					l_iAutoSize = 40;

				return l_iAutoSize;
			}
			set
			{ 
				// ViewState : important pour la persistance entre les Postbacks
				ViewState["MaxAutoSize"] = value;
			}
		}//MaxAutoSize
	}//FldTextBox
}
