/*
 * Persists a letter's per-paragraph activation flags and the edited text of its paragraph parts in
 * two tables keyed by the letter Id. Load reads both tables into dictionaries first, then copies
 * texts and flags onto the paragraphs and parts the Lettre already holds. Save writes one row per
 * paragraph and one row per part whose text changed or whose paragraph is manual. Square brackets
 * in part text are turned into parentheses both when writing and when reading.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Commons;
using Commons.Serialization.Database;
using ZENBELIO.Documents.Lettres;


namespace ZENBELIO.Data.Dao.Lettres
{
    /// <summary>
    /// Provides the implementation of the persistence layer for the <see cref="Lettre"/> type.
    /// </summary>
    public class LettreDao : ILettreDao
    {
        private const string SELECT_LETTRE_PARAGRAPHE = @"
            SELECT paragrapheId, activated
            FROM LettreParagraphe
            WHERE lettreId = @Id
        ";

        private const string SELECT_LETTRE_PART = @"
            SELECT paragrapheId, paragraphePartId, value
            FROM LettreParagraphePart
            WHERE lettreId = @Id
        ";

        private const string INSERT_LETTRE_PARAGRAPHE = @"
            INSERT INTO LettreParagraphe(
                lettreId, paragrapheId, activated)
            VALUES(
                @lettreId, @paragrapheId, @activated)
        ";

        private const string INSERT_LETTRE_PART = @"
            INSERT INTO LettreParagraphePart(
                lettreId, paragrapheId, paragraphePartId, value)
            VALUES(
                @lettreId, @paragrapheId, @paragraphePartId, @value)
        ";

        private readonly IDatabaseManagerProvider databaseManagerProvider;



        /// <summary>
        /// Initializes a new instance of the <see cref="LettreDao"/> type.
        /// </summary>
        /// <param name="databaseManagerProvider">The database manager provider to use.</param>
        public LettreDao(IDatabaseManagerProvider databaseManagerProvider)
        {
            this.databaseManagerProvider = databaseManagerProvider;

            // Reset runs every time the provider raises ConnectionReset, and the subscription
            // keeps this DAO referenced for as long as the provider lives.
            databaseManagerProvider.ConnectionReset += (sender, e) => this.Reset();
        }



        /// <summary>
        /// Resets the DAO.
        /// </summary>
        public void Reset()
        {
        }


        /// <summary>
        /// Loads an item from the data source.
        /// </summary>
        /// <param name="lettre">The letter to instance to load.</param>
        public void Load(Lettre lettre)
        {            
            // A null letter is ignored rather than rejected.
            if (lettre == null)
                return;

            // Part texts are keyed by the (paragraph id, part id) pair, which KeyValuePair
            // compares by both strings.
            Dictionary<KeyValuePair<String, String>, String> parts = new Dictionary<KeyValuePair<String, String>, String>();
            Dictionary<String, Boolean> paragraphes = new Dictionary<String, Boolean>();

            using (DbCommandCreator command = this.databaseManagerProvider.CreateCommand(SELECT_LETTRE_PARAGRAPHE).AddParameter("@Id", lettre.Id))
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Dictionary.Add throws if the same paragraph id appears twice for this
                        // letter.
                        paragraphes.Add(reader["paragrapheId"].Cast<String>(), reader["activated"].Cast<Boolean>());
                    }
                }
            }

            using (DbCommandCreator command = this.databaseManagerProvider.CreateCommand(SELECT_LETTRE_PART).AddParameter("@Id", lettre.Id))
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Rows with a NULL value are skipped, so those parts keep whatever text
                        // the letter already holds.
                        if (!DBNull.Value.Equals(reader["value"]))
                        {
                            // For example, a stored "[nom]" is loaded as "(nom)". A repeated
                            // (paragraph, part) pair makes Add throw.
                            parts.Add(new KeyValuePair<String, String>(reader["paragrapheId"].Cast<String>(), reader["paragraphePartId"].Cast<String>()), reader["value"].Cast<String>().Replace("[", "(").Replace("]", ")"));
                        }
                    }
                }
            }

            // Texts are applied before activation flags. An indexer result of null means the
            // letter has no such paragraph or part, and the row is dropped.
            foreach (var part in parts)
            {
                Paragraphe paragraphe = lettre[part.Key.Key];
                if (paragraphe != null)
                {
                    ParagraphePart paragraphePart = paragraphe[part.Key.Value];
                    if (paragraphePart != null)
                    {
                        paragraphePart.Text = part.Value;
                    }
                }
            }

            foreach (var paragraphe in paragraphes)
            {
                // Flags for paragraph ids the letter does not contain are ignored.
                if (lettre[paragraphe.Key] != null)
                {
                    lettre[paragraphe.Key].IsActivated = paragraphe.Value;
                }
            }
        }


        /// <summary>
        /// Saves the specified letter.
        /// </summary>
        /// <param name="lettre">The letter to save.</param>
        public void Save(Lettre lettre)
        {
            // Locking the collection keeps other code that locks the same object from changing it
            // while it is enumerated and written.
            lock (lettre.Paragraphes)
            {
                foreach (var paragraphe in lettre.Paragraphes)
                {
                    // Each paragraph is inserted whatever its state. This method removes no
                    // earlier rows for the letter.
                    using (DbCommandCreator command = this.databaseManagerProvider.CreateCommand(INSERT_LETTRE_PARAGRAPHE)
                                                                              .AddParameter("@lettreId", lettre.Id)
                                                                              .AddParameter("@paragrapheId", paragraphe.Id)
                                                                              .AddParameter("@activated", paragraphe.IsActivated))
                    {
                        command.ExecuteNonQuery();
                    }

                    lock (paragraphe.Parts)
                    {
                        foreach (var part in paragraphe.Parts)
                        {
                            // Manual paragraphs store every part, while other paragraphs store
                            // only the parts whose text changed. Unchanged parts get no row, and
                            // Load leaves their text as the letter builds it.
                            if (part.IsTextChanged || paragraphe.IsManual)
                            {
                                using (DbCommandCreator command2 = this.databaseManagerProvider.CreateCommand(INSERT_LETTRE_PART)
                                                                                               .AddParameter("@lettreId", lettre.Id)
                                                                                               .AddParameter("@paragrapheId", paragraphe.Id)
                                                                                               .AddParameter("@paragraphePartId", part.Id)
                                                                                               .AddParameter("@value", part.Text.Replace("[", "(").Replace("]", ")")))
                                {
                                    command2.ExecuteNonQuery();
                                }
                            }
                        }
                    }

                }
            }
        }
    }
}
