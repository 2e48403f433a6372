/*
 * Provides a dialog for choosing the card, and one of that card's card groups, that an
 * ICrdGrpControl is bound to. The constructor fills the card combo, which in turn fills the group
 * combo. Each combo preselects the control's current name, or else its first item. While the lists
 * are rebuilt, m_bFilling keeps the selection handlers from firing. OK and Apply both call Apply,
 * which writes the pair back and calls TriggerComponentChange only when the chosen names differ
 * from the control's current ones.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.Toolkit
{
	public class FormCgrpControlPropPage : System.Windows.Forms.Form
	{
		/// <summary>
		/// The control being edited. When it is null (parameterless constructor), both combos stay
		/// empty and Apply changes nothing.
		/// </summary>
		CrdGrpControlUtil.ICrdGrpControl m_cgrpControl;
		/// <summary>
		/// True while a combo is being cleared and refilled, so SelectedIndexChanged does not
		/// refill the group list or recompute the Apply button mid-fill.
		/// </summary>
		bool m_bFilling;

		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.ComboBox comboBoxCardName;
		private System.Windows.Forms.ComboBox comboBoxGroupName;
		private System.Windows.Forms.Label labelCardName;
		private System.Windows.Forms.Label labelGroupName;
		private System.Windows.Forms.Button butApply;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormCgrpControlPropPage(CrdGrpControlUtil.ICrdGrpControl cgrpControl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_cgrpControl = cgrpControl;

			// The combos must be filled first, because SetApplyButtonState compares their selected
			// items with the control's current names.
			FillCardCombo();
			SetApplyButtonState();
		}

		public FormCgrpControlPropPage()
			: this(null)
		{}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if( bDisposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( bDisposing );
		}

		private void FillCardCombo()
		{
			m_bFilling = true;

			Application application;

			application = m_cgrpControl == null ? null : m_cgrpControl.Application;
			comboBoxCardName.Items.Clear();
			if (application != null)
			{
				CrdGrpFullName pFullName;
				int lIndex;

				pFullName = m_cgrpControl.CardGroupFullName;
				foreach (Card pCard in application.Cards)
				{
					// Card names whose first five characters are "$HIDE" are not offered.
					if (string.Compare(pCard.Name, 0, "$HIDE", 0, 5) != 0)
					{
						comboBoxCardName.Items.Add(pCard.Name);
					}
				}
				if (pFullName.CardName != string.Empty)
				{
					// IndexOf gives -1 when the stored card name is not among the listed cards,
					// which leaves the combo without a selection.
					lIndex = comboBoxCardName.Items.IndexOf(pFullName.CardName);
					comboBoxCardName.SelectedIndex = lIndex;
				}
			}

			// The flag is cleared before the default selection, so choosing item 0 fires the
			// handler, which refills the groups. The call below refills them again in every case.
			m_bFilling = false;
			if (comboBoxCardName.SelectedIndex == -1 && comboBoxCardName.Items.Count != 0)
			{
				comboBoxCardName.SelectedIndex = 0;
			}
			FillGroupCombo();
		}

		private void FillGroupCombo()
		{
			m_bFilling = true;

			Application application;

			application = m_cgrpControl == null ? null : m_cgrpControl.Application;
			comboBoxGroupName.Items.Clear();
			if (application != null)
			{
				Card pCard;
				CrdGrpFullName pFullName;
				int lIndex;

				pFullName = m_cgrpControl.CardGroupFullName;
				// With no card selected (no cards listed), the group combo stays empty.
				if (comboBoxCardName.SelectedIndex != -1)
				{
					pCard = application.Cards[comboBoxCardName.SelectedItem as string];
					if (pCard != null)
					{
						// Nested groups are flattened into one list: see FillCardGroupNames.
						FillCardGroupNames(pCard.ChildCardGroups, comboBoxGroupName);
						if (pFullName.CardGroupName != string.Empty)
						{
							// An unknown stored group name yields -1, and the fallback below then
							// selects the first group.
							lIndex = comboBoxGroupName.Items.IndexOf(pFullName.CardGroupName);
							comboBoxGroupName.SelectedIndex = lIndex;
						}
					}
				}
			}

			m_bFilling = false;
			if (comboBoxGroupName.SelectedIndex == -1 && comboBoxGroupName.Items.Count != 0)
			{
				comboBoxGroupName.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Adds group names depth-first, each parent before its children. For groups A (child B)
		/// and C, the list is A, B, C. A hidden group's whole subtree is left out.
		/// </summary>
		internal void FillCardGroupNames(CardGroups cgrps, ComboBox comboBox)
		{
			foreach (CardGroup pCgrp in cgrps)
			{
				if (string.Compare(pCgrp.Name, 0, "$HIDE", 0, 5) != 0)
				{
					comboBox.Items.Add(pCgrp.Name);
					FillCardGroupNames(pCgrp.ChildCardGroups, comboBox);
				}
			}
		}

		/// <summary>
		/// Enables Apply only when both combos have a selection and at least one of the two names
		/// differs from the control's current pair. With no control, the button state is left as it
		/// is.
		/// </summary>
		private void SetApplyButtonState()
		{
			bool bEnable = false;

			if (m_cgrpControl != null)
			{
				int index1;
				int index2;
				CrdGrpFullName pFullName = m_cgrpControl.CardGroupFullName;

				index1 = comboBoxCardName.SelectedIndex;
				index2 = comboBoxGroupName.SelectedIndex;
				if (index1 != -1 && index2 != -1)
				{
					if (comboBoxCardName.Items[index1].ToString() != pFullName.CardName ||
						comboBoxGroupName.Items[index2].ToString() != pFullName.CardGroupName)
					{
						bEnable = true;
					}
				}
				butApply.Enabled = bEnable;
			}
		}

		void Apply()
		{
			if (m_cgrpControl != null)
			{
				int index1;
				int index2;

				index1 = comboBoxCardName.SelectedIndex;
				index2 = comboBoxGroupName.SelectedIndex;
				if (index1 != -1 && index2 != -1)
				{
					CrdGrpFullName pFullName = new CrdGrpFullName(comboBoxCardName.Items[index1] as string, comboBoxGroupName.Items[index2] as string);

					// Compares names field by field, so re-applying an unchanged selection sends
					// no change notification.
					if (pFullName.CardName != m_cgrpControl.CardGroupFullName.CardName ||
						pFullName.CardGroupName != m_cgrpControl.CardGroupFullName.CardGroupName)
					{
						m_cgrpControl.CardGroupFullName = pFullName;
						m_cgrpControl.TriggerComponentChange();
					}
				}
			}
			// Disabled after applying because the selection now matches the control.
			butApply.Enabled = false;
		}

		private void butOk_Click(object sender, System.EventArgs e)
		{
			// butOk also carries DialogResult.OK, so the form closes after this Apply.
			Apply();
		}

		private void butApply_Click(object sender, System.EventArgs e)
		{
			Apply();
		}

		private void comboBoxCardName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_bFilling)
			{
				FillGroupCombo();
				SetApplyButtonState();
			}
		}

		private void comboBoxGroupName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing only the group needs no refill, just an Apply-state update.
			if (!m_bFilling)
				SetApplyButtonState();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxCardName = new System.Windows.Forms.ComboBox();
			this.comboBoxGroupName = new System.Windows.Forms.ComboBox();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.butApply = new System.Windows.Forms.Button();
			this.labelCardName = new System.Windows.Forms.Label();
			this.labelGroupName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// comboBoxCardName
			// 
			this.comboBoxCardName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCardName.Location = new System.Drawing.Point(56, 32);
			this.comboBoxCardName.Name = "comboBoxCardName";
			this.comboBoxCardName.Size = new System.Drawing.Size(224, 21);
			this.comboBoxCardName.TabIndex = 0;
			this.comboBoxCardName.SelectedIndexChanged += new System.EventHandler(this.comboBoxCardName_SelectedIndexChanged);
			// 
			// comboBoxGroupName
			// 
			this.comboBoxGroupName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGroupName.Location = new System.Drawing.Point(56, 72);
			this.comboBoxGroupName.Name = "comboBoxGroupName";
			this.comboBoxGroupName.Size = new System.Drawing.Size(224, 21);
			this.comboBoxGroupName.TabIndex = 1;
			this.comboBoxGroupName.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroupName_SelectedIndexChanged);
			// 
			// butOk
			// 
			this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOk.Location = new System.Drawing.Point(32, 144);
			this.butOk.Name = "butOk";
			this.butOk.TabIndex = 2;
			this.butOk.Text = "OK";
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(120, 144);
			this.butCancel.Name = "butCancel";
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Cancel";
			// 
			// butApply
			// 
			this.butApply.Location = new System.Drawing.Point(208, 144);
			this.butApply.Name = "butApply";
			this.butApply.TabIndex = 4;
			this.butApply.Text = "Apply";
			this.butApply.Click += new System.EventHandler(this.butApply_Click);
			// 
			// labelCardName
			// 
			this.labelCardName.Location = new System.Drawing.Point(8, 32);
			this.labelCardName.Name = "labelCardName";
			this.labelCardName.Size = new System.Drawing.Size(32, 23);
			this.labelCardName.TabIndex = 5;
			this.labelCardName.Text = "Card";
			// 
			// labelGroupName
			// 
			this.labelGroupName.Location = new System.Drawing.Point(8, 72);
			this.labelGroupName.Name = "labelGroupName";
			this.labelGroupName.Size = new System.Drawing.Size(40, 23);
			this.labelGroupName.TabIndex = 6;
			this.labelGroupName.Text = "Group";
			// 
			// FormCgrpControlPropPage
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(298, 182);
			this.Controls.Add(this.labelGroupName);
			this.Controls.Add(this.labelCardName);
			this.Controls.Add(this.butApply);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.comboBoxGroupName);
			this.Controls.Add(this.comboBoxCardName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormCgrpControlPropPage";
			this.Text = "Rep++ Card Group Property Page";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
