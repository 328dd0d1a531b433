/*
 * Appends child GameObjects to a list the caller supplies. One method takes direct children only;
 * the other walks depth-first, adding each child before its descendants. Neither method clears the
 * list or adds obj itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalraTix
{
	public class Utils
	{
		public static void GetGameObjectChildrenRecursively(GameObject obj, List<GameObject> children)
		{
			foreach (Transform child in obj.transform) 
			{
				children.Add(child.gameObject);
				GetGameObjectChildrenRecursively( child.gameObject, children);
			}
		}

		public static void GetGameObjectChildren(GameObject obj, List<GameObject> children)
		{
			foreach (Transform child in obj.transform)
			{
				children.Add( child.gameObject);
			}
		}
	}
}
