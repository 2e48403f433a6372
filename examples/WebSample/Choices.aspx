<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// W2, W7: the first customer's status, kept in its field on a post; the title and the buttons' texts from their atoms.
	protected void Page_Init(object sender, EventArgs e)
	{
		DalteRia.Application.GetApplication().Cards["CUSTOMERS"].CardInstances.Add().ReadFromDb(false);
		atmTitle.AtomFullName = new DalteRia.Toolkit.AtmFullName(DalteRia.AtomType.Effective, "txtfrmMain");
		atmHome.AtomFullName = atmTitle.AtomFullName;
		atmOk.AtomFullName = atmOkNP.AtomFullName = atmOkLink.AtomFullName = new DalteRia.Toolkit.AtmFullName(DalteRia.AtomType.Effective, "txtbtnOk");
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		cblStatus.DataBind();
	}
</script>
<html>
<body>
	<form id="frmChoices" runat="server">
		<dr:AtmLabel id="atmTitle" runat="server" />
		<dr:AtmHyperLink id="atmHome" runat="server" NavigateUrl="Customer.aspx" />
		<dr:AtmButton id="atmOk" runat="server" />
		<dr:AtmButtonNP id="atmOkNP" runat="server" />
		<dr:AtmLinkButton id="atmOkLink" runat="server" />
		<dr:FldDropDownList id="ddlStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<dr:FldRadioButtonList id="rblStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<dr:FldListBox id="lstStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<dr:FldCheckBoxList id="cblStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<dr:FldValue id="valStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<asp:Button id="btnSend" runat="server" Text="Send" />
	</form>
</body>
</html>
