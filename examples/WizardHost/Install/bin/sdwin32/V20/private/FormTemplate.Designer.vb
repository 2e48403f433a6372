Partial Class [!output SAFE_CLASS_NAME]
	Inherits System.Windows.Forms.Form

	Private components As System.ComponentModel.IContainer

	Private Sub InitializeComponent()
		Me.components = New System.ComponentModel.Container()
		Me.SuspendLayout()
		Me.ResumeLayout(False)
	End Sub

End Class
