// Stand-in of Unity's WWW and WWWForm: real HTTP requests through HttpClient, awaited by a coroutine with `yield return www`.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
  /// <summary>
  /// WWWForm URL-encodes its fields into a POST body; WWW sends it on a pool task, and a coroutine
  /// polls keepWaiting until is_done is set.
  /// </summary>
  public class WWWForm {
    private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

    public void AddField(string fieldName, string value) {
      fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
    }

    public void AddField(string fieldName, int i) {
      AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public Dictionary<string, string> headers {
      get {
        return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
      }
    }

    public byte[] data {
      get {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in fields) {
          if (sb.Length > 0) sb.Append('&');
          sb.Append(WWW.EscapeURL(pair.Key));
          sb.Append('=');
          sb.Append(WWW.EscapeURL(pair.Value));
        }
        return Encoding.UTF8.GetBytes(sb.ToString());
      }
    }
  }

  public class WWW : CustomYieldInstruction, IDisposable {
    /// <summary>
    /// The 30-second timeout, reported as "Request timeout", belongs to this stub; Unity's WWW sets
    /// none.
    /// </summary>
    private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

    private readonly string request_url;
    private volatile bool is_done;
    private byte[] response_bytes;
    private string response_error;

    public WWW(string url, WWWForm form) {
      request_url = url;
      HttpRequestMessage request;
      try {
        request = new HttpRequestMessage(HttpMethod.Post, url);
      } catch (Exception e) {
        response_error = e.Message;
        is_done = true;
        return;
      }
      ByteArrayContent content = new ByteArrayContent(form.data);
      foreach (KeyValuePair<string, string> header in form.headers) {
        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
          content.Headers.TryAddWithoutValidation(header.Key, header.Value);
        } else {
          request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
      }
      request.Content = content;
      Task.Run(() => Send(request));
    }

    private async Task Send(HttpRequestMessage request) {
      try {
        using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
          response_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
          if (!response.IsSuccessStatusCode) {
            response_error = (int)response.StatusCode + " " + response.ReasonPhrase;
          }
        }
      } catch (OperationCanceledException) {
        response_error = "Request timeout";
      } catch (HttpRequestException e) {
        response_error = e.InnerException != null ? e.InnerException.Message : e.Message;
      } catch (Exception e) {
        response_error = e.Message;
      } finally {
        request.Dispose();
        is_done = true;
      }
    }

    public override bool keepWaiting { get { return !is_done; } }

    public string url { get { return request_url; } }

    public string error { get { return is_done ? response_error : null; } }

    public string text { get { return is_done && response_bytes != null ? Encoding.UTF8.GetString(response_bytes) : string.Empty; } }

    /// <summary>
    /// Only drops the response bytes and leaves a pending request running, unlike Unity, where
    /// Dispose aborts it.
    /// </summary>
    public void Dispose() { response_bytes = null; }

    public static string EscapeURL(string s) {
      return WebUtility.UrlEncode(s ?? string.Empty);
    }
  }
}
