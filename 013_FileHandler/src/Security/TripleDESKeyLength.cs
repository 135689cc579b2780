/*
 * Selects a Triple DES key size: 192 or 128 bits.
 */
namespace FileHandler.Security
{
	public enum TripleDESKeyLength
	{
		bits_192 = 0,
		bits_128 = 1
	}
}
