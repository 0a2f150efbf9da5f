/*
 * Carries the URL and HTTP method that HttpClientWrapper.SendRequestAsync turns into a request
 * message.
 */
using System.Net.Http;
namespace Renrano.Component.Cls
{
    public class HttpRequest
    {
        public string Url { get; set; }
        public HttpMethod Method { get; set; }

        public HttpRequest(string url, HttpMethod method)
        {
            Url = url;
            Method = method;
        }
    }
}
