/*
 * Shows the prompt of an attached field as the link label's text and keeps it current. Text is
 * built lazily into m_strText. RefreshCtl clears that cache, updates visibility and invalidates,
 * so the next read of Text rebuilds it from the field's prompt or, with no field, from a "[?
 * group.field ?]" marker. OnCreateControl does a first refresh and, outside design mode,
 * subscribes to the application's ProgInit, ProgEnd and FldChange events. Dispose removes those
 * handlers before it releases the FldControlUtil that Application is read through.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	//====================================================================================
	/// <summary>
	/// Link label that displays the prompt of the attached field.
	/// </summary>
	//====================================================================================
	public class FldLinkLabel : LinkLabel, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		protected FldControlUtil	m_fldControlUtil;

		// This keeps the control prompt caption
		// available for later use in either design
		// time or run time.
		private	string				m_strText;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		//================================================================================
		public FldLinkLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The false argument is passed to FldControlUtil as it is, and the field properties
			// below all read through this object.
			m_fldControlUtil = new FldControlUtil(this, false);
			m_strText        = null;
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
					// Application is read through m_fldControlUtil, so the handlers must come off
					// before that object is disposed and set to null below.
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
			RefreshCtl();
		}

		//================================================================================
		public void DalteRiaReset()
		{
			// Puts a "[group.field]" marker in the cache, so group Cust and field Name show as
			// [Cust.Name]. It stays on screen until the next RefreshCtl clears the cache.
			m_strText = "[" + FieldFullName.GroupName + "." + FieldFullName.FieldName + "]";
		}
		#endregion

		//================================================================================
		/// <summary>
		/// Trigger the ComponentChange chain and redisplay the control.
		/// </summary>
		public virtual void TriggerComponentChange()
		{
			if (m_fldControlUtil != null)
			{
				m_fldControlUtil.TriggerComponentChange();
				RefreshCtl();		// visibility might have been changed
			}
		}

		#region FldControl implementation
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
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Application Application
		{
			get { return m_fldControlUtil.Application; }
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FieldName
		{
			get	{ return FieldFullName.FieldName; }
			set { FieldFullName.FieldName = value; }
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string GroupName
		{
			get	{ return FieldFullName.GroupName; }
			set { FieldFullName.GroupName = value; }
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get { return m_fldControlUtil.Field; }
			// Assigning a field refreshes at once, so visibility and the cached text follow the
			// new field. OnProgEnd relies on this when it sets the field to null.
			set { m_fldControlUtil.Field = value; RefreshCtl(); }
		}
		//================================================================================
		private void RefreshCtl()
		{
			// This line tolerates a null m_fldControlUtil. With no field attached the label stays
			// visible.
			Field fld = (m_fldControlUtil != null) ? m_fldControlUtil.Field : null;
			Visible =  (fld == null) ? true : fld.IsVisible;
			// Clearing the cache and then invalidating makes the repaint call the Text getter,
			// which rebuilds the caption.
			m_strText = null;
			this.Invalidate();
		}

		//================================================================================
		private void OnProgInit(object sender, ApplicationEventArgs e)
		{
			RefreshCtl();
		}

		//================================================================================
		private void OnProgEnd(object sender, ApplicationEventArgs e)
		{
			// Going through the Field setter detaches the field and refreshes, so the caption
			// falls back to the "[? group.field ?]" marker.
			Field = null;
		}

		//================================================================================
		private void OnFldChange(object sender, FieldGenEventArgs e)
		{
			Field fld = m_fldControlUtil.Field;
			if (fld != null)
			{
				// Only Init and Reset events for this label's own field cause a refresh. Other
				// fields and other kinds of event are ignored.
				if (fld == e.Field)
				{
					switch(e.FldEvent)
					{
						case FldEvent.Init: case FldEvent.Reset:
							RefreshCtl();
							break;
					}
				}
			}
		}
		#endregion

		#region Controll overrides
		//================================================================================
		protected override void OnCreateControl()
		{
			Application app = Application;
			if (app != null)
			{
				// The refresh runs even in design mode, so the designer shows the prompt or the
				// marker. With no Application nothing is refreshed or subscribed.
				RefreshCtl();

				// Handlers are attached only at run time.
				if (!DesignMode)
				{
					app.ProgInit  += new ProgInitEventHandler(OnProgInit);
					app.ProgEnd	  += new ProgEndEventHandler(OnProgEnd);
					app.FldChange += new FldChangeEventHandler(OnFldChange);
				}
			}
			base.OnCreateControl();
		}

		//================================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get 
			{
				string str;
				// With m_fldControlUtil null, as it is after Dispose, the label reads as an empty
				// string.
				if (m_fldControlUtil == null)
				{
					str = string.Empty;
				}
				else
				{
					if (m_strText == null)
					{
						Field fld = m_fldControlUtil.Field;
						if (fld == null)
						{
							// When the field is unresolved the caption is a marker, for example
							// "[? Cust.Name ?]" for group Cust and field Name.
							m_strText = "[? "+m_fldControlUtil.FieldFullName.GroupName +"."+
											  m_fldControlUtil.FieldFullName.FieldName + " ?]";
						}
						else
						{
							m_strText = fld.Prompt;
						}
					}
					str = m_strText;
				}
				return str;
			}
			set
			{
				// Assignments are ignored, so the caption comes only from the field or from the
				// reset marker. The attributes keep Text out of the property grid and out of
				// designer serialization.
				return;
			}
		}
		#endregion

		#region Component Designer generated code
		//================================================================================
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion Component Designer generated code
	}
}
