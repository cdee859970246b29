/*
 * Shows a three-page tutorial on first launch and disables the listed buttons until it is
 * finished. Next advances the page; after the last page it stores the viewed flag in UPlayerPrefs,
 * hides the panel and re-enables the buttons, so later launches skip it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

	public GameObject tutorial;
	public Text tutorialText;

	public Button[] buttonsToDisable;

	protected int currentText;
	protected string[] tutTexts = new string[3];

	protected string tut_a = "Hi there!\nBefore playing, go ahead and unlock the starter weapon in the armory.\nYou can always purchase more coins in the armory!\n(1/3)";
	protected string tut_b = "To play with friends - create a custom lobby.\nLeaving a game before it ends will reduce earned coins by 40%.\n(2/3)";
	protected string tut_c = "Video settings are set low by default to preserve battery life.\nFeel free to raise them!\nYou can also customise controls and more in the settings menu.\n(3/3)";
	
	void Start()
	{
		bool hasViewed = UPlayerPrefs.GetBool (List.has_viewed_tut_key);
		
		if (!hasViewed) {
			tutorial.SetActive (true);

			for( int i = 0; i < buttonsToDisable.Length; i++ )
			{
				buttonsToDisable[i].interactable = false;
			}

		} else {
			tutorial.SetActive (false);
		}
		
		// Page 1 text is set even when the panel stays hidden.
		currentText = 0;

		tutTexts [0] = tut_a;
		tutTexts [1] = tut_b;
		tutTexts [2] = tut_c;
		
		tutorialText.text = tutTexts [0];
	}
	
	public void Next()
	{
		// currentText runs 0 to 2 for the pages; pressing on page 3 makes it 3, which equals
		// tutTexts.Length and ends the tutorial.
		currentText++;

		if (currentText >= tutTexts.Length) {
			UPlayerPrefs.SetBool (List.has_viewed_tut_key, true);
			tutorial.SetActive (false);

			for( int i = 0; i < buttonsToDisable.Length; i++ )
			{
				buttonsToDisable[i].interactable = true;
			}
		} else {
			tutorialText.text = tutTexts [currentText];
		}

	}
}
