using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Controls.Personnes
{
    /// <summary>
    /// Vue associée à une personne (IPersonne): la présentation de PersonneFournisseurView (qui
    /// se nomme déjà "PersonneView"), pour toute personne et non seulement un fournisseur.
    /// </summary>
    public class PersonneView : PersonneFournisseurView
    {
        /// <summary>
        /// Retourne ou spécifie la personne à modifier dans cette vue; la vue et la personne
        /// restent synchronisées par le contrôleur.
        /// </summary>
        public IPersonne Personne
        {
            get { return PersonneController.Model; }
            set { PersonneController.Model = value; }
        }
    }
}
