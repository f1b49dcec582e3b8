using UnityEngine;

// The runner's child that holds the swimmer model.
public class BotBorderChecker : MonoBehaviour
{
	public PlayerController pc;
}
