using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WELRODEX
{
	public static class Encrypt
	{
		private const string CypherKey = "CYPHER_KEY_PLACEHOLDER";

		public static string EncryptString(string text)
		{
			// Create a new Aes object.
			Aes aesAlg = Aes.Create();

			var IV = new Byte[16];

			var key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(CypherKey));

			aesAlg.Mode = CipherMode.CBC;

			var convertedKey = new byte[32];
			Array.Copy(key, 0, convertedKey, 0, 32);

			aesAlg.Key = convertedKey;
			aesAlg.IV = IV;

			var memoryStream = new MemoryStream();

			// Create encryptor to perform the stream transform.
			// Create encrypting stream using the aesAlg object and 
			// a memory stream with read/write access.
			var encryptor = aesAlg.CreateEncryptor();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

			//convert our string to a byte array to be encrypted
			var input = Encoding.UTF8.GetBytes(text);

			//Write encrypted bytes to the memory stream using the crytpo stream
			cryptoStream.Write(input, 0, input.Length);

			//Clean things up
			cryptoStream.FlushFinalBlock();

			//get our encrypted array of data
			var encrypted = memoryStream.ToArray();

			memoryStream.Close();
			cryptoStream.Close();

			//return encrypted text base64 encoded - this makes it safe to send over the wire
			string returnValue = Convert.ToBase64String(encrypted, 0, encrypted.Length);

			return returnValue;
		}

		public static string DecryptString(string cipherText)
		{
			var IV = new Byte[16];

			var key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(CypherKey));

			Aes aesAlg = Aes.Create(); ;
			aesAlg.Mode = CipherMode.CBC;

			aesAlg.Key = key;
			aesAlg.IV = IV;

			var memoryStream = new MemoryStream();

			//Create a decryptor to decrypt the string
			var aesDecryptor = aesAlg.CreateDecryptor();
			var cryptoStream = new CryptoStream(memoryStream, aesDecryptor, CryptoStreamMode.Write);

			String returnValue = string.Empty;

			try
			{
				var cipherbytes = Convert.FromBase64String(cipherText);

				//Transform the string base64 encoded array of bytes using the crypto stream
				cryptoStream.Write(cipherbytes, 0, cipherbytes.Length);

				//Clean things up
				cryptoStream.FlushFinalBlock();

				//Convert our decrypted array of bytes back to a string
				var plainBytes = memoryStream.ToArray();

				//return our decrypted string
				returnValue = Encoding.UTF8.GetString(plainBytes, 0, plainBytes.Length);
			}
			finally
			{
				memoryStream.Close();
				cryptoStream.Close();
			}

			return returnValue;
		}
	}
}
