/*
 * Shows a two-question rating prompt on the fourth start, counted through UPlayerPrefs. Start
 * bumps the count and, on that start, shows the panel and disables the listed buttons. A first Yes
 * swaps in the second question; a second Yes, or any No, re-enables the buttons and hides the
 * panel, and only that second Yes opens the store page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RatingController : MonoBehaviour
{
    protected const string questionOne = "Thanks for playing! Do you like the game?";
    protected const string questionTwo = "Would you like to leave a rating? It helps development and brings more players into the game!";

    public GameObject rating;
    public Text ratingText;
    public Button[] buttonsToDisable;

    protected bool answeredFirst;
    private void Start()
    {
        // The count is read after its increment, so the prompt shows only on the start that brings
        // it to exactly 4, not on later ones.
        UPlayerPrefs.SetInt(List.times_started_for_rating_key, UPlayerPrefs.GetInt(List.times_started_for_rating_key) + 1);
        ratingText.text = questionOne;
        int timesStarted = UPlayerPrefs.GetInt(List.times_started_for_rating_key);
        if (timesStarted == 4)
        {
            rating.SetActive(true);
            for (int i = 0; i < buttonsToDisable.Length; i++)
            {
                buttonsToDisable[i].interactable = false;
            }
        }else
        {
            rating.SetActive(false);
        }

    }
    public void Yes()
    {

        if (!answeredFirst)
        {
            answeredFirst = true;
            ratingText.text = questionTwo;
        }else
        {
            for (int i = 0; i < buttonsToDisable.Length; i++)
            {
                buttonsToDisable[i].interactable = true;
            }
            rating.SetActive(false);

            Application.OpenURL("market://details?id=com.example.game");

        }


    }
    public void No()
    {
        for (int i = 0; i < buttonsToDisable.Length; i++)
        {
            buttonsToDisable[i].interactable = true;
        }
        rating.SetActive(false);
    }
}
