<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// A form over the customer filter's fields, an operator and a range bound for each;
	// Search reads the customers that match the posted values.
	class FilterForm : DynamicFormTable
	{
		protected override DropDownList CreateOpCombo(DalteRia.Field fld, TableCell cell)
		{
			DropDownList combo = base.CreateOpCombo(fld, cell);
			combo.Items.Add("=");
			combo.Items.Add("<>");
			combo.Items.Add("between");
			return combo;
		}
	}

	class CustomerFilter : DalteRia.Toolkit.SBFilterBase
	{
		readonly DynamicFormTable m_form;

		public CustomerFilter(DynamicFormTable form) : base(DalteRia.Application.GetApplication().Groups["CUSTOMER"])
		{
			m_form = form;
			WildCharAny = '*';
		}

		protected override string BuildWhereClause(AndOrE eType, out string strFilterClause)
		{
			string[] arrOp = System.Array.ConvertAll(m_arrFld, f => ((DropDownList)m_form.FindControl("com" + f.Name)).SelectedValue);
			return BuildWhereClause(eType, arrOp, out strFilterClause);
		}
	}

	CustomerFilter m_filter;

	protected void Page_Init(object sender, EventArgs e)
	{
		var form = new FilterForm { ID = "tblFilter", Option = DynamicFormTable.OptionE.OPT_ADD_OPERATOR_COMBO | DynamicFormTable.OptionE.OPT_ADD_BETWEEN_FIELD | DynamicFormTable.OptionE.OPT_NO_CHECK };
		m_filter = new CustomerFilter(form);
		m_filter.ParamGroupInstance.Select(false, false);
		m_filter.ParamGroupInstance.AddBlankLine();
		form.Group = m_filter.ParamGroupInstance.Group;
		phFilter.Controls.Add(form);
	}

	protected void Search(object sender, EventArgs e)
	{
		m_filter.SetFilter(DalteRia.Toolkit.SBFilterBase.AndOrE.AND);
		DalteRia.CardInstance cinst = DalteRia.Application.GetApplication().Cards["CUSTOMERS"].CardInstances.Add();
		m_filter.ReadCardUsingFilterV(cinst, null);
		lblFound.Text = m_filter.FilterClause + ":";
		for (int i = 0; i < cinst.RootGroupInstance.LineCount; i++)
		{
			cinst.RootGroupInstance.SelectLine(i, false, false);
			lblFound.Text += " " + DalteRia.Application.GetApplication().Field("CUSTOMER", "NAME").Value;
		}
	}

	protected void Page_Unload(object sender, EventArgs e)
	{
		m_filter.Dispose();
	}
</script>
<html>
<body>
	<form id="frmFilter" runat="server">
		<asp:PlaceHolder id="phFilter" runat="server" />
		<asp:Button id="btnSend" runat="server" Text="Search" OnClick="Search" />
		<asp:Label id="lblFound" runat="server" />
	</form>
</body>
</html>
