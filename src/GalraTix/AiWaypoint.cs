/*
 * A node in an AI path graph: it hides its own mesh at runtime and hands out a random successor,
 * or null when Next is empty.
 */
using UnityEngine;

namespace GalraTix
{
	[AddComponentMenu("GalraTix/Ai/Waypoint")]
public class AiWaypoint : MonoBehaviour
{
	public AiWaypoint[] Next;
	public float WaitTimer = 0.0f;
	public bool Jump = false;

	void Awake()
	{
		if (GetComponent<MeshRenderer>())
		{
			GetComponent<MeshRenderer>().enabled = false;
		}
	}

	public AiWaypoint GetRandomNext()
	{
		if (Next.Length == 0)
		{
			return null;
		}
		return Next[Random.Range(0, Next.Length)];
	}
}
}
