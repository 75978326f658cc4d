// Stand-in for Easy Save 2's ES2Writer (outside package): collects tagged values, Save() writes the file keeping its other tags.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

public class ES2Writer : IDisposable
{
    private string m_Path;
    private JObject m_Tags;

    public static ES2Writer Create(string path)
    {
        ES2Writer writer = new ES2Writer();
        writer.m_Path = ES2.FullPath(path);
        writer.m_Tags = File.Exists(writer.m_Path) ? JObject.Parse(File.ReadAllText(writer.m_Path)) : new JObject();
        return writer;
    }

    public void Write<K, V>(Dictionary<K, V> data, string tag)
    {
        m_Tags[tag] = JToken.FromObject(data);
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
        File.WriteAllText(m_Path, m_Tags.ToString());
    }

    public void Dispose()
    {
        m_Tags = null;
    }
}
