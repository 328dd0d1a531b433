/*
 * On Awake, deactivates every direct child, then reactivates ActiveChildren randomly chosen ones.
 * Picks can repeat, so fewer distinct children than ActiveChildren may end up active.
 */
using UnityEngine;

namespace GalraTix
{
	[AddComponentMenu("GalraTix/Utils/RandomizeActiveChildren")]
public class RandomizeActiveChildren : MonoBehaviour {

	public int ActiveChildren = 1;

	void Awake()
	{
		var children = new System.Collections.Generic.List<GameObject>();
		Utils.GetGameObjectChildren(gameObject, children);

		for (int i = 0; i < children.Count; i++)
		{
			children[i].SetActive(false);
		}

		for (int i = 0; i < ActiveChildren; i++)
		{
			int index = Random.Range(0, children.Count);
			children[index].SetActive(true);
		}
	}
}
}
