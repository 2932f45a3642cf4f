/*
 * Scrolls one material's texture by accumulating uvAnimationRate times frame time into an offset
 * every frame, after other updates have run.
 */
using UnityEngine;

public class PLScrollUV : MonoBehaviour
{
	public int materialIndex;

	public Vector2 uvAnimationRate = new Vector2(1f, 0f);

	public string textureName = "_MainTex";

	private Renderer MyRenderer;

	private Vector2 uvOffset = Vector2.zero;

	private void Start()
	{
		this.MyRenderer = base.GetComponent<Renderer>();
	}

	private void LateUpdate()
	{
		// The offset keeps growing while the renderer is disabled and is simply not applied, so
		// scrolling resumes further along.
		this.uvOffset += this.uvAnimationRate * Time.deltaTime;
		if (this.MyRenderer.enabled)
		{
			this.MyRenderer.materials[this.materialIndex].SetTextureOffset(this.textureName, this.uvOffset);
		}
	}
}
