/*
 * Tests single controls built without any window: Ui.Call raises their protected handlers
 * directly, and Paint hands OnPaint a Graphics on a 4 by 4 bitmap so the drawn pixels can be read
 * back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MELRODEX;
using RenviTra;
using Xunit;

namespace MELRODEX.Tests
{
	public class ControlTests
	{
		[Fact]
		public void ValUpDownClampsValuesButDiscardsTypedTextOutOfRange()
		{
			ValUpDown upDown = new ValUpDown();
			upDown.Max = 25;
			List<int> changes = new List<int>();
			upDown.OnValueChanged += (s, v) => changes.Add(v);
			// 30 is above Max 25, so it is clamped and 25 is reported.
			upDown.Value = 30;
			Assert.Equal(25, upDown.Value);
			Assert.Equal(25, changes[changes.Count - 1]);
			changes.Clear();
			// Setting the value it already holds raises no event.
			upDown.Value = 25;
			Assert.Empty(changes);
			// Typed text past the limit is dropped rather than clamped, and the text goes back to
			// 25.
			upDown.Text = "99";
			Assert.Equal("25", upDown.Text);
			Assert.DoesNotContain(99, changes);
			upDown.Text = "7";
			Assert.Equal(7, upDown.Value);
			Assert.Equal(7, changes[changes.Count - 1]);
		}

		[Fact]
		public void OnOffButtonTogglesByClickAndEnterAsAutoToggleAndEnableToggleAllow()
		{
			OnOffButton button = new OnOffButton();
			int clicks = 0;
			button.Click += (s, e) => clicks++;
			KeyPressEventArgs enter = new KeyPressEventArgs('\r');
			Ui.Click(button);
			Assert.True(button.Checked);
			// Enter toggles it back off and is marked handled, but raises no Click: the count of 3
			// comes from the three direct clicks.
			Ui.Call(button, "OnKeyPress", enter);
			Assert.False(button.Checked);
			Assert.True(enter.Handled);
			button.AutoToggle = false;
			Ui.Click(button);
			Ui.Click(button);
			Assert.True(button.Checked);
			Assert.Equal(3, clicks);
			button.EnableToggle = false;
			button.Checked = false;
			// With EnableToggle off neither a click nor Enter checks it, though the click still
			// counts, making 4.
			Ui.Click(button);
			Ui.Call(button, "OnKeyPress", new KeyPressEventArgs('\r'));
			Assert.False(button.Checked);
			Assert.Equal(4, clicks);
			button.EnableToggle = true;
			button.AutoToggle = true;
			button.Focusable = false;
			Ui.Call(button, "OnKeyPress", new KeyPressEventArgs('\r'));
			Assert.False(button.Checked);
		}

		[Fact]
		public void CabiConKeepsItsRangeAndStepsByArrowKeys()
		{
			CabiCon con = new CabiCon();
			List<int> changes = new List<int>();
			con.OnValueChanged += (s, v) => changes.Add(v);
			// Both settings fall outside 0 to 2 and change nothing, so from 0 Right gives 1 and 2,
			// the third Right stops at 2, and Left gives 1.
			con.Value = 3;
			con.Value = -1;
			Ui.Press(con, Keys.Right);
			Ui.Press(con, Keys.Right);
			Ui.Press(con, Keys.Right);
			Ui.Press(con, Keys.Left);
			Assert.Equal(new[] { 1, 2, 1 }, changes);
		}

		[Fact]
		public void KnobKeepsItsLimitsWhenTurnedByKeysAndDragged()
		{
			Knob knob = new Knob();
			knob.Maximum = 49;
			knob.LargeChange = 5;
			knob.Value = 48;
			List<int> changes = new List<int>();
			knob.ValueChanged += (s, v) => changes.Add(v);
			// Up goes from 48 to 49, Right stays at the maximum, PageDown drops by LargeChange to
			// 44, Down to 43, and -5 is clamped to 0.
			Ui.Press(knob, Keys.Up);
			Ui.Press(knob, Keys.Right);
			Ui.Press(knob, Keys.PageDown);
			Ui.Press(knob, Keys.Down);
			knob.Value = -5;
			Ui.Call(knob, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 50, 0));
			Ui.Call(knob, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, 30, 0));
			// Dragging far above the start is clamped to 49; once the button is up, moving the
			// mouse changes nothing.
			Ui.Call(knob, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, -200, 0));
			Ui.Call(knob, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, -200, 0));
			Ui.Call(knob, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 50, 0));
			Assert.Equal(new[] { 49, 44, 43, 0, 9, 49 }, changes);
		}

		[Fact]
		public void TGrWinIgnoresFrameSizeAndDepthOutOfBounds()
		{
			TGrWin win = new TGrWin();
			win.FrameSize = 10;
			// 11 and 101 are above the limits and -1 below, so each is ignored and 10 and 100
			// stay.
			win.FrameSize = 11;
			win.FrameSize = -1;
			win.FrameDepth = 100;
			win.FrameDepth = 101;
			win.FrameDepth = -1;
			Assert.Equal(10, win.FrameSize);
			Assert.Equal(100, win.FrameDepth);
		}

		[Fact]
		public void TGrWinRendersItsBackgroundAgainWhenTheFrameOrTheGradientChanges()
		{
			TGrWin win = new TGrWin();
			win.BgPat = Plain(Color.Gray);
			Bitmap canvas = new Bitmap(4, 4);
			Paint(win, canvas);
			// The background is kept in offBmp between paints; it is taken here to check later
			// that it was disposed.
			Bitmap first = Ui.Get<Bitmap>(win, "offBmp");
			// The corner is darkened by the top and the left frame, 128 to 64 to 32, with the
			// gradient's near-black start added.
			Assert.InRange(canvas.GetPixel(1, 1).R, 32, 40);
			win.FrameDepth = 0;
			Paint(win, canvas);
			Assert.InRange(canvas.GetPixel(1, 1).R, 128, 136);
			win.GraStart = Color.White;
			Paint(win, canvas);
			Assert.Equal(255, canvas.GetPixel(1, 1).R);
			// The background it replaced is freed.
			Assert.Throws<ArgumentException>(() => first.Width);
		}

		[Fact]
		public void BmpRadioPaintsThePictureOfItsCheckedState()
		{
			BmpRadio radio = new BmpRadio();
			Bitmap canvas = new Bitmap(4, 4);
			Paint(radio, canvas);
			// With no bitmaps set nothing is drawn, and the new canvas keeps its transparent
			// black.
			Assert.Equal(0, canvas.GetPixel(1, 1).ToArgb());
			radio.OffNormBmp = Plain(Color.Blue);
			radio.OnNormBmp = Plain(Color.Red);
			Paint(radio, canvas);
			Assert.Equal(Color.Blue.ToArgb(), canvas.GetPixel(1, 1).ToArgb());
			radio.Checked = true;
			Paint(radio, canvas);
			Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(1, 1).ToArgb());
		}

		/// <summary>
		/// A 4 by 4 bitmap filled with one colour, used as a background or a state picture.
		/// </summary>
		private static Bitmap Plain(Color color)
		{
			Bitmap bmp = new Bitmap(4, 4);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(color);
			return bmp;
		}

		private static void Paint(Control control, Bitmap canvas)
		{
			using (Graphics g = Graphics.FromImage(canvas))
				Ui.Call(control, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 4, 4)));
		}
	}
}
