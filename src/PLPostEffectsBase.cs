using UnityEngine;

/// <summary>
/// Base of the game's image effects. A subclass overrides CheckResources to call CheckSupport and
/// CreateMaterial for its shader, and falls back to a plain copy of the image when that fails.
/// </summary>
public class PLPostEffectsBase : MonoBehaviour
{
	/// <summary>
	/// Whether the effect can run; set by CheckSupport.
	/// </summary>
	protected bool isSupported = true;

	public virtual bool CheckResources()
	{
		return this.isSupported;
	}

	/// <summary>
	/// Whether the system takes image effects. An effect that needs scene depth turns on the
	/// camera's depth texture.
	/// </summary>
	protected bool CheckSupport(bool needDepth)
	{
		this.isSupported = SystemInfo.supportsImageEffects;
		if (needDepth)
		{
			base.GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
		}
		return this.isSupported;
	}

	/// <summary>
	/// Returns the material for the shader, reusing m2Create when it already uses that shader.
	/// Without a shader the effect is disabled and null is returned.
	/// </summary>
	protected Material CreateMaterial(Shader s, Material m2Create)
	{
		if (s == null)
		{
			Debug.Log("Missing shader in " + this.ToString());
			base.enabled = false;
			return null;
		}
		if (m2Create != null && m2Create.shader == s)
		{
			return m2Create;
		}
		return new Material(s);
	}
}
