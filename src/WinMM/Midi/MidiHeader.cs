/*
 * Plain C# struct, so fields marshal in declared order; reservedArray marshals inline as exactly
 * eight pointer-sized slots.
 */
using System;
using System.Runtime.InteropServices;

namespace WinMM.Midi
{
	internal struct MidiHeader
	{
		public IntPtr data;

		public int bufferLength;

		public int bytesRecorded;

		public IntPtr user;

		public int flags;

		public IntPtr next;

		public IntPtr reserved;

		public int offset;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public IntPtr[] reservedArray;
	}
}
