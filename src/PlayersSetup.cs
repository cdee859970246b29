using UnityEngine;

/// <summary>
/// On the map's Controller: knows where the local player spawns.
/// </summary>
public class PlayersSetup : MonoBehaviour
{
	public Transform spawnPoint;

	/// <summary>
	/// Puts the local player back on the spawn point, e.g. after falling into the void.
	/// </summary>
	public void ResetPlayerPos()
	{
		if (Inputs.LocalPlayer != null)
			Inputs.LocalPlayer.position = spawnPoint.position;
	}
}
