/*
 * Seven path kinds numbered 0 to 6, three of them Old variants.
 */
namespace ZENBELIO.Core.Config
{
  public enum AppPaths
  {
    Clients = 0,
    CommonData = 1,
    Import = 2,
    Pdf = 3,
    OldClients = 4,
    OldCommonData = 5,
    OldCabinet = 6
  }
}
