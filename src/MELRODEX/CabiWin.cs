/*
 * Connects a cabinet-effect patch section to a small window with an on/off button, a
 * Dynamic/Condenser choice, three depth buttons and a dragged mic-position control. The window
 * holds one parameter record, read and written by the OnOff, MicType, MicPosition and Depth
 * properties. InitPatchParms loads that record into the controls and GetCurParms copies it back to
 * a patch. A user change to a control updates the record through its property and then reports the
 * change to the main window. The window can also format the record as a line of text and parse
 * such text back into a record.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RenviTra;

namespace MELRODEX
{
	public class CabiWin : TGrWin
	{
		private OnOffButton ModOnOff;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton MicTypeDyn;
		private System.Windows.Forms.RadioButton MicTypeCon;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton DepthL;
		private System.Windows.Forms.RadioButton DepthM;
		private System.Windows.Forms.RadioButton DepthS;
		private RenviTra.CabiCon MicPosCon;
        protected System.Windows.Forms.ImageList ToggleBtnImage;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The record that the properties read and write; InitPatchParms assigns it, so the window
		/// shows and edits whatever record was passed in last.
		/// </summary>
		private Patch.CabiParm Cabi;
		public CabiWin():base() {
			InitializeComponent();
			toolTip1.SetToolTip(MicPosCon, "drag to change position");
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CabiWin));
			this.ModOnOff = new RenviTra.OnOffButton(components);
			this.ToggleBtnImage = new System.Windows.Forms.ImageList(components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.MicTypeCon = new System.Windows.Forms.RadioButton();
			this.MicTypeDyn = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.DepthL = new System.Windows.Forms.RadioButton();
			this.DepthM = new System.Windows.Forms.RadioButton();
			this.DepthS = new System.Windows.Forms.RadioButton();
			this.MicPosCon = new RenviTra.CabiCon(components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			this.ModOnOff.AutoToggle = true;
			this.ModOnOff.Checked = false;
			this.ModOnOff.Disabled = null;
			this.ModOnOff.EnableToggle = true;
			this.ModOnOff.Focusable = true;
			this.ModOnOff.Location = new System.Drawing.Point(8, 8);
			this.ModOnOff.Name = "ModOnOff";
			this.ModOnOff.OffHover = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OffHover"));
			this.ModOnOff.OffNorm = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OffNorm"));
			this.ModOnOff.OffPressing = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OffPressing"));
			this.ModOnOff.OnHover = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OnHover"));
			this.ModOnOff.OnNorm = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OnNorm"));
			this.ModOnOff.OnPressing = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OnPressing"));
			this.ModOnOff.Size = new System.Drawing.Size(23, 20);
			this.ModOnOff.TabIndex = 0;
			this.ModOnOff.Click += new System.EventHandler(this.ModOnOff_Click);
			this.ToggleBtnImage.ImageSize = new System.Drawing.Size(23, 20);
			this.ToggleBtnImage.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToggleBtnImage.ImageStream"));
			this.ToggleBtnImage.TransparentColor = System.Drawing.Color.Transparent;
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.MicTypeCon);
			this.groupBox1.Controls.Add(this.MicTypeDyn);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.ForeColor = System.Drawing.Color.White;
			this.groupBox1.Location = new System.Drawing.Point(256, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(116, 68);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "MIC Type";
			this.MicTypeCon.Appearance = System.Windows.Forms.Appearance.Button;
			this.MicTypeCon.BackColor = System.Drawing.Color.Transparent;
			this.MicTypeCon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MicTypeCon.ForeColor = System.Drawing.Color.Black;
			this.MicTypeCon.Location = new System.Drawing.Point(8, 40);
			this.MicTypeCon.Name = "MicTypeCon";
			this.MicTypeCon.Size = new System.Drawing.Size(100, 20);
			this.MicTypeCon.TabIndex = 20;
			this.MicTypeCon.Text = "Condenser";
			this.MicTypeCon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.MicTypeDyn.Appearance = System.Windows.Forms.Appearance.Button;
			this.MicTypeDyn.BackColor = System.Drawing.Color.Transparent;
			this.MicTypeDyn.Checked = true;
			this.MicTypeDyn.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MicTypeDyn.ForeColor = System.Drawing.Color.Black;
			this.MicTypeDyn.Location = new System.Drawing.Point(8, 20);
			this.MicTypeDyn.Name = "MicTypeDyn";
			this.MicTypeDyn.Size = new System.Drawing.Size(100, 20);
			this.MicTypeDyn.TabIndex = 19;
			this.MicTypeDyn.TabStop = true;
			this.MicTypeDyn.Text = "Dynamic";
			this.MicTypeDyn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.MicTypeDyn.CheckedChanged += new System.EventHandler(this.MicTypeDyn_CheckedChanged);
			this.groupBox2.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Controls.Add(this.DepthL);
			this.groupBox2.Controls.Add(this.DepthM);
			this.groupBox2.Controls.Add(this.DepthS);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.ForeColor = System.Drawing.Color.White;
			this.groupBox2.Location = new System.Drawing.Point(56, 10);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(72, 80);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Depth";
			this.DepthL.Appearance = System.Windows.Forms.Appearance.Button;
			this.DepthL.BackColor = System.Drawing.Color.Transparent;
			this.DepthL.ForeColor = System.Drawing.Color.Black;
			this.DepthL.Location = new System.Drawing.Point(12, 56);
			this.DepthL.Name = "DepthL";
			this.DepthL.Size = new System.Drawing.Size(50, 20);
			this.DepthL.TabIndex = 19;
			this.DepthL.Text = "Large";
			this.DepthL.CheckedChanged += new System.EventHandler(this.DepthS_CheckedChanged);
			this.DepthM.Appearance = System.Windows.Forms.Appearance.Button;
			this.DepthM.BackColor = System.Drawing.Color.Transparent;
			this.DepthM.ForeColor = System.Drawing.Color.Black;
			this.DepthM.Location = new System.Drawing.Point(12, 36);
			this.DepthM.Name = "DepthM";
			this.DepthM.Size = new System.Drawing.Size(50, 20);
			this.DepthM.TabIndex = 18;
			this.DepthM.Text = "Middle";
			this.DepthM.CheckedChanged += new System.EventHandler(this.DepthS_CheckedChanged);
			this.DepthS.Appearance = System.Windows.Forms.Appearance.Button;
			this.DepthS.BackColor = System.Drawing.Color.Transparent;
			this.DepthS.Checked = true;
			this.DepthS.ForeColor = System.Drawing.Color.Black;
			this.DepthS.Location = new System.Drawing.Point(12, 16);
			this.DepthS.Name = "DepthS";
			this.DepthS.Size = new System.Drawing.Size(50, 20);
			this.DepthS.TabIndex = 17;
			this.DepthS.TabStop = true;
			this.DepthS.Text = "Small";
			this.DepthS.CheckedChanged += new System.EventHandler(this.DepthS_CheckedChanged);
			this.MicPosCon.BackColor = System.Drawing.Color.Transparent;
			this.MicPosCon.BackgroundImage = (System.Drawing.Image)(resources.GetObject("MicPosCon.BackgroundImage"));
			this.MicPosCon.CenterX = 48;
			this.MicPosCon.CenterY = 41;
			this.MicPosCon.FocusRing = (System.Drawing.Bitmap)(resources.GetObject("MicPosCon.FocusRing"));
			this.MicPosCon.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.MicPosCon.Indicator = (System.Drawing.Bitmap)(resources.GetObject("MicPosCon.Indicator"));
			this.MicPosCon.Location = new System.Drawing.Point(140, 4);
			this.MicPosCon.Max = 2;
			this.MicPosCon.Mic1 = (System.Drawing.Bitmap)(resources.GetObject("MicPosCon.Mic1"));
			this.MicPosCon.Mic2 = (System.Drawing.Bitmap)(resources.GetObject("MicPosCon.Mic2"));
			this.MicPosCon.MicIndex = 0;
			this.MicPosCon.Name = "MicPosCon";
			this.MicPosCon.Radius = 50;
			this.MicPosCon.Size = new System.Drawing.Size(97, 91);
			this.MicPosCon.TabIndex = 2;
			this.MicPosCon.Value = 0;
			this.MicPosCon.OnValueChanged += new RenviTra.CabiCon.ValueChangedHandler(this.MicPosCon_OnValueChanged);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BgPat = (System.Drawing.Bitmap)(resources.GetObject("$this.BgPat"));
			this.ClientSize = new System.Drawing.Size(388, 98);
			this.ControlBox = true;
			this.Controls.Add(this.MicPosCon);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.ModOnOff);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.Name = "CabiWin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Cabinet";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// The setter acts only when the value differs, updating the button and the enabled state
		/// of the other controls; it does not notify the main window itself.
		/// </summary>
		public bool OnOff {
			get { return Cabi.onoff; }
			set {
				if(value != Cabi.onoff) {
					Cabi.onoff = value;
					ModOnOff.Checked = value;
					SetOnOff(value);
				}
			}
		}
		public int MicType {
			get { return Cabi.parm1; }
			set {
				if(value != Cabi.parm1) {
					Cabi.parm1 = value;
					// Only the Dynamic button has a handler: checking Condenser unchecks Dynamic,
					// which raises it too, so one handler covers both. It is detached here so that
					// setting the buttons from code does not call back into
					// MicTypeDyn_CheckedChanged and send ParChange again.
					MicTypeDyn.CheckedChanged -= new EventHandler(this.MicTypeDyn_CheckedChanged);
					if(value == 0)
						MicTypeDyn.Checked = true;
					else
						MicTypeCon.Checked = true;
					MicPosCon.MicIndex = value;
					MicTypeDyn.CheckedChanged += new EventHandler(this.MicTypeDyn_CheckedChanged);
				}
			}
		}
		public int MicPosition{
			get { return Cabi.parm2; }
			set {
				if(value != Cabi.parm2) {
					Cabi.parm2 = value;
					// Detached for the same reason: CabiCon.Value raises OnValueChanged for
					// assignments from code as well as from the user.
					MicPosCon.OnValueChanged -= new CabiCon.ValueChangedHandler(this.MicPosCon_OnValueChanged);
					MicPosCon.Value = value;
					MicPosCon.OnValueChanged += new CabiCon.ValueChangedHandler(this.MicPosCon_OnValueChanged);
				}
			}
		}
		public int Depth {
			get { return Cabi.parm3; }
			set {
				if(value != Cabi.parm3) {
					Cabi.parm3 = value;
					DepthL.CheckedChanged -= new EventHandler(this.DepthS_CheckedChanged);
					DepthM.CheckedChanged -= new EventHandler(this.DepthS_CheckedChanged);
					DepthS.CheckedChanged -= new EventHandler(this.DepthS_CheckedChanged);
					// A value outside 0 to 2 is still stored, but no depth button changes.
					switch(value) {
						case 0:
							DepthS.Checked = true;
							break;
						case 1:
							DepthM.Checked = true;
							break;
						case 2:
							DepthL.Checked = true;
							break;
					}
					DepthL.CheckedChanged += new EventHandler(this.DepthS_CheckedChanged);
					DepthM.CheckedChanged += new EventHandler(this.DepthS_CheckedChanged);
					DepthS.CheckedChanged += new EventHandler(this.DepthS_CheckedChanged);
				}
			}
		}
		//
		//	Init Parameters
		//
		public void InitPatchParms(Patch.CabiParm parm) {
			// Every handler is detached before loading so that none of the control updates below
			// is reported to the main window as a user edit.
			MicTypeDyn.CheckedChanged -= new EventHandler(this.MicTypeDyn_CheckedChanged);
			DepthL.CheckedChanged -= new EventHandler(this.DepthS_CheckedChanged);
			DepthM.CheckedChanged -= new EventHandler(this.DepthS_CheckedChanged);
			DepthS.CheckedChanged -= new EventHandler(this.DepthS_CheckedChanged);
			MicPosCon.OnValueChanged -= new CabiCon.ValueChangedHandler(this.MicPosCon_OnValueChanged);
			Cabi = parm;
			ModOnOff.Checked = parm.onoff;
			if(parm.parm1 == 0)
				MicTypeDyn.Checked = true;
			else
				MicTypeCon.Checked = true;
			MicPosCon.MicIndex = parm.parm1;
			// CabiCon ignores a value outside 0 to its Max, keeping its previous position in that
			// case.
			MicPosCon.Value = parm.parm2;
			switch(parm.parm3) {
				case 0:
					DepthS.Checked = true;
					break;
				case 1:
					DepthM.Checked = true;
					break;
				case 2:
					DepthL.Checked = true;
					break;
			}
			// Runs after the controls are loaded so their enabled state matches the loaded on/off
			// value.
			SetOnOff(parm.onoff);
			MicTypeDyn.CheckedChanged += new EventHandler(this.MicTypeDyn_CheckedChanged);
			DepthL.CheckedChanged += new EventHandler(this.DepthS_CheckedChanged);
			DepthM.CheckedChanged += new EventHandler(this.DepthS_CheckedChanged);
			DepthS.CheckedChanged += new EventHandler(this.DepthS_CheckedChanged);
			MicPosCon.OnValueChanged += new CabiCon.ValueChangedHandler(this.MicPosCon_OnValueChanged);
		}
		//
		//	Get Current Parameters
		//
		public void GetCurParms(Patch patch) {
			patch.Cabi = Cabi;
		}

		private void SetOnOff(bool on) {
			DepthS.Enabled = on;
			DepthM.Enabled = on;
			DepthL.Enabled = on;
			MicPosCon.Enabled = on;
			MicTypeDyn.Enabled = on;
			MicTypeCon.Enabled = on;
		}

		/// <summary>
		/// The button toggles itself before Click fires, so Checked is already the new state; the
		/// two branches make different calls on the main window.
		/// </summary>
		private void ModOnOff_Click(object sender, EventArgs e) {
			OnOff = ModOnOff.Checked;
			if(OnOff)
				MainWin.FMainWin.EditBufferDump();
			else
				MainWin.FMainWin.ParChange(7, 0, 0);
		}
		private void DepthS_CheckedChanged(object sender, System.EventArgs e) {
			// All three depth buttons share this handler, and one click raises it for the button
			// that unchecks and for the one that checks. The value is read from the whole group,
			// so both calls produce the same value; for example, clicking Middle gives 1 both
			// times.
			int val = 0;
			if(DepthL.Checked)
				val = 2;
			else if(DepthM.Checked)
				val = 1;
			Depth = val;
			MainWin.FMainWin.ParChange(7, 4, val);
		}
		private void MicTypeDyn_CheckedChanged(object sender, System.EventArgs e) {
			int val = 0;
			if(MicTypeCon.Checked)
				val = 1;
			MicType = val;
			MainWin.FMainWin.ParChange(7, 2, val);
		}
		private void MicPosCon_OnValueChanged(object sender, int val) {
			MicPosition = val;
			MainWin.FMainWin.ParChange(7, 3, val);
		}
		protected override void WndProc(ref Message m)
		{
			// 0x112 is the Windows system-command message and 0xF060 is its close command.
			if(m.Msg == 0x112) {
				// The low four bits of wParam are the system's own, as in a double click on the icon.
				if((((int)m.WParam) & 0xFFF0) == 0xF060) {
					// close
					this.Hide();
					// Hiding instead of closing keeps the form alive so it can be shown again;
					// resetting a minimized or maximized state makes it reappear at normal size.
					if(this.WindowState != FormWindowState.Normal)
						this.WindowState = FormWindowState.Normal;
					return;
				}
			}
			base.WndProc(ref m);
		}
		
		internal void MakeClipStr(Patch patch, StringBuilder sb) {
			// "on " is padded to the width of "off" so the fields line up across lines.
			string onoff = patch.Cabi.onoff ? "on "  : "off";
			string type = "";
			string pos = "";
			string depth = "";
			if(patch.Cabi.parm1 == 0)
				type = "Dynamic";
			else
				type = "Condenser";
			switch(patch.Cabi.parm2) {
				case 0:
					pos = "center" ;break;
				case 1:
					pos = "middle" ;break;
				case 2:
					pos = "edge" ;break;
			}
			switch(patch.Cabi.parm3) {
				case 0:
					depth = "small" ;break;
				case 1:
					depth = "middle" ;break;
				case 2:
					depth = "large" ;break;
			}
			// The fields come out as on/off, depth, position and type, the order ParseClipStr
			// reads. For example, on, Condenser, position 2 and depth 0 give "  Cabi { on  , small
			// , edge , Condenser }". A position or depth outside 0 to 2 leaves that field empty.
			sb.AppendFormat("  Cabi {{ {0} , {3} , {2} , {1} }}\n", onoff, type, pos, depth);
		}
		internal void ParseClipStr(string str, ref Patch.CabiParm parm) {
			// Fields are chosen by their position after splitting on commas. Fields past the
			// fourth are ignored, and a field that is absent or not recognized leaves its part of
			// parm unchanged.
			string[] substr = str.Split(',');
			for(int i=0; i<substr.Length; i++) {
				switch(i) {
					case 0:
						// "on" and "off" are acted on here. Any other text leaves onoff unchanged.
						if(substr[i].Trim().ToLower() == "on")
							parm.onoff = true;
						else if(substr[i].Trim().ToLower() == "off")
							parm.onoff = false;
						break;
					case 1:
						// "middle" is valid for both depth and position; which one it sets depends
						// only on whether it is the second or third field.
						switch(substr[i].Trim().ToLower()) {
							case "small":
								parm.parm3 = 0;
								break;
							case "middle":
								parm.parm3 = 1;
								break;
							case "large":
								parm.parm3 = 2;
								break;
						}
						break;
					case 2:
						switch(substr[i].Trim().ToLower()) {
							case "center":
								parm.parm2 = 0;
								break;
							case "middle":
								parm.parm2 = 1;
								break;
							case "edge":
								parm.parm2 = 2;
								break;
						}
						break;
					case 3:
						// "condenser" and "dynamic" are acted on here. Any other text leaves
						// parm1 unchanged.
						if(substr[i].Trim().ToLower() == "condenser")
							parm.parm1 = 1;
						else if(substr[i].Trim().ToLower() == "dynamic")
							parm.parm1 = 0;
						break;
				}
			}
		}
	}
}
