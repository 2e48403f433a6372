using System;

namespace $$DALTERIA:NAMESPACE$$
{
	/// <summary>The page of group $$DALTERIA:CLASS_NAME$$ in card $$DALTERIA:MAIN_CARD_NAME$$ (root group $$DALTERIA:MAIN_ROOT_GROUP_NAME$$; selection buffer $$DALTERIA:SB_CARD_NAME$$).</summary>
	public partial class $$DALTERIA:CLASS_NAME$$ : System.Web.UI.Page
	{
		$$DALTERIA:BEGIN_SET_DATA_CONNECTION$$const string DataConnection = "$$DALTERIA:DATA_CONNECTION$$";$$DALTERIA:END_SET_DATA_CONNECTION$$
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
