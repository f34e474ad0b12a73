/*
 * Purchase window. The caller sets URL, ASIN, Name, UsePoint and UseExpress before showing it. On
 * load it titles itself and opens URL. On each completed page it submits the saved credentials
 * once through frmLoginTest.SignIn and sets the point and express checkboxes as requested.
 */
using System;
using System.Windows.Forms;
using AmazonProductLookup;

namespace amazoh
{
    /// <summary>
    /// 1-Click購入画面（カートの購入URLを開き、サインインと購入方法の指定を行う）
    /// </summary>
    public class frmBrowse : Form
    {
        private WebBrowser webBrowser;

        public string URL;
        public string ASIN;
        public bool UsePoint;
        public bool UseExpress;

        /* サインインは一度だけ */
        private bool bSignin;

        public frmBrowse()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // frmBrowse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.webBrowser);
            this.Name = "frmBrowse";
            this.Text = "1-Click購入";
            this.Load += new EventHandler(this.frmBrowse_Load);
            this.ResumeLayout(false);
        }

        private void frmBrowse_Load(object sender, EventArgs e)
        {
            // Name には呼び出し元が商品名を入れている
            this.Text = "1-Click購入 - " + this.Name + " (ASIN:" + ASIN + ")";
            webBrowser.Navigate(URL);
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HtmlDocument doc = webBrowser.Document;
            if (!bSignin)
            {
                // Uses the credentials in Common rather than values passed in, so they come from
                // the loaded settings.
                bSignin = frmLoginTest.SignIn(doc, Common.AmaId, Common.AmaPw);
            }

            /* ポイント利用・お急ぎ便の選択があれば指定どおりにする */
            if (doc.All["usePoint"] != null && doc.All["useExpress"] != null)
            {
                // Both boxes are set only when both elements exist; a page with just one of them
                // is left as it is.
                doc.All["usePoint"].SetAttribute("checked", UsePoint ? "checked" : "");
                doc.All["useExpress"].SetAttribute("checked", UseExpress ? "checked" : "");
            }
        }
    }
}
