/*
 * Stores version, conversion stage and file-name settings for a client as strings. The constructor
 * and the DEFAULT constants supply the starting values, and each setter replaces null with that
 * property's default.
 */
using System;

namespace ZENBELIO.Core
{
	public class ClientFileInformations
	{
		public const string DEFAULT_VERSION = "1.0";
		public const string DEFAULT_CONVERSION_STAGE = "0";

		public const string DEFAULT_CLIENT_FILE = "client.data";
		public const string DEFAULT_CHIFFRIER_FILE = "chiffrier.data";
		public const string DEFAULT_CONVERSION_FILE = "";
		public const string DEFAULT_FILES_DIRECTORY = "";

		private string version;
		public string Version
		{
			get { return version; }
			// Assigning null restores the default. For example, Version = null gives "1.0" and
			// ClientFile = null gives "client.data".
			set { version = value ?? DEFAULT_VERSION; }
		}

		private string conversionStage;
		public string ConversionStage
		{
			get { return conversionStage; }
			set { conversionStage = value ?? DEFAULT_CONVERSION_STAGE; }
		}

		private string clientFile;
		public string ClientFile
		{
			get { return clientFile; }
			set { clientFile = value ?? DEFAULT_CLIENT_FILE; }
		}

		private string chiffrierFile;
		public string ChiffrierFile
		{
			get { return chiffrierFile; }
			set { chiffrierFile = value ?? DEFAULT_CHIFFRIER_FILE; }
		}


		private string conversionClientFile;
		public string ConversionClientFile
		{
			get { return conversionClientFile; }
			// The conversion properties share the empty default, so null becomes "".
			set { conversionClientFile = value ?? DEFAULT_CONVERSION_FILE; }
		}
		
		private string conversionCabinetFile;
		public string ConversionCabinetFile
		{
			get { return conversionCabinetFile; }
			set { conversionCabinetFile = value ?? DEFAULT_CONVERSION_FILE; }
		}

		private string conversionCommonDataFile;
		public string ConversionCommonDataFile
		{
			get { return conversionCommonDataFile; }
			set { conversionCommonDataFile = value ?? DEFAULT_CONVERSION_FILE;}
		}

		private string filesDirectory;
		public string FilesDirectory
		{
			get { return filesDirectory; }
			set { filesDirectory = value ?? DEFAULT_FILES_DIRECTORY;}
		}

		/// <summary>
		/// Sets the fields directly from the constants, so the getters return the defaults before
		/// any setter runs.
		/// </summary>
		public ClientFileInformations()
		{
			version = DEFAULT_VERSION;
			conversionStage = DEFAULT_CONVERSION_STAGE;
			clientFile = DEFAULT_CLIENT_FILE;
			chiffrierFile = DEFAULT_CHIFFRIER_FILE;
			conversionClientFile = DEFAULT_CONVERSION_FILE;
			conversionCabinetFile = DEFAULT_CONVERSION_FILE;
			conversionCommonDataFile = DEFAULT_CONVERSION_FILE;
		}
	}
}
