using System;
using System.Collections.Generic;

namespace Chiffrier.Flux
{
    /// <summary>
    /// Values of the old statements (états), one Item per statement line, and the order of the
    /// complementary notes.
    /// </summary>
    [Serializable()]
    public class Flux
    {
        private List<Item> _Items = new List<Item>();
        private List<int> _OrdreNotes = new List<int>();

        public List<Item> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// Note numbers in their display order.
        /// </summary>
        public IEnumerable<int> OrdreNotes
        {
            get { return _OrdreNotes; }
            set { _OrdreNotes = new List<int>(value); }
        }

        /// <summary>
        /// The item of statement noEtat at line noLigne, or null.
        /// </summary>
        public Item GetItem(int noEtat, int noLigne)
        {
            return _Items.Find(obj => obj.NoEtat == noEtat && obj.NoLigneFlux == noLigne);
        }
    }

    [Serializable()]
    public class Item
    {
        public int NoEtat { get; set; }
        public int NoLigneFlux { get; set; }

        /// <summary>
        /// Which cells were typed by hand (and the check box state).
        /// </summary>
        public Etats.ColonnesManuelles CalculManuel { get; set; }

        public string Description { get; set; }
        public double Col3 { get; set; }
        public double Col4 { get; set; }
        public double Col5 { get; set; }
        public double Col6 { get; set; }
        public double AnneeCourante { get; set; }
        public double AnneePrecedente { get; set; }
    }
}
