/*
 * Groups worksheet sections under a title and keeps them in insertion order. Outside code can only
 * enumerate them, while internal code adds or removes them, and a new instance starts with an
 * empty title.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public class MetaSectionModel : ModelItem, IMetaSectionModel
    {
        public string Titre { get; set; }
        private List<ISectionModel> _Items;

        public MetaSectionModel()
        {
            Titre = string.Empty;

            _Items = new List<ISectionModel>();
        }

        public IEnumerator<ISectionModel> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        internal void Add(ISectionModel _Item)
        {
            _Items.Add(_Item);
        }

        internal void AddRange(IEnumerable<ISectionModel> _Items)
        {
            this._Items.AddRange(_Items);
        }

        internal void Remove(ISectionModel _Item)
        {
            _Items.Remove(_Item);
        }

        /// <summary>
        /// Copies the identifier, title and constraints but not the sections, so the clone starts
        /// with an empty list.
        /// </summary>
        public object Clone()
        {
            return new MetaSectionModel { ModelID = this.ModelID, Titre = this.Titre, AllowedConstraints = this.AllowedConstraints };
        }
    }
}
