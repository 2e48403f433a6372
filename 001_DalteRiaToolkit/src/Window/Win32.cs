/*
 * The Win32 declarations that BlobCtl and VComboBox, which host native window classes, and the
 * grid columns call. Only Windows has them: under Mono the calls fail and the controls say so.
 */
using System;
using System.Runtime.InteropServices;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Key message numbers kept apart from the Win32 class; they equal WM.KEYDOWN and WM.KEYUP
	/// below.
	/// </summary>
	public static class NativeMethods
	{
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_KEYUP = 0x0101;
	}

	public static class Win32
	{
		/// <summary>
		/// Signature of a window procedure, handed to SetWindowLong to subclass a native window; a
		/// marshalled delegate must stay referenced from managed code for as long as the window may
		/// call it.
		/// </summary>
		public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Sequential layout keeps the fields in the order left, top, right, bottom, as
		/// GetWindowRect and GetClientRect fill them through the ref argument.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT { public int left, top, right, bottom; }

		/// <summary>
		/// Indexes for GetWindowLong and SetWindowLong: WNDPROC reads or replaces the window
		/// procedure, HINSTANCE reads the module instance handle.
		/// </summary>
		public enum GWL { WNDPROC = -4, HINSTANCE = -6 }
		/// <summary>
		/// GetWindow commands: CHILD gives the first child and HWNDNEXT the next sibling, so
		/// children are walked with CHILD, then HWNDNEXT until a zero handle comes back.
		/// </summary>
		public enum GW { HWNDNEXT = 2, CHILD = 5 }
		/// <summary>
		/// Combined by OR; with NOSIZE | NOMOVE, SetWindowPos ignores its x, y, cx and cy.
		/// </summary>
		[Flags] public enum SWP { NOSIZE = 0x1, NOMOVE = 0x2, NOZORDER = 0x4 }
		[Flags] public enum WS : uint { BORDER = 0x00800000, VISIBLE = 0x10000000, CHILD = 0x40000000 }
		[Flags] public enum WS_EX : uint { NONE = 0 }
		/// <summary>
		/// Not a flags enum: DROPDOWNLIST (0x3) is SIMPLE (0x1) | DROPDOWN (0x2), so a style is
		/// told by equality, not by testing single bits.
		/// </summary>
		public enum CBS { SIMPLE = 0x1, DROPDOWN = 0x2, DROPDOWNLIST = 0x3 }

		public enum WM
		{
			CREATE = 0x0001, SETFOCUS = 0x0007, KILLFOCUS = 0x0008, ERASEBKGND = 0x0014, DRAWITEM = 0x002B,
			MEASUREITEM = 0x002C, DELETEITEM = 0x002D, COMPAREITEM = 0x0039, SETFONT = 0x0030, CONTEXTMENU = 0x007B,
			KEYDOWN = 0x0100, KEYUP = 0x0101, CHAR = 0x0102, SYSKEYDOWN = 0x0104, SYSKEYUP = 0x0105, SYSCHAR = 0x0106,
			CTLCOLOREDIT = 0x0133, CTLCOLORLISTBOX = 0x0134, MOUSEMOVE = 0x0200, LBUTTONDOWN = 0x0201,
			LBUTTONUP = 0x0202, LBUTTONDBLCLK = 0x0203, RBUTTONDOWN = 0x0204, RBUTTONUP = 0x0205, RBUTTONDBLCLK = 0x0206,
			MBUTTONDOWN = 0x0207, MBUTTONUP = 0x0208, MBUTTONDBLCLK = 0x0209, PARENTNOTIFY = 0x0210, MOUSELEAVE = 0x02A3,
		}

		public static class User32
		{
			public const int WM_MOUSEENTER = 0x02A3;

			/// <summary>
			/// The int and uint msg overloads pass the same values; the ref overload lets the
			/// window write results back through wParam and lParam.
			/// </summary>
			[DllImport("user32.dll")] public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
			[DllImport("user32.dll")] public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam);
			[DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, int msg, ref int wParam, ref int lParam);
			/// <summary>
			/// The string goes to lParam as a pointer to UTF-16 text.
			/// </summary>
			[DllImport("user32.dll", CharSet = CharSet.Unicode)] public static extern IntPtr SendMessageW(IntPtr hWnd, int msg, int wParam, string lParam);
			/// <summary>
			/// Queues the message and returns at once, unlike SendMessage, which waits for the
			/// window procedure.
			/// </summary>
			[DllImport("user32.dll")] public static extern int PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
			/// <summary>
			/// A subclassing procedure forwards the messages it does not handle to the previous
			/// procedure, the value SetWindowLong returned.
			/// </summary>
			[DllImport("user32.dll")] public static extern IntPtr CallWindowProc(IntPtr prevWndProc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
			[DllImport("user32.dll")] public static extern IntPtr GetWindowLong(IntPtr hWnd, GWL index);
			/// <summary>
			/// Returns the previous value; this overload installs a managed procedure, the IntPtr
			/// one below restores a saved one.
			/// </summary>
			[DllImport("user32.dll")] public static extern IntPtr SetWindowLong(IntPtr hWnd, GWL index, WndProc newProc);
			[DllImport("user32.dll")] public static extern IntPtr SetWindowLong(IntPtr hWnd, GWL index, IntPtr newProc);
			[DllImport("user32.dll")] public static extern IntPtr GetWindow(IntPtr hWnd, GW cmd);
			[DllImport("user32.dll")] public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);
			[DllImport("user32.dll")] public static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);
			[DllImport("gdi32.dll")] public static extern int SetTextColor(IntPtr hdc, int color);
			[DllImport("gdi32.dll")] public static extern int SetBkColor(IntPtr hdc, int color);
			[DllImport("gdi32.dll")] public static extern IntPtr GetStockObject(int obj);
			[DllImport("user32.dll")] public static extern bool RedrawWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.LPStruct)] object lprcUpdate, HandleRef hrgnUpdate, int flags);
			[DllImport("user32.dll")] public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP flags);
			/// <summary>
			/// Returns a zero handle when the class cannot be found or the window cannot be
			/// created.
			/// </summary>
			[DllImport("user32.dll", CharSet = CharSet.Unicode)] public static extern IntPtr CreateWindowEx(WS_EX exStyle, string className, string windowName, WS style, int x, int y, int width, int height, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, [MarshalAs(UnmanagedType.AsAny)] object param);
			[DllImport("user32.dll")] public static extern IntPtr GetFocus();
			[DllImport("user32.dll")] public static extern IntPtr GetSysColorBrush(int index);
			/// <summary>
			/// The brush is owned by the caller and must be freed with DeleteObject; brushes from
			/// GetSysColorBrush and GetStockObject are shared and are not deleted.
			/// </summary>
			[DllImport("gdi32.dll")] public static extern IntPtr CreateSolidBrush(int color);
			[DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr hObject);
		}
	}
}
