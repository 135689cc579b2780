using System;
using System.Collections.Generic;
using System.IO;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Style repository that also accepts changes; a style that is currently in use cannot be
    /// removed.
    /// </summary>
    public interface IModifiableStyleRepository : IStyleRepository
    {
        /// <summary>
        /// Enregistre un style dans le référentiel courant
        /// </summary>
        /// <param name="style">Style à enregistrer</param>
        /// <exception cref="ArgumentNullException">Paramètre null</exception>
        /// <exception cref="ArgumentException">Nom vide</exception>
        void Register(Style style);

        /// <summary>
        /// Enlève un style dans le référentiel courant
        /// </summary>
        /// <param name="name">Nom du style à enlever</param>
        /// <exception cref="ArgumentException">Nom vide ou style utilisé actuellement</exception>
        /// <exception cref="KeyNotFoundException">Style non trouvé</exception>
        void Unregister(string name);

        /// <summary>
        /// Vide le référentiel courant
        /// </summary>
        /// <exception cref="ArgumentException">Un des styles utilisé actuellement</exception>
        void Reset();
    }

    /// <summary>
    /// Read-only lookup of styles by name. GetStyle throws when the name is not found, while
    /// TryGetStyle returns false and sets the style to null.
    /// </summary>
    public interface IStyleRepository
    {
        /// <summary>
        /// Renvoi le style correspondant au nom passé en paramètre. Le style est casté dans le paramètre T
        /// </summary>
        /// <typeparam name="T">Type du style à récupérer</typeparam>
        /// <param name="name">Nom du style</param>
        /// <returns>Style correspondant</returns>
        /// <exception cref="ArgumentNullException">Paramètre à null</exception>
        /// <exception cref="KeyNotFoundException">Style non trouvé</exception>
        /// <exception cref="InvalidOperationException">Style trouvé mais non castable dans le type T</exception>
        T GetStyle<T>(string name) where T : Style;

        /// <summary>
        /// Renvoi le style correspondant au nom passé en paramètre
        /// </summary>
        /// <param name="name">Nom du style</param>
        /// <returns>Style correspondant</returns>
        /// <exception cref="ArgumentNullException">Paramètre à null</exception>
        /// <exception cref="KeyNotFoundException">Style non trouvé</exception>
        Style GetStyle(string name);

        /// <summary>
        /// Essaie de récupérer un style par son nom. Le style est casté dans le paramètre T
        /// </summary>
        /// <typeparam name="T">Type du style à récupérer</typeparam>
        /// <param name="name">Nom du style</param>
        /// <param name="style">Style correspondant ou null</param>
        /// <returns>True si le style a été récupéré, sinon false</returns>
        bool TryGetStyle<T>(string name, out T style) where T : Style;

        /// <summary>
        /// Essaie de récupérer un style par son nom
        /// </summary>
        /// <param name="name">Nom du style</param>
        /// <param name="style">Style correspondant ou null</param>
        /// <returns>True si le style a été récupéré, sinon false</returns>
        bool TryGetStyle(string name, out Style style);
    }

    /// <summary>
    /// Loads style definitions from a stream into a modifiable repository.
    /// </summary>
    public interface IStyleParser
    {
        /// <summary>
        /// Writes the styles read from the stream into the given repository.
        /// </summary>
        void Parse(IModifiableStyleRepository repository, Stream file);
    }
}
