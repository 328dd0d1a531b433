/*
 * Hides, fades or shrinks an object by its distance from the main camera. Start fills any LOD
 * distance that is zero or negative, along with the fade and scale switches, from
 * GameManager.Instance when one exists, then caches the renderers. Each frame UpdateLod compares
 * squared distances. Beyond the end distance the renderers are disabled. Between start and end, an
 * object that is on screen has its material alpha and/or uniform scale lowered toward zero. Inside
 * the start distance, alpha and scale are restored to 1.
 */
using UnityEngine;

namespace GalraTix
{
	[AddComponentMenu("GalraTix/Engine/FadeLod")]
public class FadeLod : MonoBehaviour
{
	bool enableFade = true;
	bool fade = false;
	
	bool visible = true;
	
	bool scaleFade = true;	
	bool scaled = false;
	
	public float LodDistStart = -1;
	public float LodDistEnd = -1;
	
	Renderer[] render_list;

	void Start()
	{
		if (null != GameManager.Instance)
		{
			enableFade = GameManager.Instance.ObjectsLodEnableFade;
			scaleFade = GameManager.Instance.ObjectsLodEnableScale;
		}

		if ( (LodDistStart <= 0) && (null != GameManager.Instance) )
		{
			LodDistStart = GameManager.Instance.ObjectsLodStart;
		}
		if ( (LodDistEnd <= 0) && (null != GameManager.Instance) )
		{
			LodDistEnd = GameManager.Instance.ObjectsLodEnd;
		}
		if ( (LodDistStart <= 0) || (LodDistEnd <= 0) )
		{
			Debug.LogError("ERROR LOD DIST START OR END IS INVALID!");
		}

		visible = true;
		
		render_list = gameObject.GetComponentsInChildren<Renderer>();
		if ( (null == render_list) || (render_list.Length == 0) ) 
		{
			render_list = gameObject.GetComponents<Renderer>();
		}
	}

	void Update()
	{
		UpdateLod();
	}

	void SetVisible(bool visible)
	{
		for (int i = 0; i < render_list.Length; i++)
		{
			render_list[i].enabled = visible;
		}
	}
	
	void SetAlphaValue(float value)
	{
		for (int i = 0; i < render_list.Length; i++)
		{
			// Only materials with a _Color property are touched. Renderer.material gives each
			// renderer its own material instance.
			if (render_list[i].material && render_list[i].material.HasProperty("_Color"))
			{
				Color color = render_list[i].material.color;
				color.a = value;
				render_list[i].material.color = color;
			}
		}
	}
	
	bool IsInScreen()
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		
		// Only the object's pivot point is tested, not its bounds, and positions exactly on a
		// screen edge count as outside.
		if ( (screenPos.x > 0) && (screenPos.x < Screen.width) && (screenPos.y > 0) && (screenPos.y < Screen.height) )
		{
			return true;
		}
		return false;
	}
	
	void UpdateLod()
	{
		Vector3 dist_vect = Camera.main.transform.position - transform.position;
		
		// Squared distances avoid a square root, so both LOD limits are squared to match.
		float dist = dist_vect.sqrMagnitude;
		
		float lodDistEnd = LodDistEnd * LodDistEnd;
		float lodDistStart = LodDistStart * LodDistStart;
		
		if (dist > lodDistEnd)
		{
			if (visible)
			{
				SetVisible(false);
				visible = false;
			}
		}
		else
		{
			if (!visible)
			{
				SetVisible(true);
				visible = true;
			}
			
			// Between start and end while the object is off screen, nothing changes, and the alpha
			// and scale from the last on-screen frame remain.
			if (dist > lodDistStart)
			{
				if (IsInScreen())
				{
					if (enableFade)
					{
						fade = true;
						// For example, with start 25, end 50 and distance 40:
						// (1600-625)/(2500-625) = 0.52. After the clamp and 1-x inversion, alpha
						// ends up 0.48, the same value as the scale.
						float alpha = (dist - lodDistStart) / (lodDistEnd - lodDistStart);	
						alpha = UtilsMath.ClampValue(1.0f - alpha, 0.0f, 1.0f);
						
						SetAlphaValue(alpha);
					}
					
					if (scaleFade)
					{
						scaled = true;
						float alpha = (dist - lodDistStart) / (lodDistEnd - lodDistStart);		
						alpha = UtilsMath.ClampValue(1.0f - alpha, 0.0f, 1.0f);

						// The three axes are averaged, and the uniform target is written only when
						// the average differs from it by more than 0.025. This avoids rewriting
						// the scale every frame.
						float scale = (gameObject.transform.localScale.x + gameObject.transform.localScale.y + gameObject.transform.localScale.z) / 3.0f;

						if (Mathf.Abs(scale - alpha) > 0.025f)
						{
							gameObject.transform.localScale = new Vector3(alpha, alpha, alpha);
						}
					}
				}
			}
			else
			{
				// The fade and scaled flags make the restore happen once, when the object crosses
				// back inside the start distance. The restore writes a scale of (1,1,1), not the
				// object's earlier scale.
				if (fade)
				{
					fade = false;
					
					SetAlphaValue(1.0f);
				}
				
				if (scaled)
				{
					scaled = false;
					
					gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
			}
		}
	}
}
}
