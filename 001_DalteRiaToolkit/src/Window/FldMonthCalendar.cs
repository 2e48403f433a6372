/*
 * Binds a month calendar to a date or date-time field in both directions. InitializeCtlv parses
 * the field's value and shows it as the calendar's date. When the user picks a date,
 * SetFieldValuev writes the selection start back as invariant-culture text. m_bFilling is raised
 * around each direction, so the resulting OnDateSelected or OnFldChange does not echo the change
 * back. Handlers for the application's ProgInit, ProgEnd and FldChange events are added at run
 * time in OnCreateControl and removed in Dispose.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	//================================================================================
	/// <summary>
	/// Month calendar that edits the date value of the attached field.
	/// </summary>
	//================================================================================
	public class FldMonthCalendar : MonthCalendar, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		protected WndFldControlUtil			m_fldControlUtil;	// fld <--> wnd util object
		/// <summary>
		/// This flag is set while either side is being updated by the other. OnDateSelected and
		/// OnFldChange skip their work while it is true.
		/// </summary>
		private bool						m_bFilling;	// flag to indicate whether we are in auto-update mode

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//================================================================================
		public FldMonthCalendar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_bFilling       = false;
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
					// The handlers are removed before m_fldControlUtil is disposed, because
					// Application is read through it.
					Application app = Application;
					if (app != null)
					{
						app.ProgInit -= new ProgInitEventHandler(OnProgInit);
						app.ProgEnd  -= new ProgEndEventHandler(OnProgEnd);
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
		}

		//================================================================================
		public void DalteRiaReset()
		{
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
			set { m_fldControlUtil.FieldFullName = value; }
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
			// Nothing is shown in the designer or when no field is attached. Fields of other types
			// leave the calendar as it is, including its enabled and visible state.
			if (! DesignMode && fld != null)
			{
				if(fld.Type == FieldType.Date || fld.Type == FieldType.DateTime)
				{
					Enabled = fld.IsSelectable;
					Visible = fld.IsVisible;

					// An empty value leaves the current date on show. Any other value must be text
					// that DateTime.Parse accepts, or the call throws a FormatException.
					if (fld.Value != "")
					{
						// The flag keeps any OnDateSelected that results from SetDate from writing
						// back to the field.
						m_bFilling = true;
						SetDate(DateTime.Parse( fld.Value ));
						m_bFilling = false;
					}
				}
			}
		}

		//================================================================================
		private void SetFieldValuev()
		{
			Field fld = m_fldControlUtil.Field;
			if (fld != null)
			{
				if(fld.Type == FieldType.Date || fld.Type == FieldType.DateTime)
				{
					// The flag is held for the write below, so the field's change event is not fed
					// back into InitializeCtlv.
					m_bFilling = true;
					if(fld.Type == FieldType.Date)
					{
						// Date fields get year, month and day only, with two digits each for month
						// and day, so month 3 and day 5 appear as 03 and 05. The value is written
						// only when the text differs, so picking the same date again raises no
						// field event.
						if(fld.Value != SelectionStart.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture))
							fld.Value = SelectionStart.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
					}
					else
					{
						// Date-time fields add the time after a space, in 24-hour form with
						// seconds. Only the selection start is used, so a selected range stores
						// its first day.
						if(fld.Value != SelectionStart.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture))
							fld.Value = SelectionStart.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
					}
					m_bFilling = false;
				}
			}
		}
		#endregion

		#region FldWnd event handlers
		//================================================================================
		private void OnProgInit(object sender, ApplicationEventArgs e)
		{
			InitializeCtlv();
		}

		//================================================================================
		private void OnProgEnd(object sender, ApplicationEventArgs e)
		{
			// Detaches the field when the program ends.
			Field = null;
		}

		//================================================================================
		private void OnFldChange(object sender, FieldGenEventArgs e)
		{
			Field fld = (m_fldControlUtil != null) ? m_fldControlUtil.Field : null;
			if (fld != null)
			{
				// Any outside change to this field makes the control re-read it. Changes made by
				// SetFieldValuev are skipped because of the flag.
				if (fld == e.Field && !m_bFilling)
				{
					InitializeCtlv();
				}
			}
		}
		#endregion


		#region Control overrides
		//================================================================================
		/// <summary>
		/// Date selected - set the field value.
		/// </summary>
		//================================================================================
		protected override void OnDateSelected(System.Windows.Forms.DateRangeEventArgs e)
		{
			// Only handle this event if we are not in auto-update mode
			if(!m_bFilling)
			{
				SetFieldValuev();
			}
			base.OnDateSelected(e);
		}

		//================================================================================
		protected override void OnCreateControl()
		{
			Application app = Application;
			if (app != null)
			{
				// This also runs in the designer, where InitializeCtlv does nothing. The handlers
				// are attached only at run time.
				InitializeCtlv();

				if (!DesignMode)
				{
					app.ProgInit  += new ProgInitEventHandler(OnProgInit);
					app.ProgEnd	  += new ProgEndEventHandler(OnProgEnd);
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
