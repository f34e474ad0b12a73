namespace amazoh
{
    partial class frmMain
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.timAtack = new System.Windows.Forms.Timer(this.components);
            this.clmASIN = new System.Windows.Forms.ColumnHeader();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.clmKakaku = new System.Windows.Forms.ColumnHeader();
            this.lstItems = new System.Windows.Forms.ListView();
            this.clmKosu = new System.Windows.Forms.ColumnHeader();
            this.clmSleep = new System.Windows.Forms.ColumnHeader();
            this.clmAction = new System.Windows.Forms.ColumnHeader();
            this.clmStatus = new System.Windows.Forms.ColumnHeader();
            this.clmPoint = new System.Windows.Forms.ColumnHeader();
            this.clmExpress = new System.Windows.Forms.ColumnHeader();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDisp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBigIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSmallIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTool = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.iconTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.mnuTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmnuSize = new System.Windows.Forms.ToolStripMenuItem();
            this.tmnuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tmnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContx = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuBrowser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuEditItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDelItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMain.SuspendLayout();
            this.mnuTray.SuspendLayout();
            this.mnuContx.SuspendLayout();
            this.SuspendLayout();
            // 
            // timAtack
            // 
            this.timAtack.Interval = 10000;
            this.timAtack.Tick += new System.EventHandler(this.timAtack_Tick);
            // 
            // clmASIN
            // 
            this.clmASIN.Text = "ASIN";
            this.clmASIN.Width = 98;
            // 
            // clmName
            // 
            this.clmName.Text = "商品名";
            this.clmName.Width = 210;
            // 
            // clmKakaku
            // 
            this.clmKakaku.Text = "指定価格";
            this.clmKakaku.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.clmKakaku.Width = 65;
            // 
            // lstItems
            // 
            this.lstItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmASIN,
            this.clmKakaku,
            this.clmKosu,
            this.clmSleep,
            this.clmAction,
            this.clmStatus,
            this.clmPoint,
            this.clmExpress});
            this.lstItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstItems.FullRowSelect = true;
            this.lstItems.Location = new System.Drawing.Point(0, 24);
            this.lstItems.MultiSelect = false;
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(696, 124);
            this.lstItems.TabIndex = 8;
            this.lstItems.UseCompatibleStateImageBehavior = false;
            this.lstItems.View = System.Windows.Forms.View.Details;
            this.lstItems.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstItems_MouseClick);
            this.lstItems.DoubleClick += new System.EventHandler(this.lstItems_DoubleClick);
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
            this.lstItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstItems_KeyDown);
            // 
            // clmKosu
            // 
            this.clmKosu.Text = "購入数";
            this.clmKosu.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.clmKosu.Width = 50;
            // 
            // clmSleep
            // 
            this.clmSleep.Text = "保留";
            this.clmSleep.Width = 48;
            // 
            // clmAction
            // 
            this.clmAction.Text = "アクション";
            this.clmAction.Width = 89;
            // 
            // clmStatus
            // 
            this.clmStatus.Text = "ステータス";
            this.clmStatus.Width = 76;
            // 
            // clmPoint
            // 
            this.clmPoint.Text = "ポイント";
            this.clmPoint.Width = 0;
            // 
            // clmExpress
            // 
            this.clmExpress.Text = "お急ぎ便";
            this.clmExpress.Width = 56;
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuDisp,
            this.mnuTool,
            this.mnuHelp});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(696, 24);
            this.mnuMain.TabIndex = 18;
            this.mnuMain.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddItem,
            this.mnuEditItem,
            this.mnuDelItem,
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(66, 20);
            this.mnuFile.Text = "ファイル(&F)";
            // 
            // mnuAddItem
            // 
            this.mnuAddItem.Name = "mnuAddItem";
            this.mnuAddItem.Size = new System.Drawing.Size(143, 22);
            this.mnuAddItem.Text = "商品を追加(&A)";
            this.mnuAddItem.Click += new System.EventHandler(this.mnuAddItem_Click);
            // 
            // mnuEditItem
            // 
            this.mnuEditItem.Name = "mnuEditItem";
            this.mnuEditItem.Size = new System.Drawing.Size(143, 22);
            this.mnuEditItem.Text = "商品を編集(&E)";
            this.mnuEditItem.Click += new System.EventHandler(this.mnuEditItem_Click);
            // 
            // mnuDelItem
            // 
            this.mnuDelItem.Name = "mnuDelItem";
            this.mnuDelItem.Size = new System.Drawing.Size(143, 22);
            this.mnuDelItem.Text = "商品を削除(&D)";
            this.mnuDelItem.Click += new System.EventHandler(this.mnuDelItem_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(143, 22);
            this.mnuExit.Text = "終了(&X)";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuDisp
            // 
            this.mnuDisp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBigIcon,
            this.mnuSmallIcon,
            this.mnuList,
            this.mnuDetails});
            this.mnuDisp.Name = "mnuDisp";
            this.mnuDisp.Size = new System.Drawing.Size(57, 20);
            this.mnuDisp.Text = "表示(&V)";
            // 
            // mnuBigIcon
            // 
            this.mnuBigIcon.Name = "mnuBigIcon";
            this.mnuBigIcon.Size = new System.Drawing.Size(152, 22);
            this.mnuBigIcon.Text = "大きいアイコン(&B)";
            this.mnuBigIcon.Click += new System.EventHandler(this.mnuBigIcon_Click);
            // 
            // mnuSmallIcon
            // 
            this.mnuSmallIcon.Name = "mnuSmallIcon";
            this.mnuSmallIcon.Size = new System.Drawing.Size(152, 22);
            this.mnuSmallIcon.Text = "小さいアイコン(&S)";
            this.mnuSmallIcon.Click += new System.EventHandler(this.mnuSmallIcon_Click);
            // 
            // mnuList
            // 
            this.mnuList.Name = "mnuList";
            this.mnuList.Size = new System.Drawing.Size(152, 22);
            this.mnuList.Text = "一覧(&L)";
            this.mnuList.Click += new System.EventHandler(this.mnuList_Click);
            // 
            // mnuDetails
            // 
            this.mnuDetails.Checked = true;
            this.mnuDetails.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuDetails.Name = "mnuDetails";
            this.mnuDetails.Size = new System.Drawing.Size(152, 22);
            this.mnuDetails.Text = "詳細(&D)";
            this.mnuDetails.Click += new System.EventHandler(this.mnuDetails_Click);
            // 
            // mnuTool
            // 
            this.mnuTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSetting});
            this.mnuTool.Name = "mnuTool";
            this.mnuTool.Size = new System.Drawing.Size(61, 20);
            this.mnuTool.Text = "ツール(&T)";
            // 
            // mnuSetting
            // 
            this.mnuSetting.Name = "mnuSetting";
            this.mnuSetting.Size = new System.Drawing.Size(110, 22);
            this.mnuSetting.Text = "設定(&C)";
            this.mnuSetting.Click += new System.EventHandler(this.mnuSetting_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(62, 20);
            this.mnuHelp.Text = "ヘルプ(&H)";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(116, 22);
            this.mnuAbout.Text = "About(&A)";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // iconTray
            // 
            this.iconTray.ContextMenuStrip = this.mnuTray;
            this.iconTray.Text = "amazoh";
            this.iconTray.Visible = true;
            this.iconTray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.iconTray_MouseDoubleClick);
            // 
            // mnuTray
            // 
            this.mnuTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmnuSize,
            this.tmnuSetting,
            this.toolStripMenuItem1,
            this.tmnuExit});
            this.mnuTray.Name = "mnuTray";
            this.mnuTray.ShowImageMargin = false;
            this.mnuTray.Size = new System.Drawing.Size(128, 76);
            // 
            // tmnuSize
            // 
            this.tmnuSize.Name = "tmnuSize";
            this.tmnuSize.Size = new System.Drawing.Size(127, 22);
            this.tmnuSize.Text = "元のサイズに戻す";
            this.tmnuSize.Click += new System.EventHandler(this.tmnuSize_Click);
            // 
            // tmnuSetting
            // 
            this.tmnuSetting.Name = "tmnuSetting";
            this.tmnuSetting.Size = new System.Drawing.Size(127, 22);
            this.tmnuSetting.Text = "設定";
            this.tmnuSetting.Click += new System.EventHandler(this.tmnuSetting_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(124, 6);
            // 
            // tmnuExit
            // 
            this.tmnuExit.Name = "tmnuExit";
            this.tmnuExit.Size = new System.Drawing.Size(127, 22);
            this.tmnuExit.Text = "終了";
            this.tmnuExit.Click += new System.EventHandler(this.tmnuExit_Click);
            // 
            // mnuContx
            // 
            this.mnuContx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuBrowser,
            this.toolStripMenuItem3,
            this.cmnuEditItem,
            this.cmnuDelItem});
            this.mnuContx.Name = "mnuContx";
            this.mnuContx.ShowImageMargin = false;
            this.mnuContx.Size = new System.Drawing.Size(137, 76);
            this.mnuContx.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.mnuContx_Closed);
            // 
            // cmnuBrowser
            // 
            this.cmnuBrowser.Name = "cmnuBrowser";
            this.cmnuBrowser.Size = new System.Drawing.Size(136, 22);
            this.cmnuBrowser.Text = "Webブラウザで表示";
            this.cmnuBrowser.Click += new System.EventHandler(this.cmnuBrowser_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(133, 6);
            // 
            // cmnuEditItem
            // 
            this.cmnuEditItem.Name = "cmnuEditItem";
            this.cmnuEditItem.Size = new System.Drawing.Size(136, 22);
            this.cmnuEditItem.Text = "商品を編集";
            this.cmnuEditItem.Click += new System.EventHandler(this.cmnuEditItem_Click);
            // 
            // cmnuDelItem
            // 
            this.cmnuDelItem.Name = "cmnuDelItem";
            this.cmnuDelItem.Size = new System.Drawing.Size(136, 22);
            this.cmnuDelItem.Text = "商品を削除";
            this.cmnuDelItem.Click += new System.EventHandler(this.cmnuDelItem_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(696, 148);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.mnuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.mnuMain;
            this.MinimumSize = new System.Drawing.Size(100, 100);
            this.Name = "frmMain";
            this.Text = "海人蔵(amazoh)";
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.mnuTray.ResumeLayout(false);
            this.mnuContx.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timAtack;
        private System.Windows.Forms.ColumnHeader clmASIN;
        private System.Windows.Forms.ColumnHeader clmName;
        private System.Windows.Forms.ColumnHeader clmKakaku;
        private System.Windows.Forms.ListView lstItems;
        private System.Windows.Forms.ColumnHeader clmSleep;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuTool;
        private System.Windows.Forms.ToolStripMenuItem mnuSetting;
        private System.Windows.Forms.ColumnHeader clmAction;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.ColumnHeader clmStatus;
        private System.Windows.Forms.ToolStripMenuItem mnuDisp;
        private System.Windows.Forms.ToolStripMenuItem mnuBigIcon;
        private System.Windows.Forms.ToolStripMenuItem mnuAddItem;
        private System.Windows.Forms.ToolStripMenuItem mnuEditItem;
        private System.Windows.Forms.ToolStripMenuItem mnuDelItem;
        private System.Windows.Forms.ToolStripMenuItem mnuSmallIcon;
        private System.Windows.Forms.ToolStripMenuItem mnuList;
        private System.Windows.Forms.ToolStripMenuItem mnuDetails;
        private System.Windows.Forms.ColumnHeader clmKosu;
        private System.Windows.Forms.NotifyIcon iconTray;
        private System.Windows.Forms.ContextMenuStrip mnuTray;
        private System.Windows.Forms.ToolStripMenuItem tmnuSize;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tmnuSetting;
        private System.Windows.Forms.ToolStripMenuItem tmnuExit;
        private System.Windows.Forms.ContextMenuStrip mnuContx;
        private System.Windows.Forms.ToolStripMenuItem cmnuBrowser;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem cmnuEditItem;
        private System.Windows.Forms.ToolStripMenuItem cmnuDelItem;
        private System.Windows.Forms.ColumnHeader clmPoint;
        private System.Windows.Forms.ColumnHeader clmExpress;
    }
}
