using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// ローカル保存するテキストの暗号化・復号
/// AES(256bit鍵, CBC, ゼロ埋め)で暗号化し、先頭に IV を付けて Base64 文字列にする。
/// ゼロ埋めなので復号した文字列の末尾には '\0' が残る(呼び出し側で取り除く)。
/// </summary>
public class EncryptDecrypt256
{
	// 鍵の元になる文字列(SHA-256 で 256bit の鍵にする)
	private const string PASSPHRASE = "GS_FileMng local data / tab separated save text";
	private const int IV_SIZE = 16;

	/// <summary>
	/// SHA-256 always yields 32 bytes, which is exactly a 256-bit key. It is computed once per
	/// process.
	/// </summary>
	private static readonly byte[] KEY = SHA256.HashData(Encoding.UTF8.GetBytes(PASSPHRASE));

	public EncryptDecrypt256()
	{
	}

	/// <summary>
	/// 暗号化
	/// </summary>
	/// <param name="prm_text_to_encrypt">平文</param>
	/// <returns>Base64 文字列(IV + 暗号文)</returns>
	public string EncryptRJ256(string prm_text_to_encrypt)
	{
		if (prm_text_to_encrypt == null) prm_text_to_encrypt = "";

		byte[] toEncrypt = Encoding.UTF8.GetBytes(prm_text_to_encrypt);

		using (Aes aes = _createAes())
		{
			// A new IV is made on each call, so the same text encrypts differently each time. The
			// IV is stored in front of the ciphertext.
			aes.GenerateIV();
			using (MemoryStream ms = new MemoryStream())
			{
				ms.Write(aes.IV, 0, aes.IV.Length);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					cs.Write(toEncrypt, 0, toEncrypt.Length);
					// The last block is filled with zeros. For example, 20 bytes of text become 32
					// bytes; with the 16-byte IV that is 48 bytes, or 64 Base64 characters.
					cs.FlushFinalBlock();
				}
				// ToArray still works after the CryptoStream has closed ms.
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}

	/// <summary>
	/// 復号
	/// </summary>
	/// <param name="prm_text_to_decrypt">EncryptRJ256 の結果</param>
	/// <returns>平文(末尾にゼロ埋めの '\0' が付く)。壊れたデータは空文字</returns>
	public string DecryptRJ256(string prm_text_to_decrypt)
	{
		// Null or empty input returns "", the same as corrupt data.
		if (string.IsNullOrEmpty(prm_text_to_decrypt)) return "";

		byte[] data;
		try
		{
			data = Convert.FromBase64String(prm_text_to_decrypt.Trim());
		}
		catch (FormatException)
		{
			return "";
		}
		// IV のあとはブロック(16byte)単位
		if (data.Length < IV_SIZE || (data.Length - IV_SIZE) % IV_SIZE != 0) return "";

		byte[] iv = new byte[IV_SIZE];
		Array.Copy(data, 0, iv, 0, IV_SIZE);

		using (Aes aes = _createAes())
		{
			aes.IV = iv;
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			using (MemoryStream ms = new MemoryStream(data, IV_SIZE, data.Length - IV_SIZE))
			using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
			using (MemoryStream plain = new MemoryStream())
			{
				cs.CopyTo(plain);
				// Zero padding stores no length, so the pad bytes come back as trailing '\0'
				// characters. _splitLines in GameMaster removes them.
				return Encoding.UTF8.GetString(plain.ToArray());
			}
		}
	}

	private static Aes _createAes()
	{
		Aes aes = Aes.Create();
		aes.KeySize = 256;
		aes.BlockSize = 128;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.Zeros;
		aes.Key = KEY;
		return aes;
	}
}
