namespace ZENBELIO.Documents.Etats.Modeles
{
    /// <summary>
    /// A template element with an id and a style (class) name.
    /// </summary>
    public abstract class StyleModelItem
    {
        public string ID { get; set; }

        public string StyleName { get; set; }

        /// <summary>
        /// The id joined to the parent's full id with '.', e.g. "Main.Actifs.Courant"; null when
        /// the element has no id.
        /// </summary>
        public abstract string FullID { get; }

        internal static string JoinId(string parentFullId, string id)
        {
            if (id == null)
                return null;
            return string.IsNullOrEmpty(parentFullId) ? id : parentFullId + "." + id;
        }
    }
}
