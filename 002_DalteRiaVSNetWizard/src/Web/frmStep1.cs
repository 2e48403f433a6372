/*
 * Collects two folders for generation: a meta template folder, whose .html files fill a drop-down,
 * and a template folder handed to the generator as is. Both start from values stored in the
 * registry, or from default folders under the installation directory. SaveTempFolderV writes them
 * back only after generation succeeds. Every edit re-runs ValidateB and drives the main form's
 * Next button.
 */
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System; 

namespace DalteRia.VSNetWizard.Web
{
	/// <summary>
	/// Description résumée de frmStep1.
	/// </summary>
	internal class frmStep1 : frmStepBase
	{
		private System.Windows.Forms.ComboBox cboMetaTempFile;
		private System.Windows.Forms.TextBox txtMetaTempDir;
		private System.Windows.Forms.Label lblMetaTempDir;
		private System.Windows.Forms.Label lblMetaTempFile;
		private System.Windows.Forms.TextBox txtTempDir;
		private System.Windows.Forms.Label lblTempDir;
		private System.Windows.Forms.Button butMetaTempDir;
		private System.Windows.Forms.Button butTempDir;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;

		#region Constructor and destructor
		//---------------------------------------------------------------------------
		public frmStep1()
		{
			InitializeComponent();
		}
		//---------------------------------------------------------------------------
		public frmStep1(frmMain frmMain) : base(frmMain)
		{
			InitializeComponent();
		
			// initialisation directe puisque pas de fonction init en entree
			butMetaTempDir.Click   += new System.EventHandler(OnButMetaTempDirClick);
			txtMetaTempDir.TextChanged += new System.EventHandler(OnMetaTempDirTextChanged);
			cboMetaTempFile.SelectedIndexChanged += new System.EventHandler(OnTempFileSelectedIndexChanged);
			butTempDir.Click   += new System.EventHandler(OnButTempDirClick);
			txtTempDir.TextChanged += new System.EventHandler(OnTempDirTextChanged);

			LoadTempFolderv();
		}

		protected override void Dispose( bool bDisposing )
		{
			if( bDisposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(bDisposing);
		}
		#endregion
		//---------------------------------------------------------------------------
		public void LoadTempFolderv()
		{
			// Both folders are read from the same registry key, under separate value names.
			txtMetaTempDir.Text = Utility.GetRegistryKeyValue(
				@"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\Web Wizard", "Meta Templates" );
			txtTempDir.Text = Utility.GetRegistryKeyValue(
				@"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\Web Wizard", "Templates" );

			// If either value is missing, both are replaced, so a stored folder is never paired
			// with a default one. Example: an installation directory C:\App gives
			// C:\App\HTMLDir\Metatemplates and C:\App\HTMLDir\Templates.
			if (txtMetaTempDir.Text == string.Empty || txtTempDir.Text == string.Empty)
			{
				// les repertoires templates n'ont pas ete trouves en base de registre
				// donc initialiser avec les repertoires par defaut
				string strDalteRiaDir = Utility.GetDalteRiaDir();
				txtMetaTempDir.Text = Path.Combine(strDalteRiaDir,
					@"HTMLDir\Metatemplates");
				txtTempDir.Text = Path.Combine(strDalteRiaDir,
					@"HTMLDir\Templates");
			}
		}
		//---------------------------------------------------------------------------
		public void SaveTempFolderV()
		{
			// Writes both folder texts, whatever they hold, so the next run starts from them.
			Utility.SetRegistryKeyValue(
				@"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\Web Wizard", "Meta Templates",
				txtMetaTempDir.Text);
			Utility.SetRegistryKeyValue(
				@"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\Web Wizard", "Templates",
				txtTempDir.Text);
		}
		#region Properties
		//---------------------------------------------------------------------------
		public string HTMLMetaTemplateFile
		{
			// With no file selected, the combo text is empty and the result is just the folder
			// path; ValidateB keeps Next disabled in that case.
			get{return Path.Combine(txtMetaTempDir.Text,
					   cboMetaTempFile.Text);}
		}
		//---------------------------------------------------------------------------
		public string HTMLTemplateFolder
		{
			get{return txtTempDir.Text;}
		}
		#endregion
		#region Validation	
		//---------------------------------------------------------------------------
		public override bool ValidateB()
		{
			// Blank or whitespace-only entries fail. The meta folder is not checked directly, but
			// the file list can only be non-empty when that folder exists and holds .html files.
			return (cboMetaTempFile.Text.Trim() != string.Empty) &&
				(txtTempDir.Text.Trim() != string.Empty);
		}
		#endregion
		#region Init combo box
		//---------------------------------------------------------------------------
		private void FillTempFileComboBoxv()
		{
			string strTempDir;
			string fileName;

			// The list is rebuilt from scratch on every meta folder change, so a file name from
			// the old folder never survives.
			cboMetaTempFile.Items.Clear();
			strTempDir = txtMetaTempDir.Text;
			if (Directory.Exists(strTempDir))
			{
				// Only the top folder is searched, and only names matching *.html.
				string [] files = Directory.GetFiles(strTempDir, "*.html");
				foreach (string file in files) 
				{	
					// only file name
					fileName = Path.GetFileName(file);
					cboMetaTempFile.Items.Add(fileName);
				}
			}
			// select first temp file as default
			if (cboMetaTempFile.Items.Count > 0)
			{
				// The combo is sorted, so index 0 is the alphabetically first file; with no files
				// the selection is cleared and validation fails.
				cboMetaTempFile.SelectedIndex = 0;
			}
			else cboMetaTempFile.SelectedIndex = -1;
		}
		#endregion
		#region Events on form controls
		//---------------------------------------------------------------------------
		private void OnButMetaTempDirClick(object sender,
			System.EventArgs e)
		{	
			// Create a new instance of the FolderBrowserDialog class.
			FolderBrowserDialog folderDlg = new FolderBrowserDialog();
			// Display the dialog and wait for user to hit Okay/Cancel button.
			if (folderDlg.ShowDialog() == DialogResult.OK) 
			{
				// Cancel leaves the text unchanged; OK sets it, which raises TextChanged and
				// refills the list.
				txtMetaTempDir.Text = folderDlg.SelectedPath;
			}
		}
		//---------------------------------------------------------------------------
		private void OnMetaTempDirTextChanged(object sender,
			System.EventArgs e)
		{
			FillTempFileComboBoxv();
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnTempFileSelectedIndexChanged(object sender,
			System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnButTempDirClick(object sender,
			System.EventArgs e)
		{	
			// Create a new instance of the FolderBrowserDialog class.
			FolderBrowserDialog folderDlg = new FolderBrowserDialog();
			// Display the dialog and wait for user to hit Okay/Cancel button.
			if (folderDlg.ShowDialog() == DialogResult.OK) 
			{
				txtTempDir.Text = folderDlg.SelectedPath;
			}
		}
		//---------------------------------------------------------------------------
		private void OnTempDirTextChanged(object sender,
			System.EventArgs e)
		{
			// The template folder is not listed, so only validation is re-run here.
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		#endregion
		#region Initialize controls
		//---------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmStep1));
			this.butMetaTempDir = new System.Windows.Forms.Button();
			this.txtMetaTempDir = new System.Windows.Forms.TextBox();
			this.lblMetaTempDir = new System.Windows.Forms.Label();
			this.lblMetaTempFile = new System.Windows.Forms.Label();
			this.cboMetaTempFile = new System.Windows.Forms.ComboBox();
			this.butTempDir = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.txtTempDir = new System.Windows.Forms.TextBox();
			this.lblTempDir = new System.Windows.Forms.Label();
			this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Controls.Add(this.lblTempDir);
			this.pnlStep.Controls.Add(this.butTempDir);
			this.pnlStep.Controls.Add(this.txtTempDir);
			this.pnlStep.Controls.Add(this.txtMetaTempDir);
			this.pnlStep.Controls.Add(this.cboMetaTempFile);
			this.pnlStep.Controls.Add(this.lblMetaTempFile);
			this.pnlStep.Controls.Add(this.butMetaTempDir);
			this.pnlStep.Controls.Add(this.lblMetaTempDir);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// butMetaTempDir
			// 
			this.butMetaTempDir.BackColor = System.Drawing.SystemColors.Control;
			this.butMetaTempDir.ImageIndex = 0;
			this.butMetaTempDir.ImageList = this.imageList1;
			this.butMetaTempDir.Location = new System.Drawing.Point(376, 48);
			this.butMetaTempDir.Name = "butMetaTempDir";
			this.butMetaTempDir.Size = new System.Drawing.Size(28, 22);
			this.butMetaTempDir.TabIndex = 4;
			this.butMetaTempDir.Text = ". . .";
			// 
			// txtMetaTempDir
			// 
			this.txtMetaTempDir.Location = new System.Drawing.Point(112, 48);
			this.txtMetaTempDir.Name = "txtMetaTempDir";
			this.txtMetaTempDir.Size = new System.Drawing.Size(256, 20);
			this.txtMetaTempDir.TabIndex = 3;
			this.txtMetaTempDir.Text = "";
			// 
			// lblMetaTempDir
			// 
			this.lblMetaTempDir.Location = new System.Drawing.Point(16, 48);
			this.lblMetaTempDir.Name = "lblMetaTempDir";
			this.lblMetaTempDir.Size = new System.Drawing.Size(88, 24);
			this.lblMetaTempDir.TabIndex = 3;
			this.lblMetaTempDir.Text = "Meta Template Folder";
			// 
			// lblMetaTempFile
			// 
			this.lblMetaTempFile.Location = new System.Drawing.Point(16, 80);
			this.lblMetaTempFile.Name = "lblMetaTempFile";
			this.lblMetaTempFile.Size = new System.Drawing.Size(88, 32);
			this.lblMetaTempFile.TabIndex = 6;
			this.lblMetaTempFile.Text = "Meta Template File";
			// 
			// cboMetaTempFile
			// 
			this.cboMetaTempFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMetaTempFile.Location = new System.Drawing.Point(112, 80);
			this.cboMetaTempFile.Name = "cboMetaTempFile";
			this.cboMetaTempFile.Size = new System.Drawing.Size(256, 21);
			this.cboMetaTempFile.Sorted = true;
			this.cboMetaTempFile.TabIndex = 5;
			// 
			// butTempDir
			// 
			this.butTempDir.BackColor = System.Drawing.SystemColors.Control;
			this.butTempDir.ImageIndex = 0;
			this.butTempDir.ImageList = this.imageList1;
			this.butTempDir.Location = new System.Drawing.Point(376, 16);
			this.butTempDir.Name = "butTempDir";
			this.butTempDir.Size = new System.Drawing.Size(28, 22);
			this.butTempDir.TabIndex = 2;
			this.butTempDir.Text = ". . .";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.White;
			// 
			// txtTempDir
			// 
			this.txtTempDir.Location = new System.Drawing.Point(112, 16);
			this.txtTempDir.Name = "txtTempDir";
			this.txtTempDir.Size = new System.Drawing.Size(256, 20);
			this.txtTempDir.TabIndex = 1;
			this.txtTempDir.Text = "";
			// 
			// lblTempDir
			// 
			this.lblTempDir.Location = new System.Drawing.Point(16, 18);
			this.lblTempDir.Name = "lblTempDir";
			this.lblTempDir.Size = new System.Drawing.Size(88, 24);
			this.lblTempDir.TabIndex = 11;
			this.lblTempDir.Text = "Template Folder";
			// 
			// frmStep1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 302);
			this.Name = "frmStep1";
			this.Text = "frmWebStep1";
			this.pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
