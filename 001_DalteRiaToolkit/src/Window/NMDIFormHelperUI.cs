using System;
using DalteRia.Toolkit;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window {
	
	/// <summary> Helper class for user interface operation relative to NMDI. </summary>
	public class NMDIFormHelperUI : NMDIFormHelperBase {
		
		/// <summary> Index of third seperator. </summary>
		private const int	m_iSep3IDX =	9;
		
		//## Public entry points.
		
		public NMDIFormHelperUI() {
		}
		
		//## Text overriding.

		/// <summary> Set menu text using overriden language text. </summary>
		/// <param name="trans">Message translator.</param>
		/// <param name="mi">Menu item.</param>
		/// <param name="strName">Name of text.</param>
		private void SetMenuText(ControlTextTranslator trans, ToolStripMenuItem mi, string strName) {
			string		str;
			
			str =		trans.GetItemText(strName, "Text");
			if ((str != null) && (str != String.Empty)) {
				mi.Text =	str;
			}
		}

		/// <summary> Set menu text using overriden language text. </summary>
		/// <param name="trans">Message translator.</param>
		/// <param name="mi">Menu item.</param>
		/// <param name="strName">Name of text.</param>
		private void SetMenuText(ControlTextTranslator trans, MenuItem mi, string strName) {
			string		str;
			
			str =		trans.GetItemText(strName, "Text");
			if ((str != null) && (str != String.Empty)) {
				mi.Text =	str;
			}
		}

		//## Windows menu.

		/// <summary> Fills window menu. </summary>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		/// <param name="miWindows">Menu item root to fill. </param>
		/// <param name="trans">ControlTextTranslator. </param>
		protected virtual void FillWindowsMenu(CmdHolder cmdHolder, MenuItem miWindows, ControlTextTranslator trans) {
		

			//## Create menu item.
			
			MenuItem	miWindowsMinimizeAll =	new MenuItem();
			miWindowsMinimizeAll.Index =	0;
			miWindowsMinimizeAll.Text =		"&Minimize All";
			MenuItem	miWindowsRestoreAll =	new MenuItem();
			miWindowsRestoreAll.Index =		1;
			miWindowsRestoreAll.Text =		"&Restore All";
			MenuItem	miWindowsMaximizeAll =	new MenuItem();
			miWindowsMaximizeAll.Index =	2;
			miWindowsMaximizeAll.Text =		"Ma&ximize All";
			MenuItem	miWindowsSeperator1 =	new MenuItem();
			miWindowsSeperator1.Index =		3;
			miWindowsSeperator1.Text =		"-";
			MenuItem	miWindowsArrangeVertically =	new MenuItem();
			miWindowsArrangeVertically.Index =	4;
			miWindowsArrangeVertically.Text =		"Arrange &Vertically";
			MenuItem	miWindowsArrangeHorizontally =	new MenuItem();
			miWindowsArrangeHorizontally.Index =	5;
			miWindowsArrangeHorizontally.Text =		"Arrange &Horizontally";
			MenuItem	miWindowsArrangeCascade =	new MenuItem();
			miWindowsArrangeCascade.Index =	6;
			miWindowsArrangeCascade.Text =		"&Cascade";
			MenuItem	miWindowsSeperator2 =	new MenuItem();
			miWindowsSeperator2.Index =		7;
			miWindowsSeperator2.Text =		"-";
			MenuItem	miWindowsCloseAll =	new MenuItem();
			miWindowsCloseAll.Index =	8;
			miWindowsCloseAll.Text =	"Close &All";
			MenuItem	miWindowsSeperator3 =	new MenuItem();
			miWindowsSeperator3.Index =		9;
			miWindowsSeperator3.Text =		"-";
						
			//## Set language.
			
			if (trans != null) {
				SetMenuText(trans, miWindowsMinimizeAll, "miWindowsMinimizeAll");
				SetMenuText(trans, miWindowsRestoreAll, "miWindowsRestoreAll");
				SetMenuText(trans, miWindowsMaximizeAll, "miWindowsMaximizeAll");
				SetMenuText(trans, miWindowsArrangeVertically, "miWindowsArrangeVertically");
				SetMenuText(trans, miWindowsArrangeHorizontally, "miWindowsArrangeHorizontally");
				SetMenuText(trans, miWindowsArrangeCascade, "miWindowsArrangeCascade");
				SetMenuText(trans, miWindowsCloseAll, "miWindowsCloseAll");
			}
		
			//## Create root item menu and add sub item menu.
			
			miWindows.MenuItems.AddRange(new MenuItem[] {
															miWindowsMinimizeAll,
															miWindowsRestoreAll,
															miWindowsMaximizeAll,
															miWindowsSeperator1,
															miWindowsArrangeVertically,
															miWindowsArrangeHorizontally,
															miWindowsArrangeCascade,
															miWindowsSeperator2,
															miWindowsCloseAll,
															miWindowsSeperator3
														});

			//## Call the command.
			
			cmdHolder.AddTrigger(null, "WindowsMinimizeAll",			 miWindowsMinimizeAll);
			cmdHolder.AddTrigger(null, "WindowsMaximizeAll",			 miWindowsMaximizeAll);
			cmdHolder.AddTrigger(null, "WindowsRestoreAll",				 miWindowsRestoreAll);
			cmdHolder.AddTrigger(null, "WindowsArrangeVertically",		 miWindowsArrangeVertically);
			cmdHolder.AddTrigger(null, "WindowsArrangeHorizontally",	 miWindowsArrangeHorizontally);
			cmdHolder.AddTrigger(null, "WindowsArrangeInCascade",		 miWindowsArrangeCascade);
			cmdHolder.AddTrigger(null, "WindowsCloseAll",				 miWindowsCloseAll);
			
			//## Catch popup.

			miWindows.Popup += new EventHandler(this.OnWindowsMenuPopup);
			
		}

		/// <summary> Fills window menu. </summary>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		/// <param name="miWindows">Menu item root to fill. </param>
		/// <param name="trans">ControlTextTranslator. </param>
		protected virtual void FillWindowsMenu(CmdHolder cmdHolder, ToolStripMenuItem miWindows, ControlTextTranslator trans) {
		

			//## Create menu item.
			
			ToolStripMenuItem	miWindowsMinimizeAll =	new ToolStripMenuItem();
			miWindowsMinimizeAll.Text =		"&Minimize All";
			ToolStripMenuItem	miWindowsRestoreAll =	new ToolStripMenuItem();
			miWindowsRestoreAll.Text =		"&Restore All";
			ToolStripMenuItem	miWindowsMaximizeAll =	new ToolStripMenuItem();
			miWindowsMaximizeAll.Text =		"Ma&ximize All";
			ToolStripSeparator	miWindowsSeperator1 =	new ToolStripSeparator();
			miWindowsSeperator1.Text =		"-";
			ToolStripMenuItem	miWindowsArrangeVertically =	new ToolStripMenuItem();
			miWindowsArrangeVertically.Text =		"Arrange &Vertically";
			ToolStripMenuItem	miWindowsArrangeHorizontally =	new ToolStripMenuItem();
			miWindowsArrangeHorizontally.Text =		"Arrange &Horizontally";
			ToolStripMenuItem	miWindowsArrangeCascade =	new ToolStripMenuItem();
			miWindowsArrangeCascade.Text =		"&Cascade";
			ToolStripSeparator				miWindowsSeperator2 =	new ToolStripSeparator();
			miWindowsSeperator2.Text =	"-";
			ToolStripMenuItem	miWindowsCloseAll =	new ToolStripMenuItem();
			miWindowsCloseAll.Text =	"Close &All";
			ToolStripSeparator	miWindowsSeperator3 =	new ToolStripSeparator();
			miWindowsSeperator3.Text =		"-";
						
			//## Set language.
			
			if (trans != null) {
				SetMenuText(trans, miWindowsMinimizeAll, "miWindowsMinimizeAll");
				SetMenuText(trans, miWindowsRestoreAll, "miWindowsRestoreAll");
				SetMenuText(trans, miWindowsMaximizeAll, "miWindowsMaximizeAll");
				SetMenuText(trans, miWindowsArrangeVertically, "miWindowsArrangeVertically");
				SetMenuText(trans, miWindowsArrangeHorizontally, "miWindowsArrangeHorizontally");
				SetMenuText(trans, miWindowsArrangeCascade, "miWindowsArrangeCascade");
				SetMenuText(trans, miWindowsCloseAll, "miWindowsCloseAll");
			}
		
			//## Create root item menu and add sub item menu.
			
			miWindows.DropDownItems.AddRange(new ToolStripItem[] {
															miWindowsMinimizeAll,
															miWindowsRestoreAll,
															miWindowsMaximizeAll,
															miWindowsSeperator1,
															miWindowsArrangeVertically,
															miWindowsArrangeHorizontally,
															miWindowsArrangeCascade,
															miWindowsSeperator2,
															miWindowsCloseAll,
															miWindowsSeperator3
														});

			//## Call the command.
			
			cmdHolder.AddTrigger(null, "WindowsMinimizeAll",			 miWindowsMinimizeAll);
			cmdHolder.AddTrigger(null, "WindowsMaximizeAll",			 miWindowsMaximizeAll);
			cmdHolder.AddTrigger(null, "WindowsRestoreAll",				 miWindowsRestoreAll);
			cmdHolder.AddTrigger(null, "WindowsArrangeVertically",		 miWindowsArrangeVertically);
			cmdHolder.AddTrigger(null, "WindowsArrangeHorizontally",	 miWindowsArrangeHorizontally);
			cmdHolder.AddTrigger(null, "WindowsArrangeInCascade",		 miWindowsArrangeCascade);
			cmdHolder.AddTrigger(null, "WindowsCloseAll",				 miWindowsCloseAll);
			
			//## Catch popup.

			miWindows.DropDownOpening += new EventHandler(this.OnDropDownOpening);			
		}
		
		/// <summary> Registers the specified form. </summary>
		/// <param name="frm">Form to register. </param>
		/// <param name="bVisible">Is the form visible ? </param>
		/// <param name="miWindow">Window menu items. </param>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		/// <param name="trans">ControlTextTranslator. </param>
		public virtual void RegisterForm(Form frm, bool bVisible, System.Windows.Forms.MenuItem miWindow, CmdHolder cmdHolder, ControlTextTranslator trans) {
			RegisterForm(frm, bVisible, cmdHolder);
			FillWindowsMenu(cmdHolder, miWindow, trans);
			
		}

		/// <summary> Registers the specified form. </summary>
		/// <param name="frm">Form to register. </param>
		/// <param name="bVisible">Is the form visible ? </param>
		/// <param name="miWindow">Window menu items. </param>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		/// <param name="trans">ControlTextTranslator. </param>
		public virtual void RegisterForm(Form frm, bool bVisible, ToolStripMenuItem miWindow, CmdHolder cmdHolder, ControlTextTranslator trans) {
			RegisterForm(frm, bVisible, cmdHolder);
			FillWindowsMenu(cmdHolder, miWindow, trans);
			
		}

		/// <summary> Fills window menu. </summary>
		/// <param name="mi">Menu item root to fill. </param>
		/// <param name="frmActive">Active Form. </param>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		protected virtual void RefreshWindowsMenu(MenuItem mi, Form frmActive, CmdHolder cmdHolder) {
			
			int	iPos;
			
	
			iPos =			1;
		
			//## Set cmd holder state.
			
			RefreshWindowsCmd(frmActive, cmdHolder);
 	
			//## Remove and create the items.
			
			while (mi.MenuItems.Count > (m_iSep3IDX + 1)) {
				mi.MenuItems.RemoveAt(m_iSep3IDX + 1);
			}

			MenuItem	miWindowsSeperator3, miNewWindow;
			string		str;
			
			miWindowsSeperator3 =	mi.MenuItems[m_iSep3IDX];
			if (m_iVisibleCount != 0) {
				miWindowsSeperator3.Visible =	true; 
	
				//## Get form menu registered.
				
				foreach (TopForm th in m_arrTopForm) {
					if (th.bVisible) {
						str =	iPos.ToString() + " " + th.frmTop.Text;
						miNewWindow =	new MenuItem("&" + str);
						miNewWindow.Click += new EventHandler(this.OnNMDIFormSelect);
						if (th.frmTop == frmActive) {
							miNewWindow.Checked =	true;
						}
						mi.MenuItems.Add(miNewWindow);
						iPos ++;
					}
				}  
			} else {
				miWindowsSeperator3.Visible =	false; 
			} 
 
		}
		
		/// <summary> Fills window menu. </summary>
		/// <param name="mi">Menu item root to fill. </param>
		/// <param name="frmActive">Active Form. </param>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		protected virtual void RefreshWindowsMenu(ToolStripMenuItem mi, Form frmActive, CmdHolder cmdHolder) {
			
			int	iPos;
			
	
			iPos =			1;
		
			//## Set cmd holder state.
			
			RefreshWindowsCmd(frmActive, cmdHolder);
 	
			//## Remove and create the items.
			
			while (mi.DropDownItems.Count > (m_iSep3IDX + 1)) {
				mi.DropDownItems.RemoveAt(m_iSep3IDX + 1);
			}

			ToolStripMenuItem			miNewWindow;
			ToolStripSeparator		miWindowsSeperator3;
			string					str;
			
			miWindowsSeperator3 =	mi.DropDownItems[m_iSep3IDX] as ToolStripSeparator;
			if (m_iVisibleCount != 0) {
				miWindowsSeperator3.Visible =	true; 
	
				//## Get form menu registered.
				
				foreach (TopForm th in m_arrTopForm) {
					if (th.bVisible) {
						str =	iPos.ToString() + " " + th.frmTop.Text;
						miNewWindow =	new ToolStripMenuItem("&" + str);
						miNewWindow.Click += new EventHandler(this.OnNMDIFormSelect);
						if (th.frmTop == frmActive) {
							miNewWindow.Checked =	true;
						}
						mi.DropDownItems.Add(miNewWindow);
						iPos ++;
					}
				}  
			} else {
				miWindowsSeperator3.Visible =	false; 
			} 
		}

		/// <summary> Called when window menu popup. </summary>
		/// <param name="sender">Sender object. </param>
		/// <param name="e">Remaining arguments.</param>
		private void OnWindowsMenuPopup(object sender, EventArgs e) {

			//## Check.
			
			if (m_topFormActive != null) {
				MenuItem	mi;
			
				mi =	(MenuItem)sender;
				RefreshWindowsMenu(mi, m_topFormActive.frmTop, m_topFormActive.cmdHolder);
			}
		}

		/// <summary> Called when window menu popup. </summary>
		/// <param name="sender">Sender object. </param>
		/// <param name="e">Remaining arguments.</param>
		private void OnDropDownOpening(object sender, EventArgs e) {
			//## Check.
			
			if (m_topFormActive != null) {
				ToolStripMenuItem	mi;
			
				mi =	(ToolStripMenuItem)sender;
				RefreshWindowsMenu(mi, m_topFormActive.frmTop, m_topFormActive.cmdHolder);
			}
		}
		
		/// <summary> Called when a NMDI form is selected from window menu. </summary>
		/// <param name="sender">Sender object. </param>
		/// <param name="e">Remaining arguments.</param>
		protected virtual void OnNMDIFormSelect(object sender, EventArgs e) {

			//## Check.
			
			if (m_arrTopForm != null){
				int			iPos;
			
				//## Get item position.
				if (sender is System.Windows.Forms.MenuItem) {
					iPos =	((System.Windows.Forms.MenuItem)sender).Index - m_iSep3IDX - 1;
				}
				else if (sender is System.Windows.Forms.ToolStripMenuItem) {
					ToolStripMenuItem tsMI = (System.Windows.Forms.ToolStripMenuItem)sender;
					iPos = (tsMI.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(tsMI) - m_iSep3IDX - 1;
				}
				else {
					iPos = -1;
				}
			
				//## Activate.
				
				foreach (TopForm th in m_arrTopForm) {
					if (th.bVisible) {
						if (iPos == 0) {
							th.frmTop.Activate();
							break;
						}
						iPos --;
					}
				}
			}
		}
	}
}
