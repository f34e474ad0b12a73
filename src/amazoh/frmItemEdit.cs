/*
 * Runs a modal dialog for finding a product and setting how it is to be bought. A keyword search
 * in a chosen category fills a dropdown of hits, and picking one shows its ASIN, price, stock and
 * image, with the purchase options edited below. The caller fills the public fields, an empty ASIN
 * meaning a new entry, and reads them back after OK, because btnOK_Click copies the controls into
 * them. Hits live in ItemSrcRes, indexed in step with cmbName's items; webaccess fetches details
 * for the first hit at once and for the others when they are selected. A one-second timer keeps
 * retrying the product image until its file appears.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AmazonProductLookup;

namespace amazoh
{
    public class frmItemEdit : Form
    {
        private IContainer components;
        private TextBox txtSearch;
        private Button btnSearch;
        private GroupBox groupBox1;
        private PictureBox pctImage;
        private Label lblZaiko;
        private Label label2;
        private Label label1;
        private Label lblKakaku;
        private GroupBox groupBox2;
        private NumericUpDown numKakaku;
        private CheckBox chkKakaku;
        private GroupBox groupBox3;
        private NumericUpDown numKosu;
        private Label label4;
        private GroupBox groupBox4;
        private RadioButton opt1Click;
        private RadioButton optBrowser;
        private Button btnOK;
        private Button btnCancel;
        private Label lbl1Click;
        private CheckBox chkPending;
        private ComboBox cmbName;
        private Label lblASIN;
        private Timer timImage;
        private CheckBox chkExpress;
        private LinkLabel lnkExpress;
        private LinkLabel lnkPoint;
        private CheckBox chkPoint;
        private LinkLabel lnk1Click;
        private ComboBox cmbCategory;
        private Label label3;

        /// <summary>
        /// These public fields carry the item both ways: Load reads them to prefill the controls
        /// and btnOK_Click overwrites them with the controls' values.
        /// </summary>
        public string ASIN;
        public string ItemName;
        public string Price;
        public string Availability;
        public bool bKakaku;
        public int iKakaku;
        public int iKosu;
        /// <summary>
        /// Holds the Text of the chosen radio button, and Load matches it against those same texts
        /// to restore the choice.
        /// </summary>
        public string Action;
        public bool UsePoint;
        public bool UseExpress;
        public bool bPending;

        /// <summary>
        /// Title of the entry last shown by ItemSelect; cmbName_SelectedIndexChanged compares
        /// against it to skip reloading the same entry.
        /// </summary>
        private string lastselecttitle;
        /// <summary>
        /// One entry per search result line, in the same order as cmbName's items, so
        /// cmbName.SelectedIndex indexes straight into it.
        /// </summary>
        private ItemSearchResult[] ItemSrcRes;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. Defaults set here matter elsewhere: optBrowser
        /// starts checked, chkExpress and chkPoint start disabled, numKosu has a minimum of 1, and
        /// timImage ticks every 1000 ms but is only started at the end of Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmItemEdit));
            this.txtSearch = new TextBox();
            this.btnSearch = new Button();
            this.groupBox1 = new GroupBox();
            this.cmbName = new ComboBox();
            this.lblASIN = new Label();
            this.lblZaiko = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.lblKakaku = new Label();
            this.pctImage = new PictureBox();
            this.groupBox2 = new GroupBox();
            this.numKakaku = new NumericUpDown();
            this.chkKakaku = new CheckBox();
            this.groupBox3 = new GroupBox();
            this.label4 = new Label();
            this.numKosu = new NumericUpDown();
            this.groupBox4 = new GroupBox();
            this.lnk1Click = new LinkLabel();
            this.chkExpress = new CheckBox();
            this.lnkExpress = new LinkLabel();
            this.lnkPoint = new LinkLabel();
            this.chkPoint = new CheckBox();
            this.lbl1Click = new Label();
            this.opt1Click = new RadioButton();
            this.optBrowser = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.chkPending = new CheckBox();
            this.timImage = new Timer(this.components);
            this.cmbCategory = new ComboBox();
            this.label3 = new Label();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.pctImage)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.numKakaku)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((ISupportInitialize)(this.numKosu)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new Point(13, 13);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(367, 19);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(305, 38);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 2;
            this.btnSearch.Text = "検索";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbName);
            this.groupBox1.Controls.Add(this.lblASIN);
            this.groupBox1.Controls.Add(this.lblZaiko);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblKakaku);
            this.groupBox1.Controls.Add(this.pctImage);
            this.groupBox1.Location = new Point(13, 63);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(367, 172);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "商品情報";
            // 
            // cmbName
            // 
            this.cmbName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbName.FormattingEnabled = true;
            this.cmbName.Location = new Point(156, 51);
            this.cmbName.Name = "cmbName";
            this.cmbName.Size = new Size(205, 20);
            this.cmbName.TabIndex = 3;
            this.cmbName.SelectedIndexChanged += new EventHandler(this.cmbName_SelectedIndexChanged);
            // 
            // lblASIN
            // 
            this.lblASIN.BorderStyle = BorderStyle.Fixed3D;
            this.lblASIN.Location = new Point(156, 18);
            this.lblASIN.Name = "lblASIN";
            this.lblASIN.Size = new Size(205, 20);
            this.lblASIN.TabIndex = 9;
            // 
            // lblZaiko
            // 
            this.lblZaiko.BorderStyle = BorderStyle.Fixed3D;
            this.lblZaiko.Location = new Point(196, 117);
            this.lblZaiko.Name = "lblZaiko";
            this.lblZaiko.Size = new Size(164, 20);
            this.lblZaiko.TabIndex = 8;
            this.lblZaiko.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new Point(157, 117);
            this.label2.Name = "label2";
            this.label2.Size = new Size(38, 20);
            this.label2.TabIndex = 7;
            this.label2.Text = "在庫：";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new Point(157, 84);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "価格：";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblKakaku
            // 
            this.lblKakaku.BorderStyle = BorderStyle.Fixed3D;
            this.lblKakaku.Location = new Point(196, 84);
            this.lblKakaku.Name = "lblKakaku";
            this.lblKakaku.Size = new Size(164, 20);
            this.lblKakaku.TabIndex = 5;
            this.lblKakaku.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pctImage
            // 
            this.pctImage.BorderStyle = BorderStyle.Fixed3D;
            this.pctImage.Location = new Point(6, 18);
            this.pctImage.Name = "pctImage";
            this.pctImage.Size = new Size(144, 144);
            this.pctImage.SizeMode = PictureBoxSizeMode.Zoom;
            this.pctImage.TabIndex = 4;
            this.pctImage.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.numKakaku);
            this.groupBox2.Controls.Add(this.chkKakaku);
            this.groupBox2.Location = new Point(13, 241);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(367, 50);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "購入条件";
            // 
            // numKakaku
            // 
            this.numKakaku.Location = new Point(259, 19);
            this.numKakaku.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numKakaku.Name = "numKakaku";
            this.numKakaku.Size = new Size(102, 19);
            this.numKakaku.TabIndex = 1;
            this.numKakaku.TextAlign = HorizontalAlignment.Right;
            this.numKakaku.ThousandsSeparator = true;
            // 
            // chkKakaku
            // 
            this.chkKakaku.AutoSize = true;
            this.chkKakaku.Location = new Point(7, 19);
            this.chkKakaku.Name = "chkKakaku";
            this.chkKakaku.Size = new Size(124, 16);
            this.chkKakaku.TabIndex = 0;
            this.chkKakaku.Text = "価格上限を指定する";
            this.chkKakaku.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.numKosu);
            this.groupBox3.Location = new Point(13, 298);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(367, 49);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "購入数";
            // 
            // label4
            // 
            this.label4.Location = new Point(7, 17);
            this.label4.Name = "label4";
            this.label4.Size = new Size(143, 23);
            this.label4.TabIndex = 1;
            this.label4.Text = "購入数：";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numKosu
            // 
            this.numKosu.Location = new Point(259, 19);
            this.numKosu.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numKosu.Name = "numKosu";
            this.numKosu.Size = new Size(102, 19);
            this.numKosu.TabIndex = 0;
            this.numKosu.TextAlign = HorizontalAlignment.Right;
            this.numKosu.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lnk1Click);
            this.groupBox4.Controls.Add(this.chkExpress);
            this.groupBox4.Controls.Add(this.lnkExpress);
            this.groupBox4.Controls.Add(this.lnkPoint);
            this.groupBox4.Controls.Add(this.chkPoint);
            this.groupBox4.Controls.Add(this.lbl1Click);
            this.groupBox4.Controls.Add(this.opt1Click);
            this.groupBox4.Controls.Add(this.optBrowser);
            this.groupBox4.Location = new Point(13, 354);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(367, 107);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "アクション";
            // 
            // lnk1Click
            // 
            this.lnk1Click.AutoSize = true;
            this.lnk1Click.Location = new Point(296, 43);
            this.lnk1Click.Name = "lnk1Click";
            this.lnk1Click.Size = new Size(61, 12);
            this.lnk1Click.TabIndex = 3;
            this.lnk1Click.TabStop = true;
            this.lnk1Click.Text = "1-Clickとは";
            this.lnk1Click.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnk1Click_LinkClicked);
            // 
            // chkExpress
            // 
            this.chkExpress.AutoSize = true;
            this.chkExpress.Enabled = false;
            this.chkExpress.Location = new Point(37, 85);
            this.chkExpress.Name = "chkExpress";
            this.chkExpress.Size = new Size(120, 16);
            this.chkExpress.TabIndex = 6;
            this.chkExpress.Text = "お急ぎ便を使用する";
            this.chkExpress.UseVisualStyleBackColor = true;
            // 
            // lnkExpress
            // 
            this.lnkExpress.AutoSize = true;
            this.lnkExpress.Enabled = false;
            this.lnkExpress.Location = new Point(290, 89);
            this.lnkExpress.Name = "lnkExpress";
            this.lnkExpress.Size = new Size(67, 12);
            this.lnkExpress.TabIndex = 7;
            this.lnkExpress.TabStop = true;
            this.lnkExpress.Text = "お急ぎ便とは";
            this.lnkExpress.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkExpress_LinkClicked);
            // 
            // lnkPoint
            // 
            this.lnkPoint.AutoSize = true;
            this.lnkPoint.Enabled = false;
            this.lnkPoint.Location = new Point(258, 67);
            this.lnkPoint.Name = "lnkPoint";
            this.lnkPoint.Size = new Size(99, 12);
            this.lnkPoint.TabIndex = 5;
            this.lnkPoint.TabStop = true;
            this.lnkPoint.Text = "Amazonポイントとは";
            // 
            // chkPoint
            // 
            this.chkPoint.AutoSize = true;
            this.chkPoint.Enabled = false;
            this.chkPoint.Location = new Point(37, 63);
            this.chkPoint.Name = "chkPoint";
            this.chkPoint.Size = new Size(184, 16);
            this.chkPoint.TabIndex = 4;
            this.chkPoint.Text = "Amazonポイントがあれば使用する";
            this.chkPoint.UseVisualStyleBackColor = true;
            // 
            // lbl1Click
            // 
            this.lbl1Click.AutoSize = true;
            this.lbl1Click.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.lbl1Click.Location = new Point(101, 42);
            this.lbl1Click.Name = "lbl1Click";
            this.lbl1Click.Size = new Size(113, 12);
            this.lbl1Click.TabIndex = 2;
            this.lbl1Click.Text = "（1-Click設定が必要）";
            this.lbl1Click.Click += new EventHandler(this.lbl1Click_Click);
            // 
            // opt1Click
            // 
            this.opt1Click.AutoSize = true;
            this.opt1Click.Location = new Point(9, 41);
            this.opt1Click.Name = "opt1Click";
            this.opt1Click.Size = new Size(85, 16);
            this.opt1Click.TabIndex = 1;
            this.opt1Click.Text = "1-Click購入";
            this.opt1Click.UseVisualStyleBackColor = true;
            this.opt1Click.CheckedChanged += new EventHandler(this.opt1Click_CheckedChanged);
            // 
            // optBrowser
            // 
            this.optBrowser.AutoSize = true;
            this.optBrowser.Checked = true;
            this.optBrowser.Location = new Point(9, 19);
            this.optBrowser.Name = "optBrowser";
            this.optBrowser.Size = new Size(204, 16);
            this.optBrowser.TabIndex = 0;
            this.optBrowser.TabStop = true;
            this.optBrowser.Text = "カートに入れてデフォルトブラウザを起動";
            this.optBrowser.UseVisualStyleBackColor = true;
            this.optBrowser.CheckedChanged += new EventHandler(this.optBrowser_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(224, 492);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "登録";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(305, 492);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkPending
            // 
            this.chkPending.AutoSize = true;
            this.chkPending.Location = new Point(22, 467);
            this.chkPending.Name = "chkPending";
            this.chkPending.Size = new Size(183, 16);
            this.chkPending.TabIndex = 7;
            this.chkPending.Text = "ここをチェックすると巡回保留します";
            this.chkPending.UseVisualStyleBackColor = true;
            // 
            // timImage
            // 
            this.timImage.Interval = 1000;
            this.timImage.Tick += new EventHandler(this.timImage_Tick);
            // 
            // cmbCategory
            // 
            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Items.AddRange(new object[] {
                "全ての分野",
                "和書",
                "洋書",
                "エレクトロニクス",
                "キッチン＆ホーム",
                "ミュージック",
                "クラシック音楽",
                "ＤＶＤ",
                "ソフトウェア",
                "ゲーム",
                "おもちゃ＆ホビー",
                "スポーツ＆アウトドア",
                "ヘルス＆ビューティ",
                "時計",
                "ベビー＆マタニティ",
                "アパレル＆シューズ"});
            this.cmbCategory.Location = new Point(117, 40);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new Size(180, 20);
            this.cmbCategory.TabIndex = 1;
            this.cmbCategory.KeyDown += new KeyEventHandler(this.cmbCategory_KeyDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(72, 43);
            this.label3.Name = "label3";
            this.label3.Size = new Size(39, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "カテゴリ";
            // 
            // frmItemEdit
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 528);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbCategory);
            this.Controls.Add(this.chkPending);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtSearch);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmItemEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "商品の検索・追加・編集";
            this.Load += new EventHandler(this.frmItemEdit_Load);
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)(this.pctImage)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.numKakaku)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((ISupportInitialize)(this.numKosu)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public frmItemEdit()
        {
            InitializeComponent();
        }

        private void frmItemEdit_Load(object sender, EventArgs e)
        {
            // An empty ASIN means a new entry: search is enabled and the item controls stay
            // disabled until a hit is selected; for an existing entry it is the other way round.
            bool isNew = ASIN == "";
            SetControlEnabled(!isNew);
            txtSearch.Enabled = isNew;
            btnSearch.Enabled = isNew;
            cmbCategory.Enabled = isNew;
            cmbCategory.SelectedIndex = 0;

            if (ASIN != "")
            {
                webaccess web = new webaccess();
                web.GetData(ASIN);
                lblASIN.Text = ASIN;
                lblKakaku.Text = web.Price;
                lblZaiko.Text = web.Availability;
                pctImage.Image = null;
                showItemImage();
                // Price text must be plain digits for int.Parse, and an empty price becomes 0.
                // numKakaku accepts 0 to 1,000,000, so a higher price is shown as its maximum.
                numKakaku.Value = Math.Min(web.Price.Length > 0 ? int.Parse(web.Price) : 0, numKakaku.Maximum);
                // lastselecttitle is set to the same title before SelectedIndex is set, so the
                // change event sees no new title and does not run ItemSelect over the values
                // restored below.
                setItemSearchList(ASIN + "\t" + web.Name);
                lastselecttitle = web.Name;
                cmbName.SelectedIndex = 0;

                chkKakaku.Checked = bKakaku;
                if (chkKakaku.Checked)
                {
                    // A stored upper limit replaces the price just put into numKakaku only when
                    // the limit option was saved as on.
                    numKakaku.Value = iKakaku;
                }
                // numKosu rejects values below its minimum of 1, so a stored 0 or negative count
                // is raised to 1 first.
                numKosu.Value = iKosu < 1 ? 1 : iKosu;

                // An Action text that matches neither radio button falls back to the browser
                // option.
                if (Action == optBrowser.Text)
                {
                    optBrowser.Checked = true;
                }
                else if (Action == opt1Click.Text)
                {
                    opt1Click.Checked = true;
                    chkPoint.Checked = false;
                    chkExpress.Checked = UseExpress;
                }
                else
                {
                    optBrowser.Checked = true;
                }
                chkPending.Checked = bPending;
            }
            // Started only now so the first tick uses the ASIN label already filled above.
            timImage.Enabled = true;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            ItemSearch(txtSearch.Text);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ASIN = lblASIN.Text;
            ItemName = cmbName.Text;
            Price = lblKakaku.Text;
            Availability = lblZaiko.Text;
            bKakaku = chkKakaku.Checked;
            iKakaku = (int)numKakaku.Value;
            iKosu = (int)numKosu.Value;
            Action = optBrowser.Checked ? optBrowser.Text : opt1Click.Text;
            UsePoint = opt1Click.Checked && chkPoint.Checked;
            UseExpress = opt1Click.Checked && chkExpress.Checked;
            bPending = chkPending.Checked;
        }

        private void ItemSearch(string keyword)
        {
            this.Cursor = Cursors.WaitCursor;
            webaccess web = new webaccess();
            // These 16 names line up with the 16 items of cmbCategory, so the selected index picks
            // the matching one; for example index 3 gives "Electronics" and index 0 gives
            // "Blended".
            string categories = "Blended,Books,ForeignBooks,Electronics,Kitchen,Music,Classical,DVD,Software,VideoGames,Toys,SportingGoods,HealthPersonalCare,Watches,Baby,Apparel";
            string[] searchIndexes = categories.Split(',');
            string result = web.ItemSearchKeyWord(keyword, searchIndexes[cmbCategory.SelectedIndex]);
            // With no keyword hits the text is tried as an ASIN, and one found item is turned into
            // a single line in the same tab-separated form.
            if (result.Length == 0)
            {
                web.GetData(keyword);
                if (web.ASIN == "")
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("商品が見つかりませんでした。\nキーワードを見直して下さい。", "amazoh", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                result = web.ASIN + "\t" + web.Name;
            }
            setItemSearchList(result);
            // Clearing lastselecttitle makes the SelectedIndex change below run ItemSelect for the
            // first hit, unless that title is empty.
            lastselecttitle = "";
            cmbName.SelectedIndex = 0;
            cmbName.Focus();
            this.Cursor = Cursors.Default;
        }

        private void setItemSearchList(string list)
        {
            // Each line must hold an ASIN and a title separated by a tab; fields[1] fails on a
            // line without one.
            string[] lines = list.Split('\n');
            if (ItemSrcRes != null)
            {
                ItemSrcRes.Initialize();
            }
            // ItemSearchResult is a struct, so the array elements are written in place. A new
            // element has Fetched false, which marks details not yet fetched.
            ItemSrcRes = new ItemSearchResult[lines.Length];
            cmbName.Items.Clear();
            for (int i = 0; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('\t');
                ItemSrcRes[i].ASIN = fields[0];
                ItemSrcRes[i].Title = fields[1];
                cmbName.Items.Add(ItemSrcRes[i].Title);
                // Only the first hit is fetched here, since it is selected right after; the rest
                // wait for ItemSelect.
                if (i == 0)
                {
                    webaccess web = new webaccess();
                    web.GetData(ItemSrcRes[i].ASIN);
                    ItemSrcRes[i].Price = web.Price;
                    ItemSrcRes[i].Stock = web.Availability;
                    ItemSrcRes[i].Image = web.LargeImage;
                    ItemSrcRes[i].Fetched = true;
                }
            }
        }

        /// <summary>
        /// Details are fetched once per entry and then cached in the array through Fetched.
        /// </summary>
        private void ItemSelect(int index)
        {
            lblASIN.Text = ItemSrcRes[index].ASIN;
            if (!ItemSrcRes[index].Fetched)
            {
                webaccess web = new webaccess();
                web.GetData(ItemSrcRes[index].ASIN);
                ItemSrcRes[index].Price = web.Price;
                ItemSrcRes[index].Stock = web.Availability;
                ItemSrcRes[index].Image = web.LargeImage;
                ItemSrcRes[index].Fetched = true;
            }
            lblKakaku.Text = ItemSrcRes[index].Price;
            lblZaiko.Text = ItemSrcRes[index].Stock;
            // Clearing the image lets showItemImage load the picture for the new ASIN, because it
            // only loads when no image is set.
            pctImage.Image = null;
            showItemImage();
            if (ItemSrcRes[index].Price != null)
            {
                // Price is null only for an entry never written; an empty price becomes 0 and a
                // larger one is capped at numKakaku's maximum.
                numKakaku.Value = Math.Min(ItemSrcRes[index].Price.Length > 0 ? int.Parse(ItemSrcRes[index].Price) : 0, numKakaku.Maximum);
            }
            SetControlEnabled(true);
        }

        /// <summary>
        /// Enables or disables the controls that edit a chosen item, including OK, so nothing can
        /// be saved before an item is chosen.
        /// </summary>
        private void SetControlEnabled(bool flag)
        {
            lblASIN.Enabled = flag;
            cmbName.Enabled = flag;
            chkKakaku.Enabled = flag;
            numKakaku.Enabled = flag;
            numKosu.Enabled = flag;
            optBrowser.Enabled = flag;
            opt1Click.Enabled = flag;
            lbl1Click.Enabled = flag;
            lnk1Click.Enabled = flag;
            chkPending.Enabled = flag;
            btnOK.Enabled = flag;
        }

        /// <summary>
        /// The express option is usable only while 1-Click is chosen; both radio handlers call this
        /// because either one can change.
        /// </summary>
        private void Set1ClickEnabled()
        {
            bool enabled = opt1Click.Checked;
            chkExpress.Enabled = enabled;
            lnkExpress.Enabled = enabled;
        }

        /// <summary>
        /// Clicking the note label selects 1-Click as if its radio button were clicked.
        /// </summary>
        private void lbl1Click_Click(object sender, EventArgs e)
        {
            opt1Click.Focus();
            opt1Click.Checked = true;
            Set1ClickEnabled();
        }

        private void cmbName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The check is by title, so choosing another entry with the same title as the last one
            // leaves the shown details unchanged.
            if (lastselecttitle != cmbName.Text)
            {
                ItemSelect(cmbName.SelectedIndex);
                lastselecttitle = cmbName.Text;
            }
        }

        /// <summary>
        /// Enter starts a search only when the text box is not empty; other keys are ignored.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            if (txtSearch.Text.Length == 0)
            {
                return;
            }
            ItemSearch(txtSearch.Text);
        }

        private void timImage_Tick(object sender, EventArgs e)
        {
            showItemImage();
        }

        /// <summary>
        /// Looks for a file named after the shown ASIN with "_L.jpg" in the Temp folder beside the
        /// executable. Once it loads, Image is no longer null and later ticks do nothing until
        /// ItemSelect clears it.
        /// </summary>
        private void showItemImage()
        {
            if (pctImage.Image == null)
            {
                string path = Application.StartupPath + "\\Temp\\" + lblASIN.Text + "_L.jpg";
                if (File.Exists(path))
                {
                    pctImage.Load(path);
                }
            }
        }

        private void lnk1Click_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.amazon.co.jp/gp/help/customer/display.html/250-6209581-9129836?ie=UTF8&nodeId=642964");
        }

        private void lnkPoint_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.amazon.co.jp/gp/help/customer/display.html/250-6209581-9129836?ie=UTF8&nodeId=200041560");
        }

        private void lnkExpress_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.amazon.co.jp/gp/help/customer/display.html/250-6209581-9129836?ie=UTF8&nodeId=200042080");
        }

        private void optBrowser_CheckedChanged(object sender, EventArgs e)
        {
            Set1ClickEnabled();
        }

        private void opt1Click_CheckedChanged(object sender, EventArgs e)
        {
            Set1ClickEnabled();
        }

        /// <summary>
        /// Enter in the category box searches with the current text, the same way as in
        /// txtSearch_KeyDown.
        /// </summary>
        private void cmbCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            if (txtSearch.Text.Length == 0)
            {
                return;
            }
            ItemSearch(txtSearch.Text);
        }

        /// <summary>
        /// This holds one search hit. Fetched is true once price, stock and image have been fetched
        /// for the ASIN.
        /// </summary>
        private struct ItemSearchResult
        {
            private string strASIN;
            private string strTitle;
            private string strPrice;
            private string strStock;
            private string strImage;
            private bool bolFetched;

            private ItemSearchResult(string asin, string title)
            {
                strASIN = asin;
                strTitle = title;
                strPrice = "";
                strStock = "";
                strImage = "";
                bolFetched = false;
            }

            public string ASIN
            {
                get { return strASIN; }
                set { strASIN = value; }
            }

            public string Title
            {
                get { return strTitle; }
                set { strTitle = value; }
            }

            public string Price
            {
                get { return strPrice; }
                set { strPrice = value; }
            }

            public string Stock
            {
                get { return strStock; }
                set { strStock = value; }
            }

            public string Image
            {
                get { return strImage; }
                set { strImage = value; }
            }

            public bool Fetched
            {
                get { return bolFetched; }
                set { bolFetched = value; }
            }
        }
    }
}
