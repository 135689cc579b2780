/*
 * Builds the signature blocks placed on generated letters and financial states for the currently
 * loaded client. GetSignature maps a TypeSignature to a new instance of one of the nested classes.
 * Each of those derives from ZENBELIOSignature, which holds the last built Signature and rebuilds
 * it through the subclass's InternalUpdate whenever its Updated flag is false and a client is
 * loaded. Accountant signatures load a bitmap from the accountant's signature file when digital
 * signatures are enabled in the configuration; the other kinds build text entries, one per
 * signataire that the client's Proprietaires select for a given document. Every instance shares
 * the injected client manager, whose EntrepriseClientChanged event resets Updated, and disposing
 * an instance disposes the Signature it holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Signatures;

namespace ZENBELIO.Core.Providers
{
    /// <summary>
    /// Factory for ISignature objects; it keeps the injected collaborators only to hand them to the
    /// nested signature classes it creates.
    /// </summary>
    public class SignatureProvider : ISignatureProvider
    {
        #region Fields

        /// <summary>
        /// Formats each person's functions as text; only the resolution signatures receive it.
        /// </summary>
        private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        /// <summary>
        /// Passed only to accountant signatures, where Config.Print.SignatureNumeriqueActivated
        /// decides whether a signature image is loaded.
        /// </summary>
        private readonly IGEFConfigManager zenbelioConfigManager;

        #endregion

        #region Constructors

        public SignatureProvider(AdministrateurFonctionsProvider administrateurFonctionsProvider, IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager zenbelioConfigManager)
        {
            if (administrateurFonctionsProvider == null)
                throw new ArgumentNullException("administrateurFonctionsProvider");
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");

            _entrepriseClientManager = entrepriseClientManager;
            this.zenbelioConfigManager = zenbelioConfigManager;
            this.administrateurFonctionsProvider = administrateurFonctionsProvider;
        }

        #endregion

        #region Interface ISignatureProvider

        /// <summary>
        /// Returns a new, independent instance on each call, so two calls with the same type do not
        /// share a built Signature. Construction can throw: ComptableSignataire needs a client
        /// already loaded in the manager and raises ArgumentNullException otherwise.
        /// </summary>
        public ISignature GetSignature(TypeSignature typeSignature)
        {
            switch (typeSignature)
            {
                case TypeSignature.ComptableResponsable:
                    return new SignatureComptableResponsable(_entrepriseClientManager, zenbelioConfigManager);

                case TypeSignature.ComptableSignataire:
                    return new SignatureComptableSignataire(_entrepriseClientManager, zenbelioConfigManager);

                case TypeSignature.Bilan:
                    return new SignatureBilan(_entrepriseClientManager);

                case TypeSignature.Mission:
                    return new SignatureMission(_entrepriseClientManager);
                case TypeSignature.Affirmation:
                    return new SignatureAffirmation(_entrepriseClientManager);

                case TypeSignature.ResolutionActionnaires:
                    // Resolution signatures also get the function formatter; the other kinds need
                    // only the client manager, plus the configuration for accountants.
                    return new SignatureResolutionActionnaires(administrateurFonctionsProvider, _entrepriseClientManager);
                case TypeSignature.ResolutionAdministrateurs:
                    return new SignatureResolutionAdministrateurs(administrateurFonctionsProvider, _entrepriseClientManager);
                case TypeSignature.ResolutionAdoptionDalteRio:
                    return new SignatureResolutionAdoptionDalteRio(administrateurFonctionsProvider, _entrepriseClientManager);
                case TypeSignature.ResolutionDivOrd:
                    return new SignatureResolutionDividendeActOrdinaires(administrateurFonctionsProvider, _entrepriseClientManager);
                case TypeSignature.ResolutionDivOrdRenonciation:
                    return new SignatureResolutionDividendeActOrdinairesRenonciation(administrateurFonctionsProvider, _entrepriseClientManager);
                case TypeSignature.ResolutionDivDet:
                    return new SignatureResolutionDividendeActDetermines(administrateurFonctionsProvider, _entrepriseClientManager);
                case TypeSignature.ResolutionDivDetRenonciation:
                    return new SignatureResolutionDividendeActDeterminesRenonciation(administrateurFonctionsProvider, _entrepriseClientManager);
            }

            // Any TypeSignature value not handled above yields null rather than an exception, so
            // callers have to check the result.
            return null;
        }


        #endregion

        #region ZENBELIOSignature

        /// <summary>
        /// Common lifecycle for every signature kind: it holds the built Signature, rebuilds it on
        /// demand and disposes it. Subclasses supply InternalUpdate and may reset Updated from
        /// their own events to force a rebuild.
        /// </summary>
        public abstract class ZENBELIOSignature : ISignature, IDisposable
        {
            protected ZENBELIOSignature(IEntrepriseClientManager entrepriseClientManager)
            {
                if (entrepriseClientManager == null)
                    throw new ArgumentNullException("entrepriseClientManager");

                this.entrepriseClientManager = entrepriseClientManager;
                // Any switch of client resets Updated, so the next GetSignature call builds for
                // the new client instead of returning entries built for the previous one.
                this.entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
            }

            /// <summary>
            /// Last built signature; null before the first build, while no client is loaded, or
            /// after disposal.
            /// </summary>
            protected ZENBELIO.Documents.Signatures.Signature Signature;
            /// <summary>
            /// When false, the next GetSignature call runs Update; handlers in this class and its
            /// subclasses set it back to false on client or signataire changes.
            /// </summary>
            protected bool Updated;
            private readonly IEntrepriseClientManager entrepriseClientManager;
            /// <summary>
            /// Builds a fresh Signature for the current client. Update calls it only when
            /// EntrepriseClient is not null, so implementations may read the client without
            /// checking it.
            /// </summary>
            protected abstract ZENBELIO.Documents.Signatures.Signature InternalUpdate();

            #region Interface IDisposable

            /// <summary>
            /// Finalizer path: passes false so the held Signature is not disposed from the
            /// finalizer; the reference is only cleared.
            /// </summary>
            ~ZENBELIOSignature()
            {
                Dispose(false);
            }

            #endregion

            /// <summary>
            /// Runs on the manager's client switch and only resets the flag, so the rebuild happens
            /// on the next GetSignature call rather than here.
            /// </summary>
            void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
            {
                Updated = false;
            }


            #region Interface ISignature

            /// <summary>
            /// Returns null when no client is loaded, because Update then leaves Signature null.
            /// </summary>
            public Signature GetSignature()
            {
                if (!Updated)
                    Update();

                return Signature;
            }

            #endregion

            /// <summary>
            /// Always discards the previous Signature before building, so an object returned by an
            /// earlier GetSignature call is disposed here and should not be kept across calls.
            /// </summary>
            protected void Update()
            {
                if (Signature != null)
                {
                    Signature.Dispose();
                    Signature = null;
                }

                // With no client loaded, nothing is built and Signature stays null; this check is
                // what lets InternalUpdate implementations read EntrepriseClient directly.
                if (entrepriseClientManager.EntrepriseClient != null)
                    Signature = InternalUpdate();
            }

            #region IDisposable Members

            /// <summary>
            /// Disposes the held Signature and suppresses the finalizer, since nothing is left for
            /// it to release.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Signature is cleared in both paths, but only the disposing path calls its Dispose.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing && Signature != null)
                    Signature.Dispose();

                Signature = null;
            }

            #endregion
        }

        #endregion

        #region SignatureComptable

        /// <summary>
        /// Base for signatures that show an accountant's scanned signature. Subclasses choose which
        /// accountant of the client through GetComptable; this class tracks that accountant so a
        /// change of its signature file triggers a rebuild.
        /// </summary>
        public abstract class SignatureComptable : ZENBELIOSignature
        {
            private readonly IGEFConfigManager zenbelioConfigManager;
            /// <summary>
            /// Accountant used for the last build, kept so its SignatureFilePathChanged handler can
            /// be detached when another accountant is fetched.
            /// </summary>
            protected IComptable Comptable;
            protected abstract IComptable GetComptable();

            protected SignatureComptable(IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager zenbelioConfigManager)
                : base(entrepriseClientManager)
            {
                this.zenbelioConfigManager = zenbelioConfigManager;
            }

            /// <summary>
            /// Returns null, meaning a signature with no image, when there is no accountant, no
            /// file path, or digital signatures are disabled in the print configuration. Any
            /// exception from loading the file, such as a missing file or one that is not a valid
            /// image, is swallowed and also gives null, so a bad path does not stop the document
            /// from being built.
            /// </summary>
            private Image GetImage()
            {
                if (Comptable == null || string.IsNullOrEmpty(Comptable.SignatureFilePath) || !zenbelioConfigManager.Config.Print.SignatureNumeriqueActivated)
                    return null;

                try
                {
                    return new Bitmap(Comptable.SignatureFilePath);
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Detaching from the previous accountant before attaching to the new one keeps a
            /// single subscription; without it, repeated rebuilds would stack handlers and an old
            /// accountant's file change would still trigger rebuilds.
            /// </summary>
            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                if (Comptable != null)
                    Comptable.SignatureFilePathChanged -= ComptableSignatureFilePathChanged;

                Comptable = GetComptable();
                if (Comptable != null)
                    Comptable.SignatureFilePathChanged += ComptableSignatureFilePathChanged;

                // A SignatureNumerique is returned even when GetImage gives null, so the caller
                // receives an object whenever a client is loaded.
                return new SignatureNumerique
                {
                    Image = GetImage()
                };
            }

            /// <summary>
            /// Rebuilds at once rather than only resetting Updated, so the held Signature reflects
            /// the new file before the next GetSignature call. The rebuild detaches and reattaches
            /// this handler through InternalUpdate.
            /// </summary>
            private void ComptableSignatureFilePathChanged(object sender, EventArgs e)
            {
                Update();
            }
        }

        #endregion

        #region SignatureComptableSignataire

        /// <summary>
        /// Signature of the client's ComptableSignataire accountant.
        /// </summary>
        public class SignatureComptableSignataire : SignatureComptable
        {
            private readonly IEntrepriseClientManager entrepriseClientManager;

            public SignatureComptableSignataire(IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager zenbelioConfigManager)
                : base(entrepriseClientManager, zenbelioConfigManager)
            {
                if (entrepriseClientManager == null)
                    throw new ArgumentNullException("entrepriseClientManager");

                this.entrepriseClientManager = entrepriseClientManager;
                // A client is needed at construction because the constructor subscribes to that
                // client's own ComptableSignataireChanged event; without one it throws
                // ArgumentNullException even though the manager itself is not null.
                if (this.entrepriseClientManager.EntrepriseClient == null)
                    throw new ArgumentNullException("entrepriseClientManager");

                // This subscription stays on the client loaded now; after a client switch, the
                // base class's EntrepriseClientChanged handler is what marks the signature stale.
                this.entrepriseClientManager.EntrepriseClient.ComptableSignataireChanged += EntrepriseClientComptableSignataireChanged;
            }

            protected override IComptable GetComptable()
            {
                // Reads the current client each time, not the one subscribed to in the
                // constructor.
                return entrepriseClientManager.EntrepriseClient.ComptableSignataire;
            }

            private void EntrepriseClientComptableSignataireChanged(object sender, EventArgs e)
            {
                // Only marks the signature stale; the new accountant is fetched on the next
                // GetSignature call.
                Updated = false;
            }
        }

        #endregion

        #region SignatureComptableResponsable

        /// <summary>
        /// Signature of the client's ComptableResponsable accountant; unlike the signataire variant
        /// it needs no client at construction and subscribes to no event of its own.
        /// </summary>
        public class SignatureComptableResponsable : SignatureComptable
        {
            private readonly IEntrepriseClientManager entrepriseClientManager;

            public SignatureComptableResponsable(IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager zenbelioConfigManager)
                : base(entrepriseClientManager, zenbelioConfigManager)
            {
                if (entrepriseClientManager == null)
                    throw new ArgumentNullException("entrepriseClientManager");

                this.entrepriseClientManager = entrepriseClientManager;
            }

            #region Overrides of SignatureComptable

            protected override IComptable GetComptable()
            {
                // EntrepriseClient is not null here because InternalUpdate, which calls this, runs
                // only from Update after its client check.
                return entrepriseClientManager.EntrepriseClient.ComptableResponsable;
            }

            #endregion
        }

        #endregion

        #region SignatureLettreSelectedSignataire

        /// <summary>
        /// Base for letter signatures that list the people a client's owners designate as
        /// signataires of a given letter; derived classes pass a LettreTypes document.
        /// </summary>
        public abstract class SignatureLettreSelectedSignataire : ZENBELIOSignature
        {
            private readonly IEntrepriseClientManager _entrepriseClientManager;

            protected SignatureLettreSelectedSignataire(IEntrepriseClientManager entrepriseClientManager)
                : base(entrepriseClientManager)
            {
                if (entrepriseClientManager == null)
                    throw new ArgumentNullException("entrepriseClientManager");

                _entrepriseClientManager = entrepriseClientManager;
            }

            /// <summary>
            /// Delegates the choice of signataires for doc to the current client's Proprietaires;
            /// it needs a loaded client, which holds when called from InternalUpdate.
            /// </summary>
            protected IEnumerable<IPersonne> GetSignataires(ZENBELIO.Documents.Document doc)
            {
                return _entrepriseClientManager.EntrepriseClient.Proprietaires.GetSignataires(doc);
            }

            /// <summary>
            /// Read once when the type is initialized and shared by every derived instance, so a
            /// later replacement of the default style's font is not picked up.
            /// </summary>
            protected static readonly Font Font = Style.Default.Font;
        }

        #endregion
        #region SignatureEtatSelectedSignataire

        /// <summary>
        /// Same signataire lookup as the letter base, for state signatures that pass an EtatTypes
        /// document.
        /// </summary>
        public abstract class SignatureEtatSelectedSignataire : ZENBELIOSignature
        {
            private readonly IEntrepriseClientManager _entrepriseClientManager;

            protected SignatureEtatSelectedSignataire(IEntrepriseClientManager entrepriseClientManager)
                : base(entrepriseClientManager)
            {
                if (entrepriseClientManager == null)
                    throw new ArgumentNullException("entrepriseClientManager");

                _entrepriseClientManager = entrepriseClientManager;
            }

            protected IEnumerable<IPersonne> GetSignataires(ZENBELIO.Documents.Document doc)
            {
                return _entrepriseClientManager.EntrepriseClient.Proprietaires.GetSignataires(doc);
            }

            /// <summary>
            /// Captured once at type initialization and shared by all state signatures, like the
            /// letter base's Font.
            /// </summary>
            protected static readonly Font Font = Style.Default.Font;
        }

        #endregion

        #region SignatureMission

        /// <summary>
        /// Mission letter signature: InternalUpdate returns an empty SignatureTexte, so no
        /// signataire names or functions are added here.
        /// </summary>
        public class SignatureMission : SignatureLettreSelectedSignataire
        {
            public SignatureMission(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                return new SignatureTexte();
            }
        }

        #endregion
        #region SignatureAffirmation

        /// <summary>
        /// Built like SignatureMission, for the affirmation letter.
        /// </summary>
        public class SignatureAffirmation : SignatureLettreSelectedSignataire
        {
            public SignatureAffirmation(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                return new SignatureTexte();
            }
        }

        #endregion

        #region SignatureBilan

        /// <summary>
        /// Balance-sheet signature: one text entry per signataire of EtatTypes.Bilan, each holding
        /// a role suffix chosen from the client's legal entity type.
        /// </summary>
        public class SignatureBilan : SignatureEtatSelectedSignataire
        {
            private readonly IEntrepriseClientManager _entrepriseClientManager;

            public SignatureBilan(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
                if (entrepriseClientManager == null)
                    throw new ArgumentNullException("entrepriseClientManager");
                _entrepriseClientManager = entrepriseClientManager;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                // The table holds one row per signataire; with no signataires it is returned
                // empty.
                var result = new SignatureTable { LinePadding = 15 };
                // Select creates a new SignatureTexte for each signataire, so three signataires
                // give three entries; the person object itself sets no property of the entry.
                foreach (var item in GetSignataires(EtatTypes.Bilan).Select(personne => new SignatureTexte { SignatureSpace = 15 }))
                {
                    // All entries get the same suffix because the entity type belongs to the
                    // client: for example Societe_Nom_Collectif and Societe_Participation both
                    // give ", associé", and Societe_Capital_Action and OSBL both give ",
                    // administrateur".
                    switch (_entrepriseClientManager.EntrepriseClient.EntiteJuridique)
                    {
                        case EntiteJuridique.Co_Exploitation:
                            item.Text = ", copropriétaire";
                            break;
                        case EntiteJuridique.Particulier_En_Affaires:
                            item.Text = ", propriétaire";
                            break;
                        case EntiteJuridique.Societe_Commandite:
                            item.Text = ", commandité";
                            break;
                        case EntiteJuridique.Societe_Nom_Collectif:
                        case EntiteJuridique.Societe_Participation:
                            item.Text = ", associé";
                            break;
                        case EntiteJuridique.Societe_Capital_Action:
                        case EntiteJuridique.OSBL:
                            item.Text = ", administrateur";
                            break;
                        case EntiteJuridique.Fiducie:
                            item.Text = ", fiduciaire";
                            break;
                        default:
                            // Entity types not listed above leave the entry's text empty rather
                            // than failing.
                            item.Text = String.Empty;
                            break;
                    }
                    // Every entry uses the shared default style font.
                    item.Font = Font;
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionActionnaires

        /// <summary>
        /// Signature for LettreTypes.ResolutionActionnaires: one underlined entry per signataire,
        /// showing the name and, when known, the functions.
        /// </summary>
        public class SignatureResolutionActionnaires : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionActionnaires(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                   IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                // The foreach casts each signataire to IAdministrateur, so a signataire that does
                // not implement it raises InvalidCastException instead of being skipped.
                foreach (IAdministrateur actionnaire in GetSignataires(LettreTypes.ResolutionActionnaires))
                {
                    // The comma is added only for a non-empty function string: a function
                    // "président" gives "<PrenomNom>, président", while null or empty gives the
                    // name alone with no trailing comma.
                    var fonction = administrateurFonctionsProvider.GetString(actionnaire);
                    if (!string.IsNullOrEmpty(fonction))
                        fonction = ", " + fonction;

                    var item = new SignatureTexte
                    {
                        Under = true,
                        Text = actionnaire.PrenomNom + fonction,
                        Font = Font
                    };
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionAdministrateurs

        /// <summary>
        /// Signature for resolutions of administrators: signataires are taken from
        /// LettreTypes.AdoptionDalteRio, and each one is tested for its type rather than cast.
        /// </summary>
        public class SignatureResolutionAdministrateurs : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionAdministrateurs(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                      IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                foreach (var personne in GetSignataires(LettreTypes.AdoptionDalteRio))
                {
                    // IActionnaire is tested first, so a person implementing both interfaces goes
                    // through this branch; a person implementing neither gets no entry.
                    if (personne is IActionnaire)
                    {
                        var actionnaire = (IActionnaire)personne;
                        var actionnaireFonction = administrateurFonctionsProvider.GetString(actionnaire);
                        var item = new SignatureTexte
                        {
                            Under = true,
                            Text = actionnaire.PrenomNom + (String.IsNullOrEmpty(actionnaireFonction) ? String.Empty : ", " + actionnaireFonction),
                            Font = Font
                        };
                        result.Add(item);
                    }
                    else if (personne is IAdministrateur)
                    {
                        // Same text pattern as the branch above, reached only for persons that are
                        // IAdministrateur but not IActionnaire.
                        var admin = (IAdministrateur)personne;
                        var adminFonction = administrateurFonctionsProvider.GetString(admin);
                        var item = new SignatureTexte
                        {
                            Under = true,
                            Text = admin.PrenomNom + (String.IsNullOrEmpty(adminFonction) ? String.Empty : ", " + adminFonction),
                            Font = Font
                        };
                        result.Add(item);
                    }
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionAdoptionDalteRio

        /// <summary>
        /// Signature for LettreTypes.AdoptionDalteRio: one underlined name-and-function entry per
        /// signataire, each of which has to implement IAdministrateur because of the cast in the
        /// foreach.
        /// </summary>
        public class SignatureResolutionAdoptionDalteRio : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionAdoptionDalteRio(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                              IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                foreach (IAdministrateur admin in GetSignataires(LettreTypes.AdoptionDalteRio))
                {
                    var fonction = administrateurFonctionsProvider.GetString(admin);
                    if (!string.IsNullOrEmpty(fonction))
                        fonction = ", " + fonction;

                    var item = new SignatureTexte
                    {
                        Under = true,
                        Text = admin.PrenomNom + fonction,
                        Font = Font
                    };
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionDividendeActOrdinaires

        /// <summary>
        /// Signature for LettreTypes.DividendeActOrdinaires, with the same name-and-function
        /// entries and IAdministrateur cast as the other resolution signatures.
        /// </summary>
        public class SignatureResolutionDividendeActOrdinaires : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionDividendeActOrdinaires(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                             IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                foreach (IAdministrateur admin in GetSignataires(LettreTypes.DividendeActOrdinaires))
                {
                    var fonction = administrateurFonctionsProvider.GetString(admin);
                    if (!string.IsNullOrEmpty(fonction))
                        fonction = ", " + fonction;

                    var item = new SignatureTexte
                    {
                        Under = true,
                        Text = admin.PrenomNom + fonction,
                        Font = Font
                    };
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionDividendeActOrdinairesRenonciation

        /// <summary>
        /// Signature for LettreTypes.DividendeActOrdinairesRenonciation; unlike its siblings, each
        /// entry's text starts with "Par/s: ".
        /// </summary>
        public class SignatureResolutionDividendeActOrdinairesRenonciation : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionDividendeActOrdinairesRenonciation(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                                         IEntrepriseClientManager entrepriseClientManager)
                : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                foreach (IAdministrateur admin in GetSignataires(LettreTypes.DividendeActOrdinairesRenonciation))
                {
                    var fonction = administrateurFonctionsProvider.GetString(admin);
                    if (!string.IsNullOrEmpty(fonction))
                        fonction = ", " + fonction;

                    // Example: a signataire with function "président" gives "Par/s: <PrenomNom>,
                    // président"; an empty function drops the comma but keeps the prefix.
                    var item = new SignatureTexte
                    {
                        Under = true,
                        Text = "Par/s: " + admin.PrenomNom + fonction,
                        Font = Font
                    };
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionDividendeActDetermines

        /// <summary>
        /// Signature for LettreTypes.DividendeActDetermines, built like the other resolution
        /// signatures with the cast to IAdministrateur.
        /// </summary>
        public class SignatureResolutionDividendeActDetermines : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionDividendeActDetermines(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                             IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                foreach (IAdministrateur admin in GetSignataires(LettreTypes.DividendeActDetermines))
                {
                    var fonction = administrateurFonctionsProvider.GetString(admin);
                    if (!string.IsNullOrEmpty(fonction))
                        fonction = ", " + fonction;

                    var item = new SignatureTexte
                    {
                        Under = true,
                        Text = admin.PrenomNom + fonction,
                        Font = Font
                    };
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion

        #region SignatureResolutionDividendeActDeterminesRenonciation

        /// <summary>
        /// Signature for LettreTypes.DividendeActDeterminesRenonciation; its entries carry no
        /// "Par/s: " prefix, unlike SignatureResolutionDividendeActOrdinairesRenonciation.
        /// </summary>
        public class SignatureResolutionDividendeActDeterminesRenonciation : SignatureLettreSelectedSignataire
        {
            private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

            public SignatureResolutionDividendeActDeterminesRenonciation(AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                                                         IEntrepriseClientManager entrepriseClientManager)
                : base(entrepriseClientManager)
            {
                this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            }

            protected override ZENBELIO.Documents.Signatures.Signature InternalUpdate()
            {
                var result = new SignatureTable { AlwaysAlternate = true };
                foreach (IAdministrateur admin in GetSignataires(LettreTypes.DividendeActDeterminesRenonciation))
                {
                    var fonction = administrateurFonctionsProvider.GetString(admin);
                    if (!string.IsNullOrEmpty(fonction))
                        fonction = ", " + fonction;

                    var item = new SignatureTexte
                    {
                        Under = true,
                        Text = admin.PrenomNom + fonction,
                        Font = Font
                    };
                    result.Add(item);
                }

                return result;
            }
        }

        #endregion
    }
}
