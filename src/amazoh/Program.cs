/*
 * Loads the settings from the INI file first, so the main window sees them, then runs frmMain's
 * message loop.
 */
using System;
using System.Windows.Forms;
using AmazonProductLookup;

namespace amazoh
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Common.LoadAppConfig();
            Application.Run(new frmMain());
        }
    }
}
