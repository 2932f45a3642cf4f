/*
 * Under XR, draws a black full-screen quad after the camera renders, with alpha set to the
 * loader's fade amount clamped to 0–1. Fade amounts of 0.0001 or less draw nothing.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLOVRScreenFade : MonoBehaviour
{
	private Color loaderColor = Color.black;

	private Material fadeMaterial;

	private void Awake()
	{
		this.fadeMaterial = new Material(Shader.Find("Oculus/Unlit Transparent Color"));
	}

	private void OnPostRender()
	{
		if (XRSettings.enabled && PLLoader.Instance.GetFadeAmt() > 0.0001f)
		{
			this.loaderColor.a = Mathf.Clamp01(PLLoader.Instance.GetFadeAmt());
			this.fadeMaterial.color = this.loaderColor;
			this.fadeMaterial.SetPass(0);
			GL.PushMatrix();
			// LoadOrtho maps 0–1 to the full viewport, so the four vertices below cover the whole
			// screen.
			GL.LoadOrtho();
			GL.Color(this.fadeMaterial.color);
			GL.Begin(GL.QUADS);
			GL.Vertex3(0f, 0f, -12f);
			GL.Vertex3(0f, 1f, -12f);
			GL.Vertex3(1f, 1f, -12f);
			GL.Vertex3(1f, 0f, -12f);
			GL.End();
			GL.PopMatrix();
		}
	}
}
