/*
 * Drives the main menu canvas. ShowMenu swaps the open Menu and records the screen that sat below
 * a modal one. BackToLastMenu goes back through a fixed map of build steps filled in Awake, or
 * else to that recorded screen. LateUpdate keeps two labels in step with typeOfShoe and turns the
 * Escape key into the same back step, or into an exit action on the main menu. Start must run
 * before any menu call that uses the manager scripts, because it fetches them from the scene
 * camera. Alerts store a message ID globally so AlertClickOk can pick the action, and popups close
 * themselves after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Menu shown now; the value set in the Inspector is opened in Start, and every ShowMenu call
    /// replaces it.
    /// </summary>
    public Menu CurrentMenu;
    public Animator backgroundAnimator;
    public bool READ_FROM_PROJECT_XML;
    public TypeOfShoe typeOfShoe;
    public Animator popupAnimator;
    public GameObject popObj;
    /// <summary>
    /// Any entries are switched off in Awake, so every entry must be non-null, since each one is
    /// dereferenced.
    /// </summary>
    [HideInInspector]
    public GameObject[] disabledObjects;
    /// <summary>
    /// When true, PlayOpenAnimation replays an animator that is already open through its
    /// CloseOpenTriger trigger instead of leaving it as it is.
    /// </summary>
    public bool sameButton;
    /// <summary>
    /// Created in Awake; this class only clears it when MainMenu opens and removes the menu being
    /// opened from it.
    /// </summary>
    public List<Menu> menuHistory;
    public Animator sharePictureAnimator;
    /// <summary>
    /// Maps a build-step menu name to the menu that Back returns to; filled once in Awake.
    /// </summary>
    public Dictionary<string, Menu> previousMenu;
    public GameObject priceFacebook;

    private MaterialMenager materialMenagerScript = null;
    private ModelMenager modelMenagerScript = null;
    private AudioMenager audioMenagerScript = null;
    private LanguageManager languageManagerScript = null;
    private AccessoriesMenager accessoriesMenagerScript = null;
    /// <summary>
    /// Screen that was open when a modal menu (store, options, daily reward, share text, alert)
    /// opened; it is kept while modals chain and reset when any other menu opens.
    /// </summary>
    private Menu LastMenu = null;
    Text groupNameTxt;
    Text typeOfShoeTxt;

    /// <summary>
    /// mobile ads
    /// </summary>
    public GameObject nativeHolderChooseHeels;
    public GameObject nativePrefabChooseHeels;
    public GameObject nativeHolderMainMenu;
    public GameObject nativePrefabMainMenu;
    public GameObject nativeHolderInApp;
    public GameObject nativePrefabInApp;
    public GameObject nativeHolderOptions;
    public GameObject nativePrefabOptions;
    public GameObject nativeHolderShare;
    public GameObject nativePrefabShare;

    /// <summary>
    /// LateUpdate compares the ToString() text of these values to a label, so renaming a value
    /// changes both what is shown and which group it falls into.
    /// </summary>
    public enum TypeOfShoe
    {
        Sole, Accessory, Heel, Inside, InSole, Metal, Outline, Outside
    }



    /// <summary>
    /// Runs before Start, so the back map exists before the first ShowMenu. Dictionary.Add throws
    /// on a repeated key, and a missing child name makes Find return null, so the GetComponent call
    /// after it throws.
    /// </summary>
    void Awake()
    {
        menuHistory = new List<Menu>();
        sameButton = false;
        sharePictureAnimator = null;
        if (disabledObjects != null)
        {
            for (int i = 0; i < disabledObjects.Length; i++)
            {
                disabledObjects[i].SetActive(false);
            }
        }
        previousMenu = new Dictionary<string, Menu>();
        Transform panelCanvasTransform = GameObject.Find("UiCanvasMainMenu").transform;
        previousMenu.Add("BuildMode1", panelCanvasTransform.Find("MainMenu").GetComponent<Menu>());
        previousMenu.Add("Load", panelCanvasTransform.Find("MainMenu").GetComponent<Menu>());
        previousMenu.Add("BuildMode1.5", panelCanvasTransform.Find("BuildMode1").GetComponent<Menu>());
        previousMenu.Add("BuildMode2", panelCanvasTransform.Find("BuildMode1.5").GetComponent<Menu>());
        // BuildMode3 goes back to BuildMode3.5 and BuildMode3.5 back to BuildMode2, so 3.5 sits
        // between 2 and 3 in the step order.
        previousMenu.Add("BuildMode3", panelCanvasTransform.Find("BuildMode3.5").GetComponent<Menu>());
        previousMenu.Add("BuildMode3.5", panelCanvasTransform.Find("BuildMode2").GetComponent<Menu>());
        previousMenu.Add("BuildMode4", panelCanvasTransform.Find("BuildMode3").GetComponent<Menu>());  
    }
 
    void Start()
    {
        // The ShoeStandScene/HolderCamera/SceneCamera path must exist; every manager field below
        // comes from that one camera object.
        GameObject sceneCamera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject;
        accessoriesMenagerScript = sceneCamera.GetComponent<AccessoriesMenager>();
        materialMenagerScript = sceneCamera.GetComponent<MaterialMenager>();
        audioMenagerScript = sceneCamera.GetComponent<AudioMenager>();
        languageManagerScript = sceneCamera.GetComponent<LanguageManager>();
        modelMenagerScript = sceneCamera.GetComponent<ModelMenager>();
        typeOfShoeTxt = GameObject.Find("TypeOfShoe").GetComponent<Text>();
        groupNameTxt = GameObject.Find("GroupName").GetComponent<Text>();
        // ShowMenu can use the accessories and material scripts on some transitions, so the
        // lookups above must come first.
        ShowMenu(CurrentMenu);

        // Shows the Android money panel and hides the iOS one, though the iOS price label is still
        // filled below.
        GameObject.Find("UiCanvasMainMenu").transform.Find("Panel").Find("Panel1").Find("HolderMoneyAndroid").gameObject.SetActive(true);
        GameObject.Find("UiCanvasMainMenu").transform.Find("Panel").Find("Panel1").Find("HolderMoneyIOS").gameObject.SetActive(false);

        // Resets the unlock flag and hides the remove-ads and restore buttons on every scene
        // start.
        GlobalVariables.unlockAll = false;
        GameObject.Find("UiCanvasMainMenu").transform.Find("MainMenu").Find("RemoveAdds").gameObject.SetActive(false);
        GameObject.Find("UiCanvasMainMenu").transform.Find("MainMenu").Find("Restore").gameObject.SetActive(false);
        GameObject.Find("UiCanvasMainMenu").transform.Find("Panel").Find("Panel1").Find("HolderMoneyIOS").Find("Image").Find("Price1").GetComponent<Text>().text = ZenvirixCMS.Instance.priceUnlockAll;

    }

    void LateUpdate()
    {
        // Runs only when the enum text differs from the label, so the labels are written once per
        // change. Example: typeOfShoe = Heel gives the label "Heel" and the group "OtherParts";
        // only Metal and Sole get groups of their own.
        if (typeOfShoeTxt != null && typeOfShoe.ToString() != typeOfShoeTxt.text)
        {
            typeOfShoeTxt.text = typeOfShoe.ToString();
            if (typeOfShoeTxt.text == "Metal")
            {
                groupNameTxt.text = "Metal";
            }
            else if (typeOfShoeTxt.text == "Sole")
            {
                groupNameTxt.text = "Sole";
            }
            else
            {
                groupNameTxt.text = "OtherParts";
            }

        }
        // Back key. On BuildMode1.5 a click ad action fires before going back. On BuildMode3 the
        // substance scroll is switched off first. On MainMenu, or when no menu is set, the exit
        // action starts instead.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CurrentMenu != null && CurrentMenu.name == "BuildMode1.5")
            {                
                    ShowAdd();
            }
            if (CurrentMenu != null && CurrentMenu.name != "MainMenu")
            {
                audioMenagerScript.PlayAudioClip("Button");
                if (CurrentMenu != null && CurrentMenu.name == "BuildMode3")
                {
                    materialMenagerScript.ActivateSCROLLSUBSTANCE(false);
                }
                BackToLastMenu();
            }
            else
            {
                ZenvirixCMS.Instance.StartCMSAction("Exit");
            }
        }
    }
    /// <summary>
    /// Finds the camera by name on every call rather than using the objects cached in Start.
    /// </summary>
    public void RateApp()
    {
        GameObject.Find("SceneCamera").GetComponent<GiftLogic>().VisitPage(false);
    }
    /// <summary>
    /// Forwards any action name to the CMS instance; the overload without parameters always sends
    /// "Click".
    /// </summary>
    public void ShowAdd(string what)
    {
        ZenvirixCMS.Instance.StartCMSAction(what);
    }
    public void ShowAdd()
    {
        ZenvirixCMS.Instance.StartCMSAction("Click");
    }
    public void ShowBanner()
    {
        ZenvirixCMS.Instance.ShowBanner("banner");
    }

    /// <summary>
    /// The Metal button shows if any of the four parts has metal. backShoe and frontSole may be
    /// null and are then skipped, while frontShoe and backSole are read without a check and must be
    /// set. The Accessory button shows if the shoe has an accessory material, or else if any part
    /// has an accessory.
    /// </summary>
    public void DisableMaterialButtons()
    {
        bool showMetal = false;
        bool showAccessory = false;
        if(GlobalVariables.currentShoe.backShoe != null)
        {
            if (GlobalVariables.currentShoe.backShoe.hasMetal)
            {
                showMetal = true;
            }
        }
        if (GlobalVariables.currentShoe.frontShoe.hasMetal)
        {
            showMetal = true;
        }
        if (GlobalVariables.currentShoe.backSole.hasMetal)
        {
            showMetal = true;
        }

        if (GlobalVariables.currentShoe.frontSole != null)
        {
            if (GlobalVariables.currentShoe.frontSole.hasMetal)
            {
                showMetal = true;
            }
        }

        showAccessory = GlobalVariables.currentShoe.hasAccessoryMat;

        if (!showAccessory)
        {
            if (GlobalVariables.currentShoe.backShoe != null)
            {
                if (GlobalVariables.currentShoe.backShoe.hasAccessory)
                {
                    showAccessory = true;
                }
            }
            if (GlobalVariables.currentShoe.frontShoe.hasAccessory)
            {
                showAccessory = true;
            }
            if (GlobalVariables.currentShoe.backSole.hasAccessory)
            {
                showAccessory = true;
            }

            if (GlobalVariables.currentShoe.frontSole != null)
            {
                if (GlobalVariables.currentShoe.frontSole.hasAccessory)
                {
                    showAccessory = true;
                }
            } 
        }

        // The Accessory button lives in HolderColorButtons1 and the Metal button in
        // HolderColorButtons2, matching the split in SetColorsToButtons.
        GameObject accessoryButton = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons1").Find("AccessoryButton").gameObject;
        accessoryButton.SetActive(showAccessory);

        GameObject metalButton = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons2").Find("MetalButton").gameObject;
        metalButton.SetActive(showMetal);
    }
    /// <summary>
    /// Stores the ID so AlertClickOk knows what OK means. A non-negative ID indexes the language
    /// manager's message list and hides the image. A negative ID shows the image with the login
    /// text, and -1 is the value AlertClickOk treats as a login request.
    /// </summary>
    public void ShowAlert(int messageID)
    {
        GameObject go = GameObject.Find("UiCanvasMainMenu").transform.Find("Alert").gameObject;
        ShowMenu(go.GetComponent<Menu>());
        Text msgAlert = go.transform.Find("Panel").Find("Panel").Find("Message").GetComponent<Text>();
        GlobalVariables.currentMessageID = messageID;
        if (messageID >= 0)
        {
            go.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
            msgAlert.text = languageManagerScript.listOfMessages[messageID];
        }
        else
        {
            go.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;
            msgAlert.text = languageManagerScript.logIn;
        }
    }

    /// <summary>
    /// Same alert screen with free text; the image is shown only for Facebook messages. This
    /// overload puts currentMessageID back to its start value 0, so OK then just goes back.
    /// </summary>
    public void ShowAlert(string message, bool faceBook)
    {
        GameObject go = GameObject.Find("UiCanvasMainMenu").transform.Find("Alert").gameObject;
        ShowMenu(go.GetComponent<Menu>());
        Text msgAlert = go.transform.Find("Panel").Find("Panel").Find("Message").GetComponent<Text>();
        GlobalVariables.currentMessageID = 0;
        msgAlert.text = message;
        if (faceBook)
        {
            go.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;
        }
        else
        {
            go.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
        }
    }
    public void SendMessageToCMS(string message)
    {
        ZenvirixInAppBinding.sendMessage(message);
    }
    /// <summary>
    /// Acts only when exactly two colours are given: index 0 paints Color_2 and index 1 paints
    /// Color_1. Accessory, Heel and Inside buttons sit in HolderColorButtons1 and the others in
    /// HolderColorButtons2, while Outline is ignored. Example: matName "Sole" looks up
    /// HolderColorButtons2/SoleButton, so the name must match a child button.
    /// </summary>
    public void SetColorsToButtons(string matName, List<Color> colorList)
    {
        GameObject buttonToSetColors = null;
        GameObject buttonToSetColors2 = null;
        if (matName != "Outline")
        {
            if (matName == "Accessory" || matName == "Heel" || matName == "Inside")
            {
                buttonToSetColors = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons1").Find(matName + "Button").gameObject;
            }
            else
            {
                buttonToSetColors2 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons2").Find(matName + "Button").gameObject;
            }

            if (buttonToSetColors != null)
            {
                if (colorList.Count == 2)
                {
                    buttonToSetColors.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
                    buttonToSetColors.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
                }
            }
            if (buttonToSetColors2 != null)
            {
                if (colorList.Count == 2)
                {
                    buttonToSetColors2.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
                    buttonToSetColors2.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
                }
            }
        }
    }
    /// <summary>
    /// ID 3 clears all accessories; ID 6 sends the unlock message and flags three managers to
    /// refresh; ID -1 starts Facebook login. Any other ID, or Cancel, just goes back. Alert is not
    /// in the back map, so BackToLastMenu leaves it through LastMenu.
    /// </summary>
    public void AlertClickOk(bool ok)
    {
        if (ok)
        {
            if (GlobalVariables.currentMessageID == 3)
            {
                accessoriesMenagerScript.RemoveAllAccessFromModel();
            }
            if (GlobalVariables.currentMessageID == 6)
            {
                SendMessageToCMS("unlockAll");
                materialMenagerScript.refresh = true;
                modelMenagerScript.refresh = true;
                accessoriesMenagerScript.refresh = true;
            }
            if (GlobalVariables.currentMessageID == -1)
            {
                GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<FacebookManager>().UserLogin();
            }
        }
        BackToLastMenu();
    }
    /// <summary>
    /// Closes any open popup first, so the toggle below opens it with the new text. Cancelling the
    /// pending Invoke restarts the three-second timer: two messages one second apart keep the popup
    /// up until three seconds after the second one.
    /// </summary>
    public void ShowMessageOnPopup(int message)
    {
        DisablePopUp();
        Text messageTextBox = popObj.transform.Find("Panel").Find("Message").GetComponent<Text>();
        messageTextBox.text = languageManagerScript.listOfMessages[message];      
        PlayStopAnimationPopupAlert(popupAnimator);
        CancelInvoke("DisablePopUp"); 
        Invoke("DisablePopUp", 3); 
    }
    /// <summary>
    /// Checks IsOpen before toggling, so the timed call never reopens a popup that is already
    /// closed.
    /// </summary>
    public void DisablePopUp()
    {
        if (popupAnimator.GetBool("IsOpen"))
        {
            PlayStopAnimationPopupAlert(popupAnimator);
        }
    }
    public void BackButtonClicked()
    {
        BackToLastMenu();
    }

    /// <summary>
    /// Three transitions involving BuildMode4 (to MainMenu, BuildMode3 to 4, and 4 to BuildMode3)
    /// stop the animated tint before the switch.
    /// </summary>
    public void ShowMenu(Menu menu)
    {
        if (menu != null && menu.name == "MainMenu" && CurrentMenu != null && CurrentMenu.name == "BuildMode4")
        {
            accessoriesMenagerScript.animatedTint = false;
        }
        if (menu != null && menu.name == "BuildMode4" && CurrentMenu != null && CurrentMenu.name == "BuildMode3")
        {
            accessoriesMenagerScript.animatedTint = false;
        }
        if (menu != null && menu.name == "BuildMode3" && CurrentMenu != null && CurrentMenu.name == "BuildMode4")
        {
            accessoriesMenagerScript.animatedTint = false;
        }
        if (menu != null)
        {
            if (CurrentMenu != null)
            {
                CurrentMenu.IsOpen = false;
            }
            // Opening MainMenu raises the background and empties the history.
            if (menu.name == "MainMenu")
            {
                backgroundAnimator.SetBool("IsOpen", true);
                menuHistory.Clear();
            }
            if (menuHistory.Count != 0)
            {
                for (int i = 0; i < menuHistory.Count; i++)
                {
                    Menu menuPosition = menuHistory[i];
                    if (menuPosition == menu)
                    {
                        menuHistory.Remove(menuPosition);
                    }
                }
            }
            // Only the first modal in a chain records LastMenu. Example: BuildMode3, then Options,
            // then Alert, then Back finds no map entry for Alert and shows LastMenu, BuildMode3.
            // While LastMenu is BuildMode3, each modal opened also turns the substance scroll off.
            if (menu.name == "InAppAndroid" || menu.name == "InAppIOS" || menu.name == "Options" || menu.name == "DailyReward" || menu.name == "TextShare" || menu.name == "Alert")
            {
                if (LastMenu == null)
                {
                    LastMenu = CurrentMenu;
                    Debug.Log("LAST MENU " + LastMenu.name);
                }
                if (LastMenu != null && LastMenu.name == "BuildMode3")
                {
                    materialMenagerScript.ActivateSCROLLSUBSTANCE(false);
                }
                
            }
            else
            {
                // Any menu that is not modal clears it, so the next modal records a fresh screen.
                LastMenu = null;
            }
            CurrentMenu = menu;
            CurrentMenu.gameObject.SetActive(true);
            CurrentMenu.IsOpen = true;
            // Hides the Facebook price once the FacebookLoged key exists in PlayerPrefs.
            if (CurrentMenu.name == "Options" && PlayerPrefs.HasKey("FacebookLoged"))
            {
                priceFacebook.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Build steps go back through the fixed map even when LastMenu is set. Other menus go to
    /// LastMenu, and with neither nothing changes. Example: from BuildMode4 the map gives
    /// BuildMode3, and from MainMenu nothing happens unless LastMenu is set.
    /// </summary>
    public void BackToLastMenu()
    {
        string currentMenuName = CurrentMenu.name;
        Menu menuToBack = null;
        List<string> keys = new List<string>(previousMenu.Keys);
        bool hasPreviousMenu = false;
        foreach (string key in keys)
        {
            if (key == currentMenuName)
            {
                hasPreviousMenu = true;
                menuToBack = previousMenu[key];
            }
        }
        if (hasPreviousMenu)
        {
            ShowMenu(menuToBack);
        }
        else if (LastMenu != null)
        {
            ShowMenu(LastMenu);
        }
    }

    /// <summary>
    /// Does nothing unless BuildMode2's SCROLLholder has a DisableObject with blockAnimation off,
    /// whichever animator is passed. Otherwise it activates and opens the animator, replays it when
    /// it is already open and sameButton is set, and always clears CloseScroll.
    /// </summary>
    public void PlayOpenAnimation(Animator animator)
    {
        DisableObject disableObj = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode2").Find("SCROLLholder").GetComponent<DisableObject>();
        if (disableObj != null && disableObj.blockAnimation == false)
        {
            if (!animator.gameObject.activeSelf)
            {
                animator.gameObject.SetActive(true);
            }
            if (!animator.GetBool("IsOpen"))
            {
                animator.SetBool("IsOpen", true);
            }
            else if(sameButton)
            {                
                animator.SetTrigger("CloseOpenTriger");
            }
            animator.SetBool("CloseScroll", false);         
        }
    }
    
    /// <summary>
    /// Sets both flags so the scroll closes, then resets the camera through a ModelMenager looked
    /// up afresh; that local variable shadows the cached field.
    /// </summary>
    public void CloseScroll(Animator animator)
    {
        animator.SetBool("CloseScroll", true);
        animator.SetBool("IsOpen", false);

        ModelMenager modelMenagerScript = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<ModelMenager>();

        if(modelMenagerScript != null)
        {
            modelMenagerScript.ResetCameraPosition();
        }
       
    }

    /// <summary>
    /// Reads CloseScroll rather than IsOpen: after CloseScroll the next call reopens the animator,
    /// and otherwise it closes it.
    /// </summary>
    public void PlayStopAnimation(Animator animator)
    {           
        if (animator.GetBool("CloseScroll"))
        {            
            animator.SetBool("IsOpen", true);            
        }
        else
        {
            animator.SetBool("IsOpen", false);
        }        
    }
    
    /// <summary>
    /// Records the animator in sharePictureAnimator, then toggles it the same way as a popup.
    /// </summary>
    public void PlayStopAnimationShare(Animator animator)
    {
        sharePictureAnimator = animator;
        PlayStopAnimationPopupAlert(animator);
    }

    /// <summary>
    /// Flips IsOpen, so two calls in a row return the animator to its first state.
    /// </summary>
    public void PlayStopAnimationPopupAlert(Animator animator)
    {        
        if (!animator.GetBool("IsOpen"))
        {
            animator.SetBool("IsOpen", true);
        }
        else
        {
            animator.SetBool("IsOpen", false);
        }       
    }



  
}
