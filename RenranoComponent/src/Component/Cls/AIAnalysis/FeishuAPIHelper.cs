// Added: the sign-in call of the picture analysis (PicAnalysisHelper): it gets a tenant access
// token for the app. Host, app id and secret are system settings (FeishuHost, FeishuAppId,
// FeishuAppSecret); the host defaults to the stand-in on this machine (stubs/FeishuApi).
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renrano.DuiHelpers;

namespace Renrano.Component.Cls.AIAnalysis
{
    public class FeishuAPIHelper
    {
        public static string Host
        {
            get
            {
                string host = DuiHelperSetting.GetSystemSetting("FeishuHost");
                return string.IsNullOrEmpty(host) ? "http://127.0.0.1:42401" : host.TrimEnd('/');
            }
        }

        public async Task<string> GetTenantAccessToken()
        {
            string body = JsonConvert.SerializeObject(new
            {
                app_id = DuiHelperSetting.GetSystemSetting("FeishuAppId"),
                app_secret = DuiHelperSetting.GetSystemSetting("FeishuAppSecret")
            });
            using (HttpClient httpClient = new HttpClient())
            {
                HttpResponseMessage response = await httpClient.PostAsync(Host + "/open-apis/auth/v3/tenant_access_token/internal",
                    new StringContent(body, Encoding.UTF8, "application/json"));
                string json = await response.Content.ReadAsStringAsync();
                return (string)JObject.Parse(json)["tenant_access_token"];
            }
        }
    }
}
