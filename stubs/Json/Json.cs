// Namespaces of JSON libraries the scripts import: SimpleJson and Prime31 are only imported;
// JsonFx's JsonReader is a small replacement handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJson
{
	internal static class SimpleJsonNamespace { }
}

namespace Prime31
{
	internal static class Prime31Namespace { }
}

namespace JsonFx.Json
{
	public class JsonReader
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>Reads public fields by name, as JsonFx does.</summary>
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, options);
		}
	}
}
