// Replacement of the third-party JSON asset (own code, written from its callers in savePHP): builds records of
// numbers, booleans and strings and prints them compactly, e.g. [{"nom":"accessoireBanc","position":40,"palissade":1}].
using System.Collections.Generic;
using System.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    string valeur;

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.OBJECT || t == Type.ARRAY) { list = new List<JSONObject>(); keys = new List<string>(); }
    }

    JSONObject(Type t, string v) { type = t; valeur = v; }

    public bool IsNull => type == Type.NULL;
    public int Count => list == null ? -1 : list.Count;

    public void Add(JSONObject obj)
    {
        if (type != Type.ARRAY) { type = Type.ARRAY; list ??= new List<JSONObject>(); keys ??= new List<string>(); }
        list.Add(obj);
    }

    public void AddField(string name, int val) => AjouterChamp(name, new JSONObject(Type.NUMBER, ((float)val).ToString()));
    public void AddField(string name, bool val) => AjouterChamp(name, new JSONObject(Type.BOOL, val ? "true" : "false"));
    public void AddField(string name, string val) => AjouterChamp(name, new JSONObject(Type.STRING, val));

    void AjouterChamp(string name, JSONObject obj)
    {
        if (type != Type.OBJECT) { type = Type.OBJECT; list ??= new List<JSONObject>(); keys ??= new List<string>(); }
        keys.Add(name);
        list.Add(obj);
    }

    public void Clear()
    {
        type = Type.NULL;
        list?.Clear();
        keys?.Clear();
        valeur = null;
    }

    public string Print(bool pretty = false)
    {
        switch (type)
        {
            case Type.OBJECT: return "{" + string.Join(",", keys.Select((k, i) => "\"" + k + "\":" + list[i].Print())) + "}";
            case Type.ARRAY: return "[" + string.Join(",", list.Select(o => o.Print())) + "]";
            case Type.STRING: return "\"" + valeur + "\"";
            case Type.NULL: return "null";
            default: return valeur;
        }
    }

    public override string ToString() => Print();
}
