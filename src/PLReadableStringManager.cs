/*
 * Caches the display form of strings, applying a bad-word and domain filter when the ProFilter
 * option is on. Update watches that option and empties the cache on the first frame and whenever
 * the option changes, so cached results always match the current mode. Lookups key the cache by
 * hash code and compare the full string within each bucket, formatting and storing a result on a
 * miss.
 */
using System.Collections.Generic;
using Crosstales.BWF;
using Crosstales.BWF.Model;
using UnityEngine;

public class PLReadableStringManager : MonoBehaviour
{
	public static PLReadableStringManager Instance;

	private PLMultiMap<PLFormattedReadableString> m_FormattedStrings = new PLMultiMap<PLFormattedReadableString>();

	private bool Internal_ProFilterActive;

	private bool Internal_ProFilterActive_FirstFrame = true;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// The option is stored as text and counts as on only when it equals bool.TrueString.
		bool flag = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ProFilter") == bool.TrueString;
		if (Internal_ProFilterActive != flag || Internal_ProFilterActive_FirstFrame)
		{
			Internal_ProFilterActive = flag;
			m_FormattedStrings.Clear();
			Internal_ProFilterActive_FirstFrame = false;
		}
	}

	public string GetFormattedResultFromInputString(string inputString)
	{
		if (inputString == null)
		{
			return string.Empty;
		}
		// Different strings can share a hash code, so each bucket holds a list and entries are
		// matched on the full InputString.
		int hashCode = inputString.GetHashCode();
		if (m_FormattedStrings.ContainsKey(hashCode))
		{
			List<PLFormattedReadableString> list = m_FormattedStrings[hashCode];
			if (list.Count == 0)
			{
				if (list[0].InputString == inputString)
				{
					return list[0].ResultString;
				}
			}
			else
			{
				foreach (PLFormattedReadableString item in list)
				{
					if (item.InputString == inputString)
					{
						return item.ResultString;
					}
				}
			}
		}
		PLFormattedReadableString pLFormattedReadableString = new PLFormattedReadableString
		{
			InputString = inputString,
			ResultString = NoCache_FormatString(inputString)
		};
		m_FormattedStrings.Add(inputString.GetHashCode(), pLFormattedReadableString);
		return pLFormattedReadableString.ResultString;
	}

	public string NoCache_FormatString(string inputString)
	{
		// Until the first Update runs, the filter flag is false and strings pass through
		// unchanged.
		if (Internal_ProFilterActive)
		{
			return BWFManager.ReplaceAll(inputString, ManagerMask.BadWord | ManagerMask.Domain);
		}
		return inputString;
	}
}
