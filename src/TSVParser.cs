/*
 * Splits tab-separated text into rows of trimmed fields. loadResource fetches text through a
 * StringCache under a "Config/" prefix, and parseResource feeds that text to parse. A shared
 * static instance serves test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TSVParser
{
    StringCache configCache = new StringCache();

    public IEnumerable<string[]> parse(string input)
    {
        List<string[]> records = new List<string[]>();
        int length = input.Length;
        List<string> currRecord = new List<string>();

        // Each pass reads one field starting at i, then jumps past the delimiter that ended it.
        int i = 0;
        while (i < length)
        {
            // A field opening with a double quote runs to the next quote, so tabs and newlines
            // inside it stay part of the value.
            bool quoted = input[i] == '"';
            if (quoted)
            {
                ++i;
            } 
            
            int wordEndIdx = quoted ? 
                wordEnd(input, i, '"') : wordEnd(input, i, '\t', '\n');
            currRecord.Add(input.Substring(i, wordEndIdx - i));

            // Steps past the closing quote so the row-end check sees the delimiter after it: in
            // "\"a\tb\"\tc\n" the field "a\tb" ends at index 4, and index 5 holds the tab.
            if (quoted)
            {
                ++wordEndIdx;
            }

            // A newline or the end of input closes the row; trimming also drops a carriage return
            // left before the newline.
            if (isRowEnd(input, wordEndIdx))
            {
                records.Add(currRecord.Select(v => v.Trim()).ToArray());
                currRecord = new List<string>();
            }

            i = wordEndIdx + 1;
        }

        // Input ending in a tab, such as "a\t", ends the loop mid-row, and this step keeps the row
        // ["a"].
        if (currRecord.Count() > 0)
        {
            records.Add(currRecord.Select(v => v.Trim()).ToArray());
        }

        return records;
    }

    /// <summary>
    /// Returns input.Length when stop is absent, so a missing closing quote takes the field to the
    /// end.
    /// </summary>
    int wordEnd(string input, int start, char stop)
    {
        int length = input.Length;
        for (int i = start; i < length; ++i)
        {
            if (input[i] == stop)
            {
                return i;
            }
        }
        return length;
    }

    int wordEnd(string input, int start, char stop1, char stop2)
    {
        int length = input.Length;
        for (int i = start; i < length; ++i)
        {
            char c = input[i];
            if (c == stop1 || c == stop2)
            {
                return i;
            }
        }
        return length;
    }

    bool isRowEnd(string input, int index)
    {
        // Indices at or past the end count as a row end, which covers the final field and the step
        // past a closing quote.
        return (index >= input.Length || input[index] == '\n');
    }

    public static TSVParser parser = new TSVParser();

    public string loadResource(string name)
    {
        return configCache.Get("Config/" + name);
    }

    public IEnumerable<string[]> parseResource(string name)
    {
        return parse(loadResource(name));
    }

    public static void test()
    {
        IEnumerable<string[]> records =  
            parser.parseResource("ingredients").Skip(1);
        
        foreach (string[] arr in records)
        {
            Debug.Log("tsv row: " + string.Join("\t", arr));
        }
    }
}
