/*
 * Chooses and constructs the concrete sub-line class for a parent line, based on the parent line's
 * LigneType.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class SousLigneFactory : ISousLigneFactory
    {
        /// <summary>
        /// The details delegate passed in is used by only some sub-line classes: the three
        /// SoldeDebut variants and SousLigneStandard. Every other branch ignores it and receives
        /// the chiffrier instead.
        /// </summary>
        public ISousLigne Create(IChiffrier chiffrier, ITypeComptabiliteProvider _TypeComptabilite, ILigne _LigneChiffrier, SousLigneModel _Model, DetailsCreator _Details, LigneType _Type,Entreprises.IEntiteJuridiqueProvider entiteJuridiqueProvider)
        {
            // Each CT type and its Inverse counterpart map to two distinct classes.
            // CTActionRachetable maps to a class whose name adds "Echeant".
            switch (_Type)
            {
                case LigneType.Prelevement:
                    return new SousLignePrelevement(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.BeneficeNet:
                    return new SousLigneBeneficeNet(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTPlacement:
                    return new SousLigneCTPlacement(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTPlacementInverse:
                    return new SousLigneCTPlacementInverse(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTObligation:
                    return new SousLigneCTObligation(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTObligationLocAcq:
                    return new SousLigneCTObligationLocAcq(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTDetteEcheant:
                    return new SousLigneCTDetteEcheant(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTDetteEcheantInverse:
                    return new SousLigneCTDetteEcheantInverse(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTActionRachetable:
                    return new SousLigneCTActionRachetableEcheant(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTActionRachetableInverse:
                    return new SousLigneCTActionRachetableEcheantInverse(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);
                    
                case LigneType.CTDetteRenegociable:
                    return new SousLigneCTDetteRenegociable(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                case LigneType.CTDetteRenegociableInverse:
                    return new SousLigneCTDetteRenegociableInverse(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                // The three SoldeDebut variants are the only ones that receive both the chiffrier
                // and the details delegate.
                case LigneType.SoldeDebutParticulier:
                    return new SousLigneSoldeDebutParticulier(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, _Details, entiteJuridiqueProvider);

                case LigneType.SoldeDebutAssocies:
                    return new SousLigneSoldeDebutAssocies(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, _Details, entiteJuridiqueProvider);

                case LigneType.SoldeDebutActionnaires:
                    return new SousLigneSoldeDebutActionnaires(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, _Details, entiteJuridiqueProvider);

                case LigneType.CTApportReporte:
                    return new SousLigneCTApportReporte(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);
                    
                case LigneType.CTApportReporteInverse:
                    return new SousLigneCTApportReporteInverse(_TypeComptabilite, _LigneChiffrier, _Model, chiffrier, entiteJuridiqueProvider);

                // Any type not listed, which covers every line-level type chosen in LigneFactory
                // such as Immobilisation, Stock or Default, yields a SousLigneStandard.
                // SousLigneStandard receives no chiffrier.
                default:
                    return new SousLigneStandard(_TypeComptabilite, _LigneChiffrier, _Model, _Details, entiteJuridiqueProvider);
            }
        }
    }
}
