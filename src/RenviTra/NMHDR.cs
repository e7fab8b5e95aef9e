/*
 * Lays out a window handle, id and code at byte offsets 0, 4 and 8.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTra
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct NMHDR
	{
		[FieldOffset(0)]
		public IntPtr hWndFrom;

		[FieldOffset(4)]
		public ushort idFrom;

		[FieldOffset(8)]
		public ushort code;
	}
}
