namespace ZENBELIO.Data.Coordonnees.Adresses
{
#if OLD_PROVINCES // older version of Provinces_Canadienne (Provinces_Canadienne.cs is built)
		/// <summary>
		/// Liste des provinces et territoires du Canada
		/// </summary>
		public enum Provinces_Canadienne
		{
			/// <summary>
			/// AdresseCA and TypedAdresseBase.Province parse Region with Enum.Parse on these names.
			/// Renaming a member breaks addresses already stored as text.
			/// </summary>
			ALBERTA,
			COLOMBIE_BRITANNIQUE,
			MANITOBA,
			NOUVEAU_BRUNSWICK,
			TERRE_NEUVE_ET_LABRADOR,
			NOUVELLE_ECOSSE,
			NUNAVUT,
			ONTARIO,
			ILE_DU_PRINCE_EDOUARD,
			QUEBEC,
			SASKATCHEWAN,
			NORTHWEST_TERRITORIES,
			YUKON,
		}

#endif

		/// <summary>
		/// Liste des états, districts et territoires des États-Unis
		/// </summary>
		public enum Etats_EtatsUnis
		{
			/// <summary>
			/// These names are the exact text expected for US states. Renaming one makes earlier
			/// stored text unreadable.
			/// </summary>
			ALABAMA,
			ALASKA,
			AMERICAN_SAMOA,
			ARIZONA,
			ARKANSAS,
			CALIFORNIA,
			COLORADO,
			CONNECTICUT,
			DELAWARE,
			DISTRICT_OF_COLUMBIA,
			FEDERATED_STATES_OF_MICRONESIA,
			FLORIDA,
			GEORGIA,
			GUAM,
			HAWAII,
			IDAHO,
			ILLINOIS,
			INDIANA,
			IOWA,
			KANSAS,
			KENTUCKY,
			LOUISIANA,
			MAINE,
			MARSHALL_ISLANDS,
			MARYLAND,
			MASSACHUSETTS,
			MICHIGAN,
			MINNESOTA,
			MISSISSIPPI,
			MISSOURI,
			MONTANA,
			NEBRASKA,
			NEVADA,
			NEW_HAMPSHIRE,
			NEW_JERSEY,
			NEW_MEXICO,
			NEW_YORK,
			NORTH_CAROLINA,
			NORTH_DAKOTA,
			NORTHERN_MARIANA_ISLANDS,
			OHIO,
			OKLAHOMA,
			OREGON,
			PALAU,
			PENNSYLVANIA,
			PUERTO_RICO,
			RHODE_ISLAND,
			SOUTH_CAROLINA,
			SOUTH_DAKOTA,
			TENNESSEE,
			TEXAS,
			UTAH,
			VERMONT,
			VIRGIN_ISLANDS,
			VIRGINIA,
			WASHINGTON,
			WEST_VIRGINIA,
			WISCONSIN,
			WYOMING
		}
}
