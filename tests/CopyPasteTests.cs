/*
 * Tests copying the cabinet and the pedal function as text and pasting it back. Set loads both
 * windows on the window thread, with fixed 39 and 120 as the first two values of the total window.
 */
using System.Collections.Generic;
using MELRODEX;
using Xunit;

namespace MELRODEX.Tests
{
	[Collection("Device")]
	public class CopyPasteTests
	{
		private readonly Device device;
		private readonly CabiWin cabi;
		private readonly TotalWin total;

		public CopyPasteTests(Device device)
		{
			this.device = device;
			cabi = device.Win<CabiWin>("cabiWin");
			total = device.Win<TotalWin>("totalWin");
		}

		private void Set(bool on, int micType, int micPosition, int depth, int function)
		{
			Patch.CabiParm parm = new Patch.CabiParm();
			parm.onoff = on;
			parm.parm1 = micType;
			parm.parm2 = micPosition;
			parm.parm3 = depth;
			device.Run(() => {
				cabi.InitPatchParms(parm);
				total.InitPatchParms(39, 120, function);
			});
		}

		[Fact]
		public void CopyChangeAndPasteRestoresTheCabinetAndThePedalFunction()
		{
			Set(true, 1, 2, 1, 2);
			string text = null;
			device.Run(() => text = device.Main.CopyText());
			// The words come in the order on/off, depth, mic position, mic type: depth 1 is
			// middle, position 2 is edge, type 1 is Condenser, and function 2 is Delay TAP.
			Assert.Equal("  Cabi { on  , middle , edge , Condenser }\n  PedalFunc { Delay TAP }\n", text);
			Set(false, 0, 0, 0, 5);
			// Pasting sends one message, beginning like the edit buffer dump.
			List<string> sent = device.Sent(() => device.Main.PasteText(text));
			Assert.Single(sent);
			Assert.StartsWith("F0 7D 28 ", sent[0]);
			Assert.True(cabi.OnOff);
			Assert.Equal(new[] { 1, 2, 1, 2 }, new[] { cabi.MicType, cabi.MicPosition, cabi.Depth, total.Function });
		}

		[Fact]
		public void PasteAppliesTheLinesItKnowsAndLeavesOutWhatItOnlyReadsAsZero()
		{
			Set(true, 1, 0, 0, 0);
			// The Amp line is ignored; large sets depth 2, middle sets position 1, and Bypass
			// OnOff sets function 5.
			device.Run(() => device.Main.PasteText("  Amp { Clean }\n  Cabi { off , large , middle , Dynamic }\n  PedalFunc { Bypass OnOff }\n"));
			Assert.False(cabi.OnOff);
			Assert.Equal(new[] { 0, 1, 2, 5 }, new[] { cabi.MicType, cabi.MicPosition, cabi.Depth, total.Function });
			// Parsed onto a cabinet that is on with the condenser mic, off and Dynamic still take.
			Patch.CabiParm parm = new Patch.CabiParm();
			parm.onoff = true;
			parm.parm1 = 1;
			cabi.ParseClipStr(" off , large , middle , Dynamic ", ref parm);
			Assert.False(parm.onoff);
			Assert.Equal(0, parm.parm1);
		}
	}
}
