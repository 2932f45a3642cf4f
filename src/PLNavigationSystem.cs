/*
 * On start, caches the PLNetworkManager component found by object name and fills a 12-entry
 * faction color table with fully opaque colors.
 */
using UnityEngine;

public class PLNavigationSystem : PLMainSystem
{
	public RenderTexture GalaxyTexture;

	private bool HasDrawnGalaxy;

	private Color[] FactionColors;

	public Texture2D WhitePixel;

	public Texture2D BlackPixel;

	public Texture2D CursorTexture;

	private PLNetworkManager networkManager;

	protected override void Start()
	{
		base.Start();
		// GameObject.Find returns null when no object has that name, so the scene must hold an
		// object named PLNetworkManager for GetComponent to run.
		this.networkManager = GameObject.Find("PLNetworkManager").GetComponent<PLNetworkManager>();
		// Indices 1 and 3 hold the same yellow.
		this.FactionColors = new Color[12];
		this.FactionColors[0] = new Color(1f, 0f, 0f, 1f);
		this.FactionColors[1] = new Color(1f, 1f, 0f, 1f);
		this.FactionColors[2] = new Color(1f, 0f, 1f, 1f);
		this.FactionColors[3] = new Color(1f, 1f, 0f, 1f);
		this.FactionColors[4] = new Color(0f, 0f, 1f, 1f);
		this.FactionColors[5] = new Color(0f, 1f, 1f, 1f);
		this.FactionColors[6] = new Color(0f, 0.5f, 0.5f, 1f);
		this.FactionColors[7] = new Color(0f, 1f, 0f, 1f);
		this.FactionColors[8] = new Color(0f, 1f, 0.5f, 1f);
		this.FactionColors[9] = new Color(0.5f, 1f, 0f, 1f);
		this.FactionColors[10] = new Color(1f, 1f, 1f, 1f);
		this.FactionColors[11] = new Color(1f, 0f, 0.5f, 1f);
	}
}
