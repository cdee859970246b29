/*
 * Moves a UI element around the edges of a 1280 by 720 rectangle centred on its parent, going
 * clockwise from the bottom centre, and eases its rotation to face along each edge. IncreaseSpeed
 * raises the travel speed on each call and, once past the cap, drops back to the base speed and
 * grants 10 coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRobot : MonoBehaviour {

	public RectTransform robot;

	protected float moveSpeed;

	protected float standardSpeed = 50f;
	protected float addedSpeed = 20f;
	protected float maxSpeed = 1500f;

	protected float rotationSpeed = 5f;

	protected float halfHeight = 360f;
	protected float halfWidth = 640f;


	// Use this for initialization
	void Start () {
		moveSpeed = standardSpeed;

		robot.localPosition = new Vector3(0, -halfHeight, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector2 moveDir = new Vector2(0,0);
		Vector3 eulerAngles = Vector3.zero;

		// Each branch picks the edge the robot is on and the first true test wins at corners, so
		// at bottom-left, once x passes -640, the bottom test fails and the left-edge case turns
		// travel upward.
		if( robot.localPosition.y <= -halfHeight && robot.localPosition.x >= -halfWidth )
		{
			moveDir.x = -1;
			eulerAngles.z = 0;
		}
		else if( robot.localPosition.x <= -halfWidth && robot.localPosition.y <= halfHeight )
		{
			moveDir.y = 1;
			eulerAngles.z = -90;
		}
		else if( robot.localPosition.y >= halfHeight && robot.localPosition.x <= halfWidth )
		{
			moveDir.x = 1;
			eulerAngles.z = 180;
		}
		else if( robot.localPosition.x >= halfWidth )
		{
			moveDir.y = -1;
			eulerAngles.z = 90;
		}

		robot.anchoredPosition += moveDir * Time.deltaTime * moveSpeed;

		robot.rotation = Quaternion.Lerp (robot.rotation, Quaternion.Euler (eulerAngles), Time.deltaTime * rotationSpeed);

	}

	public void IncreaseSpeed()
	{
		// Speed grows by 20 per call: from 50 it takes 73 calls to reach 1510, which is over 1500,
		// and the next call resets it to 50 and awards the coins.
		if( moveSpeed > maxSpeed )
		{
			moveSpeed = standardSpeed;
			SIS.DBManager.IncreaseFunds ("coins", 10);
		}
		else
		{
			moveSpeed += addedSpeed;
		}
	}
}
