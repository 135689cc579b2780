/*
 * Supplies the Complet form of the ComptableSignataire's Appellation through two levels of
 * subscription. One is on the Personne, for when its Appellation is replaced. The other is on the
 * Appellation object itself, for edits to its Abbrege, Complet and Feminin values. The base class
 * calls the register and unregister hooks as the ComptableSignataire changes, and
 * Personne_AppellationChanged swaps the inner subscription when the Appellation object is
 * replaced.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireAppellationVariable : ComptableSignataireVariableBase
    {
        /// <summary>
        /// Holds the exact Appellation instance whose events are hooked, so unsubscribing still
        /// reaches it after Personne.Appellation points to a new object. It is null when none is
        /// hooked.
        /// </summary>
        private Appellation _currentAppellation;

        public ComptableSignataireAppellationVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.Personne.AppellationChanged += Personne_AppellationChanged;

            _currentAppellation = comptableSignataire.Personne.Appellation;
            if (_currentAppellation != null)
                RegisterEventsAppellation(_currentAppellation);

            // Raised here because the text now comes from a different ComptableSignataire, and no
            // property event reports that switch.
            OnTextChanged();
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.Personne.AppellationChanged -= Personne_AppellationChanged;

            if (_currentAppellation != null)
            {
                UnregisterEventsAppellation(_currentAppellation);
                _currentAppellation = null;
            }

            OnTextChanged();
        }

        private void Personne_AppellationChanged(object sender, EventArgs e)
        {
            // The old instance is unhooked before the new one is read. Reversing the order would
            // leave handlers on the replaced Appellation.
            if (_currentAppellation != null)
            {
                UnregisterEventsAppellation(_currentAppellation);
            }

            _currentAppellation = ComptableSignataire.Personne.Appellation;
            if (_currentAppellation != null)
            {
                RegisterEventsAppellation(_currentAppellation);
            }

            OnTextChanged();
        }

        private void RegisterEventsAppellation(Appellation appellation)
        {
            appellation.AbbregeChanged += OnTextChanged;
            appellation.CompletChanged += OnTextChanged;
            appellation.FemininChanged += OnTextChanged;
        }

        private void UnregisterEventsAppellation(Appellation appellation)
        {
            appellation.AbbregeChanged -= OnTextChanged;
            appellation.CompletChanged -= OnTextChanged;
            appellation.FemininChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // A null Appellation yields an empty string rather than null.
            return ComptableSignataire.Personne.Appellation?.Complet ?? string.Empty;
        }
    }
}
