/*
 * How AddFile attaches a file: ExternalLink, Copy or Move, implicitly numbered 0, 1 and 2.
 */
namespace ZENBELIO.Data.Chiffrier.LinkedFiles
{
    public enum LinkMethod
    {
        ExternalLink,
        Copy,
        Move
    }
}
