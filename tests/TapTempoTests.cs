/*
 * Taps tempo with the T key on the total window's level knob and checks the resulting BPM and the
 * message it sends, timing the taps with real sleeps.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MELRODEX;
using RenviTra;
using Xunit;

namespace MELRODEX.Tests
{
	[Collection("Device")]
	public class TapTempoTests
	{
		private readonly Device device;
		private readonly TotalWin total;

		public TapTempoTests(Device device)
		{
			this.device = device;
			total = device.Win<TotalWin>("totalWin");
		}

		/// <summary>
		/// Presses T on the level knob, as the keyboard hands it on; true when it went no further.
		/// </summary>
		private bool Tap()
		{
			bool handled = false;
			Knob knob = Ui.Get<Knob>(total, "LevelKnob");
			// A WM_KEYDOWN passed through ProcessKeyMessage takes the key path of a real press.
			device.Run(() => handled = (bool)Ui.Call(knob, "ProcessKeyMessage", Message.Create(knob.Handle, 0x100, (IntPtr)Keys.T, IntPtr.Zero)));
			return handled;
		}

		[Fact]
		public void TapsHalfASecondApartGiveAbout120BpmAndAPauseStartsAgain()
		{
			device.Run(() => total.InitPatchParms(39, 60, 0));
			List<string> sent = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				if (i > 0)
					Thread.Sleep(500);
				sent.AddRange(device.Sent(() => Assert.True(Tap())));
			}
			// Taps 500 ms apart give 60000 / 500 = 120 BPM; the range allows for timing slack.
			Assert.InRange(total.BPM, 100, 125);
			Assert.Equal(total.BPM.ToString(), Ui.Get<ValUpDown>(total, "BpmUpDown").Text);
			Assert.Equal("F0 7D 31 0B 00 " + (total.BPM - 40).ToString("X2") + " 00 F7", sent[3]);
			// After a pause over two seconds tapping starts over, so two taps 300 ms apart give
			// 200 BPM.
			Thread.Sleep(2100);
			Tap();
			Thread.Sleep(300);
			Tap();
			Assert.InRange(total.BPM, 170, 210);
		}
	}
}
