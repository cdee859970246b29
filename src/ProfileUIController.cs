/*
 * Refreshes the name field from the stored player name each time ProfileController raises
 * onSaveProfile, listening only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileUIController : MonoBehaviour {

	public InputField nameInput;
	
	void OnEnable()
	{
		ProfileController.onSaveProfile += UpdateInterface;
	}
	
	void OnDisable()
	{
		ProfileController.onSaveProfile -= UpdateInterface;
	}

	private void UpdateInterface()
	{
		string name = GetString(ProfileList.name_key);
		nameInput.text = name;
	}
	
	protected string GetString( string key )
	{
		return UPlayerPrefs.GetString (key);
	}
}
