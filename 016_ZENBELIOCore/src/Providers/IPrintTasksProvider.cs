using System.Collections.Generic;
using Commons.Print;

namespace ZENBELIO.Core.Providers
{
    /// <summary>
    /// Fournit l'accès à des impressions génériques pour les classes utilisant l'application principale de ZENBELIO.
    /// </summary>
    public interface IPrintTasksProvider
    {
        /// <summary>
        /// Liste des tâches d'impressions disponibles
        /// </summary>
        IEnumerable<IPrintTask> Tasks { get; }

        /// <summary>
        /// Initialisation des tâches d'impressions
        /// </summary>
        void Initialize();

        /// <summary>
        /// Détermine si la tâche a déjà été sélectionnée lors d'une impression précédente.
        /// </summary>
        /// <param name="task">La tâche en question</param>
        bool IsSelected(IPrintTask task);

        /// <summary>
        /// Spécifie si une tâche a déjà été sélectionnée lors d'une impression précédente.
        /// </summary>
        /// <param name="task">La tâche en question</param>
        /// <param name="selected">État</param>
        void SetSelected(IPrintTask task, bool selected);
    }
}
