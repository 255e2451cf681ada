using UnityEngine;

namespace IntegrationData.HttpUtils
{
    /// <summary>
    /// The outcome of a web request; www is set only when the request finished in time.
    /// </summary>
    public class HttpResponse
    {
        public HttpResponseType Type;
        public WWW www;
    }
}
