/*
 * A list of slot items that also stores its slot type, a per-slot limit and a global limit; this
 * class only holds the limits and does not enforce them.
 */
using System;
using System.Collections.Generic;

public class PLSlot : List<PLSlotItem>
{
	private ESlotType m_Type;

	private int m_Max;

	private int m_AbsoluteMax;

	public int MaxItems
	{
		get
		{
			return this.m_Max;
		}
		set
		{
			this.m_Max = value;
		}
	}

	public int GlobalMaxItems
	{
		get
		{
			return this.m_AbsoluteMax;
		}
		set
		{
			this.m_AbsoluteMax = value;
		}
	}

	public ESlotType Type
	{
		get
		{
			return this.m_Type;
		}
		set
		{
			this.m_Type = value;
		}
	}
}
