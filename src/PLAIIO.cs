/*
 * Saves and loads bot setups in a versioned binary format. Capturing walks class IDs 1 to 4 and
 * fills one slot per class from the first team-0 bot of that class: its priorities, four
 * appearance sets, name, gender and race. WriteToBinary emits a version, a slot count and per-slot
 * records, and ReadBinary must consume the fields in exactly that order, filling defaults for
 * fields that older versions lack. The file helpers wrap these two in streams. The multimap and
 * dictionary helpers share a count-then-entries layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PLAIIO : MonoBehaviour
{
	/// <summary>
	/// Set to Time.time whenever ReadBinary starts, including reads that then return null.
	/// </summary>
	public static float LastAIFileLoadTime = 0f;

	/// <summary>
	/// Highest version ReadBinary reads fully; files at this version carry every per-slot field.
	/// </summary>
	public const int CurrentAIFileVersion = 37;

	/// <summary>
	/// Builds four slots, with slot i holding the data for class ID i + 1.
	/// </summary>
	public static AIData CreateAIDataFromCurrentState()
	{
		AIData aIData = new AIData();
		aIData.ClassData = new AIDataIndividual[4];
		for (int i = 0; i < aIData.ClassData.Length; i++)
		{
			aIData.ClassData[i] = CreateClassAIDataFromCurrentState(i + 1);
		}
		return aIData;
	}

	/// <summary>
	/// index is a class ID, not a slot. The first matching team-0 bot wins. With no such bot, or
	/// one without AI data, an empty record comes back, so every slot is non-null.
	/// </summary>
	private static AIDataIndividual CreateClassAIDataFromCurrentState(int index)
	{
		PLPlayer pLPlayer = null;
		foreach (PLPlayer allPlayer in PLServer.Instance.AllPlayers)
		{
			if (allPlayer != null && allPlayer.GetClassID() == index && allPlayer.IsBot && allPlayer.TeamID == 0)
			{
				pLPlayer = allPlayer;
				break;
			}
		}
		if (pLPlayer != null && pLPlayer.GetAIData() != null)
		{
			// Priorities are copied into a new list, but the AIPriority objects inside are shared.
			// Appearance indices 0 to 3 map to male, female, Sylvassi and robot.
			return new AIDataIndividual
			{
				Priorities = new List<AIPriority>(pLPlayer.GetAIData().Priorities),
				CustomPawnAppearanceData_Male = pLPlayer.MyCustomPawnData[0],
				CustomPawnAppearanceData_Female = pLPlayer.MyCustomPawnData[1],
				CustomPawnAppearanceData_Sylvassi = pLPlayer.MyCustomPawnData[2],
				CustomPawnAppearanceData_Robot = pLPlayer.MyCustomPawnData[3],
				PlayerName = pLPlayer.GetAIData().PlayerName,
				Gender_IsMale = pLPlayer.GetAIData().Gender_IsMale,
				RaceID = pLPlayer.GetAIData().RaceID
			};
		}
		return new AIDataIndividual();
	}

	/// <summary>
	/// Each listed character becomes an underscore and the extension is appended; for example "My
	/// Bot.v2" becomes Saves/AI/My_Bot_v2.aidata under the working directory.
	/// </summary>
	public static string GenerateNewSaveFileName(string inName)
	{
		string path = Directory.GetCurrentDirectory() + "/Saves/AI/" + inName.Replace(" ", "_").Replace(".", "_").Replace("\"", "_")
			.Replace("\\", "_")
			.Replace("/", "_")
			.Replace("?", "_")
			.Replace("%", "_")
			.Replace("*", "_")
			.Replace(":", "_")
			.Replace("|", "_")
			.Replace("<", "_")
			.Replace(">", "_");
		return path + ".aidata";
	}

	/// <summary>
	/// Layout: int version, int slot count, then per slot an int marker (0 present, -1 absent). A
	/// present slot is followed by its priority list, four appearance blocks, name, gender flag and
	/// race. The field order must match ReadBinary.
	/// </summary>
	public static void WriteToBinary(AIData aiData, BinaryWriter writer)
	{
		if (aiData == null || aiData.ClassData == null)
		{
			// Version 0 makes ReadBinary return null, since it needs 29 or more.
			writer.Write(0);
		}
		else
		{
			// Equal to CurrentAIFileVersion, so a reader takes every field, including race and the
			// last two appearance sets.
			writer.Write(37);
			writer.Write(aiData.ClassData.Length);
			for (int i = 0; i < aiData.ClassData.Length; i++)
			{
				if (aiData.ClassData[i] != null)
				{
					// ReadBinary treats any marker other than -1 as a present slot.
					writer.Write(0);
					WriteListAIPriority(aiData.ClassData[i].Priorities, writer);
					aiData.ClassData[i].CustomPawnAppearanceData_Male.Write(writer);
					aiData.ClassData[i].CustomPawnAppearanceData_Female.Write(writer);
					aiData.ClassData[i].CustomPawnAppearanceData_Sylvassi.Write(writer);
					aiData.ClassData[i].CustomPawnAppearanceData_Robot.Write(writer);
					writer.Write(aiData.ClassData[i].PlayerName);
					writer.Write(aiData.ClassData[i].Gender_IsMale);
					writer.Write(aiData.ClassData[i].RaceID);
				}
				else
				{
					writer.Write(-1);
				}
			}
		}
	}

	/// <summary>
	/// File.Create truncates an existing file. Disposing the writer flushes its data before the
	/// stream closes.
	/// </summary>
	public static void WriteToAIFile(AIData aiData, string inFileName)
	{
		using (FileStream fileStream = File.Create(inFileName))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
			{
				if (fileStream != null && fileStream.CanWrite && binaryWriter != null)
				{
					WriteToBinary(aiData, binaryWriter);
				}
			}
		}
	}

	/// <summary>
	/// A parse failure is logged and turned into null. File.Open sits outside the try, so errors
	/// from opening the file reach the caller.
	/// </summary>
	public static AIData ReadFromAIFile(string inFileName)
	{
		AIData result = null;
		using (FileStream fileStream = File.Open(inFileName, FileMode.Open, FileAccess.Read))
		{
			using (BinaryReader binaryReader = new BinaryReader(fileStream))
			{
				if (fileStream != null && fileStream.CanRead && binaryReader != null)
				{
					try
					{
						result = ReadBinary(binaryReader);
					}
					catch (Exception ex)
					{
						result = null;
						Debug.Log("ReadFromAIFile EXCEPTION" + ex.Message);
					}
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Returns null below version 29. Later fields are gated by version: 30 adds the name, 31 the
	/// gender, 36 the race, and 37 the Sylvassi and robot appearances.
	/// </summary>
	public static AIData ReadBinary(BinaryReader reader)
	{
		LastAIFileLoadTime = Time.time;
		int num = reader.ReadInt32();
		if (num >= 29)
		{
			AIData aIData = new AIData();
			aIData.Version = num;
			int num2 = reader.ReadInt32();
			aIData.ClassData = new AIDataIndividual[num2];
			for (int i = 0; i < num2; i++)
			{
				int num3 = reader.ReadInt32();
				// An absent slot stays null in the array.
				if (num3 == -1)
				{
					continue;
				}
				aIData.ClassData[i] = new AIDataIndividual();
				aIData.ClassData[i].Priorities = ReadListAIPriority(reader);
				aIData.ClassData[i].CustomPawnAppearanceData_Male = CustomPawnData.Read(reader);
				aIData.ClassData[i].CustomPawnAppearanceData_Female = CustomPawnData.Read(reader);
				if (num >= 37)
				{
					aIData.ClassData[i].CustomPawnAppearanceData_Sylvassi = CustomPawnData.Read(reader);
					aIData.ClassData[i].CustomPawnAppearanceData_Robot = CustomPawnData.Read(reader);
				}
				else
				{
					// Files before version 37 get blank appearance data, so these fields are not
					// left null.
					aIData.ClassData[i].CustomPawnAppearanceData_Sylvassi = new CustomPawnData();
					aIData.ClassData[i].CustomPawnAppearanceData_Robot = new CustomPawnData();
				}
				if (num >= 30)
				{
					aIData.ClassData[i].PlayerName = reader.ReadString();
					if (num >= 31)
					{
						aIData.ClassData[i].Gender_IsMale = reader.ReadBoolean();
						if (num >= 36)
						{
							aIData.ClassData[i].RaceID = reader.ReadInt32();
						}
						else
						{
							// Versions 31 to 35 get a random race; the int overload of Range
							// excludes its upper bound, giving 0, 1 or 2.
							aIData.ClassData[i].RaceID = UnityEngine.Random.Range(0, 3);
						}
					}
					// Version 30 reads only the name, so gender and race keep their defaults. The
					// continue skips the name table, which is reached only for version 29.
					continue;
				}
				// Version 29 stores no name or gender, so both come from the slot's class ID,
				// which is the slot index plus one.
				switch (i + 1)
				{
				case 1:
					aIData.ClassData[i].PlayerName = "PiBot";
					aIData.ClassData[i].Gender_IsMale = true;
					break;
				case 2:
					aIData.ClassData[i].PlayerName = "SciBot";
					aIData.ClassData[i].Gender_IsMale = false;
					break;
				case 3:
					aIData.ClassData[i].PlayerName = "WeapBot";
					aIData.ClassData[i].Gender_IsMale = false;
					break;
				case 4:
					aIData.ClassData[i].PlayerName = "EngBot";
					aIData.ClassData[i].Gender_IsMale = true;
					break;
				}
			}
			return aIData;
		}
		return null;
	}

	/// <summary>
	/// Keys are counted by enumerating them because the count must be written first. Layout: key
	/// count, then per key the key, the item count and each item's own bytes.
	/// </summary>
	private static void WriteMultimap<T>(PLMultiMap<T> inMap, BinaryWriter inWriter) where T : PLBinarySerializable
	{
		int num = 0;
		foreach (int key in inMap.Keys)
		{
			num++;
		}
		inWriter.Write(num);
		foreach (int key2 in inMap.Keys)
		{
			inWriter.Write(key2);
			inWriter.Write(inMap[key2].Count);
			foreach (T item in inMap[key2])
			{
				item.Write(inWriter);
			}
		}
	}

	private static void WritePriorityMetadata(PLMultiMap<PLPriorityMetadata> inMap, BinaryWriter inWriter)
	{
		int num = 0;
		foreach (int key in inMap.Keys)
		{
			num++;
		}
		inWriter.Write(num);
		foreach (int key2 in inMap.Keys)
		{
			inWriter.Write(key2);
			inWriter.Write(inMap[key2].Count);
			foreach (PLPriorityMetadata item in inMap[key2])
			{
				// The type code goes first so that ReadPriorityMetadata can build the right
				// subclass with CreateFromType before calling Read.
				inWriter.Write(item.MetadataType);
				item.Write(inWriter);
			}
		}
	}

	private static PLMultiMap<PLPriorityMetadata> ReadPriorityMetadata(BinaryReader inReader)
	{
		PLMultiMap<PLPriorityMetadata> pLMultiMap = new PLMultiMap<PLPriorityMetadata>();
		// Counts down from the stored key count; a count of zero or below yields an empty map.
		for (int i = inReader.ReadInt32(); i > 0; i--)
		{
			int num = inReader.ReadInt32();
			for (int num2 = inReader.ReadInt32(); num2 > 0; num2--)
			{
				int inType = inReader.ReadInt32();
				PLPriorityMetadata pLPriorityMetadata = PLPriorityMetadata.CreateFromType(inType);
				pLPriorityMetadata.Read(inReader);
				pLMultiMap.Add(num, pLPriorityMetadata);
			}
		}
		return pLMultiMap;
	}

	/// <summary>
	/// Mirrors WriteMultimap. The new() constraint lets each item be constructed empty and then
	/// filled by Read.
	/// </summary>
	private static PLMultiMap<T> ReadMultimap<T>(BinaryReader inReader) where T : PLBinarySerializable, new()
	{
		PLMultiMap<T> pLMultiMap = new PLMultiMap<T>();
		for (int i = inReader.ReadInt32(); i > 0; i--)
		{
			int inKey = inReader.ReadInt32();
			for (int num = inReader.ReadInt32(); num > 0; num--)
			{
				T inVal = new T();
				inVal.Read(inReader);
				pLMultiMap.Add(inKey, inVal);
			}
		}
		return pLMultiMap;
	}

	private static void WriteDictionaryIntInt(Dictionary<int, int> inDictionary, BinaryWriter inWriter)
	{
		int num = 0;
		foreach (int key in inDictionary.Keys)
		{
			num++;
		}
		inWriter.Write(num);
		foreach (int key2 in inDictionary.Keys)
		{
			inWriter.Write(key2);
			inWriter.Write(inDictionary[key2]);
		}
	}

	/// <summary>
	/// Reads a count and then key/value pairs. Add throws on a repeated key, which
	/// WriteDictionaryIntInt never writes because it copies a dictionary's unique keys.
	/// </summary>
	private static Dictionary<int, int> ReadDictionaryIntInt(BinaryReader inReader)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		int num = inReader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			int key = inReader.ReadInt32();
			int value = inReader.ReadInt32();
			dictionary.Add(key, value);
		}
		return dictionary;
	}

	private static void WriteDictionaryIntAIPriority(Dictionary<int, AIPriority> inDictionary, BinaryWriter inWriter)
	{
		int num = 0;
		foreach (int key in inDictionary.Keys)
		{
			num++;
		}
		inWriter.Write(num);
		foreach (int key2 in inDictionary.Keys)
		{
			inWriter.Write(key2);
			inDictionary[key2].Write(inWriter);
		}
	}

	/// <summary>
	/// Same layout as the int dictionary, except each value is parsed by AIPriority.Read.
	/// </summary>
	private static Dictionary<int, AIPriority> ReadDictionaryIntAIPriority(BinaryReader inReader)
	{
		Dictionary<int, AIPriority> dictionary = new Dictionary<int, AIPriority>();
		int num = inReader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			int key = inReader.ReadInt32();
			dictionary.Add(key, AIPriority.Read(inReader));
		}
		return dictionary;
	}

	/// <summary>
	/// Writes a count prefix, then each priority, in the order ReadListAIPriority reads them back.
	/// </summary>
	private static void WriteListAIPriority(List<AIPriority> inList, BinaryWriter inWriter)
	{
		inWriter.Write(inList.Count);
		foreach (AIPriority inList2 in inList)
		{
			inList2.Write(inWriter);
		}
	}

	private static List<AIPriority> ReadListAIPriority(BinaryReader inReader)
	{
		List<AIPriority> list = new List<AIPriority>();
		int num = inReader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			list.Add(AIPriority.Read(inReader));
		}
		return list;
	}
}
