/*
 * Draws this form's background from an offscreen bitmap that is rebuilt only when needed. Each
 * appearance property stores its value, sets needRender and calls Refresh, so the Paint handler
 * runs MakeBG at once. MakeBG fills a gradient into a second bitmap, tiles BgPat into offBmp and
 * gives it a bevel with Frame3d, then brightens offBmp by the gradient through AddBitmaps. Paint
 * then copies offBmp to the screen in one DrawImage, and the empty OnPaintBackground leaves the
 * area unerased underneath.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MELRODEX
{
	/// <summary>
	/// G7ED拡張用サンプルウインドウ
	/// </summary>
	public class TGrWin : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Cached composed background; MakeBG disposes and replaces it each time it rebuilds.
		/// </summary>
		private Bitmap offBmp;
		// コントロールに渡すプロパティ用
		// メインウインドウ背景タイル用画像
		private Bitmap _BgPat = null;
		public Bitmap BgPat
		{
			get
			{
				return(_BgPat);
			}
			set
			{
				this._BgPat = value;
				needRender = true;		// 背景レンダリング要求
				this.Refresh();			// 即再描画
			}
		}

		// メインウインドウ背景グラデーション
		private Color _GraStart = Color.Black;
		public Color GraStart
		{
			get{return(_GraStart);}
			set
			{
				this._GraStart = value;
				needRender = true;		// 背景レンダリング要求
				this.Refresh();			// 即再描画
			}
		}
		private Color _GraEnd = Color.FromArgb(100,100,100);
		public Color GraEnd
		{
			get{return(_GraEnd);}
			set
			{
				this._GraEnd = value;
				needRender = true;		// 背景レンダリング要求
				this.Refresh();			// 即再描画
			}
		}
		
		// グラデーション角度
		private int _GraAngle = 45;
		public  int GraAngle
		{
			get
			{
				return(_GraAngle);
			}
			set
			{
				this._GraAngle = value;
				needRender = true;		// 背景レンダリング要求
				this.Refresh();			// 即再描画
			}
		}
		
		// 3Dフレームサイズ
		private int _FrameSize = 3;
		public int FrameSize
		{
			get
			{
				return(_FrameSize);
			}
			set
			{
			    // Values outside 0 to 10 are ignored silently, keeping the old size and causing no
			    // repaint.
			    if(0<= value && value <=10){
					this._FrameSize = value;
					needRender = true;		// 背景レンダリング要求
					this.Refresh();			// 即再描画
				}
			}
		}
		
		// 3Dフレームの深さ
		private int _FrameDepth = 50;
		public int FrameDepth
		{
			get
			{
				return(_FrameDepth);
			}
			set
			{
			    // Values outside 0 to 100 are ignored, which keeps Frame3d's percentage math
			    // within 0 to 255.
			    if(0<= value && value <=100){
					this._FrameDepth = value;
					needRender = true;		// 背景レンダリング要求
					this.Refresh();			// 即再描画
				}
			}
		}
		
		//
		// 内部データ
		//
		
		// 背景レンダリング要求
		private bool needRender = true;

		public TGrWin()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(360, 134);
			this.ControlBox = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TGrWin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "サンプルウインドウ";
			this.Resize += new System.EventHandler(TGrWin_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(TGrWin_Paint);
		}
		#endregion
		
		/// <summary>
		/// 双方向に2枚のビットマップをかける。
		/// </summary>
		/// <param name="dst">左辺相当</param>
		/// <param name="src">右辺相当</param>
		
		private unsafe void AddBitmaps(ref Bitmap dst,ref Bitmap src)
		{
			// Both bitmaps are locked as 24-bit, 3 bytes per pixel, and walked with the
			// destination's stride and size, so src must be at least as large as dst; in MakeBG
			// both are ClientSize.
			BitmapData dstBmpData = dst.LockBits(
				new Rectangle(0,0,dst.Width,dst.Height),
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
			BitmapData srcBmpData = src.LockBits(
				new Rectangle(0,0,dst.Width,dst.Height),
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
			int dstStride = dstBmpData.Stride;
			int srcStride = srcBmpData.Stride;
			IntPtr dstPtr = dstBmpData.Scan0;
			IntPtr srcPtr = srcBmpData.Scan0;
			byte* p1, p2;
			p1 = (byte*)(void*)dstPtr;		// byte演算できるように配列化
			p2 = (byte*)(void*)srcPtr;		// 〃
			for(int y=0;y<dst.Height;y++){
				for(int x=0;x<dst.Width;x++){
					// Only the first byte of each source pixel is read, and it is added to all
					// three bytes of the dst pixel; for example 200 plus 100 gives 300, clipped to
					// 255.
					int br = p2[dstStride*y + 3*x];
					for(int c=0;c<3;c++){
						int dst2 = p1[dstStride*y + 3*x + c] + br;
						if(dst2>255)dst2 = 255;				// クリッピング
						p1[dstStride*y + 3*x + c] = (byte)(dst2);	// pixel
					}
				}
			}
			// Unlocking writes the changed bytes back into the bitmaps.
			src.UnlockBits(srcBmpData);
			dst.UnlockBits(dstBmpData);
		}
		
		// BGを、3Dっぽいフレームにする
		private void Frame3d(ref Bitmap bmp)
		{
			// 左右上下それぞれのFrameSizeの太さの範囲がフレームy。
			for(int x=0;x<bmp.Width;x++){
				// Top rows are darkened and bottom rows lightened by FrameDepth percent; the
				// bitmap must be at least FrameSize pixels tall or GetPixel goes out of range.
				for(int i=0;i<FrameSize;i++){
					// 上から
					Color col = bmp.GetPixel(x,i);
					// Integer math: R=200 at depth 50 gives 200-100=100 at the top, while at the
					// bottom edge it gives 200+55*50/100=227.
					int red = col.R - col.R*FrameDepth/100;
					int gre = col.G - col.G*FrameDepth/100;
					int blu = col.B - col.B*FrameDepth/100;
					bmp.SetPixel(x,i,Color.FromArgb(red,gre,blu));
					// 下から
					col = bmp.GetPixel(x,bmp.Height-1-i);
					red = col.R + (255-col.R)*FrameDepth/100;
					gre = col.G + (255-col.G)*FrameDepth/100;
					blu = col.B + (255-col.B)*FrameDepth/100;
					bmp.SetPixel(x,bmp.Height-1-i,Color.FromArgb(red,gre,blu));
				}
			}
			// Left columns darken and right columns lighten over the full height, so corner pixels
			// already changed by the first pass are changed again.
			for(int y=0;y<bmp.Height;y++){
				for(int i=0;i<FrameSize;i++){
					// 左から
					Color col = bmp.GetPixel(i,y);
					int red = col.R - col.R*FrameDepth/100;
					int gre = col.G - col.G*FrameDepth/100;
					int blu = col.B - col.B*FrameDepth/100;
					bmp.SetPixel(i,y,Color.FromArgb(red,gre,blu));
					// 右から
					col = bmp.GetPixel(bmp.Width-1-i,y);
					red = col.R + (255-col.R)*FrameDepth/100;
					gre = col.G + (255-col.G)*FrameDepth/100;
					blu = col.B + (255-col.B)*FrameDepth/100;
					bmp.SetPixel(bmp.Width-1-i,y,Color.FromArgb(red,gre,blu));
				}
			}
		}
		
		void MakeBG(){
			if(needRender){
				if(offBmp != null)offBmp.Dispose();
				// With BgPat null this bitmap keeps its initial zeroed pixels, so the result is
				// the gradient's first byte alone.
				offBmp = new Bitmap(ClientSize.Width,ClientSize.Height);
				Graphics fg = Graphics.FromImage(offBmp);
				
				// 背景のグラデーション作成
				Bitmap offBmp2 = new Bitmap(ClientSize.Width,ClientSize.Height);
				Graphics fg2   = Graphics.FromImage(offBmp2);
				Rectangle r = ClientRectangle;
				LinearGradientBrush gradB = new LinearGradientBrush(r,GraStart,GraEnd,GraAngle);
				// Factor(色の減衰具合、透明度相当の値）のパターンへのあてはめ方
				// GraStartからGraEndまでがパターン１サイクル相当（指定以降無い）
				// GraPointにリストした数の分割点から始まる。
				// 余ったFactorsが0である間は前回のFactorsを使う。
				float[] GraPoint   = {0f, 0.5f, 1.0f};	// パターン開始点
				// Factor 0 means GraStart and 1 means GraEnd, so the fill runs from GraStart to
				// GraEnd at the midpoint and back to GraStart.
				float[] GraFactors = {0f, 1.0f, 0f};	// １は一杯
				Blend bl = new Blend();
				bl.Factors = GraFactors;
				bl.Positions = GraPoint;
				gradB.Blend = bl;
				fg2.FillRectangle(gradB,r);
				
				// BGタイル展開
				if(BgPat != null){
					TextureBrush brush = new TextureBrush(BgPat);
					fg.FillRectangle(brush,ClientRectangle);
					brush.Dispose();
					// ３Dフレームを付加する
					Frame3d(ref offBmp);
				}
				
				// オフスクリーンと背景合成
				AddBitmaps(ref offBmp,ref offBmp2);		// 自分が左項になる。
				gradB.Dispose();
				fg2.Dispose();
				fg.Dispose();
				offBmp2.Dispose();
			}
			// Later paints reuse offBmp until a resize or a change of BgPat, the gradient or the frame
			// sets the flag again.
			needRender = false;
		}
		
		// WinDefのBGPaintを殺す、サボり技
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		
		//
		//　再描画
		//
		private void TGrWin_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Skips painting when minimized or maximized; needRender keeps its value, so the next
			// paint in Normal state still rebuilds if needed.
			if(WindowState != FormWindowState.Normal)return;
			MakeBG();
			e.Graphics.DrawImage(offBmp,0,0);		// 高速描画
		}
		
		// リサイズを通知する
		private void TGrWin_Resize(object sender, System.EventArgs e)
		{
			// offBmp has a fixed size from its creation, so any size change forces a rebuild.
			needRender = true;
			this.Refresh();
		}
	}
}
