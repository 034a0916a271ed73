using System.Collections.Generic;
using System.Linq;

/// <summary>Texts by key from Config/localization (key, text); a missing key shows the key.</summary>
public class LocalizationService
{
    protected Dictionary<string, string> texts;

    public LocalizationService() : this(TSVParser.parser.loadResource("localization"))
    {
    }

    /// <summary>The texts of a key/text table with a header row.</summary>
    protected LocalizationService(string tsv)
    {
        texts = TSVParser.parser.parse(tsv).Skip(1).Where(r => r.Length > 1).ToDictionary(r => r[0], r => r[1]);
    }

    public virtual string Text(string key, params object[] args)
    {
        string template;
        return texts.TryGetValue(key, out template) ? string.Format(template, args) : key;
    }
}
