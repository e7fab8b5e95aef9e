/*
 * Wah/EFX1 window on EfxWin that reports the effect's routing through MainWin.FMainWin.WahRouting.
 * A routing exists only when the selected FxType's first parameter has the WahRouting flag; then
 * Parm1 picks it, with 0 giving Before and 1 giving After, and otherwise it is NotRouting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace MELRODEX
{
	public class WahWin : EfxWin
	{
		internal enum Routing
		{
			NotRouting,
			Before,
			After
		}

		private IContainer components = null;

		public WahWin()
		{
			InitializeComponent();
			Init();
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
			ResourceManager resourceManager = new ResourceManager(typeof(WahWin));
			SuspendLayout();
			TypeSelector.Name = "TypeSelector";
			TypeSelector.SelectedIndexChanged += TypeSelector_SelectedIndexChanged;
			ParmLabel1.Name = "ParmLabel1";
			ParmLabel2.Name = "ParmLabel2";
			ParmLabel3.Name = "ParmLabel3";
			ParmLabel4.Name = "ParmLabel4";
			ParmKnob1.Name = "ParmKnob1";
			ParmKnob2.Name = "ParmKnob2";
			ParmKnob3.Name = "ParmKnob3";
			ParmKnob4.Name = "ParmKnob4";
			ValUpDown1.Name = "ValUpDown1";
			ValUpDown2.Name = "ValUpDown2";
			ValUpDown3.Name = "ValUpDown3";
			ValUpDown4.Name = "ValUpDown4";
			ModOnOff.Name = "ModOnOff";
			ModOnOff.Click += ModOnOff_Click;
			AutoScaleBaseSize = new Size(5, 13);
			BgPat = (Bitmap)resourceManager.GetObject("$this.BgPat");
			ClientSize = new Size(388, 98);
			Icon = (Icon)resourceManager.GetObject("$this.Icon");
			Name = "WahWin";
			ParChangeMod = 2;
			StartPosition = FormStartPosition.Manual;
			Text = "Wah/EFX1";
			ResumeLayout(false);
		}

		private void TypeSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			Routing rt = Routing.NotRouting;
			// A null or non-FxType selection skips the report here, whereas GetRouting returns
			// NotRouting.
			FxType fxType = TypeSelector.SelectedItem as FxType;
			if (fxType != null)
			{
				if ((fxType.parm[0].valType & flagValType.WahRouting) != 0)
				{
					rt = (Routing)(Parm1 + 1);
				}
				MainWin.FMainWin.WahRouting(rt);
			}
		}

		private void ModOnOff_Click(object sender, EventArgs e)
		{
			OnOff = ModOnOff.Checked;
			// The routing sent does not depend on the on/off state just set.
			MainWin.FMainWin.WahRouting(GetRouting());
		}

		protected override void AfterParmsInit()
		{
			MainWin.FMainWin.WahRouting(GetRouting());
		}

		internal Routing GetRouting()
		{
			Routing result = Routing.NotRouting;
			FxType fxType = TypeSelector.SelectedItem as FxType;
			if (fxType != null && (fxType.parm[0].valType & flagValType.WahRouting) != 0)
			{
				result = (Routing)(Parm1 + 1);
			}
			return result;
		}

		/// <summary>
		/// rt is a raw Parm1 value, not a Routing, and it is ignored when the type has no routing
		/// flag.
		/// </summary>
		internal void SetRouting(int rt)
		{
			FxType fxType = TypeSelector.SelectedItem as FxType;
			if (fxType != null && (fxType.parm[0].valType & flagValType.WahRouting) != 0)
			{
				Parm1 = rt;
			}
		}
	}
}
