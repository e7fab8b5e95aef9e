/*
 * Tests that the main window's tool windows send their changes and the edit buffer dump, and that
 * closed tool windows come back from the Window menu with their contents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELRODEX;
using RenviTra;
using Xunit;

namespace MELRODEX.Tests
{
	[Collection("Device")]
	public class MainWinTests
	{
		private readonly Device device;

		public MainWinTests(Device device)
		{
			this.device = device;
		}

		[Fact]
		public void TotalChangesReachTheDevice()
		{
			TotalWin total = device.Win<TotalWin>("totalWin");
			device.Run(() => total.InitPatchParms(39, 120, 0));
			List<string> sent = device.Sent(() => {
				Ui.Press(Ui.Get<Knob>(total, "LevelKnob"), Keys.Up);
				Ui.Get<ValUpDown>(total, "BpmUpDown").UpButton();
				Ui.Get<ComboBox>(total, "FunctionSel").SelectedIndex = 2;
			});
			// Level 39 rises to 40, 28 hex; BPM 120 rises to 121 and goes out as 121 - 40 = 81, 51
			// hex; function 2 goes at index 1 of the same group as BPM.
			Assert.Equal(new[] { "F0 7D 31 00 05 28 00 F7", "F0 7D 31 0B 00 51 00 F7", "F0 7D 31 0B 01 02 00 F7" }, sent);
			Assert.Equal("82", Ui.Get<ValUpDown>(total, "LevelUpDown").Text);
		}

		[Fact]
		public void CabinetChangesReachTheDeviceAndTurningItOnSendsTheDump()
		{
			CabiWin cabi = device.Win<CabiWin>("cabiWin");
			device.Run(() => cabi.InitPatchParms(new Patch.CabiParm()));
			OnOffButton onOff = Ui.Get<OnOffButton>(cabi, "ModOnOff");
			List<string> sent = device.Sent(() => {
				Ui.Click(onOff);
				Ui.Get<RadioButton>(cabi, "DepthL").Checked = true;
				Ui.Get<RadioButton>(cabi, "MicTypeCon").Checked = true;
				Ui.Press(Ui.Get<CabiCon>(cabi, "MicPosCon"), Keys.Right);
				Ui.Click(onOff);
			});
			// The dump carries the cabinet's values as the 4th to 7th values: on, then all zero.
			Assert.Equal("F0 7D 28", sent[0].Substring(0, 8));
			Assert.Equal("01 00 00 00 00 00 00 00", string.Join(" ", sent[0].Split(' '), 9, 8));
			Assert.Contains("F0 7D 31 07 04 02 00 F7", sent);
			// The last three are depth L at index 2, the condenser mic at index 3 and off at index
			// 0, sent with values 1, 1 and 0.
			Assert.Equal(new[] { "F0 7D 31 07 02 01 00 F7", "F0 7D 31 07 03 01 00 F7", "F0 7D 31 07 00 00 00 F7" },
				sent.GetRange(sent.Count - 3, 3));
		}

		[Fact]
		public void EditBufferDumpCarriesEveryWindowsValues()
		{
			Patch patch = new Patch();
			patch.Cabi.onoff = true;
			patch.Cabi.parm1 = 1;
			patch.Cabi.parm2 = 2;
			patch.Cabi.parm3 = 1;
			patch.Efx1OnOff = true;
			patch.Efx1Type = 1;
			patch.Efx1Parm = new[] { 60, 3, 2, 130 };
			device.Run(() => {
				device.Win<TotalWin>("totalWin").InitPatchParms(10, 250, 5);
				device.Win<CabiWin>("cabiWin").InitPatchParms(patch.Cabi);
				device.Win<WahWin>("wahWin").InitPatchParms(patch);
			});
			Patch kept = device.Win<Patch>("patch");
			kept.Arrm.target = 2;
			kept.Arrm.min = 4;
			kept.Arrm.max = 40;
			kept.Arrm.wave = 6;
			kept.Arrm.sync = 3;
			List<string> sent = device.Sent(() => device.Main.EditBufferDump());
			// Values go out as low and high 7-bit bytes: level 10 is 0A 00 and BPM 250 is 7A 01,
			// then come the function, the cabinet, the effect with parameter 4 as 130, 02 01, and
			// the five Arrm values.
			Assert.Equal(new[] { "F0 7D 28 0A 00 7A 01 05 00 01 00 01 00 02 00 01 00 01 00 01 00 3C 00 03 00 02 00 02 01"
				+ " 02 00 04 00 28 00 06 00 03 00 F7" }, sent);
		}

		[Fact]
		public void ClosedToolWindowsComeBackFromTheWindowMenuWithTheirState()
		{
			CommWin comm = device.Win<CommWin>("commWin");
			device.Run(() => comm.Comment.Text = "new strings");
			string[,] windows = { { "totalWin", "TotalMenu" }, { "cabiWin", "CabiMenu" }, { "wahWin", "WahMenu" }, { "commWin", "CommMenu" } };
			for (int i = 0; i < 4; i++)
			{
				Form win = device.Win<Form>(windows[i, 0]);
				device.Run(win.Close);
				// Closing hides a tool window instead of disposing it, so the menu can show it
				// again and the comment keeps its text.
				Assert.False(win.Visible);
				device.Run(device.Win<MenuItem>(windows[i, 1]).PerformClick);
				Assert.True(win.Visible);
			}
			Assert.Equal("new strings", comm.Comment.Text);
			// SC_CLOSE with the low bits the system sets, as a double click on the window's icon sends.
			foreach (string name in new[] { "totalWin", "cabiWin", "commWin" })
			{
				Form win = device.Win<Form>(name);
				device.Run(() => Ui.Call(win, "WndProc", Message.Create(win.Handle, 0x112, (IntPtr)0xF063, IntPtr.Zero)));
				// The window is hidden, not disposed, and is shown again for the next test.
				Assert.False(win.IsDisposed || win.Visible);
				device.Run(win.Show);
			}
		}
	}
}
