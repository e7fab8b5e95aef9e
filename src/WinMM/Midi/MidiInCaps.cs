/*
 * szPname marshals as a fixed 32-byte inline array, so the name arrives as raw bytes.
 */
using System.Runtime.InteropServices;

namespace WinMM.Midi
{
	public struct MidiInCaps
	{
		public short wMid;

		public short wPid;

		public int vDriverVersion;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] szPname;

		public int dwSupport;
	}
}
