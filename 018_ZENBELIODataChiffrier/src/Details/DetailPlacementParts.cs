/*
 * Extends DetailPlacement with the CourtTerme, ImposeFed, ImposeProv, ReportFed and ReportProv
 * amounts, each setter raising OnDetailChanged. The Fisc_report methods derive a value from the
 * inherited CoutAnC and CoutAnP, the Diagnostic methods flag amounts larger than those costs, and
 * the year shift subtracts the Impose amounts from the Report amounts.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailPlacementParts : DetailPlacement
	{
		private Montant _CourtTerme;
		private Montant _imposeFed;
		private Montant _imposeProv;
		private Montant _reportFed;
		private Montant _reportProv;

		public Montant CourtTerme { get { return _CourtTerme; } set { _CourtTerme = value; OnDetailChanged(); } }
		public Montant ImposeFed { get { return _imposeFed; } set { _imposeFed = value; OnDetailChanged(); } }
		public Montant ImposeProv { get { return _imposeProv; } set { _imposeProv = value; OnDetailChanged(); } }
		public Montant ReportFed { get { return _reportFed; } set { _reportFed = value; OnDetailChanged(); } }
		public Montant ReportProv { get { return _reportProv; } set { _reportProv = value; OnDetailChanged(); } }


		public DetailPlacementParts(IDetails _Parent, ISousLigne _SousLigne)
			: base(_Parent, _SousLigne)
		{
			_CourtTerme = Montant.Zero;
			_imposeFed = Montant.Zero;
			_imposeProv = Montant.Zero;
			_reportFed = Montant.Zero;
			_reportProv = Montant.Zero;
		}

		/// <summary>
		/// With a zero CoutAnP the stored ReportFed is returned as is; otherwise the result is zero
		/// unless CoutAnC exceeds CoutAnP. For example CoutAnC 1000, CoutAnP 600, ReportFed 100 and
		/// ImposeFed 50 give 1000 - 600 - 100 - 50 = 250.
		/// </summary>
		public Montant Fisc_reportFed()
		{
			Montant report = Montant.Zero;
			if (CoutAnP == Montant.Zero)
				return _reportFed;
			if (CoutAnC > CoutAnP)
				report = CoutAnC - CoutAnP - _reportFed - _imposeFed;
			return report;
		}

		/// <summary>
		/// Same rule as Fisc_reportFed, using the provincial amounts.
		/// </summary>
		public Montant Fisc_reportProv()
		{

			Montant report = Montant.Zero;
			if (CoutAnP == Montant.Zero)
				return _reportProv;
			if (CoutAnC > CoutAnP)
				report = CoutAnC - CoutAnP - _reportProv - _imposeProv;
			return report;
		}

		/// <summary>
		/// True when ImposeFed is larger than ReportFed plus CoutAcquisition.
		/// </summary>
		public bool DiagnosticImposeFed()
		{
			return _imposeFed > _reportFed + CoutAcquisition;
		}

		public bool DiagnosticImposeProv()
		{
			return _imposeProv > _reportProv + CoutAcquisition;
		}

		/// <summary>
		/// True when ReportFed net of ImposeFed is larger than CoutAnC.
		/// </summary>
		public bool DiagnosticReportFed()
		{
			return _reportFed - _imposeFed > CoutAnC;
		}

		public bool DiagnosticReportProv()
		{
			return _reportProv - _imposeProv > CoutAnC;
		}

		/// <summary>
		/// The Report amounts are reduced before the Impose amounts are cleared, so the order
		/// matters: ReportFed 500 and ImposeFed 200 leave ReportFed 300 and ImposeFed 0. CourtTerme
		/// is also reset.
		/// </summary>
		protected override void DecalerAnneeInternal(DateTime dateDebut)
		{
			_reportFed -= _imposeFed;
			_reportProv -= _imposeProv;
			_CourtTerme = Montant.Zero;
			_imposeFed = Montant.Zero;
			_imposeProv = Montant.Zero;
		}
	}
}
