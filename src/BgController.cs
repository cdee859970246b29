/*
 * Animates a background made of anchor points joined by line segments. Each anchor has a coroutine
 * that picks a random target within borderSize of half the screen, at random intervals.
 * FixedUpdate eases the anchors toward their targets and stretches and rotates line i to span
 * anchors i and i+1. When an object tagged Robot with a RectTransform exists, anchor 0 follows it
 * instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BgController : MonoBehaviour 
{
	public RectTransform[] anchors;
	List<Vector2> targetAnchorsPos = new List<Vector2>();
	
	public RectTransform[] lines;
	[Space(5f)]
	public float lineWidth;

	Vector2 canvasResolution;
	Vector2 effectiveResolution;

	[Space(10f)]
	public float anchorSpeed = 3f;

	public float newPosMinTime = 0.3f;
	public float newPosMaxTime = 3f;

	public float borderSize = 0.9f;
	
	void Start ()
	{
		for (int i = 0; i < anchors.Length; i++)
		{
			targetAnchorsPos.Add(new Vector2(0f, 0f));

			StartCoroutine(AnchorCoroutine(anchors[i]));
		}
	}
	
	protected IEnumerator AnchorCoroutine(RectTransform _anchor)
	{
		while (true)
		{
			// effectiveResolution is zero until the first FixedUpdate, so the first targets, drawn
			// when StartCoroutine runs in Start, are all at the origin.
			Vector2 randomPos = new Vector2(Random.Range(effectiveResolution.x, -effectiveResolution.x), Random.Range(effectiveResolution.y, -effectiveResolution.y));
			targetAnchorsPos[System.Array.IndexOf(anchors, _anchor)] = randomPos;
			
			yield return new WaitForSeconds(Random.Range(newPosMinTime, newPosMaxTime));
		}
	}
	
	void FixedUpdate()
	{
		canvasResolution = new Vector2(Screen.width, Screen.height);
		canvasResolution *= 0.5f;
		effectiveResolution = canvasResolution;
		effectiveResolution *= borderSize;

		GameObject robot = GameObject.FindGameObjectWithTag("Robot");
		if (robot != null && robot.GetComponent<RectTransform>() != null)
		{
			targetAnchorsPos[0] = robot.GetComponent<RectTransform>().anchoredPosition;
		}
		
		for (int i = 0; i < anchors.Length; i++)
		{
			anchors[i].anchoredPosition = Vector2.Lerp(anchors[i].anchoredPosition, targetAnchorsPos[i], Time.deltaTime * anchorSpeed);
		}
		
		for (int i = 0; i < lines.Length; i++)
		{
			// Adding canvasResolution, which is half the screen size, turns centre-relative
			// anchored positions into screen-space points for the position set below.
			Vector3 start = anchors[i].anchoredPosition + canvasResolution;
			// Line i uses anchors i and i+1, so lines must have fewer entries than anchors.
			Vector3 end = anchors[i + 1].anchoredPosition + canvasResolution;
			
			Vector3 difference = end - start;
			
			lines[i].sizeDelta = new Vector2(difference.magnitude, lineWidth);
			lines[i].pivot = new Vector2(0f, 0.5f);
			lines[i].position = start;
			
			// Atan2 gives the segment's angle, so a difference of (0, 100) gives 90 degrees. With
			// the pivot on the left edge, the line grows from start toward end.
			float angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
			
			lines[i].rotation = Quaternion.Euler(0, 0, angle);
		}
	}
}
