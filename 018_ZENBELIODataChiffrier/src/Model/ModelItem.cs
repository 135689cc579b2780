/*
 * Base of every model node: the identifier starts empty and the allowed constraints start at Tous
 * until a caller assigns them.
 */
using ZENBELIO.Data.Chiffrier.Contraintes;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public abstract class ModelItem : IModelItem
    {
        public string ModelID { get; set; }
        public ChiffrierContraintes AllowedConstraints { get; set; }

        protected ModelItem()
        {
            ModelID = string.Empty;
            AllowedConstraints = ChiffrierContraintes.Tous;
        }
    }
}
