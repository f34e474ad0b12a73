using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AmazonProductLookup;
using Xunit;

namespace amazoh.Tests
{
    public class SettingsTests : IDisposable
    {
        public SettingsTests()
        {
            Stand.Settings();
        }

        public void Dispose()
        {
            Stand.Clean();
        }

        [Fact]
        public void SavedSettingsLoadBackWithThePasswordEncrypted()
        {
            // Kept because LoadAppConfig reassigns Proxy from the file, so the reloaded value must
            // equal what was saved.
            string proxy = Common.Proxy;
            Common.UseMail = true;
            Common.MailAddr = "from@localhost";
            Common.SMTP = "127.0.0.1";
            Common.SendAddr = "to@localhost";
            Common.AmaId = "user@example.jp";
            Common.AmaPw = "ひみつpass";
            Common.Interval = 30000;
            Common.TaskTray = true;
            Common.SaveAppConfig();

            string ini = File.ReadAllText(Stand.File("amazoh.ini"));
            // The plain password must not appear, even though the AmaPw key is written.
            Assert.DoesNotContain("ひみつpass", ini);
            Assert.Contains("AmaPw=", ini);

            // Clearing every field first proves that the values below come from the file, not from
            // memory.
            Common.Proxy = "";
            Common.UseMail = Common.TaskTray = false;
            Common.MailAddr = Common.SMTP = Common.SendAddr = Common.AmaId = Common.AmaPw = "";
            Common.LoadAppConfig();
            Assert.Equal(proxy, Common.Proxy);
            Assert.True(Common.UseMail);
            Assert.Equal("from@localhost", Common.MailAddr);
            Assert.Equal("127.0.0.1", Common.SMTP);
            Assert.Equal("to@localhost", Common.SendAddr);
            Assert.Equal("user@example.jp", Common.AmaId);
            Assert.Equal("ひみつpass", Common.AmaPw);
            Assert.Equal(30000, Common.Interval);
            Assert.True(Common.TaskTray);
        }

        [Fact]
        public void MissingFileGivesDefaultsAndDebugModeComesFromTheFile()
        {
            File.Delete(Stand.File("amazoh.ini"));
            Common.LoadAppConfig();
            Assert.Equal("", Common.Proxy);
            Assert.False(Common.UseMail);
            Assert.Equal("", Common.AmaPw);
            Assert.Equal(60000, Common.Interval);
            Assert.False(Common.TaskTray);
            Assert.Equal(AppLog.eLogLevel.Level5, Common.LogLevel);
            Assert.Equal("", Common.GetAffiliateId());
            // The window title gains a DebugMode tag only when the file says so. SaveAppConfig
            // never writes DebugMode, so the file is written by hand below.
            Assert.Equal("海人蔵(amazoh)", new frmMain().Text);

            File.WriteAllText(Stand.File("amazoh.ini"), "[Setting]\r\nDebugMode=True\r\n");
            Common.LoadAppConfig();
            Assert.Equal("海人蔵(amazoh) [DebugMode]", new frmMain().Text);
        }

        [Fact]
        public void LogKeepsItsLevelAndOneBackupPastTheSizeLimit()
        {
            string log = Path.Combine(Path.GetTempPath(), "amazoh-test.Log");
            string bak = Path.Combine(Path.GetTempPath(), "amazoh-test.bak");
            File.Delete(log);
            File.WriteAllText(bak, "old");
            AppLog.logInit(log);
            // With the level limit at Level5, the Level9 entry is dropped and the Level5 entry is
            // kept.
            AppLog.PutLog("詳細", AppLog.LogKind.None, AppLog.eLogLevel.Level9);
            AppLog.PutLog("開始", AppLog.LogKind.Start, AppLog.eLogLevel.Level5);
            string first = File.ReadAllText(log, Encoding.GetEncoding(932));
            Assert.DoesNotContain("詳細", first);
            // Each line ends with a two-letter kind code and the text: ST for Start, and ER for
            // Error below.
            Assert.EndsWith(" ST 開始\r\n", first);

            // A 10-byte limit is already exceeded, so the next write moves the current log to
            // amazoh-test.bak and starts a new one.
            Common.LogSize = 10;
            AppLog.PutLog("異常", AppLog.LogKind.Error, AppLog.eLogLevel.Level1);
            Assert.Contains("開始", File.ReadAllText(bak, Encoding.GetEncoding(932)));
            string now = File.ReadAllText(log, Encoding.GetEncoding(932));
            Assert.DoesNotContain("開始", now);
            Assert.Contains(" ER 異常", now);

            // Writers on two threads at once (the window and a picture download) both get in.
            Common.LogSize = 1048576;
            Exception failed = null;
            Thread other = new Thread(() =>
            {
                try
                {
                    for (int i = 0; i < 300; i++)
                    {
                        AppLog.PutLog("画像", AppLog.LogKind.Error, AppLog.eLogLevel.Level5);
                    }
                }
                catch (IOException e)
                {
                    failed = e;
                }
            });
            other.Start();
            for (int i = 0; i < 300; i++)
            {
                AppLog.PutLog("巡回", AppLog.LogKind.None, AppLog.eLogLevel.Level5);
            }
            other.Join();
            Assert.Null(failed);
            // 601 lines: the earlier ER line plus 300 from each thread, none lost to a sharing
            // conflict.
            Assert.Equal(601, File.ReadAllLines(log, Encoding.GetEncoding(932)).Length);

            File.WriteAllLines(log, new[] { "1", "2", "3", "4", "5", "6", "7" });
            // GetLastLog(5) returns the last five lines joined by CRLF, with no trailing newline.
            Assert.Equal("3\r\n4\r\n5\r\n6\r\n7", AppLog.GetLastLog(5));
        }

        [Fact]
        public void CancelAfterAChangeAsksWhetherToKeepIt()
        {
            // No leaves AmaId at the empty value from Stand.Settings; Yes saves the typed ID into
            // Common.
            foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                frmSetting dialog = new frmSetting();
                dialog.Show();
                Stand.Field<TextBox>(dialog, "txtAmaId").Text = "changed@example.jp";
                Stand.OnNextForms(Stand.Answer(answer));
                Stand.Field<Button>(dialog, "btnCancel").PerformClick();
                Assert.Equal(answer == DialogResult.Yes ? "changed@example.jp" : "", Common.AmaId);
                dialog.Dispose();
            }
        }

        [Fact]
        public void SigninTestOpensItsWindowBesideTheDialog()
        {
            frmSetting dialog = new frmSetting();
            dialog.Show();
            Stand.Field<TextBox>(dialog, "txtAmaId").Text = "user@example.jp";
            string title = null;
            Point at = Point.Empty;
            Stand.OnNextForms(Stand.Step("frmLoginTest", window =>
            {
                title = window.Text;
                at = window.Location;
                window.Close();
            }));
            Stand.Field<Button>(dialog, "btnTrySignin").PerformClick();
            Assert.Equal("サインイン確認", title);
            // The sign-in window opens 100 right and 180 down from the dialog's top-left corner.
            Assert.Equal(new Point(dialog.Left + 100, dialog.Top + 180), at);
            dialog.Dispose();
        }

        [Fact]
        public void NotificationMailReachesTheServerWithTheSettingsAddresses()
        {
            // A fresh random recipient lets MailTo pick this test's message out of the shared log.
            string to = Guid.NewGuid().ToString("N") + "@localhost";
            Common.MailAddr = "amazoh@localhost";
            Common.SendAddr = to;
            Common.SMTP = "127.0.0.1";
            Mail.sendmail("巡回中の商品を確保しました。");

            string mail = MailTo(to, 50);
            Assert.Contains("From: amazoh@localhost", mail);
            // The server prints each line as Python bytes: b'...'; the body is one Base64 line.
            string body = mail.Split('\n').SkipWhile(l => l.Trim() != "b''").ElementAt(1).Trim();
            // Substring drops the leading b' and the trailing quote: b'QUJD' has length 7, so
            // Substring(2, 4) yields QUJD.
            Assert.Equal("巡回中の商品を確保しました。", Encoding.UTF8.GetString(Convert.FromBase64String(body.Substring(2, body.Length - 3))));
        }

        [Fact]
        public void TestMailButtonSendsOnlyAfterYes()
        {
            string to = Guid.NewGuid().ToString("N") + "@localhost";
            frmSetting dialog = new frmSetting();
            dialog.Show();
            Stand.Field<CheckBox>(dialog, "chkUseMail").Checked = true;
            Stand.Field<TextBox>(dialog, "txtMailAddr").Text = "amazoh@localhost";
            Stand.Field<TextBox>(dialog, "txtSMTP").Text = "127.0.0.1";
            Stand.Field<TextBox>(dialog, "txtSendAddr").Text = to;

            Stand.OnNextForms(Stand.Answer(DialogResult.No));
            Stand.Call(dialog, "btnMailChk_Click", null, EventArgs.Empty);
            // After No, nothing addressed to this recipient arrives within one second.
            Assert.Equal("", MailTo(to, 10));

            // Yes confirms sending, and OK closes the message box shown afterwards.
            Stand.OnNextForms(Stand.Answer(DialogResult.Yes), Stand.Answer(DialogResult.OK));
            Stand.Call(dialog, "btnMailChk_Click", null, EventArgs.Empty);
            Assert.Contains("Subject: [amazoh] Mail Test", MailTo(to, 50));
            dialog.Dispose();
        }

        /// <summary>
        /// The mail that the SMTP server (stubs/env.sh) printed for this recipient, or "" when
        /// none came within the given tenths of a second.
        /// </summary>
        private static string MailTo(string to, int tenths)
        {
            // The log path comes from AMAZOH_MAILLOG when it is set.
            string maillog = Environment.GetEnvironmentVariable("AMAZOH_MAILLOG") ?? "/tmp/amazoh-mail.log";
            // Checks once per tenth of a second, so a tenths value of 50 waits up to five seconds.
            for (int i = 0; i < tenths; i++)
            {
                Thread.Sleep(100);
                // FileShare.ReadWrite lets the file open while the server still has it open for
                // writing.
                using (StreamReader reader = new StreamReader(new FileStream(maillog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string mails = reader.ReadToEnd();
                    int at = mails.IndexOf("To: " + to);
                    if (at >= 0)
                    {
                        // Searches backward from the To line for the nearest MESSAGE FOLLOWS
                        // header and returns from there to the end of the log, which may include
                        // later messages.
                        return mails.Substring(mails.LastIndexOf("MESSAGE FOLLOWS", at));
                    }
                }
            }
            return "";
        }
    }
}
