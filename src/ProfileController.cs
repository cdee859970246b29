/*
 * Keeps the player name in UPlayerPrefs: text from nameInput is saved when editing ends, and empty
 * or forbidden names are replaced with a default. Start and every save raise onSaveProfile so
 * listeners such as the profile UI reload the stored name. The typed Set and Get methods are
 * protected wrappers around UPlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileController : Photon.MonoBehaviour {

	public delegate void SaveProfile ();
    public static event SaveProfile onSaveProfile;

	public InputField nameInput;

	protected string[] forbiddenNames = new string[]{ 
		"pribetix", 
		"swallows", 
		"tail",
		"dev",
		"developer",
		"swallow",
		"ta1l",
		"t4il",
		"t41l",
		"sw4llow",
		"swall0w",
		"sw4ll0w",
		"swalllow"
	};
	
	/// <summary>
	/// The listener is registered before the default check, and the event is raised afterwards so
	/// subscribers show the stored name even when no reset happened; after a reset it fires twice.
	/// </summary>
	void Start()
	{
		nameInput.onEndEdit.AddListener (SavePlayerName);
		if (IsNameNullOrEmpty ()) {
			ResetPlayerName ();
		}
		if (onSaveProfile != null) {
			onSaveProfile ();
		}
	}

	public void ResetPlayerName()
	{
		string name = "ROBOTSPLAYER";
		SavePlayerName (name);
	}
	
	public void SavePlayerName(string name)
	{
		// A name failing either test is replaced by the default, which passes both, so the reset
		// path saves once and goes no deeper.
		if (Valid (name) && !string.IsNullOrEmpty(name)) {
			string key = ProfileList.name_key;
			SetString (key, name);
			SaveNewSettings ();
		} else {
			ResetPlayerName ();
		}
	}
	
	/// <summary>
	/// Lower-cases the name and rejects it if any forbidden entry appears anywhere inside it, so
	/// "MyDevice" is rejected because it contains "dev".
	/// </summary>
	protected bool Valid(string name)
	{
		for( int i = 0; i < forbiddenNames.Length; i++ )
		{
			name = name.ToLower();
			if( name.Contains(forbiddenNames[i]) )
			{
				return false;
			}
		}
		return true;
	}

	private bool IsNameNullOrEmpty()
	{
		string name = UPlayerPrefs.GetString(ProfileList.name_key);
		if (string.IsNullOrEmpty(name)) {
			return true;
		} else {
			return false;
		}
	}

	public void SaveNewSettings()
	{
		if (onSaveProfile != null) {
			onSaveProfile ();
		}
	}
	
	protected void SetInt( string key, int value )
	{
		UPlayerPrefs.SetInt (key, value);
	}
	
	protected void SetFloat( string key, float value )
	{
		UPlayerPrefs.SetFloat (key, value);
	}
	
	protected void SetBool( string key, bool value )
	{
		UPlayerPrefs.SetBool (key, value);
	}
	
	protected void SetString( string key, string value )
	{
		UPlayerPrefs.SetString (key, value);
	}
	
	protected int GetInt( string key )
	{
		return UPlayerPrefs.GetInt (key);
	}
	
	protected float GetFloat( string key )
	{
		return UPlayerPrefs.GetFloat (key);
	}
	
	protected bool GetBool( string key )
	{
		return UPlayerPrefs.GetBool (key);
	}
	
	protected string GetString( string key )
	{
		return UPlayerPrefs.GetString (key);
	}

}
