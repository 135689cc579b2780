/*
 * Describes one ligne change: the operation and the ligne model it concerns. For insertions it
 * also holds the model that SectionModifyFactory uses to find the existing ligne passed along with
 * the new one.
 */
namespace ZENBELIO.Data.Chiffrier.Model.Delta
{
    public class LigneModelDelta
    {
        public DeltaOperation Operation { get; private set; }

        public ILigneModel PreviousLigne { get; private set; }

        public ILigneModel Ligne { get; private set; }

        #region Constructor

        /// <summary>
        /// The two-argument form leaves PreviousLigne null, which SectionModifyFactory turns into a
        /// null reference ligne.
        /// </summary>
        public LigneModelDelta(DeltaOperation operation, ILigneModel ligne)
            : this(operation, ligne, null)
        {
        }

        public LigneModelDelta(DeltaOperation operation, ILigneModel ligne, ILigneModel previousLigne)
        {
            this.Operation = operation;
            this.Ligne = ligne;
            this.PreviousLigne = previousLigne;
        }

        #endregion Constructor

        #region Object Members

        public override string ToString()
        {
            return string.Format("{0} {1}", this.Operation.ToString(), this.Ligne.ToString());
        }

        #endregion Object Members
    }
}
