using UnityEngine;

/// <summary>
/// The name tag over a bot; GameManager switches it on for Team A bots only.
/// </summary>
public class DrawPlayerName : MonoBehaviour
{
}
