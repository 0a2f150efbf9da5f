/*
 * Sends a request built from an HttpRequest through an HttpClient owned by this wrapper, with the
 * timeout fixed at construction, and returns the response message together with its body read as
 * text.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// HTTP客户端包装类
    /// </summary>
    public class HttpClientWrapper
    {
        private readonly HttpClient _httpClient;
        public HttpClientWrapper(TimeSpan timeout)
        {
            _httpClient = new HttpClient
            {
                Timeout = timeout
            };
        }
        /// <summary>
        /// 发送HTTP请求
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<HttpResponse> SendRequestAsync(HttpRequest request)
        {
            // Only the method and URL are carried over; no headers or body are sent.
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(request.Method, request.Url);
            // A non-success status does not throw, so callers check ResponseMessage; exceeding the
            // timeout throws instead.
            HttpResponseMessage responseMessage = await _httpClient.SendAsync(httpRequestMessage);
            string responseBody = await responseMessage.Content.ReadAsStringAsync();
            return new HttpResponse(responseMessage, responseBody);
        }
    }
}
