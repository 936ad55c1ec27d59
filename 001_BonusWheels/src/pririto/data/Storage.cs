using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace pririto.data
{
	/// <summary>
	/// The data the app keeps from the game server: the knobs of its last answer, saved so that the next start has
	/// them before the server answers.
	/// </summary>
	public class Storage
	{
		private const string KNOBS_KEY = "app_knobs";
		private Knobs knobs;

		public Storage()
		{
			knobs = new Knobs(Json.Deserialize(PlayerPrefs.GetString(KNOBS_KEY, "{}")) as Dictionary<string, object>);
		}

		public Knobs getKnobs()
		{
			return knobs;
		}

		public void UpdateKnobs(Dictionary<string, object> values)
		{
			values.Remove("success");
			knobs = new Knobs(values);
			PlayerPrefs.SetString(KNOBS_KEY, Json.Serialize(values));
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The player's currencies as a JSON object, for the support desk.
		/// </summary>
		public string getPlayerVirtualCurrencies()
		{
			return Json.Serialize(new Dictionary<string, object> { { "credits", App.Player.credits } });
		}
	}
}
