namespace RenviTra
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>
	/// Rotary knob. Value turns clockwise from Minimum at the lower left, over 270 degrees, to
	/// Maximum at the lower right. Sizes given in percent are of the knob's radius.
	/// </summary>
	public class Knob : System.Windows.Forms.Control
	{
		private const float StartAngle = 135f;
		private const float SweepAngle = 270f;

		public Knob()
		{
			// UserPaint and double buffering let OnPaint draw every frame without flicker.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		private int _Minimum = 0;
		private int _Maximum = 100;
		private int _Value = 0;
		private int _SmallChange = 1;
		private int _LargeChange = 10;
		private float _LineSize = 1f;
		private float _MarkerSize = 100f;
		private float _MarkBehind = 0f;
		private float _OuterBehind = 0f;
		private Color _OuterColor = Color.Gold;
		private Bitmap _OuterImage;
		private bool _OuterPie = true;
		private ePosMarker _PosMarker = ePosMarker.Line;
		private bool _ShowLargeScale = false;
		private bool _ShowSmallScale = false;
		private bool _Dragging;
		private int _DragY;
		private int _DragValue;

		public event ValueChangedEventHandler ValueChanged;

		/// <summary>
		/// Changing a limit pulls Value back inside it.
		/// </summary>
		public int Minimum { get { return _Minimum; } set { _Minimum = value; Value = _Value; Refresh(); } }
		public int Maximum { get { return _Maximum; } set { _Maximum = value; Value = _Value; Refresh(); } }
		/// <summary>
		/// Clamped to Minimum..Maximum; ValueChanged is raised only on a real change.
		/// </summary>
		public int Value
		{
			get { return _Value; }
			set
			{
				if (value < _Minimum)
					value = _Minimum;
				if (value > _Maximum)
					value = _Maximum;
				if (value != _Value)
				{
					_Value = value;
					if (ValueChanged != null)
						ValueChanged(this, _Value);
					Refresh();
				}
			}
		}
		public int SmallChange { get { return _SmallChange; } set { _SmallChange = value; } }
		public int LargeChange { get { return _LargeChange; } set { _LargeChange = value; } }
		/// <summary>
		/// Width of the line marker and of the outer arc.
		/// </summary>
		public float LineSize { get { return _LineSize; } set { _LineSize = value; Refresh(); } }
		/// <summary>
		/// The marker reaches from MarkBehind to MarkerSize percent of the radius.
		/// </summary>
		public float MarkerSize { get { return _MarkerSize; } set { _MarkerSize = value; Refresh(); } }
		public float MarkBehind { get { return _MarkBehind; } set { _MarkBehind = value; Refresh(); } }
		/// <summary>
		/// The filled outer pie leaves this percent of the radius around the centre empty.
		/// </summary>
		public float OuterBehind { get { return _OuterBehind; } set { _OuterBehind = value; Refresh(); } }
		public Color OuterColor { get { return _OuterColor; } set { _OuterColor = value; Refresh(); } }
		/// <summary>
		/// When set, drawn instead of OuterColor, cut to the pie up to the value's angle.
		/// </summary>
		public Bitmap OuterImage { get { return _OuterImage; } set { _OuterImage = value; Refresh(); } }
		public bool OuterPie { get { return _OuterPie; } set { _OuterPie = value; Refresh(); } }
		public ePosMarker PosMarker { get { return _PosMarker; } set { _PosMarker = value; Refresh(); } }
		public bool ShowLargeScale { get { return _ShowLargeScale; } set { _ShowLargeScale = value; Refresh(); } }
		public bool ShowSmallScale { get { return _ShowSmallScale; } set { _ShowSmallScale = value; Refresh(); } }

		private float Radius(float percent)
		{
			return (Math.Min(Width, Height) / 2f - 1) * percent / 100;
		}

		/// <summary>
		/// The point at the given percent of the radius, in the direction of angle degrees.
		/// </summary>
		private PointF Polar(float percent, float angle)
		{
			float r = Radius(percent);
			double a = angle * Math.PI / 180;
			return new PointF(Width / 2f + r * (float)Math.Cos(a), Height / 2f + r * (float)Math.Sin(a));
		}

		private RectangleF Circle(float percent)
		{
			float r = Radius(percent);
			return new RectangleF(Width / 2f - r, Height / 2f - r, r * 2, r * 2);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The background image is the Control's own, painted before this.
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			float sweep = 0;
			if (_Maximum > _Minimum)
				sweep = SweepAngle * (_Value - _Minimum) / (_Maximum - _Minimum);
			if (sweep > 0)
			{
				GraphicsPath pie = new GraphicsPath();
				if (_OuterBehind > 0)
				{
					pie.AddArc(Circle(100), StartAngle, sweep);
					pie.AddArc(Circle(_OuterBehind), StartAngle + sweep, -sweep);
					pie.CloseFigure();
				}
				else
				{
					RectangleF rect = Circle(100);
					pie.AddPie(rect.X, rect.Y, rect.Width, rect.Height, StartAngle, sweep);
				}
				if (_OuterImage != null)
				{
					g.SetClip(pie);
					g.DrawImage(_OuterImage, 0, 0, Width, Height);
					g.ResetClip();
				}
				else if (_OuterPie)
				{
					g.FillPath(new SolidBrush(_OuterColor), pie);
				}
				else
				{
					g.DrawArc(new Pen(_OuterColor, _LineSize), Circle(100), StartAngle, sweep);
				}
			}
			float angle = StartAngle + sweep;
			if (_PosMarker == ePosMarker.Line)
			{
				g.DrawLine(new Pen(ForeColor, _LineSize), Polar(_MarkBehind, angle), Polar(_MarkerSize, angle));
			}
			else
			{
				// A circle whose diameter spans the marker's reach.
				PointF c = Polar((_MarkBehind + _MarkerSize) / 2, angle);
				RectangleF size = Circle(Math.Abs(_MarkerSize - _MarkBehind) / 2);
				g.FillEllipse(new SolidBrush(ForeColor), c.X - size.Width / 2, c.Y - size.Height / 2, size.Width, size.Height);
			}
			Pen tick = new Pen(ForeColor, 1f);
			// Large ticks every tenth of the sweep, small ones every fiftieth.
			for (int i = 0; i <= 50; i++)
			{
				float a = StartAngle + SweepAngle * i / 50;
				if (_ShowLargeScale && i % 5 == 0)
					g.DrawLine(tick, Polar(88, a), Polar(100, a));
				else if (_ShowSmallScale)
					g.DrawLine(tick, Polar(94, a), Polar(100, a));
			}
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			if (e.Button == MouseButtons.Left)
			{
				_Dragging = true;
				_DragY = e.Y;
				_DragValue = _Value;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Dragging up by 100 pixels turns the knob over its whole range.
			if (_Dragging)
				Value = _DragValue + (_DragY - e.Y) * (_Maximum - _Minimum) / 100;
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_Dragging = false;
			base.OnMouseUp(e);
		}

		/// <summary>
		/// The arrow keys are claimed here so they turn the knob instead of moving focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
				case Keys.Right:
					Value += _SmallChange;
					break;
				case Keys.Down:
				case Keys.Left:
					Value -= _SmallChange;
					break;
				case Keys.PageUp:
					Value += _LargeChange;
					break;
				case Keys.PageDown:
					Value -= _LargeChange;
					break;
				default:
					base.OnKeyDown(e);
					return;
			}
			e.Handled = true;
		}
	}
}
