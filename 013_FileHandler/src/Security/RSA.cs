/*
 * Wraps RSACryptoServiceProvider for key creation and one-shot encryption. GetPrivateKey exports a
 * freshly generated key pair. Encrypt and Decrypt each import the given key into a new provider
 * and use PKCS#1 v1.5 padding, since the OAEP flag is false.
 */
namespace FileHandler.Security
{
	using System;
	using System.Security.Cryptography;

	public static class RSA
	{
		#region Functions
		public static PrivateKey GetPrivateKey()
		{
			using (RSACryptoServiceProvider p_RSA = new RSACryptoServiceProvider())
			{
				return p_RSA.ExportParameters(true);
			}
		}
		
		public static Byte[] Encrypt(PublicKey _PublicKey, Byte[] _Bytes)
		{
			Byte[] result;
			using (RSACryptoServiceProvider p_RSA = new RSACryptoServiceProvider())
			{
				p_RSA.ImportParameters(_PublicKey);
				result = p_RSA.Encrypt(_Bytes, false);
			}
			return result;
		}
		
		public static Byte[] Decrypt(PrivateKey _PrivateKey, Byte[] _Bytes)
		{
			Byte[] result;
			using (RSACryptoServiceProvider p_RSA = new RSACryptoServiceProvider())
			{
				p_RSA.ImportParameters(_PrivateKey);
				result = p_RSA.Decrypt(_Bytes, false);
			}
			return result;
		}
		#endregion
	}

}
