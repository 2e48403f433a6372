<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="DalteRia.Toolkit.Web.PagePreInit" %>
<script runat="server">
	// Controls found from the page by their IDs: the master's own, one of this page's content,
	// and an ID that nothing holds.
	protected void Page_Load(object sender, EventArgs e)
	{
		Control found = FindControl("lblSite");
		lblFound.Text = "Found " + (found == null ? "nothing" : found.ID + " " + ((Label)found).Text);
		lblFound.Text += "; " + FindControl("lblFound").ID + "; missing " + (FindControl("lblMissing") == null);
	}
</script>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
	<asp:Label id="lblFound" runat="server" />
</asp:Content>
