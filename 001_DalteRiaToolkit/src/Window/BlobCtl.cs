/*
 * Hosts a native child window of class "BLOBCTL" inside a WinForms UserControl. The child is
 * created each time this control's handle is created, and the stored handle is cleared when that
 * handle is destroyed. Blob and Style forward to the child through SendMessage with custom message
 * ids. While no child exists, the getters return null or 0 and the setters do nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Blob control
	/// </summary>
	public class BlobCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Message ids sent to the native window. USER and BLOB_GETHANDLE share the value 2024.
		/// </summary>
		private enum SDC : uint
		{
			USER				                = 2024u,

			BLOB_GETHANDLE		                = 2024u,
			BLOB_SETHANDLE		                = 2025u,
			BLOB_GETSTYLE		                = 2026u,
			BLOB_SETSTYLE		                = 2027u,
			BLOB_GETUSERFLAG	                = 2028u,
			BLOB_SETUSERFLAG	                = 2029u,
		}

		/// <summary>
		/// Zero means no native child exists; each property checks this before sending a message.
		/// </summary>
		private System.IntPtr m_wndBlobCtl;

		private System.ComponentModel.Container components = null;

		public BlobCtl()
		{
			//                
			// Required for Windows Form Designer support
			//                
			InitializeComponent();

			m_wndBlobCtl = (System.IntPtr)0;
			// These handlers tie the native child's lifetime to this control's own window handle.
			HandleCreated   += new System.EventHandler(OnHandleCreated);
			HandleDestroyed += new System.EventHandler(OnHandleDestroyed);
		}

		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
			}
			base.Dispose(bDisposing);
		}

		private void CreatePictCtlv()
		{
			System.Drawing.Rectangle r   = ClientRectangle;
			System.IntPtr            hInstance  = Win32.User32.GetWindowLong(Handle, Win32.GWL.HINSTANCE);
			
			// The child is placed at 0,0 with control id 100 and sized to the client area as it is
			// at creation.
			m_wndBlobCtl = Win32.User32.CreateWindowEx(Win32.WS_EX.NONE, "BLOBCTL", "",
					  (Win32.WS.CHILD | Win32.WS.VISIBLE | Win32.WS.BORDER),
					  0, 0, r.Width, r.Height, Handle, (System.IntPtr)100, (System.IntPtr)0, null);
		}

		/// <summary>
		/// Linear search of the application's blobs; returns null when no blob has that handle.
		/// </summary>
		private Blob GetBlobFromHandle(int iHandle)
		{
			Blob				blob  = null;
			IApplication        app   = Application.GetApplication();

			foreach (Blob blobTmp in app.Blobs)
			{
				if (blobTmp.Handle == iHandle)
				{
					blob = blobTmp;
					break;
				}
			}
			
			return blob;
		}

		public Blob Blob
		{
			get
			{
                System.IntPtr   hBlob;
				Blob            blob        = null;

				// No message is sent when the native window is absent, and a zero handle from the
				// child also yields null.
				hBlob = (m_wndBlobCtl == (System.IntPtr)0) ? (System.IntPtr)0 : (System.IntPtr)Win32.User32.SendMessage(m_wndBlobCtl, (uint)SDC.BLOB_GETHANDLE, 0, 0);

				if (hBlob != (System.IntPtr)0)
					blob = GetBlobFromHandle(hBlob.ToInt32());

				return blob;
			}
			set
			{
				if (m_wndBlobCtl != (System.IntPtr)0)
					Win32.User32.SendMessage(m_wndBlobCtl, (uint)SDC.BLOB_SETHANDLE, 0, (value == null) ? 0 : value.Handle);
			}
		}

		public int Style
		{
			get
			{
				int        iStyle   = 0;

				if (m_wndBlobCtl != (System.IntPtr)0)
					iStyle = Win32.User32.SendMessage(m_wndBlobCtl, (uint)SDC.BLOB_GETSTYLE, 0, 0);

				return iStyle;
			}
			set
			{
				if (m_wndBlobCtl != (System.IntPtr)0)
					Win32.User32.SendMessage(m_wndBlobCtl, (uint)SDC.BLOB_SETSTYLE, 0, value);
			}
		}


		private void OnHandleCreated(object sender, System.EventArgs e)
		{
			CreatePictCtlv();
		}

		private void OnHandleDestroyed(object sender, System.EventArgs e)
		{
			// Clearing the handle makes the properties inert until a new handle is created.
			m_wndBlobCtl = (System.IntPtr)0;
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
