// Stand-in for PUN's PhotonStream: the ordered values OnPhotonSerializeView writes (SendNext) or reads (ReceiveNext).
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
    private readonly bool write;
    private readonly List<object> data;
    private int currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting => write;

    public void SendNext(object obj)
    {
        if (!write)
        {
            Debug.LogError("Error: you cannot write/send to a stream that is in read mode.");
            return;
        }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write)
        {
            Debug.LogError("Error: you cannot read this stream that you are writing!");
            return null;
        }
        return data[currentItem++];
    }
}
