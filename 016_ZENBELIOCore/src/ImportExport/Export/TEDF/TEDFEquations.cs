using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.ImportExport.Export.TEDF {
	/// <summary>
	/// <para>Classe de créer les équations du TEDF :</para>
    /// <para>EQ1 = Note directe + Compte (Note défini + Note client + Compte défini)</para>
    /// <para>EQ2 = Remise directe + Compte (Remise défini + Remise client + Compte défini)</para>
	/// </summary>
	public class TEDFEquations {
		/// <summary>
		/// Set once in the constructor and exposed read-only, so EQ1 and EQ2 stay the same objects
		/// for the life of this instance.
		/// </summary>
		private TEDFEquation1 _EQ1;

        /// <summary>Équation 1</summary>
        /// <para>EQ1 = Note directe + Compte (Note défini + Note client + Compte défini)</para>
        public TEDFEquation1 EQ1 { 
            get { 
                return _EQ1;
            } 
        }

		private TEDFEquation2 _EQ2;
        /// <summary>Équation 2</summary>
        /// <para>EQ2 = Remise directe + Compte (Remise défini + Remise client + Compte défini)</para>
        public TEDFEquation2 EQ2 { 
            get { 
                return _EQ2;
            } 
        }
	
			
		/// <summary>_TEDF_Values donnée requise pour formuler les équations</summary>
        public TEDFEquations(TEDFValues _Values) { 
            // Both equations receive the same TEDFValues instance, so they read one shared set of
            // inputs rather than separate copies.
            _EQ1 = new TEDFEquation1(_Values);
            _EQ2 = new TEDFEquation2(_Values);
        }
    }
}
