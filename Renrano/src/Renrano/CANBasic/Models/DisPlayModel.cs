/*
 * A plain text container for one displayed message row: type, ID, length, count, time and data,
 * each as a preformatted string.
 */
namespace Renrano.CANBasic.Models
{
    public class DisPlayModel
    {
        public string TypeString { get; set; }
        public string IdString { get; set; }

        public string Length { get; set; }

        public string MsgCount { get; set; }
        public string TimeString { get; set; }

        public string DataString { get; set; }


    }
}
