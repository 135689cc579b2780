/*
 * Tests FSXmlDocument on an XML file that each test writes to the temp folder and deletes in
 * finally. One test checks that selections reflect an edit and a deletion not yet saved. The other
 * checks that Reload does not duplicate nodes and that Write keeps the root's attributes.
 */
using System;
using System.IO;
using FileHandler.FileSystem.Files;
using Xunit;

namespace ZENBELIO.Tests.Database
{
    public class FSXmlDocumentTests
    {
        private static string WriteFile()
        {
            // A new GUID in the name keeps parallel or repeated runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), "zb-xml-" + Guid.NewGuid().ToString("N") + ".xml");
            // The root config has version "2" and two children: a, with v="1", and b.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<config version=\"2\">\n\t<a v=\"1\" />\n\t<b />\n</config>");
            return path;
        }

        // Nodes selected after an update or a deletion not yet saved show the document as it is in memory.
        [Fact]
        public void SelectNodesSeesChangesNotYetSaved()
        {
            string path = WriteFile();
            try
            {
                var doc = new FSXmlDocument(path);
                // The node is edited through an editable copy, and Commit applies the edit to the
                // document before the selection.
                FSEditableXmlNode a = doc.SelectSingleNode("/config/a").Edit();
                a.Value = "neuf";
                a.Commit();
                doc.Delete(doc.SelectSingleNode("/config/b"));

                // The attribute predicates on both levels must still match after the edit.
                Assert.Equal("neuf", doc.SelectSingleNode("/config[@version='2']/a[@v='1']").Value);
                Assert.Empty(doc.SelectNodes("/config/b"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Reloading replaces the nodes instead of doubling them, and saving keeps the root's attributes.
        [Fact]
        public void ReloadAndWriteKeepTheFileAsItIs()
        {
            string path = WriteFile();
            try
            {
                var doc = new FSXmlDocument(path);
                doc.Reload();
                // The two children a and b must appear once each, not four times.
                Assert.Equal(2, doc.ChildNodes.Items.Count);

                doc.Write(true);
                Assert.Contains("<config version=\"2\">", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
