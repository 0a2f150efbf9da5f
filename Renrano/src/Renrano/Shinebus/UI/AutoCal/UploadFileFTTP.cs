// Missing class written from its one user: the main UI registers this pair with IOC; no caller
// asks it for anything yet, so it holds no members.
namespace Renrano.Shinebus.UI.AutoCal
{
    public interface IUploadFileFTTP
    {
    }

    public class UploadFileFTTP : IUploadFileFTTP
    {
    }
}
