/*
 * Shows a fixed-size about dialog. On Load, its name and version labels are overwritten with the
 * running application's product, company and version values, so the designer text shows only until
 * then. Two link labels pass a mail or web target to the shell through Process.Start, and the
 * button closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace AmazonProductLookup
{
	/// <summary>
	/// frmAbout の概要の説明です。
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCreateDate;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.LinkLabel lnkMail;
		private System.Windows.Forms.PictureBox pctIcon;
		private System.Windows.Forms.LinkLabel lnkURL;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public frmAbout()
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
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null and this check
				// skips the call.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			this.lblAppName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblCreateDate = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.lnkMail = new System.Windows.Forms.LinkLabel();
			this.pctIcon = new System.Windows.Forms.PictureBox();
			this.lnkURL = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.pctIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// lblAppName
			// 
			this.lblAppName.AutoSize = true;
			this.lblAppName.Location = new System.Drawing.Point(93, 13);
			this.lblAppName.Name = "lblAppName";
			this.lblAppName.Size = new System.Drawing.Size(154, 12);
			this.lblAppName.TabIndex = 0;
			this.lblAppName.Text = "海人蔵(amazoh) Version情報";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(93, 35);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(78, 12);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version 1.0.0.0";
			// 
			// lblCreateDate
			// 
			this.lblCreateDate.AutoSize = true;
			this.lblCreateDate.Location = new System.Drawing.Point(213, 35);
			this.lblCreateDate.Name = "lblCreateDate";
			this.lblCreateDate.Size = new System.Drawing.Size(65, 12);
			this.lblCreateDate.TabIndex = 2;
			this.lblCreateDate.Text = "2009/06/27";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(93, 79);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(86, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "Taro Yamada";
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(113, 130);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 99;
			this.btnClose.Text = "閉じる";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lnkMail
			// 
			this.lnkMail.AutoSize = true;
			this.lnkMail.Location = new System.Drawing.Point(93, 57);
			this.lnkMail.Name = "lnkMail";
			this.lnkMail.Size = new System.Drawing.Size(185, 12);
			this.lnkMail.TabIndex = 100;
			this.lnkMail.TabStop = true;
			this.lnkMail.Text = "Jiro Suzuki <jiro@mail.example>";
			this.lnkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMail_LinkClicked);
			// 
			// pctIcon
			// 
			this.pctIcon.Image = global::AmazonProductLookup.Properties.Resources.bmp64;
			this.pctIcon.Location = new System.Drawing.Point(13, 13);
			this.pctIcon.Name = "pctIcon";
			this.pctIcon.Size = new System.Drawing.Size(64, 64);
			this.pctIcon.TabIndex = 101;
			this.pctIcon.TabStop = false;
			// 
			// lnkURL
			// 
			this.lnkURL.AutoSize = true;
			this.lnkURL.Location = new System.Drawing.Point(45, 101);
			this.lnkURL.Name = "lnkURL";
			this.lnkURL.Size = new System.Drawing.Size(233, 12);
			this.lnkURL.TabIndex = 102;
			this.lnkURL.TabStop = true;
			this.lnkURL.Text = "http://www.software.example/amazoh/";
			this.lnkURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUrl_LinkClicked);
			// 
			// frmAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 165);
			this.Controls.Add(this.lnkURL);
			this.Controls.Add(this.pctIcon);
			this.Controls.Add(this.lnkMail);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lblCreateDate);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblAppName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About 海人蔵(amazoh)";
			this.Load += new System.EventHandler(this.About_Load);
			((System.ComponentModel.ISupportInitialize)(this.pctIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Runs before the dialog first appears. The name label becomes ProductName, then
		/// CompanyName in parentheses, then a fixed suffix.
		/// </summary>
		private void About_Load(object sender, System.EventArgs e)
		{
			//メイン画面でformを表示する前に、アプリ名、バージョンを実行ファイルの
			//プロパティから取得しプロパティにセットする
			this.lblAppName.Text = System.Windows.Forms.Application.ProductName
								+ "(" + System.Windows.Forms.Application.CompanyName + ")"
								+ " Version情報";
			this.lblVersion.Text = "Version " + System.Windows.Forms.Application.ProductVersion;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void lnkMail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The mailto target is built from the link's whole visible text, so changing that text
			// changes what the mail handler receives.
			System.Diagnostics.Process.Start("mailto:" + this.lnkMail.Text);
		}

		private void lnkUrl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// This opens a fixed address and never reads lnkURL.Text, so the two must be edited
			// together.
			System.Diagnostics.Process.Start("http://www.software.example/amazoh/");
		}

	}
}
