using System;
using System.Collections.Generic;
using FileHandler.Database;

namespace Client.InstitutionsFinancieres
{
    /// <summary>
    /// A financial institution of the common data file (CommonData.data, SQLite), with its
    /// advisers.
    /// </summary>
    [Serializable()]
    public class Institution
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Telephone { get; set; }
        public string Telecopieur { get; set; }

        public List<Conseiller> Conseillers = new List<Conseiller>();

        /// <summary>
        /// Reads every institution (table Institutions) and its advisers (table Conseillers, joined
        /// by InstitutionId), in Id order.
        /// </summary>
        public static Institution[] ReadAll(SQLiteDatabase database)
        {
            var institutions = new List<Institution>();
            var byId = new Dictionary<int, Institution>();

            database.BeginRead("SELECT Id, Nom, Telephone, Telecopieur FROM Institutions ORDER BY Id");
            try
            {
                while (database.Reader.Read())
                {
                    var institution = new Institution
                    {
                        Id = Convert.ToInt32(database.Reader["Id"]),
                        Name = database.Reader["Nom"] as string,
                        Telephone = database.Reader["Telephone"] as string,
                        Telecopieur = database.Reader["Telecopieur"] as string
                    };
                    institutions.Add(institution);
                    byId[institution.Id] = institution;
                }
            }
            finally
            {
                database.EndRead();
            }

            database.BeginRead("SELECT InstitutionId, Nom, Telephone, Poste FROM Conseillers ORDER BY Id");
            try
            {
                while (database.Reader.Read())
                {
                    Institution institution;
                    if (byId.TryGetValue(Convert.ToInt32(database.Reader["InstitutionId"]), out institution))
                    {
                        institution.Conseillers.Add(new Conseiller
                        {
                            Name = database.Reader["Nom"] as string,
                            Telephone = database.Reader["Telephone"] as string,
                            Poste = database.Reader["Poste"] as string
                        });
                    }
                }
            }
            finally
            {
                database.EndRead();
            }

            return institutions.ToArray();
        }
    }

    /// <summary>
    /// An adviser of an institution; Name is "Prénom Nom" or "Nom, Prénom".
    /// </summary>
    [Serializable()]
    public class Conseiller
    {
        public string Name { get; set; }
        public string Telephone { get; set; }
        public string Poste { get; set; }
    }

    /// <summary>
    /// A bank account of a client; Institution and Conseiller name the institution and adviser.
    /// </summary>
    [Serializable()]
    public class CompteBancaire
    {
        public string NoCompte { get; set; }
        public string Institution { get; set; }
        public string Conseiller { get; set; }
    }
}
