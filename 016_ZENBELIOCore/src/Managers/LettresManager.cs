/*
 * Builds and holds the letter templates for the loaded client company, one Lettre per Document
 * type, each made by the factory from an XML resource embedded in this assembly. New builds them
 * fresh; Load builds them and then has the DAO fill each one; Save hands each back to the DAO;
 * Close empties the set and resets the DAO. All four take the same lock. CreateLettres adds with
 * Dictionary.Add, so Close must run between two calls of New or Load, or the first repeated type
 * throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commons;
using ZENBELIO.Data;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Dao.Lettres;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Factories;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Providers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using System.Reflection;

namespace ZENBELIO.Core.Managers
{
	public class LettresManager : ManagerBase, ILettresManager
	{
		/// <summary>
		/// Keyed by letter type. Only CreateLettres fills it and only Close empties it, so
		/// GetLettre finds nothing before New or Load.
		/// </summary>
		private readonly Dictionary<Document, Lettre> _lettres;
		/// <summary>
		/// Shared by New, Load, Save and Close so that a build, a DAO pass and a clear never
		/// interleave; GetLettre reads without it.
		/// </summary>
		private readonly object _loadLock = new object();

		private readonly ILettreFactory _lettreFactory;		
		private readonly ILettreDao _lettreDao;
		private readonly IEntrepriseClientProvider _entrepriseClientProvider;

		public LettresManager(
			ILettreFactory lettreFactory,
			ILettreDao lettreDao,
			IEntrepriseClientProvider entrepriseClientProvider)
		{
			if (lettreFactory == null) throw new ArgumentNullException("lettreFactory");
			if (lettreDao == null) throw new ArgumentNullException("lettreDao");
			if(entrepriseClientProvider == null)
				throw new ArgumentNullException("entrepriseClientProvider");

			_lettreFactory = lettreFactory;			
			_lettreDao = lettreDao;
			_entrepriseClientProvider = entrepriseClientProvider;

			_lettres = new Dictionary<Document, Lettre>();
		}

		/// <summary>
		/// Returns null rather than throwing when the type has no entry, which is the case for
		/// every type before New or Load and after Close.
		/// </summary>
		public Lettre GetLettre(Document type)
		{
			WaitLoaded();

			Lettre lettre;
			return _lettres.TryGetValue(type, out lettre) ? lettre : null;
		}

		public void New()
		{
			lock(_loadLock)
			{
				CreateLettres();
			}
		}

		/// <summary>
		/// Templates are rebuilt from the resources first, then the DAO fills each non-null letter,
		/// and only after that is FinishLoad called.
		/// </summary>
		public void Load()
		{
			lock (_loadLock)
			{
				CreateLettres();
				foreach(var lettre in _lettres.Values.Where(l => l != null))
					_lettreDao.Load(lettre);

				FinishLoad();
			}
		}

		public void Save()
		{
			lock (_loadLock)
			{
				// Writes back every non-null letter. Nothing is rebuilt here, so Save before New
				// or Load writes nothing.
				foreach(var lettre in _lettres.Values.Where(l => l != null))
					_lettreDao.Save(lettre);
			}
		}

		public void Close()
		{
			lock (_loadLock)
			{
				// Clearing here is what makes the next New or Load valid, since CreateLettres adds
				// each type without checking for an existing one.
				_lettres.Clear();

				_lettreDao.Reset();
			}
		}

		private void CreateLettres()
		{
			// The client is read once here. The lambdas below capture it and read its
			// Mandat.TypeRapport or EntiteJuridique only when Activated is invoked, not during
			// this build.
			var client = _entrepriseClientProvider.EntrepriseClient;
			// Each descriptor pairs a manifest resource name, a letter type and an optional
			// activation test; descriptors built with two arguments get a null test. Example: for
			// a client whose EntiteJuridique is OSBL, the three resolution templates and the three
			// older adoption, shareholder and officer templates test true. The dividend templates
			// require Societe_Capital_Action, so they test false.
			var descriptors = new[] {
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.affirmationv2.xml", LettreTypes.Affirmation),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.avisLecteur.xml", LettreTypes.AvisLecteur, () => client.Mandat.TypeRapport == TypeRapport.Avis_Au_Lecteur),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.rapportCompilation.xml", LettreTypes.Compilation, () => client.Mandat.TypeRapport == TypeRapport.Compilation),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.envoiDalteRio.xml", LettreTypes.EnvoiDalteRio),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.independance.xml", LettreTypes.Independance),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.mission.xml", LettreTypes.Mission),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.mission2017.xml", LettreTypes.Mission2017),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.missionAvisLecteur.xml", LettreTypes.MissionAvisLecteur),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.missionCompilation.xml", LettreTypes.MissionCompilation),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.expert.xml", LettreTypes.Expert),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.travauxPreparatoires.xml", LettreTypes.Preparation),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.recommandations.xml", LettreTypes.Recommandations),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.renonciation.xml", LettreTypes.Renonciation),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.notesDalteRio.xml", LettreTypes.NotesDalteRio,
					() => client.Mandat.TypeRapport == TypeRapport.Rapport_Verificateur_CPA ||
					      client.Mandat.TypeRapport == TypeRapport.Rapport_Verificateur_CPA),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.rapportMissionExamen.xml", LettreTypes.RapportMissionExamen,
					() => client.Mandat.TypeRapport == TypeRapport.Mission_Examen),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.rapportMissionExamen2017.xml", LettreTypes.RapportMissionExamen2017,
					() => client.Mandat.TypeRapport == TypeRapport.Mission_Examen),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.rapportMissionExamenInfosFinancieres.xml", LettreTypes.RapportMissionExamenInfosFinancieres,
					() => client.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.rapportVerificateurCA.xml", LettreTypes.RapportVerificateurCPA,
					() => client.Mandat.TypeRapport == TypeRapport.Rapport_Verificateur_CPA),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.resolution1.xml", LettreTypes.AdoptionDalteRio,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || client.EntiteJuridique == EntiteJuridique.OSBL),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.resolution2.xml", LettreTypes.ResolutionActionnaires,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || client.EntiteJuridique == EntiteJuridique.OSBL),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.resolution3.xml", LettreTypes.ElectionOfficiers,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || client.EntiteJuridique == EntiteJuridique.OSBL),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.resolutionDivOrd.xml", LettreTypes.DividendeActOrdinaires,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.resolutionDivDet.xml", LettreTypes.DividendeActDetermines,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.avisDivDet.xml", LettreTypes.AvisDividendeActDetermines,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.adoptionDalteRio.xml", LettreTypes.AdoptionDalteRioOld,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || client.EntiteJuridique == EntiteJuridique.OSBL),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.resolutionActionnaires.xml", LettreTypes.ResolutionActionnairesOld,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || client.EntiteJuridique == EntiteJuridique.OSBL),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.electionOfficiers.xml", LettreTypes.ElectionOfficiersOld,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ||
					      client.EntiteJuridique == EntiteJuridique.OSBL),
				new LettreDescriptor("ZENBELIO.Core.Lettres.Modeles.dividendeCatA.xml", LettreTypes.DividendeCategorieAOld,
					() => client.EntiteJuridique == EntiteJuridique.Societe_Capital_Action),				
			};

			// Resource names must match the embedded names exactly; for an unknown name
			// GetManifestResourceStream returns null, and that null goes to BuildLettre. The using
			// block disposes each stream right after BuildLettre returns, so the factory has to
			// finish reading it within the call.
			var assembly = Assembly.GetExecutingAssembly();			
			foreach(var descriptor in descriptors)
				using(var stream = assembly.GetManifestResourceStream(descriptor.File))
					_lettres.Add(descriptor.Type,
						_lettreFactory.BuildLettre(stream, descriptor.Type, descriptor.Activated));
		}

		/// <summary>
		/// Immutable record of one template: where its XML lives, which type it produces, and the
		/// optional test passed to the factory.
		/// </summary>
		private class LettreDescriptor
		{
			public readonly string File;
			public readonly Document Type;
			public readonly Func<bool> Activated;

			public LettreDescriptor(string file, Document type)
				: this(file, type, null)
			{			
			}

			public LettreDescriptor(string file, Document type, Func<bool> activated)
			{
				File = file;
				Type = type;
				Activated = activated;
			}
		}
	}
}
