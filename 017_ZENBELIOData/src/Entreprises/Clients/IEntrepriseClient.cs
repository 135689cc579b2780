/*
 * Describes a client business by adding file number, notes, activity nature, legal form,
 * jurisdiction flag, creation and signature dates, a contact person and two accountants to the
 * shared business members. Most settable members are paired with their own Changed event. The
 * periods, number groups, owners, mandate and both collections are get-only, so callers change
 * their contents rather than replace them.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public interface IEntrepriseClient : ICloneable,
                                          IEntreprise
    {
        string IDDossier { get; set; }
        string Notes { get; set; }
        string ResumeExploitation { get; set; }
        NatureActivites NatureActivites { get; set; }
        EntiteJuridique EntiteJuridique { get; set; }
        bool Juridiction { get; set; }
        DateTime DateCreation { get; set; }
        IPersonne PersonneContact { get; set; }
        IComptable ComptableResponsable { get; set; }
        IComptable ComptableSignataire { get; set; }
        /// <summary>
        /// These get-only members keep the same object for the life of the instance, so code that
        /// holds a reference keeps seeing later changes.
        /// </summary>
        Periodes Periodes { get; }
        NumerosFederaux NumerosFederaux { get; }
        NumerosProvinciaux NumerosProvinciaux { get; }
        NumerosAgricoles NumerosAgricoles { get; }
        IProprietaires Proprietaires { get; }
        Mandat Mandat { get; }
        /// <summary>
        /// The signature dates are non-nullable DateTime, so "no date" cannot be null. An unset
        /// date holds whatever value the implementer stores.
        /// </summary>
        DateTime SignatureDalteRio { get; set; }
        DateTime SignatureResolutionsAnnuelles { get; set; }
        DateTime SignatureDateReelleProduction { get; set; }
        CompteBancaireCollection ComptesBancaires { get; }
        FournisseurTravailCollection FournisseursTravaux { get; }

        /// <summary>
        /// Each event carries plain EventArgs, so a handler knows which property changed only from
        /// the event it subscribed to. It must read the new value from the object itself.
        /// </summary>
        event EventHandler IDDossierChanged;
        event EventHandler NotesChanged;
        event EventHandler ResumeExploitationChanged;
        event EventHandler NatureActivitesChanged;
        event EventHandler EntiteJuridiqueChanged;
        event EventHandler JuridictionChanged;
        event EventHandler DateCreationChanged;
        event EventHandler PersonneRessourceChanged;
        event EventHandler ComptableResponsableChanged;
        event EventHandler ComptableSignataireChanged;
        event EventHandler SignatureDalteRioChanged;
        event EventHandler SignatureResolutionsAnnuellesChanged;
        event EventHandler SignatureDateReelleProductionChanged;
    }
}
