/*
 * Pairs a document with an integer order value, with no logic.
 */
namespace ZENBELIO.Documents
{
    public struct DocumentOrder
    {
        public Document Document { get; set; }
        public int Order { get; set; }
    }
}
