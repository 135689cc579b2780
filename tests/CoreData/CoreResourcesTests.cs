/*
 * Checks that the core assembly's embedded resources load under the names the code asks for.
 * Reflection is used because the members being read are non-public. One test reads strings and a
 * bitmap from the generated resources class. The other feeds each export definition stream through
 * the exporter's private ReadDefinition, then inspects the private fields that call fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Xunit;
using ZENBELIO.Core;
using ZENBELIO.Core.ImportExport.Export.IGRF;

namespace ZENBELIO.Tests.CoreData
{
    /// <summary>
    /// The data resources as ZENBELIO.Core embeds them, read under the names the code asks for.
    /// </summary>
    public class CoreResourcesTests
    {
        [Fact]
        public void PropertiesResourcesGiveTheDesignerStringsAndBitmaps()
        {
            // Bitmaps are read back through System.Resources.Extensions.
            var resources = typeof(ResourceStreams).Assembly.GetType("ZENBELIO.Core.Properties.Resources");
            // Static plus NonPublic is needed because the resource properties are non-public. With
            // public-only flags GetProperty would return null, and the GetValue call would then
            // throw.
            var flags = BindingFlags.Static | BindingFlags.NonPublic;
            Assert.Equal("Vérif. balance", resources.GetProperty("BalanceVerificationTaskName", flags).GetValue(null));
            Assert.Equal("Date de l'emprunt :", resources.GetProperty("CeduleVersementDateEmprunt", flags).GetValue(null));
            // The type check shows the resource deserialized into an image, which is more than
            // just being present.
            Assert.IsType<Bitmap>(resources.GetProperty("ConsentementFadq", flags).GetValue(null));
        }

        [Theory]
        [InlineData("TaxprepT2042Definition", new[] { "DebutExercice", "NomEntreprise", "TypeEntreprise", "9600", "Lib-9600", "9805-2", "9540-3",
            "JvmStockFinExercice", "RajustementObligatoireCourantFederal", "ProprietaireUnique", "QuotePartAssocieFederal", "NomAssocie1", "9931" })]
        [InlineData("TaxprepT2125Definition", new[] { "DebutExercice", "NomEntreprise", "8000", "8230", "Lib-8230", "8710",
            "ProprietaireUnique", "CreerEtatConjoint", "QuotePartAssocieProvincial", "AdresseAssocie1", "9931" })]
        public void TaxprepDefinitionHoldsTheFieldsTheExporterWrites(string definition, string[] ids)
        {
            // The exporter is built with null dependencies. The test only calls ReadDefinition and
            // reads the two fields it fills, so nothing else ever runs on the exporter.
            var exporter = new TaxprepT1Exporter(null, null, null);
            var type = typeof(TaxprepT1Exporter);
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            using (var stream = (System.IO.Stream)typeof(ResourceStreams).GetProperty(definition).GetValue(null))
                type.GetMethod("ReadDefinition", flags).Invoke(exporter, new object[] { stream });

            // Each parsed field object's ZenbelioId is read by reflection, since its element type
            // is not referenced here. Every expected id must be present, but extra fields are
            // allowed; the Where lists any that are missing.
            var fields = ((IEnumerable)type.GetField("fields", flags).GetValue(exporter)).Cast<object>()
                .Select(f => (string)f.GetType().GetProperty("ZenbelioId").GetValue(f)).ToList();
            Assert.Empty(ids.Where(id => !fields.Contains(id)));
            var cedules = (IDictionary)type.GetField("categoriesFormModels", flags).GetValue(exporter);
            // Every listed key must be in the category dictionary. The key is passed as the
            // failure message, so a missing one is named.
            Assert.All(new[] { "10.1", "BIA", "13", "All" }, k => Assert.True(cedules.Contains(k), k));
        }
    }
}
