// Stand-in of the JsonFx.Json library over System.Text.Json: public fields and properties by their exact names.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json {

  public class JsonReader {
    public static T Deserialize<T>(string value) {
      if (string.IsNullOrWhiteSpace(value)) return default(T);
      return JsonSerializer.Deserialize<T>(value, JsonFxOptions.options);
    }
  }

  internal static class JsonFxOptions {
    public static readonly JsonSerializerOptions options = new JsonSerializerOptions {
      IncludeFields = true,
      PropertyNameCaseInsensitive = false,
      NumberHandling = JsonNumberHandling.AllowReadingFromString,
      AllowTrailingCommas = true,
      ReadCommentHandling = JsonCommentHandling.Skip
    };
  }
}
