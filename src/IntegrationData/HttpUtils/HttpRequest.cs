using UnityEngine;

namespace IntegrationData.HttpUtils
{
    /// <summary>
    /// A web request for BaseAdapter.StartWebRequest: a form posts the form, PostData posts raw
    /// bytes, neither makes a GET.
    /// </summary>
    public class HttpRequest
    {
        public string Url;
        public WWWForm Form;
        public byte[] PostData;
    }
}
