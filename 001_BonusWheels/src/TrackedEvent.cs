/*
 * Holds one analytics event with its property map and sequence number, and renders it as a single
 * line with color tags around the name and the properties.
 */
using System.Collections.Generic;

public class TrackedEvent
{
    private string eventName = string.Empty;
    private Dictionary<string, object> properties;
    private int index;
    public TrackedEvent(string eventName, Dictionary<string, object> properties, int index)
    {
        this.eventName = eventName;
        this.properties = properties;
        this.index = index;
    }
    public override string ToString()
    {
        // Adds a space only after quote-comma pairs, so {"a":"x","b":1} becomes {"a":"x", "b":1},
        // while a comma after a number stays as it is.
        return string.Format("{0}) [ff0000]{1}[-] with: [00ff00]{2}[-]", index.ToString(), eventName, MiniJSON.Json.Serialize(properties).Replace("\",", "\", "));
    }
}
