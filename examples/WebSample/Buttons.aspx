<%@ Page Language="C#" %>
<%@ Register Assembly="DalteRia.Toolkit.V1" Namespace="DalteRia.Toolkit.Web" TagPrefix="dr" %>
<script runat="server">
	// Buttons that post back and raise Click and Command, told below; ButtonNP posts back
	// through the script it is given.
	protected void Page_Load(object sender, EventArgs e)
	{
		btnSave.JavaScriptCommand = ClientScript.GetPostBackEventReference(btnSave, "");
	}

	protected void Saved(object sender, EventArgs e)
	{
		lblHeard.Text += "Click " + ((Control)sender).ID + ";";
	}

	// The toolbar's Click for the item posted.
	protected void ToolbarClicked(object sender, CommandEventArgs e)
	{
		lblHeard.Text += "Toolbar " + e.CommandArgument + ";";
	}

	protected void Commanded(object sender, EventArgs e)
	{
		lblHeard.Text += "Command " + ((CommandEventArgs)e).CommandName + ";";
	}
</script>
<html>
<body>
	<form id="frmButtons" runat="server">
		<dr:ButtonNP id="btnSave" runat="server" Text="Save" CommandName="Save" OnClick="Saved" OnCommand="Commanded" />
		<dr:LinkButtonNP id="lnkDelete" runat="server" Text="Delete" CommandName="Delete" OnClick="Saved" OnCommand="Commanded" />
		<dr:ToolBar id="tbrMain" runat="server" OnClick="ToolbarClicked">
			<dr:ToolBarItem Id="save" Title="Save" OnServerClick="SaveAll" />
			<dr:ToolBarItem Id="print" Title="Print" OnServerClick="PrintAll" />
		</dr:ToolBar>
		<asp:Label id="lblHeard" runat="server" />
	</form>
</body>
</html>
