/*
 * Sends plain-text mail with a UTF-8 subject and body through SmtpClient. The one-argument
 * overload fills in the fixed notification subject and takes the sender, recipient and server from
 * Common.
 */
using System.Net.Mail;
using System.Text;

namespace AmazonProductLookup
{
	/// <summary>
	/// メール送信
	/// </summary>
	static class Mail
	{
		//設定の送信元・送信先・SMTPサーバで通知メールを送る
		public static void sendmail( string body )
		{
			sendmail( body, "[amazoh] 商品確保のお知らせ", Common.MailAddr, Common.SendAddr, Common.SMTP );
		}

		public static void sendmail( string body, string subject, string from, string to, string smtp )
		{
			MailMessage msg = new MailMessage( from, to, subject, body );
			msg.SubjectEncoding = Encoding.UTF8;
			msg.BodyEncoding = Encoding.UTF8;

			SmtpClient client = new SmtpClient( smtp );
			client.Send( msg );
			msg.Dispose();
		}
	}
}
