/*
 * Pairs the raw HttpResponseMessage with its body already read as a string, so callers can check
 * status and headers and use the text without reading the content again.
 */
using System.Net.Http;

namespace Renrano.Component.Cls
{
    public class HttpResponse
    {
        /// <summary>
        /// HTTP响应消息
        /// </summary>
        public HttpResponseMessage ResponseMessage { get; }
        /// <summary>
        /// HTTP响应内容
        /// </summary>
        public string ResponseBody { get; }
        public HttpResponse(HttpResponseMessage responseMessage, string responseBody)
        {
            ResponseMessage = responseMessage;
            ResponseBody = responseBody;
        }
    }
}
