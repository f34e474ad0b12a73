/*
 * A modal settings dialog. On Load it copies the shared values held in Common into controls spread
 * over three tabs: sign-in, network/mail and details. OK writes every control back into Common.
 * Each edit handler sets the static bChange flag, and Load clears it once the controls are filled.
 * Closing through Cancel checks that flag and offers to save through the same OK routine. Two
 * buttons try out the values as typed, before anything is saved: one opens a sign-in test form,
 * the other sends a test mail.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AmazonProductLookup
{
	/// <summary>
	/// frmSetting の概要の説明です。
	/// </summary>
	public class frmSetting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabNet;
		private System.Windows.Forms.TabPage tabAmazon;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TabPage tabDetails;
		private System.Windows.Forms.TextBox txtProxy;
		private System.Windows.Forms.TextBox txtSendAddr;
		private System.Windows.Forms.TextBox txtSMTP ;
		private System.Windows.Forms.TextBox txtMailAddr;
		private System.Windows.Forms.Label lblProxy;
		private System.Windows.Forms.Label lblSendAddr;
		private System.Windows.Forms.Label lblSMTP;
		private System.Windows.Forms.Label lblMailAddr;
		private System.Windows.Forms.CheckBox chkUseMail;
		private System.Windows.Forms.TextBox txtAmaPw;
		private System.Windows.Forms.TextBox txtAmaId;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkTray;
		/// <summary>
		/// Container for designer components; Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The interval is shown in seconds, limited to 10..10000 with a default of 60, while
		/// Common keeps the same setting in milliseconds.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numInterval;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnMailChk;
		private System.Windows.Forms.Button btnTrySignin;
		private System.Windows.Forms.Label label5;

		/// <summary>
		/// コンストラクター
		/// </summary>
		public frmSetting()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on the explicit Dispose path, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナ生成コード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetting));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabAmazon = new System.Windows.Forms.TabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.btnTrySignin = new System.Windows.Forms.Button();
			this.txtAmaPw = new System.Windows.Forms.TextBox();
			this.txtAmaId = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tabNet = new System.Windows.Forms.TabPage();
			this.btnMailChk = new System.Windows.Forms.Button();
			this.txtProxy = new System.Windows.Forms.TextBox();
			this.txtSendAddr = new System.Windows.Forms.TextBox();
			this.txtSMTP = new System.Windows.Forms.TextBox();
			this.txtMailAddr = new System.Windows.Forms.TextBox();
			this.lblProxy = new System.Windows.Forms.Label();
			this.lblSendAddr = new System.Windows.Forms.Label();
			this.lblSMTP = new System.Windows.Forms.Label();
			this.lblMailAddr = new System.Windows.Forms.Label();
			this.chkUseMail = new System.Windows.Forms.CheckBox();
			this.tabDetails = new System.Windows.Forms.TabPage();
			this.chkTray = new System.Windows.Forms.CheckBox();
			this.numInterval = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabAmazon.SuspendLayout();
			this.tabNet.SuspendLayout();
			this.tabDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabAmazon);
			this.tabControl1.Controls.Add(this.tabNet);
			this.tabControl1.Controls.Add(this.tabDetails);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabAmazon
			// 
			this.tabAmazon.Controls.Add(this.label5);
			this.tabAmazon.Controls.Add(this.btnTrySignin);
			this.tabAmazon.Controls.Add(this.txtAmaPw);
			this.tabAmazon.Controls.Add(this.txtAmaId);
			this.tabAmazon.Controls.Add(this.label2);
			this.tabAmazon.Controls.Add(this.label3);
			resources.ApplyResources(this.tabAmazon, "tabAmazon");
			this.tabAmazon.Name = "tabAmazon";
			this.tabAmazon.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// btnTrySignin
			// 
			resources.ApplyResources(this.btnTrySignin, "btnTrySignin");
			this.btnTrySignin.Name = "btnTrySignin";
			this.btnTrySignin.UseVisualStyleBackColor = true;
			this.btnTrySignin.Click += new System.EventHandler(this.btnTrySignin_Click);
			// 
			// txtAmaPw
			// 
			resources.ApplyResources(this.txtAmaPw, "txtAmaPw");
			this.txtAmaPw.Name = "txtAmaPw";
			this.txtAmaPw.TextChanged += new System.EventHandler(this.txtAmaPw_TextChanged);
			// 
			// txtAmaId
			// 
			resources.ApplyResources(this.txtAmaId, "txtAmaId");
			this.txtAmaId.Name = "txtAmaId";
			this.txtAmaId.TextChanged += new System.EventHandler(this.txtAmaId_TextChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tabNet
			// 
			this.tabNet.Controls.Add(this.btnMailChk);
			this.tabNet.Controls.Add(this.txtProxy);
			this.tabNet.Controls.Add(this.txtSendAddr);
			this.tabNet.Controls.Add(this.txtSMTP);
			this.tabNet.Controls.Add(this.txtMailAddr);
			this.tabNet.Controls.Add(this.lblProxy);
			this.tabNet.Controls.Add(this.lblSendAddr);
			this.tabNet.Controls.Add(this.lblSMTP);
			this.tabNet.Controls.Add(this.lblMailAddr);
			this.tabNet.Controls.Add(this.chkUseMail);
			resources.ApplyResources(this.tabNet, "tabNet");
			this.tabNet.Name = "tabNet";
			this.tabNet.UseVisualStyleBackColor = true;
			// 
			// btnMailChk
			// 
			resources.ApplyResources(this.btnMailChk, "btnMailChk");
			this.btnMailChk.Name = "btnMailChk";
			this.btnMailChk.UseVisualStyleBackColor = true;
			this.btnMailChk.Click += new System.EventHandler(this.btnMailChk_Click);
			// 
			// txtProxy
			// 
			resources.ApplyResources(this.txtProxy, "txtProxy");
			this.txtProxy.Name = "txtProxy";
			this.txtProxy.TextChanged += new System.EventHandler(this.txtProxy_TextChanged);
			// 
			// txtSendAddr
			// 
			resources.ApplyResources(this.txtSendAddr, "txtSendAddr");
			this.txtSendAddr.Name = "txtSendAddr";
			this.txtSendAddr.TextChanged += new System.EventHandler(this.txtSendAddr_TextChanged);
			// 
			// txtSMTP
			// 
			resources.ApplyResources(this.txtSMTP, "txtSMTP");
			this.txtSMTP.Name = "txtSMTP";
			this.txtSMTP.TextChanged += new System.EventHandler(this.txtSMTP_TextChanged);
			// 
			// txtMailAddr
			// 
			resources.ApplyResources(this.txtMailAddr, "txtMailAddr");
			this.txtMailAddr.Name = "txtMailAddr";
			this.txtMailAddr.TextChanged += new System.EventHandler(this.txtMailAddr_TextChanged);
			// 
			// lblProxy
			// 
			resources.ApplyResources(this.lblProxy, "lblProxy");
			this.lblProxy.Name = "lblProxy";
			// 
			// lblSendAddr
			// 
			resources.ApplyResources(this.lblSendAddr, "lblSendAddr");
			this.lblSendAddr.Name = "lblSendAddr";
			// 
			// lblSMTP
			// 
			resources.ApplyResources(this.lblSMTP, "lblSMTP");
			this.lblSMTP.Name = "lblSMTP";
			// 
			// lblMailAddr
			// 
			resources.ApplyResources(this.lblMailAddr, "lblMailAddr");
			this.lblMailAddr.Name = "lblMailAddr";
			// 
			// chkUseMail
			// 
			resources.ApplyResources(this.chkUseMail, "chkUseMail");
			this.chkUseMail.Name = "chkUseMail";
			this.chkUseMail.UseVisualStyleBackColor = true;
			this.chkUseMail.CheckedChanged += new System.EventHandler(this.chkUseMail_CheckedChanged);
			// 
			// tabDetails
			// 
			this.tabDetails.Controls.Add(this.chkTray);
			this.tabDetails.Controls.Add(this.numInterval);
			this.tabDetails.Controls.Add(this.label1);
			resources.ApplyResources(this.tabDetails, "tabDetails");
			this.tabDetails.Name = "tabDetails";
			this.tabDetails.UseVisualStyleBackColor = true;
			// 
			// chkTray
			// 
			resources.ApplyResources(this.chkTray, "chkTray");
			this.chkTray.Name = "chkTray";
			this.chkTray.UseVisualStyleBackColor = true;
			this.chkTray.CheckedChanged += new System.EventHandler(this.chkTray_CheckedChanged);
			// 
			// numInterval
			// 
			resources.ApplyResources(this.numInterval, "numInterval");
			this.numInterval.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.numInterval.Minimum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.numInterval.Name = "numInterval";
			this.numInterval.Value = new decimal(new int[] {
			60,
			0,
			0,
			0});
			this.numInterval.ValueChanged += new System.EventHandler(this.numInterval_ValueChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmSetting
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSetting";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.frmSetting_Shown);
			this.Load += new System.EventHandler(this.frmSetting_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabAmazon.ResumeLayout(false);
			this.tabAmazon.PerformLayout();
			this.tabNet.ResumeLayout(false);
			this.tabNet.PerformLayout();
			this.tabDetails.ResumeLayout(false);
			this.tabDetails.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		//設定値が変更されているかどうかを保持するフラグ
		//設定値変更時にチェック、読込時にクリア
		private static Boolean bChange = false;

		//画面を閉じる
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// bChange is static, so every instance of this form shares it, and only Load resets
			// it.
			if (bChange)
			{
				// 設定値が変更されていたら、画面を閉じるときに変更を保存するか確認する
				DialogResult result = MessageBox.Show(
					"設定値が変更されています。\n変更内容を保存しますか？",
					"海人蔵(amazoh)",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1);
				// Yes copies the fields into Common through the OK handler. No leaves Common
				// untouched. Either way the form then closes.
				if (result == DialogResult.Yes)
				{
					//保存して閉じる場合は、保存処理を呼ぶ
					btnOK_Click(sender, e);
				}
			}
			//画面を閉じる
			Close();
		}

		//設定画面の読込
		private void frmSetting_Load(object sender, System.EventArgs e)
		{
			//画面に共通情報から設定値を入れる
			this.txtProxy.Text			= Common.Proxy;
			this.chkUseMail.Checked		= Common.UseMail;
			this.txtMailAddr.Text		= Common.MailAddr;
			this.txtSMTP.Text			= Common.SMTP;
			this.txtSendAddr.Text		= Common.SendAddr;
			this.txtAmaId.Text			= Common.AmaId;
			this.txtAmaPw.Text			= Common.AmaPw;
			// Common.Interval is compared as stored. A stored value of 5 is below the minimum of
			// 10, so the box shows 10 and Common is rewritten as 10000.
			if (Common.Interval < this.numInterval.Minimum)
			{
				// 最小値以下の場合は保持値が不正なので最小値に上げる
				this.numInterval.Value	= this.numInterval.Minimum;
				Common.Interval			= (int)this.numInterval.Value * 1000;	//保持値はmsecのため、秒から換算
			}
			else
			{
				// Integer division drops sub-second parts, so 60500 ms is shown as 60.
				this.numInterval.Value	= Common.Interval / 1000;				//numに入れるときは、表記は秒に換算
			}
			this.chkTray.Checked		= Common.TaskTray;
			//メール利用の有無で項目の有効無効を切替
			checkUseMail(this.chkUseMail.Checked);
			//IDとパスワードの欄が両方空ならサインイン確認ボタンを無効に
			this.btnTrySignin.Enabled = (this.txtAmaId.Text.Length > 0 || this.txtAmaPw.Text.Length > 0) ? true : false;
			// Assigning the controls above fires their TextChanged, CheckedChanged and
			// ValueChanged handlers, which set bChange. Clearing it last makes a freshly loaded
			// dialog count as unchanged.
			bChange = false;
		}

		/// <summary>
		/// numに指定された値が変更されたら、変更フラグを立てる
		/// </summary>
		private void numInterval_ValueChanged(object sender, System.EventArgs e)
		{
			bChange = true;
		}

		//メール利用チェックボックスがoffの場合は、項目を使用不可にする
		private void chkUseMail_CheckedChanged(object sender, System.EventArgs e)
		{
			// Load covers only the initial state, because CheckedChanged does not fire when the
			// loaded value equals the default. This call keeps later toggles in step.
			checkUseMail(this.chkUseMail.Checked);
			bChange = true;
		}

		//タスクトレイのチェックが変更されたら、変更フラグを立てる
		private void chkTray_CheckedChanged(object sender, System.EventArgs e)
		{
			bChange = true;
		}

		//チェックの状態に合わせて、項目の有効無効を切替
		private void checkUseMail(Boolean prmCheck)
		{
			// Labels, text boxes and the test button switch together. Disabled fields keep their
			// text and are still written by OK.
			this.lblMailAddr.Enabled	= prmCheck;
			this.lblSMTP.Enabled		= prmCheck;
			this.lblSendAddr.Enabled	= prmCheck;
			this.txtMailAddr.Enabled	= prmCheck;
			this.txtSMTP.Enabled		= prmCheck;
			this.txtSendAddr.Enabled	= prmCheck;
			this.btnMailChk.Enabled		= prmCheck;
		}

		//設定値を保存ボタンを押したとき
		private void btnOK_Click(System.Object sender, System.EventArgs e)
		{
			// 今の設定値を共通情報にセットする
			Common.Proxy		= this.txtProxy.Text;
			Common.UseMail		= this.chkUseMail.Checked;
			Common.MailAddr		= this.txtMailAddr.Text;
			Common.SMTP			= this.txtSMTP.Text;
			Common.SendAddr		= this.txtSendAddr.Text;
			Common.AmaId		= this.txtAmaId.Text;
			Common.AmaPw		= this.txtAmaPw.Text;
			Common.TaskTray		= this.chkTray.Checked;
			// Seconds from the box become milliseconds, so 60 is stored as 60000.
			Common.Interval		= (int)this.numInterval.Value * 1000;	//保持値はmsecのため、秒から換算
		}
		//サインイン情報の変更をチェック
		private void txtAmaId_TextChanged(object sender, System.EventArgs e)
		{
			//IDとパスワードの欄が両方空ならサインイン確認ボタンを無効に
			this.btnTrySignin.Enabled = (this.txtAmaId.Text.Length > 0 || this.txtAmaPw.Text.Length > 0) ? true : false;
			// Sign-in edits also count as unsaved changes.
			bChange = true;
		}

		/// <summary>
		/// Same rule as txtAmaId_TextChanged. The button stays enabled while either ID or password
		/// has text and is disabled only when both are empty.
		/// </summary>
		private void txtAmaPw_TextChanged(object sender, System.EventArgs e)
		{
			this.btnTrySignin.Enabled = (this.txtAmaId.Text.Length > 0 || this.txtAmaPw.Text.Length > 0) ? true : false;
			bChange = true;
		}

		/// <summary>
		/// Tests the ID and password as typed, not those saved in Common. The test form runs
		/// modally and is disposed as soon as it closes.
		/// </summary>
		private void btnTrySignin_Click(object sender, System.EventArgs e)
		{
			//カーソルをビジーに変えておく
			this.Cursor = Cursors.WaitCursor;
			//テスト用フォームへ
			frmLoginTest f = new frmLoginTest(txtAmaId.Text, txtAmaPw.Text);
			//設定画面からずらした位置に出す
			f.Left		= this.Left + 100;
			// The test form is offset from this dialog so both stay visible.
			f.Top		= this.Top + 180;
			f.ShowDialog(this);
			f.Dispose();

			//元に戻す
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Checks sign-in directly. It fetches the recommendations page and cuts the sign-in link
		/// out of its HTML. It then loads that page to find the form's POST target and session id,
		/// posts the credentials, and judges the result by the returned page title.
		/// </summary>
		private void btnTrySignin_Click_Back(object sender, System.EventArgs e)
		{
			//とりあえず芸がないけど決め打ちで
			string strURL		= @"http://www.amazon.co.jp";						//おすすめ商品一覧
			// Each value is cut out as the text between a start marker and an end marker below.
			string strScript1	= @"おすすめ商品を見るには<a href=""";				//ログインURL直前1
			string strScript2	= @"おすすめの商品</a>を見るには<a href=""";		//ログインURL直前2
			string strScript3	= @""">サインイン";									//ログインURL直後
			string strScript4	= @"<form name=""sign-in"" action=""";				//POST先URL直前
			string strScript5	= @""" method=""POST"">";							//POST先URL直後
			string strScript6	= @"name=""sessionId"" value=""";					//セッションID直前
			string strScript7	= @""" />";											//セッションID直後
			string strScript8	= @"<title>Amazon.co.jp: おすすめ商品</title>";		//商品一覧判断

			//カーソルをビジーに変えておく
			this.Cursor = Cursors.WaitCursor;

			//まずはおすすめ商品ページにアクセス
			AmazonProductLookup.webaccess	webAccess = new webaccess();
			string strHtml	= webAccess.GetHtml(strURL);

			//ログインURLを取得
			int iFrom	= strHtml.IndexOf(strScript1, 0) + strScript1.Length;
			// IndexOf returns -1 when the first marker is absent, which leaves iFrom one less than
			// the marker's length. In that case the search retries with the second marker's
			// wording.
			if (iFrom < strScript1.Length)
			{
				iFrom	= strHtml.IndexOf(strScript2, 0) + strScript2.Length;
			}
			int iTo		= strHtml.IndexOf(strScript3, iFrom);
			// The login path is the text from the end of the chosen start marker to the next
			// strScript3, and it is appended to strURL.
			string strLoginPath	= strHtml.Substring(iFrom, iTo - iFrom);

			//ログインページにアクセスし、ログイン提出先を取得する
			strHtml	= webAccess.GetHtml(strURL + strLoginPath);

			iFrom	= strHtml.IndexOf(strScript4, 0) + strScript4.Length;
			// The end marker is searched from iFrom, so it matches the close of this form tag
			// rather than an earlier quote.
			iTo		= strHtml.IndexOf(strScript5, iFrom);
			string strLoginURL	= strHtml.Substring(iFrom, iTo - iFrom);

			//セッションIDを取得
			iFrom	= strHtml.IndexOf(strScript6, 0) + strScript6.Length;
			iTo		= strHtml.IndexOf(strScript7, iFrom);
			// The session id is cut out the same way, between the value attribute and the tag's
			// closing characters.
			string	strSessionId	= strHtml.Substring(iFrom, iTo - iFrom);

			//https付きで指定されてないパターンは、絶対パスで
			//指定されてるので、ルートに昇格してやる
			if (strLoginURL.IndexOf("https://") != 0)
			{
				strLoginURL	= "https://www.amazon.co.jp" + strLoginURL;
			}

			//ログインし、ログイン後に表示されたページのHTMLを取得する
			strHtml	= webAccess.PostSignin(strLoginURL, txtAmaId.Text, txtAmaPw.Text, strSessionId);

			// The cursor is restored before either result box appears.
			this.Cursor = Cursors.Default;

			//商品一覧タイトルが途中にあれば、成功
			if (strHtml.IndexOf(strScript8, 0) > 0)
			{
				//success
				MessageBox.Show(
				"サインインに成功しました。",
				"海人蔵(amazoh)",
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
			}
			else
			{
				//fail
				MessageBox.Show(
					"サインインに失敗しました。\nメールアドレス、パスワードを確認して下さい。",
					"海人蔵(amazoh)",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		#region 領域変更で査定変更処理
		//プロキシ設定
		private void txtProxy_TextChanged(object sender, System.EventArgs e)
		{
			// Each text box in this region only marks the settings as changed. Their values are
			// read when OK runs.
			bChange = true;
		}
		//送信元メールアドレス
		private void txtMailAddr_TextChanged(object sender, System.EventArgs e)
		{
			bChange = true;
		}
		//SMTPサーバ
		private void txtSMTP_TextChanged(object sender, System.EventArgs e)
		{
			bChange = true;
		}
		//送信先メールアドレス
		private void txtSendAddr_TextChanged(object sender, System.EventArgs e)
		{
			bChange = true;
		}
		#endregion

		/// <summary>
		/// Runs after Load has filled the fields, so focus goes to the first empty sign-in field.
		/// With both filled, the default focus stays.
		/// </summary>
		private void frmSetting_Shown(object sender, System.EventArgs e)
		{
			//アマゾンIDが空白ならそっちにフォーカスを
			if (this.txtAmaId.Text.Length == 0)
			{
				this.txtAmaId.Focus();
			}
			//アマゾンIDに入力あり、アマゾンパスワードが空白ならそっちにフォーカスを
			else if (this.txtAmaPw.Text.Length == 0)
			{
				this.txtAmaPw.Focus();
			}
		}

		/// <summary>
		/// The test mail uses the current, possibly unsaved, mail fields. Answering No to the
		/// confirmation returns before anything is sent.
		/// </summary>
		private void btnMailChk_Click(object sender, System.EventArgs e)
		{
			string strMsg;
			strMsg	= "このメールはamazohからテスト送信されています。\n\n"
					+ "このメールが指定アドレスに届いていれば確認完了です。";

			//送信確認をしてもらってから送る
			if (MessageBox.Show(
					"メールアドレス[" + this.txtSendAddr.Text + "]にテストメール送信します。\nよろしいですか？",
					"amazoh",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.No)
			{
				//何もしない
				return;
			}

			//今入力している値でテスト送信する
			Mail.sendmail(strMsg, "[amazoh] Mail Test", this.txtMailAddr.Text, this.txtSendAddr.Text, this.txtSMTP.Text);

			//表示でお知らせ
			MessageBox.Show(
				"メールアドレス[" + this.txtSendAddr.Text + "]にテストメール送信しました。\n指定アドレスに届いたか確認して下さい。",
				"amazoh",
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
		}
	}
}
