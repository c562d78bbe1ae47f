/*
 * Gets a bearer token and then makes one authenticated GET or POST against the configured path,
 * reporting the outcome as an HttpClientResponse. GetResponse and PostAsJson only describe the
 * request, and Send does the work. Send posts the username and password as a password grant to the
 * auth endpoint's /connect/token, reads access_token from the JSON reply, attaches it to the
 * request and sends it on the same HttpClient. A refused token, a non-success reply or an
 * exception ends the call early with a Failure that carries the status code and body, or the
 * exception message. Every call fetches a fresh token, and no token is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace N1AuthenticatedApiClient
{
    /// <summary>
    /// Calls one path of the API with a bearer token that it first gets from the auth service
    /// for the given username and password. It never throws: failures come back with Error set.
    /// </summary>
    public class N1ApiClient
    {
        private readonly string _authEndPoint;
        private readonly string _path;
        private readonly string _username;
        private readonly string _password;

        public N1ApiClient(string authEndPoint, string path, string username, string password)
        {
            _authEndPoint = authEndPoint;
            _path = path;
            _username = username;
            _password = password;
        }

        public Task<HttpClientResponse> GetResponse()
        {
            return Send(() => new HttpRequestMessage(HttpMethod.Get, _path));
        }

        public Task<HttpClientResponse> PostAsJson(object model)
        {
            // The request is passed as a factory so that Send builds it only after the token has
            // been obtained. The body is the model serialized by Json.NET and sent as UTF-8 JSON.
            return Send(() => new HttpRequestMessage(HttpMethod.Post, _path)
            {
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            });
        }

        private async Task<HttpClientResponse> Send(Func<HttpRequestMessage> makeRequest)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var form = new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "grant_type", "password" },
                        { "username", _username },
                        { "password", _password }
                    });
                    HttpResponseMessage tokenReply = await client.PostAsync(_authEndPoint + "/connect/token", form);
                    string tokenBody = await tokenReply.Content.ReadAsStringAsync();
                    if (!tokenReply.IsSuccessStatusCode)
                        return Failure(string.Format("The token was refused ({0}): {1}", (int)tokenReply.StatusCode, tokenBody));
                    // The token is the access_token property of the JSON reply. A body that is not
                    // JSON throws here and ends in the catch below.
                    string token = (string)JObject.Parse(tokenBody)["access_token"];

                    HttpRequestMessage request = makeRequest();
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    HttpResponseMessage reply = await client.SendAsync(request);
                    string body = await reply.Content.ReadAsStringAsync();
                    if (!reply.IsSuccessStatusCode)
                        return Failure(string.Format("{0} answered {1}: {2}", _path, (int)reply.StatusCode, body));
                    return new HttpClientResponse { Error = false, Response = body };
                }
            }
            catch (Exception ex)
            {
                // Network errors, timeouts and parse errors all end up here, so callers check
                // Error rather than catching exceptions.
                return Failure(ex.Message);
            }
        }

        private static HttpClientResponse Failure(string reason)
        {
            return new HttpClientResponse { Error = true, Response = reason };
        }
    }
}
