using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * The texts the game shows by index (alerts and popups) and the login text of the login button.
 */
public class LanguageManager : MonoBehaviour
{
    public List<string> listOfMessages = new List<string>
    {
        "You are logged in.",
        "Not enough coins.",
        "",
        "Remove all accessories?",
        "",
        "There is no room for a copy here.",
        "Unlock everything?"
    };
    public string logIn = "Log in";
    public Text logInObj;
}
