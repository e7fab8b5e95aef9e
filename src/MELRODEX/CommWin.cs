/*
 * A resizable tool window holding one multiline text box that fills it and is exposed as Comment.
 * A close from the title bar or system menu hides the window instead, so the same instance and its
 * text can be shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MELRODEX
{
	public class CommWin : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox Comment;
		private System.ComponentModel.Container components = null;

		public CommWin()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CommWin));
			this.Comment = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.Comment.AcceptsReturn = true;
			this.Comment.AutoSize = false;
			this.Comment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Comment.Location = new System.Drawing.Point(0, 0);
			this.Comment.Multiline = true;
			this.Comment.Name = "Comment";
			this.Comment.Size = new System.Drawing.Size(356, 22);
			this.Comment.TabIndex = 0;
			this.Comment.Text = "";
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(356, 22);
			this.Controls.Add(this.Comment);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(100, 48);
			this.Name = "CommWin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Comment";
			this.ResumeLayout(false);
		}
		#endregion

		protected override void WndProc(ref Message m)
		{
			if(m.Msg == 0x112) {
				// The low four bits of wParam are the system's own, as in a double click on the icon.
				if((((int)m.WParam) & 0xFFF0) == 0xF060) {
					// close
					this.Hide();
					return;
				}
			}
			base.WndProc(ref m);
		}
	}
}
