/*
 * Declares a value type whose fields follow the order of the Win32 OPENFILENAME record used by the
 * common open and save dialogs, with strings and buffers as raw pointers, plus a delegate type for
 * its hook field.
 */
using System;

namespace RenviTra
{
	internal delegate IntPtr OfnHookProc(IntPtr hWnd, ushort msg, int wParam, int lParam);

	internal struct OpenFileName
	{
		public int lStructSize;

		public IntPtr hwndOwner;

		public IntPtr hInstance;

		public IntPtr lpstrFilter;

		public IntPtr lpstrCustomFilter;

		public int nMaxCustFilter;

		public int nFilterIndex;

		public IntPtr lpstrFile;

		public int nMaxFile;

		public IntPtr lpstrFileTitle;

		public int nMaxFileTitle;

		public IntPtr lpstrInitialDir;

		public IntPtr lpstrTitle;

		public int Flags;

		public short nFileOffset;

		public short nFileExtension;

		public IntPtr lpstrDefExt;

		public int lCustData;

		public OfnHookProc lpfnHook;

		public IntPtr lpTemplateName;

		public IntPtr pvReserved;

		public int dwReserved;

		public int FlagsEx;
	}
}
