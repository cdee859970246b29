// Stand-in for the joystick add-on: CNJoystick, holding the settings JoystickSettings applies.
using UnityEngine;

/// <summary>
/// An on-screen joystick's settings; nothing reads touches here.
/// </summary>
public class CNJoystick : MonoBehaviour
{
	public bool canUse = true;
	public bool SnapsToFinger = true;
	public bool IsHiddenIfNotTweaking = true;
	public Transform StickTransform;
	public Transform BaseTransform;
	public float DragRadius = 3f;
}
