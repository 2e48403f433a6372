<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="DalteRia.Toolkit.Web.PagePreInit" %>
<script runat="server">
	// W14: a control of the master page found from the page by its ID. Mono's FindControl asks the
	// naming container above for an ID it does not hold, which leads back here for any ID the
	// master lacks, so this page only looks up the master's own.
	protected void Page_Load(object sender, EventArgs e)
	{
		Control found = FindControl("lblSite");
		lblFound.Text = "Found " + (found == null ? "nothing" : found.ID + " " + ((Label)found).Text);
	}
</script>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
	<asp:Label id="lblFound" runat="server" />
</asp:Content>
