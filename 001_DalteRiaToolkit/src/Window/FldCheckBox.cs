using System;
using System.ComponentModel;
using System.Windows.Forms;



namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Class allowing to bind a field to a check-box.
	/// </summary>
	public class FldCheckBox : CheckBox, FldControlUtil.IFldControl, ControlUtil.IRepControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		private int m_iChoiceIndex;
		/// <summary> The object in charge of the management of the interaction with the field. </summary>
		protected WndFldControlUtil m_fldControlUtil;
		private bool m_bFilling;

		/// <summary>
		/// Initializes a new instance of the FldCheckBox class.
		/// </summary>
		public FldCheckBox() : base()
		{
			InitializeComponent();
			m_iChoiceIndex = -1;
			m_bFilling = false;
			m_fldControlUtil = new WndFldControlUtil(this, false);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the FldCheckBox and optionally releases the managed resources.
		/// </summary>
		/// <param name="bDisposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (m_fldControlUtil != null)
				{
					Application app = this.Application;
					if (app != null)
					{
						app.ProgInit -= new ProgInitEventHandler(this.OnProgInit);
						app.ProgEnd -= new ProgEndEventHandler(this.OnProgEnd);
						app.FldChange -= new FldChangeEventHandler(this.OnFldChange);
					}
					m_fldControlUtil.Dispose();
					m_fldControlUtil = null;
				}
			}
			base.Dispose(bDisposing);
		}

		/// <summary>
		/// Name of the field attached.
		/// </summary>
		[Category("Data"), Bindable(true),Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),Editor(typeof(FldControlUtil.FldControlEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Full name of the field attached to the label")]
		public FldFullName FieldFullName
		{
			get	{return m_fldControlUtil.FieldFullName;}
			set	{m_fldControlUtil.FieldFullName = value;}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Application Application
		{
			get	{return m_fldControlUtil.Application;}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FieldName
		{
			get	{return this.FieldFullName.FieldName;}
			set {this.FieldFullName.FieldName = value; this.Invalidate();}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string GroupName
		{
			get	{return this.FieldFullName.GroupName;}
			set {this.FieldFullName.GroupName = value; this.Invalidate();}
		}
        
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get	{return m_fldControlUtil.Field;}
			set {m_fldControlUtil.Field = value;}
		}

		public int ChoiceIndex
		{
			get	{return m_iChoiceIndex;}
			set	{
					if (m_iChoiceIndex != value)
					{
						m_iChoiceIndex = value;
						InitializeCtlv();
					}
				}
		}

		private void SetStatev()
		{
			Field fld = m_fldControlUtil.Field;

			if (fld != null)
			{
				Enabled = fld.IsSelectable;
				Visible = fld.IsVisible;
			}
		}

		private void InitializeCtlv()
		{
			int iChoiceCnt;

			Field fld = m_fldControlUtil.Field;
			if (fld == null)
				Text = "[" + this.FieldFullName.GroupName + "." + this.FieldFullName.FieldName + "]"; 
			else
			{
				if (! DesignMode)
					SetStatev();

				switch (fld.Type)
				{
				case FieldType.PPFT_BOOL:
				case FieldType.PPFT_TRILEAN:
					iChoiceCnt = fld.ChoiceList.Count;
					Text = fld.Prompt;
					switch (iChoiceCnt)
					{
					case 2:
						ThreeState = false;			// Two state only
						break;
					case 3:
						ThreeState = true;			// Tree state
						break;
					default:
						throw new Exception("The field " + fld.Group.Name + "." + fld.Name + " must have 2 or 3 choices!");
					}
					break;
				case FieldType.PPFT_CHAR_SET:
				case FieldType.PPFT_DIGIT_SET:
					if (m_iChoiceIndex == -1)
						return;			// wait next initialize

					ThreeState = false;			// Two state only
					iChoiceCnt = fld.ChoiceList.Count;
					if (m_iChoiceIndex < 0 || m_iChoiceIndex >= iChoiceCnt)
						throw new Exception("The index of the field " + fld.Group.Name + "." + fld.Name + " is out of range!");
					string strDesc = fld.ChoiceList.GetDesc(m_iChoiceIndex);
					if (strDesc == null || strDesc.Length == 0)
						strDesc = fld.ChoiceList.GetCode(m_iChoiceIndex);

					Text =  strDesc;
					break;
				default:
					throw new Exception("The type of the field " + fld.Group.Name + "." + fld.Name + " must be a choice type");
				}

				if (! DesignMode)
					GetFieldValuev();
			}
		}

		/// <summary>
		/// Sets the value of the field with the check box checked state.
		/// </summary>
		private void SetFieldValuev()
		{
			string  strChoice;
			int iChoice, iSetChoice;
			CheckState eNewCheckState;
			ChoiceList clConfig;

			Field fld = m_fldControlUtil.Field;
			if (fld != null)		//	Establish safety net for destruction
			{
				eNewCheckState = this.CheckState;
				switch (fld.Type)
				{
				case FieldType.PPFT_CHAR_SET:
					strChoice = fld.Value;
					clConfig = (ChoiceList) fld.Application.CreateChoiceList(ChoiceType.PPCT_CONFIG);
					clConfig.List = strChoice;
					strChoice = fld.ChoiceList.GetValue(m_iChoiceIndex);
					if (eNewCheckState == CheckState.Checked)
					{
						if (clConfig.FindValue(strChoice) == -1)
							iChoice = clConfig.AddChoice("", strChoice, "", -1);
					}
					else
					{
						iChoice = clConfig.FindValue(strChoice);
						if (iChoice != -1)
							clConfig.RemoveChoice(iChoice);
					}
					strChoice = clConfig.List;
					break;
				case FieldType.PPFT_DIGIT_SET:
					iChoice = fld.IsNull ? 0 : int.Parse(fld.Value);
					iSetChoice = int.Parse(fld.ChoiceList.GetValue(m_iChoiceIndex));
					if (eNewCheckState == CheckState.Checked)
						iChoice |= iSetChoice;
					else
						iChoice &= ~iSetChoice;
					strChoice = iChoice.ToString();
					break;
				case FieldType.PPFT_BOOL:
				case FieldType.PPFT_TRILEAN:
					switch (eNewCheckState)
					{
					case CheckState.Unchecked:
						strChoice = fld.ChoiceList.GetValue(0);
						break;
					case CheckState.Checked:
						strChoice = fld.ChoiceList.GetValue(1);
						break;
					default:
						strChoice = fld.ChoiceList.GetValue(2);
						break;
					}
					break;
				default:
					throw new SystemException("Bad field type. " + fld.Group.Name + "." + fld.Name);
				}

				if (fld.Value != strChoice)
				{
					m_bFilling = true;			// to avoid recursion
					fld.Value = strChoice;
					m_bFilling = false;			// change back
				}
			}
		}

		/// <summary>
		/// Sets the check state of the check box according to the field value.
		/// </summary>
		private void GetFieldValuev()
		{
			string  strChoice;
			CheckState eNewCheckState;
			int iChoice, iMask;
			ChoiceList clConfig;

			Field fld = m_fldControlUtil.Field;
			if (fld != null)		//	Establish safety net for destruction
			{
				if (fld.IsNull)
					eNewCheckState = CheckState.Unchecked;
				else
				{
					switch (fld.Type)
					{
					case FieldType.PPFT_CHAR_SET:
						strChoice = fld.Value;
						clConfig = (ChoiceList) fld.Application.CreateChoiceList(ChoiceType.PPCT_CONFIG);
						clConfig.List = strChoice;
						strChoice = fld.ChoiceList.GetValue(m_iChoiceIndex);
						eNewCheckState = (CheckState) ((clConfig.FindValue(strChoice) == -1) ? CheckState.Unchecked : CheckState.Checked);
						break;
					case FieldType.PPFT_DIGIT_SET:
						iChoice = fld.IsNull ? 0 : int.Parse(fld.Value);
						iMask = int.Parse(fld.ChoiceList.GetValue(m_iChoiceIndex));
						eNewCheckState = (CheckState) (((iChoice & iMask) == 0) ? CheckState.Unchecked : CheckState.Checked);
						break;
					case FieldType.PPFT_BOOL:
					case FieldType.PPFT_TRILEAN:
						switch (fld.ChoiceList.FindValue(fld.Value))
						{
						case 0:
							eNewCheckState = CheckState.Unchecked;
							break;
						case 1:
							eNewCheckState = CheckState.Checked;
							break;
						default:
							eNewCheckState = CheckState.Indeterminate;
							break;
						}
						break;
					default:
						throw new SystemException("Bad field type. " + fld.Group.Name + "." + fld.Name);
					}
				}

				if (this.CheckState != eNewCheckState)
				{
					m_bFilling = true;			// to avoid recursion
					CheckState = eNewCheckState;
					m_bFilling = false;			// change back
				}
			}
		}
		#region Event management
		/// <summary>
		/// Called by WndFldControl when a general event occurs.
		/// </summary>
		/// <param name="sender"> event sender. </param>
		/// <param name="e"> General event data. </param>
		private void OnProgInit(object sender, ApplicationEventArgs e)
		{
			InitializeCtlv();
		}

		/// <summary>
		/// Called by WndFldControl when a general event occurs.
		/// </summary>
		/// <param name="sender"> event sender. </param>
		/// <param name="e"> General event data. </param>
		private void OnProgEnd(object sender, ApplicationEventArgs e)
		{
			Field = null;
		}

		/// <summary>
		/// Called by WndFldControl when an event occurs.
		/// </summary>
		/// <param name="sender"> event sender. </param>
		/// <param name="e"> Field event data. </param>
		private void OnFldChange(object sender, FieldGenEventArgs e)
		{
			Field fld = m_fldControlUtil.Field;
			if (fld != null && fld == e.Field && !m_bFilling)
            {
				if (fld.Type == FieldType.PPFT_BOOL || fld.Type == FieldType.PPFT_TRILEAN)
					Text = fld.Prompt;

				switch (e.FldEvent)
				{
				case FldEvent.FLDEVT_EXIT:
					if (!m_bFilling)
						GetFieldValuev();
					break;
				case FldEvent.FLDEVT_CHOICE:
					InitializeCtlv();
					break;
				case FldEvent.FLDEVT_ENABLE:
					SetStatev();
					break;
				}
			}
		}
		protected override void OnCheckStateChanged(EventArgs e)
		{
			if (Field != null && !m_bFilling)
				SetFieldValuev();				// not in a loop
			base.OnCheckStateChanged (e);
		}

		protected override void OnCreateControl()
		{
			Application app = this.Application;
			if (app != null)
			{
				InitializeCtlv();
				if (! this.DesignMode)
				{
					app.ProgInit += new ProgInitEventHandler(this.OnProgInit);
					app.ProgEnd += new ProgEndEventHandler(this.OnProgEnd);
					app.FldChange += new FldChangeEventHandler(this.OnFldChange);
				}
			}
			base.OnCreateControl ();
		}
		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		/// <summary>
		/// Re-initializes the object after deserialization.
		/// The Bind property should normaly be false. In such a case, this method does nothing at execution.
		/// </summary>
		public void DalteRiaReInit()
		{
			InitializeCtlv();
		}
		/// <summary>
		/// Reset the object after C# designer property modification.
		/// </summary>
		public void DalteRiaReset()
		{
			Text = "[" + FieldFullName.GroupName + "." + FieldFullName.FieldName + "]";
		}
		/// <summary> This method has to be called by C# object after a property modification (for the designer). </summary>
		public virtual void TriggerComponentChange()
		{
			if (m_fldControlUtil != null)
			{
				m_fldControlUtil.TriggerComponentChange();
				InitializeCtlv();
			}
		}
	}
}
