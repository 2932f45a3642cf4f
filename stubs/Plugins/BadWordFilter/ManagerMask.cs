// Stand-in for Crosstales' bad-word filter Crosstales.BWF.Model.ManagerMask: which filters a call applies.
namespace Crosstales.BWF.Model
{
    [System.Flags]
    public enum ManagerMask
    {
        BadWord = 1,
        Domain = 4
    }
}
