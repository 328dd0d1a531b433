/*
 * Builds one hidden engine GameObject by stripping a cube primitive of its renderer, collider and
 * mesh filter, optionally adding a DebugManager, and storing it in the static EngineInstance.
 * Calling Create again logs a warning and destroys the previous object before replacing it.
 */
using UnityEngine;

namespace GalraTix
{
	public class Engine
	{
		public static GameObject EngineInstance;
		public static bool AddDebugManager = true;

		public static void Create()
		{
			GameObject engine = GameObject.CreatePrimitive(PrimitiveType.Cube);
			engine.name = "FreezeNoveEngine";
			GameObject.Destroy(engine.GetComponent<Renderer>());
			GameObject.Destroy(engine.GetComponent<Collider>());
			GameObject.Destroy(engine.GetComponent<MeshFilter>());

			if (AddDebugManager)
			{
				engine.AddComponent<DebugManager>();
			}

			if (null != EngineInstance)
			{
				Debug.LogWarning("Engine already initialized!");
				GameObject.Destroy(EngineInstance);
			}
			EngineInstance = engine;
		}

		public static void Destroy()
		{
			GameObject.Destroy(EngineInstance);
			EngineInstance = null;
		}
	}
}
