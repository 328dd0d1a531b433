using UnityEngine;

public class WeaponManager : MonoBehaviour
{
	public bool enableAllWeapons = false;

	[System.NonSerialized]
	public string currentWeapon = "";

	public void SetWeapon(string weaponName)
	{
		currentWeapon = weaponName;
	}
}
