namespace N1AuthenticatedApiClient
{
    /// <summary>
    /// The outcome of one call: on success Error is false and Response holds the reply's body;
    /// on any failure Error is true and Response holds the reason.
    /// </summary>
    public class HttpClientResponse
    {
        public bool Error { get; set; }
        public string Response { get; set; }
    }
}
