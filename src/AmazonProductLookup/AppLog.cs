/*
 * Writes timestamped, level-filtered entries to one Shift-JIS log file and queries the product
 * advertising web service, saving each XML reply to a temporary file. Callers set the log path
 * with logInit before PutLog or GetLastLog use it. A webaccess instance keeps the path of its
 * first reply file in FileName. ItemLookup, ItemSearch and CreateCart write replies there, and
 * ReadXml, ReadXmlASIN, GetTempFile and GetCartUrl read them back into the public fields or a
 * result string. After a lookup, GetData starts a background thread that downloads the large
 * product image into the Temp folder under the application.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using System.Threading;
using System.Runtime.CompilerServices;

namespace AmazonProductLookup
{
	/// <summary>
	/// ログハンドリング
	/// </summary>
	static class AppLog
	{
		/// <summary>
		/// Maps to the two-character tag that GetLogKbnString writes into each log line.
		/// </summary>
		public enum LogKind : uint
		{
			None = 00,
			Start = 01,
			End = 02,
			Error = 09,
		}

		/// <summary>
		/// Compared numerically against Common.LogLevel in PutLog, so a higher number means a more
		/// detailed message that is dropped sooner.
		/// </summary>
		public enum eLogLevel : uint
		{
			Level1 = 01,
			Level2 = 02,
			Level3 = 03,
			Level4 = 04,
			Level5 = 05,
			Level6 = 06,
			Level7 = 07,
			Level8 = 08,
			Level9 = 09,

		}
		/// <summary>
		/// Empty until logInit is called; every read and write in this class uses this one path.
		/// </summary>
		static string LogFile = "";

		public static void logInit( string fn )
		{
			LogFile = fn;
		}

		public static string GetLogFile()
		{
			return LogFile;
		}

		// Synchronized: the image threads and the window write to the one file, one at a time.
		[MethodImpl( MethodImplOptions.Synchronized )]
		public static void PutLog( string LogString, LogKind LogKbn, eLogLevel LogLevel )
		{
			// A message is written only when its level is at or below Common.LogLevel; with a
			// setting of 5, the Level9 URL traces from GetHtml are skipped while Level5 errors are
			// kept.
			if( LogLevel > Common.LogLevel )
			{
				return;
			}
			// Rotation errors are swallowed so that a failed rename or delete still lets the entry
			// below be written to the current file.
			try
			{
				if( File.Exists( LogFile ) )
				{
					FileInfo info = new FileInfo( LogFile );
					// Once the file grows past Common.LogSize bytes it becomes the single backup,
					// replacing any older one, and the next write starts a new file.
					if( info.Length > Common.LogSize )
					{
						string bakfile = LogFile.Replace( ".Log", ".bak" );
						if( File.Exists( bakfile ) )
						{
							File.Delete( bakfile );
						}

						info.MoveTo( bakfile );
					}
				}
			}
			catch
			{ }

			// The writer appends with code page 932, the same encoding GetLastLog reads with.
			StreamWriter sw = new StreamWriter( LogFile, true, Encoding.GetEncoding( 932 ) );

			// Each entry is one line: millisecond timestamp, a two-character kind tag, then the
			// text.
			sw.Write( string.Format( "{0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now ) + " " + GetLogKbnString( LogKbn ) + " " + LogString + "\r\n" );
			sw.Close();
		}

		/// <summary>
		/// Returns the last rownum lines of the log joined with CRLF, or "" when the file does not
		/// exist.
		/// </summary>
		public static string GetLastLog( int rownum )
		{
			if( false == File.Exists( LogFile ) )
			{
				return "";
			}

			StreamReader sr = new StreamReader( LogFile, Encoding.GetEncoding( 932 ) );

			// Ring buffer of rownum slots, so memory stays fixed however long the file is.
			string[] logString = new string[rownum];

			//文字列を(配列の大きさ)分読み込み
			int num = 0;
			int count = 0;
			// Each line overwrites the oldest slot; with rownum 3 and lines a..e, the slots end as
			// d, e, c and num is 2.
			while( sr.EndOfStream == false )
			{
				logString[num] = sr.ReadLine();
				num++;
				count++;
				if( num >= rownum )
				{
					num = 0;
				}
			}

			//閉じる
			sr.Close();

			// After the loop num is the next slot to write and count the number of lines read, so
			// rownum2 lines are held. With rownum 5 and 7 lines, num ends at 2 and rownum2 is 5.
			int rownum2 = ( rownum < count ? rownum : count );
			// Steps back rownum2 slots from the write position, wrapping below zero, to find the
			// first line to join. For example, num 2 and rownum2 5 give start slot 2.
			num = num - rownum2;
			if( num < 0 )
			{
				num += rownum;
			}

			// 表示する
			string str = ( rownum2 > 0 ) ? logString[num] : "";
			// Walks forward from the oldest kept line, wrapping at rownum, so lines come out in
			// file order.
			for( int i = 1; i < rownum2; i++ )
			{
				num++;
				if( num >= rownum )
				{
					num = 0;
				}
				str = str + "\r\n" + logString[num];
			}
			return str;
		}

		/// <summary>
		/// Any value not listed falls back to two spaces, keeping the columns after the tag
		/// aligned.
		/// </summary>
		private static string GetLogKbnString( LogKind LogKbn )
		{
			string Kbn = "  ";
			switch( LogKbn )
			{
				case LogKind.End:
					Kbn = "EN";
					break;
				case LogKind.Error:
					Kbn = "ER";
					break;
				case LogKind.None:
					Kbn = "  ";
					break;
				case LogKind.Start:
					Kbn = "ST";
					break;
			}
			return Kbn;
		}
	}

	/// <summary>
	/// Each instance holds the fields parsed from one reply and owns the temp file named in
	/// FileName.
	/// </summary>
	class webaccess
	{
		//
		// アマゾンアフィリエイト情報
		//
		private const string MY_AWS_ACCESS_KEY_ID = "YOUR_AWS_ACCESS_KEY_ID";
		private const string MY_AWS_SECRET_KEY = "YOUR_AWS_SECRET_KEY";
		private const string DESTINATION = "ecs.amazonaws.jp";

		/// <summary>
		/// Name through DetailPageURL are filled from reply XML by ReadXml, GetTempFile or
		/// GetCartUrl. The image and URL fields are not set in the constructor and stay null until
		/// a reply supplies them.
		/// </summary>
		public string Name;
		public string ASIN;
		public string Price;
		public string TotalNew;
		public string Availability;
		public string SmallImage;
		public string MediumImage;
		public string LargeImage;
		public string DetailPageURL;

		/// <summary>
		/// Set only by the first ItemLookup or ItemSearch while it is still empty; later requests
		/// on the same instance overwrite that same file.
		/// </summary>
		public string FileName;

		public webaccess()
		{
			Name = "";
			ASIN = "";
			Price = "";
			TotalNew = "";
			Availability = "";
			FileName = "";
		}

		/// <summary>
		/// Deletes the reply file when the instance is finalized, so temp files live as long as
		/// their webaccess object.
		/// </summary>
		~webaccess()
		{
			if( File.Exists( FileName ) )
			{
				File.Delete( FileName );
			}
		}

		public string ItemSearchKeyWord( string Keywords )
		{
			return ItemSearchKeyWord( Keywords, "Blended" );
		}

		/// <summary>
		/// Returns one line per item as "ASIN&lt;TAB&gt;Title", separated by "\n", or "" when the
		/// request fails.
		/// </summary>
		public string ItemSearchKeyWord( string Keywords, string Category )
		{
			string asins = "";
			string tempDir = Application.StartupPath + @"\Temp";
			if( false == File.Exists( tempDir ) )
			{
				Directory.CreateDirectory( tempDir );
			}
			// The name comes from the current time to the millisecond, but it is used only if
			// FileName is still empty.
			string filename = tempDir + @"\" + string.Format( "{0:yyyyMMddHHmmssfff}", DateTime.Now ) + ".xml";

			if( ItemSearch( Keywords, filename, Category ))
			{
				AppLog.PutLog( "AWS 商品検索:"+Keywords, AppLog.LogKind.None, AppLog.eLogLevel.Level5 );
				// Reads FileName, not filename, because ItemSearch may have kept an earlier path
				// in FileName.
				asins = ReadXmlASIN( FileName );
			}
			return asins;
		}

		/// <summary>
		/// Fills the fields from a lookup of one ASIN, then fetches the image in the background;
		/// the method returns before the image is saved.
		/// </summary>
		public void GetData( string ASIN )
		{
			string tempDir = Application.StartupPath + @"\Temp";
			if( false == File.Exists( tempDir ) )
			{
				Directory.CreateDirectory( tempDir );
			}
			string filename = tempDir + @"\" + string.Format( "{0:yyyyMMddHHmmssfff}", DateTime.Now ) + ".xml";

			if( ItemLookup( ASIN, filename ) )
			{
				AppLog.PutLog( "AWS 商品情報取得 ASIN:" + ASIN, AppLog.LogKind.None, AppLog.eLogLevel.Level5 );
				ReadXml( FileName );
				// The thread receives this instance and reads ASIN and LargeImage from it, so
				// ReadXml must run first to set them.
				Thread thr = new Thread( new ParameterizedThreadStart( ThreadGetImage ) );
				thr.Start( this );
			}
		}

		/// <summary>
		/// Returns false only if building, signing or saving throws. GetHtml turns network errors
		/// into an empty string, so an unreachable service still leaves an empty file and returns
		/// true.
		/// </summary>
		public bool ItemLookup( string asin, string filename )
		{
			try
			{
				// キーのセット
				// ドキュメント http://docs.amazonwebservices.com/AWSECommerceService/2009-03-31/DeveloperGuide/
				SignedRequestHelper helper = new SignedRequestHelper( MY_AWS_ACCESS_KEY_ID, MY_AWS_SECRET_KEY, DESTINATION );
				IDictionary<string, string> paramList = new Dictionary<string, string>();

				paramList[ "Service" ] = "AWSECommerceService";
				paramList[ "Version" ] = "2009-03-31";
				paramList[ "Operation" ] = "ItemLookup";
				paramList[ "Condition" ] = "New";
				paramList[ "ItemId" ] = asin;
				paramList[ "ResponseGroup" ] = "ItemIds,Large,OfferFull";
				// Every request in this class carries the affiliate id from Common.
				paramList["AssociateTag"] = Common.GetAffiliateId();

				// 署名付きURLの取得
				String requestUrl = helper.Sign( paramList );

				// Keeps the first path for the life of the instance, so the finalizer has exactly
				// one file to delete.
				if( FileName == "" )
				{
					FileName = filename;
				}

				// http通信
				string xmlStr = GetHtml( requestUrl );
				SaveHtml( FileName, xmlStr );
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same flow as ItemLookup, but with the ItemSearch operation and no ResponseGroup.
		/// </summary>
		public bool ItemSearch( string keywords, string filename, string category )
		{
			try
			{
				SignedRequestHelper helper = new SignedRequestHelper( MY_AWS_ACCESS_KEY_ID, MY_AWS_SECRET_KEY, DESTINATION );
				IDictionary<string, string> paramList = new Dictionary<string, string>();
				paramList[ "Service" ] = "AWSECommerceService";
				paramList[ "Version" ] = "2009-03-31";
				paramList[ "Operation" ] = "ItemSearch";
				paramList[ "Keywords" ] = keywords;
				paramList[ "SearchIndex" ] = category;
				paramList[ "AssociateTag" ] = Common.GetAffiliateId();
				string requestUrl = helper.Sign( paramList );

				if ( FileName == "")
				{
					FileName = filename;
				}

				string xmlStr = GetHtml( requestUrl );
				SaveHtml( FileName, xmlStr );
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		///  一時ファイルから商品情報を読み込む
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool GetTempFile( string filename )
		{
			// Clearing these first matters because the checks below fill each field only while it
			// is empty, so old values would otherwise block new ones.
			ASIN = "";
			Name = "";
			Availability = "";
			Price = "";

			if( false == File.Exists( filename ) )
			{
				return false;
			}

			using( XmlTextReader reader = new XmlTextReader( filename ) )
			{
				// A null resolver stops the reader from fetching any external DTD or entity the
				// file refers to.
				reader.XmlResolver = null;
				while( reader.Read() )
				{
					if( reader.NodeType == XmlNodeType.Element )
					{
						// The first matching element wins; later ASIN, Title or Availability
						// elements are ignored.
						if( reader.LocalName.Equals( "ASIN" ) && ASIN.Length == 0 )
						{
							ASIN = reader.ReadString();
						}
						if( reader.LocalName.Equals( "Title" ) && Name.Length == 0 )
						{
							Name = reader.ReadString();
						}
						if( reader.LocalName.Equals( "Availability" ) && Availability.Length == 0 )
						{
							Availability = reader.ReadString();
						}
						if( reader.LocalName.Equals( "ListPrice" ) && Price.Length == 0 )
						{
							// ListPrice holds child elements, so the price is the first text found
							// inside it, e.g. its Amount value.
							Price = GetXmlValue( reader, "/ListPrice" );
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Reads a saved cart reply, returning the purchase URL and setting Price as a side effect;
		/// returns "" if the file is missing.
		/// </summary>
		public string GetCartUrl( string filename )
		{
			string url = "";
			if( false == File.Exists( filename ) )
			{
				return url;
			}

			using( XmlTextReader reader = new XmlTextReader( filename ) )
			{
				reader.XmlResolver = null;
				while( reader.Read() )
				{
					if( reader.NodeType == XmlNodeType.Element )
					{
						// Nothing guards these matches, so if a tag appears more than once the
						// last value read wins.
						if( reader.LocalName.Equals( "PurchaseURL" ) )
						{
							url = GetXmlValue( reader, "/PurchaseURL" );
						}
						if( reader.LocalName.Equals( "Amount" ) )
						{
							Price = GetXmlValue( reader, "/Amount" );
						}
					}
				}
			}
			
			return url;
		}

		/// <summary>
		/// Moves the reader forward and returns the first text node it reaches, or "" if none is
		/// found before the end; the reader is left past that node, and the caller's loop carries
		/// on from there.
		/// </summary>
		private string GetXmlValue( XmlTextReader reader, string stopper )
		{
			while( reader.Read() )
			{
				if( reader.NodeType == XmlNodeType.Text )
				{
					return reader.Value;
				}
				if( reader.LocalName.Equals( stopper ) )
				{
					break;
				}
			}
			return "";
		}

		/// <summary>
		/// Returns the path of the saved cart reply for GetCartUrl to read, or "" after all retries
		/// in UrlGet fail.
		/// </summary>
		public string CreateCart( string asin, string ItemCount )
		{
			// キーのセット
			// ドキュメント http://docs.amazonwebservices.com/AWSECommerceService/2011-08-01/DG/CartCreate.html
			SignedRequestHelper helper = new SignedRequestHelper( MY_AWS_ACCESS_KEY_ID, MY_AWS_SECRET_KEY, DESTINATION );
			IDictionary<string, string> paramList = new Dictionary<string, string>();

			paramList["Service"] = "AWSECommerceService";
			paramList["Version"] = "2009-03-31";
			paramList["Operation"] = "CartCreate";
			paramList["Item.1.ASIN"] = asin;
			paramList["Item.1.Quantity"] = ItemCount;
			paramList["AssociateTag"] = Common.GetAffiliateId();

			// 署名付きURLの取得
			String requestUrl = helper.Sign( paramList );
			AppLog.PutLog( "CreateCart:" + requestUrl, AppLog.LogKind.None, AppLog.eLogLevel.Level5 );

			// http通信
			string xmlStr = UrlGet( requestUrl );
			// Written to FileName, which is still "" unless this instance has already run
			// ItemLookup or ItemSearch.
			SaveHtml( FileName, xmlStr );

			// In debug mode a second copy is kept beside the reply file; this copy is not deleted
			// by the finalizer.
			if( Common.DebugMode )
			{
				SaveHtml( FileName + ".CreateCart.xml", xmlStr );
			}

			// An empty reply (the service could not be reached) gives "", as the caller expects.
			return ( xmlStr.Length > 0 ) ? FileName : "";
		}

		/// <summary>
		/// Makes up to 10 attempts and sleeps one second after each empty result, so total failure
		/// costs about 10 seconds.
		/// </summary>
		private string UrlGet( string url )
		{
			string xmlStr = "";
			for( int i = 0; i < 10; i++ )
			{
				xmlStr = GetHtml( url );
				if( xmlStr.Length > 0 )
				{
					break;
				}
				Thread.Sleep( 1000 );
			}
			if( xmlStr.Length <= 0 )
			{
				return "";
			}
			return xmlStr;
		}

		/// <summary>
		/// Never throws for request or read errors: they are logged at Level5 and "" is returned,
		/// which callers treat as failure.
		/// </summary>
		public string GetHtml( string url )
		{
			AppLog.PutLog( "GetHtml:" + url, AppLog.LogKind.None, AppLog.eLogLevel.Level9 );

			string html = "";
			Encoding enc;
			// The decoding is chosen from the URL text alone: UTF-8 if "xml" appears anywhere in
			// it, Shift_JIS otherwise.
			if( url.IndexOf( "xml", 0 ) < 0 )
			{
				enc = Encoding.GetEncoding( "Shift_JIS" );
			}
			else
			{
				enc = Encoding.UTF8;
			}

			HttpWebRequest req = (HttpWebRequest)WebRequest.Create( url );
			req.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows XP)";
			try
			{
				HttpWebResponse res = (HttpWebResponse)req.GetResponse();

				// レスポンスストリーム取得
				System.IO.Stream strm = res.GetResponseStream();

				// ストリーム読み込みクラス作成
				StreamReader sr = new StreamReader( strm, enc );
				html = sr.ReadToEnd();
				sr.Close();
				strm.Close();
			}
			catch( Exception ex )
			{
				html = "";
				AppLog.PutLog( "GetHtml:" + ex.ToString(), AppLog.LogKind.None, AppLog.eLogLevel.Level5 );
			}
			return html;
		}

		/// <summary>
		/// Overwrites the file, using UTF-8 when the path contains ".xml" and code page 932
		/// otherwise; the temp reply files end in .xml.
		/// </summary>
		private void SaveHtml( string htmlFile, string html )
		{
			// ストリーム書き込みクラス作成
			StreamWriter sw;
			if( htmlFile.IndexOf( ".xml", 0 ) < 0 )
			{
				sw = new StreamWriter( htmlFile, false, Encoding.GetEncoding( 932 ) );
			}
			else
			{
				sw = new StreamWriter( htmlFile, false, Encoding.UTF8 );
			}

			sw.Write( html );
			sw.Close();
		}

		/// <summary>
		/// Posts a sign-in form and returns the response page text; id, password and session id are
		/// URL-encoded before they are sent.
		/// </summary>
		public string PostSignin( string url, string id, string pw, string si )
		{
			System.Collections.Hashtable data = new System.Collections.Hashtable();
			// Post
			data["__mk_ja_JP"] = System.Web.HttpUtility.UrlEncode( "カタカナ" );
			data["path"] = System.Web.HttpUtility.UrlEncode( "/gp/yourstore" ); 
			data["useRedirectOnSuccess"] = "1"; 
			data["query"] = System.Web.HttpUtility.UrlEncode( "signIn=1&amp;ref_=pd_irl_gw" ); 
			data["mode"] = ""; 
			data["redirectProtocol"] = ""; 
			data["pageAction"] = System.Web.HttpUtility.UrlEncode( "/gp/yourstore" ); 
			data["disableCorpSignUp"] = ""; 
			data["protocol"] = "https"; 
			data["sessionId"] = System.Web.HttpUtility.UrlEncode( si );
			data["referer"] = "flex"; 
			data["email"] = System.Web.HttpUtility.UrlEncode( id );
			data["action"] = "sign-in"; 
			data["password"] = System.Web.HttpUtility.UrlEncode( pw );
			data["x"] = "1"; 
			data["y"] = "1"; 

			// Hashtable order is not fixed, so field order in the body can vary; every pair,
			// including the last, ends with "&".
			string postData = "";
			foreach( string key in data.Keys )
			{
				postData += string.Format( "{0}={1}&", key, data[key] );
			}
			string html = UrlPost( url, postData );

			return html;
		}

		private string UrlPost( string url, string param )
		{
			Encoding enc = Encoding.GetEncoding( "Shift_JIS" );
			// ASCII encoding is enough here because every value was already URL-encoded or is
			// plain ASCII.
			byte[] postDataBytes = System.Text.Encoding.ASCII.GetBytes( param );

			HttpWebRequest req = (HttpWebRequest)WebRequest.Create( url );
			req.Method = "POST";
			req.ContentType = "application/x-www-form-urlencoded";
			req.ContentLength = postDataBytes.Length;

			System.IO.Stream reqStream = req.GetRequestStream();
			reqStream.Write( postDataBytes, 0, postDataBytes.Length );
			reqStream.Close();

			// There is no catch, so network and HTTP errors reach the caller of PostSignin.
			HttpWebResponse res = (HttpWebResponse)req.GetResponse();

			// レスポンスストリーム取得
			System.IO.Stream strm = res.GetResponseStream();

			// ストリーム読み込みクラス作成
			StreamReader sr = new StreamReader( strm, enc );
			string html = sr.ReadToEnd();
			sr.Close();
			strm.Close();
			return html;
		}

		/// <summary>
		/// Parses only the first Item element. Fields whose elements are missing keep their
		/// previous values, and a load failure is logged and returns false.
		/// </summary>
		private bool ReadXml( string filename )
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.XmlResolver = null;
			try
			{
				xDoc.Load( filename );
			}
			catch( Exception xmlex )
			{
				AppLog.PutLog( "xml LoadError:" + xmlex.Message, AppLog.LogKind.None, AppLog.eLogLevel.Level5 );
				return false;
			}

			//詳細情報取得タグ

			XmlElement xRoot = xDoc.DocumentElement;
			XmlNodeList itemData = xRoot.GetElementsByTagName( "Item" );
			// With zero Item elements nothing is changed, yet the method still returns true.
			if( itemData.Count > 0 )
			{
				//商品の値取得
				XmlNodeList itemNode = itemData.Item( 0 ).ChildNodes;
				for( int i = 0; i < itemNode.Count; i++ )
				{
					if( itemNode.Item( i ).LocalName.Equals( "ASIN" ) )
					{
						ASIN = itemNode.Item( i ).InnerText;
					}
					if( itemNode.Item( i ).LocalName.Equals( "ItemAttributes" ) )
					{
						XmlNodeList itemAttribute = itemNode.Item( i ).ChildNodes;
						for( int j = 0; j < itemAttribute.Count; j++ )
						{
							if( itemAttribute.Item( j ).LocalName.Equals( "Title" ) )
							{
								Name = itemAttribute.Item( j ).InnerText;
								break;
							}
						}
					}
					if( itemNode.Item( i ).LocalName.Equals( "SmallImage" ) )
					{
						XmlNodeList smallImage = itemNode.Item( i ).ChildNodes;
						for( int j = 0; j < smallImage.Count; j++ )
						{
							if( smallImage.Item( j ).LocalName.Equals( "URL" ) )
							{
								SmallImage = smallImage.Item( j ).InnerText;
								break;
							}
						}
					}
					if( itemNode.Item( i ).LocalName.Equals( "MediumImage" ) )
					{
						XmlNodeList mediumImage = itemNode.Item( i ).ChildNodes;
						for( int j = 0; j < mediumImage.Count; j++ )
						{
							if( mediumImage.Item( j ).LocalName.Equals( "URL" ) )
							{
								MediumImage = mediumImage.Item( j ).InnerText;
								break;
							}
						}
					}
					if( itemNode.Item( i ).LocalName.Equals( "LargeImage" ) )
					{
						XmlNodeList largeImage = itemNode.Item( i ).ChildNodes;
						for( int j = 0; j < largeImage.Count; j++ )
						{
							if( largeImage.Item( j ).LocalName.Equals( "URL" ) )
							{
								LargeImage = largeImage.Item( j ).InnerText;
								break;
							}
						}
					}
					if( itemNode.Item( i ).LocalName.Equals( "DetailPageURL" ) )
					{
						DetailPageURL = itemNode.Item( i ).InnerText;
					}
					// Walks Offers, Offer, OfferListing and then Price; with several listings, the
					// last Amount and Availability read are the ones kept.
					if( itemNode.Item( i ).LocalName.Equals( "Offers" ) )
					{
						XmlNodeList offers = itemNode.Item( i ).ChildNodes;
						for( int j = 0; j < offers.Count; j++ )
						{
							if( offers.Item( j ).LocalName.Equals( "Offer" ) )
							{
								XmlNodeList offer = offers.Item( j ).ChildNodes;
								for( int k = 0; k < offer.Count; k++ )
								{
									if( offer.Item( k ).LocalName.Equals( "OfferListing" ) )
									{
										XmlNodeList offerListing = offer.Item( k ).ChildNodes;
										for( int l = 0; l < offerListing.Count; l++ )
										{
											if( offerListing.Item( l ).LocalName.Equals( "Price" ) )
											{
												XmlNodeList offerPrice = offerListing.Item( l ).ChildNodes;
												for( int m = 0; m < offerPrice.Count; m++ )
												{
													if( offerPrice.Item( m ).LocalName.Equals( "Amount" ) )
													{
														// Amount is the text under Price, as in GetCartUrl.
														Price = offerPrice.Item( m ).InnerText;
														break;
													}
												}
											}
											if( offerListing.Item( l ).LocalName.Equals( "Availability" ) )
											{
												Availability = offerListing.Item( l ).InnerText;
											}

										}
									}
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the search result string from every Item element; a load failure is logged and
		/// returns "".
		/// </summary>
		private string ReadXmlASIN( string filename )
		{
			string asins = "";
			XmlDocument xDoc = new XmlDocument();
			xDoc.XmlResolver = null;
			try
			{
				xDoc.Load( filename );
			}
			catch (Exception xmlex)
			{
				AppLog.PutLog( "xml LoadError:" + xmlex.Message, AppLog.LogKind.None, AppLog.eLogLevel.Level5 );
				return "";
			}

			//詳細情報取得タグ

			XmlElement xRoot = xDoc.DocumentElement;
			XmlNodeList itemData = xRoot.GetElementsByTagName( "Item" );
			if ( itemData.Count > 0)
			{

				for( int h = 0; h < itemData.Count; h++ )
				{
					//商品の値取得
					XmlNodeList itemNode;
					itemNode = itemData.Item( h ).ChildNodes;
					for (int i = 0; i < itemNode.Count; i++)
					{
						if (itemNode.Item(i).LocalName.Equals("ASIN"))
						{
							string asin = itemNode.Item( i ).InnerText;
							// A duplicate check by substring search over the whole string: an ASIN
							// already present anywhere in it is not added again.
							if( asins.IndexOf( asin ) < 0 )
							{
								asins = asins + ( asins.Length == 0 ? "" : "\n" ) + asin;
							}
						}
						if (itemNode.Item(i).LocalName.Equals("ItemAttributes"))
						{
							XmlNodeList itemAttribute = itemNode.Item(i).ChildNodes;
							for (int j = 0; j < itemAttribute.Count; j++)
							{
								if (itemAttribute.Item(j).LocalName.Equals("Title"))
								{
									// The title goes after the ASIN line just added, e.g. two
									// items give "A1<TAB>T1\nA2<TAB>T2".
									asins = asins + "\t" + itemAttribute.Item( j ).InnerText;
									break;
								}
							}
						}
					}
				}
			}
			return asins;
		}

		/// <summary>
		/// 画像取得のスレッド
		/// </summary>
		/// <param name="obj"></param>
		private static void ThreadGetImage( Object obj )
		{
			// Static so it can be a thread start; the instance comes through the object argument
			// set in GetData.
			webaccess param = (webaccess)obj;

			string tempDir = Application.StartupPath + @"\Temp";
			if( !File.Exists( tempDir ) )
			{
				Directory.CreateDirectory( tempDir );
			}

			// Images are cached by ASIN, so an existing file skips the download entirely.
			string filename = tempDir + @"\" + param.ASIN + @"_L.jpg";
			//ファイルが無い場合はダウンロード
			if( !File.Exists( filename ) && param.LargeImage != null )
			{
				bool retry = true;
				// Tries up to 10 times, one second apart, as UrlGet does, writing a log entry on
				// every failed try.
				for( int i = 0; retry && i < 10; i++ )
				{
					try
					{
						// Decoding into a Bitmap before saving means a reply that is not an image
						// throws and is retried rather than written to disk.
						using( System.Net.WebClient wc = new System.Net.WebClient() )
						using( Stream stream = wc.OpenRead( param.LargeImage ) )
						using( System.Drawing.Image imageFile = new System.Drawing.Bitmap( stream ) )
						{
							imageFile.Save( filename );
						}
						retry = false;
					}
					catch( Exception e )
					{
						AppLog.PutLog( "Image Download Error:" + param.ASIN + ".jpg : " + e.Message, AppLog.LogKind.Error, AppLog.eLogLevel.Level5 );
						Thread.Sleep( 1000 );
					}
				}
			}
		}
	}
}
