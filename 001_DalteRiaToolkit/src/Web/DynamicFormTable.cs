namespace DalteRia.Toolkit.Web {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;

	using System.Web.UI;
	using System.Web.UI.WebControls;

	using System.Web.UI.HtmlControls;	
	using System.Drawing.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Windows.Forms.Design;

	[ToolboxData("<{0}:DynamicFormTable runat=server></{0}:DynamicFormTable>"),
	 Designer(typeof(DalteRia.Toolkit.Web.Design.DynamicFormTableDesign))]
	public class DynamicFormTable : System.Web.UI.WebControls.Table, GrpControlUtil.IGrpControl, ControlUtil.IRepControl, INamingContainer 
	{
		protected enum CellTypeE
		{
			Label,
			Combo,
			Value,
			Between,
			Other
		};

		public enum OptionE
		{
			OPT_NONE = 0,
			///<summary>The attached group must be a main table type group</summary>
			OPT_ONLY_MAIN_TBL_FIELD = 1,
			///<summary>All the field are selectable even if the target field is not virtual</summary>
			OPT_ALWAYS_SELECTABLE = 2,
			///<summary>No radio type control will be never displayed thei are replaced by list box</summary>
			OPT_NO_RADIO = 4,
			///<summary>No check box type control will be never displayed they are replaced by drop down list</summary>
			OPT_NO_CHECK = 8,
			///<summary>Add an operator combo box for each field, the combo will allow to select some operator </summary>
			OPT_ADD_OPERATOR_COMBO = 16,
			///<summary>Add a control for Between operator comparison</summary>
			OPT_ADD_BETWEEN_FIELD = 32
		};


		protected GrpControlUtil m_grpControlUtil;

		private OptionE m_eOption;

		// combo for each operators
		private DropDownList[] m_arrComboBox;
		// labels
		private FldControlUtil.IFldControl[] m_arrLabel;
		// for each field a control directly mapped to the data
		private FldControlUtil.IFldControl[] m_arrFieldCtl;
		// for each field a control that use as second part of "between" operator calculation
		private FldControlUtil.IFldControl[] m_arrBetweenFieldCtl;

		public DynamicFormTable() {
			m_grpControlUtil = new GrpControlUtil(this, true);
			
			m_arrComboBox = null;
			m_arrLabel = null;
			m_arrFieldCtl = null;
			m_arrBetweenFieldCtl = null;
		}

		public override void Dispose() {
			if (m_grpControlUtil != null) {
				m_grpControlUtil.Dispose();
			}
			base.Dispose();
		}

		/// <summary>
		/// Use to reinitialize a report control state. 
		/// </summary>
		public void DalteRiaReInit() {
		}

		/// <summary>
		/// Use to reset a report control state to it's starting state
		/// </summary>
		public void DalteRiaReset() {
		}


	// IGrpControl

		public virtual void TriggerComponentChange() {
			if (m_grpControlUtil != null) {
					m_grpControlUtil.TriggerComponentChange();
			}
		}

		///<summary>Return the application containing this control</summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
		public Application Application {
			get {
				return m_grpControlUtil.Application;
			}
		}

		[Browsable(false), 
		Description("Group use to fill the table"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]		
		public virtual Group Group {
			get {
					return m_grpControlUtil.Group;
			}

			set {
				if (m_grpControlUtil.Group != value) {
					m_grpControlUtil.Group = value;
				}
			}
		}

		[Description("Name of the group attached to the source"), 
		Category("Data"), 
		Bindable(true), 
		Browsable(true), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		Editor(typeof(GrpControlUtil.GroupNameEditor), typeof(UITypeEditor))
		]
		public virtual string GroupName {
			get {
					return m_grpControlUtil.GroupName;
			}
			set {
					m_grpControlUtil.GroupName = value;
			}
		}

		/// <summary>
		/// Determine how the fields are generated in the table
		/// </summary>
		[Bindable(true), 
		Browsable(true), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		Category("Behavior"), 
		Description("Option to use for field generations")
		]
		public virtual OptionE Option {
			get {
				return m_eOption;
			}
			set {
				m_eOption = value;
			}
		}

		/// <summary>
		/// Set of combo used for each field to select operators to use
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual DropDownList[] DropDownListArray {
			get {
				return m_arrComboBox;
			}
		}

		/// <summary>
		/// Set of label control where are displayed the field name
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual FldControlUtil.IFldControl[] LabelControlArray {
			get {
				return m_arrLabel;
			}
		}

		/// <summary>
		/// Set of fld control mapped to the field of the group
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual FldControlUtil.IFldControl[] FieldControlArray {
			get {
				return m_arrFieldCtl;
			}
		}

		/// <summary>
		/// Set of fld control use for the between operator
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual FldControlUtil.IFldControl[] BetweenFieldControlArray {
			get {
				return m_arrBetweenFieldCtl;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		
		public override TableRowCollection Rows {
			get {
				return base.Rows;
			}
		}


		protected virtual CtlType GetControlType(Field fld, OptionE eOption) {
			CtlType eCtl = fld.ControlType;

			switch (eCtl) {

				case CtlType.PP_CTL_CHECK:
					if ((eOption & OptionE.OPT_NO_CHECK) != 0) {
						eCtl = CtlType.PP_CTL_DROPDOWNLIST;
					}
				break;

				case CtlType.PP_CTL_RADIO:
					if ((eOption & OptionE.OPT_NO_RADIO) != 0) {
						eCtl = CtlType.PP_CTL_LISTBOX;
					}
				break;
			}
			return eCtl;
		}

		protected virtual FldControlUtil.IFldControl CreateControl(CtlType eCtlType, Field fld, string strCtlName, TableCell cell, CellTypeE eType) {
			FldControlUtil.IFldControl ctl = null;

			switch(eCtlType) {

				case CtlType.PP_CTL_CHECK:
				{
					FldCheckBoxList o=new FldCheckBoxList();
					ctl = o;
				}
				break;

				case CtlType.PP_CTL_DROPDOWNLIST:
				{
					FldDropDownList o=new FldDropDownList();				
					ctl=o;
				}
				break;

				case CtlType.PP_CTL_LISTBOX:
				{
					FldListBox o=new FldListBox();
					ctl=o;
				}
				break;

				case CtlType.PP_CTL_RADIO:
				{
					FldRadioButtonList o = new FldRadioButtonList();
					ctl = o;
				}
				break;

				case CtlType.PP_CTL_LABEL:
				{
					FldLabel o = new FldLabel();
					ctl = o;
				}
				break;

				default:
				{
					FldTextBox o = new FldTextBox();
					ctl = o;
				}
				break;
			}

			ctl.FieldFullName.GroupName = fld.Group.Name;
			ctl.FieldFullName.FieldName = fld.Name;

			string prefix = (eCtlType == CtlType.PP_CTL_LABEL ? "lbl" : "fld");

			WebControl wc = ctl as WebControl;

			wc.ID = strCtlName == null ? prefix + fld.Name : strCtlName;

			cell.Controls.Add((WebControl)ctl);

			return ctl;
		}

		protected virtual void SetRowAttribute(Field fld, TableRow row) {
			
		}

		protected virtual TableRow CreateRow(Field fld) {
			return new TableRow();
		}

		protected virtual void SetCellAttribute(Field fld, TableCell cell, CellTypeE eType) {
		}

		protected virtual TableCell CreateCell(Field fld, CellTypeE eType) {
				TableCell cell;

				cell = new TableCell();
				return cell;
		}

		protected virtual DropDownList CreateOpCombo(Field fld, TableCell cell) {
			DropDownList comboOp;

			comboOp = new DropDownList();		
		
			comboOp.ID = "com" + fld.Name;

			cell.Controls.Add((WebControl)comboOp); 

			return comboOp;
		}

		protected virtual void CreateGroupFields(Group grp, OptionE eOption, out DropDownList[] arrComboBox, out FldControlUtil.IFldControl[] arrLabel, out FldControlUtil.IFldControl[] arrFieldCtl, out FldControlUtil.IFldControl[] arrBetweenFieldCtl) {
			ArrayList arrListCombo = new ArrayList(grp.Fields.Count);
			ArrayList arrListLabel = new ArrayList(grp.Fields.Count);
			ArrayList arrListFieldCtl = new ArrayList(grp.Fields.Count);
			ArrayList arrListBetweenFieldCtl = new ArrayList(grp.Fields.Count);

			TableRow row = null;
			TableRow tr = new TableRow();

			TableCell cell5 = new TableCell();
			Table table = new Table();

			tr.Cells.Add(cell5);
			cell5.Controls.Add(table);
			Rows.Add(tr);
 
			FldControlUtil.IFldControl ctl1;
			FldControlUtil.IFldControl ctl2;
			FldControlUtil.IFldControl ctl3;
			CtlType eCtl;
	
			DropDownList comboOp;
			
			bool blAsBetweenCtl;
			Field lastF = null;

			foreach (Field f in grp.Fields) {
				blAsBetweenCtl = f.Name[0] == '_';

				if (!f.IsVisible && ((eOption & OptionE.OPT_ADD_BETWEEN_FIELD) == 0 || !blAsBetweenCtl)) {
					continue;
				}

				if (f.IsDatabaseLinked == false && (eOption & OptionE.OPT_ONLY_MAIN_TBL_FIELD) != 0) {
					continue;
				}

				eCtl = GetControlType(f, eOption);

				if (!blAsBetweenCtl) {
					row = CreateRow(f);
					table.Rows.Add(row);
	 
					TableCell cell1 = CreateCell(f, CellTypeE.Label);

					cell1.Wrap = false;
					row.Cells.Add(cell1);

					SetCellAttribute(f, cell1, CellTypeE.Label);

					ctl1 = CreateControl(CtlType.PP_CTL_LABEL, f, null, cell1, CellTypeE.Label);

					if ((eOption & OptionE.OPT_ADD_OPERATOR_COMBO) != 0) {

						TableCell cellCombo = CreateCell(f, CellTypeE.Combo);

						cellCombo.Wrap = false;				
						row.Cells.Add(cellCombo);

						SetCellAttribute(f, cellCombo, CellTypeE.Combo);

						comboOp = CreateOpCombo(f, cellCombo);
						arrListCombo.Add(comboOp);
					}

					TableCell cell2 = CreateCell(f, CellTypeE.Value);

					cell2.Wrap = false;

					row.Cells.Add(cell2);

					SetCellAttribute(f, cell2, CellTypeE.Value);

					ctl2 = CreateControl(eCtl, f, null, cell2, CellTypeE.Value);

					arrListLabel.Add(ctl1);
					arrListFieldCtl.Add(ctl2);

					lastF = f;
				} else {
					if (row == null) {
						throw new ArgumentException("The between row must be after the normal field");
					}

					// The field controls hide an invisible field's control, which a range bound is.
					f.IsVisible = true;
					TableCell cell3 = CreateCell(f, CellTypeE.Between);

					cell3.Wrap = false;
					row.Cells.Add(cell3);

					SetCellAttribute(f, cell3, CellTypeE.Between);

					ctl3 = CreateControl(eCtl, f, lastF == null ? null : "bet" + lastF.Name, cell3, CellTypeE.Between);

					arrListBetweenFieldCtl.Add(ctl3);
				}
			}

			arrComboBox = (DropDownList[])arrListCombo.ToArray(typeof(DropDownList));
			arrLabel = (FldControlUtil.IFldControl[])arrListLabel.ToArray(typeof(FldControlUtil.IFldControl));
			arrFieldCtl = (FldControlUtil.IFldControl[])arrListFieldCtl.ToArray(typeof(FldControlUtil.IFldControl));
			arrBetweenFieldCtl = (FldControlUtil.IFldControl[])arrListBetweenFieldCtl.ToArray(typeof(FldControlUtil.IFldControl));
		}

		protected virtual Group SourceGroup {
			get {
				return this.Group;
			}
		}

		/// <summary>
		/// Build the fields form.
		/// </summary>
		protected override void CreateChildControls() {
			Group grp = SourceGroup;

			if (grp != null) {
					CreateGroupFields(grp, Option, out m_arrComboBox, out m_arrLabel, out m_arrFieldCtl, out m_arrBetweenFieldCtl);
			}
			base.CreateChildControls();
		}

		protected override void Render(HtmlTextWriter writer) {
			EnsureChildControls();
			base.Render(writer);
		}

		protected override void EnsureChildControls() {
			base.EnsureChildControls();

			if (this.Controls.Count == 0) {
				CreateChildControls();
			}
		}
	}
}
