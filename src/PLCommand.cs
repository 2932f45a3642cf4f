/*
 * A bot order to reach the nearest path node of one destination type; subclasses act on arrival by
 * overriding OnReachedDestination.
 */
using UnityEngine;

public class PLCommand
{
	public Texture2D CommandCardTex;

	public NodeDestType DestNodeType;

	public bool IsCompleted;

	public PLPathNode DestPathNode;

	public PLCommand(Texture2D inCommandCardTex, NodeDestType inDestNodeType)
	{
		CommandCardTex = inCommandCardTex;
		DestNodeType = inDestNodeType;
		IsCompleted = false;
	}

	public PLCommand(PLCommand inCommand)
	{
		CommandCardTex = inCommand.CommandCardTex;
		DestNodeType = inCommand.DestNodeType;
		IsCompleted = false;
	}

	public virtual PLCommand Clone()
	{
		return new PLCommand(this);
	}

	public virtual PLPathNode GetDestPathNode(PLPawn pawn, PLPathNetwork pathNetwork)
	{
		// Caches the closest matching node by squared distance; nodes 1000 or more units away are
		// never picked, and with no match the search reruns next call.
		float num = 999999f;
		if (DestPathNode == null)
		{
			foreach (PLPathNode allPathNode in pathNetwork.AllPathNodes)
			{
				if (allPathNode.DestType != DestNodeType)
				{
					continue;
				}
				float sqrMagnitude = (pawn._transform.position - allPathNode._transform.position).sqrMagnitude;
				if (sqrMagnitude < num)
				{
					num = sqrMagnitude;
					DestPathNode = allPathNode;
				}
			}
		}
		return DestPathNode;
	}

	public virtual void UpdateBot(PLBotController bot)
	{
		// Arrival means within about 1.41 units (squared distance under 2) or the bot has no path
		// left to follow.
		if (DestPathNode != null && ((bot.MyPawn._transform.position - DestPathNode._transform.position).sqrMagnitude < 2f || bot.Path == null || bot.Path.path.Count < 1))
		{
			OnReachedDestination(bot);
		}
	}

	public virtual void OnReachedDestination(PLBotController bot)
	{
		IsCompleted = true;
	}
}
