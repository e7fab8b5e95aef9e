/*
 * Edits one effect module in a window: an on/off button, a type list and four parameter columns,
 * each with a label, a knob and a value box. Init fills the type list from the catalog entry at
 * ParChangeMod, so ParChangeMod must be set before Init is called. InitPatchParms loads the
 * patch's Efx1 fields into the controls, and GetCurParms writes them back. Both rely on SetParm,
 * which keeps _Parm, the knob and the value box in step without raising their events. User actions
 * are sent through ParChange; InitPatchParms itself sends nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RenviTra;

namespace MELRODEX
{
	/// <summary>
	/// Window of one effect module: its on/off, its type and the type's four parameters. Each user
	/// change is sent to the device through MainWin as ParChange(ParChangeMod, par, val), par 0 for
	/// on/off, 1 for the type and 2..5 for the parameters.
	/// </summary>
	public class EfxWin : TGrWin
	{
		protected RenviTra.OnOffButton ModOnOff;
		protected System.Windows.Forms.ComboBox TypeSelector;
		protected System.Windows.Forms.Label ParmLabel1;
		protected System.Windows.Forms.Label ParmLabel2;
		protected System.Windows.Forms.Label ParmLabel3;
		protected System.Windows.Forms.Label ParmLabel4;
		protected RenviTra.Knob ParmKnob1;
		protected RenviTra.Knob ParmKnob2;
		protected RenviTra.Knob ParmKnob3;
		protected RenviTra.Knob ParmKnob4;
		protected RenviTra.ValUpDown ValUpDown1;
		protected RenviTra.ValUpDown ValUpDown2;
		protected RenviTra.ValUpDown ValUpDown3;
		protected RenviTra.ValUpDown ValUpDown4;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The module number sent with every change.
		/// </summary>
		public int ParChangeMod;

		/// <summary>
		/// Index i of these arrays is parameter i. The handlers find their column with
		/// Array.IndexOf on the sender, and parameter i goes out as par i + 2.
		/// </summary>
		private Label[] ParmLabels;
		private Knob[] ParmKnobs;
		private ValUpDown[] ValUpDowns;
		private bool _OnOff;
		private int[] _Parm = new int[4];
		// Set while a patch is loaded, so the type change it makes is not sent.
		private bool _Loading;

		public EfxWin():base() {
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EfxWin));
			this.ModOnOff = new RenviTra.OnOffButton(components);
			this.TypeSelector = new System.Windows.Forms.ComboBox();
			this.ParmLabel1 = new System.Windows.Forms.Label();
			this.ParmLabel2 = new System.Windows.Forms.Label();
			this.ParmLabel3 = new System.Windows.Forms.Label();
			this.ParmLabel4 = new System.Windows.Forms.Label();
			this.ParmKnob1 = new RenviTra.Knob();
			this.ParmKnob2 = new RenviTra.Knob();
			this.ParmKnob3 = new RenviTra.Knob();
			this.ParmKnob4 = new RenviTra.Knob();
			this.ValUpDown1 = new RenviTra.ValUpDown();
			this.ValUpDown2 = new RenviTra.ValUpDown();
			this.ValUpDown3 = new RenviTra.ValUpDown();
			this.ValUpDown4 = new RenviTra.ValUpDown();
			this.SuspendLayout();
			this.ModOnOff.Location = new System.Drawing.Point(8, 8);
			this.ModOnOff.OffNorm = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OffNorm"));
			this.ModOnOff.OnNorm = (System.Drawing.Bitmap)(resources.GetObject("ModOnOff.OnNorm"));
			this.ModOnOff.Size = new System.Drawing.Size(23, 20);
			this.ModOnOff.TabIndex = 0;
			this.ModOnOff.Click += new System.EventHandler(this.ModOnOff_Click);
			this.TypeSelector.BackColor = System.Drawing.Color.Black;
			this.TypeSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TypeSelector.ForeColor = System.Drawing.Color.Gold;
			this.TypeSelector.Location = new System.Drawing.Point(40, 8);
			this.TypeSelector.Size = new System.Drawing.Size(140, 22);
			this.TypeSelector.TabIndex = 1;
			this.TypeSelector.SelectedIndexChanged += new System.EventHandler(this.TypeSelector_SelectedIndexChanged);
			ParmLabels = new Label[] { ParmLabel1, ParmLabel2, ParmLabel3, ParmLabel4 };
			ParmKnobs = new Knob[] { ParmKnob1, ParmKnob2, ParmKnob3, ParmKnob4 };
			ValUpDowns = new ValUpDown[] { ValUpDown1, ValUpDown2, ValUpDown3, ValUpDown4 };
			// Four columns of 88 pixels: name, knob and value of each parameter.
			for(int i=0; i<4; i++) {
				int x = 40 + i * 88;
				ParmLabels[i].BackColor = System.Drawing.Color.Transparent;
				ParmLabels[i].ForeColor = System.Drawing.Color.White;
				ParmLabels[i].Location = new System.Drawing.Point(x, 34);
				ParmLabels[i].Size = new System.Drawing.Size(84, 14);
				ParmLabels[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				ParmKnobs[i].BackColor = System.Drawing.Color.Transparent;
				ParmKnobs[i].ForeColor = System.Drawing.Color.White;
				ParmKnobs[i].LineSize = 2f;
				ParmKnobs[i].Location = new System.Drawing.Point(x + 26, 48);
				ParmKnobs[i].MarkBehind = 40f;
				ParmKnobs[i].MarkerSize = 90f;
				ParmKnobs[i].OuterBehind = 70f;
				ParmKnobs[i].OuterColor = System.Drawing.Color.Gold;
				ParmKnobs[i].ShowLargeScale = true;
				ParmKnobs[i].Size = new System.Drawing.Size(32, 32);
				ParmKnobs[i].TabIndex = 2 + i * 2;
				ParmKnobs[i].ValueChanged += new RenviTra.ValueChangedEventHandler(this.ParmKnob_ValueChanged);
				ValUpDowns[i].BackColor = System.Drawing.Color.Black;
				ValUpDowns[i].BorderStyle = System.Windows.Forms.BorderStyle.None;
				ValUpDowns[i].ForeColor = System.Drawing.Color.Gold;
				ValUpDowns[i].Location = new System.Drawing.Point(x + 6, 82);
				ValUpDowns[i].Size = new System.Drawing.Size(72, 13);
				ValUpDowns[i].TabIndex = 3 + i * 2;
				ValUpDowns[i].TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
				ValUpDowns[i].OnUpdateText += new RenviTra.ValUpDown.UpDownEditedHandler(this.ValUpDown_OnUpdateText);
				ValUpDowns[i].OnValueChanged += new RenviTra.ValUpDown.ValueChangedHandler(this.ValUpDown_OnValueChanged);
				ValUpDowns[i].OnValidateText += new RenviTra.ValUpDown.UpDownValidatedHandler(this.ValUpDown_OnValidateText);
				this.Controls.Add(ParmLabels[i]);
				this.Controls.Add(ParmKnobs[i]);
				this.Controls.Add(ValUpDowns[i]);
			}
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(388, 98);
			this.ControlBox = true;
			this.Controls.Add(this.TypeSelector);
			this.Controls.Add(this.ModOnOff);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "EfxWin";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the type list from the catalog and selects the first type.
		/// </summary>
		public void Init() {
			// AddRange selects nothing, so setting index 0 below raises the type handler, which
			// relabels the columns and sets their ranges; _Loading keeps that type from being
			// sent.
			TypeSelector.Items.AddRange(MainWin.FMainWin.info.modules[ParChangeMod].types);
			_Loading = true;
			TypeSelector.SelectedIndex = 0;
			_Loading = false;
		}

		/// <summary>
		/// The setters change only the values and the controls; nothing is sent.
		/// </summary>
		public bool OnOff {
			get { return _OnOff; }
			set {
				if(value != _OnOff) {
					_OnOff = value;
					ModOnOff.Checked = value;
					SetOnOff(value);
				}
			}
		}
		public int Parm1 {
			get { return _Parm[0]; }
			set { SetParm(0, ParmKnobs[0].Maximum, value); }
		}

		/// <summary>
		/// Stores a parameter and sets its knob's and up-down's range and value with their handlers
		/// detached.
		/// </summary>
		private void SetParm(int i, int max, int val) {
			_Parm[i] = val;
			// With the handlers detached, setting Maximum or Value cannot call back into
			// ParmChanged and send the value again.
			ParmKnobs[i].ValueChanged -= new RenviTra.ValueChangedEventHandler(this.ParmKnob_ValueChanged);
			ValUpDowns[i].OnValueChanged -= new RenviTra.ValUpDown.ValueChangedHandler(this.ValUpDown_OnValueChanged);
			// Maximum goes first so a new type's init is not clamped by the old range: with an old
			// max of 2, a new max of 9 and an init of 5, setting Value first would leave the knob
			// at 2.
			ParmKnobs[i].Maximum = max;
			ValUpDowns[i].Max = max;
			ParmKnobs[i].Value = val;
			ValUpDowns[i].Value = val;
			ParmKnobs[i].ValueChanged += new RenviTra.ValueChangedEventHandler(this.ParmKnob_ValueChanged);
			ValUpDowns[i].OnValueChanged += new RenviTra.ValUpDown.ValueChangedHandler(this.ValUpDown_OnValueChanged);
		}

		//
		//	Init Parameters
		//
		public void InitPatchParms(Patch patch) {
			_Loading = true;
			// The type goes first because its handler resets every parameter to the type's init;
			// the loop below then overwrites them with the patch's values.
			TypeSelector.SelectedIndex = patch.Efx1Type;
			_Loading = false;
			// The fields are set directly because the OnOff setter skips an unchanged value and
			// would leave the control states unmatched.
			_OnOff = patch.Efx1OnOff;
			ModOnOff.Checked = patch.Efx1OnOff;
			SetOnOff(patch.Efx1OnOff);
			for(int i=0; i<4; i++)
				SetParm(i, ParmKnobs[i].Maximum, patch.Efx1Parm[i]);
			AfterParmsInit();
		}
		//
		//	Get Current Parameters
		//
		public void GetCurParms(Patch patch) {
			patch.Efx1OnOff = _OnOff;
			patch.Efx1Type = TypeSelector.SelectedIndex;
			// Clone keeps later edits in this window from changing the patch's array.
			patch.Efx1Parm = (int[])_Parm.Clone();
		}

		protected virtual void AfterParmsInit() {
		}

		private void SetOnOff(bool on) {
			// ModOnOff stays enabled so the module can be turned back on.
			TypeSelector.Enabled = on;
			for(int i=0; i<4; i++) {
				ParmKnobs[i].Enabled = on;
				ValUpDowns[i].Enabled = on;
			}
		}

		private void ModOnOff_Click(object sender, EventArgs e) {
			OnOff = ModOnOff.Checked;
			MainWin.FMainWin.ParChange(ParChangeMod, 0, OnOff ? 1 : 0);
		}
		/// <summary>
		/// Relabels the parameters, sets their ranges and initial values, and sends the type.
		/// </summary>
		private void TypeSelector_SelectedIndexChanged(object sender, EventArgs e) {
			FxType fxType = (FxType)TypeSelector.SelectedItem;
			for(int i=0; i<4; i++) {
				ParmLabels[i].Text = fxType.parm[i].name;
				// The new inits change only the controls; the one message sent is the type index.
				SetParm(i, fxType.parm[i].max, fxType.parm[i].init);
			}
			if(!_Loading)
				MainWin.FMainWin.ParChange(ParChangeMod, 1, TypeSelector.SelectedIndex);
		}
		private void ParmKnob_ValueChanged(object sender, int val) {
			ParmChanged(Array.IndexOf(ParmKnobs, sender), val);
		}
		private void ValUpDown_OnValueChanged(object sender, int val) {
			ParmChanged(Array.IndexOf(ValUpDowns, sender), val);
		}
		private void ParmChanged(int i, int val) {
			// SetParm also moves the other control of the column, so a knob drag updates the value
			// box. For the third column, i is 2 and it goes out as par 4.
			SetParm(i, ParmKnobs[i].Maximum, val);
			MainWin.FMainWin.ParChange(ParChangeMod, i + 2, val);
		}
		private void ValUpDown_OnUpdateText(object sender, int value, string oldstr, ref string newstr) {
			// Before the type list is filled there is no parameter to show the value of.
			FxType fxType = TypeSelector.SelectedItem as FxType;
			if(fxType != null)
				FxType.MakeDispString(ref newstr, value, fxType.parm[Array.IndexOf(ValUpDowns, sender)]);
		}
		private void ValUpDown_OnValidateText(object sender, string str, int oldv, ref int newv) {
			FxType fxType = (FxType)TypeSelector.SelectedItem;
			// Text that does not read leaves newv at oldv.
			FxType.Validation(ref newv, str, fxType.parm[Array.IndexOf(ValUpDowns, sender)], oldv);
		}
	}
}
