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
	/// The FldCheckBoxList control will show each of the field choice list items.<br/>
	/// When the DisplayMode is set to ListItems, it displays a group of
	/// check boxes, similar to the FldRadioButtonList control, except that
	/// multiple items can be selected and the collection SelectedIndex
	/// property is not available.
	/// </summary>
	[ToolboxData("<{0}:FldCheckBoxList runat=server></{0}:FldCheckBoxList>")]
	[ValidationProperty( "SelectedIndex" )]
	[DefaultProperty( "SelectedIndex" )]
	public class FldCheckBoxList : CheckBoxList, IFldEditableControl, IFldValueControl, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		/// <summary>Attached Validator for multi-line fields, or null if there is no validator</summary>
		protected FldValidator         m_fldValidator;
		/// <summary>Common code handling the field attach logic, it's an aggregate object</summary>
		protected FldControlUtil       m_fldControlUtil;

		////////////////////////////////////////////////////////////////
		//
		// CST
		//
		////////////////////////////////////////////////////////////////
		public FldCheckBoxList()
		{
			m_fldControlUtil = new FldControlUtil(this, true);
			ValidatorPosition = FldValidator.AutoPos.After;
		}


		////////////////////////////////////////////////////////////////
		//
		// Dispose (IDisposable)
		//
		////////////////////////////////////////////////////////////////
		public override void Dispose()
		{
			// destroy the validator
			if (m_fldValidator != null) {
				m_fldValidator.Dispose();
			}

			// new technolgy
			if (m_fldControlUtil != null)
				m_fldControlUtil.Dispose();

			base.Dispose();
		}

		////////////////////////////////////////////////////////////////
		//
		// Refresh
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Clears the currently loaded interface, forcing it to re-load everytime it is accessed</summary>
		public void Refresh()
		{
			ListItemCollection litems = base.Items;

			if (litems != null) {
				litems.Clear();
				FillItemList(litems);
			}
		}



		////////////////////////////////////////////////////////////////
		//
		// IRepControl
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Clears the list items</summary>
		public void DalteRiaReInit() {
			if (base.Items != null)
				base.Items.Clear();
		}

		/// <summary>Clears the list items</summary>
		public void DalteRiaReset() {
			if (base.Items != null)
				base.Items.Clear();
		}

		/// <summary>Forgets cached information on the client handles, so the next intialization will recompute it</summary>
		public virtual void TriggerComponentChange()
		{
			if (m_fldControlUtil != null)
				m_fldControlUtil.TriggerComponentChange();
		}


		#region FldValidator stuff (AspNet thing)

		////////////////////////////////////////////////////////////////
		//
		// Public properties
		//
		////////////////////////////////////////////////////////////////

		#region Properties related to the FldControlUtil
		/// <summary>Full name of the field attached to the control</summary>
		[Bindable(true), Description("Full name of the field attached to the CheckBoxList")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[PersistenceMode(PersistenceMode.Attribute)]
		[Browsable(true)]
		[Editor(typeof(FldControlUtil.FldControlEditor), typeof(UITypeEditor))]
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
		#endregion

		#region Properties related to the FldValidator
		/// <summary>ID of the embedded component</summary>
		public override string ID
		{
			get
			{
				return base.ID;
			}
			set
			{
				base.ID = value;
				if (m_fldValidator != null)
					m_fldValidator.ControlToValidate = value;
			}
		}

		/// <summary>Position of the automatic validator</summary>
		[DefaultValue( FldValidator.AutoPos.After )]
		[Bindable(true), Description("Position of the automatic validator")]
		[Category("Layout")]
		public virtual FldValidator.AutoPos  ValidatorPosition
		{
			get 
			{ 
				// Notes: at the design moment we must return the
				//        validator AutoPosition so it is persistent

				return m_fldValidator != null ? m_fldValidator.AutoPosition : FldValidator.AutoPos.None; 
			}
			set 
			{ 
				//
				// We have to create or destroy the validator
				// depending on the selected value
				//

				if (value == FldValidator.AutoPos.None)
				{
					// Destroy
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
						// create
						m_fldValidator = new FldValidator(this);
						m_fldValidator.ControlToValidate = ID; 
					}

					// update the position
					m_fldValidator.AutoPosition = value;
				}
			}
		}
		#endregion

		////////////////////////////////////////////////////////////////
		//
		// Render (WebControl override)
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Render validator the control when the control is loaded</summary>
		/// <remarks>
		/// Notes: if the AutoValidate attribute has been set, render validator        
		/// </remarks>
		protected override void Render(HtmlTextWriter writer)
		{
			if (Visible)
			{
				base.Render(writer);

				// Render AspNet validator
				if (m_fldValidator != null)
				{
					// use final Field, Application, etc
					// this is the last chance to update the validator before we show it
					if (this.Field != null) {
						// we pass "this" as the control itself, because
						// during the design time we cannot access the Page of the refered button
						m_fldValidator.InitFromFather(this);
						m_fldValidator.RenderControl(writer);
					} else {
						// we have no field, so there will be no validator either
						// I could remove the the validator all together, but this is probably easier
						m_fldValidator.Dispose();
						m_fldValidator = null;
					}
				}
			}
		}
		#endregion


		#region Data Members (disabled for serialization)
		/// <summary>Disabled to avoid serialization</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DataMember
		{
			get { return String.Empty; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>Disabled to avoid serialization</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object DataSource
		{
			get { return null; }
			set	{ throw new NotSupportedException(); }
		}

		/// <summary>Disabled to avoid serialization</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DataTextField
		{
			get { return null; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>Disabled to avoid serialization</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DataValueField
		{
			get { return null; }
			set { throw new NotSupportedException(); }
		}
		#endregion

		#region Data Members ( Items,  SelectedIndex)
		/// <summary>rebuild the items</summary>
		private void FillItemList(ListItemCollection items)
		{
			int               value;
			string            code = String.Empty, sLongDesc = String.Empty, sShortDesc = String.Empty;
			Field             fld = m_fldControlUtil.Field;
		 	
			if (items.Count == 0 && fld != null)
			{			
				// fill it with choice list items
				ChoiceList list = fld.ChoiceList;
				bool bShowLong = ShowDescription;

				value = 0;
				do
				{
					// Because get the choices from field always in the form "code1<short_desc1><long_desc>;code2<sh_d2><l_d2>[...]"
					// then get all fragments of desc.
					value = list.ExtractChoice(value, ref code, ref sShortDesc, ref sLongDesc);
					if (value != -1)
					{
						ListItem item = new ListItem();
						item.Value = code;

						// Retrieve all choices adjusting with the requirements
						if(bShowLong && sLongDesc != String.Empty)
							item.Text = sLongDesc;
						else
							item.Text = sShortDesc;
							
						items.Add(item);
					}
				}
				while (value != -1);
			}
		}


		////////////////////////////////////////////////////////////////
		//
		// SetSelectedNumItemsFromFieldValue
		// SetSelectedAlphaItemsFromFieldValue
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Set each of the selected items based on the binary representation of the value property</summary>
		private void SetSelectedNumItemsFromFieldValue(Field fld, ListItemCollection items)
		{
			int               iCount, iMask, iValue;

			// get the field value
			string sValue = GetFieldValue(fld);
			if (fld.IsNull || !Util.IsNumeric(sValue))
				return;
			
			// convert it to binary
			// Note: we don't use ConvertFrom because it is hard to track
			// problems converting from an empty string
			iValue = Convert.ToInt32(sValue);

			// get the count
			iCount = items.Count;

			// select elements based on binary comparison
			for(int i = 0; i < iCount; i++) 
			{
				// binary code, we support multiple choices with
				// NUM_MULTI conventions !!! (4, 8, 16, etc)
				iMask = Convert.ToInt32(fld.ChoiceList.GetValue(i));
				items[i].Selected = (iValue & iMask) != 0;
			}
		}

		/// <summary>Set each of the selected items based on the comma separated values of the value property</summary>
		private void SetSelectedAlphaItemsFromFieldValue(Field fld, ListItemCollection items)
		{
			int iCount;

			// break value into strings
			// REP ALPHAM codification:
			// UG says: "Write RA using a text editor exactly as it appears on the screen; 
			// do not insert any extra spaces."
			// So assumed there are no spaces, all strings strictly separated by comma delimiter.
			string sValue = GetFieldValue(fld);
			string [] lsValues = sValue.Split(',');
			iCount = lsValues.Length;

			// unselect all the items first
			foreach (ListItem li in items)
				li.Selected = false;

			// select only the items found in the value
			ListItem itemValue;
			for(int i = 0; i < iCount; i++) 
			{
				itemValue = items.FindByValue(lsValues[i]);
				if (itemValue != null)
					itemValue.Selected = true;
			}
		}
		

		////////////////////////////////////////////////////////////////
		//
		// SetFieldValueUsingNumItems
		// SetFieldValueUsingAlphaItems
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Set the field value based on the binary sum of all markers</summary>
		private void SetFieldValueUsingNumItems(Field fld, ListItemCollection items)
		{
			// compute the sum of all the positions selected
			int iValue, iCount;
			iValue = 0;
			iCount = items.Count;

			for(int i = 0; i < iCount; i++) 
			{
				if (items[i].Selected)
				{
					iValue += Convert.ToInt32(fld.ChoiceList.GetValue(i));
				}
			}
					
			// set the value (note: we don't use ConvertTo because if the
			// field is not numeric, we don't want to repopulate the controls
			// just by using this function)
			SetFieldValue (fld, iValue.ToString());
		}

		/// <summary>Set the field value as the comma separated list of all selected values</summary>
		private void SetFieldValueUsingAlphaItems(Field fld, ListItemCollection items)
		{
			// join all the selected values
			string sValue;
			sValue = String.Empty;
			foreach (ListItem li in items) 
			{
				if (li.Selected)
				{
					if (sValue != String.Empty)
						sValue = sValue + ',';
					sValue += li.Value;
				}
			}

			// set the value (note: we don't use ConvertTo because if the
			// field is not numeric, we don't want to repopulate the controls
			// just by using this function)
			SetFieldValue (fld, sValue);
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


		////////////////////////////////////////////////////////////////
		//
		// Base class event forwarding
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Resolve the fields when binding the data</summary>
	    protected override void OnDataBinding(EventArgs e)
		{
			Field fld;

			base.OnDataBinding (e);

			// read the field into the list, if we are attached
			fld = m_fldControlUtil.Field;
			if (fld != null)
			{
				// set alpha/numeric selected items
				if (fld.Type == FieldType.FIELD_ALPHA)
					SetSelectedAlphaItemsFromFieldValue(fld, Items);
				else if (fld.Type == FieldType.FIELD_NUMERIC)
					SetSelectedNumItemsFromFieldValue(fld, Items);
			}
		}

		/// <summary>The field, which the page may have read afresh, takes the ticks kept in the view state; a post changes it from there</summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			Field fld = m_fldControlUtil.Field;
			if (fld != null && fld.Type == FieldType.FIELD_ALPHA)
				SetFieldValueUsingAlphaItems(fld, base.Items);
			else if (fld != null && fld.Type == FieldType.FIELD_NUMERIC)
				SetFieldValueUsingNumItems(fld, base.Items);
		}

		/// <summary>Updates the field when the selection changes</summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// See note in FldTextBox
			if (Visible)
			{
				Field fld;

				// write the list into the field, if we are attached
				fld = m_fldControlUtil.Field;
				if (fld != null)
				{
					// set alpha/numeric field value
					if (fld.Type == FieldType.FIELD_ALPHA)
						SetFieldValueUsingAlphaItems(fld, base.Items);
					else if (fld.Type == FieldType.FIELD_NUMERIC)
						SetFieldValueUsingNumItems(fld, base.Items);
				}

				base.OnSelectedIndexChanged(e);
			}
		}
		#endregion

		#region Data Members ( Items,  SelectedIndex)
		/// <summary>Populates the list with all the field's possible choices, if it is empty</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ListItemCollection Items
		{
			get
			{
				ListItemCollection list = base.Items;

				if (list != null)
					FillItemList(list);
				return list;
			}
		}
    
		/// <summary>SelectedIndex of the list with all the field's possible choices</summary>
		[Bindable(false)]
		[Description("Currently selected item")]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set 
			{
				base.SelectedIndex = value;
			}
		}


		/// <summary>Determines if descriptions or codes are shown in the list</summary>
		[Bindable(false)]
		[Description("Determine if descriptions or codes are shown in the list")]
		[Browsable(true)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowDescription
		{
			get
			{
				object o = ViewState["ShowDescription"];
				if (o != null) return (bool)o;
				return (true);
			}
			set 
			{
				ViewState["ShowDescription"] = value;
			}
		}
		#endregion

		#region Disable Visible and Enabled (This order because Toggle rendering Attributes collection order)

		/// <summary>Disabled to avoid serialization and to return state dependending on visibility</summary>
		[Bindable(false)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Enabled
		{
			// HACK, return also if its visible....
			get {
				Field fld = m_fldControlUtil.Field;
				return (fld == null || (fld.IsSelectable && fld.IsVisible));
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
		#endregion

		////////////////////////////////////////////////////////////////
		//
		// AttachedLine
		//
		////////////////////////////////////////////////////////////////
		/// <summary>Attached group instance line index</summary>
		[Browsable(false)]
		[Bindable(false)]
		[Description("Attached group instance line index")]
		[DefaultValue(-1)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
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
	}
}
