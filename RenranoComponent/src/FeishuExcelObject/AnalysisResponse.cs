// Added: the request and reply bodies of the bitable record calls that PicAnalysisHelper makes
// (create a record with attachments, search a view, delete records).
using System.Collections.Generic;

namespace Renrano.FeishuExcelObject
{
    public class AnalysisResponse
    {
        /// <summary>
        /// Body of a record create: the record's columns.
        /// </summary>
        public class RecordBody
        {
            public Fields fields { get; set; }
        }

        public class Fields
        {
            public string Text { get; set; }
            public string Query { get; set; }
            public List<AttachmentItem> Attachment { get; set; }
        }

        public class AttachmentItem
        {
            public string file_token { get; set; }
        }

        /// <summary>
        /// Reply of a record call.
        /// </summary>
        public class ApiResponse
        {
            public int code { get; set; }
            public string msg { get; set; }
            public object data { get; set; }
        }

        /// <summary>
        /// Body of a record search: the view to read.
        /// </summary>
        public class FeishuSearchRecordRequest<T>
        {
            public T view_id { get; set; }

            public FeishuSearchRecordRequest(T viewId)
            {
                view_id = viewId;
            }
        }

        /// <summary>
        /// Body of a batch delete: the record ids.
        /// </summary>
        public class FeishuDelRecords<T>
        {
            public T records { get; set; }

            public FeishuDelRecords(T records)
            {
                this.records = records;
            }
        }
    }
}
