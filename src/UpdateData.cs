/*
 * A plain data holder for one update: its name, lists of features and fixes, and two link strings.
 * Every field defaults to empty.
 */
using System.Collections.Generic;

public class UpdateData
{
	public string Name = string.Empty;

	public List<string> Features = new List<string>();

	public List<string> Fixes = new List<string>();

	public string ReleaseNotesURL = string.Empty;

	public string YouTubeURL = string.Empty;
}
