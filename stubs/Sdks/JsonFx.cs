// Stand-in of the JsonFx.Json library over System.Text.Json: public fields and properties by their exact names; untyped values as JsonFx gives them.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json {

  public class JsonReader {
    public static T Deserialize<T>(string value) {
      if (string.IsNullOrWhiteSpace(value)) return default(T);
      return JsonSerializer.Deserialize<T>(value, JsonFxOptions.options);
    }

    public static object Deserialize(string value) {
      if (string.IsNullOrWhiteSpace(value)) return null;
      return JsonSerializer.Deserialize<object>(value, JsonFxOptions.options);
    }
  }

  internal static class JsonFxOptions {
    public static readonly JsonSerializerOptions options = new JsonSerializerOptions {
      IncludeFields = true,
      PropertyNameCaseInsensitive = false,
      NumberHandling = JsonNumberHandling.AllowReadingFromString,
      AllowTrailingCommas = true,
      ReadCommentHandling = JsonCommentHandling.Skip,
      Converters = { new JsonStringEnumConverter(), new UntypedConverter() }
    };
  }

  // object-typed values: objects as Dictionary<string, object>, arrays as object[], numbers as int, long or double.
  internal class UntypedConverter : JsonConverter<object> {
    public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      switch (reader.TokenType) {
        case JsonTokenType.StartObject: {
          Dictionary<string, object> dict = new Dictionary<string, object>();
          while (reader.Read() && reader.TokenType != JsonTokenType.EndObject) {
            string key = reader.GetString();
            reader.Read();
            dict[key] = Read(ref reader, typeToConvert, options);
          }
          return dict;
        }
        case JsonTokenType.StartArray: {
          List<object> list = new List<object>();
          while (reader.Read() && reader.TokenType != JsonTokenType.EndArray) {
            list.Add(Read(ref reader, typeToConvert, options));
          }
          return list.ToArray();
        }
        case JsonTokenType.Number: {
          int i;
          long l;
          if (reader.TryGetInt32(out i)) return i;
          if (reader.TryGetInt64(out l)) return l;
          return reader.GetDouble();
        }
        case JsonTokenType.String:
          return reader.GetString();
        case JsonTokenType.True:
          return true;
        case JsonTokenType.False:
          return false;
        default:
          return null;
      }
    }

    public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options) {
      if (value == null || value.GetType() == typeof(object)) {
        writer.WriteStartObject();
        writer.WriteEndObject();
      } else {
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
      }
    }
  }
}
