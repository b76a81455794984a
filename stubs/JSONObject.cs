// Replaces JSONObject, the Unity JSON helper, which no package registry serves here: the parsing is
// handed to System.Text.Json, with only the members that the scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement element;

    public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement) { }

    JSONObject(JsonElement element) { this.element = element; }

    public bool HasField(string name)
    {
        return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out _);
    }

    /// <summary>The field's value, or null when there is no such field.</summary>
    public JSONObject GetField(string name)
    {
        return HasField(name) ? new JSONObject(element.GetProperty(name)) : null;
    }

    public JSONObject this[string name] { get { return GetField(name); } }

    /// <summary>The value of a string; null for anything else.</summary>
    public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; } }

    /// <summary>The value of a number; 0 for anything else.</summary>
    public float n { get { return element.ValueKind == JsonValueKind.Number ? element.GetSingle() : 0; } }

    /// <summary>The items of an array, or the values of an object's fields.</summary>
    public List<JSONObject> list
    {
        get
        {
            if (element.ValueKind == JsonValueKind.Array) return element.EnumerateArray().Select(e => new JSONObject(e)).ToList();
            if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject().Select(p => new JSONObject(p.Value)).ToList();
            return new List<JSONObject>();
        }
    }
}
