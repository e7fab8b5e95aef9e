using System;
using System.Runtime.InteropServices;

namespace WinMM.Midi
{
	/// <summary>
	/// Mirrors the native MIDI buffer header; field order and sizes must not change.
	/// </summary>
	internal struct MidiHeader
	{
		public IntPtr data;

		public int bufferLength;

		public int bytesRecorded;

		public int user;

		public int flags;

		public IntPtr next;

		public int reserved;

		public int offset;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] reservedArray;
	}
}
