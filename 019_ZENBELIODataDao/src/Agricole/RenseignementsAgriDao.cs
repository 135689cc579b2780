/*
 * Reads and writes one agricultural information record: the disaster, legal change, activity
 * cessation and grain consumption fields come from a single row of RenseignementsAgri, and the
 * out-of-province sales come from the VentesHorsQuebec table. Fill reads the first row of the main
 * table and then appends every sales row to the record's list. SaveAll inserts one main row and
 * then one row per sale. Enum fields are stored as their int values and cast back on load. Both
 * methods lock on the DAO instance, and SaveAll also locks the record and its sales list while it
 * reads them.
 */
using System;
using ZENBELIO.Data.Agricole;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using ZENBELIO.Data.Dao.Convertion;


namespace ZENBELIO.Data.Dao.Agricole
{
    /// <summary>
    /// Accès aux renseignements agricoles
    /// </summary>
    public class RenseignementsAgriDao : DaoBase<RenseignementsAgri>, IRenseignementsAgriDao
    {
        #region Constructeur
        public RenseignementsAgriDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion

        #region Attributs

        /// <summary>
        /// Columns are read by name in Fill, so their order here does not matter; only the first
        /// returned row is used.
        /// </summary>
        private static readonly string SELECT_ONE = @"
            SELECT cat_Enabled, cat_Prod_Cause, cat_Prod_Production, cat_Prod_Explication,
                cat_RevDep_Cause, cat_RevDep_Production, cat_RevDep_Explication, 
                modif_Juridique_Courante, modif_Juridique_Suivante,
                cessation_Enabled, cessation_Date,
                consommation_Grains 
            FROM RenseignementsAgri
        ";

        /// <summary>
        /// The insert names no columns, so the parameter order must match the column order of the
        /// RenseignementsAgri table.
        /// </summary>
        private static readonly string INSERT_ONE = @"
            INSERT INTO RenseignementsAgri
            VALUES(@cat_Enabled, @cat_Prod_Cause, @cat_Prod_Production, @cat_Prod_Explication,
                @cat_RevDep_Cause, @cat_RevDep_Production, @cat_RevDep_Explication, 
                @modif_Juridique_Courante, @modif_Juridique_Suivante,
                @cessation_Enabled, @cessation_Date,
                @consommation_Grains)
        ";

        /// <summary>
        /// No filter is applied: every row in VentesHorsQuebec is taken as a sale of the single
        /// record.
        /// </summary>
        private static readonly string SELECT_VENTES = @"
            SELECT province, montant
            FROM VentesHorsQuebec
        ";

        /// <summary>
        /// As with INSERT_ONE, the values must follow the table's column order, province then
        /// amount.
        /// </summary>
        private static readonly string INSERT_VENTE = @"
            INSERT INTO VentesHorsQuebec 
            VALUES (@province, @montant)
        ";
        #endregion
        #region Methodes

        #region IRenseignementsAgriDao Membres

        public void Fill(RenseignementsAgri _RenseignementsAgri)
        {
            lock (this)
            {
                using (var command = CreateCommand(SELECT_ONE))
                using (var reader = command.ExecuteReader())
                {
                    // An empty main table leaves the record untouched. The return leaves the whole
                    // method, so the sales query is skipped as well.
                    if (!reader.Read())
                    {
                        return;
                    }

                    // These casts unbox directly, so each column must be non-null and of exactly
                    // the cast type, or the cast throws InvalidCastException.
                    _RenseignementsAgri.Catastrophe.Enabled = (Boolean)reader["cat_Enabled"];
                    // The cause is stored as an int and cast back to the enum; an int with no
                    // matching enum member still casts without error.
                    _RenseignementsAgri.Catastrophe.Production.Causes = (ZENBELIO.Data.Agricole.Production.Cause)(int)reader["cat_Prod_Cause"];
                    _RenseignementsAgri.Catastrophe.Production.Productions = (String)reader["cat_Prod_Production"];
                    _RenseignementsAgri.Catastrophe.Production.Explications = (String)reader["cat_Prod_Explication"];
                    _RenseignementsAgri.Catastrophe.RevenusDepenses.Causes = (ZENBELIO.Data.Agricole.RevenusDepenses.Cause)(int)reader["cat_RevDep_Cause"];
                    _RenseignementsAgri.Catastrophe.RevenusDepenses.Productions = (String)reader["cat_RevDep_Production"];
                    _RenseignementsAgri.Catastrophe.RevenusDepenses.Explications = (String)reader["cat_RevDep_Explication"];
                    _RenseignementsAgri.ModificationJuridique.AnneeCourante = (Boolean)reader["modif_Juridique_Courante"];
                    _RenseignementsAgri.ModificationJuridique.AnneeSuivante = (Boolean)reader["modif_Juridique_Suivante"];
                    _RenseignementsAgri.CessationActivites.Enabled = (Boolean)reader["cessation_Enabled"];
                    // A NULL cessation date loads as new DateTime(0), which equals
                    // DateTime.MinValue.
                    _RenseignementsAgri.CessationActivites.Date = !DBNull.Value.Equals(reader["cessation_Date"]) ? (DateTime)reader["cessation_Date"] : new DateTime(0);

                    _RenseignementsAgri.ConsommationGrains = (ConsommationGrains)(int)reader["consommation_Grains"];
                }
                // Sales are added to whatever VentesHorsQuebec already holds. The list is not
                // cleared first, so a second Fill on the same object adds each sale again.
                using (var command = CreateCommand(SELECT_VENTES))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        _RenseignementsAgri.VentesHorsQuebec.Add(new VenteItem
                        {
                            Province = (String)reader["province"],
                            Montant = (Double)reader["montant"]
                        });
                    }
                }
            }
        }

        public void SaveAll(RenseignementsAgri _RenseignementsAgri)
        {
            lock (this)
            {
                // Holding the record's lock while reading its fields keeps other code that locks
                // the same record from changing them in the middle of the insert.
                lock (_RenseignementsAgri)
                {
                    using (var command = CreateCommand(INSERT_ONE))
                    {
                        command
                            .AddParameter("@cat_Enabled", _RenseignementsAgri.Catastrophe.Enabled)
                            .AddParameter("@cat_Prod_Cause", (int)_RenseignementsAgri.Catastrophe.Production.Causes)
                            .AddParameter("@cat_Prod_Production", _RenseignementsAgri.Catastrophe.Production.Productions)
                            .AddParameter("@cat_Prod_Explication", _RenseignementsAgri.Catastrophe.Production.Explications)
                            .AddParameter("@cat_RevDep_Cause", (int)_RenseignementsAgri.Catastrophe.RevenusDepenses.Causes)
                            .AddParameter("@cat_RevDep_Production", _RenseignementsAgri.Catastrophe.RevenusDepenses.Productions)
                            .AddParameter("@cat_RevDep_Explication", _RenseignementsAgri.Catastrophe.RevenusDepenses.Explications)
                            .AddParameter("@modif_Juridique_Courante", _RenseignementsAgri.ModificationJuridique.AnneeCourante)
                            .AddParameter("@modif_Juridique_Suivante", _RenseignementsAgri.ModificationJuridique.AnneeSuivante)
                            .AddParameter("@cessation_Enabled", _RenseignementsAgri.CessationActivites.Enabled)
                            .AddParameter("@cessation_Date", _RenseignementsAgri.CessationActivites.Date.ToDbType())
                            .AddParameter("@consommation_Grains", (int)_RenseignementsAgri.ConsommationGrains)
                            .ExecuteNonQuery();
                    }
                }
                // Enumerating under the list's lock keeps code that locks the same list from
                // modifying it during the loop, which would otherwise throw.
                lock (_RenseignementsAgri.VentesHorsQuebec)
                {
                    foreach (var vente in _RenseignementsAgri.VentesHorsQuebec)
                    {
                        using (var command = CreateCommand(INSERT_VENTE))
                        {
                            command
                            .AddParameter("@province", vente.Province)
                            .AddParameter("@montant", vente.Montant.Value)
                            .ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The single row is read and written through Fill and SaveAll, so the Guid-keyed operations do not apply.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override RenseignementsAgri Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(RenseignementsAgri value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
