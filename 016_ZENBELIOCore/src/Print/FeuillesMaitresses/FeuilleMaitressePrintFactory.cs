/*
 * Builds print tasks for feuilles maîtresses. Every Build overload ends in Build(IEnumerable,
 * bool), which hands CreateTask a callback that writes the document. For each non-empty sheet,
 * that callback starts a landscape page with its own header and footer and opens a
 * table-of-contents entry. It then registers the title and column headers as repeating elements,
 * writes one row per non-empty line (plus per-account detail rows when details are asked for), a
 * totals row, and the sheet's notes. BuildIndex makes a separate task that lists each sheet's name
 * and section. The fonts are static, created once in the static constructor and shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;

using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;

using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;

using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Styles;

using StringAlignment = System.Drawing.StringAlignment;
using Font = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using FontStyle = System.Drawing.FontStyle;
using Color = System.Drawing.Color;


namespace ZENBELIO.Core.Print.FeuillesMaitresses
{
	public class FeuilleMaitressePrintFactory : ZENBELIODocumentFactory, IFeuilleMaitressePrintFactory
	{
		const int ColumnNoLigneWidth = 50;
		const int ColumnMontantWidth = 90;
		const int ColumnNoteWidth = 40;
		const int ColumnNoEcritureWidth = 60;
		const int ColumnIndexWidth = 275;
		const int EmptyRowHeight = 10;
		/// <summary>
		/// The base font is 8 pt generic sans serif. TextBoldFont is its bold variant, and
		/// TitreFont is 12 pt bold in the same family.
		/// </summary>
		static readonly Font TextFont;
		static readonly Font TextBoldFont;
		static readonly Font TitreFont;
		readonly IEntrepriseClientManager entrepriseClientManager;
		readonly IFeuilleMaitresseManager feuilleMaitresseManager;


		static FeuilleMaitressePrintFactory()
		{
			TextFont = new Font(FontFamily.GenericSansSerif, 8);
			TextBoldFont = new Font(TextFont, FontStyle.Bold);
			TitreFont = new Font(TextFont.FontFamily, 12, FontStyle.Bold);
		}

		/// <summary>
		/// Both managers are required. configManager goes to the base constructor without a check
		/// here.
		/// </summary>
		public FeuilleMaitressePrintFactory(IEntrepriseClientManager entrepriseClientManager, IFeuilleMaitresseManager feuilleMaitresseManager, IGEFConfigManager configManager)
			: base(configManager)
		{
			if (entrepriseClientManager == null)
			{
				throw new ArgumentNullException("entrepriseClientManager");
			}

			if (feuilleMaitresseManager == null)
			{
				throw new ArgumentNullException("feuilleMaitresseManager");
			}

			this.feuilleMaitresseManager = feuilleMaitresseManager;
			this.entrepriseClientManager = entrepriseClientManager;
		}

		/// <summary>
		/// The single-sheet overloads wrap the sheet in a one-element array. The parameterless ones
		/// print every sheet from the manager. Where printDetails is not given, it defaults to
		/// false.
		/// </summary>
		public Commons.Print.IPrintTask Build(FeuilleMaitresse feuilleMaitresse)
		{
			return Build(new[] { feuilleMaitresse }, false);
		}

		public Commons.Print.IPrintTask Build(FeuilleMaitresse feuilleMaitresse, bool printDetails)
		{
			return Build(new[] { feuilleMaitresse }, printDetails);
		}

		public Commons.Print.IPrintTask Build()
		{
			return Build(feuilleMaitresseManager.FeuillesMaitresses, false);
		}

		public Commons.Print.IPrintTask Build(bool printDetails)
		{
			return Build(feuilleMaitresseManager.FeuillesMaitresses, printDetails);
		}

		public Commons.Print.IPrintTask Build(IEnumerable<FeuilleMaitresse> feuilles)
		{
			return Build(feuilles, false);
		}

		public Commons.Print.IPrintTask Build(IEnumerable<FeuilleMaitresse> feuilles, bool printDetails)
		{
			// The callback runs against the task's document. The order of calls inside it decides
			// page breaks, repeated rows and the nesting of table-of-contents entries.
			return CreateTask("Feuilles maîtresses",
							  document =>
							  {
								  var bordersTop = new ElementBorders(new BorderSide(BorderStyle.Single, Color.Black, BorderWeight.Normal));
								  // Four-sided borders placed only on the amount cells of the
								  // totals row: one single side, one double side and two with no
								  // line.
								  var bordersMonetaires = new ElementBorders(new BorderSide(BorderStyle.Single, Color.Black, BorderWeight.Normal), new BorderSide(
								  	BorderStyle.Double, Color.Black, BorderWeight.Normal), new BorderSide(BorderStyle.None, Color.Black), new BorderSide(
								  	BorderStyle.None, Color.Black));
								  // One spacer instance is added wherever a blank gap is needed,
								  // both here and in the totals section.
								  var emptyRow = new EmptyRowElement(EmptyRowHeight);
								  // Empty sheets are skipped completely, so they get no page break
								  // and no table-of-contents entry.
								  foreach (FeuilleMaitresse feuille in feuilles.Where(f => !f.IsEmpty))
								  {
									  // Each sheet gets a new page with its own properties, so the
									  // footer shows that sheet's reviser, preparer and section.
									  document.PageBreak(GetPageProperties(entrepriseClientManager.EntrepriseClient, feuille));
									  document.OpenTableOfContentEntry(feuille.Name);

									  var titleRow = new DataRowElement();
									  titleRow.Add(new DataCellElement(feuille.Name, TitreFont));

									  var headerRow = new DataRowElement();
									  // The eleven header cells set the column order and widths.
									  // Line, detail and totals rows must follow the same count
									  // and order. The two year columns come from the end years of
									  // the current and previous periods.
									  headerRow.AddRange(new[]
								  					  {
								  					  	new DataCellElement("Ligne", TextBoldFont, ColumnNoLigneWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("Description", TextBoldFont, alignment: StringAlignment.Center, borders: bordersTop),
								  					  	new DataCellElement("Balance de vérification", TextBoldFont, ColumnMontantWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("#", TextBoldFont, ColumnNoEcritureWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("Réguls.", TextBoldFont, ColumnMontantWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("REF", TextBoldFont, ColumnNoteWidth, StringAlignment.Center, bordersTop),
								  						new DataCellElement(entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin.Year.ToString(), TextBoldFont, ColumnMontantWidth, StringAlignment.Center, bordersTop),
								  						new DataCellElement(entrepriseClientManager.EntrepriseClient.Periodes.Precedent.Fin.Year.ToString(), TextBoldFont, ColumnMontantWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("$", TextBoldFont, ColumnMontantWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("%", TextBoldFont, ColumnMontantWidth, StringAlignment.Center, bordersTop),
								  					  	new DataCellElement("Note", TextBoldFont, ColumnNoteWidth, StringAlignment.Center, bordersTop),
								  					  });

									  // Title, spacer, header and spacer are added between Start
									  // and End so they are registered as page-repeat elements for
									  // this sheet.
									  document.StartPageRepeatElements();
									  document.Add(titleRow);
									  document.Add(emptyRow);
									  document.Add(headerRow);
									  document.Add(emptyRow);
									  document.EndPageRepeatElements();

									  // With printDetails, each main line is bold so it stands
									  // apart from its detail rows, which always use the regular
									  // font. The difference and variation cells are left blank
									  // when their value equals zero, and entry numbers are joined
									  // with ", ".
									  foreach (LigneFeuilleMaitresse ligne in feuille.Lignes.Where(l => !l.IsEmpty))
									  {
										  var ligneRow = new DataRowElement
												  {
													  // Ligne
													  new DataCellElement(ligne.NoLigne, printDetails ? TextBoldFont : TextFont, ColumnNoLigneWidth),

													  // Description
													  new DataCellElement(ligne.Libelle, printDetails ? TextBoldFont : TextFont),

													  // Montant balance de verification
													  new DataCellElement(ligne.BalanceVerification.ToString(), printDetails ? TextBoldFont : TextFont, ColumnMontantWidth, StringAlignment.Far),

													  // N° ecriture
													  new DataCellElement(string.Join(", ", ligne.Ecritures.Select(e => e.NoEcriture.ToString()).ToArray()),
													  	printDetails ? TextBoldFont : TextFont, ColumnNoEcritureWidth, StringAlignment.Center),
													  new DataCellElement(ligne.Regularisations.ToString(), printDetails ? TextBoldFont : TextFont, ColumnMontantWidth, StringAlignment.Far),

													  // Note
													  new DataCellElement(ligne.Ref, printDetails ? TextBoldFont : TextFont, ColumnNoteWidth, StringAlignment.Center),
													  new DataCellElement(ligne.Courant.ToString(), printDetails ? TextBoldFont : TextFont, ColumnMontantWidth, StringAlignment.Far),
													  new DataCellElement(ligne.Comparatif.ToString(), printDetails ? TextBoldFont : TextFont, ColumnMontantWidth, StringAlignment.Far),
													  new DataCellElement(ligne.Difference.Equals(Montant.Zero) ? string.Empty : ligne.Difference.ToString(), printDetails ? TextBoldFont : TextFont, ColumnMontantWidth, StringAlignment.Far),
													  new DataCellElement(ligne.Variation.Equals(Pourcentage.Zero) ? string.Empty : ligne.Variation.ToString(), printDetails ? TextBoldFont : TextFont, ColumnMontantWidth, StringAlignment.Far),
													  new DataCellElement(ligne.Note, printDetails ? TextBoldFont : TextFont, ColumnNoteWidth, StringAlignment.Center)
												  };
										  document.Add(ligneRow);
										  if (printDetails)
										  {
											  // A detail is printed only if at least one of its
											  // eight debit or credit amounts is not zero.
											  foreach (var detail in ligne.SousLigne.Details.Where(detail => detail.BilanDebit != 0 || detail.BilanCredit != 0 || detail.RegulDebit != 0 || detail.RegulCredit != 0 ||
											  															 detail.OperationDebit != 0 || detail.OperationCredit != 0 || detail.ComparatifDebit != 0 || detail.ComparatifCredit != 0))
											  {
												  // The detail columns are built from signed net
												  // amounts. The trial-balance column is (BilanDebit +
												  // OperationDebit) − (BilanCredit + OperationCredit).
												  // The adjustment column is RegulDebit − RegulCredit,
												  // and the current column adds both. For example, 500
												  // + 100 − 50 gives 550, a RegulCredit of 20 gives
												  // −20, and the current column shows 530.
												  var detailRow = new DataRowElement
																  {
																  	// Ligne
																  	new DataCellElement(detail.CodeGL, TextFont, ColumnNoLigneWidth, StringAlignment.Far),
																  
																  		// Description
																  	new DataCellElement(detail.Description, TextFont),
																  
																  		// Montant balance de verification
																  	new DataCellElement((detail.BilanDebit + detail.OperationDebit - (detail.BilanCredit + detail.OperationCredit)).ToString(), TextFont, ColumnMontantWidth,
																  	                    StringAlignment.Far),
																  
																  		// N° ecriture
																  	new DataCellElement(string.Empty, TextFont, ColumnNoEcritureWidth, StringAlignment.Center),
																  		// Regul
																  	new DataCellElement((detail.RegulDebit - detail.RegulCredit).ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far),
																  
																  		// Note
																  	new DataCellElement(string.Empty, TextFont, ColumnNoteWidth, StringAlignment.Center),
																  	new DataCellElement((detail.BilanDebit + detail.OperationDebit + detail.RegulDebit - (detail.BilanCredit + detail.OperationCredit + detail.RegulCredit)).ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far),
																  	new DataCellElement((detail.ComparatifDebit - detail.ComparatifCredit).ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far),
																  	new DataCellElement(string.Empty, TextFont, ColumnMontantWidth, StringAlignment.Far),
																  		new DataCellElement(string.Empty, TextFont, ColumnMontantWidth, StringAlignment.Far),
																  		    new DataCellElement(string.Empty, TextFont, ColumnNoteWidth, StringAlignment.Center)
																  };
												  document.Add(detailRow);
											  }
										  }
									  }
									  // The totals row leaves the text columns empty and shows the
									  // sheet's four totals, framed with bordersMonetaires.
									  var totalsRow = new DataRowElement
													 {
														 // Ligne
														 new DataCellElement(string.Empty, TextFont, ColumnNoLigneWidth),

														 // Description
														 new DataCellElement(string.Empty, TextFont),

														 // Montant balance de verification
														 new DataCellElement(feuille.TotalBV.ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far, bordersMonetaires),

														 // N° ecriture
														 new DataCellElement(string.Empty, TextFont, ColumnNoEcritureWidth),
														 new DataCellElement(feuille.TotalRegul.ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far, bordersMonetaires),

														 // Note
														 new DataCellElement(string.Empty, TextFont, ColumnNoteWidth),
														 new DataCellElement(feuille.TotalCourant.ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far, bordersMonetaires),
														 new DataCellElement(feuille.TotalComparatif.ToString(), TextFont, ColumnMontantWidth, StringAlignment.Far, bordersMonetaires),
														 new DataCellElement(string.Empty, TextFont, ColumnMontantWidth),
														 new DataCellElement(string.Empty, TextFont, ColumnMontantWidth),
														 new DataCellElement(string.Empty, TextFont, ColumnNoteWidth)
													 };

									  document.Add(emptyRow);
									  document.Add(totalsRow);

									  // Drops the repeat block registered above, so it no longer
									  // applies to the notes that follow.
									  document.RemoveLatestPageRepeatElements();

									  document.Add(emptyRow);
									  document.Add(new TextElement(feuille.Notes, TextFont));
									  // Closes the entry opened for this sheet, keeping each Open
									  // matched by one Close.
									  document.CloseTableOfContentEntry();
								  }
							  });
		}

		/// <summary>
		/// Left and right margins reuse the line-column width (50), with 30 at the top and 75 at
		/// the bottom, in landscape.
		/// </summary>
		static PageProperties GetPageProperties(IEntrepriseClient entrepriseClient, FeuilleMaitresse feuilleMaitresse)
		{
			var pageProperties = new PageProperties
								 	{
								 		Margins = new Margins(ColumnNoLigneWidth, ColumnNoLigneWidth, 30, 75),
								 		Layout = PageLayout.Landscape
								 	};
			pageProperties.Header.Add(GetHeader(entrepriseClient));
			pageProperties.Footer.Add(GetFooter(feuilleMaitresse));
			return pageProperties;
		}

		static IElement GetHeader(IEntrepriseClient entrepriseClient)
		{
			return new FeuilleMaitresseHeader(entrepriseClient);
		}

		static IElement GetFooter(FeuilleMaitresse feuilleMaitresse)
		{
			// The footer carries the sheet's reviser, preparer and section, passed in that order
			// with true.
			return new ReviewedDocumentFooter(feuilleMaitresse.RevisePar, feuilleMaitresse.PreparePar, feuilleMaitresse.Section, true);
		}

		static IElement GetFooter()
		{
			return new FeuilleMaitresseFooter(null);
		}

		/// <summary>
		/// Builds a PrintTask directly rather than through CreateTask. After one page break and the
		/// title, it adds a row for each non-empty sheet: the name in a 275-wide cell, then the
		/// section, then a spacer.
		/// </summary>
		public Commons.Print.IPrintTask BuildIndex(IEnumerable<FeuilleMaitresse> feuilles, IEntrepriseClient entrepriseClient)
		{
			return new PrintTask("Index feuilles maîtresses",
								 document =>
								 {
									 var emptyRow = new EmptyRowElement(EmptyRowHeight);
									 document.PageBreak(GetPageProperties(entrepriseClient));

									 var titleRow = new DataRowElement();
									 titleRow.Add(new DataCellElement("Index des feuilles maîtresses", TitreFont));
									 document.Add(titleRow);
									 document.Add(emptyRow);

									 foreach (FeuilleMaitresse feuille in feuilles.Where(f => !f.IsEmpty))
									 {
										 var headerRow = new DataRowElement();

										 headerRow.AddRange(new[]
                                            {
                                                new DataCellElement(feuille.Name, TextFont, ColumnIndexWidth),
                                                new DataCellElement(feuille.Section, TextFont)
                                            });

										 document.Add(headerRow);
										 document.Add(emptyRow);
									 }
								 });
		}

		/// <summary>
		/// Index pages use the same side and top margins but a 100 bottom margin. No layout is set,
		/// and the footer is built with null.
		/// </summary>
		static PageProperties GetPageProperties(IEntrepriseClient entrepriseClient)
		{
			var pageProperties = new PageProperties
			                     {
			                     	Margins = new Margins(ColumnNoLigneWidth, ColumnNoLigneWidth, 30, 100),
			                     };
			pageProperties.Header.Add(GetHeader(entrepriseClient));
			pageProperties.Footer.Add(GetFooter());
			return pageProperties;
		}
	}
}
