<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// The first customer's status and VIP mark and the states of its two orders, one editable
	// control a field's line, kept on a post; the title and the buttons' texts from their atoms.
	protected void Page_Init(object sender, EventArgs e)
	{
		DalteRia.CardInstance cinst = DalteRia.Application.GetApplication().Cards["CUSTOMERS"].CardInstances.Add();
		cinst.ReadFromDb(false);
		cinst.RootGroupInstance.GetChild(0, false, false).Select(false, false);
		// Bound before the posted values are loaded, which a binding later would undo.
		cblStatus.DataBind();
		atmTitle.AtomFullName = new DalteRia.Toolkit.AtmFullName(DalteRia.AtomType.Effective, "txtfrmMain");
		atmHome.AtomFullName = atmTitle.AtomFullName;
		atmOk.AtomFullName = atmOkNP.AtomFullName = atmOkLink.AtomFullName = new DalteRia.Toolkit.AtmFullName(DalteRia.AtomType.Effective, "txtbtnOk");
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
		<dr:FldCheckBoxList id="cblStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<dr:FldRadioButtonList id="rblVip" runat="server" FieldFullName="CUSTOMER.VIP" />
		<dr:FldDropDownList id="ddlState" runat="server" FieldFullName="ORDERS.STATE" AttachedLine="0" />
		<dr:FldListBox id="lstState" runat="server" FieldFullName="ORDERS.STATE" AttachedLine="1" />
		<dr:FldValue id="valStatus" runat="server" FieldFullName="CUSTOMER.STATUS" />
		<dr:FldValue id="valVip" runat="server" FieldFullName="CUSTOMER.VIP" />
		<dr:FldValue id="valState0" runat="server" FieldFullName="ORDERS.STATE" AttachedLine="0" />
		<dr:FldValue id="valState1" runat="server" FieldFullName="ORDERS.STATE" AttachedLine="1" />
		<asp:Button id="btnSend" runat="server" Text="Send" />
	</form>
</body>
</html>
