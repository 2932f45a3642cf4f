/*
 * On start, this component finds the scene object named PLNetworkManager and takes its manager
 * component. It then collects every object tagged Screen and loads the cubemap resource Stars07.
 */
using UnityEngine;

public class OnPostRenderCapture : MonoBehaviour
{
    public PLNetworkManager networkManager;
    public RenderTexture ShipNameRenderTexture;
    public Material fogMat;
    private GameObject[] AllScreens;
    private Cubemap CubeTex;
    private PLGame MyGame;
    public int Level;
    private float CAMERA_NEAR = 0.5f;
    private float CAMERA_FAR = 50f;
    private float CAMERA_FOV = 60f;
    private float CAMERA_ASPECT_RATIO = 1.333333f;
    private float startDistance = 1f;
    private float globalDensity = 120f;
    private float heightScale = 100000000f;
    private float height = 100000000f;
    public Color globalFogColor = Color.grey;

    private void Start()
    {
        this.networkManager = GameObject.Find("PLNetworkManager").GetComponent<PLNetworkManager>();
        this.AllScreens = GameObject.FindGameObjectsWithTag("Screen");
        // Resources.Load returns a plain Object. The explicit cast throws if the asset exists but
        // is not a Cubemap.
        this.CubeTex = (Cubemap)Resources.Load("Stars07");
    }
}
