/*
 * Parses JSON text into a node tree that can print itself back as text or write itself in a binary
 * form. JSON.Parse threads one shared position through ParseValue, which picks object, array,
 * string or bare word by the first character and recurses for children. Objects become JSONClass
 * and scalars become JSONData, which keeps its source text. A key that is not there reads as a
 * JSONLazyCreator, which the == operator treats as null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LitJson
{
	/// <summary>
	/// Base of every parsed JSON value. Reading a key or index it does not hold gives a
	/// JSONLazyCreator, which compares equal to null and reads as an empty Value.
	/// </summary>
	public class JSONNode
	{
		/// <summary>
		/// Plain nodes hold no elements, so reading gives a placeholder tied to this node and
		/// writing throws.
		/// </summary>
		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set { throw new InvalidOperationException("JSON value has no elements"); }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this); }
			set { throw new InvalidOperationException("JSON value has no keys"); }
		}

		public virtual string Value
		{
			get { return string.Empty; }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
			throw new InvalidOperationException("JSON value has no children");
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		public JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public virtual string ToString(string aPrefix)
		{
			return ToString();
		}

		/// <summary>
		/// Writes the None tag and nothing else. A placeholder left in a tree serializes this way
		/// because it has no Serialize of its own.
		/// </summary>
		public virtual void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JsonNodeType.None);
		}

		/// <summary>
		/// d == null runs the operator below, so a placeholder converts to null, as a null
		/// reference does. A node that is present gives its Value.
		/// </summary>
		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		/// <summary>
		/// A null reference and a placeholder both count as null, so node["missing"] == null is
		/// true. Otherwise Equals decides, and it is reference identity, so two separately parsed
		/// "1" values are not equal.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			bool aNull = a is null || a is JSONLazyCreator;
			bool bNull = b == null || b is JSONLazyCreator;
			if (aNull || bNull)
				return aNull && bNull;
			return a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Escapes the quote, the backslash and five named control characters, and copies any other
		/// character as is. For example, a"b becomes a\"b.
		/// </summary>
		internal static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// A JSON object; keys keep their first-seen order, a repeated key keeps the last value.
	/// </summary>
	public class JSONClass : JSONNode
	{
		/// <summary>
		/// m_Keys keeps each key once, in first-insert order, and drives printing, Childs and
		/// Serialize. m_Dict keeps the current value for each key.
		/// </summary>
		private List<string> m_Keys = new List<string>();
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				// A Dictionary lookup throws on a null key, so a null key goes straight to the
				// placeholder instead.
				if (aKey != null && m_Dict.TryGetValue(aKey, out node))
					return node;
				return new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		/// <summary>
		/// A repeated key keeps its first place but takes the new value. Adding a, b, then a again
		/// prints a then b, with the second a's value.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			if (!m_Dict.ContainsKey(aKey))
				m_Keys.Add(aKey);
			m_Dict[aKey] = aItem;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (string key in m_Keys)
					yield return m_Dict[key];
			}
		}

		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach (string key in m_Keys)
				items.Add("\"" + Escape(key) + "\" : " + m_Dict[key].ToString());
			return "{ " + string.Join(", ", items) + " }";
		}

		/// <summary>
		/// Each entry starts a new line three spaces deeper than aPrefix, and its child gets that
		/// deeper prefix, so each nesting level indents three more spaces.
		/// </summary>
		public override string ToString(string aPrefix)
		{
			StringBuilder sb = new StringBuilder("{ ");
			for (int i = 0; i < m_Keys.Count; i++)
			{
				if (i > 0)
					sb.Append(", ");
				sb.Append("\n" + aPrefix + "   \"" + Escape(m_Keys[i]) + "\" : " + m_Dict[m_Keys[i]].ToString(aPrefix + "   "));
			}
			sb.Append("\n" + aPrefix + "}");
			return sb.ToString();
		}

		/// <summary>
		/// Writes the Object tag byte and the entry count as a 4-byte int. Then, in key order, each
		/// key goes out as a length-prefixed BinaryWriter string, followed by the child's own
		/// serialization.
		/// </summary>
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JsonNodeType.Object);
			aWriter.Write(m_Keys.Count);
			foreach (string key in m_Keys)
			{
				aWriter.Write(key);
				m_Dict[key].Serialize(aWriter);
			}
		}
	}

	/// <summary>
	/// A string, number, true, false or null, kept as its text.
	/// </summary>
	public class JSONData : JSONNode
	{
		private string m_Data;
		private JsonNodeType m_Type;

		/// <summary>
		/// aType only chooses whether ToString adds quotes and which tag Serialize writes. The text
		/// stays exactly as it was written, e.g. "1.50".
		/// </summary>
		public JSONData(string aData, JsonNodeType aType = JsonNodeType.String)
		{
			m_Data = aData;
			m_Type = aType;
		}

		public override string Value
		{
			get { return m_Data; }
		}

		public override string ToString()
		{
			return m_Type == JsonNodeType.String ? "\"" + Escape(m_Data) + "\"" : m_Data;
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)m_Type);
			aWriter.Write(m_Data);
		}
	}

	/// <summary>
	/// Stands for a key or index that is not there: equal to null, empty Value.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode, string aKey = null)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		public override bool Equals(object obj)
		{
			return obj == null || obj is JSONLazyCreator;
		}

		public override int GetHashCode()
		{
			return 0;
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}

	public static class JSON
	{
		/// <summary>
		/// Parses one JSON value; throws FormatException on malformed text.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			// Only whitespace may follow the one value. For "[1, 2] x" the array ends at 6, the
			// space is skipped to reach 7, and the parse throws at 7.
			if (aJSON == null)
				throw new ArgumentNullException("aJSON");
			int pos = 0;
			JSONNode node = ParseValue(aJSON, ref pos);
			SkipSpace(aJSON, ref pos);
			if (pos != aJSON.Length)
				throw new FormatException("JSON: unexpected text at " + pos);
			return node;
		}

		private static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
				pos++;
		}

		private static void Expect(string s, ref int pos, char c)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length || s[pos] != c)
				throw new FormatException("JSON: '" + c + "' expected at " + pos);
			pos++;
		}

		private static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length)
				throw new FormatException("JSON: value expected at " + pos);
			char c = s[pos];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				pos++;
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == '}') { pos++; return obj; }
				while (true)
				{
					SkipSpace(s, ref pos);
					if (pos >= s.Length || s[pos] != '"')
						throw new FormatException("JSON: key expected at " + pos);
					string key = ParseString(s, ref pos);
					Expect(s, ref pos, ':');
					obj.Add(key, ParseValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ',') { pos++; continue; }
					Expect(s, ref pos, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				pos++;
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == ']') { pos++; return arr; }
				while (true)
				{
					// A comma must be followed by a value. So [1,] reaches the bare-word branch at
					// ']' with an empty word and throws bad value at 3.
					arr.Add(null, ParseValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ',') { pos++; continue; }
					Expect(s, ref pos, ']');
					return arr;
				}
			}
			if (c == '"')
				return new JSONData(ParseString(s, ref pos));
			// Bare words run over letters, digits, signs and dots, so -1.5e+3 is read whole. true,
			// false and null must match exactly, and any other word must parse as an
			// invariant-culture double. The word's text is stored, not the parsed number.
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
				pos++;
			string word = s.Substring(start, pos - start);
			double number;
			if (word == "true" || word == "false")
				return new JSONData(word, JsonNodeType.Boolean);
			if (word == "null")
				return new JSONData(word, JsonNodeType.NullValue);
			if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return new JSONData(word, JsonNodeType.Number);
			throw new FormatException("JSON: bad value at " + start);
		}

		private static string ParseString(string s, ref int pos)
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (pos < s.Length)
			{
				char c = s[pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				// A backslash as the last character leaves the loop and ends in the
				// unterminated-string error.
				if (pos >= s.Length)
					break;
				char e = s[pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (pos + 4 > s.Length)
							throw new FormatException("JSON: bad \\u escape at " + pos);
						sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
						pos += 4;
						break;
					default: sb.Append(e); break;
				}
			}
			throw new FormatException("JSON: unterminated string");
		}
	}
}
