/*
 * HTTP outcomes: Success 0, Error 1 and Timeout 2; an unset value reads as Success.
 */
namespace IntegrationData.HttpUtils
{
    public enum HttpResponseType
    {
        Success,
        Error,
        Timeout
    }
}
