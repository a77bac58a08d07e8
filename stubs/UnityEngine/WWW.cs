// Stand-in of Unity's WWW and WWWForm: real HTTP requests through HttpClient, awaited by a coroutine with `yield return www`.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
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
    private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

    private readonly string request_url;
    private volatile bool is_done;
    private byte[] response_bytes;
    private string response_error;
    private Dictionary<string, string> response_headers = new Dictionary<string, string>();
    private readonly CancellationTokenSource cancel = new CancellationTokenSource();

    public WWW(string url) : this(url, (byte[])null, null) {
    }

    public WWW(string url, WWWForm form) : this(url, form.data, form.headers) {
    }

    private WWW(string url, byte[] postData, Dictionary<string, string> headers) {
      request_url = url;
      HttpRequestMessage request;
      try {
        request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
      } catch (Exception e) {
        response_error = e.Message;
        is_done = true;
        return;
      }
      if (postData != null) {
        ByteArrayContent content = new ByteArrayContent(postData);
        if (headers != null) {
          foreach (KeyValuePair<string, string> header in headers) {
            if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
              content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            } else {
              request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
          }
        }
        request.Content = content;
      }
      Task.Run(() => Send(request));
    }

    private async Task Send(HttpRequestMessage request) {
      try {
        using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false)) {
          byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
          Dictionary<string, string> headers = new Dictionary<string, string>();
          headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
          foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
          foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
          response_headers = headers;
          response_bytes = body;
          if (!response.IsSuccessStatusCode) {
            response_error = (int)response.StatusCode + " " + response.ReasonPhrase;
          }
        }
      } catch (OperationCanceledException) {
        response_error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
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

    public bool isDone { get { return is_done; } }

    public float progress { get { return is_done ? 1f : 0f; } }

    public string url { get { return request_url; } }

    public string error { get { return is_done ? response_error : null; } }

    public byte[] bytes { get { return is_done && response_bytes != null ? response_bytes : new byte[0]; } }

    public string text { get { return is_done && response_bytes != null ? Encoding.UTF8.GetString(response_bytes) : string.Empty; } }

    public Dictionary<string, string> responseHeaders { get { return is_done ? response_headers : new Dictionary<string, string>(); } }

    public void Dispose() {
      if (!is_done) cancel.Cancel();
    }

    public static string EscapeURL(string s) {
      return WebUtility.UrlEncode(s ?? string.Empty);
    }
  }
}
