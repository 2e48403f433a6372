/*
 * Selection page listing the application's cards and groups in two sorted check lists. Checking a
 * card marks every group it uses as indeterminate. A hashtable counts how many checked cards hold
 * each group, so a group is released only when its last card is unchecked. While a group is held,
 * its own ItemCheck handler keeps it indeterminate. Next is enabled only while something is
 * checked, and frmMain reads the names through SelectedCards and SelectedGroups.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.TypedInst
{
	/// <summary>
	/// Summary description for frmStep2.
	/// </summary>
	internal class frmStep2 : frmStepBase
	{
		internal System.Windows.Forms.Button butNoneCards;
		internal System.Windows.Forms.Button butAllCards;
		/// <summary>
		/// Both lists are sorted, so indices do not follow repository order; every lookup here goes
		/// by name.
		/// </summary>
		internal System.Windows.Forms.CheckedListBox chkLstCards;
		internal System.Windows.Forms.Label lblCards;
		internal System.Windows.Forms.Button butNoneGroups;
		internal System.Windows.Forms.Button butAllGroups;
		internal System.Windows.Forms.CheckedListBox chkLstGroups;
		internal System.Windows.Forms.Label lblGroups;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Dictionary used to keep track of automatic selection of group
		private System.Collections.Hashtable m_hashAutocheckGroup;

		/// <summary>
		/// Main constructor
		/// </summary>
		public frmStep2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Main constructor
		/// </summary>
		/// <param name="frmMain">The main form</param>
		public frmStep2(frmMain frmMain) : base((frmMainBase) frmMain)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Maps a group name to the number of checked cards using it. The first count is stored
			// as the string "1" and later counts as int, which is why readers parse ToString().
			// The designer constructor leaves it null.
			m_hashAutocheckGroup = new Hashtable();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(bDisposing);
		}

		/// <summary>
		/// This function returns true if at least one card or one group are selected
		/// </summary>
		/// <returns>boolean</returns>
		public override bool ValidateB()
		{
			// CheckedIndices includes indeterminate items, so a group held only by a checked card
			// also counts.
			return (chkLstCards.CheckedIndices.Count > 0 || 
					chkLstGroups.CheckedIndices.Count > 0);
		}

		/// <summary>
		/// This function initializes the controls in the dialog.
		/// </summary>
		public override void InitV()
		{
			// Refills both lists from the application frmMain connected to. All and None are
			// enabled only when their list has items. The items are names, which later serve as
			// keys into the application's collections.
			IApplication app = m_frmMain.Application;

			// The lists start unchecked, so no group is held by a card
			m_hashAutocheckGroup.Clear();

			// Populate card list box
			chkLstCards.Items.Clear();
			foreach (Card card in app.Cards)
			{
				chkLstCards.Items.Add(card.Name);
			}
			butAllCards.Enabled = (chkLstCards.Items.Count > 0);
			butNoneCards.Enabled = butAllCards.Enabled;

			// Populate group list box
			chkLstGroups.Items.Clear();
			foreach (Group group in app.Groups)
			{
				chkLstGroups.Items.Add(group.Name);
			}
			butAllGroups.Enabled = (chkLstGroups.Items.Count > 0);
			butNoneGroups.Enabled = butAllGroups.Enabled;
		}
        /// <summary>
        /// This parameters returns an ArrayList containing the selected cards
        /// </summary>
        /// <value>ArrayList</value>
        /// <remarks>
        /// Readonly parameter
        /// </remarks>
        public ArrayList SelectedCards
        {
            get
            {
                // Returns a new list copied from the checked items, indeterminate ones included,
                // so later changes to the list box do not alter it.
                return new ArrayList(chkLstCards.CheckedItems);
            }
        }
        /// <summary>
        /// This parameters returns an ArrayList containing the selected group
        /// </summary>
        /// <value>ArrayList</value>
        /// <remarks>
        /// Readonly parameter
        /// </remarks>
        public ArrayList SelectedGroups
        {
            get
            {
                return new ArrayList(chkLstGroups.CheckedItems);
            }
        }
        /// <summary>
        /// This function check/uncheck all items in the list given as a parameter
        /// </summary>
        /// <param name="chkLst">List of items</param>
        /// <param name="bCheck">Check or uncheck</param>
        private void CheckAllListItemsv(CheckedListBox chkLst, bool bCheck)
        {
            // SetItemChecked raises ItemCheck for each item whose state changes. Checking all
            // cards therefore runs OnCardItemCheck and updates the counts, and unchecking all
            // groups leaves card-held groups indeterminate.
            for (int i = 0; i < chkLst.Items.Count; i++)
                chkLst.SetItemChecked(i, bCheck);

            // Set here because SetItemChecked does not change the selection, so
            // OnListSelectedIndexChanged does not run.
            m_frmMain.NextButton.Enabled = ValidateB();
        }
        /// <summary>
        /// This function handles the click event in the card list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void OnButAllCardsClick(object sender, System.EventArgs e)
        {
            CheckAllListItemsv(chkLstCards, true);
        }
        /// <summary>
        /// This function handles the click event in the card list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void OnButNoneCardsClick(object sender, System.EventArgs e)
        {
            CheckAllListItemsv(chkLstCards, false);
        }
        /// <summary>
        /// This function handles the click event in the group list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void OnButAllGroupsClick(object sender, System.EventArgs e)
        {
            CheckAllListItemsv(chkLstGroups, true);
        }
        /// <summary>
        /// This function handles the click event in the group list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void OnButNoneGroupsClick(object sender, System.EventArgs e)
        {
            CheckAllListItemsv(chkLstGroups, false);
        }
        /// <summary>
        /// This function handles the item selection event in the list boxes
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void OnListSelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_frmMain.NextButton.Enabled = ValidateB();
        }
        /// <summary>
        /// This function handles the item check event in card list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void OnCardItemCheck(object sender, ItemCheckEventArgs e)
        {
            //select groups implied by selected card
            string[] groups;
            // ItemCheck fires before the state changes, so the new state comes from e.NewValue.
            bool     bChecked = (e.NewValue == CheckState.Checked);
            int      index;
            int      checkCount;
            string   cardSelected;
                    
            cardSelected = chkLstCards.Items[e.Index].ToString();
            
            // Find the groups of the card
            groups = Utility.GetGroupNameList(m_frmMain.Application.Cards[cardSelected]); 

            // For each group, update the count of cards that selected it
            foreach(string strGroup in groups)
            {
                // Position of the group in the sorted group list, found by name.
                index     = chkLstGroups.Items.IndexOf(strGroup);
                    
                // Example: cards A and B both use group G. Checking A adds G with count 1 and
                // makes it indeterminate, and checking B raises the count to 2. Unchecking A
                // lowers it to 1 and G stays; unchecking B reaches 0, removes G and unchecks it.
                if (bChecked)
                {
                    if (m_hashAutocheckGroup[strGroup]!=null)
                    {
                        checkCount = int.Parse(m_hashAutocheckGroup[strGroup].ToString()) + 1;
                        m_hashAutocheckGroup[strGroup] = checkCount;
                    }
                    else
                    {
                        m_hashAutocheckGroup.Add(strGroup, "1");
                        // Only the first card sets the state; OnGroupItemCheck then keeps it
                        // there.
                        chkLstGroups.SetItemCheckState(index, CheckState.Indeterminate);
                    }
                }
                else
                {
                    // Relies on the entry made when this card was checked.
                    checkCount = int.Parse(m_hashAutocheckGroup[strGroup].ToString()) - 1;
                    if (checkCount == 0)
                    {
                        // The entry is removed before unchecking, otherwise OnGroupItemCheck would
                        // force the group back to Indeterminate.
                        m_hashAutocheckGroup.Remove(strGroup);
                        chkLstGroups.SetItemChecked(index, false);
                    }
                    else
                        m_hashAutocheckGroup[strGroup] = checkCount;
                }
            }
            // The checked state is applied only after this event, so Next is refreshed afterwards.
            chkLstCards.BeginInvoke(new EventHandler(this.OnListSelectedIndexChanged));
        }
        /// <summary>
        /// This function handles the item check event in group list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        /// <remarks>
        /// We always want to auto group when card has item checked, therefore the group item is used 
        /// to mimic the card. The intermediate state displays but all the checks are disabled
        /// </remarks>
        private void OnGroupItemCheck(object sender, ItemCheckEventArgs e)
        {
            string strGroup = chkLstGroups.Items[e.Index].ToString();

            // Any change to a held group, whether a user click or the All and None buttons, is
            // turned back into Indeterminate. Groups without an entry change normally.
            if (m_hashAutocheckGroup[strGroup]!=null)
                e.NewValue = CheckState.Indeterminate;
            chkLstGroups.BeginInvoke(new EventHandler(this.OnListSelectedIndexChanged));
        }
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.butNoneCards = new System.Windows.Forms.Button();
			this.butAllCards = new System.Windows.Forms.Button();
			this.chkLstCards = new System.Windows.Forms.CheckedListBox();
			this.lblCards = new System.Windows.Forms.Label();
			this.butNoneGroups = new System.Windows.Forms.Button();
			this.butAllGroups = new System.Windows.Forms.Button();
			this.chkLstGroups = new System.Windows.Forms.CheckedListBox();
			this.lblGroups = new System.Windows.Forms.Label();
            pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
            this.pnlStep.BackColor = System.Drawing.SystemColors.Control;
            this.pnlStep.Controls.Add(this.butNoneGroups);
            this.pnlStep.Controls.Add(this.butAllGroups);
            this.pnlStep.Controls.Add(this.chkLstGroups);
            this.pnlStep.Controls.Add(this.lblGroups);
            this.pnlStep.Controls.Add(this.butNoneCards);
            this.pnlStep.Controls.Add(this.butAllCards);
            this.pnlStep.Controls.Add(this.chkLstCards);
            this.pnlStep.Controls.Add(this.lblCards);
            this.pnlStep.Location = new System.Drawing.Point(16, 8);
            this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// butNoneCards
			// 
			this.butNoneCards.Location = new System.Drawing.Point(152, 16);
			this.butNoneCards.Name = "butNoneCards";
			this.butNoneCards.Size = new System.Drawing.Size(48, 24);
			this.butNoneCards.TabIndex = 29;
			this.butNoneCards.Text = "None";
			this.butNoneCards.Click += new System.EventHandler(this.OnButNoneCardsClick);
			// 
			// butAllCards
			// 
			this.butAllCards.Location = new System.Drawing.Point(96, 16);
			this.butAllCards.Name = "butAllCards";
			this.butAllCards.Size = new System.Drawing.Size(48, 24);
			this.butAllCards.TabIndex = 28;
			this.butAllCards.Text = "All";
			this.butAllCards.Click += new System.EventHandler(this.OnButAllCardsClick);
			// 
			// chkLstCards
			// 
			this.chkLstCards.CheckOnClick = true;
			this.chkLstCards.Location = new System.Drawing.Point(16, 48);
			this.chkLstCards.Name = "chkLstCards";
			this.chkLstCards.Size = new System.Drawing.Size(182, 214);
			this.chkLstCards.Sorted = true;
			this.chkLstCards.TabIndex = 27;
			this.chkLstCards.SelectedIndexChanged += new System.EventHandler(this.OnListSelectedIndexChanged);
			this.chkLstCards.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(OnCardItemCheck);
			// 
			// lblCards
			// 
			this.lblCards.Location = new System.Drawing.Point(16, 24);
			this.lblCards.Name = "lblCards";
			this.lblCards.Size = new System.Drawing.Size(40, 16);
			this.lblCards.TabIndex = 26;
			this.lblCards.Text = "Cards:";
			// 
			// butNoneGroups
			// 
			this.butNoneGroups.Location = new System.Drawing.Point(352, 16);
			this.butNoneGroups.Name = "butNoneGroups";
			this.butNoneGroups.Size = new System.Drawing.Size(48, 24);
			this.butNoneGroups.TabIndex = 33;
			this.butNoneGroups.Text = "None";
			this.butNoneGroups.Click += new System.EventHandler(this.OnButNoneGroupsClick);
			// 
			// butAllGroups
			// 
			this.butAllGroups.Location = new System.Drawing.Point(296, 16);
			this.butAllGroups.Name = "butAllGroups";
			this.butAllGroups.Size = new System.Drawing.Size(48, 24);
			this.butAllGroups.TabIndex = 32;
			this.butAllGroups.Text = "All";
			this.butAllGroups.Click += new System.EventHandler(this.OnButAllGroupsClick);
			// 
			// chkLstGroups
			// 
			this.chkLstGroups.CheckOnClick = true;
			this.chkLstGroups.Location = new System.Drawing.Point(214, 48);
			this.chkLstGroups.Name = "chkLstGroups";
			this.chkLstGroups.Size = new System.Drawing.Size(182, 214);
			this.chkLstGroups.Sorted = true;
			this.chkLstGroups.TabIndex = 31;
			this.chkLstGroups.SelectedIndexChanged += new System.EventHandler(this.OnListSelectedIndexChanged);
			this.chkLstGroups.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(OnGroupItemCheck);
			// 
			// lblGroups
			// 
			this.lblGroups.Location = new System.Drawing.Point(214, 24);
			this.lblGroups.Name = "lblGroups";
			this.lblGroups.Size = new System.Drawing.Size(48, 16);
			this.lblGroups.TabIndex = 30;
			this.lblGroups.Text = "Groups:";
			// 
			// frmStep2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 318);
			this.Name = "frmStep2";
			this.Text = "frmStep2";
            pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);
		
		}
		#endregion
	}
}
