/*
 * Integer spin box built on UpDownBase that stores a value clamped to [Min, Max]. The shown text
 * is always rebuilt from that value by UpdateEditText, and an OnUpdateText handler may rewrite it.
 * Typed text returns through ValidateEditText, where it is parsed, optionally converted by
 * OnValidateText, and accepted only if in range. The buttons step by one, let UpDown handlers
 * replace the target, and then assign it through Value. OnValueChanged reports accepted values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace RenviTra
{
	public class ValUpDown : UpDownBase
	{
		public delegate void UpDownEventHandler(object sender, UpDownEventArgs e);

		public delegate void UpDownEditedHandler(object sender, int value, string oldstr, ref string newstr);

		public delegate void UpDownValidatedHandler(object sender, string str, int oldv, ref int newv);

		public delegate void ValueChangedHandler(object sender, int val);

		/// <summary>
		/// Up gives the step direction, and handlers may replace NewValue before it is applied.
		/// </summary>
		public class UpDownEventArgs : EventArgs
		{
			private readonly bool up;

			private int oldvalue;

			private int newvalue;

			private bool handled = false;

			public bool Handled
			{
				get
				{
					return handled;
				}
				set
				{
					handled = value;
				}
			}

			public bool Up
			{
				get
				{
					return up;
				}
			}

			public int OldValue
			{
				get
				{
					return oldvalue;
				}
			}

			public int NewValue
			{
				get
				{
					return newvalue;
				}
				set
				{
					newvalue = value;
				}
			}

			internal UpDownEventArgs(bool up, int oldv, int newv)
			{
				this.up = up;
				oldvalue = oldv;
				newvalue = newv;
			}
		}

		private UpDownEventHandler upDownHandler;

		private UpDownEditedHandler updateTextHandler;

		private UpDownValidatedHandler validateTextHandler;

		private ValueChangedHandler valueChangedHandler;

		private int _Min = 0;

		/// <summary>
		/// With Min 0 and Max 25 by default, a value is clamped to that range until the bounds
		/// change.
		/// </summary>
		private int _Max = 25;

		private int _Value = 0;

		private bool _first = false;

		public int Min
		{
			get
			{
				return _Min;
			}
			set
			{
				_Min = value;
				// Reassigning Value re-runs the clamp, so the current value moves into the new
				// range and may fire OnValueChanged. If Min exceeds Max, Max wins: Min 10 with Max
				// 5 gives 5.
				Value = Value;
			}
		}

		public int Max
		{
			get
			{
				return _Max;
			}
			set
			{
				_Max = value;
				Value = Value;
			}
		}

		public int Value
		{
			get
			{
				return _Value;
			}
			set
			{
				if (value < _Min)
				{
					value = _Min;
				}
				if (value > _Max)
				{
					value = _Max;
				}
				// OnValueChanged fires only on an actual change, but the text is refreshed either
				// way, so reverted or reformatted text is always redrawn.
				if (value != _Value)
				{
					_Value = value;
					if (this.valueChangedHandler != null)
					{
						this.valueChangedHandler(this, _Value);
					}
				}
				UpdateEditText();
			}
		}

		public event UpDownEventHandler UpDown
		{
			// Synchronized locks the instance while handlers are added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.upDownHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.upDownHandler -= value;
			}
		}

		public event UpDownEditedHandler OnUpdateText
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.updateTextHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.updateTextHandler -= value;
			}
		}

		public event UpDownValidatedHandler OnValidateText
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.validateTextHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.validateTextHandler -= value;
			}
		}

		public event ValueChangedHandler OnValueChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.valueChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.valueChangedHandler -= value;
			}
		}

		public override void DownButton()
		{
			int oldv = _Value;
			int newv = _Value - 1;
			if (newv < _Min)
			{
				newv = _Min;
			}
			UpDownEventArgs e = new UpDownEventArgs(false, oldv, newv);
			if (upDownHandler != null)
			{
				upDownHandler(this, e);
			}
			// Goes through the Value setter, so a NewValue set by a handler is clamped again.
			Value = e.NewValue;
			UpdateEditText();
		}

		public override void UpButton()
		{
			int oldv = _Value;
			int newv = _Value + 1;
			if (newv > _Max)
			{
				newv = _Max;
			}
			UpDownEventArgs e = new UpDownEventArgs(true, oldv, newv);
			if (upDownHandler != null)
			{
				upDownHandler(this, e);
			}
			Value = e.NewValue;
			UpdateEditText();
		}

		protected override void UpdateEditText()
		{
			string oldstr = Text;
			string newstr = _Value.ToString();
			if (updateTextHandler != null)
			{
				updateTextHandler(this, _Value, oldstr, ref newstr);
			}
			Text = newstr;
			// Selecting all the text lets the next keystroke replace it.
			Select(0, Text.Length);
		}

		protected override void ValidateEditText()
		{
			string str = Text;
			int oldv = _Value;
			// If parsing fails, newv stays at the current value, so bad text reverts on refresh.
			int newv = _Value;
			try
			{
				newv = int.Parse(str);
			}
			catch
			{
			}
			if (validateTextHandler != null)
			{
				validateTextHandler(this, str, oldv, ref newv);
			}
			// Clears the UpDownBase flag that marks the text as edited by the user.
			UserEdit = false;
			// Out-of-range input is rejected, not clamped: with Max 49, typing 60 keeps the old
			// value and restores its text. An accepted value fires OnValueChanged even when it
			// equals the old one.
			if (_Min <= newv && newv <= _Max)
			{
				_Value = newv;
				if (valueChangedHandler != null)
				{
					valueChangedHandler(this, _Value);
				}
			}
			UpdateEditText();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Select(0, Text.Length);
			// Marks the first click after focus so that it selects all the text instead of only
			// placing the caret.
			_first = true;
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// Leaving the box commits whatever was typed.
			ValidateEditText();
			base.OnLostFocus(e);
		}

		protected override void OnClick(EventArgs e)
		{
			if (_first)
			{
				Select(0, Text.Length);
				_first = false;
			}
			base.OnClick(e);
		}
	}
}
