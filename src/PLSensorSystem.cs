/// <summary>
/// Main system type with a ScanProgress field and an empty Update.
/// </summary>
public class PLSensorSystem : PLMainSystem {
  private float ScanProgress;

  private void Update() {}
}
