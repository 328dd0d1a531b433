using UnityEngine;

namespace GalraTix
{

/// <summary>
/// Has no behaviour; it is added by Engine.Create when AddDebugManager is true.
/// </summary>
public class DebugManager : MonoBehaviour 
{
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Awake () 
	{
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void FixedUpdate()
	{
	}
}
}
