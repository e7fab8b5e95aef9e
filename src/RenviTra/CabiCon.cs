/*
 * An owner-drawn control that places a mic bitmap along a horizontal line to the right of
 * (CenterX, CenterY), at one of the steps 0 to Max. Dragging with the left button or pressing
 * Left/Right changes Value. The Value setter raises OnValueChanged and repaints. While the control
 * has focus it draws a ring and an indicator, using the given bitmaps or drawn fallbacks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenviTra
{
	public class CabiCon : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components=null;
		private bool mMicDragging;
		private bool _Focused;
		private int _Max=2;
		private int _Value=0;
		private int _CenterX;
		private int _CenterY;
		private int _Radius;
		private Bitmap _Mic1;
		private Bitmap _Mic2;
		private int _MicIndex;
		private Bitmap _Indicator;
		private Bitmap _FocusRing;
		public int Max{get{return _Max;} set{_Max=value;}}
		/// <summary>
		/// Only an in-range, different value is stored. The event is raised before the repaint, and
		/// for assignments from code as well as user input. Pressing Left at 0 gives -1 and is
		/// ignored.
		/// </summary>
		public int Value{get{return _Value;} set{if(0<=value&&value<=_Max&&value!=_Value){_Value=value;if(valueChangedHandler!=null)valueChangedHandler(this,_Value);Refresh();}}}
		public int CenterX{get{return _CenterX;} set{ _CenterX=value;Refresh(); }}
		public int CenterY{get{return _CenterY;} set{ _CenterY=value;Refresh(); }}
		public int Radius{get{return _Radius;} set{ _Radius=value;Refresh(); }}
		public Bitmap Mic1{get{return _Mic1;} set{ _Mic1=value;Refresh(); }}
		public Bitmap Mic2{get{return _Mic2;} set{ _Mic2=value;Refresh(); }}
		public int MicIndex{get{return _MicIndex;} set{ _MicIndex=value;Refresh(); }}
		public Bitmap Indicator{get{return _Indicator;} set{ _Indicator=value;Refresh(); }}
		public Bitmap FocusRing{get{return _FocusRing;} set{ _FocusRing=value;Refresh(); }}

		public delegate void ValueChangedHandler(object sender, int val);
		private ValueChangedHandler valueChangedHandler;
		public event ValueChangedHandler OnValueChanged {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				valueChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				valueChangedHandler -= value;
			}
		}

		public CabiCon():base()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		public CabiCon(System.ComponentModel.IContainer container):base()
		{
			// Adding the control to the container means it is disposed along with the container.
			container.Add(this);
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		override protected void OnPaint(PaintEventArgs e)
		{
			if(_Focused) {
				if(_FocusRing != null) {
					e.Graphics.DrawImage(_FocusRing, 0, 0);
				} else {
					// Without a ring bitmap, a dashed gold ellipse is drawn inset from the
					// control's edges.
					RectangleF rect = new RectangleF(8.0F, 6.0F, this.Width-19, this.Height-14);
					Pen pen = new Pen(Color.Gold, 1.0F);
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					e.Graphics.DrawEllipse(pen, rect);
					pen.Dispose();
				}
				if(_Indicator != null) {
					e.Graphics.DrawImage(_Indicator, this.Width-_Indicator.Width, 0);
				} else {
					// With CenterX 48, CenterY 41 and Radius 50, the fallback arrow runs from (73,
					// 12) to (87, 12).
					int x = _CenterX + _Radius/2;
					int y = _CenterY - _Radius/2-4;
					Pen pen = new Pen(Color.Red, 3.0F);
					pen.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					e.Graphics.DrawLine(pen, x, y, x+14, y);
					pen.Dispose();
				}
			}
			Bitmap mic = _Mic1;
			if(_MicIndex == 1)
				mic = _Mic2;
			if(mic != null) {
				// The mic's centre moves from CenterX at 0 to CenterX + Radius - width/2 at Max,
				// so its right edge reaches CenterX + Radius. For example, with CenterX 48, Radius
				// 50, a 20-pixel-wide bitmap and Max 2, Value 1 gives x = 48 + 40*1/2 - 10 = 58.
				int x = (_CenterX + (_Radius-mic.Width/2) * _Value / _Max) - mic.Width/2;
				e.Graphics.DrawImage(mic, x, _CenterY);
			}
		}
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) {
			// Focus is taken and drawn right away so a click shows the ring before any drag.
			this.Focus();
			_Focused = true;
			Refresh();
			if(e.Button == MouseButtons.Left) {
				mMicDragging = true;
				Cursor = Cursors.Hand;
			}
		}
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) {
			if(mMicDragging) {
				Point pt = this.PointToClient(Cursor.Position);
				if(_CenterX <= pt.X && pt.X <= _CenterX+Radius) {
					// Rounds to the nearest step: with Radius 50 and Max 2, an offset of 30 gives
					// (60+25)/50 = 1 and 40 gives 2. A pointer outside the span leaves Value
					// unchanged.
					int val = ((pt.X - _CenterX)  * _Max + _Radius/2) / _Radius;
					this.Value = val;
				}
			}
		}
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) {
			mMicDragging = false;
			Cursor = Cursors.Default;
		}
		protected override void OnGotFocus(System.EventArgs e) {
			_Focused = true;
			Refresh();
			Cursor = Cursors.Hand;
			base.OnGotFocus(e);
		}
		protected override void OnLostFocus(System.EventArgs e) {
			_Focused = false;
			Refresh();
			Cursor = Cursors.Default;
			base.OnLostFocus(e);
		}
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData) {
			// Without this, Windows Forms would use the arrow keys to move focus, and OnKeyDown
			// would never see them.
			switch(keyData) {
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e) {
			if(e.KeyCode == Keys.Left) {
				Value--;
				e.Handled = true;
				return;
			}
			if(e.KeyCode == Keys.Right) {
				Value++;
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}
	}
}
