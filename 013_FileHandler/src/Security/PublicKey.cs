/*
 * Holds the public half of an RSA key, the modulus and exponent, and converts implicitly to and
 * from RSAParameters; every other parameter is dropped or left null.
 */
namespace FileHandler.Security
{
	using System;
	using System.Security.Cryptography;

	[Serializable]
	public struct PublicKey
	{
		public Byte[] Exponent;
		public Byte[] Modulus;

		public static implicit operator RSAParameters(PublicKey _Value)
		{
			return new RSAParameters()
			{
				Exponent = _Value.Exponent,
				Modulus = _Value.Modulus
			};
		}

		public static implicit operator PublicKey(RSAParameters _Value)
		{
			return new PublicKey()
			{
				Exponent = _Value.Exponent,
				Modulus = _Value.Modulus
			};
		}
	}

}
