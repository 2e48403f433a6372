/*
 * Ties a radio button list to one field of the toolkit's data model, so its choices, selection,
 * enabled state and visibility come from that field and not from the page. Items are built from
 * the field's choice list whenever Items is read while the list is empty; Refresh, DalteRiaReInit
 * and DalteRiaReset clear the list so that a later read rebuilds it. SelectedIndex reads and
 * writes the field value and keeps the base list's selection in step. The value goes to the field
 * directly, or to one line of the group's active instance when AttachedLine is set. An optional
 * FldValidator, managed through ValidatorPosition, is rendered right after the list.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Drawing.Design;
using static DalteRia.Toolkit.ControlUtil;
using static DalteRia.Toolkit.FldControlUtil;

namespace DalteRia.Toolkit.Web
{
	/// <summary>
	/// A radio button list
	/// </summary>
	[ToolboxData("<{0}:FldRadioButtonList runat=server></{0}:FldRadioButtonList>")]
	[DefaultProperty("SelectedIndex")]
	public class FldRadioButtonList : RadioButtonList, IFldControl, IRepControl
	{
		//-------------------------------------------
		//
		// STARTUP
		//
		//-------------------------------------------
		public FldRadioButtonList() : base()
		{
			// The second argument is passed as true; the helper created here holds the field
			// binding that every field-driven property below reads.
			m_fldControlUtil = new FldControlUtil(this, true);
			// Going through the property creates the validator, so a new list has one at position
			// After until ValidatorPosition is set to None.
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
		// DalteRia spec
		//
		//-------------------------------------------
		public       void        Refresh               ()
        {
            ListItemCollection  l_items;

            l_items = base.Items;
            // Clearing first matters: FillItemList adds nothing while the collection already holds
            // items, so without the clear the old choices would stay.
            if(l_items != null)
            {
                l_items.Clear();
                FillItemList(l_items);
            } // if
        } // Refresh

        //-------------------------------------------
        public       void        DalteRiaReInit           ()
        {
            ListItemCollection  l_items;

            // Only empties the collection; the next read of Items refills it from the field's
            // current choice list.
            l_items = base.Items;
            if(l_items != null)
                l_items.Clear();
        } // DalteRiaReInit

        //-------------------------------------------
        public       void        DalteRiaReset            ()
        {
            ListItemCollection  l_items;

            l_items = base.Items;
            if(l_items != null)
                l_items.Clear();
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
		[PersistenceMode(PersistenceMode.Attribute), 
		Editor(typeof(FldControlEditor), typeof(UITypeEditor)), 
		Description("Full name of the field attached to the RadioButtonList"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		Bindable(true), 
		Category("Data"), 
		Browsable(true)]
		public FldFullName FieldFullName 
    {
			get {return m_fldControlUtil.FieldFullName;}
			set {m_fldControlUtil.FieldFullName = value;}
    }
		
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

		//-------------------------------------------
		protected override void Render(HtmlTextWriter writer)
		{
			if(Visible)
			{
				// The value is not used; reading SelectedIndex has the side effect of copying the
				// field's current choice into the base selection before the HTML is written.
				int l_temp = SelectedIndex;

				// Update list
				base.Render(writer);

				// Update validator
				if(m_fldValidator != null)
				{
					// Without a field the validator has nothing to check, so it is disposed and
					// ValidatorPosition falls back to None.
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
		}
	
		//-------------------------------------------
		// Bindings
		//-------------------------------------------
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false)]
		public override string DataMember {get {return string.Empty;}set{throw new System.NotSupportedException();}}
	
		/// <summary>
		/// Together with DataMember above, the data-binding properties report empty values and
		/// throw on assignment, so items can only come from the field's choice list.
		/// </summary>
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false)]
		public override object DataSource {get {return null;}set{throw new System.NotSupportedException();}}

		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false)]
		public override string DataTextField{get {return null;}set{throw new System.NotSupportedException();}}

		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false)]
		public override string DataValueField {get {return null;}set{throw new System.NotSupportedException();}}
		
		//-------------------------------------------
		// Items
		//-------------------------------------------
		private void FillItemList(ListItemCollection items)
		{
			// Builds one ListItem per choice; does nothing when no field is bound or the
			// collection already has items, which is what lets the Items getter call this on every
			// read without duplicating entries.
			Field l_fld;
			ChoiceList l_fldChoiceList;
			string l_sValue = string.Empty, l_sCode = string.Empty, l_sDescription = string.Empty;
			int l_iIndex;
			
			// Obtient le champ
			l_fld = m_fldControlUtil.Field;

			// Si le champ est défini
			if(l_fld != null && base.Items.Count == 0)
			{
				l_fldChoiceList	= l_fld.ChoiceList;
				bool l_bShowDesc = ShowDescription;

				// parcourt la liste des choix
				for(l_iIndex = 0;;)
				{
					// ExtractChoice fills value, code and description for the choice at the given
					// index and returns the index to use next, or -1 once the choices are
					// exhausted.
					l_iIndex = l_fldChoiceList.ExtractChoice(l_iIndex, ref l_sValue, ref l_sCode, ref l_sDescription);

					if(l_iIndex == -1)
						break;

					// Ajoute l'item
					ListItem l_li = new ListItem();
					l_li.Value = l_sValue;
					// The label is the description only when ShowDescription is on and a
					// description exists; otherwise the code is shown. Either way the item's Value
					// is the choice value.
					if( l_bShowDesc
						&& l_sDescription != string.Empty
					    )
					{
						l_li.Text = l_sDescription;
					}
					else
					{
						l_li.Text = l_sCode;
					}
					items.Add(l_li);
				}// for
			}//if
		}

		// ListControl methods
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false)]
		public override ListItemCollection Items
		{
			get 
			{ 
				// Every read of Items goes through FillItemList, so even an early access from the
				// base control sees the field's choices.
				ListItemCollection item = base.Items;
				if(item != null)
				{
					FillItemList(item);
				} // if

				return item;
			}
		}

		//-------------------------------------------
		// SelectedIndex
		//-------------------------------------------
		protected override void OnDataBinding(EventArgs e)
		{
			base.OnDataBinding(e);

			// As in Render, the getter is read only to sync the base selection with the field
			// after binding.
			int l_temp = SelectedIndex;
		}

		//-------------------------------------------
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// Filter if the control is not visible
			if(Visible)
			{
				// base.SelectedIndex already holds the posted choice; assigning it through the
				// override writes that choice back into the field before handlers run.
				SelectedIndex = base.SelectedIndex;
				base.OnSelectedIndexChanged(e);
			} // if
		}

		/// <summary>
		/// The field value is the source of truth: the setter writes the chosen item's value into
		/// the field and the getter finds the field value again in the choice list.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false), 
		Browsable(false), 
		Description("Currently selected item")]
		public override int SelectedIndex
		{
			set
			{
				Field l_fld;
				string l_sValue = string.Empty;

				// Obtient le champ
				l_fld = m_fldControlUtil.Field;

				// Si le champ est défini
				if( l_fld != null
					&& l_fld.ChoiceList != null
				    )
				{
					// Recupere le code du choix
					if(value >= 0 && value < l_fld.ChoiceList.Count)
					{
						// An index outside the choice list, such as -1, leaves the value empty, so
						// the field is cleared.
						l_sValue = Items[value].Value;
					} // if

					// Change la valeur du champ
					if( AttachedLine > -1
					    )
					{
						// With an attached line the value goes into that row of the group's active
						// instance; otherwise it goes to the field itself.
						l_fld.Group.ActiveGroupInstance.SetFieldValue(l_fld, AttachedLine, false, 0, l_sValue);
					}
					else
					{
						l_fld.Value = l_sValue;
					} // if
				} // if
				
				// The base selection is updated whether or not a field is bound.
				if(base.SelectedIndex != value)
				{
					base.SelectedIndex				= value;
				} // if
			}//set

			get
			{
				int l_iIndex;
				Field l_fld;
				ChoiceList l_fldChoiceList;
				
				// Obtient le champ
				l_fld = m_fldControlUtil.Field;

				// Si le champ est défini
				if(l_fld == null)
				{
					// Without a field the list behaves as a plain RadioButtonList.
					l_iIndex = base.SelectedIndex;
				}
				else
				{
					string l_sValue;
					if( AttachedLine > -1 )
					{
						l_sValue = l_fld.Group.ActiveGroupInstance.GetFieldValue(l_fld, this.AttachedLine, false);
					}
					else
					{
						l_sValue = l_fld.Value;
					} // if

					// Obtient le ChoiceList et recherche l'index dans les choix
					l_fldChoiceList = l_fld.ChoiceList;
					// FindValue gives the position of the value in the choice list; that position
					// matches the item index because FillItemList adds the choices in the same
					// order.
					l_iIndex = l_fldChoiceList.FindValue(l_sValue);
					
					// ListControl is coded as the next : whenever you set "the SelectedIndex" to non -1 value
					// it sets "SelectedValue" flag to the same value, whenever you set "SelectedIndex" to "-1" it
					// sets "SelectedValue" to "".
					// Working in if(l_index != base.SelectedIndex) allows to ignore this "staff"
					if(l_iIndex != base.SelectedIndex)
					{
						// Only assigned when different, so the base SelectedValue is not reset on
						// every read.
						base.SelectedIndex				= l_iIndex;
					}//if
				}//if
				
				return l_iIndex;
			}//get
		}//SelectedIndex

		//-------------------------------------------
		[Bindable(false), 
		Browsable(true),
		Description("Determine if descriptions or codes are shown in the list")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		public virtual bool ShowDescription
		{
			// Defaults to true when nothing has been stored in ViewState.
			get 
			{
				// ViewState : important pour la persistance entre les Postbacks
				object o = ViewState["ShowDescription"];
                bool l_autosize;

				if(o != null)
					l_autosize = (bool) o;
				else
					l_autosize = true;

				return l_autosize;
			}
			set
			{ 
				// ViewState : important pour la persistance entre les Postbacks
				ViewState["ShowDescription"] = value;
			}
		}//ShowDescription

		//-------------------------------------------
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		Bindable(false)]
		public override bool Enabled 
		{
			// Enabled comes from the field alone: true when no field is bound or the field is
			// selectable; assigning throws.
			get {
				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;
					
				// Si le champ n'est pas défini, ou si il est selectable
				return (l_fld == null || l_fld.IsSelectable);
			}
			set {throw new System.NotSupportedException();}
		}//Enabled

		//-------------------------------------------
		[PersistenceMode(PersistenceMode.InnerProperty), 
		Bindable(false), 
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]			
		public override bool Visible 
		{
			// Always visible without a field or in design mode; otherwise the field's IsVisible
			// decides. Render and OnSelectedIndexChanged both depend on this value.
			get {
				// Obtient le champ
				Field l_fld = m_fldControlUtil.Field;
						
				// Si le champ est défini
				return (l_fld == null || m_fldControlUtil.IsDesignMode || (l_fld.IsVisible));
			}
			set {throw new System.NotSupportedException();}
		}//Visible

		// Group management
		//-------------------------------------------
		[Browsable(false),
		Bindable(false), 
		Description("Attached group instance line index"),
		DefaultValue(-1),
		PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int AttachedLine
		{
			// -1, the default, means the control works on the field's own value; 0 or more selects
			// a row in the group's active instance.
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
		protected FldControlUtil m_fldControlUtil;
	}
}
