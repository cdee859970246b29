/*
 * On Start, instantiates the Settings, Profile, Armory and Chat prefabs from Resources, each only
 * when its inspector flag is set. The AudioManager and BlackFade prefabs are created only when no
 * object with their tag exists yet.
 */
using UnityEngine;

public class AddScreens : MonoBehaviour 
{
	public bool addSettings = true;
	public bool addProfile = true;
	public bool addArmory = true;
	public bool addChat = true;

	GameObject settingsMenu;
	GameObject profileMenu;
	GameObject armoryMenu;
	GameObject chat;
	GameObject audioManager;
	GameObject blackFade;

	void Start()
	{
		if (addSettings)
			settingsMenu = (GameObject)Instantiate(Resources.Load("Settings", typeof(GameObject)));

		if (addProfile)
			profileMenu = (GameObject)Instantiate(Resources.Load("Profile", typeof(GameObject)));

		if (addArmory)
			armoryMenu = (GameObject)Instantiate(Resources.Load("Armory", typeof(GameObject)));

		if (addChat)
			chat = (GameObject)Instantiate(Resources.Load("Chat", typeof(GameObject)));

		// Searching by tag first means a new AudioManager is created only while no object with
		// that tag exists; the same check guards BlackFade below.
		if (GameObject.FindGameObjectWithTag("AudioManager") == null)
			Instantiate(Resources.Load("AudioManager", typeof(GameObject)));

		if (GameObject.FindGameObjectWithTag("BlackFade") == null)
			Instantiate(Resources.Load("BlackFade", typeof(GameObject)));
	}
}
