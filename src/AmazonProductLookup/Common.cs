/*
 * Keeps the application-wide settings in static fields and moves them to and from amazoh.ini
 * beside the executable through iniaccess. LoadAppConfig reads every key and uses each default
 * when the file or key is absent. It should run before other code reads the fields, as
 * Program.Main does. SaveAppConfig writes the network, account, Interval and TaskTray keys, and
 * stores the password encrypted with PwKey. Assigning Proxy also replaces the process-wide default
 * proxy for WebRequest.
 */
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace AmazonProductLookup
{
	/// <summary>
	/// 共通設定（プログラムと同じ場所の amazoh.ini に保存）
	/// </summary>
	static class Common
	{
		/// <summary>
		/// Appended straight to Application.StartupPath, so the leading backslash supplies the path
		/// separator.
		/// </summary>
		private const string IniFile = @"\amazoh.ini";
		//パスワード暗号化のキー
		private const string PwKey = "amazoh";

		private static string proxy = "";
		public static bool UseMail = false;
		public static string MailAddr = "";
		public static string SMTP = "";
		public static string SendAddr = "";
		public static string AmaId = "";
		public static string AmaPw = "";
		public static int Interval = 60000;		//巡回間隔(msec)
		public static bool TaskTray = false;
		public static bool DebugMode = false;
		public static AppLog.eLogLevel LogLevel = AppLog.eLogLevel.Level5;
		public static long LogSize = 1048576;	//ログファイルの上限(byte)
		private static string AffiliateId = "";

		/// <summary>
		/// プロキシ(ホスト:ポート)。設定するとすべてのWeb通信がこれを経由する
		/// </summary>
		public static string Proxy
		{
			get { return proxy; }
			set
			{
				proxy = value;
				WebRequest.DefaultWebProxy = ( proxy.Length > 0 ) ? new WebProxy( proxy ) : WebRequest.GetSystemWebProxy();
			}
		}

		public static string GetAffiliateId()
		{
			return AffiliateId;
		}

		//設定の読込（ファイルやキーが無ければ既定値）
		public static void LoadAppConfig()
		{
			iniaccess ini = new iniaccess();
			string fn = Application.StartupPath + IniFile;

			Proxy		= GetValue( ini, "Network", "Proxy", "", fn );
			// The comparison is case-sensitive: only True matches, which is what bool.ToString
			// writes in SaveAppConfig, so true or TRUE loads as false.
			UseMail		= "True".Equals( GetValue( ini, "Network", "UseMail", "False", fn ) );
			MailAddr	= GetValue( ini, "Network", "MailAddr", "", fn );
			SMTP		= GetValue( ini, "Network", "SMTP", "", fn );
			SendAddr	= GetValue( ini, "Network", "SendAddr", "", fn );
			AmaId		= GetValue( ini, "Amazon", "AmaId", "", fn );
			string pw	= GetValue( ini, "Amazon", "AmaPw", "", fn );
			// An empty stored value skips DecryptString and leaves the password empty.
			AmaPw		= ( pw.Length > 0 ) ? ini.DecryptString( pw, PwKey ) : "";
			AffiliateId	= GetValue( ini, "Amazon", "AffiliateId", "", fn );
			// int.Parse throws FormatException on a non-numeric value, so a hand-edited file can
			// stop the load partway, with only the earlier fields updated.
			Interval	= int.Parse( GetValue( ini, "Setting", "Interval", "60000", fn ) );
			TaskTray	= "True".Equals( GetValue( ini, "Setting", "TaskTray", "False", fn ) );
			DebugMode	= "True".Equals( GetValue( ini, "Setting", "DebugMode", "False", fn ) );
			LogLevel	= (AppLog.eLogLevel)uint.Parse( GetValue( ini, "Setting", "LogLevel", "5", fn ) );
			LogSize		= long.Parse( GetValue( ini, "Setting", "LogSize", "1048576", fn ) );
		}

		//設定の保存（パスワードは暗号化して保存）
		public static void SaveAppConfig()
		{
			iniaccess ini = new iniaccess();
			string fn = Application.StartupPath + IniFile;

			ini.WriteIniFile( "Network", "Proxy", Proxy, fn );
			ini.WriteIniFile( "Network", "UseMail", UseMail.ToString(), fn );
			ini.WriteIniFile( "Network", "MailAddr", MailAddr, fn );
			ini.WriteIniFile( "Network", "SMTP", SMTP, fn );
			ini.WriteIniFile( "Network", "SendAddr", SendAddr, fn );
			ini.WriteIniFile( "Amazon", "AmaId", AmaId, fn );
			ini.WriteIniFile( "Amazon", "AmaPw", ini.EncryptString( AmaPw, PwKey ), fn );
			ini.WriteIniFile( "Setting", "Interval", Interval.ToString(), fn );
			ini.WriteIniFile( "Setting", "TaskTray", TaskTray.ToString(), fn );
		}

		private static string GetValue( iniaccess ini, string app, string key, string def, string fn )
		{
			StringBuilder res = new StringBuilder( 1024 );
			ini.GetIniFile( app, key, def, res, fn );
			return res.ToString();
		}
	}
}
