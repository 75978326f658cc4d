/*
 * A JSON array node backed by a list of child nodes. Reads at an out-of-range index, or with any
 * string key, return a JSONLazyCreator tied to this array instead of throwing. Writes at an
 * out-of-range index, or with a string key, append to the end. The array can be written as compact
 * text, indented text, JSON text or binary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
public class JSONArray : JSONNode, IEnumerable
{
	private List<JSONNode> m_List = new List<JSONNode>();

	public override JSONNode this[int aIndex]
	{ 
		get 
		{
			if (aIndex<0 || aIndex >= m_List.Count)
				return new JSONLazyCreator(this);
			return m_List[aIndex]; 
		}
		set
		{
			// Any out-of-range index, negative ones included, appends rather than placing the
			// value there: setting index 5 on a two-item list stores it at index 2.
			if (aIndex<0 || aIndex >= m_List.Count)
				m_List.Add(value);
			else
				m_List[aIndex] = value;
		}
	}

	public override JSONNode this[string aKey]
	{
		get { return new JSONLazyCreator(this); }
		set { m_List.Add(value); }
	}

	public override int Count
	{ get { return m_List.Count; } }

	public override void Add(string aKey, JSONNode aItem)
	{
		m_List.Add(aItem);
	}

	public override JSONNode Remove (int aIndex)
	{
		if (aIndex <0 || aIndex >= m_List.Count)
			return null;
		JSONNode tmp = m_List[aIndex];
		m_List.RemoveAt(aIndex);
		return tmp;
	}
	/// <summary>
	/// List.Remove drops only the first equal element, and the argument is returned whether or not
	/// it was found.
	/// </summary>
	public override JSONNode Remove (JSONNode aNode)
	{
		m_List.Remove(aNode);
		return aNode;
	}

	public override IEnumerable<JSONNode> Children
	{
		get 
		{
			foreach(JSONNode N in m_List)
				yield return N;
		}
	}
	public IEnumerator GetEnumerator() 
	{ 
		foreach(JSONNode N in m_List)
			yield return N;
	}

	public override string ToString()
	{
		string result = "[ ";
		foreach (JSONNode N in m_List)
		{
			// result starts as "[ " (length 2), so a separator is added only once the first
			// element has been appended.
			if (result.Length > 2)
				result += ", ";
			result += N.ToString();
		}
		result += " ]";
		return result;
	}

	public override string ToString(string aPrefix)
	{
		string result = "[ ";
		foreach (JSONNode N in m_List)
		{
			if (result.Length > 3)
				result += ", ";
			result += "\n" + aPrefix + "   ";
			result += N.ToString(aPrefix+"   ");
		}
		result += "\n" + aPrefix + "]";
		return result;
	}
	public override string ToJSON(int prefix)
	{
		string s = new string(' ', (prefix+1) * 2);
		string result = "[ ";
		foreach (JSONNode N in m_List)
		{
			if (result.Length > 3)
				result += ", ";
			result += "\n" + s;
			result += N.ToJSON(prefix+1);

		}
		result += "\n" + s + "]";
		return result;
	}
	public override void Serialize (System.IO.BinaryWriter aWriter)
	{
		// Binary layout: the array tag byte, the element count as a 4-byte int, then each
		// element's own serialized form in order.
		aWriter.Write((byte)JSONBinaryTag.Array);
		aWriter.Write(m_List.Count);
		for(int i = 0; i < m_List.Count; i++)
		{
			m_List[i].Serialize(aWriter);				
		}
	}
} // End of JSONArray
}
