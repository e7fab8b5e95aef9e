using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WinMM.Midi
{
	/// <summary>
	/// A MIDI output device opened through winmm.dll. Messages go out whole, as SysEx.
	/// </summary>
	public class MidiOut
	{
		[DllImport("winmm.dll")]
		private static extern int midiOutGetDevCaps(IntPtr deviceID, ref MidiOutCaps caps, int sizeOfMidiOutCaps);

		[DllImport("winmm.dll")]
		private static extern int midiOutOpen(out IntPtr handle, int deviceID, IntPtr callback, IntPtr instance, int flags);

		[DllImport("winmm.dll")]
		private static extern int midiOutPrepareHeader(IntPtr handle, IntPtr header, int sizeOfMidiHeader);

		[DllImport("winmm.dll")]
		private static extern int midiOutLongMsg(IntPtr handle, IntPtr header, int sizeOfMidiHeader);

		[DllImport("winmm.dll")]
		private static extern int midiOutUnprepareHeader(IntPtr handle, IntPtr header, int sizeOfMidiHeader);

		[DllImport("winmm.dll")]
		private static extern int midiOutClose(IntPtr handle);

		// MIDIERR_STILLPLAYING: the device has not finished with the buffer yet.
		private const int StillPlaying = 65;

		private IntPtr handle;

		/// <summary>
		/// The device's name; empty when it could not be opened.
		/// </summary>
		public readonly string Name = "";

		/// <summary>
		/// Opens output device deviceID; when that fails, Send does nothing.
		/// </summary>
		public MidiOut(int deviceID)
		{
			MidiOutCaps caps = new MidiOutCaps();
			if (midiOutGetDevCaps((IntPtr)deviceID, ref caps, Marshal.SizeOf(caps)) == 0
				&& midiOutOpen(out handle, deviceID, IntPtr.Zero, IntPtr.Zero, 0) == 0)
			{
				Name = Encoding.Default.GetString(caps.szPname).TrimEnd('\0');
			}
		}

		/// <summary>
		/// Sends msg as one long message and waits until the device has taken it.
		/// </summary>
		public void Send(byte[] msg)
		{
			if (handle == IntPtr.Zero)
			{
				return;
			}
			MidiHeader header = new MidiHeader();
			int size = Marshal.SizeOf(header);
			header.data = Marshal.AllocHGlobal(msg.Length);
			header.bufferLength = msg.Length;
			header.bytesRecorded = msg.Length;
			Marshal.Copy(msg, 0, header.data, msg.Length);
			// The header must stay at one address from prepare to unprepare.
			IntPtr ptr = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(header, ptr, false);
			midiOutPrepareHeader(handle, ptr, size);
			midiOutLongMsg(handle, ptr, size);
			while (midiOutUnprepareHeader(handle, ptr, size) == StillPlaying)
			{
				System.Threading.Thread.Sleep(1);
			}
			Marshal.FreeHGlobal(ptr);
			Marshal.FreeHGlobal(header.data);
		}

		public void Close()
		{
			if (handle != IntPtr.Zero)
			{
				midiOutClose(handle);
				handle = IntPtr.Zero;
			}
		}
	}
}
