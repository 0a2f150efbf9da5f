/*
 * Talks to the bitable records API and the drive media upload endpoint over HTTP. It uploads local
 * files to get file tokens, inserts records that attach those tokens with query text, searches
 * fixed or given views, and batch-deletes records by id. Every method builds and disposes its own
 * HttpClient, sends accessToken as a Bearer header, posts, and reads the reply as a string, which
 * most methods then parse with Newtonsoft.Json. baseID and tablesID fix the path of every records
 * URL, while accessToken is shared mutable state: each upload and search method first replaces it
 * with a fetched tenant token, and the insert and delete methods send whatever it holds at that
 * moment. Two upload methods chain into inserts, and two search methods pair each returned record
 * with a locally listed image by position.
 */
using Renrano.FeishuExcelObject;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Policy;
using System.Text;
using System.Threading.Tasks;
using static Renrano.FeishuExcelObject.AnalysisResponse;
using Newtonsoft.Json;
using Renrano.DuiHelpers;
using static System.Collections.Specialized.BitVector32;
using Sunny.UI;
using ScottPlot.Plottables;
using System.Net.Http;
using Renrano.FeishuExcelUploadRootobject;
using static OpenCvSharp.LineIterator;
using System.IO;
using OpenCvSharp.Flann;

namespace Renrano.Component.Cls.AIAnalysis
{
    /// <summary>
    /// 分析Excel图片
    /// </summary>
    public class PicAnalysisHelper
    {
        /// <summary>
        /// App id placed in the path of every records URL (insert, search, batch delete). The
        /// constructor always overwrites this initializer. The upload methods send their own fixed
        /// parent node instead of this field.
        /// </summary>
        string baseID = "<FEISHU_APP_TOKEN>";
        /// <summary>
        /// Table id placed after baseID in every records URL. Like baseID, it is set once by the
        /// constructor and never changed afterwards.
        /// </summary>
        string tablesID = "<FEISHU_TABLE_ID>";
        /// <summary>
        /// Bearer token read by every request at the moment its client is configured. Unlike the
        /// two ids, it changes during the object's life: each method that calls
        /// GetTenantAccessToken stores the fetched token here before sending anything.
        /// </summary>
        string accessToken = "<FEISHU_ACCESS_TOKEN>";



        /// <summary>
        /// The ids and token given here are used until a method that fetches a tenant token
        /// replaces the token.
        /// </summary>
        public PicAnalysisHelper(string baseID, string tablesID, string accessToken)
        {
            // Values are stored without checks. A null id is interpolated as an empty path
            // segment, so the request is still sent.
            this.baseID = baseID;
            this.tablesID = tablesID;
            this.accessToken = accessToken;
        }


        /// <summary>
        /// Inserts one record whose Text is the raw query, whose Query is a fixed analysis prompt,
        /// and whose attachments are the given file tokens.
        /// </summary>
        public async Task InsertServerAsync(List<string> fileToken, string query)
        {
            // Each call builds and disposes its own HttpClient, so headers set here affect only
            // this request and are not shared with other calls on the same instance.
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The token is read when this line runs. It is the constructor value unless a
                // method that fetches a tenant token has already run on this instance.
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // The query is split on '$'. Without one, Split returns a single
                // element and the second part is left empty.
                string[] quer1 = query.Split('$');
                string querName1 = quer1[0];
                // For the query "a$b$c", quer1 is {"a","b","c"}, querName1 is "a" and this is "b";
                // anything after a second '$' is kept in neither part. A null query throws at
                // Split before any request is made.
                string querName2 = quer1.Length > 1 ? quer1[1] : string.Empty;
                // The path is relative, so which file is found depends on the working directory at
                // call time, not on where the executable lives.
                string filePath = "基于示波器数据的LVRT事件深度评估报告.txt";
                // The report file is read relative to the process working directory; a missing
                // file yields empty content.
                string content_filePath = System.IO.File.Exists(filePath) ? System.IO.File.ReadAllText(filePath) : string.Empty;

                // Text carries the caller's query unchanged, including any '$' separators. Query
                // gets the same fixed prompt on every call, and Attachment is assigned afterwards.
                RecordBody recordBody = new RecordBody
                {
                    fields = new Fields
                    {
                        Text = query,
                        Query="### 你的角色：\r\n你是一个逆变器高低压穿越（LVRT/HVRT）测试专家，具备高精度示波器数据分析与频谱解读能力。严格遵守分析规范，生成具有权威性的标注报告。\r\n\r\n### 你的核心任务：\r\n根据用户提供的两张图片（测试条件信息图 + 示波器波形图），执行以下任务：\r\n1. **精准提取第一张图标准数据**  \r\n   - 精准提取第一张图标准数据，包括：\r\n     - 测试目的\r\n     - 设备参数\r\n     - 接线图\r\n     - 判定标准\r\n     - 波形图\r\n     - 完整精准提取国标数据。\r\n## R 相测试数据  \r\n| 项次 | 国标要求电压/V       | 持续时间/ms       | 测试电压/V | 测试时间/ms |  \r\n|------|---------------------|-------------------|------------|-------------|  \r\n| 1    | \\(0.9 \\pm 0.05\\)   | \\(2000 \\pm 20\\)  | 201V       | 2000        |  \r\n| 2    | \\(0.75 \\pm 0.05\\)  | \\(1400 \\pm 20\\)  | 172V       | 1400        |  \r\n\r\n## RS 相测试数据  \r\n| 项次 | 国标要求电压/V       | 持续时间/ms       | 测试电压/V | 测试时间/ms |  \r\n|------|---------------------|-------------------|------------|-------------|  \r\n| 3    | \\(0.5 \\pm 0.05\\)   | \\(1200 \\pm 20\\)  | 127V       | 1200        |  \r\n| 4    | \\(0.25 \\pm 0.05\\)  | \\(500 \\pm 20\\)   | 58V        | 500         |  \r\n| 5    | \\(0.2 + 0.05\\)     | \\(450 \\pm 20\\)   | 46V        | 450         |  \r\n| 6    | \\(0.0 + 0.05\\)     | \\(150 \\pm 20\\)   | 11V        | 150         |  \r\n| 7    | \\(1.2 \\pm 0.2\\)    | \\(10000 \\pm 20\\) | 276V       | 10000       |  \r\n| 8    | \\(1.3 \\pm 0.2\\)    | \\(100 \\pm 20\\)   | 299V       | 100         |  \r\n| 1    | \\(0.9 - 0.05\\)     | \\(2000 \\pm 20\\)  | 201V       | 2000        |  \r\n| 2    | \\(0.75 \\pm 0.05\\)  | \\(1400 \\pm 20\\)  | 172V       | 1400        |  \r\n\r\n## RST 相测试数据  \r\n| 项次 | 国标要求电压/V       | 持续时间/ms       | 测试电压/V | 测试时间/ms |  \r\n|------|---------------------|-------------------|------------|-------------|  \r\n| 1    | \\(0.9 - 0.05\\)     | \\(2000 \\pm 20\\)  | 201V       | 2000        |  \r\n| 2    | \\(0.75 \\pm 0.05\\)  | \\(1400 \\pm 20\\)  | 172V       | 1400        |  \r\n| 3    | \\(0.5 \\pm 0.05\\)   | \\(1200 \\pm 20\\)  | 127V       | 1200        |  \r\n| 4    | \\(0.25 \\pm 0.05\\)  | \\(500 \\pm 20\\)   | 58V        | 500         |  \r\n| 5    | \\(0.2 + 0.05\\)     | \\(450 \\pm 20\\)   | 46V        | 450         |\r\n\r\n\r\n3. **深度分析示波器波形图,生成标准化 Markdown 报告**  \r\n# 基于示波器数据的LVRT事件深度评估报告  \r\n\r\n## 一、电压跌落参数精确计算  \r\n### 1.1 跌落深度量化  \r\n| 参数          | 计算值              | 备注                          | **工况符合性**               |  \r\n|---------------|---------------------|-------------------------------|------------------------------|  \r\n| 正常电压值    | 220V                | 通过示波器垂直刻度 100V/div 计算 | 符合                         |  \r\n| 电压最小值    | -340V               | 波形谷底对应刻度线            | **异常**（反向电压超过标准限值） |  \r\n| 跌落绝对值    | 560V                | 220V - (-340V)                | **超标**（超过最大允许跌落深度） |  \r\n| 相对跌落深度  | 254.5%              | (560V/220V)×100%              | **严重超标**                 |  \r\n\r\n*补充分析*：反向电压达到 -340V（等效 340V 正向），超过多数设备设计裕度，需检查直流母线电容耐压值。  \r\n\r\n### 1.2 相位突变分析  \r\n| 状态          | 相位角            | 备注                          | **工况符合性**         |  \r\n|---------------|-------------------|-------------------------------|------------------------|  \r\n| 正常状态      | +12°              | 感性负载特性                  | 符合                   |  \r\n| 跌落期间      | 178°相位差        | 电压反向导致容性无功输出      | **异常**（相位跳变超过 90°） |  \r\n\r\n*补充分析*：相位突变导致瞬时无功需求突变，可能触发保护动作。  \r\n\r\n## 二、时域特征参数  \r\n### 2.1 跌落持续时间  \r\n- **主时基**：2s/div  \r\n- **持续时间**：0.8 格 → \\(0.8 \\times 2s = 1.6s\\)  \r\n- **标准对比**：IEC61000-4-34 要求最大持续 1s（90% 跌落）  \r\n**工况符合性**：**超标**（超过标准 600ms）  \r\n\r\n*补充分析*：需检查控制算法是否具备快速电压跟踪功能。  \r\n\r\n### 2.2 恢复动态特性  \r\n| 参数          | 计算值              | 备注                          | **工况符合性** |  \r\n|---------------|---------------------|-------------------------------|----------------|  \r\n| 恢复起点电压  | -340V               | 波形谷底值                    | **异常**       |  \r\n| 恢复终点电压  | 198V                | 90% 正常值                     | 符合           |  \r\n| 恢复时间      | 2.4s                | 1.2 格×2s/div                  | **超标**       |  \r\n| 恢复斜率      | 224.2V/s            | 修正前错误值 538V/s            | **偏低**       |  \r\n\r\n*补充分析*：恢复时间过长可能影响电网稳定性，需优化控制环路。  \r\n\r\n## 三、频域特征分析（基于FFT）  \r\n### 3.1 谐波畸变率  \r\n| 状态          | THD   | 主要谐波成分                  | **工况符合性** |  \r\n|---------------|-------|-------------------------------|----------------|  \r\n| 跌落前        | 1.2%  | 5 次谐波（4.3V）               | 符合           |  \r\n| 跌落后        | 8.5%  | 3 次（12.4V）、5 次（15.1V）、7 次（9.7V） | **超标**（超过 5% 限值） |  \r\n\r\n*补充分析*：谐波含量超标可能触发继电保护装置。  \r\n\r\n### 3.2 间谐波检测  \r\n- **频率**：47.5Hz  \r\n- **幅值**：6.8V  \r\n- **可能原因**：控制环路带宽不足  \r\n**工况符合性**：**异常**（存在非特征谐波）  \r\n\r\n*补充分析*：需检查 PWM 载波频率是否设置合理。  \r\n\r\n## 四、合规性深度关联  \r\n### 6.1 LVRT 能力要求  \r\n| 跌落深度 | 要求持续时间 | 实际持续时间 | **符合性** |  \r\n|----------|--------------|--------------|------------|  \r\n| 90%      | 1s           | 1.6s         | **超标**   |  \r\n\r\n### 6.2 高电压穿越能力  \r\n- **反向电压**：-340V（等效 340V）  \r\n- **标准依据**：需确认 GB/T 36995-2018 要求  \r\n**工况符合性**：**待定**（需补充标准查询）  \r\n\r\n## 五、标准判断  \r\n### 参考标准  \r\n- **中国 GB/T 19964**：电压跌至 20% 时需维持 625ms 并网，且在电压恢复至 90% 前不得脱网。  \r\n\r\n4. **限制条件**  \r\n   - 数据来源：只使用用户提供图片，不引入外部数据。\r\n   - 表述要求：语言简洁严谨，不包含主观推测，仅陈述客观结论。\r\n\r\n### 示例回复规则：\r\n```markdown\r\n### 1. 测试条件\r\n#### AC源设置\r\n- R相电压：201V\r\n\r\n#### 设备参数\r\n- ...\r\n\r\n### 2. 电压跌落参数计算\r\n#### 跌落深度\r\n- ...\r\n\r\n### 3. 时域/频域特征分析\r\n#### 持续时间\r\n- ...\r\n\r\n#### 恢复特性\r\n- ...\r\n\r\n#### 谐波分析\r\n- ...\r\n\r\n### 4. 合规性深度关联\r\n#### LVRT能力对比\r\n- ...\r\n\r\n### 5. 状态判定\r\n- 结论：在预设场景下,结合示波器图片深度分析逆变器低压穿越事件持续XXXX秒，根据第一张图片提供的国际标准,是否符合要求,是否恢复后稳定运行，未脱网。",
                    }
                };


                // A null fileToken list throws at Count in the loop below, after the client is
                // configured but before any request is sent.
                recordBody.fields.Attachment = new List<AttachmentItem>();
                // An empty token list still sends an empty Attachment array, so the record is
                // created without attachments.
                for (int i = 0; i < fileToken.Count; i++)
                {
                    string file_tokenStr = fileToken[i];
                    // Tokens are added in list order with no filtering. A list of {"t1","t1"}
                    // produces two attachment items with the same token, and an empty or null
                    // entry is sent as it is.
                    recordBody.fields.Attachment.Add(new AttachmentItem
                    {
                        file_token = file_tokenStr
                    });
                }


                string jsonBody = DuiHelperJson.ObjectToJson(recordBody);


                // The body is encoded as UTF-8, which keeps the Chinese prompt text intact, and
                // the content type becomes application/json with a utf-8 charset.
                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                // 发送请求
                HttpResponseMessage response = await httpClient.PostAsync($"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records?ignore_consistency_check=true&user_id_type=open_id", content);

                // 获取响应内容
                string responseContent = await response.Content.ReadAsStringAsync();

                // 反序列化为ApiResponse对象（注意命名空间）

                ApiResponse responseObject = JsonConvert.DeserializeObject<ApiResponse>(responseContent);


                // The status code is never checked. A JSON error reply is printed and the task
                // completes normally, while a reply that is not JSON makes the deserialization
                // above throw, which faults the task before anything is printed.
                Console.WriteLine(responseContent);
            }
        }

        /// <summary>
        /// Same as InsertServerAsync, except that the caller's query is used as the prompt.
        /// </summary>
        public async Task InsertServerWithQueryAsync(List<string> fileToken, string query)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add
                             (new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // Query falls back to an empty string when query is null, but Text receives the
                // null as it is. Unlike InsertServerAsync, a null query does not throw here.
                RecordBody recordBody = new RecordBody
                {
                    fields = new Fields
                    {
                        Text = query,
                        Query = query??"",
                    }
                };


                recordBody.fields.Attachment = new List<AttachmentItem>();
                // Same attachment building as InsertServerAsync: list order is kept, duplicates
                // and empty tokens pass through, and a null list throws at Count.
                for (int i = 0; i < fileToken.Count; i++)
                {
                    string file_tokenStr = fileToken[i];
                    recordBody.fields.Attachment.Add(new AttachmentItem
                    {
                        file_token = file_tokenStr
                    });
                }


                string jsonBody = DuiHelperJson.ObjectToJson(recordBody);


                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                // 发送请求
                HttpResponseMessage response = await httpClient.PostAsync($"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records?ignore_consistency_check=true&user_id_type=open_id", content);

                // 获取响应内容
                string responseContent = await response.Content.ReadAsStringAsync();

                // 反序列化为ApiResponse对象（注意命名空间）

                ApiResponse responseObject = JsonConvert.DeserializeObject<ApiResponse>(responseContent);


                // When this method is called from upload_allAsynchronous, any exception it throws
                // is caught by that method's catch block and does not reach the outer caller.
                Console.WriteLine(responseContent);
            }
        }

        /// <summary>
        /// Inserts one record carrying a single attachment and no other fields.
        /// </summary>
        public async Task InsertServerMDAsync(string file_tokenStr)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add
                             (new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // Only Attachment is assigned, so Text and Query keep whatever defaults Fields
                // gives them when serialized.
                RecordBody recordBody = new RecordBody
                {
                    fields = new Fields
                    {
                        Attachment = new List<AttachmentItem>(){
                            new AttachmentItem
                                {
                                    // The token is wrapped without checks, so an empty string
                                    // still produces an attachment item and the request is sent.
                                    file_token = file_tokenStr
                                }
                            }

                    }
                };




                string jsonBody = DuiHelperJson.ObjectToJson(recordBody);

                // 创建请求内容
                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                // 发送请求
                HttpResponseMessage response = await httpClient.PostAsync($"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records?ignore_consistency_check=true&user_id_type=open_id", content);

                // 获取响应内容
                string responseContent = await response.Content.ReadAsStringAsync();

                // 反序列化为ApiResponse对象（注意命名空间）

                ApiResponse responseObject = JsonConvert.DeserializeObject<ApiResponse>(responseContent);


                // As with the other inserts, the reply is printed and its status is not examined.
                Console.WriteLine(responseContent);
            }
        }


        /// <summary>
        /// Uploads one image and then inserts a record that links it with queryPrompt.
        /// </summary>
        public async Task upload_allAsynchronous(string filePath,string queryPrompt)
        {
            // The token fetch, the FileInfo length read and the FileStream open all run before the
            // try block. A failed token fetch or a missing file therefore faults the returned task
            // rather than being printed.
            FeishuAPIHelper apiHelper= new FeishuAPIHelper();
            // Fetching the tenant token overwrites the token passed to the constructor. Every
            // later call on this instance, including DeleteRecordsAsync, then sends the fetched
            // token.
            accessToken = await apiHelper.GetTenantAccessToken();

            // All three upload methods post to this same endpoint. They differ only in the form
            // values they send and in what they do with the returned token.
            string url = FeishuAPIHelper.Host + "/open-apis/drive/v1/medias/upload_all";


            // The upload is always named 1.PNG whatever the source file is, and the multipart
            // content type is octet-stream, so the stored name does not reflect the original file.
            string fileName = "1.PNG";
            string parentType = "bitable_image";
            // parentNode and extra are fixed values, not baseID, so uploads go to the same place
            // whatever ids the constructor received. The record insert that follows does use
            // baseID and tablesID.
            string parentNode = "<FEISHU_APP_TOKEN>";
            string extra = "<FEISHU_APP_TOKEN>";

            // 获取文件大小
            int fileSize = (int)new FileInfo(filePath).Length;

            using (HttpClient httpClient = new HttpClient())
            {
                // 设置请求头
                httpClient.DefaultRequestHeaders.Accept.Clear();
                // Accept is cleared but no JSON type is added, unlike the record calls. The token
                // is the one fetched a few lines above.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                // 创建多部分表单数据
                MultipartFormDataContent content = new MultipartFormDataContent();

                // 添加文件内容
                FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                // StreamContent reads the file only when PostAsync sends the request, so the
                // stream must stay open until then. It is closed in the finally block once the
                // post and the response read finish.
                StreamContent fileContent = new StreamContent(fileStream);
                fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                // The multipart part is named "file" and carries fileName, so the server sees
                // 1.PNG for every upload.
                content.Add(fileContent, "file", fileName);

                // 添加其他表单字段
                content.Add(new StringContent(fileName), "file_name");
                content.Add(new StringContent(parentType), "parent_type");
                content.Add(new StringContent(parentNode), "parent_node");
                // The size field is the byte length as a decimal string; a 153600-byte image sends
                // "153600". It comes from a cast to int, so it matches the file only for lengths
                // up to int.MaxValue bytes.
                content.Add(new StringContent(fileSize.ToString()), "size");
                content.Add(new StringContent(extra), "extra");

                try
                {
                    // 发送请求
                    HttpResponseMessage response = await httpClient.PostAsync(url, content);
                    // The body is read before the status check so that it can be printed on both
                    // branches below.
                    string responseContent = await response.Content.ReadAsStringAsync();

                    // On a non-success status no record is inserted and the method still completes
                    // normally. Failures show up only on the console, so callers cannot detect
                    // them.
                    if (response.IsSuccessStatusCode)
                    {
                        Console.WriteLine("文件上传成功:");


                        // If the reply parses but has no data object, reading data.file_token
                        // throws NullReferenceException. The catch below prints it, and no record
                        // is inserted.
                        ApiResponse_upload_all responseObject = JsonConvert.DeserializeObject<ApiResponse_upload_all>(responseContent);

                        // 访问 data 下的 file_token
                        string file_tokenStr = responseObject.data.file_token;

                        // InsertServerWithQueryAsync takes a list, so the single token is wrapped
                        // and the new record gets exactly one attachment.
                        List<string> strings= new List<string>() { file_tokenStr };

                        // The record is inserted only after the upload returns a token. Because
                        // this call sits inside the try, an insert failure is caught and printed
                        // as an upload error.
                        await InsertServerWithQueryAsync(strings, queryPrompt);
                    }
                    else
                    {
                        Console.WriteLine($"上传失败，状态码：{response.StatusCode}");
                    }
                    // On success this prints after the insert has finished, so the insert's own
                    // reply appears on the console before the upload reply.
                    Console.WriteLine(responseContent);
                }
                catch (Exception ex)
                {
                    // Exceptions are swallowed here, so the returned task never faults because of
                    // upload or insert errors.
                    Console.WriteLine("上传过程出错：" + ex.Message);
                }
                finally
                {
                    // 释放文件流资源
                    fileStream.Dispose();
                }
            }


        }




        /// <summary>
        /// Uploads one image without creating a record and returns its file token.
        /// </summary>
        public async Task<string> upload_all_OnlyUploadSingleAsynchronous(string filePath)
        {
            string file_tokenStr=string.Empty;

            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            // Like upload_allAsynchronous, this replaces accessToken, so a later InsertServerAsync
            // or DeleteRecordsAsync call on the same instance sends the freshly fetched token.
            accessToken = await apiHelper.GetTenantAccessToken();

            string url = FeishuAPIHelper.Host + "/open-apis/drive/v1/medias/upload_all";


            // Same file name, parent type and fixed node as upload_allAsynchronous. The difference
            // is that no record is inserted and the token is returned to the caller.
            string fileName = "1.PNG";
            string parentType = "bitable_image";
            string parentNode = "<FEISHU_APP_TOKEN>";
            string extra = "<FEISHU_APP_TOKEN>";

            // 获取文件大小
            int fileSize = (int)new FileInfo(filePath).Length;

            using (HttpClient httpClient = new HttpClient())
            {
                // 设置请求头
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                // 创建多部分表单数据
                MultipartFormDataContent content = new MultipartFormDataContent();

                // 添加文件内容
                FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                StreamContent fileContent = new StreamContent(fileStream);
                fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                content.Add(fileContent, "file", fileName);

                // 添加其他表单字段
                content.Add(new StringContent(fileName), "file_name");
                content.Add(new StringContent(parentType), "parent_type");
                content.Add(new StringContent(parentNode), "parent_node");
                content.Add(new StringContent(fileSize.ToString()), "size");
                content.Add(new StringContent(extra), "extra");

                try
                {
                    // 发送请求
                    HttpResponseMessage response = await httpClient.PostAsync(url, content);
                    string responseContent = await response.Content.ReadAsStringAsync();

                    // file_tokenStr is assigned only on a success status. If the reply lacks data,
                    // the assignment throws, the catch prints the error and the value stays empty.
                    if (response.IsSuccessStatusCode)
                    {
                        Console.WriteLine("文件上传成功:");


                        ApiResponse_upload_all responseObject = JsonConvert.DeserializeObject<ApiResponse_upload_all>(responseContent);

                        // 访问 data 下的 file_token
                        file_tokenStr = responseObject.data.file_token;
                    }
                    else
                    {
                        Console.WriteLine($"上传失败，状态码：{response.StatusCode}");
                    }
                    Console.WriteLine(responseContent);
                }
                catch (Exception ex)
                {
                    // Only the message is printed, not the stack trace, and control then falls
                    // through to the return below.
                    Console.WriteLine("上传过程出错：" + ex.Message);
                }
                finally
                {
                    // 释放文件流资源
                    fileStream.Dispose();
                }


                // Returns an empty string when the upload failed or threw. Callers must check for
                // this before using the value as a file token.
                return file_tokenStr;
            }
        }


        /// <summary>
        /// Uploads a markdown report, then inserts a record that attaches it.
        /// </summary>
        public async Task<string> upload_all_OnlyUploadSingleFileAsynchronous(string filePath)
        {
            string file_tokenStr = string.Empty;

            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            // This fetch also replaces accessToken. InsertServerMDAsync below reads that field, so
            // the insert uses the token fetched here.
            accessToken = await apiHelper.GetTenantAccessToken();

            string url = FeishuAPIHelper.Host + "/open-apis/drive/v1/medias/upload_all";


            // Uploads as bitable_file under the name 1.md, unlike the image uploads, which use
            // bitable_image.
            string fileName = "1.md";
            string parentType = "bitable_file";
            string parentNode = "<FEISHU_APP_TOKEN>";
            string extra = "<FEISHU_APP_TOKEN>";

            // 获取文件大小
            int fileSize = (int)new FileInfo(filePath).Length;

            using (HttpClient httpClient = new HttpClient())
            {
                // 设置请求头
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                // 创建多部分表单数据
                MultipartFormDataContent content = new MultipartFormDataContent();

                // 添加文件内容
                FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                StreamContent fileContent = new StreamContent(fileStream);
                fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                content.Add(fileContent, "file", fileName);

                // 添加其他表单字段
                content.Add(new StringContent(fileName), "file_name");
                content.Add(new StringContent(parentType), "parent_type");
                // Sends the same fixed parent node as the image uploads, so the markdown file goes
                // to the same place as the images.
                content.Add(new StringContent(parentNode), "parent_node");
                content.Add(new StringContent(fileSize.ToString()), "size");
                content.Add(new StringContent(extra), "extra");

                try
                {
                    // 发送请求
                    HttpResponseMessage response = await httpClient.PostAsync(url, content);
                    string responseContent = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {
                        Console.WriteLine("文件上传成功:");


                        // A reply without a data object throws here before any insert, so the
                        // returned token stays empty.
                        ApiResponse_upload_all responseObject = JsonConvert.DeserializeObject<ApiResponse_upload_all>(responseContent);

                        // 访问 data 下的 file_token
                        file_tokenStr = responseObject.data.file_token;


                        // The markdown file becomes a record with only an attachment; no query or
                        // text fields are set.
                        await InsertServerMDAsync(file_tokenStr);
                    }
                    else
                    {
                        Console.WriteLine($"上传失败，状态码：{response.StatusCode}");
                    }
                    Console.WriteLine(responseContent);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("上传过程出错：" + ex.Message);
                }
                finally
                {
                    // 释放文件流资源
                    fileStream.Dispose();
                }


                // The token is returned even if InsertServerMDAsync failed, because that failure
                // is caught above.
                return file_tokenStr;
            }
        }

        /// <summary>
        /// 获取文件标准内容
        /// </summary>
        /// <returns></returns>
        public async Task<(string finalResult,string ispassResult)> SearchRecordsVersAsync()
        {
            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            // The fetched token replaces accessToken for this search and for any later call on the
            // instance.
            accessToken = await apiHelper.GetTenantAccessToken();
            // Two builders are filled in step, so line i of finalResult and line i of ispassResult
            // both come from record i and callers can pair them by line. If record 1 has
            // FinalResult "A" and IsPass "X", and record 2 has "B" and "Y", the results are
            // "A","B" and "X","Y", one entry per line.
            StringBuilder stringBuilderFinalResult=new StringBuilder();
            StringBuilder stringBuilderIspassResult=new StringBuilder();
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // The view id is fixed, so this method always searches that view of the table
                // given to the constructor. SearchRecordsVersNoRecordAsync uses the same view.
                FeishuSearchRecordRequest<string> requestBody = new FeishuSearchRecordRequest<string>("<FEISHU_VIEW_ID_1>");

                string jsonBody = DuiHelperJson.ObjectToJson(requestBody);

                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                // Only one page of at most 499 records is requested, and no page token is
                // followed, so records beyond the first page are never read.
                string url = $"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records/search?page_size=499";

                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                string jsonString = await response.Content.ReadAsStringAsync();



                // The reply is parsed without a status check. The fields read below are DS3,
                // FinalResult and IsPass, by their deserialized names.
                FeishuExcelRoot rootObject = JsonConvert.DeserializeObject<FeishuExcelRoot>(jsonString);

                // Collects, for each record, a numbered heading, an image link to the matched
                // local path, the DS3 text, and the path again on its own line. Only the two other
                // builders are returned.
                StringBuilder stringBuilder = new StringBuilder();

                ImagePathFinder imagePathFinder = new ImagePathFinder();
                // The images are read from the ExcelImages folder in this user's temporary folder.
                List<string> listPath = await imagePathFinder.PrintAllImagePathsAsync(Path.Combine(Path.GetTempPath(), "ExcelImages"));
                // index is both the record counter and the image position. Headings show index+1,
                // so the first record gets "# 1." and listPath[0].
                int index = 0;
                foreach (FeishuExcelItem item in rootObject.Data.Items)
                {

                    stringBuilder.AppendLine($"\n# {index+1}.示波器数据分析\n");
                    // Records are paired with local images by position only. The folder listing
                    // must return at least as many paths as the search returns records, in the
                    // same order, or indexing listPath throws or attaches the wrong image.
                    stringBuilder.AppendLine($"\n![示例照片]({listPath[index]})\n");

                    // DS3, FinalResult and IsPass must each hold at least one element on every
                    // record; an empty field makes the [0] access throw and aborts the whole loop.
                    stringBuilder.Append(item.Fields.DS3[0].Text);
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine(listPath[index]);

                    // Only the first element of each field is read; any further elements in
                    // FinalResult or IsPass are ignored.
                    stringBuilderFinalResult.AppendLine(item.Fields.FinalResult[0].Text);
                    stringBuilderIspassResult.AppendLine(item.Fields.IsPass[0].Text);

                    index++;


                }
            }

            // With no items, both strings are empty. If anything in the loop throws, nothing is
            // returned and the task faults.
            return (stringBuilderFinalResult.ToString(), stringBuilderIspassResult.ToString());
        }


        /// <summary>
        /// 获取文件标准内容
        /// </summary>
        /// <returns></returns>
        public async Task<string> SearchRecordsVersNoRecordAsync(string picFolderPath)
        {
            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            // The token fetch replaces accessToken, as in the other search methods.
            accessToken = await apiHelper.GetTenantAccessToken();
            StringBuilder stringBuilderFinalResult = new StringBuilder();
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                FeishuSearchRecordRequest<string> requestBody = new FeishuSearchRecordRequest<string>("<FEISHU_VIEW_ID_1>");

                string jsonBody = DuiHelperJson.ObjectToJson(requestBody);

                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                string url = $"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records/search?page_size=499";

                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                string jsonString = await response.Content.ReadAsStringAsync();



                FeishuExcelRoot rootObject = JsonConvert.DeserializeObject<FeishuExcelRoot>(jsonString);

                StringBuilder stringBuilder = new StringBuilder();

                ImagePathFinder imagePathFinder = new ImagePathFinder();
                // Images come from the caller's folder rather than from the temp ExcelImages
                // folder used by SearchRecordsVersAsync.
                List<string> listPath = await imagePathFinder.PrintAllImagePathsAsync(picFolderPath);
                int index = 0;
                foreach (FeishuExcelItem item in rootObject.Data.Items)
                {

                    stringBuilder.AppendLine($"\n# {index + 1}.图片分析\n");
                    // Uses the same positional pairing as SearchRecordsVersAsync, so picFolderPath
                    // must hold at least as many listed images as the view returns records, in
                    // matching order.
                    stringBuilder.AppendLine($"\n![示例照片]({listPath[index]})\n");

                    // Ds2 texts are appended with no separator, so results from consecutive
                    // records run together in the returned string.
                    stringBuilderFinalResult.Append(item.Fields.Ds2[0].Text);
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine(listPath[index]);

                    index++;


                }
            }

            // The result is only the concatenated Ds2 text, and an empty view returns an empty
            // string.
            return stringBuilderFinalResult.ToString();
        }


        /// <summary>
        /// 获取文件标准内容
        /// </summary>
        /// <returns></returns>
        public async Task SearchRecordsWithFinalAsync()
        {
            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            accessToken = await apiHelper.GetTenantAccessToken();
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // Searches the second fixed view, which is also the default view of
                // SearchRecordsRecordAsync, rather than the view read by the two methods above.
                FeishuSearchRecordRequest<string> requestBody = new FeishuSearchRecordRequest<string>("<FEISHU_VIEW_ID_2>");

                string jsonBody = DuiHelperJson.ObjectToJson(requestBody);

                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                string url = $"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records/search?page_size=499";

                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                string jsonString = await response.Content.ReadAsStringAsync();



                FeishuExcelRoot rootObject = JsonConvert.DeserializeObject<FeishuExcelRoot>(jsonString);

                // Joins the Markdown texts of each record with no separator and ends each record
                // with a line break. Records whose Markdown texts are "a","b" and "c" give "ab"
                // and "c" on two lines.
                StringBuilder stringBuilder = new StringBuilder();

                ImagePathFinder imagePathFinder = new ImagePathFinder();
                int index = 0;
                foreach (FeishuExcelItem item in rootObject.Data.Items)
                {
                    // Markdown must be non-null on every record, or the inner loop throws.
                    foreach (var attachment in item.Fields.Markdown)
                    {
                        stringBuilder.Append(attachment.Text);
                    }
                    stringBuilder.AppendLine();
                    index++;


                }
            }
        }



        /// <summary>
        /// 获取文件id信息
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        public async Task<List<string>> SearchRecordsRecordAsync(string viewId="<FEISHU_VIEW_ID_2>")
        {
            // Collects ids in the order the search returns them, limited to the first page of at
            // most 499 records.
            List<string> rightRecordIdList = new List<string>();

            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            accessToken = await apiHelper.GetTenantAccessToken();
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // viewId defaults to the same view as SearchRecordsWithFinalAsync, and any other
                // view of the same table can be passed.
                FeishuSearchRecordRequest<string> requestBody = new FeishuSearchRecordRequest<string>(viewId) ;

                string jsonBody = DuiHelperJson.ObjectToJson(requestBody);

                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                string url = $"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records/search?page_size=499";

                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                string jsonString = await response.Content.ReadAsStringAsync();



                FeishuExcelRoot rootObject = JsonConvert.DeserializeObject<FeishuExcelRoot>(jsonString);

                // Data must be present in the response; an error reply without data makes this
                // line throw.
                Console.WriteLine($"总记录数: {rootObject.Data.Total}");

                StringBuilder stringBuilder = new StringBuilder();

                ImagePathFinder imagePathFinder = new ImagePathFinder();
                foreach (FeishuExcelItem item in rootObject.Data.Items)
                {
                    // The returned list matches the parameter type of DeleteRecordsAsync, so it
                    // can be passed straight to that method for the same table.
                    rightRecordIdList.Add(item.record_id.ToString());

                }
                return rightRecordIdList;
            }
        }


        /// <summary>
        /// Returns the raw deserialized items of the first page; the result is null if the response
        /// carries no items.
        /// </summary>
        public async Task<List<FeishuExcelItem>> SearchRecordsRecordItemAsync(string viewId = "<FEISHU_VIEW_ID_1>")
        {
            List<string> rightRecordIdList = new List<string>();

            FeishuAPIHelper apiHelper = new FeishuAPIHelper();
            // The token fetch replaces accessToken, as in the other search methods.
            accessToken = await apiHelper.GetTenantAccessToken();
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // viewId defaults to the first view, unlike SearchRecordsRecordAsync, which
                // defaults to the second.
                FeishuSearchRecordRequest<string> requestBody = new FeishuSearchRecordRequest<string>(viewId);

                string jsonBody = DuiHelperJson.ObjectToJson(requestBody);

                var content = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                string url = $"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records/search?page_size=499";

                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                string jsonString = await response.Content.ReadAsStringAsync();



                FeishuExcelRoot rootObject = JsonConvert.DeserializeObject<FeishuExcelRoot>(jsonString);


                // Fields are not inspected here, so callers that index DS3, Ds2 or other field
                // arrays must handle empty ones themselves. An error reply without data throws at
                // this line.
                return rootObject.Data.Items;
               
            }

        }


        /// <summary>
        /// No token is fetched here; the request uses whatever accessToken currently holds, either
        /// the constructor value or the last token fetched by another method.
        /// </summary>
        public async Task DeleteRecordsAsync(List<string> recordIds)
        {
            // 创建HttpClient实例
            using (HttpClient httpClient = new HttpClient())
            {
                // 创建请求体对象

                FeishuDelRecords<List<string>> request = new FeishuDelRecords<List<string>>(recordIds);

                // 序列化请求体为JSON格式
                string requestBodyJson = JsonConvert.SerializeObject(request);

                // 创建请求内容
                var requestBody = new StringContent(requestBodyJson, Encoding.UTF8, "application/json");


                // Headers are set after the body is built, but nothing is sent before PostAsync,
                // so this order has no effect. The id list goes into the request as given, empty
                // or with duplicates, and the reply is only printed.
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add
                     (new MediaTypeWithQualityHeaderValue("application/json"));
                // If no token fetch has run on this instance, the constructor token is the one
                // sent.
                httpClient.DefaultRequestHeaders.Authorization
                      = new AuthenticationHeaderValue("Bearer", accessToken);

                // 发送POST请求
                HttpResponseMessage response = await httpClient.PostAsync($"{FeishuAPIHelper.Host}/open-apis/bitable/v1/apps/{baseID}/tables/{tablesID}/records/batch_delete", requestBody);

                // 获取响应内容
                string responseString = await response.Content.ReadAsStringAsync();

                // 打印响应内容
                Console.WriteLine(responseString);
            }
        }







    }
}
