/*
 * Holds a game mode's name, texture and high-score eligibility, all set by the constructor and
 * each exposed as a read-write property over a private field.
 */
using UnityEngine;

public class PLGameModeInfo
{
	public PLGameModeInfo(string inName, Texture2D inTexture, bool isHighscoreEligible)
	{
		this.Name = inName;
		this.MyTexture = inTexture;
		this.IsHighscoreEligible = isHighscoreEligible;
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

	public Texture2D MyTexture
	{
		get
		{
			return this.m_MyTexture;
		}
		set
		{
			this.m_MyTexture = value;
		}
	}

	public bool IsHighscoreEligible
	{
		get
		{
			return this.m_IsHighscoreEligible;
		}
		set
		{
			this.m_IsHighscoreEligible = value;
		}
	}

	private string m_Name;

	private Texture2D m_MyTexture;

	private bool m_IsHighscoreEligible;
}
