/*
 * Maps partners to rows of the Associe table; the linked person is handled by an IPersonneDao that
 * must first be set through its property. PreLoad reads the whole table by position and Load reads
 * one id by column name. Both apply NAS, PourcentageRetraits, PourcentageParts and Personne to an
 * instance from PrepareInstance. Save reads those entries back, saves the person before inserting,
 * and converts both percentages through DbTypeConvertion.ToDbType.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Personnes
{
	/// <summary>
	/// Provides save and load mechanisms for <see cref="IAssocie"/> objects.
	/// </summary>
	public class AssocieDao : DaoBase<IAssocie>, IAssocieDao
	{
		#region Constants
		#region Sql statements
		private static readonly string SELECT_ASSOCIE = @"
            SELECT pourcentageRetraits, nas,
                pourcentageParts, personneId
            FROM Associe
            WHERE id = @Id
        ";
		/// <summary>
		/// The INSERT order (id, nas, pourcentageRetraits, pourcentageParts, personneId) differs
		/// from the SELECT order but matches the positions PreLoad reads.
		/// </summary>
		private static readonly string INSERT_ASSOCIE = @"
            INSERT INTO Associe(
                id, nas, pourcentageRetraits, 
                pourcentageParts, personneId)
            VALUES(
                @id, @nas, @pourcentageRetraits, 
                @pourcentageParts, @personneId)
        ";
		#endregion
		private const string ASSOCIE_TABLE = "Associe";
		#endregion
		
		#region Properties
		/// <summary>
		/// Gets or sets a <see cref="IPersonneDao"/> collaborator.
		/// </summary>
		public IPersonneDao PersonneDao { get; set; }
		#endregion

		#region Constructor
		public AssocieDao(IDatabaseManagerProvider databaseManagerProvider)
			: base(databaseManagerProvider)
		{
		}
		#endregion
		
		#region Protected methods
		protected override void PreLoad()
		{
			base.PreLoad();
			// Positions 1 to 4 are read as NAS, PourcentageRetraits, PourcentageParts and
			// personneId, so the table's stored column order must follow the INSERT list.
			using (DbCommandCreator command = CreateCommand(ASSOCIE_TABLE, CommandType.TableDirect))
			{
				using (ResultSet results = command.ExecuteResultSet(ResultSetOptions.Scrollable))
				{
					while (results.Read())
					{
						var associe = PrepareInstance<Associe>((Guid)results[0]);
						// Both percentages go in as raw column values, while Save writes them
						// through ToDbType.
						var infos = new InstanceInformations
						{
							#region Instance information caching
							{ "NAS",
								results[1]},
							{ "PourcentageRetraits",
								results[2]},
							{ "PourcentageParts",
								results[3]},
							{ "Personne",
								PersonneDao.Get((Guid)results[4])},
							#endregion
						};
						ApplyInstanceInformations(associe, infos);
					}
					results.Close();
				}
			}
		}
		
		protected override IAssocie Load(Guid id)
		{
			using (DbCommandCreator command = CreateCommand(SELECT_ASSOCIE))
			using (IDataReader results = command.AddParameter("@Id", id).ExecuteReader())
			{
				// A missing id throws ArgumentException instead of returning null.
				if (!results.Read()) throw new ArgumentException("Id not found.");
				var associe = PrepareInstance<Associe>(id);
				var infos = new InstanceInformations
				{
						#region Instance information caching
						{ "NAS",
							results["nas"] },
						{ "PourcentageRetraits",
							results["pourcentageRetraits"] },
						{ "PourcentageParts",
							results["pourcentageParts"] },
						{ "Personne",
							PersonneDao.Get((Guid)results["personneId"]) },
						#endregion
				};
				ApplyInstanceInformations(associe, infos);
				return associe;
			}
		}
		
		protected override void Save(IAssocie value, Guid id)
		{
			var infos = this.GetInstanceInformations(value);
			using (DbCommandCreator command = CreateCommand(INSERT_ASSOCIE))
			{
				// Argument evaluation saves the person before the INSERT runs. NAS is written as
				// the string held in the instance information.
				command
					.AddParameter("@id", id)
					.AddParameter("@nas", infos.Get<string>("NAS"))
					.AddParameter("@pourcentageRetraits", ZENBELIO.Data.Dao.Convertion.DbTypeConvertion.ToDbType(infos.Get<ZENBELIO.Data.Types.Pourcentage>("PourcentageRetraits")))
					.AddParameter("@pourcentageParts", ZENBELIO.Data.Dao.Convertion.DbTypeConvertion.ToDbType(infos.Get<ZENBELIO.Data.Types.Pourcentage>("PourcentageParts")))
					.AddParameter("@personneId", PersonneDao.Save(infos.Get<Personne>("Personne")))
					.ExecuteNonQuery();
			}
		}
		#endregion

		#region Public methods
		public override bool Exists(Guid id)
		{
			// True when the select by id yields a row; no instance is built.
			using (DbCommandCreator command = CreateCommand(SELECT_ASSOCIE))
			{
				using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
					return reader.Read();
			}
		}
		#endregion
	}
}
