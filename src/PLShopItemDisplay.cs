/*
 * Base class for one shop row. It holds the UI references and hover flags. Its virtual methods
 * return empty defaults (no name, price 0, null ware, not valid) for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;
public class PLShopItemDisplay : MonoBehaviour
{
	public PLItemShopMenu MyMenu;

	public Text NameLabel;

	public Text InfoLabel;

	public Text PriceLabel;

	public Image BGTexture;

	public GameObject RootWidget;

	public RawImage IconTexture;

	public Button BuySellButton;

	public Image BuySellButtonBG;

	public Text BuySellButtonLabel;

	public Button TradeButton;

	public Image TradeButtonBG;

	public Text TradeButtonLabel;

	public Image LevelBG;

	public Text Level;

	protected bool IsOverBG;

	protected bool IsOverIcon;

	protected bool IsOverBuy;

	public bool IsSellView;

	public virtual void OnClickBuy()
	{
	}

	public virtual void OnTradeWare()
	{
	}

	/// <summary>
	/// Hovering the buy button or the icon also sets IsOverBG. Leaving either one clears both
	/// flags, but only if that element's own flag was set.
	/// </summary>
	public void OnHoverOverBuy()
	{
		IsOverBuy = true;
		IsOverBG = true;
	}

	public void OnHoverOutBuy()
	{
		if (IsOverBuy)
		{
			IsOverBuy = false;
			IsOverBG = false;
		}
	}

	public void OnHoverOverSwap()
	{
	}

	public void OnHoverOutSwap()
	{
	}

	public void OnHoverOverIcon()
	{
		IsOverIcon = true;
		IsOverBG = true;
	}

	public void OnHoverOutIcon()
	{
		if (IsOverIcon)
		{
			IsOverIcon = false;
			IsOverBG = false;
		}
	}

	public void OnHoverOverBG()
	{
		IsOverBG = true;
	}

	/// <summary>
	/// Leaving the background keeps IsOverBG set while the buy button is still hovered.
	/// </summary>
	public void OnHoverOutBG()
	{
		if (!IsOverBuy)
		{
			IsOverBG = false;
		}
	}

	private void Start()
	{
	}

	public void AttemptSellOrBuy(int inNetID)
	{
		OnClickBuy();
	}

	protected virtual void Update()
	{
	}

	public virtual string GetItemName()
	{
		return string.Empty;
	}

	public virtual string GetShortDesc()
	{
		return string.Empty;
	}

	public virtual int GetPrice(bool isSellView)
	{
		return 0;
	}

	public virtual int GetNetID()
	{
		return 0;
	}

	public virtual PLWare GetWare()
	{
		return null;
	}

	/// <summary>
	/// Returns false by default, so a base row counts as invalid unless a subclass overrides this.
	/// </summary>
	public virtual bool IsValid()
	{
		return false;
	}

	public virtual bool KeepWhenRemoved()
	{
		return false;
	}
}
