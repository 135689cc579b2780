namespace ZENBELIO.Data.Fiscal
{ 
    /// <summary>
    /// Regroupe les informations fiscales.
    /// </summary>
    public class Fiscal
    {
        private PartiePersonnelles _PartiePersonnelle;

        /// <summary>
        /// Donne les parties personnelles.
        /// </summary>
        public PartiePersonnelles PartiePersonnelle
        {
            get { return this._PartiePersonnelle; }
        }
        
        /// <summary>
        /// Constructeur de Fiscal.
        /// </summary>
        public Fiscal()
        {
            // Every Fiscal instance starts with its own list of personal parts, already holding
            // the standard types.
            this._PartiePersonnelle = new PartiePersonnelles();
        }
    }
}
