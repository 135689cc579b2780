/*
 * Keeps a current and a previous date period plus two flags, and stores them field by field
 * through the serialization attributes. Setting either flag raises its matching event, and Periode
 * likewise raises an event on each start or end change while deriving inclusive day counts, year
 * fractions and a clamped month count from its two dates. Loading builds fresh Periode objects
 * before filling them, so handlers attached to the old periods stop receiving changes.
 */
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class Periodes
    {
        /// <summary>
        /// Shared instance created when the type is first used; its periods hold default dates
        /// until set.
        /// </summary>
        public static Periodes Default = new Periodes();

        public event System.EventHandler AnneeFiscaleUniqueChanged;
        public event System.EventHandler AnneeFlottanteChanged;

        private Periode _Courant;
        private Periode _Precedent;
        private bool _AnneeFiscaleUnique;
        private bool _AnneeFlottante;

        public bool AnneeFiscaleUnique
        {
            get { return _AnneeFiscaleUnique; }
            set
            {
                _AnneeFiscaleUnique = value;
                AnneeFiscaleUniqueChanged.Raise(this);
            }
        }

        public bool AnneeFlottante
        {
            get { return _AnneeFlottante; }
            set
            {
                _AnneeFlottante = value;
                AnneeFlottanteChanged.Raise(this);
            }
        }

        public Periode Courant => _Courant;

        public Periode Precedent => _Precedent;

        /// <summary>
        /// Checks only the current period's end day and month, so a year ending on 31 December
        /// qualifies whatever the year.
        /// </summary>
        public bool Is31Dec => Courant.Fin.Day == 31 && Courant.Fin.Month == 12;

        public Periodes()
        {
            _Courant = new Periode();
            _Precedent = new Periode();
        }

        [ObjectSaver]
        void save(InstanceInformations infos)
        {
            infos[nameof(AnneeFiscaleUnique)] = AnneeFiscaleUnique;
            infos[nameof(AnneeFlottante)] = AnneeFlottante;

            // Keys join member names, giving CourantDebut, CourantFin, PrecedentDebut and
            // PrecedentFin; load must read the same keys.
            infos[nameof(Courant) + nameof(Courant.Debut)] = Courant.Debut;
            infos[nameof(Courant) + nameof(Courant.Fin)] = Courant.Fin;

            infos[nameof(Precedent) + nameof(Precedent.Debut)] = Precedent.Debut;
            infos[nameof(Precedent) + nameof(Precedent.Fin)] = Precedent.Fin;
        }
        [ObjectLoader]
        void load(InstanceInformations infos)
        {
            // Flags go through their setters, so their events fire during load, while the dates
            // below land on freshly created periods with no subscribers yet.
            _Courant = new Periode();
            _Precedent = new Periode();

            AnneeFiscaleUnique = infos.Get<bool>(nameof(AnneeFiscaleUnique));
            AnneeFlottante = infos.Get<bool>(nameof(AnneeFlottante));

            Courant.Debut = infos.Get<System.DateTime>(nameof(Courant) + nameof(Courant.Debut));
            Courant.Fin = infos.Get<System.DateTime>(nameof(Courant) + nameof(Courant.Fin));

            Precedent.Debut = infos.Get<System.DateTime>(nameof(Precedent) + nameof(Precedent.Debut));
            Precedent.Fin = infos.Get<System.DateTime>(nameof(Precedent) + nameof(Precedent.Fin));
        }
    }

    public class Periode
    {
        public event System.EventHandler DebutChanged;

        public event System.EventHandler FinChanged;

        public static bool IsInRange(Periode _Periode, DateRange _Range) => _Range.IsInRange(_Periode.Debut) && _Range.IsInRange(_Periode.Fin);

        public System.DateTime Debut
        {
            get { return debut; }
            set
            {
                debut = value;
                DebutChanged.Raise(this);
            }
        }
        public System.DateTime Fin
        {
            get { return fin; }
            set
            {
                fin = value;
                FinChanged.Raise(this);
            }
        }

        public System.TimeSpan TimeSpan => fin - debut;
        /// <summary>
        /// Counts both ends: 1 Jan to 31 Dec 2023 gives 364 + 1 = 365.
        /// </summary>
        public int JoursPeriode => (fin - debut).Days + 1;
        /// <summary>
        /// Goes negative when the period is longer than the end date's year; 1 Jan to 30 Jun 2023
        /// gives 365 - 181 = 184.
        /// </summary>
        public int JoursRestants => JoursDansAnneeFin - JoursPeriode;
        /// <summary>
        /// Days from the start through 31 December of its year, inclusive: a start of 1 December
        /// gives 30 + 1 = 31.
        /// </summary>
        public int JoursPeriodeAnneeDebut => (int)(new System.DateTime(debut.Year, 12, 31) - debut).TotalDays + 1;

        /// <summary>
        /// Days from 1 January of the end year through the end date, inclusive: 31 January gives
        /// 31.
        /// </summary>
        public int JoursPeriodeAnneeFin => (int)(fin - new System.DateTime(fin.Year, 1, 1)).TotalDays + 1;
        public int JoursDansAnneeFin => (new System.DateTime(fin.Year + 1, 1, 1) - new System.DateTime(fin.Year, 1, 1)).Days;

        /// <summary>
        /// Capped at 1, so any period of 365 days or more counts as a full year; 181 days gives
        /// about 0.496.
        /// </summary>
        public float RatioJours => (float)System.Math.Min(1, JoursPeriode / 365.0);
        public double RatioJoursPeriodeAnneeFin => ((double)JoursPeriodeAnneeFin) / ((double)JoursDansAnneeFin);

        private System.DateTime debut;
        private System.DateTime fin;


        public Periode() { }
        public Periode(System.DateTime _Debut, System.DateTime _Fin)
        {
            debut = _Debut;
            fin = _Fin;
        }

        public bool IsInRange(DateRange _Range) => IsInRange(this, _Range);

        /// <summary>
        /// Counts calendar months touched, both ends included, clamped to 0..12: July 2022 to June
        /// 2023 gives 12 + 6 - 7 + 1 = 12, and an end month before the start month in the same year
        /// gives 0 or less, returned as 0.
        /// </summary>
        public int GetMonths()
        {
            int mois = 12 * (fin.Year - debut.Year) + fin.Month - debut.Month + 1;
            if (mois < 0)
                return 0;
            else if (mois > 12)
                return 12;
            else
                return System.Math.Abs(mois);
        }
    }
}
