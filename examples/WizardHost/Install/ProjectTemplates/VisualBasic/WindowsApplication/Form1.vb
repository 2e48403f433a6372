''' <summary>
''' The application's first form.
''' </summary>
Public Class Form1
	Inherits System.Windows.Forms.Form

	Public Sub New()
		Text = "Form1"
	End Sub
End Class
