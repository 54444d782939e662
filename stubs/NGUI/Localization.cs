// Stand-in for NGUI's Localization (as customised by the game) and UILocalize: texts by key from
// Resources/Localization (CSV: a "KEY,English" header, then "KEY,Text" lines; a text in "..." may hold
// commas, "" inside it is a quote). A missing key gives the key itself.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Localization
{
    private static Localization _instance;

    private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

    // Loaded on first use.
    public static Localization instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Localization();
            }
            return _instance;
        }
    }

    private Localization()
    {
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null)
        {
            return;
        }
        List<List<string>> rows = ReadCsv(asset.text);
        for (int i = 1; i < rows.Count; i++)
        {
            if (rows[i].Count >= 2 && rows[i][0].Length > 0)
            {
                _texts[rows[i][0]] = rows[i][1];
            }
        }
    }

    public string Get(string key)
    {
        string text;
        if (key != null && _texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    // The text for key with {0}, {1}... filled in from args.
    public string Get(string key, params string[] args)
    {
        return string.Format(Get(key), args);
    }

    private static List<List<string>> ReadCsv(string csv)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < csv.Length; i++)
        {
            char c = csv[i];
            if (c == '"')
            {
                if (quoted && i + 1 < csv.Length && csv[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = !quoted;
                }
            }
            else if (quoted || (c != ',' && c != '\n' && c != '\r'))
            {
                field.Append(c);
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n')
            {
                row.Add(field.ToString());
                field.Length = 0;
                rows.Add(row);
                row = new List<string>();
            }
        }
        row.Add(field.ToString());
        rows.Add(row);
        return rows;
    }
}

// Shows the text for key in the UILabel on its object.
public class UILocalize : MonoBehaviour
{
    public string key;

    void Start()
    {
        Localize();
    }

    void OnLocalize(Localization loc)
    {
        Localize();
    }

    public void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.instance.Get(key);
        }
    }
}
