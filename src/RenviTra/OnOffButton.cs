/*
 * A Windows Forms on/off button that is drawn entirely from bitmaps the caller assigns, with no
 * text or default look. Mouse, focus and key overrides set the private flags _Pointed, _Pressed
 * and _Focused and call Refresh. OnPaint then picks one of seven bitmaps from those flags plus
 * Enabled and Checked. Clicks and the Enter key flip or set Checked according to EnableToggle and
 * AutoToggle before raising Click.
 */
namespace RenviTra
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class OnOffButton : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components = null;

		public OnOffButton()
		{
			InitializeComponent();
			// UserPaint hands all drawing to OnPaint, and DoubleBuffer limits flicker from the
			// many Refresh calls.
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
		}
		public OnOffButton(IContainer container)
		{
			// Adding itself to the container means the container disposes this control when the
			// container is disposed.
			container.Add(this);
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Name = "onOffButton";
			this.Size = new System.Drawing.Size(25, 25);
		}
		#endregion

		private bool _Pointed;
		private bool _Pressed;
		private bool _Focused;
		private Bitmap _OffNorm;
		private Bitmap _OffHover;
		private Bitmap _OffPressing;
		private Bitmap _OnNorm;
		private Bitmap _OnHover;
		private Bitmap _OnPressing;
		private Bitmap _Disabled;
		private bool _Checked;

		[Category("Bitmaps")]
		public Bitmap OffNorm 
		{
			get
			{
				return _OffNorm;
			}
			set
			{
				_OffNorm = value;
				Refresh();
			}
		}
		[Category("Bitmaps")]
		public Bitmap OffHover
		{
			get
			{
				return _OffHover;
			}
			set
			{
				_OffHover = value;
				Refresh();
			}
		}
		[Category("Bitmaps")]
		public Bitmap OffPressing
		{
			get
			{
				return _OffPressing;
			}
			set
			{
				_OffPressing = value;
				Refresh();
			}
		}
		[Category("Bitmaps")]
		public Bitmap OnNorm
		{
			get
			{
				return _OnNorm;
			}
			set
			{
				_OnNorm = value;
				Refresh();
			}
		}
		[Category("Bitmaps")]
		public Bitmap OnHover
		{
			get
			{
				return _OnHover;
			}
			set
			{
				_OnHover = value;
				Refresh();
			}
		}
		[Category("Bitmaps")]
		public Bitmap OnPressing
		{
			get
			{
				return _OnPressing;
			}
			set
			{
				_OnPressing = value;
				Refresh();
			}
		}
		[Category("Bitmaps")]
		public Bitmap Disabled
		{
			get
			{
				return _Disabled;
			}
			set
			{
				_Disabled = value;
				Refresh();
			}
		}
		[Category("Behavior")]
		public bool Checked
		{
			get
			{
				return _Checked;
			}
			set
			{
				_Checked = value;
				Refresh();
			}
		}
		#region Behavior
		/// <summary>
		/// When false, a click can only turn Checked on. Once Checked is true, further clicks
		/// change nothing and raise no Click event.
		/// </summary>
		private bool _AutoToggle = true;
		[Category("Behavior")]
		public bool AutoToggle
		{
			get { return _AutoToggle; }
			set
			{
				_AutoToggle = value;
				Refresh();
			}
		}
		/// <summary>
		/// When false, mouse clicks leave Checked unchanged but still raise Click. The Enter key
		/// then raises nothing.
		/// </summary>
		private bool _EnableToggle = true;
		[Category("Behavior")]
		public bool EnableToggle
		{
			get 
			{ 
				return _EnableToggle; 
			}
			set
			{
				_EnableToggle = value;
				Refresh();
			}
		}
		private bool _Focusable = true;
		[Category("Behavior")]
		public bool Focusable
		{
			get 
			{ 
				return _Focusable; 
			}
			set
			{
				_Focusable = value;
				// Selectable controls whether the control can take focus; OnMouseDown and
				// OnKeyPress also test _Focusable.
				SetStyle(ControlStyles.Selectable, value);
			}
		}
		#endregion
		#region Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			Bitmap bmp = null;

			if(!Enabled)
			{
				bmp = _Disabled;
			}
			else
			{
				bool bhover = _Pointed;

				if(_Checked)
				{
					if(_Pressed)
						bmp = _OnPressing;
					else if(bhover)
						bmp = _OnHover;
					else
						bmp = _OnNorm;
					// In the on state, a missing pressing or hover bitmap falls back to _OnNorm.
					// The off branch has no such step and relies on the fallback below.
					if(bmp == null)
						bmp = _OnNorm;
				}
				else
				{
					if(_Pressed)
						bmp = _OffPressing;
					else if(bhover)
						bmp = _OffHover;
					else
						bmp = _OffNorm;
				}
			}

			// This is the last fallback. A disabled button with no _Disabled, or a checked one
			// with no on bitmaps, draws _OffNorm.
			if(bmp == null)
				bmp = _OffNorm;

			// With no _OffNorm either, nothing is painted, not even the focus rectangle.
			if(bmp != null)
			{
				// The bitmap is drawn from the top-left corner and is not fitted to the control's
				// Size.
				e.Graphics.DrawImage(bmp, 0, 0);

				if(_Focused)
				{
					Pen pen = new Pen(Color.Gold, 1);
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					// The outline spans width+1 pixels, so subtracting one keeps the right and
					// bottom edges inside the control.
					e.Graphics.DrawRectangle(pen, 0, 0, Width-1, Height-1);
					pen.Dispose();
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// Only the left button marks the control as pressed, but OnMouseUp clears the flag
				// for any button.
				_Pressed = true;
				if(_Focusable)
					Focus();
				Refresh();
			}
			base.OnMouseDown (e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			_Pressed = false;
			Refresh();
			base.OnMouseUp (e);
		}
		protected override void OnClick(EventArgs e)
		{
			if(_EnableToggle)
			{
				if(_AutoToggle)
				{
					_Checked = !_Checked;
					Refresh();
					base.OnClick(e);
				}
				else
				{
					// With AutoToggle off and Checked already true, base.OnClick is skipped, so
					// Click handlers do not run.
					if(!_Checked)
					{
						_Checked = true;
						Refresh();
						base.OnClick(e);
					}
				}
			}
			else
			{
				base.OnClick (e);
			}
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			_Pointed = true;
			Refresh();
			base.OnMouseEnter(e);
        }
		protected override void OnMouseLeave(EventArgs e)
		{
			_Pointed = false;
			Refresh();
			base.OnMouseLeave(e);
		}
		/// <summary>
		/// Enter acts as a click only when Focusable is true. It calls base.OnClick directly, so
		/// the toggle logic in OnClick does not run a second time. Handled is set even when nothing
		/// toggles.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if(_Focusable && e.KeyChar == '\r')
			{
				if(_EnableToggle)
				{
					if(_AutoToggle)
					{
						_Checked = !_Checked;
						Refresh();
						base.OnClick(e);
					}
					else
					{
						if(!_Checked)
						{
							_Checked = true;
							Refresh();
							base.OnClick(e);
						}
					}
				}
				e.Handled = true;
			}
			base.OnKeyPress (e);
		}
		protected override void OnGotFocus(EventArgs e)
		{
			// _Focused drives the gold dashed outline in OnPaint.
			_Focused = true;
			Refresh();
			base.OnGotFocus(e);
		}
		protected override void OnLostFocus(EventArgs e)
		{
			_Focused = false;
			Refresh();
			base.OnLostFocus(e);
		}
		#endregion
	}
}
