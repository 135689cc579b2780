/*
 * Builds income-statement totals for a TEDF export from a spreadsheet's lines, all at once when
 * the object is constructed. Fill runs a series of gathers. Each gather picks sub-lines by line
 * number or section, passes them through ExtraireTEDF to get rounded amounts under TEDF codes, and
 * sums those per code into that category's dictionary, whose values then give the category total.
 * ExtraireTEDF reads the client's legal entity for one code and writes straight into revenus_data
 * for two others, so the order of the gathers in Fill affects what that dictionary holds.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Entreprises.Clients;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
    public class TEDFEquationResultats
    {
        /// <summary>
        /// Category totals, set only by Fill; each is Montant.Zero when its gather found nothing.
        /// </summary>
        private Montant revenus;
        private Montant depenses;
        private Montant variations_stocks;
        private Montant autres;
        private Montant animaux;
        private Montant beneficeCTB;
        private IEntrepriseClient entreprise;


        /// <summary>
        /// Per-TEDF-code amounts behind each total; a code seen on several sub-lines holds their
        /// sum.
        /// </summary>
        private Dictionary<CodeTEDF, Montant> revenus_data;
        private Dictionary<CodeTEDF, Montant> depenses_data;
        private Dictionary<CodeTEDF, Montant> variations_stocks_data;
        private Dictionary<CodeTEDF, Montant> autres_data;
        private Dictionary<CodeTEDF, Montant> animaux_data;
        private Dictionary<CodeTEDF, Montant> beneficeCTB_data;

        public Montant Revenus => revenus;
        public Montant Depenses => depenses;
        public Montant Variations_stocks => variations_stocks;
        public Montant Autres => autres;
        public Montant Animaux => animaux;
        /// <summary>
        /// Computed on every read from the stored totals, e.g. revenus 1000, depenses 600,
        /// variations_stocks 50, autres 100, animaux 20 gives (1000 - 600) + 50 - 100 - 20 = 330.
        /// </summary>
        public Montant Benefice => (revenus - depenses) + variations_stocks - autres - animaux;
        public Montant BeneficeCTB => beneficeCTB;

        public TEDFEquationResultats(IEntrepriseClient _entreprise, IChiffrier _chiffrier)
        {
            // entreprise must be set before Fill runs, because ExtraireTEDF reads its
            // EntiteJuridique for code 100108.
            entreprise = _entreprise;
            revenus_data = new Dictionary<CodeTEDF, Montant>();
            depenses_data = new Dictionary<CodeTEDF, Montant>();
            variations_stocks_data = new Dictionary<CodeTEDF, Montant>();
            autres_data = new Dictionary<CodeTEDF, Montant>();
            animaux_data = new Dictionary<CodeTEDF, Montant>();
            beneficeCTB_data = new Dictionary<CodeTEDF, Montant>();
            Fill(_chiffrier);
        }

        /// <summary>
        /// Each total is taken right after its gather; Aggregate throws on an empty sequence, so an
        /// empty dictionary gives Montant.Zero instead.
        /// </summary>
        private void Fill(IChiffrier _chiffrier)
        {
            GetRevenus(_chiffrier);
            revenus = revenus_data.Count > 0 ? revenus_data.Values.Aggregate((a, b) => { return a + b; }) : Montant.Zero;

            GetDepenses(_chiffrier);
            depenses = depenses_data.Count > 0 ? depenses_data.Values.Aggregate((a, b) => { return a + b; }) : Montant.Zero;

            // Sets variations_stocks directly; it has no per-code dictionary.
            GetVariationsStocks(_chiffrier);

            // The second pass clears revenus_data, so entries that ExtraireTEDF wrote into it
            // while expenses were gathered are dropped, and revenus is summed again from the fresh
            // pass. GetBeneficeCTB can still add 103868 or 104114 entries to revenus_data after
            // this sum.
            GetRevenus(_chiffrier);
            revenus = revenus_data.Count > 0 ? revenus_data.Values.Aggregate((a, b) => { return a + b; }) : Montant.Zero;

            GetAutres(_chiffrier);
            autres = autres_data.Count > 0 ? autres_data.Values.Aggregate((a, b) => { return a + b; }) : Montant.Zero;

            GetAnimaux(_chiffrier);
            animaux = animaux_data.Count > 0 ? animaux_data.Values.Aggregate((a, b) => { return a + b; }) : Montant.Zero;

            GetBeneficeCTB(_chiffrier);
            beneficeCTB = beneficeCTB_data.Count > 0 ? beneficeCTB_data.Values.Aggregate((a, b) => { return a + b; }) : Montant.Zero;
        }

        /// <summary>
        /// Takes six-character line numbers starting with 4, 58, 77, 795, 80 or 9, keeping
        /// sub-lines with a non-zero current amount and a TEDF code. Clearing first makes the
        /// method safe to call more than once.
        /// </summary>
        private void GetRevenus(IChiffrier _chiffrier)
        {
            revenus_data.Clear();
            //Somme de ligne
            foreach (ISousLigne sl in _chiffrier.Lignes.Where(l => l.NoLigne.Length == 6 && (l.NoLigne.StartsWith("4") || l.NoLigne.StartsWith("58") || l.NoLigne.StartsWith("77") || l.NoLigne.StartsWith("795") || l.NoLigne.StartsWith("80") || l.NoLigne.StartsWith("9"))).SelectMany(l => l.SousLignes).Where(s => s.Courant != Montant.Zero && !string.IsNullOrEmpty(s.NoTEDF)))
            {
                Dictionary<CodeTEDF, Montant> data = ExtraireTEDF(sl);
                foreach (CodeTEDF k in data.Keys)
                {
                    // The first sub-line with a code adds it; later ones are added to the running
                    // amount.
                    if (revenus_data.ContainsKey(k))
                        revenus_data[k] = data[k].Value + revenus_data[k].Value;
                    else
                        revenus_data.Add(k, data[k].Value);
                }
            }
        }

        /// <summary>
        /// Takes the complement of the revenue prefixes within 5, 7 and 8: e.g. 790000 lands here
        /// while 795000 goes to revenues. Lines starting with 6 fall in neither. depenses_data
        /// starts empty from the constructor and is filled once by Fill.
        /// </summary>
        private void GetDepenses(IChiffrier _chiffrier)
        {
            //Somme de ligne
            foreach (ISousLigne sl in _chiffrier.Lignes.Where(l => { return l.NoLigne.Length == 6 && (l.NoLigne.StartsWith("5") && !l.NoLigne.StartsWith("58") || l.NoLigne.StartsWith("8") && !l.NoLigne.StartsWith("80") || l.NoLigne.StartsWith("7") && !l.NoLigne.StartsWith("77") && !l.NoLigne.StartsWith("795")); }).SelectMany(l => { return l.SousLignes; }).Where(s => s.Courant != Montant.Zero && !string.IsNullOrEmpty(s.NoTEDF)))
            {
                Dictionary<CodeTEDF, Montant> data = ExtraireTEDF(sl);
                foreach (CodeTEDF k in data.Keys)
                {
                    if (depenses_data.ContainsKey(k))
                        depenses_data[k] = data[k].Value + depenses_data[k].Value;
                    else
                        depenses_data.Add(k, data[k].Value);
                }
            }
        }

        /// <summary>
        /// Adds current minus comparative for every sub-line of six-character lines in sections
        /// 140000 or 150000 where either amount is non-zero; e.g. current 500 and comparative 300
        /// add 200. These sub-lines do not go through ExtraireTEDF or IsIgnored, and their TEDF
        /// code plays no part.
        /// </summary>
        private void GetVariationsStocks(IChiffrier _chiffrier)
        {
            //Sommes de ligne
            variations_stocks = Montant.Zero;
            foreach (ISousLigne sl in _chiffrier.Lignes.Where(l => { return l.NoLigne.Length == 6 && (l.Section.NoSection == "140000" || l.Section.NoSection == "150000"); }).SelectMany(l => l.SousLignes).Where(s => s.Courant != Montant.Zero || s.Comparatif != Montant.Zero))
                variations_stocks += sl.Courant - sl.Comparatif;
        }

        /// <summary>
        /// Unlike the revenue and expense gathers, this keeps only sub-lines with no TEDF code, so
        /// ExtraireTEDF files them under the default branch, keyed by that empty code.
        /// </summary>
        private void GetAutres(IChiffrier _chiffrier)
        {
            //Somme de ligne
            foreach (ISousLigne sl in _chiffrier.Lignes.Where(l => { return l.NoLigne.Length == 6 && (l.NoLigne == "502000" || l.NoLigne == "522600" || l.NoLigne == "526000"); }).SelectMany(l => { return l.SousLignes; }).Where(s => s.Courant != Montant.Zero && string.IsNullOrEmpty(s.NoTEDF)))
            {
                Dictionary<CodeTEDF, Montant> data = ExtraireTEDF(sl);
                foreach (CodeTEDF k in data.Keys)
                {
                    if (autres_data.ContainsKey(k))
                        autres_data[k] = data[k].Value + autres_data[k].Value;
                    else
                        autres_data.Add(k, data[k].Value);
                }
            }
        }

        private void GetAnimaux(IChiffrier _chiffrier)
        {
            //Somme de ligne
            foreach (ISousLigne sl in _chiffrier.Lignes.Where(l=> l.NoLigne == "501200").SelectMany(l => l.SousLignes).Where(s => s.Courant != Montant.Zero && string.IsNullOrEmpty(s.NoTEDF)))
            {
                Dictionary<CodeTEDF, Montant> data = ExtraireTEDF(sl);
                foreach (CodeTEDF k in data.Keys)
                {
                    if (animaux_data.ContainsKey(k))
                        animaux_data[k] = data[k].Value + animaux_data[k].Value;
                    else
                        animaux_data.Add(k, data[k].Value);
                }
            }
        }

        private void GetBeneficeCTB(IChiffrier _chiffrier)
        {
            //Somme de ligne
            foreach (ISousLigne sl in _chiffrier.Lignes.Where(l => { return l.NoLigne == "302000" || l.NoLigne == "312500" || l.NoLigne == "332500"; }).SelectMany(l => { return l.SousLignes; }).Where(s => s.Courant != Montant.Zero))
            {
                Dictionary<CodeTEDF, Montant> data = ExtraireTEDF(sl);
                foreach (CodeTEDF k in data.Keys)
                {
                    if (beneficeCTB_data.ContainsKey(k))
                        beneficeCTB_data[k] = data[k].Value + beneficeCTB_data[k].Value;
                    else
                        beneficeCTB_data.Add(k, data[k].Value);
                }
            }
        }

        /// <summary>
        /// Returns an empty dictionary for ignored sub-lines; otherwise one or two entries, all
        /// amounts rounded. Codes 103868 and 104114 also change revenus_data as a side effect.
        /// </summary>
        private Dictionary<CodeTEDF,Montant> ExtraireTEDF(ISousLigne sl)
        {
            Dictionary<CodeTEDF, Montant> tedfs = new Dictionary<CodeTEDF, Montant>();
            if (!IsIgnored(sl))
            {
                switch (sl.NoTEDF)
                {
                    case "100081":
                    {
                        // A zero or negative current amount moves the entry to code 100090 and
                        // uses the inverse amount; a positive one keeps 100081 and the plain
                        // current amount.
                        if (sl.Courant <= Montant.Zero)
                        {
                            tedfs.Add((CodeTEDF)"100090", sl.CourantInverse.Round());
                        }
                        else
                        {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.Courant.Round());
                        }
                        break;
                    }
                    case "100097":
                    {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                        break;
                    }
                    case "100106":
                    {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                        break;
                    }
                    case "100108":
                    {
                        // For these five legal entity kinds the amount is filed under 100100
                        // instead of 100108.
                        if (entreprise.EntiteJuridique.Equals(EntiteJuridique.Particulier_En_Affaires)
                           || entreprise.EntiteJuridique.Equals(EntiteJuridique.Societe_Nom_Collectif)
                           || entreprise.EntiteJuridique.Equals(EntiteJuridique.Societe_Participation)
                           || entreprise.EntiteJuridique.Equals(EntiteJuridique.Co_Exploitation)
                           || entreprise.EntiteJuridique.Equals(EntiteJuridique.Societe_Capital_Action))
                        {
                                tedfs.Add((CodeTEDF)"100100", sl.CourantInverse.Round());                            
                        }
                        else
                        {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                        }
                        break;
                    }
                    // Code 103868 writes its current amount straight into revenus_data, whatever
                    // section is being gathered. Several sub-lines with this code are summed under
                    // one key.
                    case "103868":
                    {
                            //revenus
                            revenus_data[(CodeTEDF)sl.NoTEDF] = revenus_data.ContainsKey((CodeTEDF)sl.NoTEDF) ? revenus_data[(CodeTEDF)sl.NoTEDF] + sl.Courant.Round() : sl.Courant.Round();
                            // Only a positive comparative amount produces the 103867 entry.
                            if (sl.Comparatif > Montant.Zero)
                            {
                                tedfs.Add((CodeTEDF)"103867", sl.Comparatif.Round());
                            }
                        break;
                    }
                    case "104114":
                    {
                        //revenus
                            revenus_data[(CodeTEDF)sl.NoTEDF] = revenus_data.ContainsKey((CodeTEDF)sl.NoTEDF) ? revenus_data[(CodeTEDF)sl.NoTEDF] + sl.Courant.Round() : sl.Courant.Round();
                            // A positive comparative amount is returned under 100108 directly, so
                            // it skips the legal-entity check done in the 100108 case.
                            if (sl.Comparatif > Montant.Zero)
                            {
                                tedfs.Add((CodeTEDF)"100108", sl.Comparatif.Round());
                            }
                            break;
                    }
                    // These codes, like 100097 and 100106, take the inverse of the current amount.
                    case "100114":
                    {
                        tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                        break;
                    }
                    case "104087":
                    {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                            break;
                    }
                    case "100107":
                    {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                            break;
                    }
                    case "100115":
                    {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.CourantInverse.Round());
                            break;
                    }
                    // Any other code, including an empty one, keeps its own code and the current
                    // amount.
                    default:
                    {
                            tedfs.Add((CodeTEDF)sl.NoTEDF, sl.Courant.Round());
                            break;
                    }
                }
            }

            return tedfs;
        }

        /// <summary>
        /// A sub-line counts as ignored only when both its current debit and current credit are
        /// zero.
        /// </summary>
        private bool IsIgnored(ISousLigne _SousLigne)
        {
            if (_SousLigne.CourantDebit == Montant.Zero && _SousLigne.CourantCredit == Montant.Zero)
                return true;
            return false;
        }
    }
}
