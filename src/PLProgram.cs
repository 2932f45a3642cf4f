/// <summary>
/// Holds one named program's data for a ship: name, display name, description, usage, priority and
/// active flag. A new program starts active, not persistent, with zero actual usage. GetWantedUsage
/// returns Usage only while active and 0 otherwise, so SetIsActive changes the demand; ActualUsage
/// is only what callers set. Priority is stored as an int and returned as a float, and Update does
/// nothing.
/// </summary>
public class PLProgram {
  private string Name;
  private string HumanName;
  private string Desc;
  private float Usage;
  private float ActualUsage;
  private int Priority;
  private bool Persistant;
  private bool Active;

  public PLProgram(string inName, string inHumanName, string inDesc, float inUsage, int inPriority) {
    this.Name = inName;
    this.HumanName = inHumanName;
    this.Usage = inUsage;
    this.Desc = inDesc;
    this.Priority = inPriority;
    this.ActualUsage = 0.0f;
    this.Persistant = false;
    this.Active = true;
  }

  public string GetHumanName() {
    return this.HumanName;
  }

  public string GetDesc() {
    return this.Desc;
  }

  public bool IsActive() {
    return this.Active;
  }

  public void SetIsActive(bool inActive) {
    this.Active = inActive;
  }

  public void SetPriority(int inPriority) {
    this.Priority = inPriority;
  }

  public float GetPriority() {
    return this.Priority;
  }

  public float GetWantedUsage() {
    return this.IsActive() ? this.Usage : 0.0f;
  }

  public float GetActualUsage() {
    return this.ActualUsage;
  }

  public void SetActualUsage(float inActualUsage) {
    this.ActualUsage = inActualUsage;
  }

  public string GetName() {
    return this.Name;
  }

  public void Update(PLShipInfoBase myShipInfo) {}
}
