/*
 * Lists send states; the first is pinned to 0 and the rest count up from it.
 */
namespace Renrano.Core.DataModel
{
    public enum SenderState
    {
        未发送=0, 
        已发送,
        已成功,
        已超时,
        发送失败,
        Succeed,
        Error,
        Success,
        Fail,
    }
}
