using System.Collections;
using pririto.storage;

namespace pririto.data
{
	/// <summary>
	/// The game server's switches and settings, each read with the value that holds when the server sent none.
	/// </summary>
	public class Knobs
	{
		private readonly JsonDictionary values;

		public Knobs(IDictionary values)
		{
			this.values = new JsonDictionary(values);
		}

		/// <summary>
		/// The update prompt's settings ("update_prompt"); empty when there are none.
		/// </summary>
		public JsonDictionary getUpdatePromptConfiguration()
		{
			return values.getJsonDictionary("update_prompt") ?? new JsonDictionary();
		}

		/// <summary>
		/// The seasonal sales by name ("seasonal_sales"), or null.
		/// </summary>
		public JsonDictionary getSeasonalSales()
		{
			return values.getJsonDictionary("seasonal_sales");
		}

		/// <summary>
		/// Whether the luck-adjusting RNG God runs ("rng_god_enabled"); off unless the server turns it on.
		/// </summary>
		public bool IsRNGGodEnabled()
		{
			return values.getBool("rng_god_enabled");
		}
	}
}
