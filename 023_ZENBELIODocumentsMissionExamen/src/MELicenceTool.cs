/*
 * MELicenceTool prints a Word file through COM and handles per-year licence files. A licence key
 * is the Base64 DES encryption of the year followed by the user name: Generate produces it,
 * CreateLicence writes it to "icca{year}.lic" under the common path, getKey reads it back raw, and
 * isLicenced decrypts it and checks the year prefix and user-name suffix. Encrypt and Decrypt take
 * key and IV from the same byte array, so a key made with one array only decrypts with that same
 * array.
 */
using Commons;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace ZENBELIO.Documents.MissionExamen
{
    public class MELicenceTool
    {
        /// <summary>
        /// With a null printerName the user picks a printer in a PrintDialog; cancelling leaves it
        /// null, and the method then returns null without starting Word.
        /// </summary>
        public static string PrintWordDocument(string document, string printerName)
        {
               PrintDialog printDialog = new PrintDialog();

            if (printerName == null && printDialog.ShowDialog() == DialogResult.OK)
            {
                printerName = printDialog.PrinterSettings.PrinterName;
            }

            if (printerName != null)
            {

                object fileName = document;

                object oMissing = System.Reflection.Missing.Value; //This parameter is no necessary

                // Creates the COM object from its class id and casts it to Word.Application;
                // ActivePrinter is set before the file is opened so the print goes to the chosen
                // printer.
                System.Type wordType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));

                Word.Application oWord;
                oWord = (Word.Application)Activator.CreateInstance(wordType);
                oWord.ActivePrinter = printerName;
                // Open takes sixteen ref parameters; only the file name is given and every other
                // one is Missing, so Word uses its defaults.
                Word._Document oDoc = oWord.Documents.Open(ref fileName, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing);

                object copies = "1";
                object pages = "";
                object range = Word.WdPrintOutRange.wdPrintAllDocument;
                object item = Word.WdPrintOutItem.wdPrintDocumentContent;
                object pageType = Word.WdPrintOutPages.wdPrintAllPages;
                object oTrue = true;
                object oFalse = false;

                // Positional PrintOut arguments: Background true, Append false, the whole
                // document, document content, one copy, all pages, PrintToFile false, Collate true
                // and ManualDuplexPrint false; the rest are Missing.
                oDoc.PrintOut(ref oTrue, ref oFalse, ref range, ref oMissing, ref oMissing, ref oMissing,
                        ref item, ref copies, ref pages, ref pageType, ref oFalse, ref oTrue, ref oMissing,
                        ref oFalse, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                object doNotSaveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
                // The document is closed without saving, so printing never changes the file on
                // disk.
                oDoc.Close(ref doNotSaveChanges, ref oMissing, ref oMissing);

                return printDialog.PrinterSettings.PrinterName;
            }
            return null;
        }


        /// <summary>
        /// Returns true when the SecurityUtils domain flag is set, or when the year's licence file
        /// decrypts to text starting with year and ending with userName. For year "2020" and user
        /// "Abc" the key must decrypt to "2020Abc". Any decrypt or Base64 failure is swallowed and
        /// leaves the earlier result unchanged.
        /// </summary>
        public static bool isLicenced(string zenbelioCommonPath, string userName, string year)
        {
            bool bRet = false;
            if (SecurityUtils.IsDomainRenteza) bRet = true;

            string licenceFilename = Path.Combine(zenbelioCommonPath, "icca" + year + ".lic");
            if (File.Exists(licenceFilename))
            {
                string contentFile = File.ReadAllText(licenceFilename);

                if (contentFile != null && contentFile.Length > 0)
                {
                    try
                    {
                        if (Decrypt(contentFile).StartsWith(year) && Decrypt(contentFile).EndsWith(userName))
                        {
                            bRet = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns the raw file content without decrypting it, or an empty string when the file is
        /// missing or empty.
        /// </summary>
        public static string getKey(string zenbelioCommonPath, string year)
        {
            string bRet = "";

            string licenceFilename = Path.Combine(zenbelioCommonPath, "icca" + year + ".lic");
            if (File.Exists(licenceFilename))
            {
                string contentFile = File.ReadAllText(licenceFilename);

                if (contentFile != null && contentFile.Length > 0)
                {
                    bRet = contentFile;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Overwrites any existing licence file for that year with the key exactly as given; the
        /// key is not decrypted or checked here.
        /// </summary>
        public static void CreateLicence(string zenbelioCommonPath, string key, string year)
        {
            string licenceFilename = Path.Combine(zenbelioCommonPath, "icca" + year + ".lic");

            File.WriteAllText(licenceFilename, key);
        }

        /// <summary>
        /// Encrypt throws ArgumentNullException only when year + userName is empty, which happens
        /// when both are null or empty.
        /// </summary>
        public static string Generate(string userName, string year)
        {
            string sRet = Encrypt(year + userName);

            return sRet;

        }

        #region Encryption Settings
        /// <summary>
        /// Used as both DES key and IV; DES requires an 8-byte key and IV, so changing this array's
        /// length makes Encrypt and Decrypt throw.
        /// </summary>
        private static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");

        #region Encryption
        /// <summary> 
        /// Encrypt a string with DES. Return the cipher text as Base64.
        /// </summary> 
        /// <param name="originalString">The text string to be encrypted.</param> 
        /// <returns></returns> 
        private static string Encrypt(string originalString)
        {
            if (String.IsNullOrEmpty(originalString))
            {
                throw new ArgumentNullException
                       ("The string which needs to be encrypted can not be null.");
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(originalString);
            writer.Flush();
            // FlushFinalBlock writes the padded last block, without which the cipher text would be
            // cut short. GetBuffer can be longer than the data written, so only Length bytes are
            // encoded.
            cryptoStream.FlushFinalBlock();
            writer.Flush();
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }
        #endregion


        #region Decryption
        /// <summary> 
        /// Decrypt a Base64 DES cipher text. Return the plain string.
        /// </summary> 
        /// <param name="cryptedString">The crypted string which needs to be decrypted.</param> 
        /// <returns></returns> 

        private static string Decrypt(string cryptedString)
        {
            if (String.IsNullOrEmpty(cryptedString))
            {
                throw new ArgumentNullException
                   ("The string which needs to be decrypted can not be null.");
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            // FromBase64String throws FormatException on non-Base64 text, and a mismatched key or
            // bad padding throws CryptographicException while reading; isLicenced catches both.
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
            CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cryptoStream);
            return reader.ReadToEnd();
        }
        #endregion
        #endregion

    }
}
