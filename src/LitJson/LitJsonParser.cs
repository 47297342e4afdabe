/*
 * A JSON array node for LitJson's node tree. It stores child nodes in a list and tolerates
 * out-of-range and string-key access instead of throwing. It also prints itself as text and writes
 * itself in a tagged binary form.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
namespace LitJson
{
	/// <summary>
	/// The numeric values are what Serialize writes as the leading type byte, so changing them
	/// changes the binary format.
	/// </summary>
	public enum JsonNodeType
	{
		Array = 1,
		Object = 2,
		String = 3,
		Number = 4,
		NullValue = 5,
		Boolean = 6,
		None = 7,
	}


	public class JSONArray : JSONNode, IEnumerable
	{
		private  List<JSONNode>		m_List = new List<JSONNode>();

		public JSONArray()
		{
		}

		public override JSONNode   this[int aIndex]
		{
			// An out-of-range read returns a JSONLazyCreator bound to this array rather than
			// throwing; an out-of-range write, including a negative index, appends.
			get
			{
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set
			{
				if(aIndex<0 || aIndex >=m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}
		/// <summary>
		/// Arrays ignore the key: reading always gives a lazy creator and writing appends.
		/// </summary>
		public override JSONNode   this[string aKey]
		{
			get {return new JSONLazyCreator(this);}
			set {m_List.Add(value); }
		}

		public override int Count
		{
			get {return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}
		public override JSONNode Remove(JSONNode aNode)
		{
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs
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
				// "[ " is two characters, so a longer result means an element was already written
				// and needs a comma first.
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
				result += N.ToString(aPrefix + "   ");
			}
			result += "\n" + aPrefix + "]";
			return result;
		}

		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			// Layout: one type byte, the count as a 4-byte integer from BinaryWriter, then each
			// element's own serialized form in order.
			aWriter.Write((byte)JsonNodeType.Array);
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}
	}



}
