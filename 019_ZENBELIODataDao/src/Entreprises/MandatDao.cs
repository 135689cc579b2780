/*
 * Reads and writes one Mandat record per Guid in the Mandat table. Load runs a parameterised
 * SELECT, copies each column into an InstanceInformations keyed by member-style names and passes
 * it to ApplyInstanceInformations on an instance from PrepareInstance. Save goes the other way: it
 * pulls the same keys from GetInstanceInformations into an INSERT. Five enum-valued settings
 * travel as integers, cast to int by Save and cast back to the enum type by Load. Exists reuses
 * the SELECT text and only checks for a first row, so column names, parameter names and keys must
 * stay in step across both statements and all three methods.
 */
using System;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Dao.Convertion;
using System.Data;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Overrides DaoBase's Load, Save and Exists for Mandat and keeps no state of its own beyond
    /// what the base constructor receives.
    /// </summary>
    public class MandatDao : DaoBase<Mandat>, IMandatDao
    {
        public MandatDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        { }

        /// <summary>
        /// Filters on id without selecting it, since Load already holds the id and gives it to
        /// PrepareInstance.
        /// </summary>
        private static readonly string SELECT_MANDAT = @"
            SELECT  mentionText, mentionPagesDalteRio, mentionPageTitre, imprimerBilan, imprimerFlux, bilanOuverture, ceduleFiscaleProvEqualsFed, typeRapport, 
                    methodeComptabilite, typeComptabilite, amortissementCummule, coutMarchandisesVendues, transformationFabrication, comptableUnique, typeDalteRio, 
                    imprimerAnnexeChiffreAffaire, imprimerChiffreAffaireDansAnnexeChiffreAffaire, imprimerBnr, imprimerRD, imprimerAgri
            FROM    Mandat
            WHERE   id = @Id
        ";

        /// <summary>
        /// Throws ArgumentException when no row matches, and reads only the first row if several
        /// share the id. Values other than the enums are stored exactly as the reader returns them,
        /// so a SQL NULL arrives as DBNull.Value rather than null.
        /// </summary>
        protected override Mandat Load(Guid id)
        {
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_MANDAT))
            using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
            {
                if (!reader.Read())
                    throw new ArgumentException("Id not found.");

                // The instance is prepared only after a row is confirmed, so a missing id produces
                // no instance at all.
                Mandat instance = PrepareInstance(id);
                InstanceInformations information = new InstanceInformations();

                information["MentionText"] = reader["mentionText"];
                information["MentionPagesDalteRio"] = reader["mentionPagesDalteRio"];
                information["MentionPageTitre"] = reader["mentionPageTitre"];
                information["ImprimerBilan"] = reader["imprimerBilan"];
                information["ImprimerFlux"] = reader["imprimerFlux"];
                information["ImprimerAnnexeChiffreAffaire"] = reader["imprimerAnnexeChiffreAffaire"];
                information["ImprimerChiffreAffaireDansAnnexeChiffreAffaire"] = reader["imprimerChiffreAffaireDansAnnexeChiffreAffaire"];
                information["ImprimerBnr"] = reader["imprimerBnr"];
                information["ImprimerRD"] = reader["imprimerRD"];
                information["ImprimerAgri"] = reader["imprimerAgri"];
                information["BilanOuverture"] = reader["bilanOuverture"];
                information["CeduleFiscaleProvEqualsFed"] =
                    reader["ceduleFiscaleProvEqualsFed"];
                // Unboxing a column value to an enum succeeds only when the provider returns it
                // boxed as the enum's underlying type. Any other numeric type, such as a short for
                // an int-based enum, throws InvalidCastException; the same holds for the next
                // three casts and the TypeDalteRio cast.
                information["TypeRapport"] = (TypeRapport)reader["typeRapport"];
                information["MethodeComptabilite"] = (MethodeComptabilite)reader["methodeComptabilite"];
                information["TypeComptabilite"] = (TypeComptabilite)reader["typeComptabilite"];
                // The key is spelled AmortissementCumule while the column and parameter use
                // amortissementCummule. Save reads the same single-m key, so each spelling must
                // stay as it is on its own side.
                information["AmortissementCumule"] = (AmortissementCumule)reader["amortissementCummule"];
                information["CoutMarchandisesVendues"] = reader["coutMarchandisesVendues"];
                information["TransformationFabrication"] = reader["transformationFabrication"];
                information["ComptableUnique"] = reader["comptableUnique"];
                information["TypeDalteRio"] = (TypeDalteRio)reader["typeDalteRio"];

                ApplyInstanceInformations(instance, information);

                return instance;
            }
        }

        private static readonly string INSERT_MANDAT = @"
            INSERT INTO MANDAT(
                id, mentionText, mentionPagesDalteRio, mentionPageTitre,
	            imprimerBilan, imprimerFlux, bilanOuverture,
	            ceduleFiscaleProvEqualsFed, typeRapport, methodeComptabilite,
	            typeComptabilite, amortissementCummule,
	            coutMarchandisesVendues, transformationFabrication, comptableUnique, 
                typeDalteRio, imprimerAnnexeChiffreAffaire, 
                imprimerChiffreAffaireDansAnnexeChiffreAffaire, imprimerBnr, imprimerRD, imprimerAgri )
            VALUES(
                @id, @mentionText, @mentionPagesDalteRio, @mentionPageTitre,
	            @imprimerBilan, @imprimerFlux, @bilanOuverture,
	            @ceduleFiscaleProvEqualsFed, @typeRapport, @methodeComptabilite,
	            @typeComptabilite, @amortissementCummule,
	            @coutMarchandisesVendues, @transformationFabrication, @comptableUnique, 
                @typeDalteRio, @imprimerAnnexeChiffreAffaire, 
                @imprimerChiffreAffaireDansAnnexeChiffreAffaire, @imprimerBnr, @imprimerRD, @imprimerAgri )
        ";

        /// <summary>
        /// Only inserts; there is no update branch, so saving an id that already has a row relies
        /// on the table's constraints to either reject it or add a second row. The keys read here
        /// must be the ones Load writes.
        /// </summary>
        protected override void Save(Mandat value, Guid id)
        {
            InstanceInformations option = GetInstanceInformations(value);

            // The five enum settings are cast to int so their parameters carry numeric codes,
            // which is what the enum casts in Load expect to read back. All other values from
            // GetInstanceInformations are passed through unchanged.
            using(DbCommandCreator dbCommand = CreateCommand(INSERT_MANDAT))
                dbCommand.AddParameter("@id", id)
                .AddParameter("@mentionText", option["MentionText"])
                .AddParameter("@mentionPagesDalteRio", option["MentionPagesDalteRio"])
                .AddParameter("@mentionPageTitre", option["MentionPageTitre"])
                .AddParameter("@imprimerBilan", option["ImprimerBilan"])
                .AddParameter("@imprimerFlux", option["ImprimerFlux"])
                .AddParameter("@bilanOuverture", option["BilanOuverture"])
                .AddParameter("@ceduleFiscaleProvEqualsFed", option["CeduleFiscaleProvEqualsFed"])
                .AddParameter("@typeRapport", (int)option["TypeRapport"])
                .AddParameter("@methodeComptabilite", (int)option["MethodeComptabilite"])
                .AddParameter("@typeComptabilite", (int)option["TypeComptabilite"])
                .AddParameter("@amortissementCummule", (int)option["AmortissementCumule"])
                .AddParameter("@coutMarchandisesVendues", option["CoutMarchandisesVendues"])
                .AddParameter("@transformationFabrication", option["TransformationFabrication"])
                .AddParameter("@comptableUnique", option["ComptableUnique"])
                .AddParameter("@typeDalteRio", (int)option["TypeDalteRio"])
                .AddParameter("@imprimerAnnexeChiffreAffaire",option["ImprimerAnnexeChiffreAffaire"])
                .AddParameter("@imprimerChiffreAffaireDansAnnexeChiffreAffaire", option["ImprimerChiffreAffaireDansAnnexeChiffreAffaire"])
                .AddParameter("@imprimerBnr", option["ImprimerBnr"])
                .AddParameter("@imprimerRD", option["ImprimerRD"])
                .AddParameter("@imprimerAgri", option["ImprimerAgri"])
                .ExecuteNonQuery();
        }

        /// <summary>
        /// True means at least one row has this id.
        /// </summary>
        public override bool Exists(Guid id)
        {
            // Runs the full SELECT just to test for a first row. Unlike Load, a missing id returns
            // false instead of throwing.
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_MANDAT))
                using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
        }
    }
}
