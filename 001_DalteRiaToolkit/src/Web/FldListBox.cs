using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web
{
	// -----------------------------------------------------------------
	/// <summary> ListBox with Reporting++ facilities </summary>
	// -----------------------------------------------------------------
	[DefaultProperty("SelectedIndex"), ToolboxData("<{0}:FldListBox runat=server></{0}:FldListBox>")]
	public class FldListBox : ListBox, IFldEditableControl, IFldValueControl, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		///<summary> Validator embedded in this field control </summary>
	    protected FldValidator m_fldValidator = null;
		///<summary> Control handler </summary>
	    protected FldControlUtil m_fldControlUtil;
		// -----------------------------------------------------------------
		/// <summary> Constructor </summary>
		// -----------------------------------------------------------------
		public FldListBox() : base()
		{
			m_fldControlUtil = new FldControlUtil(this, true);
			ValidatorPosition = FldValidator.AutoPos.After;
		}  //  

		// -----------------------------------------------------------------
		/// <summary> Dispose of the control </summary>
		// -----------------------------------------------------------------
		public override void Dispose()
		{
			if (m_fldValidator != null)
			    m_fldValidator.Dispose();
			if (m_fldControlUtil != null)
				m_fldControlUtil.Dispose();
		    base.Dispose();
		}  //  
   
		/// <summary> Refills the item list from the attached field </summary>
	    public void Refresh()
            {
            var anItemsList = base.Items;
            if (anItemsList != null) { anItemsList.Clear();  FillItemList(anItemsList); }
            }

        /// <summary> Resets the component, called by Rep++ engine </summary>
        public void DalteRiaReset()
            {
            if (base.Items != null) base.Items.Clear();
		    }  //  

        /// <summary> Reinitializes the component, called by Rep++ engine </summary>
        public void DalteRiaReInit()
            {
            if (base.Items != null) base.Items.Clear();
            }
		//

		// -----------------------------------------------------------------
		/// <summary> Trigger a field control component change </summary>
		// -----------------------------------------------------------------
		public virtual void TriggerComponentChange()
		{
			if (m_fldControlUtil != null)
				m_fldControlUtil.TriggerComponentChange();
		}  //  

		/// <summary> Property reflecting the field control handler </summary>
		[Browsable(true), Category("Data"), Bindable(true), Editor(typeof(FldControlUtil.FldControlEditor), typeof(UITypeEditor)),
		Description("Full name of the field attached to the ListBox"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), PersistenceMode(PersistenceMode.Attribute)  ]
		public FldFullName FieldFullName
		{
			get { return (m_fldControlUtil.FieldFullName); }
			set { m_fldControlUtil.FieldFullName = value; }
		}  //
		
		/// <summary> Property reflecting the control application server </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Application Application
		{
			get { return (m_fldControlUtil.Application); }
		}  //
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get { return (m_fldControlUtil.Field); }
			set { m_fldControlUtil.Field = value; }
		}  //

		/// <summary> Property to set/get the control ID </summary>
		/// <value> The `id` attribute of the control </value>
		public override string ID
		{
			get { return base.ID; }
			set
			{
				base.ID = value;
				if (m_fldValidator != null)
					m_fldValidator.ControlToValidate = value;
			}
		}  //

		/// <summary> Position of the (eventual) automatic validator for this field control </summary>
		/// <value> An autoposition for validator creation in conjunction with the control. By
		///   using this property one can ask for automatic creation of a validator embedded in
		///   the control, in this case the validator is synchronized with the controlled field. </value>
		[Category("Layout"), Bindable(true), DefaultValue(FldValidator.AutoPos.After), Description("Position of the automatic validator")]
		public virtual FldValidator.AutoPos ValidatorPosition 
		{
			get { return (m_fldValidator != null ? m_fldValidator.AutoPosition : FldValidator.AutoPos.None); }
			set
			{
				if (value == FldValidator.AutoPos.None)
				{
					if (m_fldValidator != null)
					{
						m_fldValidator.Dispose();
						m_fldValidator = null;
					}
				}  //
				else
				{
					if (m_fldValidator == null)
					{
						m_fldValidator = new FldValidator(this);
						m_fldValidator.ControlToValidate = ID;
					}  //
					m_fldValidator.AutoPosition = value;
				}
			}
		}  //

        // ------------------------------------------------------------------------
        /// <summary> Replaces the ordinary rendering because of the V2 validator </summary>
        /// <param name="writer">writer the output is written to</param>
        // ------------------------------------------------------------------------
        protected override void Render(HtmlTextWriter writer)
            {
            if (Visible)
                {
                int i = SelectedIndex;  // to create the string index command, if needed...
                base.Render(writer);
                if (m_fldValidator != null)
                    {
                    if (Field != null)
                        {
                        m_fldValidator.InitFromFather(this);
                        m_fldValidator.RenderControl(writer);
                        }  //
                    else
                        {
                        m_fldValidator.Dispose();  m_fldValidator = null;
                        }  //
                    }  //
                }  //
            }  //  



		// -----------------------------------------------------------------
		/// <summary> DataMember </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DataMember
		{
			get { return (string.Empty); }
			set { throw new System.NotSupportedException(); }
		}  //

		// -----------------------------------------------------------------
		/// <summary> DataSource </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object DataSource
		{
			get { return (null); }
			set { throw new System.NotSupportedException(); }
		}  //

		// -----------------------------------------------------------------
		/// <summary> DataTextField </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DataTextField
		{
			get { return (null); }
			set { throw new System.NotSupportedException(); }
		}  //

		// -----------------------------------------------------------------
		/// <summary> DataValueField </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DataValueField
		{
			get { return (null); }
			set { throw new System.NotSupportedException(); }
		}  //

		// -----------------------------------------------------------------
		/// <summary> Fill the item list from the choice list of the attached field </summary>
		/// <param name="items"> The item list container </param>
		// -----------------------------------------------------------------
		private void FillItemList(ListItemCollection items)
		{
			Field fld = m_fldControlUtil.Field;
			if (fld == null || fld.ChoiceList == null || base.Items.Count > 0)
				return;
			string value = string.Empty;
			string code = string.Empty;
			string descr = string.Empty;
		    ChoiceList choiceList = fld.ChoiceList;
			bool showDescr = ShowDescription;
			int pos = 0;
			do
			{
				pos = choiceList.ExtractChoice(pos, ref value, ref code, ref descr);
				if (pos != -1)
				{
					ListItem item = new ListItem();
					item.Value = value;
					if (showDescr && descr != string.Empty)
						item.Text = descr;
					else
						item.Text = code;
					items.Add(item);
				}
			} while (pos != -1);
		}  //

		/// <summary>
		/// Mono's list box reads the selection of its items before it asks for them: they are
		/// filled from the field first.
		/// </summary>
		protected override bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			ListItemCollection items = Items;
			return base.LoadPostData(postDataKey, postCollection);
		}

		// -----------------------------------------------------------------
		/// <summary> Items, filled from the attached field </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		public override ListItemCollection Items
		{
			get
			{
				ListItemCollection items = base.Items;
				if (items != null) // do not create it, if it does not already exists
					FillItemList(items);
				return (items);
			}
		}  //  

		// -----------------------------------------------------------------
		/// <summary> Property to get/set the selected index </summary>
		/// <value> The selected item index </value>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Currently selected item")]
		public override int SelectedIndex
		{
			get
			{
				Field fld = m_fldControlUtil.Field;
				int selIndex;
				if (fld == null)
					selIndex = base.SelectedIndex;
				else
				{
					string val;
					if (AttachedLine > -1)
						val = fld.Group.ActiveGroupInstance.GetFieldValue(fld, AttachedLine, false);
					else
						val = fld.Value;
					if (fld.ChoiceList == null)
						selIndex = -1;
					else
						selIndex = fld.ChoiceList.FindValue(val);;
					if (selIndex != base.SelectedIndex)
						base.SelectedIndex = selIndex;
				}
				return (selIndex);
			}
			set
			{
				Field fld = m_fldControlUtil.Field;
				if (fld != null && fld.ChoiceList != null)
				{
					string val = string.Empty;
					if (value >= 0 && value < fld.ChoiceList.Count)
						val = Items[value].Value;
					if (AttachedLine > -1)
						fld.Group.ActiveGroupInstance.SetFieldValue(fld, AttachedLine, false, SetFieldOpt.No, val);
					else
						fld.Value = val;
				}  //
				if (base.SelectedIndex != value)
					base.SelectedIndex = value;
			}
		}  //

		// -----------------------------------------------------------------
		/// <summary> Selection mode, derived from the attached field type </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ListSelectionMode SelectionMode
		{
			get
			{
				Field fld = m_fldControlUtil.Field;
				if (fld == null)
					return ListSelectionMode.Single;
				switch (fld.Type)
				{
					case FieldType.MultiListView:
					case FieldType.MultiListRadio:
						return ListSelectionMode.Multiple;
					default:
						return ListSelectionMode.Single;
				}
			}
			set { throw new System.NotSupportedException(); }
		}  //  

		#region Control

		// -----------------------------------------------------------------
		/// <summary> Determine if Descriptions or code should be shown </summary>
		// -----------------------------------------------------------------
		[Browsable(true), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Determine if descriptions or codes are shown in the list")]
		public virtual bool ShowDescription
		{
			get
			{
				object obj = ViewState["ShowDescription"];
				return (obj == null ? true : (bool)obj);
			}
			set { ViewState["ShowDescription"] = value; }
		}  //

		// -----------------------------------------------------------------
		/// <summary> Control enabled ? </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Enabled
		{
			get
			{
				Field fld = m_fldControlUtil.Field;
				bool val = fld == null || fld.IsSelectable;
				return (val);
			}
			set { throw new System.NotSupportedException(); }
		}  //

		// -----------------------------------------------------------------
		/// <summary> Visible </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		PersistenceMode(PersistenceMode.InnerProperty)]
		public override bool Visible
		{
			get
			{
				Field fld = m_fldControlUtil.Field;
				return (fld == null || m_fldControlUtil.IsDesignMode) ? true : fld.IsVisible;
			}
			set { throw new System.NotSupportedException(); }
		}  //

		#endregion Control

		// -----------------------------------------------------------------
		/// <summary> Line index of the attached field in case of group instance </summary>
		// -----------------------------------------------------------------
		[Browsable(false), Bindable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Attached group instance line index"),
		DefaultValue(-1)]
		public virtual int AttachedLine
		{
			get
			{
				object obj = ViewState["AttachedLine"];
				return (obj == null ? -1 : (int)obj);
			}
			set	{ ViewState["AttachedLine"] = value; }
		}  //

		#region ListBox
		// ------------------------------------------------------------------------
		/// <summary> Data binding management </summary>
		/// <param name="e"> Event part </param>
		// ------------------------------------------------------------------------
		protected override void OnDataBinding(EventArgs e)
		{
			base.OnDataBinding(e);
			int tst = SelectedIndex;  // to force initialization
		}  //  

		// -----------------------------------------------------------------
		/// <summary> On selected index changed event </summary>
		// -----------------------------------------------------------------
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (Visible)
			{
				SelectedIndex = base.SelectedIndex;
				base.OnSelectedIndexChanged(e);
			}
		}  //
		#endregion ListBox
	}  //
}  //
