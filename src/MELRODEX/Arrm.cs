/*
 * A dialog that edits one Patch.ArrmParm (target, min, max, wave shape and sync) and draws a live
 * preview of the resulting waveform. The ArrmPar property copies values between that object and
 * the Target, Min, Max, WaveType and WaveSync controls. Choosing a target looks up its FxParm in
 * MainWin.FMainWin.info, which sets the value range and whether the other controls are enabled.
 * Min and Max format and parse their text through FxType with that FxParm. Changes refresh
 * ArrmEditor, which paints through an off-screen bitmap that is rebuilt on every resize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using RenviTra;

namespace MELRODEX
{
	/// <summary>
	/// RTM Setting Dialog の概要の説明です。
	/// </summary>
	public class Arrm : System.Windows.Forms.Form {
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox WaveSync;
		private System.Windows.Forms.ComboBox WaveType;
		protected ValUpDown Max;
		protected ValUpDown Min;
		internal System.Windows.Forms.ComboBox Target;
		private System.Windows.Forms.Label label3;
		private System.ComponentModel.IContainer components;

		//	off screen surface
		private		Image	_OffScreenImage;
		private System.Windows.Forms.PictureBox ArrmEditor;
		private System.Windows.Forms.ImageList NoteImages;
		private System.Windows.Forms.ImageList WaveImages;
		private Graphics	_OffScreen;


		/// <summary>
		/// The getter requires Target to hold a selected RtmTarget. Wave and sync are the raw combo
		/// indexes, so their meaning follows the item order set in InitializeComponent.
		/// </summary>
		internal Patch.ArrmParm	ArrmPar {
			get {
				Patch.ArrmParm	ret	= new Patch.ArrmParm();
				RtmTarget	sel	= Target.SelectedItem as RtmTarget;

				ret.target	= sel.index;
				ret.min		= Min.Value;
				ret.max		= Max.Value;
				ret.wave	= WaveType.SelectedIndex;
				ret.sync	= WaveSync.SelectedIndex;

				return	ret;
			}
			set {
				int	wave	= value.wave;
				int	sync	= value.sync;

				// Searches Target's items for the one whose index matches value.target; when none
				// matches, index stays 0 and the first item is selected.
				int	index	= 0;
				for (int i = 0; i < Target.Items.Count; i++) {
					RtmTarget	sel	= Target.Items[i] as RtmTarget;
					if (sel.index == value.target) {
						index	= i;
						break;
					}
				}
				// A wave or sync index past the end of its list falls back to the first item, so
				// assigning SelectedIndex does not throw.
				if (wave >= WaveType.Items.Count) {
					wave	=	0;
				}
				if (sync >= WaveSync.Items.Count) {
					sync	=	0;
				}

				// Target is set before Min and Max because a selection change runs
				// Target_SelectedIndexChanged, which resets Min to 0 and Max to rtm_max. Assigning
				// Min and Max afterwards keeps the stored values.
				Target.SelectedIndex	=	index;
				Min.Value				=	value.min;
				Max.Value				=	value.max;
				WaveType.SelectedIndex	=	wave;
				WaveSync.SelectedIndex	=	sync;
			}
		}


        //	Constructer
        #region Constructer
        public Arrm()  {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// off screen surface
			_OffScreenImage	=	new Bitmap(ArrmEditor.Width, ArrmEditor.Height);
			_OffScreen		=	Graphics.FromImage(_OffScreenImage);
		}
		#endregion

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
				_OffScreen.Dispose();
				_OffScreenImage.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Arrm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.WaveSync = new System.Windows.Forms.ComboBox();
			this.WaveType = new System.Windows.Forms.ComboBox();
			this.Max = new RenviTra.ValUpDown();
			this.Min = new RenviTra.ValUpDown();
			this.Target = new System.Windows.Forms.ComboBox();
			this.NoteImages = new System.Windows.Forms.ImageList(this.components);
			this.WaveImages = new System.Windows.Forms.ImageList(this.components);
			this.ArrmEditor = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.WaveSync);
			this.panel1.Controls.Add(this.WaveType);
			this.panel1.Controls.Add(this.Max);
			this.panel1.Controls.Add(this.Min);
			this.panel1.Controls.Add(this.Target);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(312, 80);
			this.panel1.TabIndex = 12;
			// 
			// label5
			// 
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(196, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(28, 16);
			this.label5.TabIndex = 21;
			this.label5.Text = "Max";
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(196, 28);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 16);
			this.label4.TabIndex = 20;
			this.label4.Text = "Min";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(196, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 16);
			this.label3.TabIndex = 18;
			this.label3.Text = "Sync";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(8, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 19;
			this.label2.Text = "Target";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(8, 46);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.TabIndex = 17;
			this.label1.Text = "WaveType";
			// 
			// WaveSync
			// 
			this.WaveSync.BackColor = System.Drawing.Color.Black;
			this.WaveSync.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.WaveSync.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.WaveSync.ForeColor = System.Drawing.Color.Gold;
			this.WaveSync.Items.AddRange(new object[] {
														  "",
														  "",
														  "x2",
														  "x3",
														  "x4",
														  "x5",
														  "x6",
														  "x7",
														  "x8",
														  "x9",
														  "x10",
														  "x11",
														  "x12",
														  "x13",
														  "x14",
														  "x15",
														  "x16",
														  "x17",
														  "x18",
														  "x19",
														  "x20"});
			this.WaveSync.Location = new System.Drawing.Point(228, 48);
			this.WaveSync.Name = "WaveSync";
			this.WaveSync.Size = new System.Drawing.Size(56, 21);
			this.WaveSync.TabIndex = 4;
			this.WaveSync.SelectedIndexChanged += new System.EventHandler(this.WaveSync_SelectedIndexChanged);
			this.WaveSync.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.WaveSync_DrawItem);
			// 
			// WaveType
			// 
			this.WaveType.BackColor = System.Drawing.Color.Black;
			this.WaveType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.WaveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.WaveType.ForeColor = System.Drawing.Color.Gold;
			this.WaveType.ItemHeight = 35;
			this.WaveType.Items.AddRange(new object[] {
														  "UpSaw",
														  "UpCurve",
														  "DownSaw",
														  "DownCurve",
														  "Triangle",
														  "SquareTri",
														  "Sine",
														  "Square"});
			this.WaveType.Location = new System.Drawing.Point(68, 33);
			this.WaveType.Name = "WaveType";
			this.WaveType.Size = new System.Drawing.Size(120, 41);
			this.WaveType.TabIndex = 3;
			this.WaveType.SelectedIndexChanged += new System.EventHandler(this.WaveType_SelectedIndexChanged);
			this.WaveType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.WaveType_DrawItem);
			// 
			// Max
			// 
			this.Max.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Max.BackColor = System.Drawing.Color.Black;
			this.Max.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Max.ForeColor = System.Drawing.Color.Gold;
			this.Max.Location = new System.Drawing.Point(224, 8);
			this.Max.Max = 127;
			this.Max.Min = 0;
			this.Max.Name = "Max";
			this.Max.Size = new System.Drawing.Size(84, 13);
			this.Max.TabIndex = 2;
			this.Max.Text = "0";
			this.Max.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Max.Value = 0;
			this.Max.OnUpdateText += new RenviTra.ValUpDown.UpDownEditedHandler(this.Max_OnUpdateText);
			this.Max.OnValueChanged += new RenviTra.ValUpDown.ValueChangedHandler(this.Max_OnValueChanged);
			this.Max.OnValidateText += new RenviTra.ValUpDown.UpDownValidatedHandler(this.Max_OnValidateText);
			// 
			// Min
			// 
			this.Min.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Min.BackColor = System.Drawing.Color.Black;
			this.Min.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Min.ForeColor = System.Drawing.Color.Gold;
			this.Min.Location = new System.Drawing.Point(224, 28);
			this.Min.Max = 127;
			this.Min.Min = 0;
			this.Min.Name = "Min";
			this.Min.Size = new System.Drawing.Size(84, 13);
			this.Min.TabIndex = 1;
			this.Min.Text = "0";
			this.Min.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Min.Value = 0;
			this.Min.OnUpdateText += new RenviTra.ValUpDown.UpDownEditedHandler(this.Min_OnUpdateText);
			this.Min.OnValueChanged += new RenviTra.ValUpDown.ValueChangedHandler(this.Min_OnValueChanged);
			this.Min.OnValidateText += new RenviTra.ValUpDown.UpDownValidatedHandler(this.Min_OnValidateText);
			// 
			// Target
			// 
			this.Target.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Target.BackColor = System.Drawing.Color.Black;
			this.Target.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Target.ForeColor = System.Drawing.Color.Gold;
			this.Target.Location = new System.Drawing.Point(48, 8);
			this.Target.Name = "Target";
			this.Target.Size = new System.Drawing.Size(140, 22);
			this.Target.TabIndex = 0;
			this.Target.SelectedIndexChanged += new System.EventHandler(this.Target_SelectedIndexChanged);
			// 
			// NoteImages
			// 
			this.NoteImages.ImageSize = new System.Drawing.Size(12, 16);
			this.NoteImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("NoteImages.ImageStream")));
			this.NoteImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// WaveImages
			// 
			this.WaveImages.ImageSize = new System.Drawing.Size(32, 35);
			this.WaveImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("WaveImages.ImageStream")));
			this.WaveImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ArrmEditor
			// 
			this.ArrmEditor.BackColor = System.Drawing.Color.Black;
			this.ArrmEditor.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ArrmEditor.Location = new System.Drawing.Point(0, 80);
			this.ArrmEditor.Name = "ArrmEditor";
			this.ArrmEditor.Size = new System.Drawing.Size(312, 86);
			this.ArrmEditor.TabIndex = 13;
			this.ArrmEditor.TabStop = false;
			this.ArrmEditor.Resize += new System.EventHandler(this.ArrmEditor_Resize);
			this.ArrmEditor.Paint += new System.Windows.Forms.PaintEventHandler(this.ArrmEditor_Paint);
			this.ArrmEditor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrmEditor_MouseUp);
			this.ArrmEditor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ArrmEditor_MouseMove);
			this.ArrmEditor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrmEditor_MouseDown);
			// 
			// Arrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 166);
			this.Controls.Add(this.ArrmEditor);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(320, 200);
			this.Name = "Arrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ARRM RTM Setting";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ArrmEditor_Resize(object sender, System.EventArgs e) {
			// off screen surface
			if (_OffScreen != null) {
				// The old buffer is released before a new one of the current size replaces it. The
				// null check covers a resize raised before the constructor has created the buffer.
				_OffScreen.Dispose();
				_OffScreenImage.Dispose();
			}
			_OffScreenImage	=	new Bitmap(ArrmEditor.Width, ArrmEditor.Height);
			_OffScreen		=	Graphics.FromImage(_OffScreenImage);

			ArrmEditor.Refresh();
		}

		/// <summary>
		/// Draws the grid, both limit lines and the waveform into the off-screen bitmap, then
		/// copies the bitmap to the window in one call.
		/// </summary>
		private void ArrmEditor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)	{
			//	画面をクリアー
			_OffScreen.Clear(ArrmEditor.BackColor);
   			_OffScreen.SmoothingMode = SmoothingMode.AntiAlias;

			float	w		= ArrmEditor.Width;
			// The width is split into 20 grid cells; at the default width of 312, each cell is
			// 15.6 pixels.
			float	xstep	= w / 20;

			float	y0		= 4;
			// y0 leaves a 4-pixel margin top and bottom; at the default height of 86, h is 78.
			float	h		= ArrmEditor.Height - y0 * 2;

			//	タイムグリッド
			Pen		pen1	= new Pen(Color.Green, 1.0f);
			for (int i = 1; i < 20; i++) {
				if (i % 4 == 0) {
					pen1.DashStyle	= DashStyle.Dash;
				} else {
					pen1.DashStyle	= DashStyle.Dot;
				}
				_OffScreen.DrawLine(pen1, xstep * i, y0, xstep * i, y0 + h);
			}

			//	下
			float	min		= (float)((Min.Max - Min.Value) / (float)Min.Max * h);
			pen1.Dispose();
			pen1			= new Pen(Color.Blue, 1.0f);
			pen1.DashStyle	= DashStyle.Solid;
			// The Min line sits (Max - Value) / Max of h below the margin, so value 0 lands at the
			// bottom; with Max 127, value 0 and h 78 it is drawn at y 82.
			_OffScreen.DrawLine(pen1, 0, min + y0, w, min + y0);

			//	上
			float	max		= (float)((Max.Max - Max.Value) / (float)Max.Max * h);
			pen1.Dispose();
			pen1			= new Pen(Color.Red, 1.0f);
			pen1.DashStyle	= DashStyle.Solid;
			_OffScreen.DrawLine(pen1, 0, max + y0, w, max + y0);
			pen1.Dispose();

			//	ウェーブ
			float	amp		= (float)(Math.Abs(min - max) / 2);
			Pen		pen2	= new Pen(Color.Yellow, 2.0f);
			// Points are taken every half pixel, giving Width * 2 + 1 points from x 0 to x Width.
			PointF[]	pnts	= new PointF[ArrmEditor.Width * 2 + 1];
			for (int i = 0; i < ArrmEditor.Width * 2 + 1; i++)	{
				pnts[i].X	= i / 2f;
				pnts[i].Y	= WaveFunc(i / 2f, xstep) * amp + (min + max) / 2 + y0;
			}
			_OffScreen.DrawLines(pen2, pnts);
			pen2.Dispose();
			

			//	ウィンドウに書く
			e.Graphics.DrawImage(_OffScreenImage, 0, 0);
		}

		/// <summary>
		/// Returns the preview value at pixel x, between -1 and 1. The position is measured in grid
		/// cells, scaled by WaveSync and cut to its fractional phase tx in [0, 1) before WaveType
		/// picks the shape.
		/// </summary>
		private float	WaveFunc(double x, float xstep)	{
			float	t	= 0;
			double	tx	= x / xstep;

			// Sync index 0 gives two cycles per grid cell, and any other index k gives one cycle
			// per k cells; for example, index 4 with xstep 15.6 repeats every 62.4 pixels.
			if (WaveSync.SelectedIndex == 0)	{
				tx	*= 2;
			} else {
				tx	/= WaveSync.SelectedIndex;
			}
			tx	-= Math.Floor(tx);

			switch(WaveType.SelectedIndex)	{
				case	0:	//	UpSaw
					// Rises from 0 to 1 over the first half cycle, then jumps to -1 and rises back
					// to 0; at tx 0.75, t is 1.5 - 2 = -0.5.
					t	=	(float)(tx * 2);
					if (t > 1.0)
						t	-=	2;
					break;
				case	1:	//	UpCurve
					t	=	(float)(tx * tx);
					t	=	(float)(t * 2.0 - 1);
					break;
				case	2:	//	DownSaw
					t	=	(float)(tx * 2);
					if (t > 1.0)
						t	-=	2;
					t	=	-t;
					break;
				case	3:	//	DownCurve
					tx	=	1 - tx;
					t	=	(float)(tx * tx);
					t	=	(float)(t * 2.0 - 1);
					break;
				case	4:	//	Triangle
					t	=	(float)(tx * 2);
					if (t > 1.0)
						t	-=	2;
					// The wrapped saw is doubled and folded at plus and minus 1, which gives a
					// triangle; at tx 0.4, 0.8 doubles to 1.6 and folds to 0.4.
					t	*=	2;
					if (t > 1.0)
						t	=	2 - t;
					if (t < -1.0)
						t	=	-2 - t;
					break;
				case	5:	//	SquareTri
					t	=	(float)(tx * 2);
					if (t > 1.0)
						t	-=	2;
					t	*=	t;
					t	=	(float)(t * 2.0 - 1);
					break;
				case	6:	//	Sine
					t	=	(float)Math.Sin(2.0 * Math.PI * tx);
					break;
				case	7:	//	Square
					t	=	(float)Math.Sin(2.0 * Math.PI * tx);
					if (t > 0)
						t	=	1;
					if (t < 0)
						t	=	-1;
					break;
			}

			// The sign is flipped because screen y grows downward, so a positive value is drawn
			// upward. A WaveType index not matched above leaves t at 0, which draws a flat line.
			return -t;
		}

		private void ArrmEditor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {	
		}

		private void ArrmEditor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			
		}

		private void ArrmEditor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		}

		/// <summary>
		/// Every call resets both ranges to rtm_max, Min to 0 and Max to rtm_max. Only the enabled
		/// state depends on the index: index 0 disables the four controls and any other index
		/// enables them.
		/// </summary>
		private void Target_SelectedIndexChanged(object sender, System.EventArgs e) {
			RtmTarget	target	= Target.SelectedItem as RtmTarget;
			FxParm		parm	= MainWin.FMainWin.info.modules[target.mod].types[target.type].parm[target.par];

			if (target.index > 1) {
				Min.Enabled		= true;
				Max.Enabled		= true;
				WaveType.Enabled	= true;
				WaveSync.Enabled	= true;
				Min.Max			= parm.rtm_max;
				Max.Max			= parm.rtm_max;
				Min.Value			= 0;
				Max.Value			= parm.rtm_max;
			} else {
				Min.Max			= parm.rtm_max;
				Max.Max			= parm.rtm_max;
				Min.Value			= 0;
				Max.Value			= parm.rtm_max;
				if (target.index == 0) {
					Min.Enabled		= false;
					Max.Enabled		= false;
					WaveType.Enabled	= false;
					WaveSync.Enabled	= false;
				} else {
					Min.Enabled		= true;
					Max.Enabled		= true;
					WaveType.Enabled	= true;
					WaveSync.Enabled	= true;
				}
			}
			ArrmEditor.Refresh();
		}

		private void WaveType_SelectedIndexChanged(object sender, System.EventArgs e) {
			ArrmEditor.Refresh();
		}

		private void WaveSync_SelectedIndexChanged(object sender, System.EventArgs e) {
			ArrmEditor.Refresh();
		}

		private void Max_OnValueChanged(object sender, int val) {
			ArrmEditor.Refresh();
		}

		private void Max_OnUpdateText(object sender, int value, string oldstr, ref string newstr) {
			//	表示文字列を更新
			RtmTarget	target	= Target.SelectedItem as RtmTarget;
			FxParm		parm	= MainWin.FMainWin.info.modules[target.mod].types[target.type].parm[target.par];

			// The display text comes from the FxParm of the currently selected target, so it
			// follows whichever target is selected.
			FxType.MakeDispString(ref	newstr, value, parm);
		}

		private void Max_OnValidateText(object sender, string str, int oldv, ref int newv) {
			RtmTarget	target	= Target.SelectedItem as RtmTarget;
			FxParm		parm	= MainWin.FMainWin.info.modules[target.mod].types[target.type].parm[target.par];
			// Typed text is turned into newv by FxType.Validation against the same FxParm, with
			// oldv passed alongside.
			FxType.Validation(ref newv, str, parm, oldv);
		}

		private void Min_OnValueChanged(object sender, int val) {
			ArrmEditor.Refresh();
		}

		private void Min_OnUpdateText(object sender, int value, string oldstr, ref string newstr) {
			//	表示文字列を更新
			RtmTarget	target	= Target.SelectedItem as RtmTarget;
			FxParm		parm	= MainWin.FMainWin.info.modules[target.mod].types[target.type].parm[target.par];

			FxType.MakeDispString(ref	newstr, value, parm);
		}

		private void Min_OnValidateText(object sender, string str, int oldv, ref int newv) {
			RtmTarget	target	= Target.SelectedItem as RtmTarget;
			FxParm		parm	= MainWin.FMainWin.info.modules[target.mod].types[target.type].parm[target.par];
			FxType.Validation(ref newv, str, parm, oldv);
		}

		private void WaveType_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
			// An index below 0 means there is no item to draw.
			if (e.Index < 0) {
				return;
			}
			// Images are taken by item index, so WaveImages needs one image for each WaveType
			// item.
			DrawItem(WaveType.Items[e.Index].ToString(), WaveImages.Images[e.Index], e);
		}

		private void WaveSync_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
			if (e.Index < 0) {
				return;
			}
			// Item 0 gets the first note image and every other item gets the second.
			if (e.Index == 0) {
				DrawItem(WaveSync.Items[e.Index].ToString(), NoteImages.Images[0], e);
			} else {
				DrawItem(WaveSync.Items[e.Index].ToString(), NoteImages.Images[1], e);
			}
		}

		private void DrawItem(string str, Image img, DrawItemEventArgs e) {
			e.DrawBackground();
            e.DrawFocusRectangle();

			Rectangle	rect	= e.Bounds;
			e.Graphics.DrawImage(img, rect.Left, rect.Top);
			using (SolidBrush brush = new SolidBrush(e.ForeColor)) {
				// The text starts just past the image, offset by the image's width, at the item's
				// top edge.
				e.Graphics.DrawString(str, e.Font, brush, (float)(rect.Left + img.Width), (float)(rect.Top));
			}
		}
	}
}
