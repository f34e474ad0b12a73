/*
 * Builds signed REST GET URLs. Sign sorts the caller's parameters ordinally, adds the access key
 * and a UTC timestamp, and percent-encodes them into a query. It then signs the GET line, host and
 * /onca/xml path with HMAC-SHA256 over the secret key and appends the Base64 signature.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace AmazonProductLookup
{
	/// <summary>
	/// 署名付きリクエストURLの作成（REST、HMAC-SHA256）
	/// </summary>
	class SignedRequestHelper
	{
		private string accessKey;
		private string destination;
		private HMACSHA256 signer;

		public SignedRequestHelper( string awsAccessKeyId, string awsSecretKey, string destination )
		{
			this.accessKey = awsAccessKeyId;
			this.destination = destination.ToLower();
			this.signer = new HMACSHA256( Encoding.UTF8.GetBytes( awsSecretKey ) );
		}

		public string Sign( IDictionary<string, string> request )
		{
			// パラメータ名のバイト順に並べる
			SortedDictionary<string, string> sorted = new SortedDictionary<string, string>( request, StringComparer.Ordinal );
			sorted["AWSAccessKeyId"] = accessKey;
			sorted["Timestamp"] = DateTime.UtcNow.ToString( "yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture );

			StringBuilder query = new StringBuilder();
			foreach( KeyValuePair<string, string> param in sorted )
			{
				// Example: ItemId and Operation plus the two added keys come out as
				// AWSAccessKeyId, ItemId, Operation, Timestamp, because ordinal order puts A
				// before I. The timestamp's colons become %3A.
				query.Append( ( query.Length == 0 ? "" : "&" ) + PercentEncode( param.Key ) + "=" + PercentEncode( param.Value ) );
			}

			string toSign = "GET\n" + destination + "\n/onca/xml\n" + query;
			string signature = Convert.ToBase64String( signer.ComputeHash( Encoding.UTF8.GetBytes( toSign ) ) );
			return "http://" + destination + "/onca/xml?" + query + "&Signature=" + PercentEncode( signature );
		}

		// RFC 3986 の非予約文字以外を UTF-8 の %XX（大文字）にする
		private static string PercentEncode( string value )
		{
			const string unreserved = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_.~";
			StringBuilder res = new StringBuilder();
			foreach( byte b in Encoding.UTF8.GetBytes( value ) )
			{
				// Bytes of 0x80 and above never match the ASCII set, so each byte of a multi-byte
				// character is escaped: あ becomes %E3%81%82. A space becomes %20, not +.
				if( unreserved.IndexOf( (char)b ) >= 0 )
				{
					res.Append( (char)b );
				}
				else
				{
					res.Append( "%" + b.ToString( "X2" ) );
				}
			}
			return res.ToString();
		}
	}
}
