using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace DalteRia.Toolkit.Window {

	public abstract class NMDIFormHelperBase : IDisposable {
		//## Data.

		/// <summary> Top forms array. </summary>
		protected ArrayList	m_arrTopForm;

		/// <summary> Active top form handle. </summary>
		protected TopForm m_topFormActive = null;
		
		/// <summary> Visible top form count. </summary>
		protected int m_iVisibleCount = 0;

		//## Public entry points.

		public NMDIFormHelperBase() {
			m_arrTopForm = new ArrayList();
		}
		
		/// <summary> Disposes of the resources (other than memory) used by the <see cref="NMDIFormHelperBase"/>. </summary>
		public virtual void Dispose() {
		}
		
		//## Windows menu.

		/// <summary> Finds the top form handle for the specified form. </summary>
		/// <param name="frm">Form to find top form handle. </param>
		/// <param name="iIndex">Index of found top form. </param>
		/// <returns> Top form handle. </returns>
		private TopForm FindTopForm(Form frm, out int iIndex) {
			TopForm th;
					
			th =	null;
			iIndex =	0;
			foreach (TopForm thCur in m_arrTopForm) {	
				if (thCur.frmTop == frm) {
					th = thCur;
					break;
				}
			}
			if (th == null) {
				iIndex = -1;
			}
			return	th;
		}
		
		/// <summary> Finds the top form handle for the specified form. </summary>
		/// <param name="frm">Form to find top form handle. </param>
		/// <returns> Top form handle. </returns>
		private TopForm FindTopForm(Form frm) {
			int iIndex;
					
			return	FindTopForm(frm, out iIndex);
		}
		
		/// <summary> Fills window cmd to the window menu. </summary>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		private void FillWindowsCmd(CmdHolder cmdHolder) {
			cmdHolder.AddCmd("WindowsMinimizeAll", new CmdHolder.OnCommand(OnWindowsMinimizeAllClick),     CmdHolder.CmdStateE.Disabled);
			cmdHolder.AddCmd("WindowsMaximizeAll", new CmdHolder.OnCommand(OnWindowsMaximizeAllClick),     CmdHolder.CmdStateE.Disabled);
			cmdHolder.AddCmd("WindowsRestoreAll", new CmdHolder.OnCommand(OnWindowsRestoreAllClick),       CmdHolder.CmdStateE.Disabled);
			cmdHolder.AddCmd("WindowsArrangeVertically", new CmdHolder.OnCommand(OnWindowsArrangeVerticallyClick), CmdHolder.CmdStateE.Disabled);
			cmdHolder.AddCmd("WindowsArrangeHorizontally", new CmdHolder.OnCommand(OnWindowsArrangeHorizontallyClick), CmdHolder.CmdStateE.Disabled);
			cmdHolder.AddCmd("WindowsArrangeInCascade", new CmdHolder.OnCommand(OnWindowsArrangeInCascadeClick), CmdHolder.CmdStateE.Disabled);
			cmdHolder.AddCmd("WindowsCloseAll", new CmdHolder.OnCommand(OnWindowsCloseAllClick),                     CmdHolder.CmdStateE.Disabled);
		}
		
		/// <summary> Registers the specified form. </summary>
		/// <param name="frm">Form to register. </param>
		/// <param name="bVisible">Is the form visible ? </param>
		/// <param name="cmdHolder">Command holder containing commands. </param>
		protected virtual void RegisterForm(Form frm, bool bVisible, CmdHolder cmdHolder) {

			//## Check.
			
			if (frm is INMDIForm) {
			
				//## Create top form handle.
				
				TopForm th;
				
				th =	new TopForm();
				th.cmdHolder =		cmdHolder;
				th.frmTop =			frm;
				th.bVisible =		bVisible;
							
				//## Register form.
				
				m_arrTopForm.Add(th);

				//## Catch close event.
				
				frm.Closed += new EventHandler(this.OnNMDIFormClosed);

				//## Catch activated event.
				
				frm.Activated += new EventHandler(this.OnNMDIFormActivated);
			
				//## Set active top form handle.
				
				m_topFormActive = th;
				
				//## Add Visible Child Count.
				if (bVisible) {
					m_iVisibleCount ++;
				}
			} else {
				throw new ApplicationException("The form must supports the INMDIForm interface");
			}
			
			//## Fill form.

			FillWindowsCmd(cmdHolder);
		}
		
		/// <summary> Called when a form is closed. </summary>
		/// <param name="sender">Sender object. </param>
		/// <param name="e">Remaining arguments.</param>
		protected virtual void OnNMDIFormClosed(object sender, EventArgs e) {
	
			//## Check.
			
			if (m_arrTopForm != null){
			
				//## Unregister form.
				
				TopForm th;
			
				th =	FindTopForm((Form)sender);
				if (th != null) {
					
					//## Decrease Visible Child Count..
					
					if (th.bVisible) {
						m_iVisibleCount --;
					}
					
					//## Unregister event.
					
					th.frmTop.Closed -= new EventHandler(this.OnNMDIFormClosed);
					th.frmTop.Activated -= new EventHandler(this.OnNMDIFormActivated);
			
					//## Remove form.			
					m_arrTopForm.Remove(th);
				}
			}
		}
		
		/// <summary> Called when a form is activated. </summary>
		/// <param name="sender">Sender object. </param>
		/// <param name="e">Remaining arguments.</param>
		protected virtual void OnNMDIFormActivated(object sender, EventArgs e) {
		
			//## Find top form handle.
			
			TopForm th;
			
			th =	FindTopForm((Form)sender);
			if (th != null) {
			
				//## Set active top form handle.
				
				m_topFormActive = th;
			}
		}
		
		/// <summary> Fill window cmd to the window menu. </summary>
		/// <param name="frmActive">Active Form. </param>
		/// <param name="cmdHolder">New command holder containing commands.</param>
		protected virtual void RefreshWindowsCmd(Form frmActive, CmdHolder cmdHolder) {
			cmdHolder.SetCmdState("WindowsMinimizeAll", m_iVisibleCount != 0 ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
			cmdHolder.SetCmdState("WindowsMaximizeAll", m_iVisibleCount != 0 ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
			cmdHolder.SetCmdState("WindowsRestoreAll", m_iVisibleCount != 0 ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
			
			cmdHolder.SetCmdState("WindowsArrangeVertically", IsArrangeAvailable(ArrangeStyleE.Vertical) ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
			cmdHolder.SetCmdState("WindowsArrangeHorizontally", IsArrangeAvailable(ArrangeStyleE.Horizontal) ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
			cmdHolder.SetCmdState("WindowsArrangeInCascade", IsArrangeAvailable(ArrangeStyleE.Cascade) ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
			
			cmdHolder.SetCmdState("WindowsCloseAll", m_iVisibleCount != 0 ? CmdHolder.CmdStateE.Enabled : CmdHolder.CmdStateE.Disabled);
		}
		
		/// <summary> Find NMDI form of specified type. </summary>
		/// <param name="type">Type of form.</param>
		/// <returns> Form. </returns>
		public Form FindNMDIForm(Type type) {
			Form frm;

			frm =	null;
			if (m_arrTopForm != null) {
				foreach (TopForm th in m_arrTopForm) {
					if (th.frmTop.GetType() == type) {
						frm =	th.frmTop;
						break;
					}
				}
			}
			return	frm;
		}
		
		/// <summary> Get NMDI forms. </summary>
		public Form[] NMDIFormListArray {
			get {
				Form[]		arrForm;		
				int			iCount =	0;
				
				arrForm =	new Form[m_arrTopForm.Count];
				foreach (TopForm th in m_arrTopForm) {
					arrForm[iCount ++] =	th.frmTop;
				}
				return	arrForm;
			}
		}
		
		/// <summary> Close all NMDI form. </summary>
		/// <returns> True if all forms are closed. </returns>
		public virtual bool CloseAllNMDIForm() {
			bool	bClose;
			
			bClose =	true;
			if (m_arrTopForm != null) {
			
				//## Ask if form can be closed.
				
				foreach (TopForm th in m_arrTopForm) {
					if (!((INMDIForm)th.frmTop).AskBeforeClosing()) {
						bClose =	false;
						break;
					}
				}
			
				//## Close all forms.
				
				if (bClose) {
					foreach (TopForm th in m_arrTopForm.ToArray()) {
						th.frmTop.Close();
					}
					bClose =	m_arrTopForm.Count == 0;
				}
			}
			return	bClose;
		}
		
		/// <summary> Is arrange all NMDI form available ? </summary>
		/// <param name="eArrangeStyle">Arrange style.</param>
		public virtual bool IsArrangeAvailable(ArrangeStyleE eArrangeStyle) {
			bool	bVal;
			
			if (m_arrTopForm != null){
				if (m_iVisibleCount < 2) {
					bVal =	false;
				} else {
					switch (eArrangeStyle)
					{
						case ArrangeStyleE.Cascade:
							bVal =	true;
							break;
					
						case ArrangeStyleE.Horizontal:
							bVal =	m_iVisibleCount == 2;
							break;
						
						default:
							bVal =	m_iVisibleCount <= 8;
							break;
					}
				}
			} else {
				bVal =	false;
			}
			return	bVal;
		}
		
		/// <summary> Arrange all NMDI form on the screen. </summary>
		/// <param name="eArrangeStyle">Arrange style.</param>
		public virtual void ArrangeAllNMDIForm(ArrangeStyleE eArrangeStyle) {

			//## Check.
		
			if (IsArrangeAvailable(eArrangeStyle)) {
				int			iChildCount, iVertDisp, iHorzDisp;
				Rectangle	rcWork;
				int			iTop, iLeft, iWidth, iHeight;
				
				rcWork =	SystemInformation.WorkingArea;
				iTop =		rcWork.Top;
				iLeft =		rcWork.Left;
				iWidth =	rcWork.Width;
				iHeight =	rcWork.Height;
				iChildCount =		m_iVisibleCount;
				switch (eArrangeStyle)
				{
					case ArrangeStyleE.Horizontal:
						iWidth /=	iChildCount;
						iHorzDisp =	iWidth;
						iVertDisp =	0;
						break;
				
					case ArrangeStyleE.Vertical:
						iHeight /=	iChildCount;
						iHorzDisp =	0;
						iVertDisp =	iHeight;
						break;
					
					default:
						iHorzDisp =	SystemInformation.HorizontalScrollBarThumbWidth;
						iVertDisp =	SystemInformation.CaptionHeight;
						iWidth -=	(iChildCount - 1) * iHorzDisp;
						iHeight -=	(iChildCount - 1) * iVertDisp;
						break;
				}
				foreach (TopForm th2 in m_arrTopForm) {
					Form	frm;
					
					if (th2.bVisible) {
						frm =	th2.frmTop;
						if (frm.WindowState != FormWindowState.Normal) {
							frm.WindowState =	FormWindowState.Normal;
						}
						frm.SetDesktopBounds(iLeft, iTop, iWidth, iHeight);
						frm.BringToFront();
						iLeft +=	iHorzDisp;
						iTop +=	iVertDisp;
					}
				}
			}
		}
		
		/// <summary> Minimize all NMDI form on the screen. </summary>
		public virtual void MinimizeAllNMDIForm() {
			foreach (TopForm th in m_arrTopForm) {
				if (th.bVisible) {
					Form	frm;
					frm =	th.frmTop;
					if (frm.WindowState != FormWindowState.Minimized) {
						frm.WindowState =	FormWindowState.Minimized;
					}
				}
			}
		}
		
		/// <summary> Restore all NMDI form on the screen. </summary>
		public virtual void RestoreAllNMDIForm() {
			foreach (TopForm th in m_arrTopForm) {
				if (th.bVisible) {
					Form	frm;
					
					frm =	th.frmTop;
					if (frm.WindowState != FormWindowState.Normal) {
						frm.WindowState =	FormWindowState.Normal;
					}
				}
			}
		}
		
		/// <summary> Maximize all NMDI form on the screen. </summary>
		public virtual void MaximizeAllNMDIForm() {
			foreach (TopForm th in m_arrTopForm) {
				if (th.bVisible) {
					Form	frm;
					
					frm =	th.frmTop;
					if (frm.WindowState != FormWindowState.Maximized) {
						frm.WindowState =	FormWindowState.Maximized;
					}
				}
			}
		}

		/// <summary> Called when the WindowsMinimizeAll menu item is clicked. </summary>
		private void OnWindowsMinimizeAllClick() {
			MinimizeAllNMDIForm();
		}
		
		/// <summary> Called when the WindowsRestoreAll menu item is clicked. </summary>
		private void OnWindowsRestoreAllClick() {
			RestoreAllNMDIForm();
		}

		/// <summary> Called when the WindowsMaximizeAll menu item is clicked. </summary>
		private void OnWindowsMaximizeAllClick() {
			MaximizeAllNMDIForm();
		}
		
		/// <summary> Called when the WindowsArrangeVertically menu item is clicked. </summary>
		private void OnWindowsArrangeVerticallyClick() {
			ArrangeAllNMDIForm(ArrangeStyleE.Vertical);
		}
		
		/// <summary> Called when the WindowsArrangeHorizontally menu item is clicked. </summary>
		private void OnWindowsArrangeHorizontallyClick() {
			ArrangeAllNMDIForm(ArrangeStyleE.Horizontal);
		}
		
		/// <summary> Called when the WindowsArrangeInCascad menu item is clicked. </summary>
		private void OnWindowsArrangeInCascadeClick() {
			ArrangeAllNMDIForm(ArrangeStyleE.Cascade);
		}
		
		/// <summary> Called when the WindowsCloseAll menu item is clicked. </summary>
		private void OnWindowsCloseAllClick() {
			CloseAllNMDIForm();
		}

		//## Helper class.

		/// <summary> Class containing a top form and commands. </summary>
		protected class TopForm {
			public Form			frmTop;
			public CmdHolder		cmdHolder;
			public bool				bVisible;
		}
		//## Helper enumeration.

		/// <summary> Arrange style of window. </summary>
		public enum ArrangeStyleE {
			Vertical=	1,
			Horizontal,
			Cascade
		}

		/// <summary> Should be implemented by child forms which can be NMDI forms. </summary>
		public interface INMDIForm {
			/// <summary> Ask <see cref="Form" /> if it can be closed. </summary>
			/// <remarks> Enables an <see cref="Form" /> to close unsaved forms. </remarks>
			/// <returns> Whether the form can be closed </returns>
			bool AskBeforeClosing();
		}
	}
}
