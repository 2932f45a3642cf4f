/*
 * On start, ensures the system's instance has an ambient sound control and sets its event name.
 */
using UnityEngine;

public class PLScienceSystem : PLMainSystem {
  protected override void Start() {
    base.Start();
    if (!(bool)this.MyInstance)
      return;
    NGUITools.AddMissingComponent<PLAmbientSFXControl>(this.MyInstance.gameObject).Event = "ship_generic_internal_ambience_sciencelab_globe";
  }
}
