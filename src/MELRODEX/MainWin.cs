using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using WinMM.Midi;

namespace MELRODEX
{
	/// <summary>
	/// Main window. It opens the MIDI out, owns the tool windows, and sends their changes to the
	/// device as SysEx: F0 7D 31 mod par lo hi F7 for one value, F0 7D 28 (lo hi)... F7 for the
	/// edit buffer, each value split into two 7-bit bytes. 7D is MIDI's non-commercial maker id.
	/// </summary>
	public class MainWin : System.Windows.Forms.Form
	{
		internal static MainWin FMainWin;

		internal FxInfo info;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem EditMenu;
		private System.Windows.Forms.MenuItem CopyMenu;
		private System.Windows.Forms.MenuItem PasteMenu;
		private System.Windows.Forms.MenuItem ArrmMenu;
		private System.Windows.Forms.MenuItem WindowMenu;
		private System.Windows.Forms.MenuItem TotalMenu;
		private System.Windows.Forms.MenuItem CabiMenu;
		private System.Windows.Forms.MenuItem WahMenu;
		private System.Windows.Forms.MenuItem CommMenu;
		private System.Windows.Forms.Label MidiName;
		private System.Windows.Forms.CheckBox WahRoute;
		private System.ComponentModel.IContainer components = null;

		private MidiOut midiOut;
		private TotalWin totalWin;
		private CabiWin cabiWin;
		private WahWin wahWin;
		private CommWin commWin;
		// The current patch; the windows store their values into it, and it keeps the ARRM values.
		private Patch patch = new Patch();

		[STAThread]
		static void Main()
		{
			Application.Run(new MainWin());
		}

		public MainWin()
		{
			// Set first: the tool windows call back into it while they are created.
			FMainWin = this;
			InitializeComponent();
			info = new FxInfo();
			midiOut = new MidiOut(0);
			MidiName.Text = "MIDI Out: " + midiOut.Name;
			totalWin = new TotalWin();
			cabiWin = new CabiWin();
			wahWin = new WahWin();
			commWin = new CommWin();
			// The tool windows stand in a column at the right of this one.
			int y = Top;
			foreach(Form win in new Form[] { totalWin, cabiWin, wahWin, commWin }) {
				win.Owner = this;
				win.FormClosing += new FormClosingEventHandler(this.ToolWin_FormClosing);
				win.Location = new Point(Right, y);
				// A window manager's frame can be taller than the form reckons its own.
				y += win.Height + SystemInformation.CaptionHeight;
				win.Show();
			}
			// The starting patch: the Total values its designer shows, the rest at their first
			// choices.
			patch.PatchLevel = 39;
			patch.Tempo = 120;
			for(int i=0; i<4; i++)
				patch.Efx1Parm[i] = info.modules[2].types[0].parm[i].init;
			totalWin.InitPatchParms(patch.PatchLevel, patch.Tempo, patch.PedalFunction);
			cabiWin.InitPatchParms(patch.Cabi);
			wahWin.InitPatchParms(patch);
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.EditMenu = new System.Windows.Forms.MenuItem();
			this.CopyMenu = new System.Windows.Forms.MenuItem();
			this.PasteMenu = new System.Windows.Forms.MenuItem();
			this.ArrmMenu = new System.Windows.Forms.MenuItem();
			this.WindowMenu = new System.Windows.Forms.MenuItem();
			this.TotalMenu = new System.Windows.Forms.MenuItem();
			this.CabiMenu = new System.Windows.Forms.MenuItem();
			this.WahMenu = new System.Windows.Forms.MenuItem();
			this.CommMenu = new System.Windows.Forms.MenuItem();
			this.MidiName = new System.Windows.Forms.Label();
			this.WahRoute = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.EditMenu, this.WindowMenu });
			this.EditMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.CopyMenu, this.PasteMenu, this.ArrmMenu });
			this.EditMenu.Text = "&Edit";
			this.CopyMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.CopyMenu.Text = "&Copy";
			this.CopyMenu.Click += new System.EventHandler(this.CopyMenu_Click);
			this.PasteMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.PasteMenu.Text = "&Paste";
			this.PasteMenu.Click += new System.EventHandler(this.PasteMenu_Click);
			this.ArrmMenu.Text = "&ARRM RTM Setting...";
			this.ArrmMenu.Click += new System.EventHandler(this.ArrmMenu_Click);
			this.WindowMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.TotalMenu, this.CabiMenu, this.WahMenu, this.CommMenu });
			this.WindowMenu.Text = "&Window";
			this.TotalMenu.Text = "&Total";
			this.TotalMenu.Click += new System.EventHandler(this.TotalMenu_Click);
			this.CabiMenu.Text = "&Cabinet";
			this.CabiMenu.Click += new System.EventHandler(this.CabiMenu_Click);
			this.WahMenu.Text = "&Wah/EFX1";
			this.WahMenu.Click += new System.EventHandler(this.WahMenu_Click);
			this.CommMenu.Text = "C&omment";
			this.CommMenu.Click += new System.EventHandler(this.CommMenu_Click);
			this.MidiName.Location = new System.Drawing.Point(8, 8);
			this.MidiName.Name = "MidiName";
			this.MidiName.Size = new System.Drawing.Size(240, 16);
			this.MidiName.TabIndex = 0;
			this.WahRoute.Enabled = false;
			this.WahRoute.Location = new System.Drawing.Point(8, 28);
			this.WahRoute.Name = "WahRoute";
			this.WahRoute.Size = new System.Drawing.Size(240, 20);
			this.WahRoute.TabIndex = 1;
			this.WahRoute.Text = "Wah/EFX1 after PRE-AMP";
			this.WahRoute.Click += new System.EventHandler(this.WahRoute_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 56);
			this.Controls.Add(this.WahRoute);
			this.Controls.Add(this.MidiName);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			// Far enough in that the ARRM dialog, centred on this smaller window, stands whole on the
			// screen.
			this.Location = new System.Drawing.Point(40, 80);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "MainWin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Patch Editor";
			this.ResumeLayout(false);
		}

		protected override void OnClosed(EventArgs e)
		{
			midiOut.Close();
			base.OnClosed(e);
		}

		/// <summary>
		/// Sends one value: F0 7D 31 mod par (val &amp; 7F) (val &gt;&gt; 7) F7.
		/// </summary>
		public void ParChange(int mod, int par, int val)
		{
			midiOut.Send(new byte[] { 0xF0, 0x7D, 0x31, (byte)mod, (byte)par, (byte)(val & 0x7F), (byte)(val >> 7), 0xF7 });
		}

		/// <summary>
		/// Gathers the current patch from every window and sends it whole: F0 7D 28, each value in
		/// the order Patch declares them as two 7-bit bytes, F7.
		/// </summary>
		public void EditBufferDump()
		{
			totalWin.GetCurParms(patch);
			cabiWin.GetCurParms(patch);
			wahWin.GetCurParms(patch);
			int[] values = {
				patch.PatchLevel, patch.Tempo, patch.PedalFunction,
				patch.Cabi.onoff ? 1 : 0, patch.Cabi.parm1, patch.Cabi.parm2, patch.Cabi.parm3,
				patch.Efx1OnOff ? 1 : 0, patch.Efx1Type,
				patch.Efx1Parm[0], patch.Efx1Parm[1], patch.Efx1Parm[2], patch.Efx1Parm[3],
				patch.Arrm.target, patch.Arrm.min, patch.Arrm.max, patch.Arrm.wave, patch.Arrm.sync };
			byte[] msg = new byte[values.Length * 2 + 4];
			msg[0] = 0xF0;
			msg[1] = 0x7D;
			msg[2] = 0x28;
			for(int i=0; i<values.Length; i++) {
				msg[3 + i * 2] = (byte)(values[i] & 0x7F);
				msg[4 + i * 2] = (byte)(values[i] >> 7);
			}
			msg[msg.Length - 1] = 0xF7;
			midiOut.Send(msg);
		}

		/// <summary>
		/// Shows where Wah/EFX1 stands against the pre-amp: unchecked before, checked after,
		/// disabled when its type has nothing to choose.
		/// </summary>
		internal void WahRouting(WahWin.Routing rt)
		{
			WahRoute.Enabled = rt != WahWin.Routing.NotRouting;
			WahRoute.Checked = rt == WahWin.Routing.After;
		}

		private void WahRoute_Click(object sender, EventArgs e)
		{
			int val = WahRoute.Checked ? 1 : 0;
			wahWin.SetRouting(val);
			// The routing is the first parameter of Wah/EFX1.
			ParChange(2, 2, val);
		}

		private void CopyMenu_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(CopyText());
		}

		private void PasteMenu_Click(object sender, EventArgs e)
		{
			PasteText(Clipboard.GetText());
		}

		/// <summary>
		/// The patch as text, a line of the form "  Name { ... }" for the cabinet and one for the
		/// pedal function.
		/// </summary>
		internal string CopyText()
		{
			totalWin.GetCurParms(patch);
			cabiWin.GetCurParms(patch);
			StringBuilder sb = new StringBuilder();
			cabiWin.MakeClipStr(patch, sb);
			sb.AppendFormat("  PedalFunc {{ {0} }}\n", totalWin.GetPFuncStr(patch.PedalFunction));
			return sb.ToString();
		}

		/// <summary>
		/// Loads the lines of CopyText's form into the Cabinet and Total windows and sends the edit
		/// buffer; a line it doesn't know is skipped.
		/// </summary>
		internal void PasteText(string text)
		{
			totalWin.GetCurParms(patch);
			cabiWin.GetCurParms(patch);
			foreach(string line in text.Split('\n')) {
				int open = line.IndexOf('{');
				int close = line.LastIndexOf('}');
				if(open < 0 || close < open)
					continue;
				string name = line.Substring(0, open).Trim();
				string body = line.Substring(open + 1, close - open - 1);
				if(name == "Cabi") {
					// On a fresh parm, a field the text leaves out or doesn't know reads as zero.
					Patch.CabiParm cabi = new Patch.CabiParm();
					cabiWin.ParseClipStr(body, ref cabi);
					patch.Cabi = cabi;
				} else if(name == "PedalFunc") {
					totalWin.ParsePFunc(body, patch);
				}
			}
			cabiWin.InitPatchParms(patch.Cabi);
			totalWin.InitPatchParms(patch.PatchLevel, patch.Tempo, patch.PedalFunction);
			EditBufferDump();
		}

		private void ArrmMenu_Click(object sender, EventArgs e)
		{
			using(Arrm arrm = NewArrm()) {
				arrm.ShowDialog(this);
				patch.Arrm = arrm.ArrmPar;
			}
			EditBufferDump();
		}

		/// <summary>
		/// The ARRM dialog set from the patch, its Target list holding Off and then each parameter
		/// of the Wah/EFX1 window's current type that ARRM can modulate.
		/// </summary>
		internal Arrm NewArrm()
		{
			Arrm arrm = new Arrm();
			wahWin.GetCurParms(patch);
			FxParm[] parm = info.modules[2].types[patch.Efx1Type].parm;
			// Off points at a real parameter too: the dialog reads it before it looks at the index.
			arrm.Target.Items.Add(new RtmTarget(0, 2, patch.Efx1Type, 0, "Off"));
			for(int p=0; p<parm.Length; p++) {
				if(parm[p].rtm_max > 0)
					arrm.Target.Items.Add(new RtmTarget(p + 1, 2, patch.Efx1Type, p, parm[p].name));
			}
			arrm.ArrmPar = patch.Arrm;
			return arrm;
		}

		/// <summary>
		/// A tool window the user closes only hides, so it keeps its state. Under Mono a window
		/// manager's close comes as WM_CLOSE, past the SC_CLOSE the windows' WndProc hides on.
		/// </summary>
		private void ToolWin_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(e.CloseReason == CloseReason.UserClosing) {
				e.Cancel = true;
				((Form)sender).Hide();
			}
		}

		// The tool windows hide when closed; these show them again.
		private void TotalMenu_Click(object sender, EventArgs e) { totalWin.Show(); }
		private void CabiMenu_Click(object sender, EventArgs e) { cabiWin.Show(); }
		private void WahMenu_Click(object sender, EventArgs e) { wahWin.Show(); }
		private void CommMenu_Click(object sender, EventArgs e) { commWin.Show(); }
	}
}
