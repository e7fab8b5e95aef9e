/*
 * A radio button shown in button style whose whole look comes from two caller-supplied bitmaps.
 * OnPaint draws OnNormBmp when the button is checked and OffNormBmp otherwise, at the control's
 * top-left corner.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MELRODEX
{
	/// <summary>
	/// ラジオボタンのコントロールクラス
	/// </summary>
	public class BmpRadio : RadioButton
	{
		/// <summary>
		/// Both bitmaps are kept by reference as assigned, and this control's Dispose does not
		/// dispose them.
		/// </summary>
		private Bitmap	_OffNormBmp;
		private Bitmap	_OnNormBmp;

		/// <summary>
		/// チェックフラグがOFFのと時の画像プロパティ。
		/// </summary>
		public Bitmap	OffNormBmp {
			get {
				return	_OffNormBmp;
			}
			set {
				_OffNormBmp	=	value;
			}
		}
		/// <summary>
		/// チェックフラグがONの時の画像プロパティ。
		/// </summary>
		public Bitmap	OnNormBmp {
			get {
				return	_OnNormBmp;
			}
			set {
				_OnNormBmp	=	value;
			}
		}

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 標準のコンストラクタ
		/// </summary>
		public BmpRadio()
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();

			// ボタン形式のラジオボタンに変更
			//
			Appearance	=	Appearance.Button;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			components	=	new Container();
		}
		#endregion

		//
		//	ペイント
		//
		protected 	override	void	OnPaint(PaintEventArgs e)
		{
			Image	img	=	null;

			if (Checked) {
				img	=	_OnNormBmp;
			} else {
				img	=	_OffNormBmp;
			}
			// The base painting is not called, so when the chosen bitmap is null this method draws
			// nothing.
			if (img != null) {
				e.Graphics.DrawImage(img, 0, 0);
			}
		}
	}
}
