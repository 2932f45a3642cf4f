/*
 * Spawns the arena's starting bots once on the master client, about one second after the component
 * starts. One networked bot player is created for each BotSpawners transform, and its robotic pawn
 * is placed at that transform.
 */
using UnityEngine;

public class PLArena : MonoBehaviour
{
    public Transform[] BotSpawners;
    public bool SpawnedStartingBots;
    private float TimePassed;
    private void Start()
    {

    }

    private void Update()
    {
        TimePassed += Time.deltaTime;
        if (TimePassed > 1f && PhotonNetwork.isMasterClient && !SpawnedStartingBots)
        {
            // The flag is set before the loop, so bots are spawned in a single pass only.
            SpawnedStartingBots = true;
            foreach (Transform transform in BotSpawners)
            {
                int lowestAvailableBotPlayerID = PLServer.Instance.GetLowestAvailableBotPlayerID();
                // The player object itself is created at the origin; only its pawn goes to the
                // spawner position.
                GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
                PLPlayer component = gameObject.GetComponent<PLPlayer>();
                component.SetPlayerID(lowestAvailableBotPlayerID);
                component.gameObject.name = "Simple Combat Bot Player";
                component.IsBot = true;
                PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(transform.position, component, "PLRoboticPawn");
            }
        }
    }

}
