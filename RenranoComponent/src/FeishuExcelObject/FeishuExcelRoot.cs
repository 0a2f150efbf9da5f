/*
 * Data holders for a record-listing reply. The root carries Code, Msg and Data, and Data carries
 * the paging values HasMore and Total plus the Items list. Each item pairs a record_id with a
 * Fields object, whose properties are lists of attachments or of text segments under named
 * columns. Ds and MarkdownClass have the same Text and Type shape, and no class holds any logic.
 */
using System.Collections.Generic;
namespace Renrano.FeishuExcelObject
{
    public class FeishuExcelRoot
    {
        public int Code { get; set; }

        public FeishuExcelData Data { get; set; }

        public string Msg { get; set; }
    }
    public class FeishuExcelData
    {
        public bool HasMore { get; set; }

        public List<FeishuExcelItem> Items { get; set; }

        public int Total { get; set; }
    }
    public class FeishuExcelItem
    {
        public FeishuExcelFields Fields { get; set; }

        /// <summary>
        /// Kept in lower-case snake form, so a case-sensitive binder maps it only to a key spelled
        /// exactly record_id; tmp_url and result2 follow the same rule.
        /// </summary>
        public string record_id { get; set; }
    }

    public class FeishuExcelFields
    {
        public List<Attachment> Attachment { get; set; }

        public List<Ds> Ds { get; set; }

        public List<Ds> Ds2 { get; set; }

        public List<Ds> DS3 { get; set; }

        public List<MarkdownClass> Markdown { get; set; }

        public List<MarkdownClass> DeepSeekR1ThinkingResult { get; set; }

        public List<MarkdownClass> Result { get; set; }

        public List<MarkdownClass> FinalResult { get; set; }

        public List<MarkdownClass> IsPass { get; set; }
        public List<MarkdownClass> result2 { get; set; }
    }

    public class Attachment
    {
        public string FileToken { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// An int, so a size above int.MaxValue (about 2 GB) cannot be held here.
        /// </summary>
        public int Size { get; set; }

        public string tmp_url { get; set; }

        public string Type { get; set; }

        public string Url { get; set; }
    }

    public class Ds
    {
        public string Text { get; set; }

        public string Type { get; set; }
    }

    public class MarkdownClass
    {
        public string Text { get; set; }

        public string Type { get; set; }
    }

}
