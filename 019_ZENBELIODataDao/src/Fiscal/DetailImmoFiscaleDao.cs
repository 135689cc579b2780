/*
 * Reads and writes the fiscal fixed-asset figures for one accounting detail, in DetailImmoFiscale
 * rows keyed by detail and cedule type. Fill runs a keyed SELECT and turns each column into an
 * entry of an InstanceInformations bag. Database nulls become null and category ids become
 * provider objects through GetCategorie. The bag then goes to the base class to be applied onto
 * the given object. Save goes the other way, pulling the same named values off the object and
 * binding them to an INSERT. The Guid-keyed DaoBase operations throw, so callers always pass the
 * detail together with a CeduleFiscaleType.
 */
namespace ZENBELIO.Data.Dao.Fiscal
{
    using ZENBELIO.Data.Chiffrier.Details;
    using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
    using ZENBELIO.Data.Dao.Convertion;
    using ZENBELIO.Data.Fiscal;
    using System;
    using System.Linq;
    using Commons.Serialization.Database;
    using Commons.Serialization.DAO;
    using Commons.Serialization.InstanceManipulation;

    public class DetailImmoFiscaleDao : DaoBase<DetailImmoFiscale>, IDetailImmoFiscaleDao
    {
        /// <summary>
        /// Source of the known depreciation categories. GetCategorie searches its
        /// CategoriesAmortissement list on each lookup, so Fill resolves ids against whatever the
        /// provider holds at that moment.
        /// </summary>
        private readonly ZENBELIO.Data.Fiscal.ICategoriesAmortissementProvider _CategorieProvider;
        public DetailImmoFiscaleDao(IDatabaseManagerProvider databaseManagerProvider, ZENBELIO.Data.Fiscal.ICategoriesAmortissementProvider _CategorieProvider)
            : base(databaseManagerProvider)
        {
            this._CategorieProvider = _CategorieProvider;
        }

        /// <summary>
        /// The reader in Fill looks columns up by name, so their order here does not matter. A
        /// renamed or missing column makes the reader indexer throw.
        /// </summary>
        private const string SELECT_ONE = @"
            SELECT detailId, 
                    categorie, categoriePNA, 
                    coutAnP, coutAcquisition, coutAjustement, coutDisposition, coutAnC, 
                    coutAnPPNA, coutAcquisitionPNA, coutAjustementPNA, coutDispositionPNA, coutAnCPNA,
                    ammSoldeAnP, ammDepense, ammAjustement, ammSoldeAnC,
                    coutAnPConvert, ammSoldeAnPConvert, coutAnPConvertPNA
            FROM DetailImmoFiscale
            WHERE detailId = @detailId AND ceduleType = @ceduleType
        ";

        /// <summary>
        /// Fills an existing object instead of creating one. The key is the InstanceID of the
        /// detail's Comptable cast to Detail, so a Comptable of any other type throws
        /// InvalidCastException before the query runs.
        /// </summary>
        public void Fill(DetailImmoFiscale _detail, CeduleFiscaleType _Type)
        {
            using (var command = CreateCommand(SELECT_ONE))
            {
                command.AddParameter("@detailId", ((Detail)_detail.Comptable).InstanceID)
                       .AddParameter("@ceduleType", (int)_Type);

                using (var reader = command.ExecuteReader())
                {
                    // No row means nothing has been saved for this key yet, and the object keeps
                    // its current values with no error raised. Only the first matching row is ever
                    // read.
                    if (!reader.Read())
                        return;

                    // The keys are the property names the base class maps onto the object, and
                    // they must match the names Save reads back.
                    var infos = new InstanceInformations();

                    // A NULL column gives null, but a stored id the provider does not know gives
                    // CategorieAmortissement.Empty. For example, categorie = NULL yields null,
                    // while an id absent from the list yields Empty, so the two cases stay
                    // distinguishable.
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

                    // All nineteen values are gathered before this call, so an exception on any
                    // column leaves the object untouched by this method.
                    ApplyInstanceInformations(_detail, infos);
                }
            }
        }

        /// <summary>
        /// Save has no update path. Whether a second save for the same detail and cedule type fails
        /// or adds a row depends on the table's constraints.
        /// </summary>
        private const string INSERT_ONE = @"
            INSERT INTO DetailImmoFiscale(detailId, ceduleType,
                    categorie, categoriePNA, 
                    coutAnP, coutAcquisition, coutAjustement, coutDisposition, coutAnC, 
                    coutAnPPNA, coutAcquisitionPNA, coutAjustementPNA, coutDispositionPNA, coutAnCPNA,
                    ammSoldeAnP, ammDepense, ammAjustement, ammSoldeAnC,
                    coutAnPConvert, ammSoldeAnPConvert, coutAnPConvertPNA)
            VALUES(@detailId, @ceduleType,
                    @categorie, @categoriePNA, 
                    @coutAnP, @coutAcquisition, @coutAjustement, @coutDisposition, @coutAnC, 
                    @coutAnPPNA, @coutAcquisitionPNA, @coutAjustementPNA, @coutDispositionPNA, @coutAnCPNA,
                    @ammSoldeAnP, @ammDepense, @ammAjustement, @ammSoldeAnC,
                    @coutAnPConvert, @ammSoldeAnPConvert, @coutAnPConvertPNA)
        ";

        /// <summary>
        /// Writes the object's current figures as a row for the detail and cedule type. Each value
        /// is read through InstanceInformations.Get with the type named here and converted by
        /// ToDbType before binding. The same Detail cast as in Fill applies to the key.
        /// </summary>
        public void Save(DetailImmoFiscale _detail, CeduleFiscaleType _Type)
        {
            var infos = GetInstanceInformations(_detail);

            using (var command = CreateCommand(INSERT_ONE))
            {
                command
                    .AddParameter("@detailId", ((Detail)_detail.Comptable).InstanceID)
                    .AddParameter("@ceduleType", (int)_Type)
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
        /// This is a linear search where the first category whose Id equals the string wins,
        /// compared ordinally and case-sensitively through string ==. It returns Empty rather than
        /// null when nothing matches.
        /// </summary>
        private CategorieAmortissement GetCategorie(string _id)
                {
                    return _CategorieProvider.CategoriesAmortissement.FirstOrDefault(c => c.Id == _id) ?? CategorieAmortissement.Empty;
                }
               

        /// <summary>
        /// Rows are keyed by detail and cedule type, not by a single Guid, and these base members
        /// are unsupported. Any path through Exists, Load or the Guid-keyed Save throws
        /// NotSupportedException.
        /// </summary>
        public override bool Exists(Guid detailId)
                   {
                        throw new NotSupportedException();
                    }

        protected override DetailImmoFiscale Load(Guid id)
                {
                    throw new NotSupportedException();
                }

        protected override void Save(DetailImmoFiscale value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
