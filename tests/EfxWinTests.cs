/*
 * Tests the wah window against the device log. Load shows a patch without sending, and each change
 * sends F0 7D 31 02, an index and a value as low and high 7-bit bytes; the type goes at index 1,
 * on/off at 0 and parameter n at n + 1.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MELRODEX;
using RenviTra;
using Xunit;

namespace MELRODEX.Tests
{
	[Collection("Device")]
	public class EfxWinTests
	{
		private readonly Device device;
		private readonly WahWin wah;

		public EfxWinTests(Device device)
		{
			this.device = device;
			wah = device.Win<WahWin>("wahWin");
		}

		private static Patch WahPatch(int type, params int[] parms)
		{
			Patch patch = new Patch();
			patch.Efx1OnOff = true;
			patch.Efx1Type = type;
			patch.Efx1Parm = parms;
			return patch;
		}

		private void Load(int type, params int[] parms)
		{
			Patch patch = WahPatch(type, parms);
			device.Run(() => wah.InitPatchParms(patch));
		}

		[Fact]
		public void InitPatchParmsShowsThePatchAndSendsNothing()
		{
			// Starts from type 0 so that loading type 1 is a change, which still must send
			// nothing.
			Load(0, 0, 0, 0, 0);
			Patch patch = WahPatch(1, 60, 3, 2, 130);
			List<string> sent = device.Sent(() => wah.InitPatchParms(patch));
			Assert.Empty(sent);
			Assert.Equal("Tremolo", Ui.Get<ComboBox>(wah, "TypeSelector").Text);
			Assert.Equal(130, Ui.Get<Knob>(wah, "ParmKnob4").Value);
			Assert.Equal("Square", Ui.Get<ValUpDown>(wah, "ValUpDown3").Text);
			Assert.True(Ui.Get<Knob>(wah, "ParmKnob1").Enabled);
		}

		[Fact]
		public void ChoosingATypeRelabelsTheKnobsAndSendsTheType()
		{
			Load(0, 1, 0, 0, 0);
			CheckBox route = device.Win<CheckBox>("WahRoute");
			Assert.True(route.Enabled && route.Checked);
			List<string> sent = device.Sent(() => Ui.Get<ComboBox>(wah, "TypeSelector").SelectedIndex = 1);
			Assert.Equal(new[] { "F0 7D 31 02 01 01 00 F7" }, sent);
			Assert.Equal("Attack", Ui.Get<Label>(wah, "ParmLabel4").Text);
			Assert.Equal(250, Ui.Get<Knob>(wah, "ParmKnob4").Maximum);
			Assert.Equal("200ms", Ui.Get<ValUpDown>(wah, "ValUpDown4").Text);
			// The routing box is enabled with type 0 and disabled once type 1 is chosen.
			Assert.False(route.Enabled);
		}

		[Fact]
		public void KnobsUpDownsAndOnOffReachTheDevice()
		{
			Load(1, 50, 9, 0, 200);
			ValUpDown rate = Ui.Get<ValUpDown>(wah, "ValUpDown2");
			List<string> sent = device.Sent(() => {
				Ui.Press(Ui.Get<Knob>(wah, "ParmKnob4"), Keys.Up);
				rate.Text = "20Hz";
				Ui.Click(Ui.Get<OnOffButton>(wah, "ModOnOff"));
			});
			// 201 doesn't fit one 7-bit byte: it goes out as 49 01.
			Assert.Equal(new[] { "F0 7D 31 02 05 49 01 F7", "F0 7D 31 02 03 13 00 F7", "F0 7D 31 02 00 00 00 F7" }, sent);
			// Rate is shown one above its stored value: "20Hz" was sent as 13 hex, that is 19, and
			// the knob holds 19.
			Assert.Equal(201, Ui.Get<ValUpDown>(wah, "ValUpDown4").Value);
			Assert.Equal(19, Ui.Get<Knob>(wah, "ParmKnob2").Value);
			// Turning the effect off disables its knobs.
			Assert.False(Ui.Get<Knob>(wah, "ParmKnob1").Enabled);
		}

		[Fact]
		public void TheRoutingControlSwitchesTheRoutedType()
		{
			Load(0, 1, 0, 0, 0);
			CheckBox route = device.Win<CheckBox>("WahRoute");
			// Parm1 was 1, After; the click sets it to 0, Before, and sends it at index 2.
			List<string> sent = device.Sent(() => Ui.Click(route));
			Assert.Equal(new[] { "F0 7D 31 02 02 00 00 F7" }, sent);
			Assert.Equal(0, wah.Parm1);
			Assert.Equal("Before", Ui.Get<ValUpDown>(wah, "ValUpDown1").Text);
		}
	}
}
