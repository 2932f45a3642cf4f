/*
 * Keeps 28 integer values for a pawn, each with the time it last changed through a local update,
 * and can compare, copy, write and read them as one binary block.
 */
using UnityEngine;

public class CustomPawnData
{
	public CustomPawnData()
	{
	}

	public void SetData(int inData, int inIndex, bool LocalUpdate)
	{
		// The timestamp moves only for a local update that really changes the value; writing the
		// same value again leaves it alone.
		if (LocalUpdate && this.Data[inIndex] != inData)
		{
			this.LastUpdatedTime[inIndex] = Time.time;
		}
		this.Data[inIndex] = inData;
	}

	public void SetData_IndexFirst(int inData, int inIndex, bool LocalUpdate)
	{
		this.SetData(inIndex, inData, LocalUpdate);
	}

	public override bool Equals(object obj)
	{
		if (obj == null || base.GetType() != obj.GetType())
		{
			return false;
		}
		CustomPawnData customPawnData = (CustomPawnData)obj;
		// Only the values are compared, so objects whose LastUpdatedTime arrays differ still count
		// as equal.
		for (int i = 0; i < 28; i++)
		{
			if (customPawnData.Data[i] != this.Data[i])
			{
				return false;
			}
		}
		return true;
	}

	public void CopyTo(CustomPawnData target)
	{
		for (int i = 0; i < this.Data.Length; i++)
		{
			// Passing true stamps the target's time for each entry whose value changes.
			target.SetData(this.Data[i], i, true);
		}
	}

	public int GetData(int inIndex)
	{
		return this.Data[inIndex];
	}

	public void Write(System.IO.BinaryWriter writer)
	{
		for (int i = 0; i < 28; i++)
		{
			writer.Write(this.LastUpdatedTime[i]);
		}
		for (int j = 0; j < 28; j++)
		{
			writer.Write(this.Data[j]);
		}
	}

	public static CustomPawnData Read(System.IO.BinaryReader reader)
	{
		CustomPawnData customPawnData = new CustomPawnData();
		for (int i = 0; i < 28; i++)
		{
			// The times are read only to move the stream past them, so the returned object keeps
			// zero times.
			float num = reader.ReadSingle();
		}
		for (int j = 0; j < 28; j++)
		{
			customPawnData.Data[j] = reader.ReadInt32();
		}
		return customPawnData;
	}

	public float[] LastUpdatedTime = new float[28];

	public const int CustomPawnDataCount = 28;

	private int[] Data = new int[28];
}
