/*
 * Creates GetValueVariable instances from a call expression and passes them its argument text
 * along with the shared managers.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Managers.Lettres;
using System;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    public class GetValueVariableFactory : IGetValueVariableFactory
    {
        private readonly ILettresManager _lettresManager;
        private readonly IDocumentsProvider _documentsProvider;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public GetValueVariableFactory(IDocumentsProvider documentsProvider, ILettresManager lettresManager, IEntrepriseClientManager entrepriseClientManager)
        {
            if (lettresManager == null) throw new ArgumentNullException(nameof(lettresManager));
            if (entrepriseClientManager == null) throw new ArgumentNullException(nameof(entrepriseClientManager));

            _lettresManager = lettresManager;
            _entrepriseClientManager = entrepriseClientManager;

            _documentsProvider = documentsProvider ?? throw new ArgumentNullException(nameof(documentsProvider));
        }


        public IVariable BuildGetValue(string @params)
        {

            // Passes the text between the first "(" and the first ")". For example,
            // GetValue("d1","p2") passes "d1","p2". If ")" is missing, the length is negative and
            // Substring throws ArgumentOutOfRangeException.
            return new GetValueVariable(_documentsProvider, _lettresManager, @params.Substring(@params.IndexOf("(", StringComparison.Ordinal) + 1, @params.IndexOf(")", StringComparison.Ordinal) - (@params.IndexOf("(", StringComparison.Ordinal) + 1)), _entrepriseClientManager);

        }
    }
}
