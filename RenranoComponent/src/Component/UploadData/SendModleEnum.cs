// Added: the state of a frame sent to the HJ212 data centre (SendByteModle.sendModleEnum).
namespace Renrano.Component.UploadData
{
    public enum SendModleEnum
    {
        /// <summary>
        /// Not sent yet.
        /// </summary>
        None,
        /// <summary>
        /// The data centre answered the command (ExeRtn).
        /// </summary>
        SendSucess,
    }
}
