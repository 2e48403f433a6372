using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace DalteRia.Toolkit.Window
{
	[DefaultEvent("SelectedIndexChanged"), ToolboxBitmap(typeof(VComboBox), "FldComboBox.bmp")]
	public class VComboBox : Control
	{
		public class ItemTextArg : EventArgs 
		{
			public int			Index;		//if -1 then FindItemIndex needs to be performed
			public string		Text;
			public ItemTextArg(int iIndex) 
			{ 
				Index = iIndex;
				Text = iIndex.ToString(); 
			}
			public ItemTextArg(string strText) 
			{ 
				Text = strText;
				Index = -1; 
			}
		}

		public delegate void ItemTextEventHandler( Object sender, ItemTextArg e );

		#region events
		public event ItemTextEventHandler	GetItemText;
		public event ItemTextEventHandler	FindItemIndex;
		public event EventHandler			DropDown;
		public event EventHandler			DropDownStyleChanged;
		public event EventHandler 			SelectedIndexChanged;
		public event EventHandler			SelectedItemChanged;
		public event EventHandler			SelectedValueChanged;
		public event EventHandler			SelectionChangeCommitted;
		#endregion

		#region internal variables
		private GCHandle m_childWindowRoot;						//root delegate used to intercept messages from the embedded edit box
		private int		m_iSelectedIndex;						//used until there is a handle
		private bool	m_bMousePressed = false;				//keep track of left or right mouse click pressed
		private bool	m_bMouseEvents = false;					
		private bool	m_bMouseInEdit = false;					//true if the cursor is over the edit box

		private ComboBoxStyle	m_eComboStyle;					//style set by the user
		private int			m_iDropDownWidth;					//drop down width
		private int			m_iMaxDropDownItems;				//caps the size of the drop down list
		private int			m_iMaxLength;						//capss the amount of text in the text box

		private int			m_iPreferredHeight;					//height of the control

		// Needed for native subclassing of embedded text box
		private IntPtr		m_wndListBox;						//handle to the embedded list box
		private IntPtr		m_wndEdit;							//handle to the embedded edit box
		private IntPtr		m_wndDropDown;						//handle to the dropdown box
		private IntPtr		m_procListBox;						//original wnd proc for the list box
		private IntPtr		m_procEdit;							//original wnd proc for the edit box

		private	bool		m_bCanFireLostFocus;				//keep track of state for lost focus and set focus events
		private	bool		m_bFireLostFocus;					
		private	bool		m_bFireSetFocus;
		private	bool		m_bIntegralHeight;					//resize the contro to show full rows

		private	int			m_iRequestedHeight;					//store the height as given by the user

		private	int			m_iItemCount;						//number of items
		private	IntPtr		m_brushBack;						//background brush

		private bool		m_bAutoComplete;					//autocomplete features
		private bool		m_bAutoDropDown;
		private bool		m_bProcessAutoComplete;
		#endregion

		#region Win32 Constants
		private enum VCBM: uint
		{
			FIRST			= 0x400 + 1,
			GETCOUNT		= 0x400 + 1,
			GETCURSEL		= 0x400 + 2,
			GETDROPPEDCONTROLRECT = 0x400 + 3,
			GETDROPPEDSTATE	= 0x400 + 4,
			GETEDITSEL		= 0x400 + 5,
			GETTOPINDEX		= 0x400 + 6,
			LIMITTEXT		= 0x400 + 7,
			SETCOUNT		= 0x400 + 8,
			SETCURSEL		= 0x400 + 9,
			SETEDITSEL		= 0x400 + 10,
			SETTOPINDEX		= 0x400 + 11,
			SHOWDROPDOWN	= 0x400 + 12,
			SETDROPPEDWIDTH	= 0x400 + 13,
			SETEDITSELTEXT	= 0x400 + 14 
		}

		private enum VCBN: int
		{
			GETDISPINFO		= 2,
			DISPCHANGE		= 3
		}
		
		private enum VCBCMDN: int
		{
			CLOSEUP			= 1,
			DBLCLK			= 2,
			DROPDOWN		= 3,
			EDITCHANGE		= 4,
			EDITUPDATE		= 5,
			KILLFOCUS		= 6,
			SELCHANGE		= 7,
			SETFOCUS		= 8
		}

		#endregion

		#region private structures
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private class VIRTUALCOMBOBOXITEM
		{
			public IntPtr hwndFrom = IntPtr.Zero;
			public IntPtr idFrom = IntPtr.Zero;
			public int code = 0;
			public int iIndex = 0;
			public IntPtr lpszText = IntPtr.Zero;
			public VIRTUALCOMBOBOXITEM() {}
		}
		#endregion

		#region constructors
		public VComboBox()
		{
			m_iSelectedIndex			= -1;
			m_iPreferredHeight			= -1;
			m_bIntegralHeight			= true;
			m_bFireSetFocus				= true;
			m_bFireLostFocus			= true;
			m_bCanFireLostFocus			= false;
			m_iRequestedHeight			= 150;
			m_eComboStyle				= ComboBoxStyle.DropDown;
			m_iDropDownWidth			= -1;
			m_iMaxDropDownItems			= 8;
			m_iMaxLength				= 0;			

			m_wndListBox				= IntPtr.Zero;
			m_wndEdit					= IntPtr.Zero;
			m_procListBox				= IntPtr.Zero;
			m_procEdit					= IntPtr.Zero;
			m_wndDropDown				= IntPtr.Zero;

			m_bAutoComplete				= false;
			m_bAutoDropDown				= false;
			m_bProcessAutoComplete		= false;

			BackColor					= SystemColors.Window;
			ForeColor					= SystemColors.WindowText;

			m_iItemCount				= 0;
			m_brushBack					= IntPtr.Zero;

			SetStyle( ControlStyles.CacheText, false );
			SetStyle( ControlStyles.UserPaint | ControlStyles.StandardClick, false );
		}
		#endregion


		#region private methods
		//send a msg with an int value
		private IntPtr SendMessage(VCBM eMsg, int wParam, int lParam)
		{
			return (IntPtr)Win32.User32.SendMessage( Handle, (int)eMsg, wParam, lParam );
		}

		private IntPtr SendMessage(VCBM eMsg, ref int iVal1, ref int iVal2)
		{
			return Win32.User32.SendMessage( Handle, (int)eMsg, ref iVal1, ref iVal2 );
		}

		//send message with a string
		private IntPtr SendMessage(VCBM eMsg, int wParam, string strParam)
		{
			return Win32.User32.SendMessageW( Handle, (int)eMsg, wParam, strParam );
		}

		protected virtual void OnFindItemIndex( ItemTextArg e )
		{
			if (FindItemIndex != null)		//get the ptr to the function
			{
				FindItemIndex( this, e );
			}
		}

		protected virtual void OnGetItemText( ItemTextArg e )
		{
			if (GetItemText != null)	
			{
				GetItemText( this, e );
			}
		}

		private string GetItemTextFromIndex( int iIndex )
		{
			ItemTextArg	e = new ItemTextArg( iIndex );
			OnGetItemText( e );
			return e.Text;
		}

		/// <summary>
		/// We must subclass the embedded edit control so our events do
		/// not get messed up with the embedded text box messages
		/// </summary>
		private void ChildWndProc(ref Message m)
		{
			Control ctl;
			Point	pnt;
			Rectangle	rect;
			Win32.RECT	r;

			// Use Switch on Msg instead of virtual WndProc to avoid
			// unnecessary branching and overrides.  
			switch ((Win32.WM)m.Msg) 
			{
				case Win32.WM.SETFOCUS:
					ctl = this.GetContainerControl() as ContainerControl;
					if ( ctl != null) 
					{
						((ContainerControl)ctl).ActiveControl = (Control)this;
						if ( ((ContainerControl)ctl).ActiveControl != this )
							return;
					}

					DefChildWndProc(ref m);

					if (m_bFireSetFocus)
						OnGotFocus( EventArgs.Empty );
					break;

				case Win32.WM.KILLFOCUS:
					WndProc(ref m);
					DefChildWndProc(ref m);
					if (m_bFireLostFocus)
						OnLostFocus( EventArgs.Empty );
					break;

				case Win32.WM.SETFONT:
					DefChildWndProc(ref m);
					if ( m.HWnd == m_wndEdit )
                        Win32.User32.SendMessage( m_wndEdit, 0xD3, 0x1 | 0x2, 0 );	//EM_SETMARGINS, EC_LEFTMARGIN | EC_RIGHTMARGIN
					break;

				case Win32.WM.CONTEXTMENU:
                    // We need to handle the context menu so that it is always shown in the correct spot

                    if ( this.ContextMenu != null )
                    {
                        Win32.User32.SendMessage(Handle, (int)Win32.WM.CONTEXTMENU, (int)m.WParam, (int)m.LParam);
                    }
                    else
                    {
                        DefChildWndProc(ref m);
                    }

					break;

				case Win32.WM.KEYDOWN: 
				case Win32.WM.KEYUP: 
				case Win32.WM.CHAR: 
				case Win32.WM.SYSKEYDOWN: 
				case Win32.WM.SYSKEYUP: 
				case Win32.WM.SYSCHAR: 
					// For normal DropDown, Pass keystrokes on to edit box and enable
					// preprocessing so that we can intercept arrow keystrokes
					if ( DropDownStyle != ComboBoxStyle.Simple || m.HWnd != m_wndListBox )
					{
						if ( ! PreProcessMessage( ref m ) )
						{
							if ( ! ProcessKeyMessage( ref m ) )
							{
								DefChildWndProc( ref m );			
							}
						}
					}
					else 
					{
						// For Simple, send keystrokes to the ListBox
						DefChildWndProc( ref m );
					}
					break;

				case Win32.WM.MOUSEMOVE: 
					pnt = EditToComboboxMapping( m );

					DefChildWndProc( ref m );
					OnMouseMove( new MouseEventArgs(MouseButtons, 0, pnt.X, pnt.Y, 0 ) );
					break;


				case Win32.WM.LBUTTONDOWN:
					m_bMousePressed = true;
					m_bMouseEvents = true;

					Capture = true;

					DefChildWndProc( ref m );
					OnMouseDown( new MouseEventArgs( MouseButtons.Left, 1,
						(Int16)(int)m.LParam,
						((int)m.LParam)>>16 , 0));
					break;
				
				case Win32.WM.LBUTTONUP:
					r = new Win32.RECT();
					Win32.User32.GetWindowRect( Handle, ref r );
					rect = new Rectangle( r.left, r.top, r.right - r.left, r.bottom - r.top );
					pnt = new Point( (Int16)(int)m.LParam, ((int)m.LParam)>>16 );
					pnt = PointToScreen( pnt );
					if (m_bMouseEvents) 
					{
						m_bMouseEvents = false;
						if (m_bMousePressed) 
						{
							m_bMousePressed	= false;
							if (!rect.Contains(pnt)) 
							{
								m_bMouseInEdit = false;
								OnMouseLeave(EventArgs.Empty);
							} 
							else 
							{
								OnClick(EventArgs.Empty);
							}
						}
					}

					DefChildWndProc( ref m );
					Capture = false;
					OnMouseUp( new MouseEventArgs( MouseButtons.Left, 1,
						(Int16)(int)m.LParam,
						((int)m.LParam)>>16 , 0));
					break;

				case Win32.WM.LBUTTONDBLCLK: 
					m_bMousePressed = true;
					m_bMouseEvents = true;

					Capture = true;
					DefChildWndProc( ref m );
					OnMouseDown( new MouseEventArgs( MouseButtons.Left, 1,
						(int)(short)((int)m.LParam),
						((int)m.LParam)>>16 , 0));
					break;
				
				case Win32.WM.RBUTTONDOWN:

					m_bMousePressed = true;
					m_bMouseEvents = true;
					if ( this.ContextMenu != null ) 
					{
						Capture = true;
					}
					DefChildWndProc( ref m );
					pnt = EditToComboboxMapping( m );
					OnMouseDown(new MouseEventArgs( MouseButtons.Right, 1, pnt.X,
						pnt.Y, 0));
					break;
				
				case Win32.WM.RBUTTONUP:
					m_bMousePressed = false;
					m_bMouseEvents = false;
					if ( this.ContextMenu != null )
						Capture = false;

					DefChildWndProc( ref m );
					
					OnMouseUp( new MouseEventArgs( MouseButtons.Right, 1,
						(int)(short)((int)m.LParam),
						((int)m.LParam)>>16 , 0));
					break;

				case Win32.WM.RBUTTONDBLCLK: 
					m_bMousePressed = true;
					m_bMouseEvents = true;
					Capture = true;
					DefChildWndProc( ref m );
					OnMouseDown( new MouseEventArgs( MouseButtons.Right, 1,
						(int)(short)((int)m.LParam),
						((int)m.LParam)>>16 , 0));
					break;

				case Win32.WM.MBUTTONDOWN: 
					m_bMousePressed = true;
					m_bMouseEvents = true;
					Capture = true;
					DefChildWndProc( ref m );
					pnt = EditToComboboxMapping( m );
					OnMouseDown(new MouseEventArgs( MouseButtons.Middle, 1, pnt.X,
						pnt.Y, 0));
					break;
				
				case Win32.WM.MBUTTONUP:
					m_bMousePressed = false;
					m_bMouseEvents = false;
					Capture = false;
					DefChildWndProc( ref m );
					OnMouseUp( new MouseEventArgs( MouseButtons.Middle, 1,
						(int)(short)((int)m.LParam),
						((int)m.LParam)>>16 , 0));
					break;

				case Win32.WM.MBUTTONDBLCLK: 
					m_bMousePressed = true;
					m_bMouseEvents = true;
					Capture = true;
					DefChildWndProc( ref m );
					OnMouseDown( new MouseEventArgs( MouseButtons.Middle, 1,
						(int)(short)((int)m.LParam),
						((int)m.LParam)>>16 , 0));
					break;

				default:
					DefChildWndProc( ref m );
					break;
			}
		}

		private void DefChildWndProc(ref Message m) 
		{
			IntPtr wndProc = ( m.HWnd ==  m_wndEdit ) ? m_procEdit : m_procListBox;
			m.Result = Win32.User32.CallWindowProc( wndProc,
				m.HWnd, m.Msg, m.WParam, m.LParam);
		}

		//frees the cached background brush so it is rebuilt from the current BackColor
		private void ReleaseBackBrush()
		{
			if (m_brushBack != IntPtr.Zero)
			{
				Win32.User32.DeleteObject(m_brushBack);
				m_brushBack = IntPtr.Zero;
			}
		}


		protected override void Dispose(bool bDisposing) 
		{
            // We need to release all of the child windows so they are not orphaned
            ReleaseChildWindow();
            ReleaseBackBrush();

			base.Dispose(bDisposing);
		}

		private Point EditToComboboxMapping(Message m) 
		{
			Point comboPoint, editPoint;
			Win32.RECT structComboRect = new Win32.RECT();
            Win32.RECT structEditRect = new Win32.RECT();

            Win32.User32.GetWindowRect(Handle, ref structComboRect);

                Win32.User32.GetWindowRect(m_wndEdit, ref structEditRect);

			comboPoint = new Point();
			comboPoint.X = (Int16)(int)m.LParam + (structEditRect.left - structComboRect.left);
			comboPoint.Y = ((int)m.LParam >> 16) + (structEditRect.top - structComboRect.top);

			return comboPoint;
		}

		/// <summary>
		/// This returns the brush we use for drawing the contents of the 
		/// combo box.
		/// </summary>
		private IntPtr InitializeDCForWmCtlColor(IntPtr dc, int msg) 
		{
			IntPtr retVal;

			if (!GetStyle(ControlStyles.UserPaint)) 
			{
				Win32.User32.SetTextColor(dc, ColorTranslator.ToWin32(ForeColor));
				Win32.User32.SetBkColor(dc, ColorTranslator.ToWin32(BackColor));
				retVal = BackBrush;
			} 
			else 
			{
				retVal = Win32.User32.GetStockObject(5);
			}
			return retVal;
		}

        /// <devdoc>
        ///     Redraws the control including its frame and children.
        /// </devdoc>
		private void InvalidateEverything() 
		{
            Win32.User32.RedrawWindow(Handle, null, new HandleRef(null, IntPtr.Zero), 0x0001 | 0x0004 | 0x0080 | 0x0400);	//RDW_INVALIDATE | RDW_ERASE | RDW_ALLCHILDREN | RDW_FRAME
		}

        /// <devdoc>
        ///     Treats navigation keys, and Return/Escape while dropped down, as input keys.
        /// </devdoc>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys keyCode = keyData & (Keys.KeyCode | Keys.Alt);
            if (((keyCode == Keys.Return) || (keyCode == Keys.Escape)) && DroppedDown) 
            {
                return true;
            }
            if ((keyData & Keys.Alt) == Keys.Alt)
            {
                return false;
            }
            switch ((keyData & Keys.KeyCode)) 
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }
		#endregion


		#region overrides

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            ReleaseBackBrush();
            UpdateControl(false);

        }

		protected virtual void OnDropDown( EventArgs e )
		{
			if (DropDown != null)
				DropDown( this, e );
		}

		protected virtual void OnDropDownStyleChanged(EventArgs e) 
		{
			if (DropDownStyleChanged != null)
				DropDownStyleChanged( this, e );
		}

		/// <summary>
		/// Reset the height each time the font is changed
		/// </summary>
		protected override void OnFontChanged(EventArgs e) 
		{
			base.OnFontChanged(e);
			UpdateControl(true);
		}

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            UpdateControl(false);
        }

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnGotFocus( EventArgs e )
		{			
			if ( !m_bCanFireLostFocus )
			{
				//Fire the event first in case their event handler throws an 
				//exception, then we're left without the right state and will never
				//fire onfocuslost
				base.OnGotFocus( e );
	
				//post a message to process the drop down after we fire the event
				//handler
				if ( AutoDropDown )
                    Win32.User32.PostMessage( Handle, (int)VCBM.SHOWDROPDOWN, 1, 0 );				

				m_bCanFireLostFocus = true;
			}
		}

		/// <summary>
		/// When we first get the handle we need to set up some things.  We also have to get the 
		/// true handle of the embedded text box and list box for our native subclassed routine
		/// to pick up and edit box messages and handle them specially.
		/// </summary>
		protected override void OnHandleCreated( EventArgs e )
		{
			base.OnHandleCreated( e );

			IntPtr		mHWndChild;
			int			iMaxLength				= MaxLength;
			int			iSelectedIndex			= m_iSelectedIndex;

			//must set dropped width before anything as it will resize every object
			int			iDropDownWidth			= DropDownWidth;

			int			iItemCount				= m_iItemCount;

			//handle these first so specialized values are 
			//overridden later
			ComboBoxStyle	eStyle		= DropDownStyle;

			if ( iMaxLength > 0 )
				SendMessage( VCBM.LIMITTEXT, iMaxLength, 0 );

			// If we haven't set these up yet and we're not destroying the object,
			// try to find the child window and subclass it
			if (!m_childWindowRoot.IsAllocated
				&& m_wndListBox == IntPtr.Zero 
				&& m_procListBox == IntPtr.Zero
				&& m_wndEdit == IntPtr.Zero 
				&& m_procEdit == IntPtr.Zero
				&& DropDownStyle != ComboBoxStyle.DropDownList ) 
			{
				mHWndChild = Win32.User32.GetWindow(Handle, Win32.GW.CHILD);
				if (mHWndChild != IntPtr.Zero) 
				{
					Win32.WndProc mMsgDelegate;
					
					m_childWindowRoot = GCHandle.Alloc( new Win32.WndProc( new ChildWindow( this ).Callback ) );
					mMsgDelegate = (Win32.WndProc) m_childWindowRoot.Target;

					if (DropDownStyle == ComboBoxStyle.Simple) 
					{
						//if it's simple, we need to get the list box handle and subclass 
						//it and grab the handle again for the edit box
						m_wndListBox = mHWndChild;
						m_procListBox = Win32.User32.GetWindowLong( mHWndChild, Win32.GWL.WNDPROC);
						Win32.User32.SetWindowLong( mHWndChild, Win32.GWL.WNDPROC, mMsgDelegate);
						mHWndChild = Win32.User32.GetWindow(mHWndChild, Win32.GW.HWNDNEXT);
					}
					m_wndEdit = mHWndChild;
					m_procEdit = Win32.User32.GetWindowLong( mHWndChild, Win32.GWL.WNDPROC);
					Win32.User32.SetWindowLong( mHWndChild, Win32.GWL.WNDPROC, mMsgDelegate );
				}
			}

			if (iDropDownWidth >= 0)
				SendMessage(VCBM.SETDROPPEDWIDTH,  iDropDownWidth, 0);
			if (DropDownStyle == ComboBoxStyle.Simple)
				this.Height = m_iRequestedHeight;

			SendMessage(VCBM.SETCOUNT, iItemCount, 0);

			if ( iSelectedIndex >= 0 ) 
			{
				SendMessage(VCBM.SETCURSEL, iSelectedIndex, 0);
				SendMessage(VCBM.SETTOPINDEX, iSelectedIndex, 0);
				UpdateText();
				m_iSelectedIndex = -1;
			} 
		}

		protected override void OnHandleDestroyed( EventArgs e ) 
		{
			ReleaseChildWindow();
			m_wndDropDown = IntPtr.Zero;

			if (!Disposing) 
			{
				m_iSelectedIndex = SelectedIndex;
				m_iItemCount = ItemCount;
			}
			else 
			{
				m_iSelectedIndex = -1;
				m_iItemCount = 0;
			}

			base.OnHandleDestroyed(e);
		}

		protected virtual void ProcessAutoCompleteChar()
		{
			string	strText = Text;
			int 	iIndex;
			ItemTextArg	e = new ItemTextArg( strText );
			
			OnFindItemIndex( e );	//fire the event if they sense things
			iIndex = e.Index;	//find the item index (or set the selected item to
				//the text they pass in

			if ( iIndex != -1 )
			{
				if ( SelectedIndex == iIndex )
					Text = GetItemTextFromIndex( iIndex );
				else
					SelectedIndex = iIndex;

				//highlight the characters that were auto completed by starting from last character entered
				int iLength = strText.Length;
				this.Select( iLength, Text.Length - iLength );	//select to end of string
			}
			else 
			{
				SelectedIndex = -1;
				Text = strText;
				//select end of string
				Select( Text.Length, 0 );	//select to end of string
			}
		}

		protected override void OnTextChanged( EventArgs e ) 
		{
			base.OnTextChanged( e );

			//process auto complete after calling OnTextChanged because the AutoComplete feature
			//alters the text
			if ( m_bProcessAutoComplete )
			{
				m_bProcessAutoComplete = false;
				this.ProcessAutoCompleteChar();
			}

		}

		protected override void OnKeyDown(KeyEventArgs e) 
		{
			//set our state that we'll need to auto complete so OnTextChanged can figure
			//out when to set our string to the complete string for us
			if ( AutoComplete && DropDownStyle != ComboBoxStyle.DropDownList )
			{
				if ( e.KeyCode == Keys.Delete )	//backspace is handled in keypress
				{
					m_bProcessAutoComplete = true;
				}
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e) 
		{
			base.OnKeyPress(e);

			if (!e.Handled && (e.KeyChar == (char)13 || e.KeyChar == (char)27 || e.KeyChar == '\t') 
				&& DroppedDown) 
			{
				DroppedDown = false;
				e.Handled = true;
			}	

			//set our state that we'll need to auto complete so OnTextChanged can figure
			//out when to set our string to the complete string for us
			if ( AutoComplete && DropDownStyle != ComboBoxStyle.DropDownList )
			{
                if ( ! Char.IsControl( e.KeyChar ) )
                {
					m_bProcessAutoComplete = true;
                }
			}

		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnLostFocus( EventArgs e )
		{
			if (m_bCanFireLostFocus)
			{
				base.OnLostFocus( e );
				m_bCanFireLostFocus = false;
			}
		}

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            if (DropDownStyle == ComboBoxStyle.Simple)
            {
                Invalidate();
            }
        }

		protected override void OnResize(EventArgs e) 
		{
			base.OnResize( e );
			if ( DropDownStyle == ComboBoxStyle.Simple ) 
			{
				InvalidateEverything();
			}
		}

		/// <summary>
		/// Fire the selected index changed events
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedIndexChanged(EventArgs e) 
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged( this, e );
		}

		protected virtual void OnSelectedItemChanged( EventArgs e ) 
		{
			if ( SelectedItemChanged != null )
				SelectedItemChanged( this, e );
		}

		protected virtual void OnSelectedValueChanged(EventArgs e) 
		{
			if ( SelectedValueChanged != null )
				SelectedValueChanged( this, e );
		}

		protected virtual void OnSelectionChangeCommitted(EventArgs e) 
		{
			if ( SelectionChangeCommitted != null )
				SelectionChangeCommitted( this, e );
		}

		private void RefreshItems() 
		{
		}

        /// <devdoc>
        ///     Releases the child window that was established for subclassing --
        ///     and un-subclass it.
        /// </devdoc>
		private void ReleaseChildWindow() 
		{
			if (m_wndEdit != IntPtr.Zero)	
			{
                Win32.User32.SetWindowLong( m_wndEdit, Win32.GWL.WNDPROC, m_procEdit ); 
				m_wndEdit = IntPtr.Zero;
				m_procEdit = IntPtr.Zero;
			}

			if (m_wndListBox != IntPtr.Zero)	
			{
                Win32.User32.SetWindowLong( m_wndListBox, Win32.GWL.WNDPROC, m_procListBox );
				m_wndListBox = IntPtr.Zero;
				m_procListBox = IntPtr.Zero;
			}

            // Free the child delegates
            if( m_childWindowRoot.IsAllocated )
            {
                m_childWindowRoot.Free();
            }
		}


		/// <summary>
		/// This selects a range using two ints as opposed to the COM combobox interface
		/// which uses an index and a length (which has to be adjusted everytime your indexes change
		/// </summary>
		public void Select(int iStart, int iLength) 
		{
			int iStop;
			int iSelection;

			if ( iStart < 0)
				throw new ArgumentException("Invalid argument - Start " + iStart);
			if ( iLength < 0)
				throw new ArgumentException("Invalid argument - Length " + iLength);

			iStop = iStart + iLength;

			//textbox is nice because it allows to set 16 bit values in two 16 bit variables
			iSelection = iStart + (iStop<<16);

			SendMessage(VCBM.SETEDITSEL, 0, iSelection);
		}
					
					
		/// <summary>
		/// This selects the entire string
		/// </summary>
		public void SelectAll() 
		{
			Select(0, int.MaxValue);
		}

		/// <summary>
		/// We need to store the requested height as we'll override this to always be the preferred
		/// height, but it is necessary for this to be called internally so that we can set the size
		/// correctly through WndProc, so we need to re-grab the size correctly in the OnHandleCreated method.  This
		/// is used only for the Simple style combo box.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) 
		{
			if ((specified & BoundsSpecified.Height) != 0)
				m_iRequestedHeight = height;
			if ((DropDownStyle == ComboBoxStyle.DropDown || DropDownStyle == ComboBoxStyle.DropDownList)&& 
				this.Parent != null)
				height = PreferredHeight;
			
			base.SetBoundsCore(x, y, width, height, specified);
		}

		public override string ToString() 
		{
			string s = base.ToString();
			return s + ", Items.Count: " + ItemCount;
		}

		private void UpdateControl(bool bRecreate) 
		{
			m_iPreferredHeight = -1;
			if (IsHandleCreated) 
			{
				if (DropDownStyle == ComboBoxStyle.Simple && bRecreate)
					RecreateHandle();
				else
					InvalidateEverything();
			}
		}

		private void UpdateDropDownHeight() 
		{
			if (m_wndDropDown != IntPtr.Zero) 
			{
				int items = ItemCount;
				int visibleItems = Math.Min(Math.Max(items, 1), this.MaxDropDownItems);
				Win32.User32.SetWindowPos( m_wndDropDown, IntPtr.Zero, 0, 0, 
					DropDownWidth, ItemHeight * visibleItems + 2, 
                    Win32.SWP.NOMOVE | Win32.SWP.NOZORDER);
			}
		}

		/// <summary>
		/// This sets up the text seen for the simple and dropdown style.  Note for dropdown
		/// we need to set this for the embedded editbox.  We also fire the text changed event
		/// here as necessary
		/// </summary>
		private void UpdateText() 
		{
			string text = null;
			int selIndex = SelectedIndex;
		
			if (selIndex != -1) 
			{
				text = GetItemTextFromIndex( selIndex );
			}

			this.Text = text;


            if (DropDownStyle == ComboBoxStyle.DropDown && m_wndEdit != IntPtr.Zero)
                Win32.User32.SendMessageW(m_wndEdit, 0x000C, 0, text);	//WM_SETTEXT
		}

		/// <summary>
		/// When we pass a WM_ERASEBKGND through to this control, it sometimes
		/// produces weird results because it erases the normal background of
		/// the combobox control.  To solve this, we can make a special
		/// WM_ERASEBKGND for our custom simple style combo box that passes in
		/// the background color instead of the normal parent.
		/// </summary>
		private void WmEraseBkgnd(ref Message m)
		{
			if (DropDownStyle == ComboBoxStyle.Simple
				&& Parent != null)
			{
				Win32.RECT r = new Win32.RECT();
                Win32.User32.GetClientRect(Handle, ref r);
				
				Control parent = Parent;
				Graphics g = Graphics.FromHdc( m.WParam );

				
				//use the properties so the control xp themes will look correct
				//as opposed to using the parent settings

				if (parent != null)
				{
					Brush brush = new SolidBrush(parent.BackColor);

					g.FillRectangle(brush, r.left, r.top, r.right - r.left, r.bottom - r.top);
					brush.Dispose();
				}
				else
					g.FillRectangle(SystemBrushes.Control, r.left, r.top, r.right - r.left, r.bottom - r.top);
				g.Dispose();
				m.Result = (System.IntPtr)1;
			}
			else 
			{
				base.WndProc( ref m );
			}
		}

		private void WmParentNotify(ref Message m) 
		{
			base.WndProc( ref m );
            if ((int)m.WParam == ((1000 << 16) | ((int)Win32.WM.CREATE)))
			{
				m_wndDropDown = m.LParam;
			}
		}

		private void WmReflectCommand(ref Message m)
		{
			switch ((VCBCMDN) ((int)m.WParam >> 16))
			{
				case VCBCMDN.SELCHANGE:
					UpdateText();
					OnSelectedIndexChanged(EventArgs.Empty);
					break;
				case VCBCMDN.CLOSEUP:
				case VCBCMDN.KILLFOCUS:
				case VCBCMDN.DBLCLK:
				case VCBCMDN.SETFOCUS:
				case VCBCMDN.EDITUPDATE:
					break;
				case VCBCMDN.EDITCHANGE:
					OnTextChanged(EventArgs.Empty);
					break;
				case VCBCMDN.DROPDOWN:
					OnDropDown(EventArgs.Empty);
					UpdateDropDownHeight();		//resize the drop down list height to the 
					//advertised max items or length of the list whichever is smaller
					break;
			}
		}

		private void WmReflectNotify(ref Message m) 
		{
			VIRTUALCOMBOBOXITEM mVItem = (VIRTUALCOMBOBOXITEM) m.GetLParam(typeof(VIRTUALCOMBOBOXITEM));
			byte[] mBytes;
			char[] mChars;
			string mDispText;
			
			switch ((VCBN) mVItem.code) 
			{
				case VCBN.GETDISPINFO:
					
					//get the information we need from the various places
					//then copy it into the structures we need
					mDispText = GetItemTextFromIndex( mVItem.iIndex ) + "\0";

					//convert the string to what the structure needs
					if (Marshal.SystemDefaultCharSize == 1) 
					{
						//ansi
						mBytes = Encoding.Default.GetBytes( mDispText );
                        Marshal.Copy(mBytes, 0, mVItem.lpszText, Math.Min(mBytes.Length, 255));
					} 
					else 
					{
						//unicode
						mChars = mDispText.ToCharArray();
                        Marshal.Copy(mChars, 0, mVItem.lpszText, Math.Min(mChars.Length, 255));
					}
					
					break;
			}
		}


		protected override void WndProc( ref Message m ) 
		{
			Rectangle mRect;
			Point mPoint;
			Win32.RECT r;

			switch ((Win32.WM)m.Msg) 
			{
				case Win32.WM.SETFOCUS:
					try 
					{
						m_bFireSetFocus = false;
						base.WndProc( ref m );
					}
					finally 
					{
						m_bFireSetFocus = true;
					}
					break;
				
				case Win32.WM.KILLFOCUS:
					try 
					{
						m_bFireLostFocus = false;
						base.WndProc( ref m );
					}
					finally 
					{
						m_bFireLostFocus = true;
					}
					break;
				
				case Win32.WM.ERASEBKGND:
					//made specific command to call 
					this.WmEraseBkgnd(ref m);
					break;

				case Win32.WM.DRAWITEM:
				case Win32.WM.MEASUREITEM:
				case Win32.WM.DELETEITEM:
				case Win32.WM.COMPAREITEM:
					DefWndProc( ref m );
					break;

				case Win32.WM.CTLCOLOREDIT: 
				case Win32.WM.CTLCOLORLISTBOX: 
					//address the embedded edit controll and list box
					m.Result = this.InitializeDCForWmCtlColor( m.WParam, m.Msg );
					break;

				case Win32.WM.LBUTTONDOWN: 
					m_bMouseEvents = true;
					DefWndProc( ref m );
					break;

				case Win32.WM.LBUTTONUP: 
					r = new Win32.RECT();
					Win32.User32.GetWindowRect( Handle, ref r );
					mRect = new Rectangle( r.left, r.top, r.right - r.left, r.bottom - r.top );
					mPoint = new Point( (Int16)(int)m.LParam, ((int)m.LParam)>>16 );
					mPoint = this.PointToScreen( mPoint );
					if (m_bMouseEvents) 
					{
						m_bMouseEvents = false;
						if (Capture && mRect.Contains(mPoint)) 
						{
							OnClick(EventArgs.Empty);
						}
						base.WndProc( ref m );
					} 
					else 
					{
						Capture = false;
						DefWndProc( ref m );
					}
					break;

				case Win32.WM.PARENTNOTIFY:
					WmParentNotify( ref m );
					break;

				case (Win32.WM)(0x2000 + 0x0111):		//reflected WM_COMMAND
					WmReflectCommand( ref m );
					break;

				case (Win32.WM)(0x2000 + 0x004E):		//reflected WM_NOTIFY
					WmReflectNotify( ref m );
					break;

				default:
					//the embedded edit box sends a mouse enter message when the cursor
					//moves over it, so only fire the event once while inside the edit box
                    if (m.Msg == Win32.User32.WM_MOUSEENTER)
					{
						//in the edit box, we don't want to fire a million of these events
						DefWndProc( ref m );
						if (m_bMouseInEdit)
							return;
						OnMouseEnter(EventArgs.Empty);
						m_bMouseInEdit = true;
					}
					else
					{
						base.WndProc( ref m );
					}
					break;

				case Win32.WM.MOUSELEAVE: 
					//fire the mouse leave for us
					DefWndProc( ref m );

					r = new Win32.RECT();
					Win32.User32.GetWindowRect( Handle, ref r );
					mRect = new Rectangle( r.left, r.top, r.right - r.left, r.bottom - r.top );
					mPoint = MousePosition;
					if (!mRect.Contains(mPoint)) 
					{
						OnMouseLeave(EventArgs.Empty);
						m_bMouseInEdit = false;
					}
					break;
			}//End Switch
		}//End WndProc
		#endregion

		#region properies
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Image	BackgroundImage
		{
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				
				cp.ClassName = "VCOMBOBOXW";


				switch (DropDownStyle) 
				{
					case ComboBoxStyle.Simple:
						cp.Style |= (int)Win32.CBS.SIMPLE;
						break;
					case ComboBoxStyle.DropDown:
						cp.Style |= (int)Win32.CBS.DROPDOWN;
						cp.Height = PreferredHeight;
						break;
					case ComboBoxStyle.DropDownList:
						cp.Style |= (int) Win32.CBS.DROPDOWNLIST;
						cp.Height = PreferredHeight;
						break;
				}
				return cp;
			}
		}

		protected override Size DefaultSize 
		{
			get {
				return new Size(121, PreferredHeight);
			}
		}

		[DefaultValue((int)ComboBoxStyle.DropDown), RefreshProperties(RefreshProperties.Repaint),
		Category("Appearance"), Description("Controls the appearance and functionality of the combo box.")]
		public ComboBoxStyle DropDownStyle 
		{
			get 
			{
				return m_eComboStyle;
			}
			set 
			{
				if (m_eComboStyle != value) 
				{
					if (!Enum.IsDefined( typeof(ComboBoxStyle), value ) ) 
					{
						throw new InvalidEnumArgumentException("value", (int)value, typeof(ComboBoxStyle));
					}

					m_eComboStyle = value;
					if (IsHandleCreated) 
					{
						RecreateHandle();
					}
					OnDropDownStyleChanged(EventArgs.Empty);
				}
			}
		}

		[Description("The width, in pixels, of the drop-down in a combo box."), Category("Behavior")]
		public int DropDownWidth
		{
			get {
				return m_iDropDownWidth == -1 ? (int)Width : (int)m_iDropDownWidth;
			}
			set 
			{
				if (value < 1) 
				{
					throw new ArgumentException("Invalid Argument - " + value);
				}

				if (m_iDropDownWidth != value) 
				{
					m_iDropDownWidth = value;
					if (IsHandleCreated)
						SendMessage(VCBM.SETDROPPEDWIDTH, value, 0);
				}
			}
		}

		[Browsable(false), Description("State of the drop-down."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			get 
			{
				return IsHandleCreated ? (0 != (int)SendMessage(VCBM.GETDROPPEDSTATE, 0, 0)) : false;
			}
			set 
			{
				SendMessage(VCBM.SHOWDROPDOWN, value ? ~0 : 0, 0);
			}
		}

		public override bool Focused 
		{
			get 
			{
				bool focused = base.Focused;
				if (!focused) 
				{
					IntPtr hWndFocus = Win32.User32.GetFocus();
					if (hWndFocus == IntPtr.Zero) 
					{
						focused = false;
					} 
					else 
					{
						focused = (hWndFocus == m_wndEdit) || (hWndFocus == m_wndListBox);
					}
				}
				return focused;
			}
		}


		[Localizable(true), Category("Behavior"), DefaultValue(true), Description("Gets or sets a value indicating whether the control should resize to avoid showing partial items.")]
		public bool IntegralHeight
		{
			get {
				return m_bIntegralHeight;
			}
			set 
			{
				if (m_bIntegralHeight != value) 
				{
					m_bIntegralHeight = value;
					RecreateHandle();
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Number of items in the combo box.")]
		public virtual int ItemCount 
		{
			get 
			{
				if (IsHandleCreated) 
				{
					return (int)SendMessage(VCBM.FIRST, 0, 0);
				}
				return m_iItemCount;
			}
			set 
			{
				if ( this.ItemCount != value ) 
				{
					if (value < 0) 
					{
						throw new ArgumentOutOfRangeException("InvalidArgument index - " + value);
					}
					if (IsHandleCreated) 
					{
						SendMessage(VCBM.SETCOUNT, value, 0);
					} 
					else 
					{
						m_iItemCount = value;
					}
				}
				
				this.UpdateText();	//make sure it is set to the right thing - if it
				//isn't set, it will be set to null
				//fire the text changed event
				if (IsHandleCreated)
					OnTextChanged(EventArgs.Empty);
				OnSelectedItemChanged(EventArgs.Empty);
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		[Category("Behavior"), Localizable(true), Description("Gets the height of an item in the combo box.")]
		public int ItemHeight
		{
			get { return FontHeight + 2; }
		}

		[DefaultValue(8), Localizable(true), Category("Behavior"), Description("The maximum number of entries to display in the drop-down list.")]
		public int MaxDropDownItems
		{
			get { 
				return m_iMaxDropDownItems;
			}
			set 
			{
				if (value < 1 || value > 100) {
					throw new ArgumentOutOfRangeException("Invalid bound - " + value + " (1-100)");
				}

				m_iMaxDropDownItems = value;
			}
		}

		[Category("Behavior"), DefaultValue(0), Description("Specifies the maximum number of characters that can be entered into the combo box."), Localizable(true)]
		public int MaxLength
		{
			get { return m_iMaxLength; }
			set 
			{
				if (value < 0) {
					value = 0;
				}

				if (MaxLength != value)
				{
					m_iMaxLength = value;
					if (IsHandleCreated)
						SendMessage(VCBM.LIMITTEXT, value, 0);
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Preferred height of the combo box.")]
		public int PreferredHeight
		{
			get 
			{
				if (m_iPreferredHeight < 0)
					m_iPreferredHeight = FontHeight + (SystemInformation.BorderSize.Height * 4 + 3);

				return m_iPreferredHeight;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Currently selected item in the combo box.")]
		public virtual int SelectedIndex
		{
			get 
			{ 
				if (IsHandleCreated)
					return (int)SendMessage( VCBM.GETCURSEL, 0, 0 );
				else
					return m_iSelectedIndex;
			}
			set 
			{
				if (SelectedIndex != value) 
				{
					int items = ItemCount;
					if (value < -1 || value >= items) 
					{
						throw new ArgumentOutOfRangeException("Invalid argument - index " + value);
					}

					if (IsHandleCreated) 
					{
						SendMessage(VCBM.SETCURSEL, value, 0);
						SendMessage(VCBM.SETTOPINDEX, value, 0);
					} 
					else 
					{
						m_iSelectedIndex = value;
					}

					//ensure the text is set appropriately if the combo is in simple mode
					UpdateText();

					//fire the text changed event
					if (IsHandleCreated)
						OnTextChanged(EventArgs.Empty);
					OnSelectedItemChanged(EventArgs.Empty);
					OnSelectedIndexChanged(EventArgs.Empty);
				}
			}
		}

		[Description("Gets or sets the text that is selected in the editable portion of a ComboBox."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText 
		{
			get {
				if (DropDownStyle == ComboBoxStyle.DropDownList) 
				{
					return "";
				}
				return Text.Substring(SelectionStart, SelectionLength);
			}
			set 
			{
				if (DropDownStyle != ComboBoxStyle.DropDownList) 
				{
					CreateControl();
					SendMessage(VCBM.SETEDITSELTEXT, 0, value);
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets or sets the number of characters selected in the editable portion of the combo box.")]
		public int SelectionLength
		{
			get 
			{ 
				int start = 0, end = 0;
				SendMessage(VCBM.GETEDITSEL, ref start, ref end);
				return (end - start);
			}
			set 
			{
				if (value < 0) {
					throw new ArgumentException("Invalid argument value - " + value);
				}

				Select(SelectionStart, value);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets or sets the starting index of text selected in the combo box.")]
		public int SelectionStart
		{
			get 
			{ 
				int start = 0, end = 0;
				SendMessage(VCBM.GETEDITSEL, ref start, ref end);
				return start;
			}
			set 
			{
				if (value < 0) {
					throw new ArgumentException("Invalid argument value - " + value);
				}

				Select(value, SelectionLength);
			}
		}

		[Bindable(true), Localizable(true)]
		public override string Text 
		{
			get 
			{
				return base.Text;
			}
			set 
			{
				if (base.Text != value) 
				{
					base.Text = value;

					if (!DesignMode)
					{
						ItemTextArg		e;
						int 	iIndex;
						
						if ( value == null )
							iIndex = -1;
						else 
						{
							e = new ItemTextArg ( value );
							OnFindItemIndex( e );	//fire the event if they sense things
							iIndex = e.Index;	//find the item index (or set the selected item to
							//the text they pass in
							if ( iIndex != -1 )
							{
								string strTemp = GetItemTextFromIndex( iIndex );
								if ( strTemp != value )
									iIndex = -1;
							}						
						}

				        if (SelectedIndex != iIndex)
                        {
                            SelectedIndex = iIndex;
                        }
                    }
				}
			}
		}

		private IntPtr BackBrush 
		{
			get {
				if (m_brushBack != IntPtr.Zero)
					return m_brushBack;

				Color c = BackColor;

				int oleValue = ColorTranslator.ToOle(c);
				if (oleValue < 0) 
				{
					// Low byte is SYSCOLOR
					m_brushBack = Win32.User32.GetSysColorBrush(ColorTranslator.ToOle(c) & 0xFF);
				} else 
				{
					m_brushBack = Win32.User32.CreateSolidBrush(ColorTranslator.ToWin32(c));
				}

				return m_brushBack;
			}
		}

		[Category("Behavior"), Description("Specifies the mode for the automatic completion feature used in the ComboBox control. ")]
		public virtual bool AutoComplete
		{
			get 
			{
				return m_bAutoComplete;
			}

			set 
			{
				m_bAutoComplete = value;
			}
		}

		[Description("Automatically show the drop down when the control has the focus. "), Category("Behavior")]
		public virtual bool AutoDropDown
		{
			get 
			{
				return m_bAutoDropDown;
			}
			set 
			{
				m_bAutoDropDown = value;
			}
		}
		#endregion properties

		#region ChildContainer
        /// <devdoc>
        ///     This class gives us a weak reference so that we can unsubclass in the 
        ///     case of a bad app.
        /// </devdoc>
		private class ChildWindow 
		{
			private WeakReference m_ref;
			public ChildWindow(VComboBox comboBox) {
				m_ref = new WeakReference(comboBox, false);
			}

			public IntPtr Callback( IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam) 
			{
				Message mm = Message.Create( hWnd, iMsg, wParam, lParam );
				try 
				{
					((VComboBox)m_ref.Target).ChildWndProc( ref mm );
				}
				catch( Exception e ) 
				{
					System.Windows.Forms.Application.OnThreadException( e );
				}
				return mm.Result;
			}
		}
		#endregion

	}
}
