<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// A context menu opened from a link, and from a link beside each customer; Edit runs its
	// script, Delete posts back and is told below.
	protected void Page_Init(object sender, EventArgs e)
	{
		cmnCustomer.Items.Add(new ContextMenuItem("edit", "Edit", "Edit", "alert('Edit');", "Edit the customer"));
		cmnCustomer.Items.Add(new ContextMenuItem("delete", "Delete", "Delete", "", "Delete the customer"));
		DalteRia.CardInstance cinst = DalteRia.Application.GetApplication().Cards["CUSTOMERS"].CardInstances.Add();
		cinst.ReadFromDb(false);
		rptCustomers.ItemTemplate = new TemplateContextMenuLink("menu.gif", "cmnCustomer");
		rptCustomers.DataSource = new DalteRia.Toolkit.DataSourceGInst(rptCustomers, true) { GroupInstance = cinst.RootGroupInstance };
		rptCustomers.DataBind();
	}

	protected void ItemClicked(object sender, CommandEventArgs e)
	{
		lblHeard.Text = "Menu " + e.CommandName;
	}
</script>
<html>
<body>
	<form id="frmMenu" runat="server">
		<dr:ContextMenu id="cmnCustomer" runat="server" OnItemClick="ItemClicked" />
		<dr:ContextMenuLink id="lnkMenu" runat="server" ImageUrl="menu.gif" ContextMenuToOpen="cmnCustomer" />
		<asp:Repeater id="rptCustomers" runat="server" />
		<asp:Label id="lblHeard" runat="server" />
	</form>
</body>
</html>
