namespace Phoenix.Core
{
    /// <summary>
    /// How the body of a request is encoded. FORMENCODED, UrlEncoded and Form send
    /// application/x-www-form-urlencoded; FORMDATA sends multipart/form-data; Json sends
    /// application/json.
    /// </summary>
    public enum HttpContentType
    {
        FORMENCODED = 0,
        UrlEncoded = FORMENCODED,
        Form = FORMENCODED,
        FORMDATA = 1,
        Json = 2
    }
}
