using System;
using System.Net.Http;
using System.Text;
using UnityEngine;

/// <summary>Posts requests' JSON to the game server at the address of the setup.</summary>
public static class Server
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public static AbstractRequest WrapRequest(AbstractRequest request)
    {
        Post(request.url, request.Serialize());
        return request;
    }

    /// <summary>Posts json to the server address plus url; with no address set nothing is sent.</summary>
    internal static void Post(string url, string json)
    {
        string address = The.setup != null ? The.setup.serverAddress : null;
        if (string.IsNullOrEmpty(address))
            return;
        try
        {
            HttpResponseMessage response = client.PostAsync(address + url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            if (!response.IsSuccessStatusCode)
                Debug.LogWarning("Server answered " + (int) response.StatusCode + " to " + url);
        }
        catch (Exception e)
        {
            // A warning, not an error: a logged error is itself sent to the server.
            Debug.LogWarning("Server unreachable: " + e.Message);
        }
    }
}
