// Missing from the first commit: the trial check of ReaderWriterGate and DeferredCallback. No
// licence is present, so the check always refuses; no key, date or setting passes it.
using System.ComponentModel;

namespace TrialCheck
{
    internal static class TrialChecker
    {
        internal static void CheckTrialPeriod()
        {
            throw new LicenseException(typeof(TrialChecker), null, "No trial licence is present; the trial check refuses.");
        }
    }
}
