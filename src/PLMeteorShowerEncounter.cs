/*
 * MonoBehaviour with empty Start and Update, so attaching it changes nothing.
 */
using System.Xml.Serialization;
using Photon;
using UnityEngine;

public class PLMeteorShowerEncounter : UnityEngine.MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
