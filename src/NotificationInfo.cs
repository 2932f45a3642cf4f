/*
 * Builds a player's notification line by replacing each "[PL]" token in Text with the player's
 * name, wrapped in a color tag for their class. The format string is created once and cached, then
 * refilled with new values on each call.
 */
using System;
using Photon;
using UnityEngine;

public class NotificationInfo
{
	public string GetFormattedText(float alpha = 1f)
	{
		if (this.CachedRichText == null)
		{
			this.CachedRichText = new PLCachedFormatString<string, string>("<color='#{0}'>[{1}]</color>");
		}
		if (this.Player != null)
		{
			this.CachedRichText.SetObjs(PLPlayer.GetClassHexColorFromID(this.Player.GetClassID(), alpha), this.Player.GetPlayerName(false));
		}
		// If Player is null, SetObjs is skipped and the cached format string is used as it is. Its
		// text then goes through the readable-string manager before it replaces the token.
		string text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.CachedRichText.ToString());
		return this.Text.Replace("[PL]", text);
	}

	public PLPlayer Player;

	public string Text;

	public int EndTimeMs;

	public bool ShouldDelete;

	public PLCachedFormatString<string, string> CachedRichText;

	public float LastLocalRefreshOrCreationTime;
}
