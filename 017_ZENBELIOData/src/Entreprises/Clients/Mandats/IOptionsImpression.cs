/*
 * Printing options as plain read-write switches. Most are booleans selecting what gets printed,
 * alongside a CeduleFiscaleProvEqualsFed flag and a free MentionText with three related Mention
 * flags. No change events are declared, and nothing here enforces any combination between the
 * flags.
 */
namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public interface IOptionsImpression
    {
        bool ImprimerBilan { get; set; }
        bool BilanOuverture { get; set; }
        bool ImprimerBnr { get; set; }
        bool ImprimerFlux { get; set; }
        bool ImprimerRD { get; set; }
        bool ImprimerAgri { get; set; }
        bool ImprimerAnnexeChiffreAffaire { get; set; }
        bool ImprimerChiffreAffaireDansAnnexeChiffreAffaire { get; set; }
        bool CeduleFiscaleProvEqualsFed { get; set; }
        string MentionText { get; set; }
        bool MentionPagesDalteRio { get; set; }
        bool MentionPageTitre { get; set; }
        bool MentionNonAudite { get; set; }
    }
}
