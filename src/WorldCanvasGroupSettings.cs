using UnityEngine;

/// <summary>
/// How WorldUIController treats a world canvas when the local player is behind it. useAxes picks
/// the depth axis (±1 x, ±2 y, ±3 z); its sign picks which side counts as behind.
/// </summary>
public class WorldCanvasGroupSettings : MonoBehaviour
{
	public bool hideWhenBehind;
	public bool flip;
	public int useAxes;
}
