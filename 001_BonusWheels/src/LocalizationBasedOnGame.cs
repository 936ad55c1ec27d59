/*
 * Picks a localization key and fallback text for the game in SlotsApp.game and passes them to
 * Localization.Localize, using the given defaults where the game has no entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationBasedOnGame : MonoSingletonSelfGenerating<LocalizationBasedOnGame>
{
    /// <summary>
    /// This method localizes the given key depending on the textKey and defaultString.
    /// For example, the definition from below would look like:
    /// Dictionary<string, Dictionary<string, string>> definition = new Dictionary<string, Dictionary<string, string>>() {
    ///     {
    ///          GlobalGameNames.GameNames.HUTCH, new Dictionary<string, string>() {
    ///              {"key", "HUTCH_BET_ALERT"},
    ///              {"defaultString", "Whoa!  Your Bet is sky high, take the win!"}
    ///          }
    ///      },
    ///      {
    ///          GlobalGameNames.GameNames.ZEUS, new Dictionary<string, string>() {
    ///              {"key", "ZEUS_BET_ALERT"},
    ///              {"defaultString", "Jump on your bet and take the win!"}
    ///          }
    ///      },
    /// }
    /// If any keys are missing for particular games, the default will be defaultKey and defaultString.
    /// </summary>
    public static string Localize(string defaultKey, string defaultString, Dictionary<GlobalGameNames.GameNames, Dictionary<string, string>> gameSpecificKeys)
    {
        var key = defaultKey;
        var text = defaultString;
        // Each field is overridden on its own: an entry for the current game holding only "key"
        // uses that key with the general defaultString. gameSpecificKeys must not be null, because
        // ContainsKey is called on it directly.
        if (gameSpecificKeys.ContainsKey(SlotsApp.game))
        {

            if (gameSpecificKeys[SlotsApp.game].ContainsKey("key"))
            {
                key = gameSpecificKeys[SlotsApp.game]["key"];
            }
            if (gameSpecificKeys[SlotsApp.game].ContainsKey("defaultString"))
            {
                text = gameSpecificKeys[SlotsApp.game]["defaultString"];
            }
        }
        return Localization.Localize(key, text);
    }
}
