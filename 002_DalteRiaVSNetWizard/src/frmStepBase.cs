/*
 * Defines a step-page base whose pnlStep is moved into the owner dialog's main panel, and a step
 * for choosing what to generate. The owner calls AttachToMainPanelV, then InitV, then ValidateB.
 * frmStepModeSelect chooses application, group or card generation and fills its combo boxes from
 * the owner's Application. It exposes the choices as properties. Every relevant change re-runs
 * ValidateB to enable or disable the owner's Next button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard
{
	#region frmStepBase

	/// <summary>
	/// Subclasses override InitV to fill their controls and ValidateB to report whether Next may be
	/// enabled. The base ValidateB returns false, so a step that does not override it keeps Next
	/// disabled.
	/// </summary>
	internal class frmStepBase : System.Windows.Forms.Form
	{
		protected frmMainBase m_frmMain;
		protected System.Windows.Forms.Panel pnlStep;

		/// <summary>
		/// Leaves m_frmMain null, so AttachToMainPanelV needs the other constructor.
		/// </summary>
		public frmStepBase()
		{
			InitializeComponent();
			m_frmMain = null;
		}

		public frmStepBase(frmMainBase frmMain)
		{
			InitializeComponent();
			m_frmMain = frmMain;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if (bDisposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( bDisposing );
		}

		#region Public Properties

		public Panel StepPanel
		{
			get { return pnlStep; }
		}

		#endregion

		#region Virtual Methods

		public virtual void InitV()
		{
		}

		public virtual bool ValidateB()
		{
			return false;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Clearing detaches the previous step's panel so only one step shows. Dock Fill then sizes
		/// pnlStep to the main panel.
		/// </summary>
		public void AttachToMainPanelV()
		{
			Panel pnlOld = m_frmMain.MainPanel;

			pnlOld.Controls.Clear();
			pnlOld.Controls.Add(pnlStep);
			pnlStep.Dock = DockStyle.Fill;
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlStep = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Location = new System.Drawing.Point(16, 9);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(464, 280);
			this.pnlStep.TabIndex = 1;
			// 
			// frmStepBase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 302);
			this.Controls.Add(this.pnlStep);
			this.Name = "frmStepBase";
			this.Text = "frmStepBase";
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion

	#region frmStepModeSelect

	internal class frmStepModeSelect : frmStepBase
	{
		protected System.Windows.Forms.Label lblSBCard;
		protected System.Windows.Forms.ComboBox cboSBCard;
		protected System.Windows.Forms.GroupBox grpGenType;
		protected System.Windows.Forms.RadioButton radCard;
		protected System.Windows.Forms.RadioButton radGroup;
		protected System.Windows.Forms.ComboBox cboGroupOrCard;
		protected System.Windows.Forms.Label lblGroupOrCard;
		protected System.Windows.Forms.CheckBox chkUseSB;
		protected System.Windows.Forms.RadioButton radApplication;

		public frmStepModeSelect()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The handlers are attached after the initial Checked values are set. Setting radCard here
		/// therefore does not run OnCardCheckedChanged, and the selection buffer controls keep
		/// their designer state.
		/// </summary>
		public frmStepModeSelect(frmMainBase frmMain)
			: base(frmMain)
		{
			InitializeComponent();

			if (frmMain.WizardMode == GenerationModeE.sdApplication)
			{
				radApplication.Checked = true;
				radCard.Enabled = false;
				radGroup.Enabled = false;
			}
			else
			{
				radApplication.Enabled = false;
				radCard.Checked = true;
			}

			// Selection buffer is on by default, so in card mode Next needs both a card and a
			// selection buffer card.
			chkUseSB.Checked = true;

			cboGroupOrCard.SelectedIndexChanged += new System.EventHandler(OnGroupSelectedIndexChanged);
			cboSBCard.SelectedIndexChanged += new System.EventHandler(OnSBCardSelectedIndexChanged);
			radCard.CheckedChanged += new System.EventHandler(OnCardCheckedChanged);
			chkUseSB.CheckedChanged += new System.EventHandler(OnUseSBCheckedChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if (bDisposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( bDisposing );
		}

		#region public Methods

		/// <summary>
		/// Reads m_frmMain.Application, which must be set first. Clearing before filling keeps
		/// repeated calls from duplicating entries. Any mode other than group lists cards, and the
		/// selection buffer list is filled only while its combo is enabled.
		/// </summary>
		public override void InitV()
		{
			if (radGroup.Checked == true)
			{
				lblGroupOrCard.Text = "Group";
			}
			else
			{
				lblGroupOrCard.Text = "Transaction Card";
			}

			cboGroupOrCard.Items.Clear();
			cboSBCard.Items.Clear();

			if (radGroup.Checked == true)
			{
				foreach (Group group in m_frmMain.Application.Groups)
				{
					cboGroupOrCard.Items.Add(group.Name);
				}
			}
			else
			{
				foreach (Card card in m_frmMain.Application.Cards)
				{
					cboGroupOrCard.Items.Add(card.Name);

					if (cboSBCard.Enabled == true)
					{
						cboSBCard.Items.Add(card.Name);
					}
				}
			}
		}

		/// <summary>
		/// Example in card mode: a card is chosen, the box is checked and there is no selection
		/// buffer card, so the result is false. Unchecking the box makes it true.
		/// </summary>
		public override bool ValidateB()
		{
			if (radGroup.Checked == true)
			{
				return (cboGroupOrCard.Text != String.Empty);
			}
			else
			{
				return (cboGroupOrCard.Text != String.Empty &&
					(!chkUseSB.Checked || cboSBCard.Text != String.Empty));
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Exactly one of GroupName and CardName is non-null, depending on the mode; it may still
		/// be an empty string.
		/// </summary>
		public String GroupName
		{
			get
			{
				String strGroup = null;

				if (radGroup.Checked == true)
				{
					strGroup = cboGroupOrCard.Text;
				}

				return strGroup;
			}
		}

		public String CardName
		{
			get
			{
				String strCard = null;

				if (radCard.Checked || radApplication.Checked)
				{
					strCard = cboGroupOrCard.Text;
				}

				return strCard;
			}
		}

		/// <summary>
		/// Depends on the combo's Enabled state, not on chkUseSB directly. Returns null when the
		/// combo is disabled.
		/// </summary>
		public String SBCardName
		{
			get
			{
				String strSBCard = null;

				if (cboSBCard.Enabled == true)
				{
					strSBCard = cboSBCard.Text;
				}

				return strSBCard;
			}
		}

		public GenerationModeE GenerationMode
		{
			get
			{
				if (radApplication.Checked)
					return GenerationModeE.sdApplication;
				else
				{
					if (radGroup.Checked)
						return GenerationModeE.sdItemGroup;
					else
						return GenerationModeE.sdItemCard;
				}
			}
		}

		#endregion

		#region Event Handlers

		private void OnGroupSelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}

		private void OnSBCardSelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}

		/// <summary>
		/// Runs both when card is checked and when it is unchecked by another choice. The selection
		/// buffer controls follow card mode, and then InitV refills the lists for the new mode.
		/// </summary>
		private void OnCardCheckedChanged(object sender, System.EventArgs e)
		{
			chkUseSB.Enabled = radCard.Checked;
			cboSBCard.Enabled = radCard.Checked;
			m_frmMain.NextButton.Enabled = ValidateB();
			InitV();
		}

		/// <summary>
		/// ValidateB reads chkUseSB.Checked, not the combo's Enabled state, so the order of these
		/// two lines does not change the result.
		/// </summary>
		private void OnUseSBCheckedChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
			cboSBCard.Enabled = chkUseSB.Checked;
		}

		#endregion Event Handlers

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Both combos are DropDownList, so Text is empty or an item name. Sorted lists items
		/// alphabetically whatever the order of Groups or Cards.
		/// </summary>
		private void InitializeComponent()
		{
			this.cboGroupOrCard = new System.Windows.Forms.ComboBox();
			this.lblGroupOrCard = new System.Windows.Forms.Label();
			this.cboSBCard = new System.Windows.Forms.ComboBox();
			this.lblSBCard = new System.Windows.Forms.Label();
			this.grpGenType = new System.Windows.Forms.GroupBox();
			this.radApplication = new System.Windows.Forms.RadioButton();
			this.radCard = new System.Windows.Forms.RadioButton();
			this.radGroup = new System.Windows.Forms.RadioButton();
			this.chkUseSB = new System.Windows.Forms.CheckBox();
			this.pnlStep.SuspendLayout();
			this.grpGenType.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Controls.Add(this.chkUseSB);
			this.pnlStep.Controls.Add(this.grpGenType);
			this.pnlStep.Controls.Add(this.cboSBCard);
			this.pnlStep.Controls.Add(this.lblSBCard);
			this.pnlStep.Controls.Add(this.cboGroupOrCard);
			this.pnlStep.Controls.Add(this.lblGroupOrCard);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// cboGroupOrCard
			// 
			this.cboGroupOrCard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGroupOrCard.Location = new System.Drawing.Point(136, 160);
			this.cboGroupOrCard.Name = "cboGroupOrCard";
			this.cboGroupOrCard.Size = new System.Drawing.Size(256, 21);
			this.cboGroupOrCard.Sorted = true;
			this.cboGroupOrCard.TabIndex = 2;
			// 
			// lblGroupOrCard
			// 
			this.lblGroupOrCard.Location = new System.Drawing.Point(16, 160);
			this.lblGroupOrCard.Name = "lblGroupOrCard";
			this.lblGroupOrCard.Size = new System.Drawing.Size(120, 24);
			this.lblGroupOrCard.TabIndex = 2;
			this.lblGroupOrCard.Text = "Group";
			// 
			// cboSBCard
			// 
			this.cboSBCard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSBCard.Location = new System.Drawing.Point(136, 192);
			this.cboSBCard.Name = "cboSBCard";
			this.cboSBCard.Size = new System.Drawing.Size(256, 21);
			this.cboSBCard.Sorted = true;
			this.cboSBCard.TabIndex = 3;
			// 
			// lblSBCard
			// 
			this.lblSBCard.Location = new System.Drawing.Point(16, 192);
			this.lblSBCard.Name = "lblSBCard";
			this.lblSBCard.Size = new System.Drawing.Size(112, 24);
			this.lblSBCard.TabIndex = 4;
			this.lblSBCard.Text = "Selection Buffer Card";
			// 
			// grpGenType
			// 
			this.grpGenType.Controls.Add(this.radApplication);
			this.grpGenType.Controls.Add(this.radCard);
			this.grpGenType.Controls.Add(this.radGroup);
			this.grpGenType.Location = new System.Drawing.Point(16, 16);
			this.grpGenType.Name = "grpGenType";
			this.grpGenType.Size = new System.Drawing.Size(376, 104);
			this.grpGenType.TabIndex = 0;
			this.grpGenType.TabStop = false;
			this.grpGenType.Text = "Generation Type";
			// 
			// radApplication
			// 
			this.radApplication.Location = new System.Drawing.Point(24, 24);
			this.radApplication.Name = "radApplication";
			this.radApplication.Size = new System.Drawing.Size(128, 16);
			this.radApplication.TabIndex = 0;
			this.radApplication.Text = "Application";
			// 
			// radCard
			// 
			this.radCard.Location = new System.Drawing.Point(24, 72);
			this.radCard.Name = "radCard";
			this.radCard.Size = new System.Drawing.Size(128, 16);
			this.radCard.TabIndex = 2;
			this.radCard.Text = "Card Forms";
			// 
			// radGroup
			// 
			this.radGroup.Location = new System.Drawing.Point(24, 48);
			this.radGroup.Name = "radGroup";
			this.radGroup.Size = new System.Drawing.Size(128, 16);
			this.radGroup.TabIndex = 1;
			this.radGroup.Text = "Group  Form";
			// 
			// chkUseSB
			// 
			this.chkUseSB.Location = new System.Drawing.Point(136, 132);
			this.chkUseSB.Name = "chkUseSB";
			this.chkUseSB.Size = new System.Drawing.Size(144, 16);
			this.chkUseSB.TabIndex = 1;
			this.chkUseSB.Text = "Use Selection Buffer";
			// 
			// frmStepModeSelect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmStepModeSelect";
			this.Text = "frmStepModeSelect";
			this.pnlStep.ResumeLayout(false);
			this.grpGenType.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


	}
	#endregion
}
