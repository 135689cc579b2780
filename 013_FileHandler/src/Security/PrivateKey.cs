/*
 * Holds the components of an RSA key pair as public byte-array fields and converts implicitly to
 * and from RSAParameters. The conversions copy array references, not contents. GetPublicKey keeps
 * only the modulus and exponent and shares those arrays.
 */
namespace FileHandler.Security
{
	using System;
	using System.Security.Cryptography;

	public struct PrivateKey
	{
		public Byte[] D;
		public Byte[] DP;
		public Byte[] DQ;
		public Byte[] Exponent;
		public Byte[] InverseQ;
		public Byte[] Modulus;
		public Byte[] P;
		public Byte[] Q;
		
		public static implicit operator RSAParameters(PrivateKey _Value)
		{
			return new RSAParameters()
			{
				D = _Value.D,
				DP = _Value.DP,
				DQ = _Value.DQ,
				Exponent = _Value.Exponent,
				InverseQ = _Value.InverseQ,
				Modulus = _Value.Modulus,
				P = _Value.P,
				Q = _Value.Q
			};
		}

		public static implicit operator PrivateKey(RSAParameters _Value)
		{
			return new PrivateKey()
			{
				D = _Value.D,
				DP = _Value.DP,
				DQ = _Value.DQ,
				Exponent = _Value.Exponent,
				InverseQ = _Value.InverseQ,
				Modulus = _Value.Modulus,
				P = _Value.P,
				Q = _Value.Q
			};
		}
		public PublicKey GetPublicKey()
		{
			return new PublicKey() { Exponent = this.Exponent, Modulus = this.Modulus };
		}
	}

}
