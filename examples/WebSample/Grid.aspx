<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// W10: the customers in a grid, two a page, sorted by a click on a column's title; a click on a row
	// tells its key below.
	protected void Page_Load(object sender, EventArgs e)
	{
		DalteRia.CardInstance cinst = DalteRia.Application.GetApplication().Cards["CUSTOMERS"].CardInstances.Add();
		cinst.ReadFromDb(false);
		grdCustomers.DataSource = new DalteRia.Toolkit.DataSourceGInst(grdCustomers, true) { GroupInstance = cinst.RootGroupInstance };
		grdCustomers.DataBind();
		// W11: the same customers in a data list, with each row's key.
		dlCustomers.DataSource = new DalteRia.Toolkit.DataSourceGInst(dlCustomers, true) { GroupInstance = cinst.RootGroupInstance };
		dlCustomers.DataBind();
		lblKeys.Text = "Keys " + string.Join(";", System.Linq.Enumerable.Cast<object>(dlCustomers.DataKeys));
	}

	protected void Selected(object sender, CommandEventArgs e)
	{
		lblSelected.Text = "Selected " + e.CommandArgument;
	}

	// W8: the button column's command, with the row's key.
	protected void Commanded(object sender, DataGridCommandEventArgs e)
	{
		if (e.CommandName == "Orders")
			lblSelected.Text = "Command " + e.CommandName + " " + grdCustomers.DataKeys[e.Item.ItemIndex];
	}
</script>
<html>
<body>
	<form id="frmGrid" runat="server">
		<dr:DataGridGInst id="grdCustomers" runat="server" AllowPaging="true" AllowSorting="true" PageSize="2" OnItemSelected="Selected" OnItemCommand="Commanded">
			<Columns><dr:ButtonColumnNP Text="Orders" CommandName="Orders" /></Columns>
		</dr:DataGridGInst>
		<asp:Label id="lblSelected" runat="server" />
		<dr:DataListGInst id="dlCustomers" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "NAME") %></ItemTemplate></dr:DataListGInst>
		<asp:Label id="lblKeys" runat="server" />
	</form>
</body>
</html>
