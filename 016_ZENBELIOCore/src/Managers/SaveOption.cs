/*
 * Three-way answer Yes, No or Cancel, with Yes as the default value.
 */
namespace ZENBELIO.Core.Managers
{
  public enum SaveOption
  {
    Yes,
    No,
    Cancel
  }
}
