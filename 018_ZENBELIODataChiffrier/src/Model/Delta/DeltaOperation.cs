/*
 * Kind of change in a model delta, explicitly 0 Add, 1 Remove, 2 Change; not a flags enum.
 */
namespace ZENBELIO.Data.Chiffrier.Model.Delta
{
    public enum DeltaOperation : int
    {
      Add = 0x00000000,
      Remove = 0x00000001,
      Change = 0x00000002
    }
}
