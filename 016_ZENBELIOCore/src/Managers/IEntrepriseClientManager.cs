/*
 * Combines the manager lifecycle with the accounting-type and enterprise client providers, and
 * exposes person and period providers. New takes an idDossier string; IsNew and the settable
 * GestionClientPluginLoaded flag expose state.
 */
using System;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Managers
{
  public interface IEntrepriseClientManager : IManagerBase, ITypeComptabiliteProvider, IEntrepriseClientProvider
  {
    IPersonneProvider PersonneProvider { get; }
    IPeriodeProvider PeriodeProvider { get; }

    event EventHandler NewDossierCreated;

    bool GestionClientPluginLoaded { get; set; }
    
    bool IsNew {get;}

    void New(String idDossier);
    void Load();
    void Save();
    void Close();
  } 
}
