// Stand-in for the Unity engine's built-in components, with only the members that this project
// calls. Nothing is drawn and nothing collides.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		private Material m_material;

		/// <summary>
		/// Each renderer has a material of its own, made on the first read.
		/// </summary>
		public Material material
		{
			get
			{
				if (null == m_material)
				{
					m_material = new Material();
				}
				return m_material;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Material : Object
	{
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		public bool HasProperty(string propertyName)
		{
			return propertyName == "_Color";
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;

		/// <summary>
		/// The first enabled camera on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject obj in GameObject.s_scene)
				{
					Camera camera = obj.GetComponent<Camera>();
					if (obj.activeInHierarchy && camera && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// A perspective projection for a camera that looks along +z; z is the depth in world
		/// units.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = position - transform.position;
			float focal = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			return new Vector3(Screen.width * 0.5f + local.x * focal / local.z, Screen.height * 0.5f + local.y * focal / local.z, local.z);
		}
	}
}
