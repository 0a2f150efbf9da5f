/*
 * Declares IAPSatatEnum, nine byte-sized states ordered from Free to End.
 */
namespace Renrano.Core
{
    public enum IAPSatatEnum : byte
    {
        Free,
        Start,
        Boot,
        RevStart,
        RevPage,
        Finish,
        Error,
        Wait,
        End
        
    }

}
