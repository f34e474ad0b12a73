/*
 * Reads and writes INI keys through the Windows profile API. It also provides a pair of DES string
 * helpers whose Base64 output can be stored as an INI value. Both cipher methods derive the key
 * and the IV from the same password bytes through ResizeBytesArray. A value therefore decrypts
 * only with the same password string used to encrypt it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace AmazonProductLookup
{
	class iniaccess
	{
		/// <summary>
		/// Returns the number of characters copied, excluding the terminating null. When the key is
		/// absent, lpDefault is copied instead.
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint="GetPrivateProfileString")]
		private static extern uint GetPrivateProfileString(
			string lpAppName,		//INIファイルのセクションの名前
			string lpKeyName, 		//INIファイルのキーの名前
			string lpDefault, 		//キーが見つからなかった場合に返す文字列
			StringBuilder lpReturnedString, //取得したキーの値を受け取るStringBuilderオブジェクト
			uint nSize, 			//取得する文字列のバイト数
			string lpFileName );	//INIファイルのファイル名。

		/// <summary>
		/// Returns nonzero on success and zero on failure, creating the section or key as needed.
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint="WritePrivateProfileString")]
		private static extern uint WritePrivateProfileString(
			string lpAppName,		//INIファイルのセクションの名前
			string lpKeyName, 		//INIファイルのキーの名前
			string lpString, 		//INIファイルのキーに書き込む文字列
			string lpFileName );	//INIファイルのファイル名。

		public uint WriteIniFile(string appname, string keyname, string value, string filename)
		{
			return WritePrivateProfileString(appname, keyname, value, filename);
		}

		public uint GetIniFile(string appname, string keyname, string def, StringBuilder res, string filename)
		{
			// nSize comes from the StringBuilder's Capacity, so the caller sizes the buffer. A
			// longer value is truncated to fit.
			return GetPrivateProfileString(appname, keyname, def, res, (uint)res.Capacity, filename);
		}

		//暗号化
		public string EncryptString(string str, string key)
		{
			//文字列をバイト型配列に変換
			byte[] strBytes				= System.Text.Encoding.UTF8.GetBytes(str);
			//DESCryptoServiceProviderオブジェクトの作成
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			//秘密鍵となるパスワードを捜査して0バイトのバイト配列を作る
			byte[] keyArray				= System.Text.Encoding.UTF8.GetBytes(key);
			//秘密鍵を作成
			des.Key						= ResizeBytesArray(keyArray, des.Key.Length);
			//初期化ベクタを作成
			des.IV						= ResizeBytesArray(keyArray, des.IV.Length);

			//暗号化されたデータの書き込み先となるメモリストリームの作成
			MemoryStream ms				= new MemoryStream();
			//暗号用の加工変換オブジェクトを作成
			ICryptoTransform ct			= des.CreateEncryptor();
			//CryptoStreamの作成
			CryptoStream cs				= new CryptoStream(ms, ct, CryptoStreamMode.Write);
			//書き込む
			cs.Write(strBytes, 0, strBytes.Length);

			//最後まで書き込んで対象オブジェクトをクローズ
			cs.FlushFinalBlock();
			// ToArray is read after FlushFinalBlock so the final padded block is part of the
			// result.
			byte[] encrypted			= ms.ToArray();
			cs.Close();
			ms.Close();

			//バイト配列を文章に変換して返す
			return System.Convert.ToBase64String(encrypted);
		}

		//復号化
		public string DecryptString(string str, string key)
		{
			// Stays empty when reading the decrypted stream throws, such as on a padding error
			// from a different password.
			string strRet				= "";

			//暗号プロバイダオブジェクト生成
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			//秘密鍵となるパスワードを取得して0バイトのバイト配列を作る
			byte[] keyArray				= System.Text.Encoding.UTF8.GetBytes(key);
			//秘密鍵を作成
			des.Key						= ResizeBytesArray(keyArray, des.Key.Length);
			//初期化ベクタを作成
			des.IV						= ResizeBytesArray(keyArray, des.IV.Length);

			//復号化するバイト配列
			byte[] strBytes				= System.Convert.FromBase64String(str);

			//暗号化されたデータの読み込み先となるメモリストリームオブジェクトを作る
			MemoryStream ms				= new MemoryStream(strBytes);
			//復号化用の加工変換のオブジェクトを作成
			ICryptoTransform ct			= des.CreateDecryptor();
			//CryptoStreamオブジェクトを作成
			CryptoStream cs				= new CryptoStream(ms, ct, CryptoStreamMode.Read);

			//StreamReaderオブジェクトを作る
			StreamReader read			= new System.IO.StreamReader(cs, System.Text.Encoding.UTF8);

			//いっきに復号する
			try
			{
				strRet					= read.ReadToEnd();
				//オブジェクトをクローズ
				read.Close();
				cs.Close();
			}
			catch
			{
				//復号に失敗したら空を応答
				strRet					= "";
			}
			ms.Close();

			// An empty result cannot be told apart from an encrypted empty string.
			return strRet;
		}

		
		/// <summary>
		/// 指定したバイト配列（bytes）のサイズが newSize になるように調整する
		/// </summary>
		/// <param name="bytes">サイズを調整するバイト配列</param>
		/// <param name="newSize">新しいバイト配列のサイズ</param>
		/// <returns>サイズ調整後のバイト配列</returns>
		/// <remarks>
		/// 拡大する場合は新しい要素に0が代入される
		/// 縮小する場合は溢れた部分がXORで畳み込まれる
		/// </remarks>
		private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
		{
			// Positions the input does not reach stay zero, which pads a short password.
			byte[] newBytes		= new byte[newSize];
			if (bytes.Length <= newSize)
			{
				//newSizeのほうが大きいので、newBytesにそのままコピー
				//単純にArray.Copyを使用しても良い
				for (int i = 0; i < bytes.Length; i++)
				{
					newBytes[i]	= bytes[i];
				}
			}
			else
			{
				//bytesを先頭から順にnewBytesへXORで重ねていく
				int j			= 0;
				// Longer input wraps around. With a 10-byte password and newSize 8, bytes 8 and 9
				// are XORed into positions 0 and 1.
				for (int i = 0; i < bytes.Length; i++)
				{
					newBytes[j++]	^= bytes[i];
					if (j >= newBytes.Length)
					{
						j		= 0;
					}
				}
			}
			return newBytes;
		}

	}
}
