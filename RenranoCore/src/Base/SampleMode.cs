/*
 * Enumerates sample modes, each tagged with a Lang attribute; numbering starts at 1, so Sample is
 * 2 and InternalStandard is 4.
 */
using Renrano.DuiHelpers.Language;

namespace Renrano.Core.Base
{
    public enum SampleMode
    {
        [Lang(Langs.StandardSample)]
        N2 = 1,
        [Lang(Langs.SampleID)]
        Sample,
        [Lang(Langs.StandardGas)]
        Standard,
        [Lang(Langs.InternalStandard)]
        InternalStandard
    }
}
