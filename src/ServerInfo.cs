/*
 * Displays one room's name, its player count as "in/max" and its state on a list button, and joins
 * that room by its stored name when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerInfo : MonoBehaviour {
	
	private string _roomName;

	public Text roomName;
	public Text players;
	public Text gameState;
	
	public void SetInfo( string name, int playersIn, int playersMax, string state)
	{
		_roomName = name;
		roomName.text = name;
		players.text = playersIn + "/" + playersMax;
		gameState.text = state;
	}

	public void JoinRoom()
	{
		PhotonNetwork.JoinRoom (_roomName);
	}
}
