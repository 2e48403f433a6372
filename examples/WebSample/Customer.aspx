<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// The first customer read for each request; a posted name, VIP mark or date is
	// written back to its field.
	protected void Page_Init(object sender, EventArgs e)
	{
		DalteRia.Application.GetApplication().Cards["CUSTOMERS"].CardInstances.Add().ReadFromDb(false);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		calSince.DataBind();
	}
</script>
<html>
<body>
	<form id="frmCustomer" runat="server">
		<dr:FldLabel id="lblName" runat="server" FieldFullName="CUSTOMER.NAME" />
		<dr:FldTextBox id="txtName" runat="server" FieldFullName="CUSTOMER.NAME" />
		<dr:FldValue id="valName" runat="server" FieldFullName="CUSTOMER.NAME" />
		<dr:FldTextBox id="txtPassword" runat="server" FieldFullName="CUSTOMER.PASSWORD" />
		<dr:FldCheckBox id="chkVip" runat="server" FieldFullName="CUSTOMER.VIP" />
		<dr:FldValue id="valVip" runat="server" FieldFullName="CUSTOMER.VIP" />
		<dr:FldCalendar id="calSince" runat="server" FieldFullName="CUSTOMER.SINCE" />
		<dr:FldValue id="valSince" runat="server" FieldFullName="CUSTOMER.SINCE" />
		<asp:Button id="btnSend" runat="server" Text="Send" />
	</form>
</body>
</html>
