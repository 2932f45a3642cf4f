/*
 * Stores named options in two dictionaries, one for strings and one for floats. The getters return
 * fallbacks instead of throwing: an empty string for strings and -1 for floats and parsed ints.
 * CopyFrom builds new dictionaries, while the property setters share the caller's dictionary.
 * Equals compares option counts and then each value through the getters. WriteToXmlDocument emits
 * a StringOptions and a FloatOptions element, each with one child per key.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class PLOptionsData
{
	private Dictionary<string, string> m_StringOptions = new Dictionary<string, string>();

	private Dictionary<string, float> m_FloatOptions = new Dictionary<string, float>();

	public PLOptionsData(PLOptionsData inData)
	{
		this.CopyFrom(inData);
	}

	public PLOptionsData()
	{
	}

	public bool Equals(PLOptionsData p)
	{
		if (p == null)
		{
			return false;
		}
		if (this.NumberOfOptions() != p.NumberOfOptions())
		{
			return false;
		}
		// Values are read through p's getters, so a key that p lacks reads as an empty string or
		// -1 instead of throwing.
		foreach (string inName in this.m_StringOptions.Keys)
		{
			if (this.GetStringValue(inName) != p.GetStringValue(inName))
			{
				return false;
			}
		}
		foreach (string inName2 in this.m_FloatOptions.Keys)
		{
			if (this.GetFloatValue(inName2) != p.GetFloatValue(inName2))
			{
				return false;
			}
		}
		return true;
	}

	public int NumberOfOptions()
	{
		return this.m_FloatOptions.Count + this.m_StringOptions.Count;
	}

	public string GetStringValue(string inName)
	{
		if (this.m_StringOptions.ContainsKey(inName))
		{
			// A stored null is returned as an empty string.
			return this.m_StringOptions[inName] ?? string.Empty;
		}
		return string.Empty;
	}

	public bool HasFloatValue(string inName)
	{
		return this.m_FloatOptions.ContainsKey(inName);
	}

	public bool HasStringValue(string inName)
	{
		// A key stored with an empty value counts as absent.
		return this.m_StringOptions.ContainsKey(inName) && this.m_StringOptions[inName] != string.Empty;
	}

	public int GetStringValueAsInt(string inName)
	{
		// Missing, empty and unparsable values all give -1, so a stored "-1" cannot be told apart
		// from them.
		if (this.m_StringOptions.ContainsKey(inName) && this.m_StringOptions[inName] != string.Empty && int.TryParse(this.m_StringOptions[inName], out int result))
		{
			return result;
		}
		return -1;
	}

	public void SetStringValue(string inName, string inValue)
	{
		this.m_StringOptions[inName] = inValue;
	}

	public float GetFloatValue(string inName)
	{
		if (this.m_FloatOptions.ContainsKey(inName))
		{
			return this.m_FloatOptions[inName];
		}
		return -1f;
	}

	public void SetFloatValue(string inName, float inValue)
	{
		this.m_FloatOptions[inName] = inValue;
	}

	public void CopyFrom(PLOptionsData inData)
	{
		// New dictionaries are built, so later Set calls on either object do not affect the other.
		// A null inData throws.
		this.m_FloatOptions = new Dictionary<string, float>(inData.FloatOptions);
		this.m_StringOptions = new Dictionary<string, string>(inData.StringOptions);
	}

	public void WriteToXmlDocument(XmlDocument inDoc, XmlNode inRootNode)
	{
		XmlNode xmlNode = inDoc.CreateElement("StringOptions");
		inRootNode.AppendChild(xmlNode);
		XmlNode xmlNode2 = inDoc.CreateElement("FloatOptions");
		inRootNode.AppendChild(xmlNode2);
		foreach (string text in this.m_StringOptions.Keys)
		{
			// Each option name becomes an element name, so CreateElement throws on names that are
			// not valid XML names.
			XmlNode xmlNode3 = inDoc.CreateElement(text);
			xmlNode3.AppendChild(inDoc.CreateTextNode(this.GetStringValue(text)));
			xmlNode.AppendChild(xmlNode3);
		}
		foreach (string text2 in this.m_FloatOptions.Keys)
		{
			XmlNode xmlNode4 = inDoc.CreateElement(text2);
			// Written with three decimals in the invariant culture; for example, 1.23456 becomes
			// "1.235" and 0.5 becomes "0.500".
			xmlNode4.AppendChild(inDoc.CreateTextNode(this.GetFloatValue(text2).ToString("0.000", CultureInfo.InvariantCulture)));
			xmlNode2.AppendChild(xmlNode4);
		}
	}

	public Dictionary<string, float> FloatOptions
	{
		get
		{
			return this.m_FloatOptions;
		}
		set
		{
			// Stores the given reference without copying it, so the caller's dictionary and this
			// object stay linked.
			this.m_FloatOptions = value;
		}
	}

	public Dictionary<string, string> StringOptions
	{
		get
		{
			return this.m_StringOptions;
		}
		set
		{
			this.m_StringOptions = value;
		}
	}
}
