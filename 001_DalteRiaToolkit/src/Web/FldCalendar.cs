using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web
{
	[
		DefaultProperty("Text"), 
		ToolboxData("<{0}:FldCalendar runat=server></{0}:FldCalendar>")
	]
	public class FldCalendar : System.Web.UI.WebControls.Calendar, 
								IFldEditableControl
	{
		//Fields
		protected FldControlUtil m_fldControlUtil;
		protected FldValidator m_fldValidator;
		protected bool m_bSetVisibleAsSelected;

		//Constructors
		public FldCalendar() : base() 
		{
			m_fldControlUtil = new FldControlUtil(this, true);
			m_bSetVisibleAsSelected = true;
		}

		//Methods
		public override void Dispose()
		{
			if(m_fldValidator != null)
			{
				m_fldValidator.Dispose();
			}
			if(m_fldControlUtil != null)
			{
				m_fldControlUtil.Dispose();
			}
			base.Dispose();
		}
		public void DalteRiaReInit()
		{
		}
		public void DalteRiaReset()
		{
		}
		public virtual void TriggerComponentChange()
		{
			if(m_fldControlUtil != null)
			{
				m_fldControlUtil.TriggerComponentChange();
			}
		}

		//Persistent Properties
		[
			Bindable(true), 
			Category("Data"), 
			DefaultValue(""), 
			Description("Full name of the field attached to the Calendar"), 
			Editor(typeof(FldControlUtil.FldControlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
			DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ), 
			PersistenceMode(PersistenceMode.Attribute), 
			Browsable(true)
		]
		public FldFullName FieldFullName
		{
			get { return m_fldControlUtil.FieldFullName; }
			set { m_fldControlUtil.FieldFullName = value; }
		}

		//Non-Serialized Properties
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			Browsable(false)
		]
		public Application Application  
		{
			get { return m_fldControlUtil.Application; }
		}
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			Browsable(false)
		]
		public Field Field 
		{
			get { return m_fldControlUtil.Field; }
			set { m_fldControlUtil.Field = value; }
		}

		//Methods
		protected override void LoadViewState(Object savedState) 
		{
			base.LoadViewState(savedState);
			//Make sure that the database value is always set
			SelectedDate = base.SelectedDate;
		}
		protected override void OnDataBinding(EventArgs e) 
		{
			base.OnDataBinding(e);
			if(m_bSetVisibleAsSelected)
			{
				VisibleDate = SelectedDate;
			}
			else
			{
				//Equalize ViewState
				DateTime dt = SelectedDate;
			}
		}
		public DateTime GetDateFieldValue(Field fld) 
		{
			//Default value
			DateTime dt = DateTime.MinValue;
			//Check that the field is not null
			if(fld != null && !fld.IsNull) {
				try 
				{
					String strValue;
					if(AttachedLine > -1)
					{
						strValue = fld.Group.ActiveGroupInstance.GetFieldValue(fld, AttachedLine, false);
					}
					else
					{
						strValue = fld.Value;
					}
					dt = Util.ConvertStringToDateTime(strValue);
					if(fld.Type == FieldType.Date)
					{
						//No time is stored in date
						dt = dt.Date;  
					}
				}
				catch(Exception){}
			}
			return dt;
		}

		//Note: An editable calendar cannot be written to ViewState.
		//In other word, an editable calendar cannot be stored in a group
		//element. ASP.NET raises an error "ViewStateException" when trying
		//to save an element in the ViewState :
		//  The ViewStateException page error is raised if the viewstate of the page has been falsified. The exception indicates that view state information associated with a page did not pass validation. This exception occurs when page output caching is enabled and view state MAC is disabled, resulting in view state not being tied to the session state. When this page-level configuration information is not set, viewstate will be tied to the session state for security reasons.
		public new DateTime SelectedDate
		{
			get 
			{
				//Get the value from the database
				Field fld = m_fldControlUtil.Field;
				DateTime dt = GetDateFieldValue(fld);
				//Equalize ViewState
				if(dt != base.SelectedDate)
				{
					base.SelectedDate = dt;
				}
				return dt;
			}
			set 
			{
				//Set the value in the database
				Field fld = m_fldControlUtil.Field;
				if(fld != null && value != SelectedDate)
				{
					String dtStr;
					if(value == DateTime.MinValue)
					{
						dtStr = String.Empty;
					}
					else
					{
						switch(fld.Type)
						{
							case FieldType.DateTime:
								dtStr = value.ToString("yyyy-MM-dd HH:mm:ss");
								break;
							default:
								dtStr = value.ToString("yyyy-MM-dd");
								break;
						}
					}
					if(AttachedLine > -1)
					{
						fld.Group.ActiveGroupInstance.SetFieldValue(fld, AttachedLine, false, SetFieldOpt.None, dtStr);
					}
					else
					{
						fld.Value = dtStr;
					}
				}
				//Equalize ViewState
				base.SelectedDate = value;
			}
		}
		[
			Bindable(false), 
			//This property is internally set according the the EditMode property of the Field
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			PersistenceMode(PersistenceMode.InnerProperty),
			Browsable(false)
		]
		public new CalendarSelectionMode SelectionMode
		{
			get 
			{
				CalendarSelectionMode calendarSelectionMode;
				Field fld = m_fldControlUtil.Field;
				if(fld != null && !fld.IsSelectable)
				{
					calendarSelectionMode = CalendarSelectionMode.None;
				}
				else
				{
					calendarSelectionMode = CalendarSelectionMode.Day;
				}
				return calendarSelectionMode;
			}
			set 
			{
				throw new NotSupportedException();
			}
		}
		[
			Bindable(false), 
			//This property is internally set according the the edit mode property of the field
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			PersistenceMode(PersistenceMode.InnerProperty),
			Browsable(false)
		]
		public override bool Enabled 
		{
			//Enable / Disable the control
			get 
			{
				Field fld = m_fldControlUtil.Field;
				return (fld == null || fld.IsSelectable);
			}
			set 
			{
				throw new NotSupportedException();
			}
		}
		[
			Bindable(false), 
			//This property is internally set according the the visible property of the field
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			PersistenceMode(PersistenceMode.InnerProperty),
			Browsable(false)
		]
		public override bool Visible 
		{
			//Show / Hide the control
			get 
			{
				Field fld = m_fldControlUtil.Field;
				return (fld == null || m_fldControlUtil.IsDesignMode || fld.IsVisible);
			}
			set 
			{
				throw new NotSupportedException();
			}
		}

		public override string ID  
		{
			get { 
				return base.ID;
			}
			set { 
				base.ID = value; 
				if(m_fldValidator != null)
				{
					m_fldValidator.ControlToValidate = value;
				}
			}
		}
		[
			Bindable(true), 
			Category("Layout"), 
			Description("Position of the automatic validator"),
			DefaultValue(FldValidator.AutoPos.After)
		]
		public virtual FldValidator.AutoPos ValidatorPosition
		{
			get 
			{
				return (FldValidator.AutoPos)((m_fldValidator != null)?(m_fldValidator.AutoPosition):(FldValidator.AutoPos.None));
			}
			set 
			{
				if(value == FldValidator.AutoPos.None)
				{
					if(m_fldValidator != null)
					{
						m_fldValidator.Dispose();
						m_fldValidator = null;
					}
				}
				else
				{
					if(m_fldValidator == null)
					{
						m_fldValidator = new FldValidator(this);
						m_fldValidator.ControlToValidate = ID;
					}
					m_fldValidator.AutoPosition = value;
				}
			}
		}
		[
			Description("Attached group instance line index"),
			Bindable(false), 
			DefaultValue(-1), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			PersistenceMode(PersistenceMode.InnerProperty),
			Browsable(false)
		]
		public virtual int AttachedLine
		{
			get 
			{
				object viewStateElt = ViewState["AttachedLine"];
				return (viewStateElt != null)?((int)viewStateElt):(-1);
			}
			set 
			{
				ViewState["AttachedLine"] = value;
			}
		}


		protected override void OnSelectionChanged()
		{
			//Make sure that the database value is always set
			SelectedDate = base.SelectedDate;
			//Raise the default event
			base.OnSelectionChanged();
		}
		protected override void OnVisibleMonthChanged(DateTime newDate, DateTime previousDate)
		{
			//Raise the default event
			base.OnVisibleMonthChanged(newDate, previousDate);
			//Set the flag
			m_bSetVisibleAsSelected = false;
		}
		protected override void Render
		(
			HtmlTextWriter writer
		) 
		{
			if(Visible) {
				base.Render(writer);
				if(m_fldValidator != null)
				{
					if(this.Field != null)
					{
						//Set the validator values before rendering
						//Display only a dummy validator (Note: this cannot be implemented in the FldValidator class)
						m_fldValidator.InitFromFather(this);
						//Render the automatic validator
						m_fldValidator.RenderControl(writer);
					}
					else
					{
						m_fldValidator.Dispose();
						m_fldValidator = null;
					}
				}
			}
		}
	}
}
