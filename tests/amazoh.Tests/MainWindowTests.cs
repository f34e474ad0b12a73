/*
 * xUnit tests that drive frmMain and frmItemEdit as real windows, reaching private controls and
 * handlers by reflection through Stand. The constructor resets the settings and the log through
 * Stand.Settings, and Dispose removes the files the program writes. So each test starts without
 * ItemList.xml or amazoh.ini unless it writes one. Item names, prices and stock come from the web
 * service reached through the proxy that Stand.Settings sets, so the expected values match that
 * service's answers.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using AmazonProductLookup;
using Xunit;

namespace amazoh.Tests
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Action texts as frmMain stores them in ItemList.xml; they must match the program's
        /// strings exactly.
        /// </summary>
        const string Cart = "カートに入れてデフォルトブラウザを起動";
        const string OneClick = "1-Click購入";

        public MainWindowTests()
        {
            Stand.Settings();
        }

        public void Dispose()
        {
            Stand.Clean();
        }

        [Fact]
        public void StartReadsTheItemListAndExitWritesItBack()
        {
            Stand.WriteItemList(
                Stand.Item("B000TEST01", "入門書", "3000", "", Cart, "False"),
                Stand.Item("B000TEST03", "新作ソフト", "指定無し", "保留中", OneClick, "True"));
            frmMain frm = new frmMain();
            frm.Show();
            ListView list = Stand.Field<ListView>(frm, "lstItems");
            // Row 0 is the add-new-item entry, so listed items start at index 1.
            Assert.Equal(new[] { "新規商品を追加", "入門書", "新作ソフト" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal(Common.Interval, Stand.Field<Timer>(frm, "timAtack").Interval);

            // Deleting the file before closing proves that closing rewrites it. The dummy file in
            // Temp checks that closing empties that folder.
            File.Delete(Stand.File("ItemList.xml"));
            Directory.CreateDirectory(Stand.File("Temp"));
            File.WriteAllText(Stand.File(@"Temp\20260101000000000.xml"), "");
            frm.Close();

            Assert.Empty(Directory.GetFiles(Stand.File("Temp")));

            XElement[] items = XDocument.Load(Stand.File("ItemList.xml")).Root.Elements("Item").ToArray();
            // Order, ceiling, pending mark, action and express flag all survive the load and save
            // round trip.
            Assert.Equal(new[] { "B000TEST01", "B000TEST03" }, items.Select(i => (string)i.Element("ASIN")));
            Assert.Equal("3000", (string)items[0].Element("Price"));
            Assert.Equal("保留中", (string)items[1].Element("Pending"));
            Assert.Equal(OneClick, (string)items[1].Element("Action"));
            Assert.Equal("True", (string)items[1].Element("UseExpress"));
        }

        [Fact]
        public void DeleteKeyRemovesTheItemOnlyAfterYes()
        {
            Stand.WriteItemList(Stand.Item("B000TEST01", "入門書", "3000", "保留中", Cart, "False"));
            frmMain frm = new frmMain();
            frm.Show();
            ListView list = Stand.Field<ListView>(frm, "lstItems");
            // Index 1 is the single item row below the add-new entry.
            list.Items[1].Selected = true;

            // Answers are queued before the call because the confirmation box runs its own modal
            // loop and blocks Call until Stand's timer answers it.
            Stand.OnNextForms(Stand.Answer(DialogResult.No));
            Stand.Call(frm, "lstItems_KeyDown", null, new KeyEventArgs(Keys.Delete));
            // No keeps both rows; Yes below leaves only the add-new entry.
            Assert.Equal(2, list.Items.Count);

            Stand.OnNextForms(Stand.Answer(DialogResult.Yes));
            Stand.Call(frm, "lstItems_KeyDown", null, new KeyEventArgs(Keys.Delete));
            Assert.Equal(new[] { "新規商品を追加" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            frm.Dispose();
        }

        [Fact]
        public void SettingsDialogOkSavesAndAppliesTheSettings()
        {
            frmMain frm = new frmMain();
            frm.Show();
            // The settings dialog is modal, so the queued step fills its fields and clicks OK
            // while mnuSetting_Click waits.
            Stand.OnNextForms(Stand.Step("frmSetting", dialog =>
            {
                Stand.Field<TextBox>(dialog, "txtAmaId").Text = "user@example.jp";
                Stand.Field<TextBox>(dialog, "txtAmaPw").Text = "pass1234";
                Stand.Field<NumericUpDown>(dialog, "numInterval").Value = 15;
                Stand.Field<Button>(dialog, "btnOK").PerformClick();
            }));
            Stand.Call(frm, "mnuSetting_Click", null, EventArgs.Empty);

            // numInterval is in seconds, so 15 becomes a timer interval of 15000 ms.
            Assert.Equal(15000, Stand.Field<Timer>(frm, "timAtack").Interval);
            string ini = File.ReadAllText(Stand.File("amazoh.ini"));
            Assert.Contains("AmaId=user@example.jp", ini);
            Assert.Contains("Interval=15000", ini);
            Assert.DoesNotContain("pass1234", ini);
            // The log is read as code page 932, and the password appears only masked in the logged
            // line.
            Assert.Contains("AmazonID:user@example.jp AmazonPW:******** Interval:15", File.ReadAllText(Stand.File("amazoh.Log"), System.Text.Encoding.GetEncoding(932)));
            frm.Dispose();
        }

        [Fact]
        public void ViewMenuSwitchesTheListView()
        {
            // The form is never shown, yet the menu handlers still switch the view and move the
            // check mark.
            frmMain frm = new frmMain();
            ListView list = Stand.Field<ListView>(frm, "lstItems");
            Stand.Call(frm, "mnuBigIcon_Click", null, EventArgs.Empty);
            Assert.Equal(View.LargeIcon, list.View);
            Stand.Call(frm, "mnuList_Click", null, EventArgs.Empty);
            Assert.Equal(View.List, list.View);
            Assert.True(Stand.Field<ToolStripMenuItem>(frm, "mnuList").Checked);
            Assert.False(Stand.Field<ToolStripMenuItem>(frm, "mnuBigIcon").Checked);
            frm.Dispose();
        }

        [Fact]
        public void PollingBuysOnlyAvailableItemsWithinTheirCeiling()
        {
            Stand.WriteItemList(
                Stand.Item("B000TEST05", "腕時計", "10000", "", Cart, "False"),
                Stand.Item("B000TEST04", "キーボード", "指定無し", "", Cart, "False"),
                Stand.Item("B000TEST03", "新作ソフト", "指定無し", "", OneClick, "True"),
                Stand.Item("B000TEST02", "ゲーム機", "20000", "", Cart, "False"));
            // Removing the log leaves only this test's entries for the assertions below.
            File.Delete(Stand.File("amazoh.Log"));
            frmMain frm = new frmMain();
            frm.Show();
            ListView list = Stand.Field<ListView>(frm, "lstItems");

            // The 1-Click item ends the first pass with the purchase window.
            Stand.Call(frm, "timAtack_Tick", null, EventArgs.Empty);
            // Single fails unless exactly one purchase window opened.
            frmBrowse browse = Application.OpenForms.OfType<frmBrowse>().Single();
            Assert.Equal("B000TEST03", browse.ASIN);
            Assert.Equal("ゲーム ソフト 新作 限定版", browse.Name);
            Assert.Contains("/gp/cart/aws-merge.html?cart-id=", browse.URL);
            Assert.Contains("ASIN=B000TEST03", browse.URL);
            Assert.True(browse.UseExpress);
            // Row 3 is the 1-Click item, since rows follow file order after the add-new entry;
            // column 4 is its pending mark.
            Assert.Equal("保留中", list.Items[3].SubItems[4].Text);

            // The second pass reaches the cart item; opening the cart in the default browser
            // may fail where no browser can be started, after the row is marked.
            try
            {
                // Stand.Call invokes by reflection, so a failure inside the handler arrives
                // wrapped in TargetInvocationException.
                Stand.Call(frm, "timAtack_Tick", null, EventArgs.Empty);
            }
            catch (TargetInvocationException e) when (e.InnerException is Win32Exception)
            {
            }
            Assert.Equal("保留中", list.Items[4].SubItems[4].Text);
            Assert.Equal("カートに追加", list.Items[4].SubItems[6].Text);
            // Rows 1 and 2, over the ceiling and out of stock, stay unmarked, and the log never
            // names them in an Item.1.ASIN parameter.
            Assert.Equal("", list.Items[1].SubItems[4].Text);
            Assert.Equal("", list.Items[2].SubItems[4].Text);
            string log = File.ReadAllText(Stand.File("amazoh.Log"), System.Text.Encoding.GetEncoding(932));
            Assert.Contains("指定価格オーバー ASIN:B000TEST05", log);
            Assert.Contains("在庫:在庫切れ", log);
            Assert.DoesNotContain("Item.1.ASIN=B000TEST05", log);
            Assert.DoesNotContain("Item.1.ASIN=B000TEST04", log);
            browse.Close();
            frm.Dispose();
        }

        [Fact]
        public void AddDialogSearchesWithinTheCategoryAndRegistersThePick()
        {
            // A search that finds nothing stops at a message box: fail first instead.
            Assert.NotEqual("", new webaccess().ItemSearchKeyWord("限定", "VideoGames"));
            frmItemEdit frm = new frmItemEdit();
            frm.ASIN = "";
            frm.Show();
            Stand.Field<ComboBox>(frm, "cmbCategory").SelectedIndex = 9;   // ゲーム
            Stand.Type(Stand.Field<ComboBox>(frm, "cmbCategory"), 'x');   // names no category
            // ItemSearch is called directly with the keyword; the single game result shows the
            // search kept the selected category after the stray key.
            Stand.Call(frm, "ItemSearch", "限定");
            Assert.Equal(new object[] { "ゲーム ソフト 新作 限定版" }, Stand.Field<ComboBox>(frm, "cmbName").Items.Cast<object>());
            Assert.Equal("7800", Stand.Field<Label>(frm, "lblKakaku").Text);
            // The stock label joins two parts with an ideographic space (U+3000).
            Assert.Equal("近日発売\u3000予約可", Stand.Field<Label>(frm, "lblZaiko").Text);

            Stand.Field<CheckBox>(frm, "chkKakaku").Checked = true;
            Stand.Field<NumericUpDown>(frm, "numKakaku").Value = 7000;
            // The ceiling of 7000 is accepted below the live price of 7800. With no action chosen,
            // the pick defaults to the cart action.
            Stand.Call(frm, "btnOK_Click", null, EventArgs.Empty);
            Assert.Equal("B000TEST03", frm.ASIN);
            Assert.Equal("ゲーム ソフト 新作 限定版", frm.ItemName);
            Assert.Equal(7000, frm.iKakaku);
            Assert.Equal(Cart, frm.Action);
            frm.Dispose();
        }

        [Fact]
        public void EditDialogLoadsLiveDataAndKeepsTheSavedCeiling()
        {
            frmItemEdit frm = new frmItemEdit();
            frm.ASIN = "B000TEST01";
            frm.bKakaku = true;
            frm.iKakaku = 2000;
            frm.iKosu = 0;
            frm.Action = OneClick;
            frm.Show();
            // lblKakaku shows the live price 2480, while numKakaku keeps the saved ceiling of
            // 2000.
            Assert.Equal("2480", Stand.Field<Label>(frm, "lblKakaku").Text);
            Assert.Equal("はじめてのプログラミング 入門書", Stand.Field<ComboBox>(frm, "cmbName").Text);
            Assert.Equal(2000, Stand.Field<NumericUpDown>(frm, "numKakaku").Value);
            // A saved count of 0 shows as 1.
            Assert.Equal(1, Stand.Field<NumericUpDown>(frm, "numKosu").Value);
            Assert.True(Stand.Field<RadioButton>(frm, "opt1Click").Checked);
            frm.Dispose();
        }
    }
}
