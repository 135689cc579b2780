/*
 * Totals chiffrier amounts by TEDF code into a SortedDictionary at construction. Fill visits every
 * sub-line of every line and skips those with no current debit or credit or no code. It routes
 * each remaining sub-line by code: some use the inverse amount, some move the amount to another
 * code, and some also add the comparative amount under a second code. Two cash-flow cells read
 * through the static Etat are then added. Add sums into codes that already exist and never stores
 * a zero amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
	public class TEDFValues
	{
		private SortedDictionary<CodeTEDF, Montant> _Values;

		private TEDFDataType _Type;

		/// <summary>
		/// This property is static, so one value is shared by all instances, and Fill calls it
		/// without a null check.
		/// </summary>
		public static EtatFormulas Etat { get; set; }

		public IEnumerable<CodeTEDF> CodesTEDF => from s in _Values.Keys
			orderby s
			select s;

		public TEDFDataType Type => _Type;

		/// <summary>
		/// A code that is absent reads as Montant.Zero here, while GetValue indexes directly and
		/// throws KeyNotFoundException. A code whose amounts were all zero is never stored.
		/// </summary>
		public Montant this[CodeTEDF _Code]
		{
			get
			{
				if (!_Values.ContainsKey(_Code))
				{
					return Montant.Zero;
				}
				return _Values[_Code];
			}
		}

		private TEDFValues(TEDFDataType _Type)
		{
			_Values = new SortedDictionary<CodeTEDF, Montant>();
			this._Type = _Type;
		}

		public TEDFValues(IChiffrier _Chiffrier, IEntrepriseClient _entreprise, TEDFDataType _Type)
			: this(_Type)
		{
			Fill(_Chiffrier, _entreprise);
		}

		public string GetValue(CodeTEDF _Code, string _Format)
		{
			return _Values[_Code].ToString(_Format);
		}

		/// <summary>
		/// Amounts under the same code add up, so sub-lines of 100 and -40 leave 60. A running
		/// total that cancels to zero keeps its key.
		/// </summary>
		private void Add(CodeTEDF _Code, Montant _Value)
		{
			if (_Code == CodeTEDF.Empty)
			{
				throw new ArgumentNullException("_Code");
			}
			if (!(_Value == Montant.Zero))
			{
				if (_Values.ContainsKey(_Code))
				{
					_Values[_Code] += _Value;
				}
				else
				{
					_Values.Add(_Code, _Value);
				}
			}
		}

		/// <summary>
		/// This overwrites instead of adding. A zero amount leaves any stored value in place.
		/// </summary>
		private void Replace(CodeTEDF _Code, Montant _Value)
		{
			if (_Code == CodeTEDF.Empty)
			{
				throw new ArgumentNullException("_Code");
			}
			if (!(_Value == Montant.Zero))
			{
				if (_Values.ContainsKey(_Code))
				{
					_Values[_Code] = _Value;
				}
				else
				{
					_Values.Add(_Code, _Value);
				}
			}
		}

		private bool IsIgnored(ISousLigne _SousLigne)
		{
			if (_SousLigne.CourantDebit == Montant.Zero && _SousLigne.CourantCredit == Montant.Zero)
			{
				return true;
			}
			if (string.IsNullOrEmpty(_SousLigne.NoTEDF))
			{
				return true;
			}
			return false;
		}

		private void Fill(IChiffrier _Chiffrier, IEntrepriseClient entreprise)
		{
			foreach (ISousLigne item in _Chiffrier.Lignes.SelectMany((ILigne l) => l.SousLignes))
			{
				if (IsIgnored(item))
				{
					continue;
				}
				switch (item.NoTEDF)
				{
				case "100081":
					// A current amount that is zero or negative goes to code 100090 as the rounded
					// inverse amount.
					if (item.Courant <= 0f)
					{
						Add("100090", item.CourantInverse.Round());
					}
					else
					{
						Add(item.NoTEDF, item.Courant.Round());
					}
					break;
				case "100097":
				case "100106":
				case "100107":
				case "100114":
				case "100115":
					Add(item.NoTEDF, item.CourantInverse.Round());
					break;
				case "100108":
					// For these five legal forms, the amount is moved to code 100100.
					if (entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || entreprise.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif || entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires || entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation || entreprise.EntiteJuridique == EntiteJuridique.Societe_Participation)
					{
						Add("100100", item.CourantInverse.Round());
					}
					else
					{
						Add(item.NoTEDF, item.CourantInverse.Round());
					}
					break;
				case "103868":
					Add(item.NoTEDF, item.Courant.Round());
					// A positive comparative amount is also added under 103867.
					if (item.Comparatif > 0f)
					{
						Add("103867", item.Comparatif.Round());
					}
					break;
				case "104087":
					Add(item.NoTEDF, item.CourantInverse.Round());
					break;
				case "104114":
					Add(item.NoTEDF, item.Courant.Round());
					if (item.Comparatif > 0f)
					{
						// This adds directly under 100108, so the legal-form redirect in that
						// code's case does not apply to it.
						Add("100108", item.Comparatif.Round());
					}
					break;
				default:
					Add(item.NoTEDF, item.Courant.Round());
					break;
				}
			}
			// Absolute values are used, so the sign of each cash-flow cell is lost. A zero cell
			// adds nothing.
			Add("102880", (Montant)Math.Abs(Etat.GetCellValue<Montant>(EtatTypes.FluxTresorerie, "main.Financement", "Remboursement dette long terme", "Courant").Invoke().Value));
			Add("102881", (Montant)Math.Abs(Etat.GetCellValue<Montant>(EtatTypes.FluxTresorerie, "main.Financement", "Billets a payer", "Courant").Invoke().Value));
		}

		private static IEnumerable<ILigne> GetLignes(IChiffrier _Chiffrier, string _Selection)
		{
			return new ListeLignes(_Selection).GetMatchingLignes(_Chiffrier);
		}

		private static IEnumerable<ISousLigne> GetSousLignes(IChiffrier _Chiffrier, string _Selection)
		{
			return GetLignes(_Chiffrier, _Selection).SelectMany((ILigne l) => l.SousLignes);
		}

		private static IEnumerable<IDetail> GetDetails(IChiffrier _Chiffrier, string _Selection)
		{
			return GetSousLignes(_Chiffrier, _Selection).SelectMany((ISousLigne sl) => sl.Details);
		}

		private static IEnumerable<T> GetDetails<T>(IChiffrier _Chiffrier, string _Selection)
		{
			return GetDetails(_Chiffrier, _Selection).OfType<T>();
		}
	}
}
