/*
 * Groups line models under a title in insertion order. Outside code enumerates them while internal
 * code adds or removes them, and a new section starts with an empty title and no lines.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public class SectionModel : ModelItem, ISectionModel
    {
        public string Titre { get; set; }

        private List<ILigneModel> _Items;

        public IEnumerator<ILigneModel> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        public SectionModel()
        {
            Titre = string.Empty;
            _Items = new List<ILigneModel>();
        }

        internal void Add(ILigneModel _Item)
        {
            _Items.Add(_Item);
        }

        internal void AddRange(IEnumerable<ILigneModel> _Items)
        {
            this._Items.AddRange(_Items);
        }

        internal void Remove(ILigneModel _Item)
        {
            _Items.Remove(_Item);
        }

        /// <summary>
        /// The clone keeps the identifier, title and constraints and starts with no lines.
        /// </summary>
        public object Clone()
        {
            return new SectionModel { ModelID = ModelID, Titre = Titre, AllowedConstraints = AllowedConstraints };
        }
    }
}
