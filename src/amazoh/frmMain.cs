/*
 * Keeps a watch list of products keyed by ASIN in a ListView, saves it to an XML file on close and
 * loads it again at startup, and re-checks the list on a timer. Every row uses fixed column
 * indexes: 0 name, 1 ASIN, 2 price limit, 3 count, 4 pending, 5 action, 6 status, 7 points, 8
 * express, and a first row with an empty ASIN stands for "add new item". On each tick the timer
 * fetches data through webaccess for every row that has an ASIN and is not pending. If the item is
 * in stock and within its price limit, it builds a cart and then, depending on the row's action,
 * opens the cart in the browser (with an optional mail) or opens frmBrowse for a 1-Click purchase.
 * Each dialog pauses the timer and then puts back the state it had before.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AmazonProductLookup;

namespace amazoh
{
    public partial class frmMain : Form
    {
        /* ステータス表示文 */
        private const string cAvailability = "通常24時間以内に発送";
        private const string cReserv   = "近日発売\u3000予約可";
        private const string cInstock  = "在庫あり。";
        private const string cAtack    = "巡回する";
        /// <summary>
        /// Action texts stored in column 5 and matched by the switch in timAtack_Tick; a row whose
        /// action is neither of these two still gets a cart, but nothing more happens for it.
        /// </summary>
        private const string cAddCart  = "カートに入れてデフォルトブラウザを起動";
        private const string c1Click   = "1-Click購入";
        /* ファイル名等 */
        private const string cLogFile  = "amazoh.Log";
        private const int    cLogView  = 100;
        /// <summary>
        /// Resolved against Application.StartupPath; read in frmMain_Load and rewritten in
        /// frmMain_FormClosing.
        /// </summary>
        private const string cItemFile = "ItemList.xml";
        /// <summary>
        /// Display texts for columns 7 and 8; UseString and UseBool turn them into "True"/"False"
        /// in the XML and back.
        /// </summary>
        private const string cUseTrue   = "使用";
        private const string cUseFalse  = "未使用";

        /*******************************************************************/
        /* 通常操作関連                                                    */
        /*******************************************************************/
        /* フォーム生成処理 */
        public frmMain()
        {
            // Designer controls must exist before the log and title are set up.
            InitializeComponent();

            /* ログ開始 */
            AppLog.logInit(Application.StartupPath + @"\" + cLogFile);
            // The title shows a debug marker when Common.DebugMode is on.
            this.Text = "海人蔵(amazoh)" + (Common.DebugMode ? " [DebugMode]" : "");
        }

        /* フォームロード時処理 */
        private void frmMain_Load(object sender, EventArgs e)
        {
            /* 前回の情報を取得する */
            string filename = Application.StartupPath + @"\" + cItemFile;

            /* デフォルトアイコン */
            SetTrayIcon("amazoh16");

            /* リストに新規追加のダミーを挿入 */
            AddItemList("", "新規商品を追加", "", "", false, 
                "", "", "", "");

            /* 巡回開始 */
            timAtack.Interval = Common.Interval;
            // Timer interval is in milliseconds, taken from the saved setting; the timer is
            // started before any saved rows are loaded.
            timAtack.Enabled = true;

            /* 商品リストファイルがあったら取り込む */
            if (File.Exists(filename))
            {
                // Loading may make web requests, because items saved without a name are looked up
                // by ASIN.
                GetItemInfo(filename);
            }

            /* Amazon関連設定の確認 */
            if (!"".Equals(Common.AmaId) && "".Equals(Common.AmaPw))
            {
                // Asks for a password only when an Amazon ID is set but its password is empty,
                // then opens the settings dialog.
                MessageBox.Show("amazonパスワードを設定して下さい。",
                    "海人蔵(amazoh)", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                ShowSettingDialog();
            }
        }

        /* フォームリサイズ時の処理 */
        private void frmMain_Resize(object sender, EventArgs e)
        {
            // In tray mode a minimized window is hidden; tmnuSize_Click and
            // iconTray_MouseDoubleClick show it again.
            if (Common.TaskTray &&
                this.WindowState == FormWindowState.Minimized)
            {
                this.Visible = false;
            }
        }

        /* フォームクローズ時処理 */
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            /* 商品リストを保存する */
            string filename = Application.StartupPath + @"\" + cItemFile;
            // The list is written before settings are saved and temporary files are removed, so it
            // is stored even if a later step throws.
            SaveItemInfo(filename);

            /* 前回の設定を保存する */
            Common.SaveAppConfig();

            /* テンポラリフォルダ内のファイルを削除する */
            filename = Application.StartupPath + @"\Temp\";
            // Only the files directly inside Temp are deleted; subfolders and the folder itself
            // stay.
            if (Directory.Exists(filename))
            {
                // Directory.GetFiles without a pattern returns top-level files only.
                string[] files = Directory.GetFiles(filename);
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
        }
        /* [商品を追加]メニュー押下 */
        private void mnuAddItem_Click(object sender, EventArgs e)
        {
            // Same dialog as double-clicking the template row.
            AddItem();
        }

        /* [商品を編集]メニュー押下 */
        private void mnuEditItem_Click(object sender, EventArgs e)
        {
            // Uses the first selected row's ASIN (column 1); lstItems_SelectedIndexChanged
            // disables this item when nothing with an ASIN is selected.
            ModItem(this.lstItems.SelectedItems[0].SubItems[1].Text);
        }

        /* [商品を削除]メニュー押下 */
        private void mnuDelItem_Click(object sender, EventArgs e)
        {
            // DelItemList asks for confirmation before removing the row.
            DelItemList(this.lstItems.SelectedItems[0].SubItems[1].Text);
        }

        /* [大きいアイコン]メニュー押下 */
        private void mnuBigIcon_Click(object sender, EventArgs e)
        {
            // Each view handler sets the view and then calls ResetViewMnuChecked before checking
            // its own item, so exactly one view item stays checked.
            this.lstItems.View = View.LargeIcon;
            ResetViewMnuChecked();
            this.mnuBigIcon.Checked = true;
        }

        /* [小さいアイコン]メニュー押下 */
        private void mnuSmallIcon_Click(object sender, EventArgs e)
        {
            this.lstItems.View = View.SmallIcon;
            ResetViewMnuChecked();
            this.mnuSmallIcon.Checked = true;
        }

        /* [一覧]メニュー押下 */
        private void mnuList_Click(object sender, EventArgs e)
        {
            this.lstItems.View = View.List;
            ResetViewMnuChecked();
            this.mnuList.Checked = true;
        }

        /* [詳細]メニュー押下 */
        private void mnuDetails_Click(object sender, EventArgs e)
        {
            this.lstItems.View = View.Details;
            ResetViewMnuChecked();
            this.mnuDetails.Checked = true;
        }

        /* リストの右クリックメニューの[Webブラウザで表示]押下 */
        private void cmnuBrowser_Click(object sender, EventArgs e)
        {
            /* 選択中行の商品情報を取得 */
            webaccess wa = new webaccess();
            // Product data is fetched again so that the detail page URL is current.
            wa.GetData(lstItems.SelectedItems[0].SubItems[1].Text);

            // The browser is opened only for a non-empty URL, but the attempt is logged either
            // way.
            if (wa.DetailPageURL.Length > 0)
            {
                // Process.Start on a URL opens it in the default browser.
                Process.Start(wa.DetailPageURL);
            }
            AppLog.PutLog("Webブラウザで表示:" + wa.DetailPageURL,
                AppLog.LogKind.None,AppLog.eLogLevel.Level5);
        }

        /* リストの右クリックメニューの[商品を編集]押下 */
        private void cmnuEditItem_Click(object sender, EventArgs e)
        {
            // Context-menu counterpart of mnuEditItem_Click.
            ModItem(this.lstItems.SelectedItems[0].SubItems[1].Text);
        }

        /* リストの右クリックメニューの[商品を削除]押下 */
        private void cmnuDelItem_Click(object sender, EventArgs e)
        {
            // Context-menu counterpart of mnuDelItem_Click.
            DelItemList(this.lstItems.SelectedItems[0].SubItems[1].Text);
        }

        /// <summary>
        /// Clears the check marks of all four view items.
        /// </summary>
        private void ResetViewMnuChecked()
        {
            this.mnuBigIcon.Checked = false;
            this.mnuSmallIcon.Checked = false;
            this.mnuList.Checked = false;
            this.mnuDetails.Checked = false;
        }

        /*******************************************************************/
        /* トレイアイコン関連                                              */
        /*******************************************************************/

        /* トレイメニューの[終了]押下 */
        private void tmnuExit_Click(object sender, EventArgs e)
        {
            // The tray menu is hidden first; Close then raises FormClosing, which saves the list
            // and settings.
            mnuTray.Visible = false;
            Close();
        }

        /* トレイメニューの[設定]押下 */
        private void tmnuSetting_Click(object sender, EventArgs e)
        {
            ShowSettingDialog();
        }

        /* トレイメニューの[元のサイズに戻す]押下 */
        private void tmnuSize_Click(object sender, EventArgs e)
        {
            // Visible is restored before WindowState, undoing the hiding done in frmMain_Resize.
            this.Visible = true;
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            this.Activate();
            this.ShowInTaskbar = true;
        }

        /* トレイアイコンのダブルクリック押下 */
        private void iconTray_MouseDoubleClick(object sender,
            MouseEventArgs e)
        {
            // Same restore steps as tmnuSize_Click.
            this.Visible = true;
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            this.Activate();
            this.ShowInTaskbar = true;
        }

        /* 右クリックメニューを表示 */
        private void lstItems_MouseClick(object sender, MouseEventArgs e)
        {
            // The context menu opens only for a row that has an ASIN, so the template row gets no
            // menu.
            if (e.Button == MouseButtons.Right &&
                this.lstItems.SelectedItems[0].SubItems[1].Text != "")
            {
                // Polling stops while the menu is open; mnuContx_Closed starts it again.
                this.timAtack.Enabled = false;
                // Shown 20 pixels below the click point, in form coordinates.
                this.mnuContx.Show(this, e.X, e.Y + 20);
            }
        }

        /* 右クリックメニューのClosedイベント */
        private void mnuContx_Closed(object sender, 
            ToolStripDropDownClosedEventArgs e)
        {
            // Turns the timer on without checking whether it was running before the menu opened.
            this.timAtack.Enabled = true;
        }

        /* 商品リストで選択したASINからメニューを設定する */
        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            /* 選択中のアイテムがある && ASINが設定されている */
            bool tf = (this.lstItems.SelectedItems.Count > 0) &&
                      (this.lstItems.SelectedItems[0].SubItems[1].Text != "");
            // Edit and Delete on the main menu follow the selection: for the template row or no
            // selection both are disabled.
            this.mnuDelItem.Enabled = tf;
            this.mnuEditItem.Enabled = tf;
        }

        /* 商品リストのダブルクリック */
        private void lstItems_DoubleClick(object sender, EventArgs e)
        {
            // The template row (empty ASIN) opens the add dialog; any other row opens the edit
            // dialog.
            if ("".Equals(this.lstItems.SelectedItems[0].SubItems[1].Text))
            {
                /* テンプレート行の場合は新規追加の画面を出す */
                AddItem();
            }
            else
            {
                ModItem(this.lstItems.SelectedItems[0].SubItems[1].Text);
            }
        }

        private void lstItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys do nothing when no row is selected or the template row is selected.
            if ((this.lstItems.SelectedItems.Count == 0) ||
                (this.lstItems.SelectedItems[0].SubItems[1].Text == ""))
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Delete:
                    /* 商品の削除処理 */
                    DelItemList(this.lstItems.SelectedItems[0].SubItems[1].Text);
                    break;
                case Keys.Enter:
                    /* 商品の編集処理 */
                    ModItem(this.lstItems.SelectedItems[0].SubItems[1].Text);
                    break;
            }
        }
        /*******************************************************************/
        /* リスト関連処理                                                  */
        /*******************************************************************/

        /* 商品情報XMLから取り込み */
        private void GetItemInfo(string filename)
        {
            // Fields gathered from the child elements of the current Item, committed when its end
            // tag is reached.
            string sASIN  = "";
            string sName  = "";
            string sPrice = "";
            string sCount = "";
            string sPend  = "";
            string sAct   = "";
            string sPoint = "";
            string sExpress = "";

            using (XmlTextReader xr = new XmlTextReader(filename))
            {
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        switch (xr.Name)
                        {
                            // A new Item clears the text fields so values from the previous item
                            // are not reused.
                            case "Item":
                                /* 変数初期化 */
                                sASIN = "";
                                sName = "";
                                sPrice = "";
                                sCount = "";
                                sPend = "";
                                sAct = "";
                                break;
                            case "ASIN":
                                // ReadString returns the element's text content.
                                sASIN = xr.ReadString();
                                break;
                            case "Name":
                                sName = xr.ReadString();
                                break;
                            case "Price":
                                sPrice = xr.ReadString();
                                break;
                            case "Count":
                                sCount = xr.ReadString();
                                break;
                            case "Pending":
                                sPend = xr.ReadString();
                                break;
                            case "Action":
                                sAct = xr.ReadString();
                                break;
                            case "UsePoint":
                                // Stored "True"/"False" becomes the display text used in columns 7
                                // and 8.
                                sPoint = UseBool(xr.ReadString());
                                break;
                            case "UseExpress":
                                sExpress = UseBool(xr.ReadString());
                                break;
                        }
                    }
                    else if (xr.NodeType == XmlNodeType.EndElement)
                    {
                        // A row is added only when an Item ends with a non-empty ASIN; items
                        // without an ASIN are dropped.
                        if (sASIN != "" && xr.Name.Equals("Item"))
                        {
                            // A missing name is filled in by looking up the ASIN on the web.
                            if (sName == "")
                            {
                                webaccess wa = new webaccess();
                                wa.GetData(sASIN);
                                sName = wa.Name;
                            }
                            // Only the exact text "保留中" in Pending marks the row as pending;
                            // status starts empty, and AddItemList skips ASINs already in the
                            // list.
                            AddItemList(sASIN, sName, sPrice, sCount,
                                (sPend == "保留中" ? true : false), sAct, "", 
                                sPoint, sExpress);
                        }
                    }
                }
            }
        }

        /* 商品情報XMLへ保存 */
        private void SaveItemInfo(string filename)
        {
            // Replaces the file with UTF-8, indented XML; WriteStartDocument(true) marks the
            // document standalone.
            XmlTextWriter xw = new XmlTextWriter(filename, Encoding.UTF8);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument(true);
            xw.WriteStartElement("ItemList");

            // Rows are written in list order, so the order is kept across restarts.
            for (int i = 0; i < lstItems.Items.Count; i++)
            {
                /* ASINが設定されてない場合は保存しない */
                if (!("".Equals(lstItems.Items[i].SubItems[1].Text)))
                {
                    xw.WriteStartElement("Item");
                    // Element names here must match the ones GetItemInfo reads.
                    xw.WriteElementString("ASIN",
                        lstItems.Items[i].SubItems[1].Text);
                    xw.WriteElementString("Name",
                        lstItems.Items[i].SubItems[0].Text);
                    xw.WriteElementString("Price",
                        lstItems.Items[i].SubItems[2].Text);
                    xw.WriteElementString("Count",
                        lstItems.Items[i].SubItems[3].Text);
                    // Pending is stored as the display text, which is what GetItemInfo checks for.
                    xw.WriteElementString("Pending",
                        lstItems.Items[i].SubItems[4].Text);
                    xw.WriteElementString("Action",
                        lstItems.Items[i].SubItems[5].Text);
                    // Columns 7 and 8 are turned back into "True"/"False".
                    xw.WriteElementString("UsePoint",
                        UseString(lstItems.Items[i].SubItems[7].Text));
                    xw.WriteElementString("UseExpress",
                        UseString(lstItems.Items[i].SubItems[8].Text));
                    xw.WriteEndElement();
                }
            }

            xw.WriteEndElement();
            // Closing the writer writes the end of the document and releases the file.
            xw.Close();
        }

        /// <summary>
        /// Any text other than cUseTrue, including an empty string, becomes "False".
        /// </summary>
        private string UseString(string text)
        {
            if (text.Equals(cUseTrue))
            {
                return "True";
            }
            else
            {
                return "False";
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive "True" gives cUseTrue, so "true" or an empty value gives
        /// cUseFalse.
        /// </summary>
        private string UseBool(string text)
        {
            if (text.Equals("True"))
            {
                return cUseTrue;
            }
            else
            {
                return cUseFalse;
            }
        }

        /* 巡回用タイマー処理 */
        private void timAtack_Tick(object sender, EventArgs e)
        {
            // Work variables for one polling pass.
            string mymsg;
            string strMsg;
            string cart;
            bool bPoint;
            bool bExpress;

            /* タイマー一時停止 */
            this.timAtack.Enabled = false;

            if (this.lstItems.Items.Count > 0)
            {
                // Rows are visited by index on each tick; the template row and pending rows are
                // skipped.
                for (int i = 0; i < this.lstItems.Items.Count; i++)
                {
                    string asin =
                        this.lstItems.Items[i].SubItems[1].Text;

                    /* 保留中 */
                    string reserve =
                        this.lstItems.Items[i].SubItems[4].Text;

                    // Only rows with an ASIN and an empty pending column are checked.
                    if (!("".Equals(asin)) && "".Equals(reserve))
                    {
                        webaccess WebAccess = new webaccess();

                        /* ステータス変更（巡回中） */
                        ChangeStatus(asin, "巡回中");
                        // The row is redrawn at once so "巡回中" shows while the UI thread is busy
                        // with the request.
                        this.lstItems.RedrawItems(i, i, false);
                        // The "play16" icon shows that a check is running; "amazoh16" is put back
                        // after the pass.
                        SetTrayIcon("play16");

                        /* リスト中のASINで商品情報を取得WEBアクセス */
                        WebAccess.GetData(asin);

                        /* 念のためリストを上書き */
                        ModItemList(WebAccess.ASIN, WebAccess.Name,
                            "", "", false, "", "", "", "");

                        // Each check is logged with the availability and price that were fetched.
                        mymsg = "巡回 ASIN:" + WebAccess.ASIN +
                            " 商品名:" + WebAccess.Name +
                            " 在庫:" + WebAccess.Availability +
                            " 価格=:" + WebAccess.Price;
                        AppLog.PutLog(mymsg,
                            AppLog.LogKind.Start, AppLog.eLogLevel.Level5);

                        /* 入手可能な場合は続行する */
                        if (WebAccess.Availability == cAvailability ||
                            WebAccess.Availability == cReserv ||
                            WebAccess.Availability == cInstock)
                        {
                            /* 指定価格の上限を越えたらスキップ */
                            if ("指定無し" != this.lstItems.Items[i].SubItems[2].Text)
                            {
                                // Example: fetched price 3980 and limit 3500 gives 3980 > 3500, so
                                // the item is logged and skipped until the next tick.
                                if (int.Parse(WebAccess.Price) >
                                    int.Parse(this.lstItems.Items[i].SubItems[2].Text))
                                {
                                    mymsg = "指定価格オーバー ASIN:" +
                                        WebAccess.ASIN + ":" +
                                        WebAccess.Name + ":" +
                                        WebAccess.Price;
                                    AppLog.PutLog(mymsg,
                                        AppLog.LogKind.None, AppLog.eLogLevel.Level5);
                                    continue;
                                }
                            }

                            if (Common.DebugMode)
                            {
                                // In debug mode the fetched file is kept as a .bak copy next to
                                // the original.
                                File.Copy(WebAccess.FileName,
                                    WebAccess.FileName + ".bak");
                            }
                            // Waits 1.2 seconds before the cart request.
                            Thread.Sleep(1200); // wait 1.2 sec

                            /* カートに追加 */
                            strMsg = WebAccess.CreateCart(WebAccess.ASIN,
                                this.lstItems.Items[i].SubItems[3].Text);

                            // An empty reply means the cart could not be created; the row is
                            // logged as an error and tried again on a later tick.
                            if (strMsg.Length <= 0)
                            {
                                AppLog.PutLog("カート追加失敗 " +
                                    "ASIN:" + WebAccess.ASIN + ":" + 
                                    WebAccess.Name,
                                    AppLog.LogKind.Error, AppLog.eLogLevel.Level5);
                                continue;
                            }

                            /* カートのURLを取得する */
                            cart = WebAccess.GetCartUrl(strMsg);
                            if (cart == "")
                            {
                                mymsg = "カートURL取得失敗:" +
                                    WebAccess.ASIN + ":" +
                                    WebAccess.Name + ":" +
                                    WebAccess.Price;
                                AppLog.PutLog(mymsg,
                                    AppLog.LogKind.Error, AppLog.eLogLevel.Level5);
                                continue;
                            }

                            /* リストで登録した上限以上は買わない */
                            if (this.lstItems.Items[i].SubItems[2].Text != "指定無し")
                            {
                                if (int.Parse(WebAccess.Price) > int.Parse(this.lstItems.Items[i].SubItems[2].Text))
                                {
                                    mymsg = "指定価格オーバー ASIN:" +
                                        WebAccess.ASIN + ":" +
                                        WebAccess.Name + ":" +
                                        WebAccess.Price;
                                    AppLog.PutLog(mymsg,
                                        AppLog.LogKind.None, AppLog.eLogLevel.Level5);
                                    continue;
                                }
                            }

                            // The action column decides what happens to the cart.
                            switch (this.lstItems.Items[i].SubItems[5].Text)
                            {
                                case cAddCart:
                                    /* カートに追加する */
                                    /* ステータスを変更する */
                                    ModItemList(WebAccess.ASIN, WebAccess.Name,
                                        "", "", true, "",
                                        "カートに追加", "", "");

                                    /* Web通知 */
                                    mymsg = "巡回 ASIN:" + WebAccess.ASIN +
                                        ":" + WebAccess.Name + "をカートに追加";
                                    AppLog.PutLog(mymsg, AppLog.LogKind.None,
                                        AppLog.eLogLevel.Level5);

                                    // The cart URL opens in the default browser.
                                    Process.Start(cart);
                                    if (Common.UseMail)
                                    {
                                        /* メールで通知する */
                                        mymsg = "巡回 ASIN:" + WebAccess.ASIN +
                                            " メール通知";
                                        AppLog.PutLog(mymsg, AppLog.LogKind.None,
                                            AppLog.eLogLevel.Level5);

                                        // The mail body uses %Name%, %ASIN% and %URL%
                                        // placeholders, which are replaced below.
                                        string tbody =
    "このメールはamazohから自動送信されています。\n\n" +
    "巡回中の商品:%Name%(ASIN:%ASIN%) を確保しました。\n\n" +
    "下記のカートにアクセスし、購入手続きを行って下さい。\n\n" +
    "%URL%\n\n";
                                        tbody = tbody.Replace("%Name%", WebAccess.Name);
                                        tbody = tbody.Replace("%ASIN%", WebAccess.ASIN);
                                        tbody = tbody.Replace("%URL%", cart);
                                        // Mail.sendmail takes only the body; recipient and server
                                        // come from its own settings.
                                        Mail.sendmail(tbody);
                                    }

                                    /* トレイアイコンでもPopup通知する */
                                    if ((this.WindowState == FormWindowState.Minimized)
                                        && Common.TaskTray)
                                    {
                                        this.iconTray.ShowBalloonTip(5000,
                                            "amazoh",
                                            "商品をカートに追加しました。",
                                            ToolTipIcon.Info);
                                    }

                                    break;

                                case c1Click:
                                    /* 購入処理を行う */
                                    AppLog.PutLog("カートに追加:" + cart,
                                        AppLog.LogKind.None, AppLog.eLogLevel.Level5);
                                    // As with the cart case, the row is marked pending so it will
                                    // not be bought twice; the status is set to the 1-Click text.
                                    ModItemList(WebAccess.ASIN, WebAccess.Name,
                                        "", "", true, "",
                                        c1Click, "", "");

                                    // Points and express options come from columns 7 and 8.
                                    bPoint = (this.lstItems.Items[i].SubItems[7].Text == cUseTrue) ? true : false;
                                    bExpress = (this.lstItems.Items[i].SubItems[8].Text == cUseTrue) ? true : false;

                                    // BuyItem returns true here every time, so the pass ends after
                                    // the first 1-Click item and the remaining rows wait for the
                                    // next tick.
                                    if (BuyItem(cart, WebAccess.ASIN,
                                        WebAccess.Name, bPoint, bExpress))
                                    {
                                        if ((this.WindowState == FormWindowState.Minimized) && Common.TaskTray)
                                        {
                                            this.iconTray.ShowBalloonTip(5000,
                                                "amazoh",
                                                "1-Click購入を行いました。",
                                                ToolTipIcon.Info);
                                        }

                                        // Icon and timer are restored here because the early
                                        // return skips the end of the method.
                                        SetTrayIcon("amazoh16");
                                        /* タイマー再開 */
                                        this.timAtack.Enabled = true;
                                        return;
                                    }
                                    break;
                            }
                        }
                        // Pause between rows; rows left by continue skip this sleep.
                        Thread.Sleep(1200);
                    }
                }
                // Back to the idle icon once all rows are done.
                SetTrayIcon("amazoh16");
            }

            /* タイマー再開 */
            this.timAtack.Enabled = true;
        }

        /*******************************************************************/
        /* メニュー関連                                                    */
        /*******************************************************************/

        /* [終了]メニュー押下 */
        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Closing runs frmMain_FormClosing, which saves everything.
            this.Close();
        }

        /* [About]メニュー押下 */
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            frmAbout frm = new frmAbout();
            // Modal and owned by this form.
            frm.ShowDialog(this);
        }

        /* [設定]メニュー押下 */
        private void mnuSetting_Click(object sender, EventArgs e)
        {
            // Shares ShowSettingDialog with the tray menu and startup check.
            ShowSettingDialog();
        }

        /* 設定画面を表示 */
        private void ShowSettingDialog()
        {
            // The timer's state is saved so the dialog does not start a timer that was off, for
            // example while the context menu is open.
            bool tmr = this.timAtack.Enabled;
            this.timAtack.Enabled = false;

            frmSetting frm = new frmSetting();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the new interval takes effect at once and the settings are saved before
                // logging.
                this.timAtack.Interval = Common.Interval;
                Common.SaveAppConfig();
                // Mail details are logged only when mail is enabled.
                string txt = "Proxy:" + Common.Proxy +
                    " UseMail:" + (Common.UseMail ? cUseTrue : cUseFalse);
                if (Common.UseMail)
                {
                    txt += " MailAddr:" + Common.MailAddr +
                    " SMTP:" + Common.SMTP +
                    " SendAddr:" + Common.SendAddr;
                }
                // The password is logged as asterisks of the same length; the interval is shown in
                // whole seconds, so 10000 ms becomes 10.
                AppLog.PutLog(txt + " AmazonID:" + Common.AmaId +
                    " AmazonPW:" + new string('*', Common.AmaPw.Length) +
                    " Interval:" + this.timAtack.Interval / 1000 +
                    " TaskTray:タスクトレイに" + (Common.TaskTray ? "入れる" : "入れない"),
                    AppLog.LogKind.None, AppLog.eLogLevel.Level5);
            }
            frm.Dispose();

            // Puts back the timer state saved before the dialog.
            this.timAtack.Enabled = tmr;
        }

        /// <summary>
        /// Opens frmBrowse without waiting (Show, not ShowDialog) and returns true at once; the
        /// purchase itself continues in that window.
        /// </summary>
        public bool BuyItem(string url, string asin, string name, 
            bool point, bool express)
        {
            /* 購入する商品の詳細Web */
            frmBrowse frm = new frmBrowse();
            frm.URL = url;
            frm.ASIN = asin;
            frm.Name = name;
            frm.UsePoint = point;
            frm.UseExpress = express;
            frm.Show();

            return true;
        }

        /* リストに項目を追加する */
        private bool AddItemList(string asin, string name, string kakaku,
            string kosu, bool reserve, string action,
            string status, string point, string express)
        {
            // Duplicate ASINs are refused; on an empty list the empty ASIN of the template row is
            // accepted, but a second empty ASIN would not be.
            int idx = GetItemIndex(asin);
            if (idx >= 0)
            {
                return false;
            }

            // Array order sets the column indexes used everywhere else: name 0, ASIN 1 and so on
            // up to express 8.
            string[] itemData = {name, asin, 
                kakaku, kosu,
                ((reserve) ? "保留中" : ""),
                action, status,
                point, express};
            lstItems.Items.Add(new ListViewItem(itemData));

            return true;
        }

        /* リストの項目を変更する */
        private bool ModItemList(string asin, string name, string kakaku,
            string kosu, bool reserve, string action,
            string status, string point, string express)
        {
            // Returns false without changing anything when the ASIN is not in the list.
            int idx = GetItemIndex(asin);
            if (idx < 0)
            {
                return false;
            }

            // Name, ASIN, pending and status are always overwritten; price, count, action, points
            // and express change only when a non-empty value is given.
            lstItems.Items[idx].SubItems[0].Text = name;
            lstItems.Items[idx].SubItems[1].Text = asin;
            if (kakaku != "")
            {
                lstItems.Items[idx].SubItems[2].Text = kakaku;
            }
            if (kosu != "")
            {
                lstItems.Items[idx].SubItems[3].Text = kosu;
            }
            lstItems.Items[idx].SubItems[4].Text = ((reserve) ? "保留中" : "");
            if (action != "")
            {
                lstItems.Items[idx].SubItems[5].Text = action;
            }
            lstItems.Items[idx].SubItems[6].Text = status;
            if (point != "")
            {
                lstItems.Items[idx].SubItems[7].Text = point;
            }
            if (express != "")
            {
                lstItems.Items[idx].SubItems[8].Text = express;
            }

            return true;
        }
        
        private bool DelItemList(string asin)
        {
            // Unknown ASINs are ignored and return false.
            int idx = GetItemIndex(asin);
            if (idx < 0)
            {
                return false;
            }

            // The item name comes from column 0 for the confirmation prompt.
            DialogResult dres = MessageBox.Show(
                "商品[" + lstItems.Items[idx].SubItems[0].Text +
                "]を\nリストから削除してもよろしいですか？",
                "amazoh", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            /* 商品の削除 ->キャンセル選択 */
            if (dres == DialogResult.No)
                return false;

            // Removes the row itself; the list is saved only when the form closes.
            lstItems.Items[idx].Remove();
            return true;
        }

        /* リスト内項目のステータスを変更する */
        public void ChangeStatus(string ASIN, string status)
        {
            // Public so other forms can set a row's status; an unknown ASIN is ignored.
            int idx = GetItemIndex(ASIN);
            if (idx < 0)
            {
                return;
            }

            lstItems.Items[idx].SubItems[6].Text = status;
        }

        /* リスト内項目の保留中を変更する */
        private void ChangeReserve(string asin, bool reserve)
        {
            // Writes the same "保留中" text that the reader and timer check.
            int idx = GetItemIndex(asin);
            if (idx < 0)
            {
                return;
            }

            lstItems.Items[idx].SubItems[4].Text =
                ((reserve) ? "保留中" : "");
        }

        /* lstItem内から指定したASINのItemのIndexを返す */
        private int GetItemIndex(string asin)
        {
            // Linear search for the first row whose column 1 exactly equals the ASIN; an empty
            // string finds the template row, and -1 means no match.
            for (int i = 0; i < lstItems.Items.Count; i++)
            {
                if (lstItems.Items[i].SubItems[1].Text == asin)
                    return i;
            }
            return -1;
        }

        /* 商品を追加する */
        private void AddItem()
        {
            // Saves the timer state so it is restored rather than always switched on.
            bool eTmr = this.timAtack.Enabled;
            /* タイマー一時停止 */
            this.timAtack.Enabled = false;

            frmItemEdit frm = new frmItemEdit();

            // An empty ASIN tells frmItemEdit to add a new item.
            frm.ASIN = "";
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The price is saved as "指定無し" when no limit is set, the text the timer checks
                // for; a duplicate ASIN is silently not added.
                AddItemList(frm.ASIN, frm.ItemName,
                    ((frm.bKakaku) ? frm.iKakaku.ToString() : "指定無し"), frm.iKosu.ToString(),
                    frm.bPending,
                    frm.Action, "", (frm.UsePoint) ? cUseTrue : cUseFalse, (frm.UseExpress) ? cUseTrue : cUseFalse);
            }
            // The dialog is disposed here, but chkAction below still reads its Action property.
            frm.Dispose();

            /* 自動購入を指定してたら設定を確認する */
            chkAction(frm.Action, Common.AmaId, Common.AmaPw);

            /* タイマー再開 */
            this.timAtack.Enabled = eTmr;
        }

        /* 商品を編集する */
        private void ModItem(string asin)
        {
            // The row index is looked up from the ASIN to read the row's current values into the
            // dialog.
            bool eTmr = this.timAtack.Enabled;
            int idx = GetItemIndex(asin);

            /* タイマー一時停止 */
            this.timAtack.Enabled = false;

            frmItemEdit frm = new frmItemEdit();
            frm.ASIN = asin;
            // "指定無し" means no limit; any other text is parsed as the limit.
            frm.bKakaku = (lstItems.Items[idx].SubItems[2].Text == "指定無し") ? false : true;
            if (frm.bKakaku)
            {
                frm.iKakaku = int.Parse(lstItems.Items[idx].SubItems[2].Text);
            }
            // The count column must hold an integer or int.Parse throws.
            frm.iKosu = int.Parse(lstItems.Items[idx].SubItems[3].Text);
            frm.Action = lstItems.Items[idx].SubItems[5].Text;
            // Pending, points and express are read from the selected row, not from the row at idx.
            frm.bPending = (this.lstItems.SelectedItems[0].SubItems[4].Text == "保留中") ? true : false;
            frm.UsePoint = (this.lstItems.SelectedItems[0].SubItems[7].Text == cUseTrue) ? true : false;
            frm.UseExpress = (this.lstItems.SelectedItems[0].SubItems[8].Text == cUseTrue) ? true : false;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Because the price and count are always non-empty, ModItemList overwrites them,
                // and the status is cleared.
                ModItemList(frm.ASIN, frm.ItemName,
                    (frm.bKakaku) ? frm.iKakaku.ToString() : "指定無し", frm.iKosu.ToString(),
                    frm.bPending,
                    frm.Action, "", (frm.UsePoint) ? cUseTrue : cUseFalse, (frm.UseExpress) ? cUseTrue : cUseFalse);
            }
            frm.Dispose();

            /* 自動購入を指定してたら設定を確認する */
            chkAction(frm.Action, Common.AmaId, Common.AmaPw);

            /* タイマー再開 */
            this.timAtack.Enabled = eTmr;
        }

        /// <summary>
        /// Only the 1-Click action needs a stored Amazon ID and password; if either is empty, the
        /// settings dialog opens.
        /// </summary>
        private void chkAction(string action, string amaid, string amapw)
        {
            if (action == c1Click)
            {
                if (amaid == "" || amapw == "")
                {
                    MessageBox.Show("1-Clic購入を使用するためにはamazonパスワードを設定して下さい。",
                                    "海人蔵(amazoh)",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    ShowSettingDialog();
                }
            }
        }

        /* トレイアイコンの切り替え */
        private void SetTrayIcon(string resname)
        {
            // Icons are loaded by resource name: "amazoh16" when idle, "play16" while a check is
            // running.
            iconTray.Icon =
                (System.Drawing.Icon)amazoh.Properties.Resources
                    .ResourceManager.GetObject(resname);

        }
    }
}
