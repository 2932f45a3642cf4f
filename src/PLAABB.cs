/*
 * An axis-aligned box centred on the transform position, drawn as a red wire cube in the editor
 * when selected.
 */
using UnityEngine;

public class PLAABB : PLMonoBehaviour
{
    public Vector3 Dimensions;

    /// <summary>
    /// Dimensions are full edge lengths, so half of them is added and subtracted from the centre.
    /// The comparisons are strict, so a point on a face is outside. Rotation and scale are ignored.
    /// </summary>
    public virtual bool Contains(Vector3 point)
    {
        Vector3 vector3_1 = this.transform.position + this.Dimensions * 0.5f;
        Vector3 vector3_2 = this.transform.position - this.Dimensions * 0.5f;
        return point.x > (double)vector3_2.x && point.x < (double)vector3_1.x &&
               (point.y > (double)vector3_2.y && point.y < (double)vector3_1.y) &&
               (point.z > (double)vector3_2.z && point.z < (double)vector3_1.z);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(this.transform.position, this.Dimensions);
    }
}
