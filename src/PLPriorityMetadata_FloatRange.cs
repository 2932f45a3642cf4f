/*
 * Holds a float value with min and max bounds and a step size; nothing here clamps Data into the
 * range. The hashtable form puts type, value, min and max at keys 0 to 3. The binary form goes
 * type, value, min, max, name, step, and Read and Write must both follow that order. SetData flags
 * NetDirty only on an actual change.
 */
using System.IO;
using ExitGames.Client.Photon;

public class PLPriorityMetadata_FloatRange : PLPriorityMetadata
{
	public PLPriorityMetadata_FloatRange()
	{
		this.data = 0f;
		this.min = 0f;
		this.max = 0f;
		this.StepSize = 1f;
		base.MetadataType = 1;
	}

	public PLPriorityMetadata_FloatRange(float inData, float inMin, float inMax, float inStepSize = 1f)
	{
		this.Data = inData;
		this.Min = inMin;
		this.Max = inMax;
		this.StepSize = inStepSize;
		base.MetadataType = 1;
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

	public float Min
	{
		get
		{
			return this.min;
		}
		set
		{
			this.min = value;
		}
	}

	public float Max
	{
		get
		{
			return this.max;
		}
		set
		{
			this.max = value;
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
		// Restores the value and both bounds but not the step or name, which the hashtable never
		// carries.
		this.data = (float)inData[(byte)1];
		this.min = (float)inData[(byte)2];
		this.max = (float)inData[(byte)3];
	}

	public void SetData(float inData)
	{
		// Example: with Data 2, SetData(2) leaves NetDirty as it is, while SetData(3) stores 3 and
		// sets it.
		if (this.Data != inData)
		{
			this.Data = inData;
			base.NetDirty = true;
		}
	}

	public override void NetworkData_Init(PLServer server, out Hashtable outData)
	{
		outData = server.GetEmptyHashtableOfCapacity(4);
		outData[(byte)0] = base.MetadataType;
		outData[(byte)1] = this.Data;
		outData[(byte)2] = this.Min;
		outData[(byte)3] = this.Max;
	}

	public override void Read(BinaryReader reader)
	{
		base.MetadataType = reader.ReadInt32();
		this.data = reader.ReadSingle();
		this.min = reader.ReadSingle();
		this.max = reader.ReadSingle();
		this.Name = reader.ReadString();
		this.StepSize = reader.ReadSingle();
	}

	public override void Write(BinaryWriter writer)
	{
		writer.Write(base.MetadataType);
		writer.Write(this.data);
		writer.Write(this.min);
		writer.Write(this.max);
		writer.Write(this.Name);
		writer.Write(this.StepSize);
	}

	private float data;

	private float min;

	private float max;

	private float stepSize;
}
