// Stand-in for FinalIK's RootMotion.BipedReferences: the bones of a biped rig, as assigned on the component.
using System;
using UnityEngine;

namespace RootMotion
{
    [Serializable]
    public class BipedReferences
    {
        public Transform rightHand;
    }
}
