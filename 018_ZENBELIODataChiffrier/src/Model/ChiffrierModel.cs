/*
 * Root of the worksheet model: a constraints value and an ordered list of meta-sections. Outside
 * code can enumerate the list, while adding and removing sections goes through the internal
 * members.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Contraintes;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public class ChiffrierModel : IEnumerable<IMetaSectionModel>
    {
        private ChiffrierContraintes _Contraintes;
        public ChiffrierContraintes Contraintes
        {
            get => _Contraintes;
            set => _Contraintes = value;
        }

        private List<IMetaSectionModel> _Items;

        public IEnumerator<IMetaSectionModel> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        public ChiffrierModel()
        {
            _Items = new List<IMetaSectionModel>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the list exists before the given
        /// sections are copied into it, in their order.
        /// </summary>
        public ChiffrierModel(ChiffrierContraintes _Contraintes, IEnumerable<IMetaSectionModel> _Items)
            : this()
        {
            this._Contraintes = _Contraintes;
            this._Items.AddRange(_Items);
        }

        internal void Add(IMetaSectionModel _Item)
        {
            _Items.Add(_Item);
        }

        internal void AddRange(IEnumerable<IMetaSectionModel> _Items)
        {
            this._Items.AddRange(_Items);
        }

        /// <summary>
        /// Removes only the first matching entry, and an absent item leaves the list unchanged.
        /// </summary>
        internal void Remove(IMetaSectionModel _Item)
        {
            _Items.Remove(_Item);
        }
    }
}
