/*
 * Persists the fiscal fixed-asset figures of an accounting sub-line, in ImmoFiscale rows keyed by
 * the sub-line's Comptable InstanceID and a cedule type. Fill selects the row, maps every column
 * into an InstanceInformations bag and lets the base class apply it onto an object the caller
 * already owns. NULL columns become null, and category ids become CategorieAmortissement objects
 * from the injected provider. Save extracts the same property names from the object and inserts
 * them as a new row. The Guid-keyed DaoBase members throw, so the sub-line plus cedule type is the
 * only supported key.
 */
namespace ZENBELIO.Data.Dao.Fiscal
{
    using System;
    using System.Linq;

    using Commons.Serialization.Database;
    using Commons.Serialization.DAO;
    using Commons.Serialization.InstanceManipulation;

    using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
    using ZENBELIO.Data.Dao.Convertion;
    using ZENBELIO.Data.Fiscal;

    public class ImmoFiscaleDao : DaoBase<ImmoFiscale>, IImmoFiscaleDao
    {
        /// <summary>
        /// The reader fetches columns by name, so this list must contain every column Fill reads.
        /// The order is free.
        /// </summary>
        private const string SelectOne = @"
            SELECT sousLigneId, 
                    categorie, categoriePNA, 
                    coutAnP, coutAcquisition, coutAjustement, coutDisposition, coutAnC, 
                    coutAnPPNA, coutAcquisitionPNA, coutAjustementPNA, coutDispositionPNA, coutAnCPNA,
                    ammSoldeAnP, ammDepense, ammAjustement, ammSoldeAnC,
                    coutAnPConvert, ammSoldeAnPConvert, coutAnPConvertPNA
            FROM ImmoFiscale
            WHERE sousLigneId = @sousLigneId AND ceduleType = @ceduleType
        ";

        /// <summary>
        /// The parameter names here must match the AddParameter calls in Save one for one. The
        /// statement only inserts, so an existing row for the same key is never overwritten by this
        /// class.
        /// </summary>
        private const string InsertOne = @"
            INSERT INTO ImmoFiscale(sousLigneId, ceduleType,
                    categorie, categoriePNA, 
                    coutAnP, coutAcquisition, coutAjustement, coutDisposition, coutAnC, 
                    coutAnPPNA, coutAcquisitionPNA, coutAjustementPNA, coutDispositionPNA, coutAnCPNA,
                    ammSoldeAnP, ammDepense, ammAjustement, ammSoldeAnC,
                    coutAnPConvert, ammSoldeAnPConvert, coutAnPConvertPNA)
            VALUES(@sousLigneId, @ceduleType,
                    @categorie, @categoriePNA, 
                    @coutAnP, @coutAcquisition, @coutAjustement, @coutDisposition, @coutAnC, 
                    @coutAnPPNA, @coutAcquisitionPNA, @coutAjustementPNA, @coutDispositionPNA, @coutAnCPNA,
                    @ammSoldeAnP, @ammDepense, @ammAjustement, @ammSoldeAnC,
                    @coutAnPConvert, @ammSoldeAnPConvert, @coutAnPConvertPNA)
        ";

        /// <summary>
        /// Queried by GetCategorie on each category column that is not NULL.
        /// </summary>
        private readonly ICategoriesAmortissementProvider categorieProvider;

        public ImmoFiscaleDao(IDatabaseManagerProvider databaseManagerProvider, ICategoriesAmortissementProvider categorieProvider) : base(databaseManagerProvider)
        {
            this.categorieProvider = categorieProvider;
        }

        /// <summary>
        /// Unlike DetailImmoFiscaleDao, the key is taken from immo.Comptable.InstanceID directly
        /// with no cast. A null Comptable throws NullReferenceException before the query runs.
        /// </summary>
        public void Fill(ImmoFiscale immo, CeduleFiscaleType type)
        {
            using (var command = CreateCommand(SelectOne))
            {
                command
                    .AddParameter("@sousLigneId", immo.Comptable.InstanceID)
                    .AddParameter("@ceduleType", (int)type);
                
                using (var reader = command.ExecuteReader())
                {
                    // Only the first matching row is read, even if several exist for the key.
                    if (!reader.Read())
                    {
                        return; // L'enregistrement n'a pas encore été créer en base de données, donc on laisse l'objet vierge.
                    }

                    // Every key must equal a property name the base class maps, and Save reads the
                    // same names back. Renaming a key on one side only breaks the round trip.
                    var infos = new InstanceInformations();

                    // A NULL category gives null, while an unknown id gives
                    // CategorieAmortissement.Empty. For example, a stored id that the provider has
                    // since dropped comes back as Empty, not null.
                    infos["Categorie"] = DBNull.Value.Equals(reader["categorie"]) ? null : GetCategorie(reader["categorie"].ToString());
                    infos["CategoriePNA"] = DBNull.Value.Equals(reader["categoriePNA"]) ? null : GetCategorie(reader["categoriePNA"].ToString());
                    infos["CoutAnP"] = DBNull.Value.Equals(reader["coutAnP"]) ? null : reader["coutAnP"];
                    infos["CoutAcquisition"] = DBNull.Value.Equals(reader["coutAcquisition"]) ? null : reader["coutAcquisition"];
                    infos["CoutAjustement"] = DBNull.Value.Equals(reader["coutAjustement"]) ? null : reader["coutAjustement"];
                    infos["CoutDisposition"] = DBNull.Value.Equals(reader["coutDisposition"]) ? null : reader["coutDisposition"];
                    infos["CoutAnC"] = DBNull.Value.Equals(reader["coutAnC"]) ? null : reader["coutAnC"];
                    infos["CoutAnPPNA"] = DBNull.Value.Equals(reader["coutAnPPNA"]) ? null : reader["coutAnPPNA"];
                    infos["CoutAcquisitionPNA"] = DBNull.Value.Equals(reader["coutAcquisitionPNA"]) ? null : reader["coutAcquisitionPNA"];
                    infos["CoutAjustementPNA"] = DBNull.Value.Equals(reader["coutAjustementPNA"]) ? null : reader["coutAjustementPNA"];
                    infos["CoutDispositionPNA"] = DBNull.Value.Equals(reader["coutDispositionPNA"]) ? null : reader["coutDispositionPNA"];
                    infos["CoutAnCPNA"] = DBNull.Value.Equals(reader["coutAnCPNA"]) ? null : reader["coutAnCPNA"];
                    infos["AmmSoldeAnP"] = DBNull.Value.Equals(reader["ammSoldeAnP"]) ? null : reader["ammSoldeAnP"];
                    infos["AmmDepense"] = DBNull.Value.Equals(reader["ammDepense"]) ? null : reader["ammDepense"];
                    infos["AmmAjustement"] = DBNull.Value.Equals(reader["ammAjustement"]) ? null : reader["ammAjustement"];
                    infos["AmmSoldeAnC"] = DBNull.Value.Equals(reader["ammSoldeAnC"]) ? null : reader["ammSoldeAnC"];
                    infos["CoutAnPConvert"] = DBNull.Value.Equals(reader["coutAnPConvert"]) ? null : reader["coutAnPConvert"];
                    infos["AmmSoldeAnPConvert"] = DBNull.Value.Equals(reader["ammSoldeAnPConvert"]) ? null : reader["ammSoldeAnPConvert"];
                    infos["CoutAnPConvertPNA"] = DBNull.Value.Equals(reader["coutAnPConvertPNA"]) ? null : reader["coutAnPConvertPNA"];
                    
                    // The object changes only here, after all nineteen columns were read without
                    // error.
                    ApplyInstanceInformations(immo, infos);
                }
            }
        }

        /// <summary>
        /// Inserts the object's current values for the sub-line and cedule type. Each value is
        /// fetched from the bag with the type given to Get and converted through ToDbType before
        /// binding.
        /// </summary>
        public void Save(ImmoFiscale immo, CeduleFiscaleType type)
        {
            var infos = GetInstanceInformations(immo);

            using (var command = CreateCommand(InsertOne))
            {
                command
                    .AddParameter("@sousLigneId", immo.Comptable.InstanceID)
                    .AddParameter("@ceduleType", (int)type)
                    .AddParameter("@categorie", infos.Get<string>("Categorie").ToDbType())
                    .AddParameter("@categoriePNA", infos.Get<string>("CategoriePNA").ToDbType())
                    .AddParameter("@coutAnP", infos.Get<Types.Montant?>("CoutAnP").ToDbType())
                    .AddParameter("@coutAcquisition", infos.Get<Types.Montant?>("CoutAcquisition").ToDbType())
                    .AddParameter("@coutAjustement", infos.Get<Types.Montant?>("CoutAjustement").ToDbType())
                    .AddParameter("@coutDisposition", infos.Get<Types.Montant?>("CoutDisposition").ToDbType())
                    .AddParameter("@coutAnC", infos.Get<Types.Montant?>("CoutAnC").ToDbType())
                    .AddParameter("@coutAnPPNA", infos.Get<Types.Montant?>("CoutAnPPNA").ToDbType())
                    .AddParameter("@coutAcquisitionPNA", infos.Get<Types.Montant?>("CoutAcquisitionPNA").ToDbType())
                    .AddParameter("@coutAjustementPNA", infos.Get<Types.Montant?>("CoutAjustementPNA").ToDbType())
                    .AddParameter("@coutDispositionPNA", infos.Get<Types.Montant?>("CoutDispositionPNA").ToDbType())
                    .AddParameter("@coutAnCPNA", infos.Get<Types.Montant?>("CoutAnCPNA").ToDbType())
                    .AddParameter("@ammSoldeAnP", infos.Get<Types.Montant?>("AmmSoldeAnP").ToDbType())
                    .AddParameter("@ammDepense", infos.Get<Types.Montant?>("AmmDepense").ToDbType())
                    .AddParameter("@ammAjustement", infos.Get<Types.Montant?>("AmmAjustement").ToDbType())
                    .AddParameter("@ammSoldeAnC", infos.Get<Types.Montant?>("AmmSoldeAnC").ToDbType())
                    .AddParameter("@coutAnPConvert", infos.Get<Types.Montant?>("CoutAnPConvert").ToDbType())
                    .AddParameter("@ammSoldeAnPConvert", infos.Get<Types.Montant?>("AmmSoldeAnPConvert").ToDbType())
                    .AddParameter("@coutAnPConvertPNA", infos.Get<Types.Montant?>("CoutAnPConvertPNA").ToDbType())
                    .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first provider category whose Id equals the string under ordinal string ==,
        /// or Empty if none does.
        /// </summary>
        private CategorieAmortissement GetCategorie(string id)
        {
            return categorieProvider.CategoriesAmortissement.FirstOrDefault(c => c.Id == id) ?? CategorieAmortissement.Empty;
        }
        
        /// <summary>
        /// These Guid-keyed base operations do not fit a key of sub-line plus cedule type. Each
        /// throws NotSupportedException, so only Fill and Save work.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override ImmoFiscale Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(ImmoFiscale value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
