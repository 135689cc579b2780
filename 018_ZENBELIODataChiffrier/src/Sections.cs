using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Collection de toutes les sections d'un chiffrier.
    /// </summary>
	public class Sections : ISections
    {
        private readonly Dictionary<String, ISection> _noSections;
		private readonly List<ISection> _sections;

        /// <summary>
        /// Initialise une nouvelle instance de <see cref="Sections"/>.
        /// </summary>
        public Sections()
        {
            this._noSections = new Dictionary<String, ISection>();
			this._sections = new List<ISection>();
        }


		#region IEnumerable<ISection> Membres

		public IEnumerator<ISection> GetEnumerator()
		{
			return this._sections.GetEnumerator();
		}
		#endregion

		#region IEnumerable Membres

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

        /// <summary>
        /// Ajoute une section à la collection.
        /// </summary>
        /// <param name="section">Section à ajouter. Ne peut pas être null.</param>
        public void Add(ISection section)
        {
            this._sections.Add(section);
            this._noSections.Add(section.NoSection, section);
        }

        /// <summary>
        /// Ajoute une section à la collection après une autre.
        /// </summary>
        /// <param name="section">Section à ajouter. Ne peut pas être null.</param>
        /// <param name="afterSection"></param>
        public void Add(ISection section, ISection afterSection)
        {
            if (afterSection == null)
            {
                // A null afterSection inserts at the front.
                this._sections.Insert(0, section);
            }
            else
            {
                // An afterSection that is not in the list gives IndexOf -1, so the section also
                // goes to the front.
                this._sections.Insert(this._sections.IndexOf(afterSection) + 1, section);
            }
            this._noSections.Add(section.NoSection, section);
        }
		public void AddRange(IEnumerable<ISection> items)
        {
            // Each item is cast to Section, so another ISection implementation throws
            // InvalidCastException.
            foreach (Section section in items)
            {
                this.Add(section);
            }
        }

        /// <summary>
        /// supprime une section de la collection
        /// </summary>
        /// <param name="section">Section à supprimer.</param>
        public void Remove(ISection section)
        {
	        // The section prepares its lines before it is dropped from both views.
	        section.PrepareForDelete();
			this._noSections.Remove(section.NoSection);
			this._sections.Remove(section);
        }

        /// <summary>
        /// Supprime toutes les sections.
        /// </summary>
        public void Clear()
        {
            // Unlike Remove, no PrepareForDelete is called here.
            this._noSections.Clear();
			this._sections.Clear();
        }


        /// <summary>
        /// Retourne si une section est contenue actuellement dans la collection.
        /// </summary>
        /// <param name="section">Section à  vérifier.</param>
        /// <returns>True si la section est contenue dans la collection</returns>
        public Boolean Contains(ISection section)
        {
            return this.Contains(section.NoSection);
        }

        public bool Contains(String numero)
        {
            return this._noSections.ContainsKey(numero);
        }

        public Boolean TryGetValue(String numero, out ISection section)
        {
            return this._noSections.TryGetValue(numero, out section);
        }

        /// <summary>
        /// Retourne la section au numéro spécifié.
        /// </summary>
        /// <param name="numero">Numéro de la section à retourner.</param>
        /// <returns>Section au numéro correspondant.</returns>
        public ISection this[String numero]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown number. Use TryGetValue when the
                // number may be absent.
                return this._noSections[numero];
            }
        }
    }
}
