/*
 * Base for priority metadata values that travel both as Photon hashtables and as binary streams.
 * Key 0 of a hashtable holds the type code: 0 float, 1 float range, 2 program priority array, 3
 * toggle. The static factories map that code to a subclass: CreateFromHashTable fills it from the
 * table, while CreateFromType returns a default instance. Subclasses override the hashtable hooks,
 * and the base versions do nothing or output null.
 */
using ExitGames.Client.Photon;

public class PLPriorityMetadata : PLBinarySerializable
{
	public static PLPriorityMetadata CreateFromHashTable(Hashtable data)
	{
		// Unknown type codes return null, so callers must check the result; the unbox expects key
		// 0 to hold an int exactly.
		switch ((int)data[(byte)0])
		{
		case 0:
			// The hashtable carries no name or step size, so the float is rebuilt with step 1 and
			// an empty name.
			return new PLPriorityMetadata_Float((float)data[(byte)1], 1f, string.Empty);
		case 1:
			return new PLPriorityMetadata_FloatRange((float)data[(byte)1], (float)data[(byte)2], (float)data[(byte)3], 1f);
		case 2:
			return new PLPriorityMetadata_ProgramPriorityArray(data);
		case 3:
			return new PLPriorityMetadata_Toggle((bool)data[(byte)1]);
		default:
			return null;
		}
	}

	public static PLPriorityMetadata CreateFromType(int type)
	{
		switch (type)
		{
		case 0:
			return new PLPriorityMetadata_Float();
		case 1:
			return new PLPriorityMetadata_FloatRange();
		case 2:
			return new PLPriorityMetadata_ProgramPriorityArray();
		case 3:
			return new PLPriorityMetadata_Toggle();
		default:
			return null;
		}
	}

	public virtual void CopyFromHashTable(Hashtable inData)
	{
	}

	public virtual void NetworkData_Init(PLServer server, out Hashtable outData)
	{
		outData = null;
	}

	public virtual void NetworkData_Change(PLServer server, out Hashtable outData)
	{
		outData = null;
	}

	public bool NetDirty
	{
		get
		{
			return this.m_Dirty;
		}
		set
		{
			this.m_Dirty = value;
		}
	}

	public bool Deleted
	{
		get
		{
			return this.m_Deleted;
		}
		set
		{
			this.m_Deleted = value;
		}
	}

	public int MetadataType
	{
		get
		{
			return this.m_MetadataType;
		}
		set
		{
			this.m_MetadataType = value;
		}
	}

	public string Name
	{
		get
		{
			return this.m_Name;
		}
		set
		{
			this.m_Name = value;
		}
	}

	private bool m_Dirty;

	private bool m_Deleted;

	private int m_MetadataType;

	private string m_Name;
}
