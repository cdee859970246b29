/*
 * Polls the Photon room list every five seconds and rebuilds a vertical list of room buttons from
 * a hidden template, making buttons only for rooms that still have space. Each rebuild destroys
 * the previous buttons tracked in activeRoomButtons. The "looking" text shows while the room list
 * is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerBrowser : Photon.MonoBehaviour {

	public GameObject roomButtonFab;
	public RectTransform roomButtonParent;

	public GameObject lookingText;

	protected List<GameObject> activeRoomButtons = new List<GameObject>();

	private RoomInfo[] roomList;

	private float timeStamp;
	protected float roomListUpdateRate = 5f;
	
	protected float spacingBetweenButtons = 55f;

	protected float firstYPos = 210;
	
	// Use this for initialization
	void Start () {
		roomButtonFab.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
		// timeStamp starts at 0, so the first refresh happens on the first frame.
		if( Time.time > timeStamp ) {
			timeStamp = Time.time + roomListUpdateRate;
			UpdateRoomList();
		}
	}
	
	private void UpdateRoomList()
	{
		roomList = PhotonNetwork.GetRoomList();
		PopulateUI (roomList);
	}


	private void PopulateUI(RoomInfo[] _roomList)
	{
		for( int i = 0; i < activeRoomButtons.Count; i++ )
		{
			Destroy(activeRoomButtons[i]);
		}
		activeRoomButtons.Clear ();

		// Content height is the room count times 55, so 4 rooms give 220, with full rooms counted
		// too.
		roomButtonParent.sizeDelta = new Vector2(0, roomList.Length * spacingBetweenButtons);
		
		// realIndex counts only the buttons created, so full rooms leave no gaps: the third shown
		// button sits at y = -110.
		int realIndex = 0;

		for( int i = 0; i < _roomList.Length; i++ ) {

			if( _roomList[i].playerCount < _roomList[i].maxPlayers )
			{
				GameObject go = Instantiate (roomButtonFab);
				go.transform.localPosition	=	new Vector3(0,-(spacingBetweenButtons * realIndex),0);
				go.transform.SetParent (roomButtonParent, false);

				// Rooms need a "state" custom property, and a "round" property whenever the state
				// is "in game".
				string state = _roomList[i].customProperties["state"].ToString();

				if( state == "in game")
				{
					state = "in game - round " + _roomList[i].customProperties["round"].ToString();
				}
				
				go.GetComponent<ServerInfo>().SetInfo (roomList[i].name, roomList[i].playerCount, roomList[i].maxPlayers, state);
				go.SetActive (true);
				
				activeRoomButtons.Add (go);

				realIndex ++;
			}
			
			
		}
		
		// Checks the unfiltered room count, not the number of buttons made.
		if (_roomList.Length == 0) {
			lookingText.SetActive (true);
		} else {
			lookingText.SetActive (false);
		}
	}
}
