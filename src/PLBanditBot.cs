/*
 * A PLBot whose priority selection ignores its tree and ids, always returning 26.
 */
using Behave.Runtime;

public class PLBanditBot : PLBot
{
	public override int SelectTopPriority(Tree sender, params int[] ids)
	{
		return 26;
	}
}
