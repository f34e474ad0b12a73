/*
 * Opens the top page in an embedded browser and, on each completed page load, tries SignIn with
 * the ID and password given to the constructor until one submission happens. SignIn is static and
 * is also used by frmBrowse.
 */
using System;
using System.Windows.Forms;

namespace AmazonProductLookup
{
	/// <summary>
	/// サインイン確認画面（トップページから入力されたIDとパスワードでサインインしてみる）
	/// </summary>
	public class frmLoginTest : System.Windows.Forms.Form
	{
		private System.Windows.Forms.WebBrowser webBrowser;

		private string AmaId;
		private string AmaPw;
		//サインインは一度だけ（失敗して戻ったページで繰り返さない）
		private bool bSignin = false;

		public frmLoginTest( string id, string pw )
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			AmaId = id;
			AmaPw = pw;
		}

		#region Windows フォーム デザイナ生成コード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.ScriptErrorsSuppressed = true;
			this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
			// 
			// frmLoginTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.webBrowser);
			this.Name = "frmLoginTest";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "サインイン確認";
			this.Load += new System.EventHandler(this.frmLoginTest_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmLoginTest_Load(object sender, System.EventArgs e)
		{
			//トップページから
			webBrowser.Navigate("http://www.amazon.co.jp");
		}

		private void webBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
		{
			if (!bSignin)
			{
				// Stays false while pages lack the sign-in form, so every later load tries again.
				// The submit itself starts a navigation that fires this handler anew.
				bSignin = SignIn(webBrowser.Document, AmaId, AmaPw);
			}
		}

		/// <summary>
		/// ページにサインインフォーム(sign-in)があれば、IDとパスワードを入れて送信する
		/// </summary>
		/// <returns>送信したらtrue</returns>
		internal static bool SignIn(HtmlDocument doc, string id, string pw)
		{
			HtmlElement form = doc.Forms["sign-in"];
			// If any of the three is missing, the page is left untouched.
			if (form == null || form.All["email"] == null || form.All["password"] == null)
			{
				return false;
			}
			form.All["email"].SetAttribute("value", id);
			form.All["password"].SetAttribute("value", pw);
			form.InvokeMember("submit");
			return true;
		}
	}
}
