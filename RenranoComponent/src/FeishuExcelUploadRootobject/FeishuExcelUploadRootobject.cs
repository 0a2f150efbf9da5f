/*
 * Reply to an upload: code and msg, with data carrying the returned file_token.
 */
namespace Renrano.FeishuExcelUploadRootobject
{
    public class ApiResponse_upload_all
    {
        public int code { get; set; }
        public FeishuExcelUploadData data { get; set; }
        public string msg { get; set; }
    }
    public class FeishuExcelUploadData
    {
        public string file_token { get; set; }
    }
}
