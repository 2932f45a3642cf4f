/*
 * Base class for tradeable items. It holds a name, description, flags, a network ID and a market
 * price, and offers virtual text and hash hooks that return empty or zero unless a subclass
 * overrides them. CreateFromHash rebuilds a pawn item or ship component from a type and hash, and
 * GetScaledMarketPrice applies buy and sell markups that change during a shop strike.
 */
using UnityEngine;

public class PLWare
{
	public int NetID
	{
		get
		{
			return this.m_NetID;
		}
		set
		{
			this.m_NetID = value;
		}
	}

	public virtual string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public virtual string GetExtraLineRight()
	{
		return string.Empty;
	}

	public virtual string GetStatLineLeft()
	{
		return string.Empty;
	}

	public virtual string GetStatLineRight()
	{
		return string.Empty;
	}

	public EWareType WareType
	{
		get
		{
			return this.m_WareType;
		}
		set
		{
			this.m_WareType = value;
		}
	}

	public string Desc
	{
		get
		{
			return this.m_Desc;
		}
		set
		{
			this.m_Desc = value;
		}
	}

	public virtual string GetLevel()
	{
		return string.Empty;
	}

	public virtual string GetLevelForDisplay()
	{
		// Defaults to the raw level text.
		return this.GetLevel();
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

	public bool Experimental
	{
		get
		{
			return this.m_Experimental;
		}
		set
		{
			this.m_Experimental = value;
		}
	}

	public bool Contraband
	{
		get
		{
			return this.m_Contraband;
		}
		set
		{
			this.m_Contraband = value;
		}
	}

	public virtual string GetItemName()
	{
		return this.m_Name;
	}

	public virtual uint getHash()
	{
		return 0U;
	}

	public virtual string GetShortDesc()
	{
		return this.Desc;
	}

	public Texture2D IconTexture()
	{
		// Loads the default icon once and caches it; if loading returns null, the next call tries
		// again.
		if (this.m_IconTexture == null)
		{
			this.m_IconTexture = (Texture2D)Resources.Load("defaultShipCompIcon");
		}
		return this.m_IconTexture;
	}

	public static PLWare CreateFromHash(int inWareType, int inHash)
	{
		switch ((EWareType)inWareType)
		{
		case EWareType.PAWN_ITEM:
			return PLPawnItem.CreatePawnItemFromHash(inHash);
		case EWareType.SHIP_COMP:
			return PLShipComponent.CreateShipComponentFromHash(inHash);
		// Unknown ware types yield null.
		default:
			return null;
		}
	}

	public virtual int GetScaledMarketPrice(bool inIsSellPrice)
	{
		// Example with price 100: sell 50 and buy 120 normally, or sell 30 and buy 140 during a
		// shop strike. Mathf.RoundToInt rounds halves to even, so a price of 25 sells for 12.
		bool flag = false;
		if (PLServer.Instance != null)
		{
			flag = PLServer.Instance.IsChaosEventActive(EChaosEvent.E_SHOP_STRIKE);
		}
		if (inIsSellPrice)
		{
			if (flag)
			{
				return Mathf.RoundToInt(this.m_MarketPrice * 0.3f);
			}
			return Mathf.RoundToInt(this.m_MarketPrice * 0.5f);
		}
		else
		{
			if (flag)
			{
				return Mathf.RoundToInt(this.m_MarketPrice * 1.4f);
			}
			return Mathf.RoundToInt(this.m_MarketPrice * 1.2f);
		}
	}

	protected EWareType m_WareType;

	protected string m_Name = string.Empty;

	protected string m_Desc = string.Empty;

	protected Texture2D m_IconTexture;

	protected int m_MarketPrice;

	protected int m_NetID;

	private bool m_Experimental;

	private bool m_Contraband;
}
