/*
 * Holds one float priority value with a step size and a name. SetData marks the object dirty only
 * when the value actually changes. NetworkData_Init packs type and value into keys 0 and 1, and
 * CopyFromHashTable reads back only key 1. Binary Read and Write use the order type, value, name,
 * step, and the two must stay matched.
 */
using System.IO;
using ExitGames.Client.Photon;

public class PLPriorityMetadata_Float : PLPriorityMetadata
{
	public PLPriorityMetadata_Float()
	{
		this.data = 0f;
		this.StepSize = 1f;
		base.MetadataType = 0;
	}

	public PLPriorityMetadata_Float(float inData, float inStepSize = 1f, string inName = "")
	{
		this.Data = inData;
		this.StepSize = inStepSize;
		base.MetadataType = 0;
		this.Name = inName;
	}

	public float Data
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

	public float StepSize
	{
		get
		{
			return this.stepSize;
		}
		set
		{
			this.stepSize = value;
		}
	}

	public override void CopyFromHashTable(Hashtable inData)
	{
		this.data = (float)inData[(byte)1];
	}

	public void SetData(float inData)
	{
		// Exact float comparison: setting the same value again leaves NetDirty untouched, so no
		// resend is flagged.
		if (this.Data != inData)
		{
			this.Data = inData;
			base.NetDirty = true;
		}
	}

	public override void NetworkData_Init(PLServer server, out Hashtable outData)
	{
		outData = server.GetEmptyHashtableOfCapacity(3);
		outData[(byte)0] = base.MetadataType;
		outData[(byte)1] = this.Data;
	}

	public override void Read(BinaryReader reader)
	{
		base.MetadataType = reader.ReadInt32();
		this.data = reader.ReadSingle();
		this.Name = reader.ReadString();
		this.stepSize = reader.ReadSingle();
	}

	public override void Write(BinaryWriter writer)
	{
		writer.Write(base.MetadataType);
		writer.Write(this.data);
		writer.Write(this.Name);
		writer.Write(this.stepSize);
	}

	private float data;

	private float stepSize;
}
