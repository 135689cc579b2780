using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace FileHandler.Security
{
    public class TripleDES
    {
        #region Members

        // Cryptage TripleDES.
        protected static TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

        #endregion

        #region External functions

        /// <summary>
        /// Encrypte un tableau de bytes avec la clé fournie.
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_bytes"></param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] _key, byte[] _bytes)
        {
            MemoryStream msEncrypt = new MemoryStream();

            CryptoStream csEncrypt = new CryptoStream(msEncrypt, tdes.CreateEncryptor(_key, _key), CryptoStreamMode.Write);
            byte[] encrypted = null;

            try
            {
                csEncrypt.Write(_bytes, 0, _bytes.Length);
                // FlushFinalBlock writes the padded last block and must run before ToArray. With
                // the provider's default PKCS7 padding, 20 input bytes give 24, and 16 give 24 as
                // well, because a full padding block is added.
                csEncrypt.FlushFinalBlock();
                encrypted = msEncrypt.ToArray();
            }
            catch (Exception e)
            {
                // Only the message of the original exception is kept; its type and stack trace are
                // lost.
                throw new TripleDESException(_key, null, e.Message);
            }
            finally
            {
                csEncrypt.Close();
                msEncrypt.Close();
            }
            return encrypted;
        }

        /// <summary>
        /// Encrypte un objet avec la clé fournie.
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] _key, object _obj)
        {
            // Overload resolution sends byte[] arguments to the other Encrypt, so only non-array
            // values are serialized here; Decrypt deserializes in both cases.
            byte[] objstream = FileHandler.Serializers.Binary.Bin_Serialize(_obj);
            return Encrypt(_key, objstream);
        }

        /// <summary>
        /// Decrypte un tableau de bytes avec la clé fournie.
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_bytes"></param>
        /// <returns></returns>
        public static object Decrypt(byte[] _key, byte[] _bytes)
        {
            MemoryStream msDecrypt = new MemoryStream(_bytes);

            CryptoStream csDecrypt = new CryptoStream(msDecrypt, tdes.CreateDecryptor(_key, _key), CryptoStreamMode.Read);
            // The buffer is sized to the ciphertext, which padding makes at least as long as the
            // plaintext.
            byte[] bufferdata = new byte[msDecrypt.Length];
            object encryptedobj = null;

            try
            {
                csDecrypt.Read(bufferdata, 0, (int)msDecrypt.Length);

                encryptedobj = FileHandler.Serializers.Binary.Bin_Deserialize(bufferdata);
                int i = 0;
                // A result that is itself a byte array is deserialized again, up to ten times, so
                // values serialized in several layers are unwrapped. After ten unwraps it throws
                // even if the tenth produced a non-array.
                while ((encryptedobj.GetType() == typeof(byte[])) && i < 10)
                {
                    encryptedobj = FileHandler.Serializers.Binary.Bin_Deserialize((byte[])encryptedobj);
                    i++;
                }
                if (i >= 10)
                    throw new TripleDESException(_key, encryptedobj, "L'objet décrypté n'a pu être interprété");

            }
            catch(TripleDESException te)
            {
                // Rethrown as is, so the general catch below does not wrap it a second time.
                throw te;
            }
            catch (Exception e)
            {
                // encryptedobj holds whatever was deserialized before the failure, or null.
                throw new TripleDESException(_key, encryptedobj, e.Message);
            }
            finally
            {
                csDecrypt.Close();
                msDecrypt.Close();
            }

            return encryptedobj;
        }

        /// <summary>
        /// Decrypte un tableau de bytes avec la clé fournie.
        /// </summary>
        /// <typeparam name="T">Type de retour.</typeparam>
        /// <param name="_key"></param>
        /// <param name="_bytes"></param>
        /// <returns></returns>
        public static T Decrypt<T>(byte[] _key, byte[] _bytes)
        {
            try
            {
                object _obj = Decrypt(_key, _bytes);
                // A null result gives default(T). A wrong T raises InvalidCastException, which is
                // wrapped with a null key and object.
                if (_obj != null)
                    return (T)_obj;
                else
                    return default(T);
            }
            catch (TripleDESException te)
            {
                throw te;
            }
            catch (Exception e)
            {
                throw new TripleDESException(null, null, e.Message);
            }
        }

        /// <summary>
        /// Crée une clef de cryptage de 128 bits à partir d'un texte simple.
        /// </summary>
        /// <param name="key">La clef en texte simple.</param>
        /// <param name="_keylength">La longueur de la clef de cryptage.</param>        /// <returns></returns>
        public static byte[] MakeKey(string key, TripleDESKeyLength _keylength)
        {
            // Any other enum value keeps the 24-byte length.
            int length = 24;

            switch (_keylength)
            {
                case TripleDESKeyLength.bits_128:
                    length = 16;
                    break;
                case TripleDESKeyLength.bits_192:
                    length = 24;
                    break;
            }

            // Each char adds two bytes, and the text is repeated until there are enough. For
            // example, "abc" gives 6 bytes per pass, so four passes reach 24. An empty string
            // never adds bytes, so the loop does not end.
            List<byte> _key = new List<byte>();
            // Complète la clef jusqu'à obtenir la bonne longueur.
            while (_key.Count < length)
            {
                // Récolte la clef en décimal
                for (int i = 0; i < key.Length; i++)
                { _key.AddRange(BitConverter.GetBytes(key[i])); }
            }

            // Always leaves exactly length bytes.
            _key.RemoveRange(length - 1, _key.Count - length); // Réduit la liste à la longueur désirée.

            return _key.ToArray();
        }

        /// <summary>
        /// Crée une clef de cryptage de 128 bits à partir d'un texte simple.
        /// <para>Cette méthode n'incorpore aucun 0 dans la clef.</para>
        /// </summary>
        /// <param name="key">La clef en texte simple.</param>
        /// <param name="_keylength">La longueur de la clef de cryptage.</param>
        /// <returns></returns>
        public static byte[] MakeStrongKey(string key, TripleDESKeyLength _keylength)
        {
            int length = 24;

            switch (_keylength)
            {
                case TripleDESKeyLength.bits_128:
                    length = 16;
                    break;
                case TripleDESKeyLength.bits_192:
                    length = 24;
                    break;
            }

            List<byte> _key = new List<byte>();
            while (_key.Count < length)
            {
                // Récolte la clef en décimal
                for (int i = 0; i < key.Length; i++)
                {
                    // Zero bytes are skipped, so an ASCII char adds one byte. "abc" gives 3 bytes
                    // per pass, and eight passes reach 24. A string of only '\0' chars never grows
                    // the list.
                    byte[] chars = BitConverter.GetBytes(key[i]);
                    for (int j = 0; j < chars.Length; j++)
                    {
                        if (chars[j] != 0)
                            _key.Add(chars[j]);
                    }
                }
            }

            _key.RemoveRange(length - 1, _key.Count - length); // Réduit la liste à la longueur désirée.

            return _key.ToArray();
        }

        #endregion
    }
}
