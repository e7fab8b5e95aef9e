/*
 * Checks the Arrm dialog against the main window's patch. The test stores Arrm settings and wah
 * parameters, opens the dialog on the window thread, then reads its targets, its settings, and the
 * enabled state and range of its controls.
 */
using System.Windows.Forms;
using MELRODEX;
using RenviTra;
using Xunit;

namespace MELRODEX.Tests
{
	[Collection("Device")]
	public class ArrmTests
	{
		private readonly Device device;

		public ArrmTests(Device device)
		{
			this.device = device;
		}

		[Fact]
		public void SettingsRoundTripAndTheTargetEnablesTheControlsWithItsRange()
		{
			Patch wah = new Patch();
			wah.Efx1Parm = new[] { 0, 10, 5, 12 };
			Patch.ArrmParm par = new Patch.ArrmParm();
			par.target = 3;
			par.min = 2;
			par.max = 8;
			par.wave = 6;
			par.sync = 4;
			// Stored before NewArrm runs, so the dialog starts from these values and ArrmPar can
			// be compared with them.
			device.Win<Patch>("patch").Arrm = par;
			Arrm arrm = null;
			Patch.ArrmParm back = new Patch.ArrmParm();
			device.Run(() => {
				device.Win<WahWin>("wahWin").InitPatchParms(wah);
				arrm = device.Main.NewArrm();
				back = arrm.ArrmPar;
			});
			Assert.Equal(new[] { "Off", "Frequency", "Resonance" }, new[] {
				arrm.Target.Items[0].ToString(), arrm.Target.Items[1].ToString(), arrm.Target.Items[2].ToString() });
			Assert.Equal(par, back);
			Control[] controls = { Ui.Get<ValUpDown>(arrm, "Min"), Ui.Get<ValUpDown>(arrm, "Max"),
				Ui.Get<ComboBox>(arrm, "WaveType"), Ui.Get<ComboBox>(arrm, "WaveSync") };
			// Target 0, Off, disables all four controls; target 1 enables them.
			device.Run(() => arrm.Target.SelectedIndex = 0);
			Assert.All(controls, c => Assert.False(c.Enabled));
			device.Run(() => arrm.Target.SelectedIndex = 1);
			Assert.All(controls, c => Assert.True(c.Enabled));
			ValUpDown max = Ui.Get<ValUpDown>(arrm, "Max");
			Assert.Equal(49, max.Max);
			Assert.Equal("50", max.Text);
			device.Run(arrm.Dispose);
		}
	}
}
