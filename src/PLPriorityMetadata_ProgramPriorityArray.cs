/*
 * Maps program bytes to priority bytes. In hashtable form key 0 is the type and key 1 the pair
 * count, and each pair follows as key then value at byte keys 2 and 3, 4 and 5, and so on. The
 * binary form writes an int count, then the byte pairs, then the name. SafeGetDataElement inserts
 * a default priority of 2 for any program not yet present.
 */
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;

public class PLPriorityMetadata_ProgramPriorityArray : PLPriorityMetadata
{
	public PLPriorityMetadata_ProgramPriorityArray()
	{
		base.MetadataType = 2;
		this.Data = new Dictionary<byte, byte>();
	}

	public PLPriorityMetadata_ProgramPriorityArray(Hashtable inData)
	{
		base.MetadataType = 2;
		this.Data = new Dictionary<byte, byte>();
		this.CopyFromHashTable(inData);
	}

	public Dictionary<byte, byte> Data
	{
		get
		{
			return this.data;
		}
		set
		{
			this.data = value;
		}
	}

	/// <summary>
	/// Reading a missing program adds it with value 2, so plain lookups grow the dictionary without
	/// setting NetDirty.
	/// </summary>
	public byte SafeGetDataElement(byte program)
	{
		if (!this.Data.ContainsKey(program))
		{
			this.Data.Add(program, 2);
		}
		return this.Data[program];
	}

	public override void CopyFromHashTable(Hashtable inData)
	{
		this.Data.Clear();
		// Example: a count of 2 reads pairs from keys 2,3 and 4,5. Pair i sits at keys 2+2i and
		// 3+2i, which stay within a byte for up to 127 pairs.
		int num = (int)inData[(byte)1];
		int num2 = 2;
		for (int i = 0; i < num; i++)
		{
			this.Data[(byte)inData[(byte)num2]] = (byte)inData[(byte)(num2 + 1)];
			num2 += 2;
		}
	}

	public override void NetworkData_Init(PLServer server, out Hashtable outData)
	{
		// Two header slots plus two slots per entry.
		outData = server.GetEmptyHashtableOfCapacity(this.Data.Count * 2 + 2);
		outData[(byte)0] = base.MetadataType;
		outData[(byte)1] = this.Data.Count;
		int num = 2;
		foreach (byte b in this.Data.Keys)
		{
			outData[(byte)num] = b;
			outData[(byte)(num + 1)] = this.Data[b];
			num += 2;
		}
	}

	public override void Read(BinaryReader reader)
	{
		base.MetadataType = reader.ReadInt32();
		this.data = PLPriorityMetadata_ProgramPriorityArray.ReadDictionaryByteByte(reader);
		this.Name = reader.ReadString();
	}

	public override void Write(BinaryWriter writer)
	{
		writer.Write(base.MetadataType);
		PLPriorityMetadata_ProgramPriorityArray.WriteDictionaryByteByte(this.data, writer);
		writer.Write(this.Name);
	}

	private static void WriteDictionaryByteByte(Dictionary<byte, byte> inDictionary, BinaryWriter inWriter)
	{
		// Counts the keys by enumeration; the result equals the dictionary's Count.
		int num = 0;
		foreach (byte b in inDictionary.Keys)
		{
			num++;
		}
		inWriter.Write(num);
		foreach (byte b2 in inDictionary.Keys)
		{
			inWriter.Write(b2);
			inWriter.Write(inDictionary[b2]);
		}
	}

	private static Dictionary<byte, byte> ReadDictionaryByteByte(BinaryReader inReader)
	{
		Dictionary<byte, byte> dictionary = new Dictionary<byte, byte>();
		int num = inReader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			byte key = inReader.ReadByte();
			byte value = inReader.ReadByte();
			// Add throws if the stream repeats a key.
			dictionary.Add(key, value);
		}
		return dictionary;
	}

	private Dictionary<byte, byte> data;
}
