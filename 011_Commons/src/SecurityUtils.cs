using System;
using System.Configuration;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Commons
{
	public static class SecurityUtils
	{
		/// <summary>
		/// appSettings key of the firm's in-house server (host name or address).
		/// </summary>
		private const string RentezaServeurSetting = "RentezaServeur";

		private const int PingTimeout = 1000;

		private static readonly byte[] CipherKey = Encoding.ASCII.GetBytes("CHANGEME");

		/// <summary>
		/// True when the program runs inside the firm (set at start-up from GetRentezaServeur).
		/// </summary>
		public static bool IsDomainRenteza { get; set; }

		/// <summary>
		/// Whether the firm's in-house server, named by the "RentezaServeur" application setting,
		/// answers. No setting means no in-house server.
		/// </summary>
		public static bool GetRentezaServeur()
		{
			string server = ConfigurationManager.AppSettings[RentezaServeurSetting];
			if (string.IsNullOrEmpty(server))
				return false;
			try
			{
				using (var ping = new Ping())
				{
					return ping.Send(server.Trim(), PingTimeout).Status == IPStatus.Success;
				}
			}
			catch (PingException)
			{
				return false;
			}
		}

		/// <summary>
		/// Printing the digital signature is reserved to the firm's own workstations.
		/// </summary>
		public static bool IsAllowedToPrintSignature()
		{
			return IsDomainRenteza;
		}

		/// <summary>
		/// Decrypts a Base64 DES cipher text (a password kept in the settings).
		/// </summary>
		public static string Decrypt(string cryptedString)
		{
			using (var cryptoProvider = new DESCryptoServiceProvider())
			using (var memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString)))
			using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(CipherKey, CipherKey), CryptoStreamMode.Read))
			using (var reader = new StreamReader(cryptoStream))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
