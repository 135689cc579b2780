namespace FileHandler.FileSystem.Files
{
    /// <summary>
    /// Représente un noeud Xml arrivant d'un document Xml.
    /// <para>Est modifiable.</para>
    /// </summary>
    public class FSEditableXmlNode : FSXmlNode
    {
        #region External Parameters

        /// <summary>
        /// Le noeud d'origine (sans modification aucune).
        /// </summary>
        public FSXmlNode PreviousState
        { get { return _PreviousState; } }

        #endregion

        #region Members

        /// <summary>
        /// Kept as given so Revert can restore from it and the document can find the original node
        /// by it when Commit calls Update.
        /// </summary>
        private FSXmlNode _PreviousState;

        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur interne.
        /// </summary>
        /// <param name="_toconvert"></param>
        public FSEditableXmlNode(FSXmlNode _toconvert)
            :base(_toconvert)
        {
            _PreviousState = _toconvert;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Remet le noeud courant comme il était initialement.
        /// </summary>
        public void Revert()
        {
            _Name = _PreviousState.Name;
            _Value = _PreviousState.Value;
            // Children and attributes are rebuilt with this node as their parent instead of being
            // shared with the saved state.
            _ChildNodes = _PreviousState.ChildNodes.Clone(this);
            _Attributes = _PreviousState.Attributes.Clone(this);
        }

        /// <summary>
        /// Sauvegarde les changements apportés à ces modifications vers le document Xml en aval.
        /// </summary>
        public void Commit()
        {
            // The document looks the node up by PreviousState; if nothing in the document matches
            // it, nothing changes and no event fires.
            _Document.Update(this);
        } 

        #endregion
    }
}
