using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

namespace FileHandler.FileSystem.Files
{
    /// <summary>
    /// Représente un fichier Xml chargé en mémoire.
    /// </summary>
    public class FSXmlDocument : FSXmlNode
    {
        #region Members
        // Xml declaration for the document.
        private string _XmlDeclaration = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
        // Path to the xml file.
        private string _FilePath;
        // True when the document has been modified and not saved yet.
        private bool _Modified = false;

        #region Document Events
        // This event is fired everytime the document is modified but not saved.
        private FSXmlDocumentEventHandler docmodified;
        // This event is fired everytime the document is saved.
        private FSXmlDocumentEventHandler docsaved;
        // This event is fired when the document is reloaded from disk.
        private FSXmlDocumentEventHandler docreloaded; 
        #endregion

        #endregion

        #region Internal functions

        // Convertit un XmlNode vers un FSXmlNode.
        private static FSXmlNode ToFSXmlNode(FSXmlDocument _document, XmlNode _node)
        {
            FSXmlNode newnode = new FSXmlNode(_document, _node.Name);
            
            // Retrieves xml attributes from the node.
            foreach (XmlAttribute attrib in _node.Attributes)
            { newnode.Attributes.Add(new FSXmlAttribute(attrib.Name, attrib.Value)); }

            if (_node.InnerText == _node.InnerXml)
                newnode.Value = _node.InnerText;

            // Recursive creation and retrieving of child nodes of this xml node.
            if (_node.HasChildNodes)
            {
                foreach (XmlNode n in _node.ChildNodes)
                {
                    // Don't add text value.
                    if (n.NodeType == XmlNodeType.Text) { }
                    // Don't handle comments
                    else if (n.NodeType == XmlNodeType.Element)
                        newnode.ChildNodes.Add(ToFSXmlNode(_document, n));
                }
            }

            return newnode;
        }

        #endregion

        #region External Parameters

        /// <summary>
        /// Le chemin d'accès au document.
        /// </summary>
        public string FilePath
        { get { return _FilePath; } }

        /// <summary>
        /// La déclaration xml du document.
        /// <para>Membre accessible en lecture-écriture.</para>
        /// </summary>
        public string XmlDeclaration
        { get { return _XmlDeclaration; } set { _XmlDeclaration = value; } }

        /// <summary>
        /// Le noeud racine du document.
        /// </summary>
        public FSXmlNode RootElement
        { get { return this; } }

        /// <summary>
        /// Indique si le document a été modifié ou non.
        /// </summary>
        public bool Modified
        { get { return _Modified; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur du document Xml. Charge le document en mémoire.
        /// </summary>
        /// <param name="_filepath">Chemin d'accès au fichier.</param>
        public FSXmlDocument(string _filepath)
            :base(null, "Root")
        {
            _FilePath = _filepath;
            Reload();
        }

        #endregion
    
        #region External functions

        /// <summary>
        /// Retourne une liste de noeuds correspondant au Xpath fourni.
        /// <para>Retourne null si la recherche n'a rien donné.</para>
        /// </summary>
        /// <param name="_xpath"></param>
        /// <returns></returns>
        public FSXmlNode[] SelectNodes(string _xpath)
        {
            // The query runs on the document held in memory, changes not yet saved included.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(ToXmlText());
            List<FSXmlNode> selectednodes = new List<FSXmlNode>();
            try 
            {
                foreach (XmlNode xn in doc.SelectNodes(_xpath))
                { selectednodes.Add(ToFSXmlNode(this, xn)); }
            }
            catch { }

            return selectednodes.ToArray();
        }

        /// <summary>
        /// Retourne le premier noeud correspondant à la recherche Xpath.
        /// </summary>
        /// <param name="_xpath">Xpath de recherche.</param>
        /// <returns></returns>
        public FSXmlNode SelectSingleNode(string _xpath)
        {
            FSXmlNode[] nodes = SelectNodes(_xpath);
            return nodes.Length == 0 ? null : nodes[0];
        }

        /// <summary>
        /// Met à jour un noeud.
        /// </summary>
        /// <param name="_node"></param>
        public void Update(FSEditableXmlNode _node)
        {
            FSXmlNode node = FindNode(_node.PreviousState);
            if (node != null)
            {
                node.Edit(_node);
                OnDocModified();
            }
        }

        /// <summary>
        /// Supprime un noeud.
        /// <para>Exécution non récursive des enfants.</para>
        /// </summary>
        /// <param name="_node"></param>
        public void Delete(FSXmlNode _node)
        {
            FSXmlNode node = FindNode(_node);
            if (node == null ? false : _ChildNodes.Remove(node) )
                OnDocModified();
        }

        // Retourne un noeud identique à un modèle fourni.
        private FSXmlNode FindNode(FSXmlNode _model)
        {
            return _ChildNodes.Find(_model);
        }

        /// <summary>
        /// Sauvegarde le fichier xml en écrasant l'ancien.
        /// </summary>
        /// <param name="overwrite">Ecrase le fichier déjà présent s'il existe.</param>
        public void Write(bool _overwrite)
        {
            XmlFileSystem.Write(this, _overwrite);
            OnDocSaved();
        }

        /// <summary>
        /// Sauvegarde le fichier xml à l'emplacement fourni.
        /// </summary>
        /// <param name="_filepath">Le nouveau chemin d'accès au document.</param>
        /// <param name="filepath"></param>
        /// <param name="overwrite">Ecrase le fichier déjà présent s'il existe.</param>
        public void Write(string _filepath, bool _overwrite)
        {
            XmlFileSystem.Write(this, _filepath, _overwrite);
            OnDocSaved();
        }

        /// <summary>
        /// Recharge le document depuis le disque.
        /// </summary>
        public void Reload()
        {
            // Create xmldocument and charge external file.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(_FilePath);
            _Name = doc.DocumentElement.Name;
            // The root's attributes are kept, and what was loaded before is replaced, not doubled.
            _Attributes.Clear();
            foreach (XmlAttribute attrib in doc.DocumentElement.Attributes)
            { _Attributes.Add(new FSXmlAttribute(attrib.Name, attrib.Value)); }
            _ChildNodes.Clear();
            
            // Recursively crawl of all main child nodes.
            foreach (XmlNode xn in doc.DocumentElement.ChildNodes)
            { if (xn.NodeType == XmlNodeType.Element) _ChildNodes.Add(ToFSXmlNode(this, xn)); }

            OnDocReloaded();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Retourne la chaine de document sous forme xml.
        /// </summary>
        /// <param name="_indentlevel"></param>
        /// <returns></returns>
        public override string ToXmlText(int _indentlevel)
        {
            StringBuilder sb = new StringBuilder(base.ToXmlText(_indentlevel));
            sb.Insert(0, _XmlDeclaration + Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Retourne le chemin d'accès du document.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "XmlDocument : " + _FilePath;
        }

        /// <summary>
        /// Vérifie l'égalité avec un FSXmlDocument.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj is FSXmlDocument)
            {
                FSXmlDocument doc = (FSXmlDocument)obj;
                if (base.Equals(doc) && doc.FilePath == _FilePath)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Retourne un entier représentatif de l'objet.
        /// </summary>
        /// <returns>Un hashcode</returns>
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash ^= _FilePath.GetHashCode();

            return hash;
        } 

        #endregion

        #region Events Routines

        /// <summary>
        /// Evènement appelé lorsque le document est modifié (en mémoire)
        /// </summary>
        public event FSXmlDocumentEventHandler DocModified
        {
            add
            {
                FSXmlDocumentEventHandler current = this.docmodified;
                FSXmlDocumentEventHandler old;
                do
                {
                    old = current;
                    FSXmlDocumentEventHandler @new = (FSXmlDocumentEventHandler)Delegate.Combine(old, value);
                    current = System.Threading.Interlocked.CompareExchange<FSXmlDocumentEventHandler>(ref this.docmodified, @new, old);
                }
                while (current != old);
            }
            remove
            {
                FSXmlDocumentEventHandler current = this.docmodified;
                FSXmlDocumentEventHandler old;
                do
                {
                    old = current;
                    FSXmlDocumentEventHandler @new = (FSXmlDocumentEventHandler)Delegate.Remove(old, value);
                    current = System.Threading.Interlocked.CompareExchange<FSXmlDocumentEventHandler>(ref this.docmodified, @new, old);
                }
                while (current != old);
            }
        }

        /// <summary>
        /// Evènement appelé lorsque la document a été sauvegardé sur disque.
        /// </summary>
        public event FSXmlDocumentEventHandler DocSaved
        {
            add
            {
                FSXmlDocumentEventHandler current = this.docsaved;
                FSXmlDocumentEventHandler old;
                do
                {
                    old = current;
                    FSXmlDocumentEventHandler @new = (FSXmlDocumentEventHandler)Delegate.Combine(old, value);
                    current = System.Threading.Interlocked.CompareExchange<FSXmlDocumentEventHandler>(ref this.docsaved, @new, old);
                }
                while (current != old);
            }
            remove
            {
                FSXmlDocumentEventHandler current = this.docsaved;
                FSXmlDocumentEventHandler old;
                do
                {
                    old = current;
                    FSXmlDocumentEventHandler @new = (FSXmlDocumentEventHandler)Delegate.Remove(old, value);
                    current = System.Threading.Interlocked.CompareExchange<FSXmlDocumentEventHandler>(ref this.docsaved, @new, old);
                }
                while (current != old);
            }
        }

        /// <summary>
        /// Evènement appelé lorsque le document est rechargé.
        /// </summary>
        public event FSXmlDocumentEventHandler DocReloaded
        {
            add
            {
                FSXmlDocumentEventHandler current = this.docreloaded;
                FSXmlDocumentEventHandler old;
                do
                {
                    old = current;
                    FSXmlDocumentEventHandler @new = (FSXmlDocumentEventHandler)Delegate.Combine(old, value);
                    current = System.Threading.Interlocked.CompareExchange<FSXmlDocumentEventHandler>(ref this.docreloaded, @new, old);
                }
                while (current != old);
            }
            remove
            {
                FSXmlDocumentEventHandler current = this.docreloaded;
                FSXmlDocumentEventHandler old;
                do
                {
                    old = current;
                    FSXmlDocumentEventHandler @new = (FSXmlDocumentEventHandler)Delegate.Remove(old, value);
                    current = System.Threading.Interlocked.CompareExchange<FSXmlDocumentEventHandler>(ref this.docreloaded, @new, old);
                }
                while (current != old);
            }
        } 
        #endregion

        #region Events functions

        /// <summary>
        /// Méthode d'appel de l'évènement DocModified;
        /// </summary>
        public void OnDocModified()
        {
            _Modified = true;
            if (docmodified != null) docmodified(this); 
        }

        /// <summary>
        /// Méthode d'appel de l'évènement DocSaved.
        /// </summary>
        public void OnDocSaved()
        {
            _Modified = false;
            if (docsaved != null) docsaved(this);
        }

        /// <summary>
        /// Méthode d'appel de l'évènement DocReloaded.
        /// </summary>
        public void OnDocReloaded()
        {
            _Modified = false;
            if (docreloaded != null) docreloaded(this);
        } 

        #endregion
    }
}
