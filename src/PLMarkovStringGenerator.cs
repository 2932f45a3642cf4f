/*
 * Generates names from an order-N character Markov chain. The constructor upper-cases each
 * space-separated word, drops words shorter than order + 1, and maps every N-character window to
 * the characters that follow it. Duplicates are kept so frequent followers are picked more often.
 * GetName seeds PLRand, starts from a random window of a random word, extends it toward that
 * word's length, and title-cases the result. It returns a name only if it is neither already
 * generated nor an input word. ResetGeneratedNames clears that memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PLMarkovStringGenerator
{
	private List<string> m_GeneratedNames = new List<string>();
	private int m_Order;
	private int m_MinLength;
	private Dictionary<string, List<char>> m_Chains = new Dictionary<string, List<char>>();
	private List<string> m_InputStrings = new List<string>();

	public PLMarkovStringGenerator(string[] inputStrings, int order, int minLength)
	{
		this.m_Order = order;
		this.m_MinLength = minLength;
		foreach (string text in inputStrings)
		{
			string[] array2 = text.Split(new char[]
			{
				' '
			});
			foreach (string source in array2)
			{
				string item = source.Trim().ToUpper();
				if (item.Length >= order + 1)
				{
					this.m_InputStrings.Add(item);
				}
			}
		}
		foreach (string text2 in this.m_InputStrings)
		{
			// Example with order 2 and ALPHA: AL→P, LP→H, PH→A.
			for (int j = 0; j < text2.Length - order; j++)
			{
				string key = text2.Substring(j, order);
				List<char> list;
				if (this.m_Chains.ContainsKey(key))
				{
					list = this.m_Chains[key];
				}
				else
				{
					list = new List<char>();
					this.m_Chains[key] = list;
				}
				list.Add(text2[j + order]);
			}
		}
	}

	public void ResetGeneratedNames()
	{
		this.m_GeneratedNames.Clear();
	}

	public string GetName(int seed)
	{
		int i = 0;
		int num = 500;
		PLRand plrand = new PLRand(seed);
		// Allows up to 500 candidates that reach the minimum length; the inner do-while retries
		// short ones without counting them.
		while (i < num)
		{
			string text;
			do
			{
				int index = plrand.Next(this.m_InputStrings.Count);
				int length2 = this.m_InputStrings[index].Length;
				text = this.m_InputStrings[index].Substring(plrand.Next(0, this.m_InputStrings[index].Length - this.m_Order), this.m_Order);
				// Grows toward the length of the source word; the last N characters form the next
				// lookup key.
				while (text.Length < length2)
				{
					string token = text.Substring(text.Length - this.m_Order, this.m_Order);
					// '?' from GetLetter marks a window with no recorded follower and ends growth.
					char letter = this.GetLetter(token, ref plrand);
					if (letter != '?')
					{
						text += this.GetLetter(token, ref plrand);
					}
					else
					{
						break;
					}
				}
				if (text.Contains(" "))
				{
					string[] array = text.Split(new char[]
					{
						' '
					});
					text = string.Empty;
					for (int j = 0; j < array.Length; j++)
					{
						if (array[j] != string.Empty)
						{
							if (array[j].Length == 1)
							{
								array[j] = array[j].ToUpper();
							}
							else
							{
								array[j] = array[j].Substring(0, 1) + array[j].Substring(1).ToLower();
							}
							if (text != string.Empty)
							{
								text += " ";
							}
							text += array[j];
						}
					}
				}
				else
				{
					// Single word: the first letter stays upper case and the rest is lowered, e.g.
					// ZORAN becomes Zoran.
					text = text.Substring(0, 1) + text.Substring(1).ToLower();
				}
			}
			while (text.Length < this.m_MinLength);
			// The same seed yields the same candidates, so a repeat call with that seed skips the
			// name it returned before and gives a different one.
			if (!this.m_GeneratedNames.Contains(text) && !this.m_InputStrings.Contains(text.Trim().ToUpper()))
			{
				this.m_GeneratedNames.Add(text);
				return text;
			}
			i++;
			
		}
		return "NAME FUNC ERROR";
	}

	private char GetLetter(string token, ref PLRand inRand)
	{
		if (!this.m_Chains.ContainsKey(token))
		{
			return '?';
		}
		List<char> list = this.m_Chains[token];
		int index = inRand.Next(list.Count);
		return list[index];
	}

	public static string[] LoadFromResource(string inName)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(inName);
		// Splits on '\n' only, so empty lines yield empty strings.
		return textAsset.text.Split(new char[]
		{
			'\n'
		});
	}
}
