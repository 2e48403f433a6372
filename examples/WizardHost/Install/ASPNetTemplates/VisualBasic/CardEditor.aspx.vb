Namespace $$DALTERIA:NAMESPACE$$
	' The page of group $$DALTERIA:CLASS_NAME$$ in card $$DALTERIA:MAIN_CARD_NAME$$ (root group $$DALTERIA:MAIN_ROOT_GROUP_NAME$$; selection buffer $$DALTERIA:SB_CARD_NAME$$).
	Partial Class $$DALTERIA:CLASS_NAME$$
		Inherits System.Web.UI.Page

		Protected Sub Page_Load(ByVal sender As Object, ByVal e As EventArgs) Handles Me.Load
		End Sub
	End Class
End Namespace
