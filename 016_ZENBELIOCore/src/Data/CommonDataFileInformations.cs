/*
 * Holds the version, conversion stage and the current and old common-data file names as strings.
 */
namespace ZENBELIO.Core
{
	public class CommonDataFileInformations
	{
		public const string DEFAULT_VERSION = "1.0";
		public const string DEFAULT_CONVERSION_STAGE = "0";

		/// <summary>
		/// The current and old file names are kept separately.
		/// </summary>
		public const string DEFAULTCOMMON_DATA_FILE = "commonv2.data";
		public const string DEFAULTCOMMON_DATA_FILE_OLD = "common.data";

		private string version;
		public string Version
		{
			get { return version; }
			set { version = value ?? DEFAULT_VERSION; }
		}

		private string conversionStage;
		public string ConversionStage
		{
			get { return conversionStage; }
			set { conversionStage = value ?? DEFAULT_CONVERSION_STAGE; }
		}

		private string commonDataFile;
		public string CommonDataFile
		{
			get { return commonDataFile; }
			// A null assignment falls back to the constant, so CommonDataFile = null gives
			// "commonv2.data".
			set { commonDataFile = value ?? DEFAULTCOMMON_DATA_FILE; }
		}

		private string commonDataFileOld;
		public string CommonDataFileOld
		{
			get { return commonDataFileOld; }
			set { commonDataFileOld = value ?? DEFAULTCOMMON_DATA_FILE_OLD; }
		}

		/// <summary>
		/// Starts every field at its default.
		/// </summary>
		public CommonDataFileInformations()
		{
			version = DEFAULT_VERSION;
			conversionStage = DEFAULT_CONVERSION_STAGE;
			commonDataFile = DEFAULTCOMMON_DATA_FILE;
			commonDataFileOld = DEFAULTCOMMON_DATA_FILE_OLD;
		}
	}
}
