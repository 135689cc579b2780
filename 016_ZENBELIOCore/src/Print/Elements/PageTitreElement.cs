/*
 * Prints a client's title block: the upper-cased company name, a heading naming the kind of
 * financial statements, and the end date of the current period, each centred across the page
 * width. One bold font, picked in the constructor from the length of the company name, serves all
 * three lines. GetHeight measures the same three strings plus a fixed 135 units, and Print uses
 * that height for the border rectangle before it draws the lines at growing vertical offsets. When
 * the report type is one of the two APCI notes types, no border is drawn and the text starts
 * higher.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents.Etats.Styles;

using StringAlignment = System.Drawing.StringAlignment;
using Style = ZENBELIO.Documents.Etats.Styles.Style;

namespace ZENBELIO.Core.Print.Elements
{
	internal class PageTitreElement : PrintableElementBase
	{
		const int Spacing = 45;
		readonly Font TextFont;

		readonly IEntrepriseClient _entrepriseClient;
		readonly bool _withBorders;

		const int HeightCorrection = 40;

		/// <summary>
		/// Set once in the constructor from the mandate's report type. It turns off the border and
		/// moves the first line up from 85 to 35.
		/// </summary>
		private readonly bool _APCIFormat = false;

		/// <summary>
		/// Builds the heading from the base text "ÉTATS FINANCIERS". For the
		/// Mission_Examen_Informations_Financieres report type, the base becomes "INFORMATIONS
		/// FINANCIÈRES" and the suffixes take the feminine plural. Otherwise masculine plural
		/// suffixes are added to the default. A TypeDalteRio value that no case handles leaves the
		/// base text unchanged; for example, Consolides under that report type gives "INFORMATIONS
		/// FINANCIÈRES CONSOLIDÉES".
		/// </summary>
		private string DalteRio
		{
			get
			{
				string message = "ÉTATS FINANCIERS";
				if (_entrepriseClient != null)
				{
					if (_entrepriseClient.Mandat.TypeRapport == ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport.Mission_Examen_Informations_Financieres)
					{
						message = "INFORMATIONS FINANCIÈRES";
						switch (_entrepriseClient.Mandat.TypeDalteRio)
						{
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Consolides:
								message += " CONSOLIDÉES";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.NonConsolides:
								message += " NON CONSOLIDÉES";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Cumules:
								message += " CUMULÉES";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Amendes:
								message += " AMENDÉES";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Interimaires:
								message += " INTÉRIMAIRES";
								break;
						}
					}
					else
					{
						switch (_entrepriseClient.Mandat.TypeDalteRio)
						{
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Consolides:
								message += " CONSOLIDÉS";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.NonConsolides:
								message += " NON CONSOLIDÉS";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Cumules:
								message += " CUMULÉS";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Amendes:
								message += " AMENDÉS";
								break;
							case ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Interimaires:
								message += " INTÉRIMAIRES";
								break;
						}
					}
				}

				return message;
			}
		}

		public PageTitreElement(IEntrepriseClient entrepriseClient)
			: this(entrepriseClient, true)
		{
		}

		public PageTitreElement(IEntrepriseClient entrepriseClient, bool withBorders)
		{
			if (entrepriseClient == null)
				throw new ArgumentNullException("entrepriseClient");

			// The font size falls as the name gets longer: under 68 characters gives 14 pt, 68 to
			// 74 gives 12 pt, and 75 or more gives 10 pt. All are bold in the default style's
			// family, and the same font is used for every line of the block.
			if (entrepriseClient.RaisonSociale.Length < 68)
			{
				TextFont = new Font(Style.Default.Font.FontFamily, 14, FontStyle.Bold);
			}
			else if (entrepriseClient.RaisonSociale.Length < 75)
			{
				TextFont = new Font(Style.Default.Font.FontFamily, 12, FontStyle.Bold);
			}
			else
			{
				TextFont = new Font(Style.Default.Font.FontFamily, 10, FontStyle.Bold);
			}

			_entrepriseClient = entrepriseClient;
			_withBorders = withBorders;

			// modification pour le nouveau format IF de l'APCI
			_APCIFormat = entrepriseClient.Mandat.TypeRapport == Data.Entreprises.Clients.Mandats.TypeRapport.Notes_Etats_Financiers_APCI || entrepriseClient.Mandat.TypeRapport == Data.Entreprises.Clients.Mandats.TypeRapport.Notes_Etats_Financiers_APCI_STANDARD;
		}

		#region IPrintableElement Members

		public override int GetWidth(IPrintContext context)
		{
			return context.Width;
		}

		/// <summary>
		/// Adds 135 units to the wrapped heights of the name, the heading and the current-period
		/// end date, each measured against the context width.
		/// </summary>
		public override int GetHeight(IPrintContext context)
		{
			return 135 + MeasureStringHeight(_entrepriseClient.RaisonSociale.ToUpper(), TextFont, context.Width, context.Printer) +
				   MeasureStringHeight(DalteRio, TextFont, context.Width, context.Printer) +
				   MeasureStringHeight(ToLongDateStringOrdinal(_entrepriseClient.Periodes.Courant.Fin), TextFont, context.Width, context.Printer) ;
		}

		public override void Print(IPrintContext context, IPrinter printer)
		{
			if (!_APCIFormat)
			{
			if (_withBorders)
			{
				var borders = new ElementBorders(BorderSide.DoubleNormal, BorderSide.SingleNormal, BorderSide.None, BorderSide.None);
				// The rectangle starts HeightCorrection (40) units down, spans the full context
				// width and is as tall as GetHeight reports.
				var rectangle = new Rectangle(0, HeightCorrection, GetWidth(context), GetHeight(context));
				printer.PrintBorder(borders, rectangle);
			}
			}
			// The lines are stacked by moving the offset down by each measured height, with
			// Spacing (45) added after the name. For example, a name 20 units high at 85 puts the
			// heading at 150.
			int offset = 85;
			if (_APCIFormat)
				offset = 35; 
			string raisonSociale = _entrepriseClient.RaisonSociale.ToUpper();
			int raisonSocialeHeight = MeasureStringHeight(raisonSociale, TextFont, context.Printer);
			
			var clientRect = new Rectangle(0, offset, context.Width, raisonSocialeHeight);
			printer.DrawString(TextFont, clientRect, Brushes.Black, raisonSociale, StringAlignment.Center, StringAlignment.Center);
			offset += raisonSocialeHeight;

			// descrition
			offset += Spacing;
			int DalteRioHeight = MeasureStringHeight(DalteRio, TextFont, context.Printer);
			var rect = new Rectangle(0, offset, context.Width, DalteRioHeight);
			printer.DrawString(TextFont, rect, Brushes.Black, DalteRio, StringAlignment.Center, StringAlignment.Center);
			offset += DalteRioHeight;

			string date = "";
			if (_entrepriseClient.Periodes.AnneeFlottante)
			{
				date = ToLongDateStringOrdinal(_entrepriseClient.Periodes.Courant.Fin);
			}
			else
			{
				date = ToLongDateStringOrdinal(_entrepriseClient.Periodes.Courant.Fin);
			}
			int dateHeight = MeasureStringHeight(date, TextFont, context.Printer);
			var spanRect = new Rectangle(0, offset, context.Width, dateHeight);
			printer.DrawString(TextFont, spanRect, Brushes.Black, date, StringAlignment.Center, StringAlignment.Center);
		}

		/// <summary>
		/// Returns null for any height instead of giving split parts.
		/// </summary>
		public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
		{
			return null;
		}

		#endregion
	}
}
