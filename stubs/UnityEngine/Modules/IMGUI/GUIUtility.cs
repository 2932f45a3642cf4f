// Stand-in for Unity's UnityEngine.GUIUtility: GUI matrix helpers computed for real; draws nothing.
namespace UnityEngine
{
    public class GUIUtility
    {
        // Rotates the GUI matrix by angle degrees about a point, as Unity does.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Matrix4x4 m = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
            GUI.matrix = m * GUI.matrix;
        }
    }
}
