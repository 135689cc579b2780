/*
 * Loads a chiffrier definition from XML once, at construction, into a tree of meta-section,
 * section and ligne models. It later trims that tree to the parts allowed by a given
 * ChiffrierContraintes. Reading walks Chiffrier, MetaSection, Section, Ligne and SousLigne
 * elements. Attribute values may contain %name% references that are resolved from the enclosing
 * element, and many ligne attributes fall back to the enclosing Section. SelectModel can be called
 * repeatedly with different constraints; each call builds a new ChiffrierModel from clones of the
 * containers it keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Model.File
{
    public class ChiffrierModelFile
    {
        /// <summary>
        /// Separator for the comma-separated flag names in Allowed attributes.
        /// </summary>
        private static readonly char[] CONTRAINTE_SPLIT = new[] { ',' };

        private readonly List<IMetaSectionModel> _MetaSections;

        /// <summary>
        /// Read runs immediately, so malformed XML or an unparsable attribute makes the constructor
        /// throw.
        /// </summary>
        public ChiffrierModelFile(Stream stream)
        {
            _MetaSections = new List<IMetaSectionModel>();

            Read(stream);
        }

        public ChiffrierModel SelectModel(ChiffrierContraintes _Contraintes)
        {
            IMetaSectionModel metaSection;
            ChiffrierModel _Model;

            _Model = new ChiffrierModel();

            // Meta sections keep their file order; those that SelectMetaSection rejects are left
            // out.
            foreach (IMetaSectionModel item in _MetaSections)
            {
                metaSection = SelectMetaSection(item, _Contraintes);
                if (metaSection != null)
                {
                    _Model.Add(metaSection);
                }
            }

            return _Model;
        }

        private IMetaSectionModel SelectMetaSection(IMetaSectionModel _metaSection, ChiffrierContraintes _Contraintes)
        {
            MetaSectionModel _NewSection;
            List<ISectionModel> sections;
            ISectionModel section;

            if (!constraintsMatches(_metaSection, _Contraintes))
                return null;

            sections = new List<ISectionModel>();
            foreach (ISectionModel item in _metaSection)
            {
                section = SelectSection(item, _Contraintes);
                if (section != null)
                    sections.Add(section);
            }

            // A meta section whose sections were all filtered out is dropped, even if it matched
            // the constraints itself.
            if (sections.Count > 0)
            {
                _NewSection = _metaSection.Clone() as MetaSectionModel;
                _NewSection.AddRange(sections);
                return _NewSection;
            }

            return null;
        }

        private ISectionModel SelectSection(ISectionModel _section, ChiffrierContraintes _Contraintes)
        {
            if (!constraintsMatches(_section, _Contraintes))
                return null;

            SectionModel _NewSection;
            List<ILigneModel> lignes;
            ILigneModel ligne;

            lignes = new List<ILigneModel>();

            foreach (ILigneModel item in _section)
            {
                ligne = SelectLigne(item, _Contraintes);
                if (ligne != null)
                    lignes.Add(ligne);
            }

            if (lignes.Count > 0)
            {
                // Kept lignes are appended to a clone of the section, while the ligne models
                // themselves are shared, since SelectLigne returns the stored instance.
                _NewSection = _section.Clone() as SectionModel;
                _NewSection.AddRange(lignes);
                return _NewSection;
            }

            return null;
        }

        private ILigneModel SelectLigne(ILigneModel _ligne, ChiffrierContraintes _Contraintes)
        {
            if (!constraintsMatches(_ligne, _Contraintes))
                return null;

            return _ligne;
        }

        #region Méthodes

        private string GetAttributeValue(XmlNode _Node, string _Name, string _Default)
        {
            return GetAttributeValue(_Node, _Name, _Default, false);
        }

        /// <summary>
        /// With recursive set, a missing attribute is looked up on each ancestor in turn. Reaching
        /// a node without a parent, such as the document node, yields the default, which is
        /// returned without variable resolution.
        /// </summary>
        private string GetAttributeValue(XmlNode _Node, string _Name, string _Default, bool recursive)
        {
            if (_Node.Attributes == null || _Node.Attributes[_Name] == null)
            {
                if (!recursive || _Node.ParentNode == null)
                    return _Default;
                return GetAttributeValue(_Node.ParentNode, _Name, _Default, true);
            }

            // Variables are resolved against the node that actually holds the attribute, which
            // matters when the value was found on an ancestor.
            return ResolveVariables(_Node, _Node.Attributes[_Name].Value);
        }

        /// <summary>
        /// Replaces a %name% reference with the value of attribute name on the immediate parent of
        /// the node, looked up non-recursively. For example, Libelle="%Base% total" on a Ligne
        /// whose Section has Base="Actif" becomes "Actif total". The looked-up value itself goes
        /// through GetAttributeValue, so its own references resolve against the grandparent.
        /// </summary>
        private string ResolveVariables(XmlNode _Node, string _Value)
        {
            if (_Value.Contains("%") && _Value.IndexOf("%", _Value.IndexOf("%") + 1) != -1)
            {
                int openIdx = _Value.IndexOf("%");
                int closeIdx = _Value.IndexOf("%", openIdx + 1);

                string variable = _Value.Substring(openIdx + 1, closeIdx - openIdx - 1);
                string variableValue = GetAttributeValue(_Node.ParentNode, variable, "#%UNRESOLVED%#");
                // The sentinel default marks a missing variable; an unresolved reference raises an
                // error instead of staying in the text.
                if (variableValue == "#%UNRESOLVED%#")
                    throw new ArgumentException("La variable '" + variable + "' n'a pu être résolu.");

                _Value = _Value.Replace("%" + variable + "%", variableValue);

                // A single leftover % re-enters the method but, lacking a second %, is returned
                // unchanged.
                if (_Value.Contains("%"))
                    return ResolveVariables(_Node, _Value);
            }

            return _Value;
        }

        #endregion Méthodes

        #region impl

        private void Read(Stream stream)
        {
            var _XmlDocFichierChiffrier = new XmlDocument();
            _XmlDocFichierChiffrier.Load(stream);

            // The // XPath finds the first Chiffrier element at any depth; without one, the file
            // yields no meta sections.
            var chiffrierNode = _XmlDocFichierChiffrier.SelectSingleNode("//Chiffrier");
            if (chiffrierNode != null)
            {
                ReadChiffrier(chiffrierNode);
            }
        }

        private void ReadChiffrier(XmlNode _XmlNode)
        {
            foreach (XmlNode node in _XmlNode.ChildNodes)
            {
                // Only direct children with the expected element name are read, here and at each
                // level below; other children are ignored.
                if (node.Name == "MetaSection")
                {
                    _MetaSections.Add(ReadMetaSection(node));
                }
            }
        }

        private IMetaSectionModel ReadMetaSection(XmlNode _XmlNode)
        {
            var metaSection = new MetaSectionModel();
            metaSection.ModelID = GetAttributeValue(_XmlNode, "ModelID", "");
            metaSection.Titre = GetAttributeValue(_XmlNode, "Titre", "");

            foreach (XmlNode node in _XmlNode.ChildNodes)
            {
                if (node.Name == "Section")
                {
                    metaSection.Add(ReadSection(node));
                }
            }

            return metaSection;
        }

        private ISectionModel ReadSection(XmlNode _XmlNode)
        {
            var section = new SectionModel();
            section.ModelID = GetAttributeValue(_XmlNode, "ModelID", "");
            section.Titre = GetAttributeValue(_XmlNode, "Titre", "");
            // A missing or empty Allowed attribute gives Tous; see getContrainte.
            section.AllowedConstraints = getContrainte(GetAttributeValue(_XmlNode, "Allowed", string.Empty));

            foreach (XmlNode node in _XmlNode.ChildNodes)
            {
                if (node.Name == "Ligne")
                {
                    section.Add(ReadLigne(node));
                }
            }

            return section;
        }

        private LigneModel ReadLigne(XmlNode _XmlNode)
        {
            var ligne = new LigneModel();
            ligne.ModelID = GetAttributeValue(_XmlNode, "ModelID", "");
            ligne.Libelle = GetAttributeValue(_XmlNode, "Libelle", "");
            // Type is parsed case-sensitively and PartieType case-insensitively; an unknown name
            // throws ArgumentException.
            ligne.LigneType = (LigneType)Enum.Parse(typeof(LigneType), GetAttributeValue(_XmlNode, "Type", "Default"));
            ligne.PartieType = (PartieType)Enum.Parse(typeof(PartieType), GetAttributeValue(_XmlNode, "PartieType", "None"), true);
            // These values fall back to the same attribute on the parent Section element only,
            // then to a literal default. Both lookups are evaluated before the call, so an
            // unresolvable %name% in the Section attribute throws even when the Ligne has its own
            // value.
            ligne.NoIGRF = GetAttributeValue(_XmlNode, "IGRF", GetAttributeValue(_XmlNode.ParentNode, "IGRF", ""));
            // T1 falls back to the parent's T1 and then to the ligne's IGRF, so IGRF must be read
            // first.
            ligne.NoT1 = GetAttributeValue(_XmlNode, "T1", GetAttributeValue(_XmlNode.ParentNode, "T1", ligne.NoIGRF));
            ligne.NoAcIGRF = GetAttributeValue(_XmlNode, "AcIGRF", GetAttributeValue(_XmlNode.ParentNode, "AcIGRF", ""));
            ligne.ImmoType = GetAttributeValue(_XmlNode, "ImmoType", GetAttributeValue(_XmlNode.ParentNode, "ImmoType", ""));
            ligne.NoLigneDestineVente = GetAttributeValue(_XmlNode, "DestineVente", GetAttributeValue(_XmlNode.ParentNode, "DestineVente", ""));
            ligne.NoTEDF = GetAttributeValue(_XmlNode, "TEDF", GetAttributeValue(_XmlNode.ParentNode, "TEDF", ""));
            ligne.Agri = GetAttributeValue(_XmlNode, "Agri", GetAttributeValue(_XmlNode.ParentNode, "Agri", ""));
            // bool.Parse accepts only true or false, ignoring case, and throws FormatException
            // otherwise.
            ligne.AllowDynamic = bool.Parse(GetAttributeValue(_XmlNode, "AllowDynamic", "false"));
            ligne.AllowedConstraints = getContrainte(GetAttributeValue(_XmlNode, "Allowed", string.Empty));
            // PosteInverse and BilanZero are searched through every ancestor, while TEDFInherit is
            // read only from the Ligne itself and defaults to true.
            ligne.PosteInverse = bool.Parse(GetAttributeValue(_XmlNode, "PosteInverse", "false", true));
            ligne.BilanZero = bool.Parse(GetAttributeValue(_XmlNode, "BilanZero", "false", true));
            ligne.TEDFInherit = bool.Parse(GetAttributeValue(_XmlNode, "TEDFInherit", "true", false));
            ligne.CategorieFiscale = GetAttributeValue(_XmlNode, "CategorieFiscale", GetAttributeValue(_XmlNode.ParentNode, "CategorieFiscale", ""));
            ligne.TauxDefaut = TauxAmortissement.Parse(GetAttributeValue(_XmlNode, "TauxDefaut", GetAttributeValue(_XmlNode.ParentNode, "TauxDefaut", "")));

            foreach (XmlNode node in _XmlNode.ChildNodes)
            {
                if (node.Name == "SousLigne")
                {
                    ligne.Add(ReadSousLigne(node, ligne));
                }
            }

            // The count includes every child node, not only SousLigne elements, so any child
            // suppresses the implicit sous-ligne. A ligne with no children at all and AllowDynamic
            // false gets one sous-ligne with ModelID "1" that copies its label and numbers.
            if (_XmlNode.ChildNodes.Count == 0 && !ligne.AllowDynamic)
            {
                var sousLigne = new SousLigneModel();
                sousLigne.ModelID = "1";
                sousLigne.Libelle = ligne.Libelle;
                sousLigne.NoIGRF = ligne.NoIGRF;
                sousLigne.NoT1 = ligne.NoT1;
                sousLigne.NoAcIGRF = ligne.NoAcIGRF;
                sousLigne.NoTEDF = ligne.NoTEDF;
                sousLigne.Agri = ligne.Agri;
                ligne.Add(sousLigne);
            }

            return ligne;
        }

        /// <summary>
        /// Each attribute defaults to the value already computed on the parent ligne; ModelID falls
        /// back to the ligne's Libelle.
        /// </summary>
        private SousLigneModel ReadSousLigne(XmlNode _XmlNode, LigneModel _LigneModel)
        {
            return new SousLigneModel()
            {
                ModelID = GetAttributeValue(_XmlNode, "ModelID", _LigneModel.Libelle),
                Libelle = GetAttributeValue(_XmlNode, "Libelle", _LigneModel.Libelle),
                NoIGRF = GetAttributeValue(_XmlNode, "IGRF", _LigneModel.NoIGRF),
                NoT1 = GetAttributeValue(_XmlNode, "T1", _LigneModel.NoT1),
                NoAcIGRF = GetAttributeValue(_XmlNode, "AcIGRF", _LigneModel.NoAcIGRF),
                NoTEDF = GetAttributeValue(_XmlNode, "TEDF", _LigneModel.NoTEDF),
                Agri = GetAttributeValue(_XmlNode, "Agri", _LigneModel.Agri)
            };
        }

        /// <summary>
        /// A text such as "X, Y" is split on commas, each part is trimmed, parsed by exact enum
        /// name and OR-ed with the others. Each of the groups TouteNature, ToutesEntites,
        /// DefaultCMV and DefaultResultatsEtendus that has no bit set is then added whole. A text
        /// naming flags from one group therefore leaves the other groups fully open.
        /// </summary>
        private ChiffrierContraintes getContrainte(string contrainteText)
        {
            if (string.IsNullOrEmpty(contrainteText))
            {
                return ChiffrierContraintes.Tous;
            }

            var contraintes = contrainteText
                .Split(CONTRAINTE_SPLIT, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => (ChiffrierContraintes)Enum.Parse(typeof(ChiffrierContraintes), c.Trim()))
                .Aggregate((c1, c2) => (c1 | c2));

            if ((contraintes & ChiffrierContraintes.TouteNature) == 0)
            {
                contraintes |= ChiffrierContraintes.TouteNature;
            }

            if ((contraintes & ChiffrierContraintes.ToutesEntites) == 0)
            {
                contraintes |= ChiffrierContraintes.ToutesEntites;
            }

            if ((contraintes & ChiffrierContraintes.DefaultCMV) == 0)
            {
                contraintes |= ChiffrierContraintes.DefaultCMV;
            }

            if ((contraintes & ChiffrierContraintes.DefaultResultatsEtendus) == 0)
            {
                contraintes |= ChiffrierContraintes.DefaultResultatsEtendus;
            }

            return contraintes;
        }

        /// <summary>
        /// Matches only when allowed and requested share at least one bit within each of four
        /// masks. For example, allowed 0x100105 and requested 0x700F0F overlap in every mask.
        /// Requested 0x700E0F fails, because inside 0xF00 it shares nothing with allowed's 0x100.
        /// </summary>
        private bool constraintsMatches(IModelItem item, ChiffrierContraintes contraintes)
        {
            int allowed = (int)item.AllowedConstraints;
            int requested = (int)contraintes;

            return (allowed & 0x700000 & requested) != 0
                && (allowed & 0xF00 & requested) != 0
                && (allowed & 0x3 & requested) != 0
                && (allowed & 0xC & requested) != 0;
        }

        #endregion impl
    }
}
