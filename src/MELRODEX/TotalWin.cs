/*
 * Shows a patch's level, tempo and pedal function, and reports each user change through
 * MainWin.FMainWin.ParChange. Level has a knob and a number box kept in step. BPM is clamped to
 * 40–250 and can be tapped in with the T key. The function is picked from a fixed list of sixteen
 * entries. The property setters and InitPatchParms detach the control handlers while they write,
 * so programmatic updates do not echo back as ParChange calls, and GetCurParms copies the values
 * into a Patch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using RenviTra;

namespace MELRODEX
{
	public class TotalWin : TGrWin
	{
		/// <summary>
		/// Holds the most recently constructed window, since the constructor overwrites it each
		/// time.
		/// </summary>
		internal static TotalWin FTotalWin;

		private Label label1;

		private Label label2;

		private Label label3;

		private Knob LevelKnob;

		private ValUpDown LevelUpDown;

		private ValUpDown BpmUpDown;

		private ComboBox FunctionSel;

		private IContainer components = null;

		/// <summary>
		/// Ring buffer of the last four tap times in TickCount milliseconds; tapPoint is the next
		/// slot to write, which is also the oldest stored tap.
		/// </summary>
		private int[] tapTimes = new int[4];

		/// <summary>
		/// Number of intervals averaged, capped at 4.
		/// </summary>
		private int tapCount = 0;

		private int tapPoint = 0;

		/// <summary>
		/// TickCount of the previous tap, used to spot a pause of 2000 ms or more.
		/// </summary>
		private int prevTime;

		private int _Level;

		private int _BPM;

		private int _Function;

		/// <summary>
		/// A new value moves both the knob and the number box with their handlers detached, so no
		/// ParChange is sent; an equal value is ignored.
		/// </summary>
		public int Level
		{
			get
			{
				return _Level;
			}
			set
			{
				if (value != _Level)
				{
					_Level = value;
					LevelKnob.ValueChanged -= LevelKnob_ValueChanged;
					LevelUpDown.OnValueChanged -= LevelUpDown_OnValueChanged;
					LevelKnob.Value = value;
					LevelUpDown.Value = value;
					LevelKnob.ValueChanged += LevelKnob_ValueChanged;
					LevelUpDown.OnValueChanged += LevelUpDown_OnValueChanged;
				}
			}
		}

		public int BPM
		{
			get
			{
				return _BPM;
			}
			set
			{
				// Clamped before comparing, so 300 becomes 250, and a repeat of the stored value
				// does nothing.
				if (value < 40)
				{
					value = 40;
				}
				if (value > 250)
				{
					value = 250;
				}
				if (value != _BPM)
				{
					_BPM = value;
					BpmUpDown.OnValueChanged -= BpmUpDown_ValueChanged;
					BpmUpDown.Value = value;
					BpmUpDown.OnValueChanged += BpmUpDown_ValueChanged;
				}
			}
		}

		public int Function
		{
			get
			{
				return _Function;
			}
			set
			{
				if (value != _Function)
				{
					_Function = value;
					FunctionSel.SelectedIndexChanged -= FunctionSel_SelectedIndexChanged;
					// Values outside -1 to 15 make SelectedIndex throw.
					FunctionSel.SelectedIndex = value;
					FunctionSel.SelectedIndexChanged += FunctionSel_SelectedIndexChanged;
				}
			}
		}

		public TotalWin()
		{
			InitializeComponent();
			FTotalWin = this;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ResourceManager resourceManager = new ResourceManager(typeof(TotalWin));
			label1 = new Label();
			label2 = new Label();
			LevelKnob = new Knob();
			BpmUpDown = new ValUpDown();
			LevelUpDown = new ValUpDown();
			label3 = new Label();
			FunctionSel = new ComboBox();
			SuspendLayout();
			label1.BackColor = Color.Transparent;
			label1.Font = new Font("Arial Black", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label1.ForeColor = Color.White;
			label1.Location = new Point(64, 8);
			label1.Name = "label1";
			label1.Size = new Size(40, 20);
			label1.TabIndex = 0;
			label1.Text = "BPM";
			label2.BackColor = Color.Transparent;
			label2.Font = new Font("Arial Black", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label2.ForeColor = Color.White;
			label2.Location = new Point(12, 8);
			label2.Name = "label2";
			label2.Size = new Size(44, 20);
			label2.TabIndex = 3;
			label2.Text = "LEVEL";
			LevelKnob.BackColor = Color.Transparent;
			LevelKnob.BackgroundImage = (Image)resourceManager.GetObject("LevelKnob.BackgroundImage");
			LevelKnob.ForeColor = Color.Black;
			LevelKnob.ImeMode = ImeMode.On;
			LevelKnob.LargeChange = 5;
			LevelKnob.LineSize = 2f;
			LevelKnob.Location = new Point(8, 20);
			LevelKnob.MarkBehind = 55f;
			LevelKnob.MarkerSize = 80f;
			LevelKnob.Maximum = 49;
			LevelKnob.Minimum = 0;
			LevelKnob.Name = "LevelKnob";
			LevelKnob.OuterBehind = 0f;
			LevelKnob.OuterColor = Color.Gold;
			LevelKnob.OuterImage = (Bitmap)resourceManager.GetObject("LevelKnob.OuterImage");
			LevelKnob.OuterPie = true;
			LevelKnob.PosMarker = ePosMarker.Line;
			LevelKnob.ShowLargeScale = false;
			LevelKnob.ShowSmallScale = false;
			LevelKnob.Size = new Size(50, 50);
			LevelKnob.SmallChange = 1;
			LevelKnob.TabIndex = 4;
			LevelKnob.Value = 39;
			LevelKnob.Click += LevelKnob_Click;
			LevelKnob.ValueChanged += LevelKnob_ValueChanged;
			BpmUpDown.BackColor = Color.Black;
			BpmUpDown.BorderStyle = BorderStyle.None;
			BpmUpDown.ForeColor = Color.Gold;
			BpmUpDown.Location = new Point(116, 8);
			BpmUpDown.Max = 250;
			BpmUpDown.Min = 40;
			BpmUpDown.Name = "BpmUpDown";
			BpmUpDown.Size = new Size(48, 13);
			BpmUpDown.TabIndex = 5;
			BpmUpDown.Text = "120";
			BpmUpDown.TextAlign = HorizontalAlignment.Center;
			BpmUpDown.Value = 120;
			BpmUpDown.OnValueChanged += BpmUpDown_ValueChanged;
			LevelUpDown.BackColor = Color.Black;
			LevelUpDown.BorderStyle = BorderStyle.None;
			LevelUpDown.ForeColor = Color.Gold;
			LevelUpDown.Location = new Point(12, 76);
			LevelUpDown.Max = 49;
			LevelUpDown.Min = 0;
			LevelUpDown.Name = "LevelUpDown";
			LevelUpDown.Size = new Size(48, 13);
			LevelUpDown.TabIndex = 6;
			LevelUpDown.Text = "39";
			LevelUpDown.TextAlign = HorizontalAlignment.Center;
			LevelUpDown.Value = 39;
			LevelUpDown.OnUpdateText += LevelUpDown_OnUpdateText;
			LevelUpDown.OnValueChanged += LevelUpDown_OnValueChanged;
			LevelUpDown.OnValidateText += LevelUpDown_OnValidateText;
			label3.BackColor = Color.Transparent;
			label3.Font = new Font("Arial Black", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label3.ForeColor = Color.White;
			label3.Location = new Point(64, 32);
			label3.Name = "label3";
			label3.Size = new Size(64, 20);
			label3.TabIndex = 7;
			label3.Text = "Function";
			FunctionSel.BackColor = Color.Black;
			FunctionSel.DropDownStyle = ComboBoxStyle.DropDownList;
			FunctionSel.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			FunctionSel.ForeColor = Color.Gold;
			FunctionSel.Items.AddRange(new object[]
			{
				"PRE-AMP CH A/B",
				"BPM TAP",
				"Delay TAP",
				"Hold Delay",
				"Delay Mute",
				"Bypass OnOff",
				"Mute OnOff",
				"Manual Mode",
				"COMP OnOff",
				"WAH/EFX1 OnOff",
				"ZNR OnOff",
				"PRE-AMP OnOff",
				"EQ OnOff",
				"MOD/EFX2 OnOff",
				"DELAY OnOff",
				"REVERB OnOff"
			});
			FunctionSel.Location = new Point(64, 52);
			FunctionSel.Name = "FunctionSel";
			FunctionSel.Size = new Size(124, 22);
			FunctionSel.TabIndex = 8;
			FunctionSel.SelectedIndexChanged += FunctionSel_SelectedIndexChanged;
			AutoScaleBaseSize = new Size(5, 13);
			BgPat = (Bitmap)resourceManager.GetObject("$this.BgPat");
			ClientSize = new Size(199, 98);
			ControlBox = true;
			Controls.Add(FunctionSel);
			Controls.Add(label3);
			Controls.Add(LevelUpDown);
			Controls.Add(BpmUpDown);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(LevelKnob);
			Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)resourceManager.GetObject("$this.Icon");
			KeyPreview = true;
			Name = "TotalWin";
			StartPosition = FormStartPosition.Manual;
			Text = "Total";
			ResumeLayout(false);
		}

		/// <summary>
		/// Averages tap spacing as BPM = 60000 / ((now - oldest stored tap) / tapCount). After a
		/// reset at t=0 every slot holds 0, so a tap at 500 gives 60000/(500/1)=120 and a tap at
		/// 1000 gives 60000/(1000/2)=120; once four taps are counted, the span covers the last four
		/// intervals.
		/// </summary>
		private void TrigTapping()
		{
			int tickCount = Environment.TickCount;
			int elapsed = tickCount - prevTime;
			prevTime = tickCount;
			if (elapsed < 2000)
			{
				// The oldest stored tap is overwritten by the current one.
				int oldest = tapTimes[tapPoint];
				tapTimes[tapPoint++] = tickCount;
				if (tapPoint >= 4)
				{
					tapPoint = 0;
				}
				if (tapCount < 4)
				{
					tapCount++;
				}
				// Integer division throughout; the BPM setter then clamps, so taps 200 ms apart
				// (300) give 250.
				BPM = 60000 / ((tickCount - oldest) / tapCount);
				return;
			}
			// A gap of 2000 ms or more starts a new series: the counters reset, every slot takes
			// this tap's time, and BPM is left unchanged.
			tapCount = 0;
			tapPoint = 0;
			for (int i = 0; i < 4; i++)
			{
				tapTimes[i] = prevTime;
			}
		}

		/// <summary>
		/// With KeyPreview on, the T key taps the tempo wherever the focus is in this window, and
		/// goes no further.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyData == Keys.T)
			{
				TrigTapping();
				// The BPM setter sends nothing, so the tempo is sent as BpmUpDown_ValueChanged does.
				MainWin.FMainWin.ParChange(11, 0, BPM - 40);
				e.SuppressKeyPress = true;
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Loads values with all four handlers detached, so nothing reaches ParChange. BpmUpDown
		/// and LevelUpDown clamp to their own ranges, while _Level, _BPM and _Function take the
		/// arguments as given.
		/// </summary>
		public void InitPatchParms(int level, int bpm, int func)
		{
			LevelKnob.ValueChanged -= LevelKnob_ValueChanged;
			LevelUpDown.OnValueChanged -= LevelUpDown_OnValueChanged;
			BpmUpDown.OnValueChanged -= BpmUpDown_ValueChanged;
			FunctionSel.SelectedIndexChanged -= FunctionSel_SelectedIndexChanged;
			_Level = level;
			LevelKnob.Value = level;
			LevelUpDown.Value = level;
			_BPM = bpm;
			BpmUpDown.Value = bpm;
			_Function = func;
			FunctionSel.SelectedIndex = func;
			LevelKnob.ValueChanged += LevelKnob_ValueChanged;
			LevelUpDown.OnValueChanged += LevelUpDown_OnValueChanged;
			BpmUpDown.OnValueChanged += BpmUpDown_ValueChanged;
			FunctionSel.SelectedIndexChanged += FunctionSel_SelectedIndexChanged;
		}

		/// <summary>
		/// Reads the backing fields, so it reflects the last value set by a handler, a property or
		/// InitPatchParms.
		/// </summary>
		public void GetCurParms(Patch patch)
		{
			patch.PatchLevel = _Level;
			patch.Tempo = _BPM;
			patch.PedalFunction = _Function;
		}

		/// <summary>
		/// The Level setter syncs the number box first, then the value goes out in the 0–49 units.
		/// </summary>
		private void LevelKnob_ValueChanged(object Sender, int val)
		{
			Level = val;
			MainWin.FMainWin.ParChange(0, 5, val);
		}

		private void LevelUpDown_OnValueChanged(object sender, int val)
		{
			Level = val;
			MainWin.FMainWin.ParChange(0, 5, val);
		}

		/// <summary>
		/// Shows the 0–49 value as an even number from 2 to 100, so 39 displays as 80.
		/// </summary>
		private void LevelUpDown_OnUpdateText(object sender, int value, string oldstr, ref string newstr)
		{
			newstr = ((value + 1) * 2).ToString();
		}

		/// <summary>
		/// Inverse of the display mapping with integer division: typed 80 gives 39, typed 81 gives
		/// 40 (shown as 82), and typed 0 gives -1, which ValUpDown rejects as out of range.
		/// Unparsable text leaves newv as ValUpDown passed it.
		/// </summary>
		private void LevelUpDown_OnValidateText(object sender, string str, int oldv, ref int newv)
		{
			try
			{
				newv = (int.Parse(str) + 1) / 2 - 1;
			}
			catch
			{
			}
		}

		private void BpmUpDown_ValueChanged(object sender, int val)
		{
			BPM = val;
			// Sent as an offset from the 40 minimum, so 120 BPM goes out as 80.
			MainWin.FMainWin.ParChange(11, 0, val - 40);
		}

		private void FunctionSel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the index directly because the combo box already shows it.
			_Function = FunctionSel.SelectedIndex;
			MainWin.FMainWin.ParChange(11, 1, _Function);
		}

		private void LevelKnob_Click(object sender, EventArgs e)
		{
			// Focus lands in the number box, where ValUpDown selects the whole text for typing.
			LevelUpDown.Focus();
		}

		protected override void WndProc(ref Message m)
		{
			// WM_SYSCOMMAND with SC_CLOSE, after masking off the low four bits that Windows
			// reserves, hides the window instead of closing it. A minimized or maximized window is
			// set back to normal, so it reappears that way.
			if (m.Msg == 0x112 && (m.WParam.ToInt32() & 0xFFF0) == 0xF060)
			{
				Hide();
				if (WindowState != FormWindowState.Normal)
				{
					WindowState = FormWindowState.Normal;
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		internal string GetPFuncStr(int val)
		{
			// Throws for an index outside the item list.
			return FunctionSel.Items[val].ToString();
		}

		internal void ParsePFunc(string str, Patch patch)
		{
			// Compares the trimmed text case-sensitively against each item; with no match,
			// PedalFunction keeps its previous value.
			for (int i = 0; i < FunctionSel.Items.Count; i++)
			{
				if (str.Trim() == FunctionSel.Items[i].ToString())
				{
					patch.PedalFunction = i;
				}
			}
		}
	}
}
