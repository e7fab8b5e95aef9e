/*
 * Same leading fields as MidiInCaps, including the 32-byte szPname, then four shorts and
 * dwSupport.
 */
using System.Runtime.InteropServices;

namespace WinMM.Midi
{
	public struct MidiOutCaps
	{
		public short wMid;

		public short wPid;

		public int vDriverVersion;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] szPname;

		public short wTechnology;

		public short wVoices;

		public short wNotes;

		public short wChannelMask;

		public int dwSupport;
	}
}
