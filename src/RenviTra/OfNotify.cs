/*
 * Places an NMHDR at offset 0, then two pointers at offsets 12 and 16.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviTra
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct OfNotify
	{
		[FieldOffset(0)]
		public NMHDR hdr;

		[FieldOffset(12)]
		public IntPtr ipOfn;

		[FieldOffset(16)]
		public IntPtr ipFile;
	}
}
