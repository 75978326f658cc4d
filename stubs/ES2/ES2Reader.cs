// Stand-in for Easy Save 2's ES2Reader (outside package): reads tagged values from a file written by ES2Writer.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

public class ES2Reader : IDisposable
{
    private JObject m_Tags;

    public static ES2Reader Create(string path)
    {
        ES2Reader reader = new ES2Reader();
        reader.m_Tags = JObject.Parse(File.ReadAllText(ES2.FullPath(path)));
        return reader;
    }

    public Dictionary<K, V> ReadDictionary<K, V>(string tag)
    {
        JToken value = m_Tags[tag];
        if (value == null)
            throw new KeyNotFoundException("ES2: no tag '" + tag + "'");
        return value.ToObject<Dictionary<K, V>>();
    }

    public void Dispose()
    {
        m_Tags = null;
    }
}
