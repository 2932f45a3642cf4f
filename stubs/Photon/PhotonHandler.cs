// Stand-in for PUN's PhotonHandler: the hidden MonoBehaviour that delivers the stand-in's answers and callbacks.
// Its Update runs them a frame or more after each operation, and runs OnPhotonSerializeView at sendRateOnSerialize.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

internal class PhotonHandler : MonoBehaviour
{
    private static PhotonHandler instance;
    private static readonly List<(int frame, Action action)> queue = new List<(int, Action)>();
    private float nextSerializeTime;

    // Runs the action in the Update of a later frame; the handler's GameObject is made on first use and kept across scenes.
    internal static void Enqueue(Action action)
    {
        if (instance == null)
        {
            var go = new GameObject("PhotonMono");
            instance = go.AddComponent<PhotonHandler>();
            DontDestroyOnLoad(go);
        }
        queue.Add((Time.frameCount, action));
    }

    internal static void ClearQueue() => queue.Clear();

    // PUN's way of calling back: the message goes by name to every GameObject that has a MonoBehaviour.
    internal static void SendMonoMessage(string methodName, params object[] parameters)
    {
        var targets = new HashSet<GameObject>();
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) targets.Add(behaviour.gameObject);
        object value = parameters.Length == 0 ? null : parameters.Length == 1 ? parameters[0] : parameters;
        foreach (GameObject go in targets)
            if (go != null) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    }

    // While the game holds the message queue (isMessageQueueRunning false, as during a level load), nothing is delivered.
    private void Update()
    {
        if (!PhotonNetwork.isMessageQueueRunning) return;
        int now = Time.frameCount;
        while (queue.Count > 0 && queue[0].frame < now)
        {
            Action action = queue[0].action;
            queue.RemoveAt(0);
            action();
        }
        if (Time.realtimeSinceStartup >= nextSerializeTime)
        {
            nextSerializeTime = Time.realtimeSinceStartup + 1f / PhotonNetwork.sendRateOnSerialize;
            PhotonNetwork.networkingPeer.RunViewUpdate();
        }
    }
}
