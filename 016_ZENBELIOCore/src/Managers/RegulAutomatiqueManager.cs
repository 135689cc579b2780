/*
 * Keeps two automatic adjusting entries, depreciation and inventory variation, at the head of the
 * current worksheet's Ecritures list according to two on/off settings. The constructor creates the
 * settings tagged "Stocks" and "Amortissements" and subscribes to their EnabledChanged events, so
 * toggling a setting can add or remove its entry outside Build. Build removes both entries and
 * recreates the enabled ones, while Close only removes them. Each removal also nulls the cached
 * field, so the next build inserts a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Regularisations.Automatique;

namespace ZENBELIO.Core.Managers
{
    public class RegulAutomatiqueManager : IRegulAutoProvider
    {
        /// <summary>
        /// Set when the entry is inserted into Ecritures and nulled when it is removed, which is
        /// how BuildAmortissements chooses between inserting and rebuilding in place.
        /// </summary>
        private EcritureDotationsAmortissement amortissements;
        private EcritureVariationStocks stocks;
        private readonly List<RegulAutoSetting> items;
        private readonly IChiffrierManager chiffrierManager;
        private readonly IEntrepriseClientManager entrepriseClientManager;

        public IEnumerable<RegulAutoSetting> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Returns null for any tag other than the two created in the constructor.
        /// </summary>
        public RegulAutoSetting this[string ligneID]
        {
            get { return GetSetting(ligneID); }
        }

        /// <summary>
        /// Unknown tags are ignored; if the setting raises EnabledChanged for this assignment,
        /// ItemEnabledChanged builds or removes the entry at once.
        /// </summary>
        public void Enable(string ligneID)
        {
            var setting = GetSetting(ligneID);
            if (setting != null)
            {
                setting.Enabled = true;
            }
        }

        public void Disable(string ligneID)
        {
            var setting = GetSetting(ligneID);
            if (setting != null)
            {
                setting.Enabled = false;
            }
        }

        public bool IsEnabled(string ligneID)
        {
            var setting = GetSetting(ligneID);
            return setting != null && setting.Enabled;
        }

        public RegulAutomatiqueManager(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
        {
            if (chiffrierManager == null) { throw new ArgumentNullException("chiffrierManager"); }

            if (entrepriseClientManager == null) { throw new ArgumentNullException("entrepriseClientManager"); }

            this.chiffrierManager = chiffrierManager;
            this.entrepriseClientManager = entrepriseClientManager;
            items = new List<RegulAutoSetting>();
            // The list was just created, so this detaches nothing here.
            ClearSettings();
            items.Add(this.BuildSettingItem("Stocks"));
            items.Add(this.BuildSettingItem("Amortissements"));
        }

        public void Build()
        {
            lock (this)
            {
                // Both entries are removed before rebuilding, so Build recreates the enabled ones
                // fresh; depreciation is built first so inventory lands after it.
                Clear();

                // Only enabled settings have their entries added; disabled ones stay out of the
                // list.
                if (IsEnabled("Amortissements")) { BuildAmortissements(); }
                if (IsEnabled("Stocks")) { BuildStocks(); }
            }
        }

        /// <summary>
        /// Removes both entries but keeps the settings and their subscriptions, so a later Build
        /// restores whatever is still enabled.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                Clear();
            }
        }

        private RegulAutoSetting GetSetting(string ligneID)
        {
            return items.FirstOrDefault(i => i.Tag == ligneID);
        }

        private void BuildAmortissements()
        {
            if (amortissements == null)
            {
                // Index 0 keeps depreciation first even when inventory went in earlier: Ecritures
                // [S, x] becomes [A, S, x].
                amortissements = new EcritureDotationsAmortissement(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier, chiffrierManager.Chiffrier.Ecritures, this);
                chiffrierManager.Chiffrier.Ecritures.Insert(0, amortissements);
            }
            else
            {
                // Only reached from ItemEnabledChanged, since Build clears first and so always
                // takes the branch above.
                amortissements.Build(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier);
            }
        }

        private void BuildStocks()
        {
            // Unlike depreciation, an existing inventory entry is left as is rather than rebuilt.
            if (stocks == null)
            {
                stocks = new EcritureVariationStocks(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier, chiffrierManager.Chiffrier.Ecritures, this);

                // Index 1 places inventory right after depreciation: [A, x, y] becomes [A, S, x,
                // y]; without depreciation, [x, y] becomes [S, x, y].
                if ((amortissements != null) && (chiffrierManager.Chiffrier.Ecritures.Contains(amortissements)))
                {
                    chiffrierManager.Chiffrier.Ecritures.Insert(1, stocks);
                }
                else
                {
                    chiffrierManager.Chiffrier.Ecritures.Insert(0, stocks);
                }
            }
        }

        private RegulAutoSetting BuildSettingItem(string tag)
        {
            var newItem = new RegulAutoSetting(tag, true);
            newItem.EnabledChanged += ItemEnabledChanged;
            return newItem;
        }

        private void ClearSettings()
        {
            items.ForEach(i => i.EnabledChanged -= ItemEnabledChanged);
            items.Clear();
        }

        #region  Events 

        /// <summary>
        /// Only RegulAutoSetting senders have an effect, and a tag other than the two known ones
        /// falls through both switches.
        /// </summary>
        private void ItemEnabledChanged(object sender, EventArgs e)
        {
            var item = sender as RegulAutoSetting;
            if (item == null) { return; }

            if (item.Enabled)
            {
                switch (item.Tag)
                {
                    case "Stocks": BuildStocks(); break;
                    case "Amortissements": BuildAmortissements(); break;
                }
            }
            else
            {
                switch (item.Tag)
                {
                    case "Stocks": RemoveStocks(); break;
                    case "Amortissements": RemoveAmortissements(); break;
                }
            }
        }

        #endregion

        #region  Functions 

        private void Clear()
        {
            RemoveAmortissements();
            RemoveStocks();
        }

        private void RemoveAmortissements()
        {
            if (amortissements == null) { return; }

            // The field is nulled after the entry is cleared, so the next BuildAmortissements
            // creates and inserts a new instance instead of rebuilding a detached one.
            chiffrierManager.Chiffrier.Ecritures.Remove(amortissements);
            amortissements.Clear();
            amortissements = null;
        }

        private void RemoveStocks()
        {
            if (stocks == null) { return; }

            chiffrierManager.Chiffrier.Ecritures.Remove(stocks);
            stocks.Clear();
            stocks = null;
        }

        #endregion
    }
}
