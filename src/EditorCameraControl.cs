/*
 * Spins this object each frame by Rotation degrees per second while Active, including in edit
 * mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class EditorCameraControl : MonoBehaviour
{
    private void Update()
    {
        if (Active)
        {
            transform.Rotate(Rotation * Time.deltaTime);
        }
    }

    public bool Active;

    public Vector3 Rotation;
}
