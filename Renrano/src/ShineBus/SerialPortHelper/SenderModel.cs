// SenderModel: a record-file command waiting for its reply. Missing from the first commit; written
// from its caller (BraroVan's RecordFileResolve, which matches a reply by its Name and Flag).
namespace ShineBus.RecordProcess
{
    public class SenderModel
    {
        public string Name { get; set; }
        public string Flag { get; set; }
    }
}
