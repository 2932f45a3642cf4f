/*
 * A selectable comms target whose registry and network ID are shared through static fields. Each
 * Update rebuilds the available-choice list from all choices whose IsAvailable flag is set. The
 * master client numbers instances from a static counter in Awake, and other clients start at -1
 * until OnPhotonSerializeView delivers the master's value.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLHailTarget : MonoBehaviour
{
    public static List<PLHailTarget> AllHailTargets = new List<PLHailTarget>();
    private static int HailTargetCounter = 0;

    public PLSensorObject SensorObject;
    public bool AvailableInWarp;

    protected List<PLHailChoice> m_AllChoices = new List<PLHailChoice>();
    protected List<PLHailChoice> m_AvailableChoices = new List<PLHailChoice>();

    private bool RecievedSerialize;
    protected int HailTargetID = -1;

    void Awake()
    {
        // Registration skips duplicates, and nothing shown removes an entry again.
        if(!AllHailTargets.Contains(this))
        {
            AllHailTargets.Add(this);
        }
        if(PhotonNetwork.isMasterClient)
        {
            // Only the master draws from the counter; on other clients the counter stays at 0 and
            // IDs come from the stream.
            HailTargetID = HailTargetCounter++;
        }
    }

    public int GetHailTargetID()
    {
        return this.HailTargetID;
    }

    public virtual void Start()
    {
        // Start resets this flag to false, overriding any value set before Start runs.
        AvailableInWarp = false;
        PhotonView myViewID = GetComponent<PhotonView>();
        if (myViewID == null)
        {
            Debug.Log("ERROR: PLHailTarget has no PhotonView!");
        }
        else
        {
            myViewID.synchronization = ViewSynchronization.Unreliable;
        }
    }

    public virtual void OnSelectedFromCommsScreen()
    {

    }

    public virtual void Update()
    {
        UpdateAvailableChoicesList();
    }

    public virtual string GetName()
    {
        // The name comes from SensorObject, so a target without one fails here.
        return SensorObject.GetName();
    }

    public void UpdateAvailableChoicesList()
    {
        m_AvailableChoices.Clear();
        foreach (PLHailChoice hailChoice in m_AllChoices)
        {
            // Null entries and unavailable choices are skipped, so availability changes appear on
            // the next frame.
            if(hailChoice != null && hailChoice.IsAvailable)
            {
                m_AvailableChoices.Add(hailChoice);
            }
        }
    }

    public virtual string GetCurrentDialogueText()
    {
        return string.Empty;
    }

    public virtual string GetCurrentDialogueLeft()
    {
        return GetCurrentDialogueText();
    }

    public virtual string GetCurrentDialogueRight()
    {
        return string.Empty;
    }

    public List<PLHailChoice> GetAvailableChoices()
    {
        // Returns the live list, which Update clears and refills each frame, so callers should not
        // keep it across frames.
        return this.m_AvailableChoices;
    }

    protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        RecievedSerialize = true;

        if (stream.isWriting)
        {
            // The master writes the ID, and receivers replace their -1 with it.
            stream.SendNext(this.HailTargetID);
        }
        else
        {
            this.HailTargetID = (int)stream.ReceiveNext();
        }
    }
}
