/*
 * Serializable settings of one import task, plus mapping file names derived from UserId and
 * ImporterId.
 */
using System;
using System.Xml.Serialization;


namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
	[Serializable]
	public class ImportTaskConfig : ICloneable
	{
		private const string LastMappingSuffix = "Last";
		private const string FileExtensionSeparator = ".";
		private const string UnknownImporterNamePartExtension = ".Unknown";

		[XmlIgnore]
		public string LastMappingFilename
		{
			// For example, UserId "u1" with ImporterId "QuickBooks" gives "u1Last.QuickBooks";
			// with no id, it gives "u1Last.Unknown".
			get { return UserId + LastMappingSuffix + (!string.IsNullOrEmpty(ImporterId) ? FileExtensionSeparator + ImporterId : UnknownImporterNamePartExtension); }
		}

		[XmlIgnore]
		public string MappingFilename
		{
			// Gives "u1.QuickBooks", or "u1.Unknown" when there is no id, in which case it equals
			// DefaultMappingFilename.
			get { return UserId + (!string.IsNullOrEmpty(ImporterId) ? FileExtensionSeparator + ImporterId : UnknownImporterNamePartExtension); }
		}
		[XmlIgnore]
		public string DefaultMappingFilename
		{
			get { return UserId + UnknownImporterNamePartExtension; }
		}

		public string UserId { get; set; }
		public string TrialBalanceFileName { get; set; }
		public string TrialBalanceFileFolder { get; set; }
		public string ImporterId { get; set; }

		public ImportTaskConfig Clone() { return (ImportTaskConfig)((ICloneable)this).Clone(); }
		/// <summary>
		/// A memberwise copy is enough here because every property holds an immutable string.
		/// </summary>
		object ICloneable.Clone() { return MemberwiseClone(); }
	}
}
