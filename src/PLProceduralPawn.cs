/*
 * Pushes inspector-set overrides into the renderer's first material when it is a
 * ProceduralMaterial, in edit mode as well as play. Each frame it compares every override with the
 * material's current value and writes only those that differ. It then rebuilds textures once if
 * anything changed, so unchanged frames cost no rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PLProceduralPawn : MonoBehaviour
{
	private void Update()
	{
		// Looked up lazily, and retried every frame while the first material is not procedural.
		if (this.ProceduralMaterial == null)
		{
			this.ProceduralMaterial = (base.GetComponent<Renderer>().materials[0] as ProceduralMaterial);
		}
		if (this.ProceduralMaterial != null)
		{
			bool flag = false;
			using (List<PLProceduralPawnProperty>.Enumerator enumerator = this.PropertyOverrides.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLProceduralPawnProperty prop = enumerator.Current;
					// Entries with an empty name, or naming a property the material lacks, are
					// skipped.
					if (prop.Property != string.Empty)
					{
						if (this.ProceduralMaterial.HasProceduralProperty(prop.Property))
						{
							if (prop.Type == EPPPType.P_FLOAT)
							{
								float f = this.ProceduralMaterial.GetProceduralFloat(prop.Property);
								if (f != prop.PropertyFloat)
								{
									flag = true;
									this.ProceduralMaterial.SetProceduralFloat(prop.Property, prop.PropertyFloat);
								}
							}
							else if (prop.Type == EPPPType.P_INT)
							{
								// Int properties are held as floats, so the current value is
								// rounded before comparing. Example: a stored 2.6 reads as 3 and
								// matches a PropertyInt of 3.
								int num = Mathf.RoundToInt(this.ProceduralMaterial.GetProceduralFloat(prop.Property));
								if (num != prop.PropertyInt)
								{
									flag = true;
									this.ProceduralMaterial.SetProceduralFloat(prop.Property, Mathf.Round(prop.PropertyInt));
								}
							}
							else if (prop.Type == EPPPType.P_COLOR)
							{
								Color proceduralColor = this.ProceduralMaterial.GetProceduralColor(prop.Property);
								if (proceduralColor != prop.PropertyColor)
								{
									flag = true;
									this.ProceduralMaterial.SetProceduralColor(prop.Property, prop.PropertyColor);
								}
							}
						}
					}
				}
			}
			if (flag)
			{
				// One rebuild covers every property changed this frame.
				this.ProceduralMaterial.RebuildTextures();
			}
		}
	}

	private ProceduralMaterial ProceduralMaterial;

	public List<PLProceduralPawnProperty> PropertyOverrides = new List<PLProceduralPawnProperty>();
}
