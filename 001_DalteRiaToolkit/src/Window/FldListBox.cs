/*
 * Lists the choices of an attached field and writes the user's selection back to the field's
 * value. BuildListItems shows each choice as its code padded with spaces to a common width,
 * followed by its description. InitializeCtlv applies the field's enabled and visible flags and
 * switches to extended multi-select for comma- or semicolon-separated string fields. It then fills
 * the list and selects the items that match the current value. SetFieldValuev goes the other way
 * and turns the selected items back into a value. m_bFilling is raised around both directions, so
 * a change made by one side does not bounce back through OnSelectedIndexChanged or OnFldChange.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	//================================================================================
	/// <summary>
	/// List box that offers the choices of the attached field.
	/// </summary>
	//================================================================================
	public class FldListBox : ListBox, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		protected WndFldControlUtil			m_fldControlUtil;	// fld <--> wnd util object
		/// <summary>
		/// This flag is true while one side is being updated from the other. OnSelectedIndexChanged
		/// and OnFldChange do nothing while it is set.
		/// </summary>
		private bool						m_bFilling;	// flag to indicate whether we are in auto-update mode

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//================================================================================
		public FldListBox()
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
		//================================================================================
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
					// The handlers come off before m_fldControlUtil is disposed, because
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
		#endregion

		#region DalteRia Control methods
		//================================================================================
		public void DalteRiaReInit()
		{
			// BuildListItems clears Items itself, so this only rebuilds the list. It does not
			// reselect the field's value.
			Items.Clear();
			BuildListItems();
		}

		//================================================================================
		public void DalteRiaReset()
		{
			// Empties the list, which stays empty until a later init or reinit.
			Items.Clear();
		}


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
		#endregion

		#region FldControl methods and properties
		//================================================================================
		[Category("Data"), Bindable(true), Browsable(true), 
		Editor(typeof(FldControlUtil.FldControlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Full name of the field attached to the label")]
		public FldFullName FieldFullName
		{
			get { return m_fldControlUtil.FieldFullName; }
			set	{ m_fldControlUtil.FieldFullName = value; }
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
			if (fld != null)
			{
				Enabled = fld.IsSelectable;
				Visible = fld.IsVisible;
				// Only the two separated-string types allow several items to be selected. Their
				// value holds one entry per item, split on the separator.
				if (fld.Type == FieldType.CommaSepString || fld.Type == FieldType.SemiColSepString)
				{
					// Set multiple select mode
					SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
				}
				// Fill the list control 
				BuildListItems();
				if(fld.IsChoiceAvailable)
				{
					// Set the current value in the control
					m_bFilling = true;
					if (fld.Type == FieldType.CommaSepString || fld.Type == FieldType.SemiColSepString)
					{
						// Set multiple selection
						string fldvaluev = fld.Value;
						string chk;
						int itemp;
						string sep = (fld.Type == FieldType.SemiColSepString) ? ";" : ",";

						// Set the selected state
						itemp = fldvaluev.IndexOf(sep, 0, fldvaluev.Length);
						while (itemp != -1)
						{
							// Return the first string up to the delimiter
							chk = fldvaluev.Substring(0, itemp);
							fldvaluev = fldvaluev.Substring(itemp + 1, fldvaluev.Length - itemp - 1);
							// Each token is mapped to a list index by the choice list, and that
							// index is assigned to SelectedIndex.
							SelectedIndex = fld.ChoiceList.FindValue(chk);
							itemp = fldvaluev.IndexOf(sep, 0, fldvaluev.Length);
						}
					
						SelectedIndex = fld.ChoiceList.FindValue(fldvaluev);
					}
					else
					{
						// Set single selection
						SelectedIndex = fld.ChoiceList.FindValue(fld.Value);
					}
					m_bFilling = false;
				}
					
			}
		}

		//================================================================================
		protected virtual int GetMaxCodeWidth(ChoiceList lst)
		{
			// Returns the pixel width of the widest code, measured with the control's font, across
			// all choices. The result is 0 when there are no choices.
			int max = 0;
			int i;
			int j = 0;
			string code = null;
			string desc = null;
			string xtra = null;
			Graphics	g;
			System.Drawing.Font	itemfont=Font;
			
			g = CreateGraphics();
			do
			{
				// ExtractChoice returns the position to resume from, which is fed back in as j,
				// and returns -1 after the last choice. It fills code, desc and xtra by reference.
				j = lst.ExtractChoice(j, ref xtra, ref code, ref desc);
				if (j != -1)
				{
					SizeF	textSize = g.MeasureString(code, itemfont);
					i = (int)textSize.Width;
					if (i > max) max = i;
				}
			} while(j != -1);
			g.Dispose();
			return(max);
		}

		//================================================================================
		protected virtual void BuildListItems()
		{
			int			i, j, k, l;
			string		code = null, desc = null;
			string		buf;
			string		xtra = null;
			Graphics	g;
			SizeF		textSize;

			// Items are cleared first so every call rebuilds from scratch. With no field, or a
			// field with no choices, the list stays empty.
			Items.Clear();
			Field fld = m_fldControlUtil.Field;
			if (fld != null)
			{
			  if (fld.IsChoiceAvailable)
			  {
				ChoiceList lst = fld.ChoiceList;
				int nchoices = lst.Count;
				
				g = CreateGraphics();
				System.Drawing.Font	itemfont=Font;
				
				// k is the pixel width of one space. l is the column where descriptions start,
				// which is the widest code plus four spaces.
				textSize = g.MeasureString(" ", itemfont);
				k = (int)textSize.Width;
				l = GetMaxCodeWidth(lst) + k * 4;
				i = 0;
				do
				{
					i = lst.ExtractChoice(i, ref xtra, ref code, ref desc);
					if (i != -1)
					{
						if (desc != string.Empty)
						{
							// The list-box does not appear to support drawing text to the control
							// in different colors, so we can't separate the code from the description
							// in the list-boxes.
							textSize = g.MeasureString(code, itemfont);
							j = (int)textSize.Width;
							// Pads the code with as many whole spaces as fit in the gap, rounded
							// down. With k 4, l 56 and a code 16 pixels wide, (56-16)/4 adds 10
							// spaces. Descriptions therefore line up only as closely as whole
							// spaces allow.
							buf = code.PadRight(code.Length + (l-j)/k);
							buf += desc;
						}
						else
							buf = code;
						Items.Add(buf);
					}
				} while (i != -1);
				g.Dispose();
			  }
			}
		}

		//================================================================================
		private void SetFieldValuev()
		{
			string s;
			string r="";

			Field fld = m_fldControlUtil.Field;
			if (fld != null)
			{
				if(fld.IsChoiceAvailable)
				{
					if (fld.Type == FieldType.CommaSepString || fld.Type == FieldType.SemiColSepString)
					{
						// Construct the delimited string of multiselections
						string sep = (fld.Type == FieldType.SemiColSepString) ? ";" : ",";
						// Joins the converted values of all selected items with the field's
						// separator. For example, two items converting to X and Y give "X,Y" for a
						// comma field.
						for (int i = 0; i < SelectedIndices.Count; i++)
						{
							s = Items[SelectedIndices[i]].ToString();
							// The display text holds the code, the padding and the description. It
							// is cut to MaxSize characters before it goes to ConvertCodeToValue,
							// so MaxSize 3 turns "ABC    Text" into "ABC".
							if (s.Length > fld.MaxSize)
								s = s.Substring(0, fld.MaxSize);
							if (r == "")
							{
								r = fld.ChoiceList.ConvertCodeToValue(s);
							}
							else
							{
								r = r + sep + fld.ChoiceList.ConvertCodeToValue(s);
							}
						}
					}
					else
					{
						// Construct a single string
						s = Text;
						if (s.Length > fld.MaxSize)
							s = s.Substring(0, fld.MaxSize);

						// Determine the Value that corresponds to the ListBox Code
						r = fld.ChoiceList.ConvertCodeToValue(s);
					}

					// We don't want the ChangeField to update our ChoiceField, so we temporarily
					// turn off property updates, then restore the state when done.
					if (fld.Value != r)
					{
						m_bFilling = true;
						fld.Value = r;
						m_bFilling = false;
					}
				}
			}
		}
		#endregion

		#region FldWnd event handlers
		//================================================================================
		private void OnProgInit(object sender, ApplicationEventArgs e)
		{
			// At program start the field is re-read and the list is rebuilt from scratch.
			Items.Clear();
			InitializeCtlv();
		}

		//================================================================================
		private void OnProgEnd(object sender, ApplicationEventArgs e)
		{
			// Detaches the field and empties the list when the program ends.
			Field = null;
			Items.Clear();
		}

		//================================================================================
		private void OnFldChange(object sender, FieldGenEventArgs e)
		{
			Field fld = (m_fldControlUtil != null) ? m_fldControlUtil.Field : null;
			if (fld != null)
			{
				// Ignores events for other fields, and events raised by this control's own write
				// in SetFieldValuev.
				if (fld == e.Field && !m_bFilling)
				{
					// A Reason of 2 only rebuilds the items. It leaves the enabled state and
					// visibility as they are and does not reselect the value. Any other reason
					// re-runs the full init, including the selection.
					if (e.Reason == 2)
						BuildListItems();
					else 
						InitializeCtlv();
				}
			}
		}
		#endregion

		#region Control overrides
		//================================================================================
		/// <summary>
		/// Selected index changed - set the field value.
		/// </summary>
		//================================================================================
		protected override void OnSelectedIndexChanged( EventArgs e )
		{
			// Skipped while InitializeCtlv sets the selection, so only changes the user makes
			// reach the field.
			if(!m_bFilling)
			{
				SetFieldValuev();
			}
			base.OnSelectedIndexChanged(e);
		}

		//================================================================================
		protected override void OnCreateControl()
		{
			Application app = Application;
			if (app != null)
			{
				// In the designer the items are built, but no selection is made and no handlers
				// are attached. With no Application nothing happens here.
				if (DesignMode)
					BuildListItems();
				else
				{
					InitializeCtlv();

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
