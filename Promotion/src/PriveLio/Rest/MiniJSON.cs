/*
 * Turns JSON text into plain collections using System.Text.Json. jsonDecode parses the text, then
 * ToValue walks the element tree recursively, building nested results from the leaves up.
 */
using System.Collections;
using System.Text.Json;

namespace PriveLio.Rest
{
	public static class MiniJSON
	{
		/// <summary>
		/// Objects come back as Hashtable, arrays as ArrayList, numbers as double; text that is not
		/// JSON gives null.
		/// </summary>
		public static object jsonDecode( string json )
		{
			try
			{
				// ToValue converts the whole tree into ordinary objects here, because JsonElements
				// cannot be used once the document is disposed.
				using( JsonDocument document = JsonDocument.Parse( json ) )
				{
					return ToValue( document.RootElement );
				}
			}
			catch( JsonException )
			{
				return null;
			}
		}

		private static object ToValue( JsonElement element )
		{
			switch( element.ValueKind )
			{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach( JsonProperty property in element.EnumerateObject() )
				{
					// If a property name repeats, the indexer keeps the last value.
					table[property.Name] = ToValue( property.Value );
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach( JsonElement item in element.EnumerateArray() )
				{
					list.Add( ToValue( item ) );
				}
				return list;
			case JsonValueKind.Number:
				// Integers come back as double too, so 42 arrives as 42.0 and callers have to
				// convert it.
				return element.GetDouble();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				// A JSON null gives null, the same result as unparsable text at the top level.
				return null;
			}
		}
	}
}
