using System;
using System.Collections.Generic;

namespace Chiffrier
{
    /// <summary>
    /// Worksheet of the old platform: its lines and the details attached to them (debts,
    /// placements, stocks, fixed assets), the adjusting entries and the statements' flux values.
    /// </summary>
    [Serializable()]
    public class Chiffrier
    {
        private List<Ligne> _Items = new List<Ligne>();
        private Dettes _Dettes = new Dettes();
        private Placements _Placements = new Placements();
        private Stocks _Stocks = new Stocks();
        private Immobilisations _Immobilisations = new Immobilisations();
        private Regularisations _Regularisations = new Regularisations();

        public Flux.Flux flux = new Flux.Flux();

        public List<Ligne> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        public Dettes Dettes
        {
            get { return _Dettes; }
            set { _Dettes = value; }
        }

        public Placements Placements
        {
            get { return _Placements; }
            set { _Placements = value; }
        }

        public Stocks Stocks
        {
            get { return _Stocks; }
            set { _Stocks = value; }
        }

        public Immobilisations Immobilisations
        {
            get { return _Immobilisations; }
            set { _Immobilisations = value; }
        }

        public Regularisations Regularisations
        {
            get { return _Regularisations; }
            set { _Regularisations = value; }
        }
    }

    /// <summary>
    /// Fixed assets of the worksheet: Items are the purchases by line, Details the assets listed
    /// on the capital-cost schedules.
    /// </summary>
    [Serializable()]
    public class Immobilisations
    {
        private List<Immobilisation> _Items = new List<Immobilisation>();
        private List<Immobilisation> _Details = new List<Immobilisation>();

        public List<Immobilisation> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        public List<Immobilisation> Details
        {
            get { return _Details; }
            set { _Details = value; }
        }
    }

    [Serializable()]
    public class Placements
    {
        private List<Placement> _Items = new List<Placement>();

        public List<Placement> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
    }

    /// <summary>
    /// An investment held on a worksheet line (NoLigne).
    /// </summary>
    [Serializable()]
    public class Placement
    {
        public int NoLigne { get; set; }
        public string Libelle { get; set; }
        public double CoutSoldeDebut { get; set; }
        public double CoutAcquisition { get; set; }
        public double CoutDisposition { get; set; }
        public double Disposition { get; set; }
        public double GainPerte { get; set; }
        public double CourtTerme { get; set; }
        public double JusteValeur { get; set; }
        public double GainLatent { get; set; }
    }
}
