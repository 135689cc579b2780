/*
 * Groups contact data (phones with extensions, a fax, an email and an address) and raises a change
 * event from each settable property. The constructor fills every value with an empty form and
 * always creates an Adresse. save and load, marked for the Commons serializer, write and read the
 * same seven keys.
 */
using System;
using Commons;
using Commons.Serialization;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Types;


namespace ZENBELIO.Data.Coordonnees
{
	public class InformationsContact : IInformationsContact, ICloneable
	{
		private Adresse adresse;

		private Telephone telecopieur, telephone, autreTelephone;
		private string telephonePoste, autreTelephonePoste;
		private Email email;

		public Telephone Telecopieur
		{
			get
			{
				return this.telecopieur;
			}
			set
			{
				this.telecopieur = value;
				TelecopieurChanged.Raise(this);
			}
		}

		public Telephone Telephone
		{
			get
			{
				return this.telephone;
			}
			set
			{
				this.telephone = value;
				TelephoneChanged.Raise(this);
			}
		}

		public string TelephonePoste
		{
			get
			{
				return this.telephonePoste;
			}
			set
			{
				this.telephonePoste = value;
				TelephonePosteChanged.Raise(this);
			}
		}

		public Telephone AutreTelephone
		{
			get
			{
				return this.autreTelephone;
			}
			set
			{
				this.autreTelephone = value;
				AutreTelephoneChanged.Raise(this);
			}
		}

		public string AutreTelephonePoste
		{
			get
			{
				return this.autreTelephonePoste;
			}
			set
			{
				this.autreTelephonePoste = value;
				AutreTelephonePosteChanged.Raise(this);
			}
		}

		public Email Email
		{
			get
			{
				return this.email;
			}
			set
			{
				this.email = value;
				EmailChanged.Raise(this);
			}
		}

		/// <summary>
		/// Read-only: the address is replaced only by the constructor and by load, and neither
		/// raises an event for it.
		/// </summary>
		public Adresse Adresse
		{
			get
			{
				return adresse;
			}
		}


		public event EventHandler TelecopieurChanged;
		public event EventHandler TelephoneChanged;
		public event EventHandler TelephonePosteChanged;
		public event EventHandler AutreTelephoneChanged;
		public event EventHandler AutreTelephonePosteChanged;
		public event EventHandler EmailChanged;

		/// <summary>
		/// MemberwiseClone is shallow: the copy shares the same Adresse instance, keeps the same
		/// event subscribers and raises no events.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		public InformationsContact()
		{
			// Goes through the setters, so each change event fires, though nothing can be
			// subscribed yet.
			this.Telecopieur = Telephone.Empty;
			this.AutreTelephone = this.Telephone = Telephone.Empty;
			this.AutreTelephonePoste = this.TelephonePoste = string.Empty;
			this.Email = Email.Empty;
			//l'adresse est maintenant obligatoire toujours initialisée
			this.adresse = new ZENBELIO.Data.Coordonnees.Adresses.Adresse();
		}


		#region Sauvegarder l'instance

		[ObjectSaver]
		private void save(Commons.Serialization.InstanceManipulation.InstanceInformations infos)
		{
			// Key names here must match the ones read by load below.
			infos["Telecopieur"] = Telecopieur;
			infos["Telephone"] = Telephone;
			infos["TelephonePoste"] = TelephonePoste;
			infos["AutreTelephone"] = AutreTelephone;
			infos["AutreTelephonePoste"] = AutreTelephonePoste;
			infos["Email"] = Email;
			infos["Adresse"] = Adresse;
		}

		#endregion

		#region Charger l'instance

		[ObjectLoader]
		private void load(Commons.Serialization.InstanceManipulation.InstanceInformations infos)
		{
			// Phones and Email are read back as strings and turned into their types by explicit
			// conversion, while Adresse is read as an object and stored into the field without an
			// event.
			Telecopieur = (Telephone)infos.Get<string>("Telecopieur");
			Telephone = (Telephone)infos.Get<string>("Telephone");
			TelephonePoste = infos.Get<string>("TelephonePoste");
			AutreTelephone = (Telephone)infos.Get<string>("AutreTelephone");
			AutreTelephonePoste = infos.Get<string>("AutreTelephonePoste");
			Email = (Email)infos.Get<string>("Email");
			adresse = infos.Get<Adresse>("Adresse");
		}

		#endregion
	}
}
