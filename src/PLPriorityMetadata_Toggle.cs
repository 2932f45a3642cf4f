/*
 * Wraps one boolean switch exposed as On. The hashtable form stores the type at key 0 and the flag
 * at key 1. The binary form writes type, flag, name in that order, and Read expects the same order
 * back. There is no SetData here, so changing On does not set NetDirty.
 */
using System.IO;
using ExitGames.Client.Photon;

public class PLPriorityMetadata_Toggle : PLPriorityMetadata
{
	public PLPriorityMetadata_Toggle()
	{
		base.MetadataType = 3;
		this.data = false;
	}

	public PLPriorityMetadata_Toggle(bool inData)
	{
		base.MetadataType = 3;
		this.data = inData;
	}

	public override void NetworkData_Init(PLServer server, out Hashtable outData)
	{
		outData = server.GetEmptyHashtableOfCapacity(2);
		outData[(byte)0] = base.MetadataType;
		outData[(byte)1] = this.data;
	}

	public override void CopyFromHashTable(Hashtable inData)
	{
		this.data = (bool)inData[(byte)1];
	}

	public bool On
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

	public override void Read(BinaryReader reader)
	{
		base.MetadataType = reader.ReadInt32();
		this.data = reader.ReadBoolean();
		this.Name = reader.ReadString();
	}

	public override void Write(BinaryWriter writer)
	{
		writer.Write(base.MetadataType);
		writer.Write(this.data);
		writer.Write(this.Name);
	}

	private bool data;
}
