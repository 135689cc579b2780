/*
 * Declares a callback that is handed a Partie to edit.
 */
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Chiffrier.Fiscal
{
    public interface IPartieEditor
    {
        void EditPartie(Partie partie);
    }
}
