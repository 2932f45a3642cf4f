/*
 * Keeps a list of weighted entries in step with the object's direct children and activates exactly
 * one of them. In edit mode, Update adds each new child with zero chance and drops entries whose
 * object is no longer a child. Preview picks the active child either from Unity's Random or from a
 * seeded PLRand. PreviewAll and GenerateFromSeed apply this to every nested item, so the whole
 * hierarchy is chosen from a single seed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PLRandomChild
{
	public GameObject m_GameObject;

	public float m_Chance;

	public bool m_EqualChance;

	public PLRandomChild(GameObject inGameObject, float inChance, bool isEqualChance)
	{
		m_GameObject = inGameObject;
		m_Chance = inChance;
		m_EqualChance = isEqualChance;
	}
}

[ExecuteInEditMode]
public class PLRandomChildItem : MonoBehaviour
{
	public List<PLRandomChild> Children = new List<PLRandomChild>();

	private void Update()
	{
		foreach (Transform item in base.transform)
		{
			bool flag = false;
			foreach (PLRandomChild child in Children)
			{
				if (item.gameObject == child.m_GameObject)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				Children.Add(new PLRandomChild(item.gameObject, 0f, isEqualChance: true));
			}
		}
		// Stale entries are gathered first and removed afterwards, because removing from Children
		// while enumerating it would throw.
		List<PLRandomChild> list = new List<PLRandomChild>();
		foreach (PLRandomChild child2 in Children)
		{
			bool flag2 = false;
			foreach (Transform item2 in base.transform)
			{
				if (item2.gameObject == child2.m_GameObject)
				{
					flag2 = true;
					break;
				}
			}
			if (!flag2)
			{
				list.Add(child2);
			}
		}
		foreach (PLRandomChild item3 in list)
		{
			Children.Remove(item3);
		}
	}

	public void GenerateFromSeed(int inSeed)
	{
		Reset();
		PreviewAll(permenantPreview: true, inSeed);
	}

	public void Preview(bool permenantPreview = false, int inSeed = 0)
	{
		// When Children is empty, Random.Range(0, 0) returns 0 and the return below happens before
		// the index is used.
		int index = 0;
		if (!permenantPreview)
		{
			index = Random.Range(0, Children.Count);
		}
		else if (Children.Count > 0)
		{
			PLRand pLRand = new PLRand(inSeed);
			// Example: with 3 children, the first draw of PLRand(inSeed) modulo 3 picks index 0, 1
			// or 2.
			index = pLRand.Next() % Children.Count;
		}
		if (Children.Count <= 0)
		{
			return;
		}
		PLRandomChild pLRandomChild = Children[index];
		for (int i = 0; i < Children.Count; i++)
		{
			if (Children[i] != null)
			{
				// Only the chosen entry stays active and all the others are hidden.
				bool flag = Children[i] == pLRandomChild;
				Children[i].m_GameObject.SetActive(flag);
			}
		}
	}

	public void PreviewAll(bool permenantPreview = false, int inSeed = 0)
	{
		PLRand pLRand = new PLRand(inSeed);
		// The result includes this item and inactive ones. Each item gets the next value of one
		// shared sequence, so the same seed and the same hierarchy order give the same layout.
		PLRandomChildItem[] componentsInChildren = GetComponentsInChildren<PLRandomChildItem>(includeInactive: true);
		foreach (PLRandomChildItem pLRandomChildItem in componentsInChildren)
		{
			pLRandomChildItem.Preview(permenantPreview, pLRand.Next());
		}
	}

	/// <summary>
	/// Reactivates this item's own children only. Nested items are reset just by having their own
	/// Reset called.
	/// </summary>
	public void Reset()
	{
		foreach (PLRandomChild child in Children)
		{
			if (child != null)
			{
				child.m_GameObject.SetActive(value: true);
			}
		}
	}
}
