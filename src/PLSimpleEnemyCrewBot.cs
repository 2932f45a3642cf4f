/*
 * Declares an enemy crew bot type that adds nothing to PLBot.
 */
using UnityEngine;

public class PLSimpleEnemyCrewBot : PLBot
{
}
