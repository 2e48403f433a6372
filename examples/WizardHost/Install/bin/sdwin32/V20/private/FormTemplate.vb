Public Class [!output SAFE_CLASS_NAME]

	Public Sub New()
		' The designer's part.
		InitializeComponent()

	End Sub

	Protected Overrides Sub Dispose(ByVal disposing As Boolean)
		If disposing Then
			If components IsNot Nothing Then
				components.Dispose()
			End If
		End If
		MyBase.Dispose(disposing)
	End Sub

End Class
