using UnityEngine;

public class FPScontroller : MonoBehaviour
{
	[System.Serializable]
	public class Movement
	{
		public bool enableGravity = true;
		public float WalkSpeed = 6.5f;
		public float RunSpeed = 11.5f;
	}

	public bool flyOn = false;
	public Movement movement = new Movement();
}
