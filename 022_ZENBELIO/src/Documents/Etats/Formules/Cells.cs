/*
 * Keeps one model's cell formulas by id. A successful lookup through the indexer or TryGetValue
 * also removes the entry, so a second lookup of the same id throws KeyNotFoundException or returns
 * false. Contains and enumeration leave entries in place, and enumeration covers only entries not
 * yet taken.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    using System;
    using System.Collections.Generic;

    public class Cells : IEnumerable<CellFormulas>
    {
        private readonly Dictionary<string, CellFormulas> _cells;

        internal Cells()
        {
            _cells = new Dictionary<string, CellFormulas>();
        }

        internal void Add(CellFormulas cellFormulas)
        {
            if (cellFormulas == null)
                throw new ArgumentNullException("cellFormulas");

            // Dictionary.Add throws ArgumentException if an entry with the same id is already
            // present.
            _cells.Add(cellFormulas.Id, cellFormulas);
        }

        public CellFormulas this[string id]
        {
            get
            {
                CellFormulas cellFormulas;
                if (_cells.TryGetValue(id, out cellFormulas))
                {
                    _cells.Remove(id);
                    return cellFormulas;
                }
                throw new KeyNotFoundException(id);
            }

        }

        public bool TryGetValue(string id, out CellFormulas cellFormulas)
        {
            var result =_cells.TryGetValue(id, out cellFormulas);
            if (result)
                _cells.Remove(id);
            return result;
        }

        public bool Contains(CellFormulas cellFormulas)
        {
            // Linear scan that matches through CellFormulas.Equals, so any instance with the same
            // id counts as contained.
            return _cells.ContainsValue(cellFormulas);
        }

        public bool Contains(string id)
        {
            return _cells.ContainsKey(id);
        }

        public IEnumerator<CellFormulas> GetEnumerator()
        {
            return _cells.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
