/*
 * Builds fixed lookup tables linking letter documents to integer ids, linking each id to a nested
 * list of integer groups, and listing paragraph Ids to skip per document. The constructor fills
 * every table through build. In build, addLettre records each LettreTypes document with its id in
 * both directions, and setMapping stores each id's nested list. GetEtatId turns a document into
 * its id, GetMapping returns the nested list for an id, and IsIgnored tests a paragraph's Id
 * against the skip list. Nothing outside construction writes to the tables.
 */
using ZENBELIO.Core.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Tools.Converter
{
    public class LettreMapping
    {

        /// <summary>
        /// Maps each document to its id; GetEtatId reads it. Lookup relies on Document's own Equals
        /// and GetHashCode through the default dictionary comparer.
        /// </summary>
        private Dictionary<ZENBELIO.Documents.Document, int> lettresEtats = new Dictionary<Document, int>();
        /// <summary>
        /// Maps each id back to its document. addLettre writes it in the same call as lettresEtats,
        /// so the two stay paired one-to-one.
        /// </summary>
        private Dictionary<int, Document> lettresMapping = new Dictionary<int, Document>();
        /// <summary>
        /// For each id, an outer list of groups, where each group holds one or more int lists. For
        /// example, l(l(39), l(40)) is one group holding the lists [39] and [40]. Ids -1 to -4 are
        /// stored with a null value.
        /// </summary>
        private Dictionary<int, List<List<List<int>>>> paragraphesMapping = new Dictionary<int, List<List<List<int>>>>();

        /// <summary>
        /// Field initializers run before the constructor body, so _IgnoredIDs, declared further
        /// down, already exists when build adds to it.
        /// </summary>
        public LettreMapping()
        {
            build();
        }

        public List<List<List<int>>> GetMapping(int lettreId)
        {
            // Indexes the dictionary directly, so an id never passed to setMapping throws
            // KeyNotFoundException. Ids -1 to -4 return null, so callers must handle both
            // outcomes.
            return paragraphesMapping[lettreId];
        }

        public int GetEtatId(Document lettre)
        {
            int value;

            // Returns the id registered by addLettre, or -1 when the document has none. Build also
            // assigns -1 to ResolutionActionnaires, so that document returns the same value.
            if(lettresEtats.TryGetValue(lettre, out value))
            {
                return value;
            }

            return -1;
        }

        /// <summary>
        /// Paragraph Id strings to skip, per document; build fills only the Affirmation entry.
        /// </summary>
        private Dictionary<ZENBELIO.Documents.Document, List<string>> _IgnoredIDs = new Dictionary<Document, List<string>>();

        public bool IsIgnored(ZENBELIO.Documents.Document _LettreDoc, Paragraphe _p)
        {
            // A document with no entry has nothing ignored. The check also avoids the
            // KeyNotFoundException the indexer would throw for it.
            if (!_IgnoredIDs.ContainsKey(_LettreDoc))
                return false;

            // Matches by exact, case-sensitive string equality against the paragraph's Id.
            return _IgnoredIDs[_LettreDoc].Contains(_p.Id);
        }

        /// <summary>
        /// Every dictionary write uses Add, which throws ArgumentException on a repeated key, so a
        /// duplicated id or document anywhere here makes the constructor fail.
        /// </summary>
        private void build()
        {
            // Positive ids: each document is paired with its number in both directions.
            addLettre(LettreTypes.AvisLecteur, 1007);
            addLettre(LettreTypes.EnvoiDalteRio, 2310);
            addLettre(LettreTypes.Independance, 2315);
            addLettre(LettreTypes.Mission, 2305);
            addLettre(LettreTypes.MissionAvisLecteur, 2320);
            addLettre(LettreTypes.Affirmation, 2303);
            addLettre(LettreTypes.NotesDalteRio, 1011);
            addLettre(LettreTypes.RapportMissionExamen, 1003);
            addLettre(LettreTypes.RapportMissionExamenInfosFinancieres, 1009);
            addLettre(LettreTypes.RapportVerificateurCPA, 1005);

            // These four documents get negative ids and null mappings below, so GetMapping returns
            // null for them instead of throwing.
            addLettre(LettreTypes.ResolutionActionnaires, -1);
            addLettre(LettreTypes.AdoptionDalteRio, -2);
            addLettre(LettreTypes.ElectionOfficiers, -3);
            addLettre(LettreTypes.DividendeActOrdinaires, -4);

            setMapping(-1, null);
            setMapping(-2, null);
            setMapping(-3, null);
            setMapping(-4, null);

            // Each l(...) call builds a list from its arguments. The last entry here is one group
            // of two lists, [100] and [110, 112, 130, 132], while l(l(2)) is a group with the
            // single list [2].
            setMapping(1007, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(20)),
                    l(l(21)),
                    l(l(22)),
                    l(l(39), l(40)),
                    l(l(44), l(45)),
                    l(l(46), l(47)),
                    l(l(48), l(49)),
                    l(l(50), l(51)),
                    l(l(52), l(53)),
                    l(l(54), l(55)),
                    l(l(56), l(57)),
                    l(l(100), l(110, 112, 130, 132)),
                });

            setMapping(2310, new List<List<List<int>>>
                {
                    l(l(9, 10)),
                    l(l(150), l(151, 152, 153)),
                    l(l(160)),
                    l(l(200)),
                    l(l(250)),
                    l(l(259), l(260)),
                    l(l(264), l(265)),
                    l(l(270)),
                    l(l(285)),
                    l(l(609), l(610)),
                });

            setMapping(2315, new List<List<List<int>>>
                {
                    l(l(9)),
                    l(l(10, 150, 152, 153, 160)),
                    l(l(200)),
                    l(l(250)),
                    l(l(260)),
                    l(l(270), l(280), l(290), l(300), l(310), l(320)),
                    l(l(330)),
                    l(l(340)),
                    l(l(350)),
                    l(l(360)),
                    l(l(370)),
                    l(l(380), l(390)),
                });

            setMapping(2301, new List<List<List<int>>>
                {
                    l(l(10), l(100), l(101, 102, 103)),
                    l(l(150), l(151, 152, 153)),
                    l(l(200)),
                    l(l(250)),
                    l(l(300), l(301)),
                    l(l(305), l(306)),
                    l(l(310), l(311)),
                    l(l(315), l(316)),
                    l(l(320), l(321)),
                    l(l(325), l(326)),
                    l(l(330), l(331)),
                    l(l(381)),
                    l(l(500)),
                    l(l(510)),
                    l(l(600, 610, 620, 630)),
                });

            setMapping(2305, new List<List<List<int>>>
                {
                    l(l(9, 10)),
                    l(l(150), l(151, 152, 153)),
                    l(l(160)),
                    l(l(200)),
                    l(l(250)),
                    l(l(255)),
                    l(l(260)),
                    l(l(261)),
                    l(l(262)),
                    l(l(263)),
                    l(l(265)),
                    l(l(270)),
                    l(l(271), l(272), l(273), l(274), l(275), l(276)),
                    l(l(280)),
                    l(l(504), l(505)),
                    l(l(285)),
                    l(l(290)),
                    l(l(500)),
                    l(l(609), l(610), l(620, 630, 650)),
                    l(l(609), l(665), l(675)),
                });

            setMapping(2320, new List<List<List<int>>>
                {
                    l(l(9, 10)),
                    l(l(150, 151, 152, 153)),
                    l(l(200)),
                    l(l(250)),
                    l(l(255)),
                    l(l(258)),
                    l(l(259)),
                    l(l(260)),
                    l(l(262), l(263)),
                    l(l(265)),
                    l(l(270), l(271), l(272), l(273), l(274), l(275), l(276)),
                    l(l(280)),
                    l(l(285)),
                    l(l(290), l(290), l(295), l(300), l(305)),
                    l(l(310), l(310), l(315)),
                    l(l(320)),
                    l(l(340), l(350)),
                    l(l(355), l(355), l(360)),
                    l(l(365), l(370)),
                    l(l(489), l(490)),
                    l(l(609), l(610, 620), l(660, 675)),
                    l(l(705, 715, 735)),
                });

            setMapping(2303, new List<List<List<int>>>
                {
                    l(l(10)),
                    l(l(150), l(151, 152, 153, 154)),
                    l(l(200)),
                    l(l(250)),
                    l(l(255)),
                    l(l(260)),
                    l(l(300), l(301)),
                    l(l(305), l(306)),
                    l(l(310), l(311)),
                    l(l(315), l(316)),
                    l(l(320), l(321)),
                    l(l(325), l(326)),
                    l(l(330), l(331)),
                    l(l(335), l(336)),
                    l(l(340), l(341)),
                    l(l(345), l(346)),
                    l(l(350), l(351)),
                    l(l(355), l(356)),
                    l(l(360), l(361)),
                    l(l(365), l(366)),
                    l(l(370), l(371)),
                    l(l(369), l(372)),
                    l(l(373), l(374)),
                    l(l(375), l(376)),
                    l(l(377), l(378)),
                    l(l(379), l(380)),
                    l(l(381), l(382)),
                    l(l(383), l(384)),
                    l(l(385), l(386)),
                    l(l(387), l(388)),
                    l(l(389), l(390)),
                    l(l(391), l(392)),
                    l(l(393), l(394)),
                    l(l(395), l(396)),
                    l(l(397), l(398)),
                    l(l(399), l(400)),
                    l(l(401), l(402)),
                    l(l(403), l(404)),
                    l(l(405), l(406)),
                    l(l(407), l(408)),
                    l(l(481, 483, 485)),
                    l(l(500)),
                    l(l(609), l(610)),
                });

            // Only Affirmation, registered above with id 2303, gets a skip list; IsIgnored reports
            // its paragraph with Id "p38Ins" as ignored.
            _IgnoredIDs.Add(LettreTypes.Affirmation, new List<string>() { "p38Ins" });

            setMapping(1011, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(5, 10)),
                    l(l(15)),
                    l(l(20)),
                    l(l(100), l(110, 112, 130, 132, 135, 136, 137))
                });

            setMapping(1003, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(8, 9)),
                    l(l(20)),
                    l(l(30)),
                    l(l(40)),
                    l(l(50)),
                    l(l(100), l(110, 112, 130, 132))
                });

            setMapping(1010, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(8, 9)),
                    l(l(20)),
                    l(l(30)),
                    l(l(40)),
                    l(l(50)),
                    l(l(100), l(110, 112, 130, 132))
                });

            setMapping(1009, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(8, 9)),
                    l(l(20)),
                    l(l(30)),
                    l(l(40)),
                    l(l(100), l(110, 112, 130, 132))
                });

            setMapping(1008, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(8, 9)),
                    l(l(20)),
                    l(l(30)),
                    l(l(40)),
                    l(l(100), l(110, 112, 130, 132))
                });

            setMapping(1005, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(8, 9)),
                    l(l(20)),
                    l(l(30)),
                    l(l(40)),
                    l(l(50)),
                    l(l(100), l(110, 112, 130, 132))
                });

            setMapping(1006, new List<List<List<int>>>
                {
                    l(l(2)),
                    l(l(8, 9)),
                    l(l(20)),
                    l(l(30)),
                    l(l(40)),
                    l(l(100), l(110, 112, 130, 132))
                });
        }

        /// <summary>
        /// Writes both directions so lookups by id and by document agree. If the second Add throws
        /// on a repeated document, the id entry is already written, but the exception leaves the
        /// constructor and the object is never returned.
        /// </summary>
        private void addLettre(Document document, int lettre)
        {
            lettresMapping.Add(lettre, document);
            lettresEtats.Add(document, lettre);
        }

        /// <summary>
        /// A null mapping is accepted as the value; a second mapping for the same id throws
        /// ArgumentException.
        /// </summary>
        private void setMapping(int lettreId, List<List<List<int>>> mapping)
        {
            paragraphesMapping.Add(lettreId, mapping);
        }

        /// <summary>
        /// Copies the params arguments into a new List&lt;T&gt;, so l(l(2)) infers List&lt;int&gt;
        /// inside and List&lt;List&lt;int&gt;&gt; outside. With no arguments it returns an empty
        /// list.
        /// </summary>
        private static List<T> l<T>(params T[] items)
        {
            return new List<T>(items);
        }
    }
}
