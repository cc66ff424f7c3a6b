/*
 * Runs the accessory stage of a shoe customizer: the user picks a rhinestone or ribbon from a
 * scroll list, clicks the shoe mesh to place a clone, then drags, rotates, scales, copies or
 * deletes it. Placed accessories are recorded in GlobalVariables.currentShoe.accessories, keyed by
 * GameObject, with the name of the shoe part they sit on as the value; the RemoveAccessoriesFor*
 * methods use that value to drop accessories when a part is swapped out. LateUpdate eases the
 * camera field of view toward FOV and derives the zooming, zoomed and zoomIN flags from that
 * motion. It also aims the camera at the selected accessory or shoe part, turns the rotation
 * holder by the pending angle, and turns mouse input into placement. A timed tint on listed
 * materials plays when entering or leaving BuildMode4, and Start snapshots the original colors so
 * they can be restored.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Start reads both Camera and ModelMenager from this same GameObject, so the script must sit on
/// the scene camera object alongside a ModelMenager.
/// </summary>
public class AccessoriesMenager : MonoBehaviour {

    //wait for aniamation
    public bool animatedTint;
    /// <summary>
    /// Maps tint progress, timer divided by durationOfAnimation, to the lerp weight AnimateTint
    /// applies on each frame.
    /// </summary>
    public AnimationCurve startAnimationCurve;
    /// <summary>
    /// Materials tinted for BuildMode4; each entry pairs a material with the main and specular
    /// colors it is animated toward.
    /// </summary>
    public List<MaterialAndColors> materialsForTint;
    /// <summary>
    /// Start fills this with each tinted material's original _Color and _SpecColor, stored under
    /// the material's name so restore code can match entries by name. A property the material lacks
    /// keeps the default Color value.
    /// </summary>
    List<MaterialNameAndColors> materialsForTintStartValues;
    /// <summary>
    /// Seconds elapsed in the current tint run. AnimateTint advances it after applying a step, and
    /// LateUpdate resets it to 0 once it exceeds durationOfAnimation.
    /// </summary>
    float timer = 0;
    public float durationOfAnimation;
    /// <summary>
    /// CreateAccessories gives every non-ribbon accessory this material, then sets its _BaseColor
    /// from the color catalogue.
    /// </summary>
    public Material diamondMaterial;
    /// <summary>
    /// Forces RefreshScrollHolder to rebuild the list even when the accessory type has not changed.
    /// Start sets it, and each rebuild clears it.
    /// </summary>
    public bool refresh;

    private MenuManager menuManagerScript; //Reference to our MenuManager script for interaction.

    private RotationOfModel rotationOfModelScript;

    //reference to another script
    private ModelMenager modelMenagerScript;

    /// <summary>
    /// Empty, "ribbons", or anything else, which is treated as rhinestones. It selects the
    /// catalogue CreateAccessories searches and the list RefreshScrollHolder builds.
    /// </summary>
    public string typeOfAccessories;
    Camera camera;
    /// <summary>
    /// Catalogue id of the accessory chosen for placement, or -1 when none is chosen. LateUpdate
    /// creates new accessories only while it is not -1, and the one-time tutorial waits for the
    /// first id other than -1.
    /// </summary>
    public int idOfAccessories;
    public bool playedTutorial = false;

    /// <summary>
    /// Shared by LateUpdate placement and DisableRotation(Vector3), which overwrites it with its
    /// own raycast result.
    /// </summary>
    RaycastHit hit = new RaycastHit();
    /// <summary>
    /// Mouse position at the last press on an accessory or at the last successful drag step. A held
    /// mouse moves the accessory only after the pointer has moved away from it.
    /// </summary>
    Vector3 lastPosition;

    /// <summary>
    /// Accessory currently being created, copied or dragged. ChangeAccesoriesPosition moves this
    /// field's object rather than a parameter, and mouse release clears it.
    /// </summary>
    GameObject currentAccessories;
    /// <summary>
    /// Selected accessory that the arrow, rotate, scale, copy and delete controls act on and that
    /// the camera follows while zoomed. LateUpdate clears it once a zoom-out has settled.
    /// </summary>
    GameObject lastSelectedAccess;

    /// <summary>
    /// The controls panel and the selection ring receive the same IsOpen and Selected bools, so
    /// they open, close and highlight together.
    /// </summary>
    Animator menuForControls;
    Animator selectRing;

    /// <summary>
    /// LateUpdate moves this ring holder over the selected accessory on frames where the view is
    /// zoomed or zooming.
    /// </summary>
    GameObject selectedHolder;
    public Slider rotateSlider;
    public Slider scaleSlider; //slider for scale model Accesoraries
    /// <summary>
    /// Slider value at which the last rotation was applied. Rotation is applied as the change since
    /// this value, so it is set to 0.5 whenever the slider is reset to 0.5, which leaves the
    /// accessory unturned.
    /// </summary>
    float lastRotateSliderValue = 0;

    /// <summary>
    /// Look-at targets for camera easing. Start overwrites the first five with children of the
    /// Centers object under RotationHolder, so they turn together with the model.
    /// </summary>
    public GameObject center;
    public GameObject centarOfBackShoe;
    public GameObject centarOfBackSole;
    public GameObject centarOfFrontShoe;
    public GameObject centarOfFrontSole;
    public GameObject centarOfFrontShoeBoot;

    /// <summary>
    /// Once Start has run, these hold bit masks, not layer indexes, and are passed as masks
    /// straight to Physics.Raycast.
    /// </summary>
    public int modelLayer = 0;
    public int accessoriesLayer = 0;
    public int uiLayer;
    public int disableRotationLayer = 0;

    /// <summary>
    /// Start sets this true. While it is true, LateUpdate ignores mouse picking and placement.
    /// DisableAccessoriesSelection toggles it.
    /// </summary>
    public bool disableSelection;

    /// <summary>
    /// Point the camera looks at while an accessory is selected; each frame it is eased toward the
    /// accessory when zooming in and toward the center when zooming out.
    /// </summary>
    public Vector3 startFocusAccesPosition;
    /// <summary>
    /// Eased look-at point and its target for shoe-part focus. SetFocus sets both from the part
    /// centers, and LateUpdate lerps the first toward the second.
    /// </summary>
    public Vector3 startFocusModelPosition;
    public Vector3 endFocusModelPosition;
    /// <summary>
    /// Field-of-view targets written into FOV by Zoom and Start; LateUpdate eases the camera toward
    /// whichever one is current.
    /// </summary>
    public int zoomINBoot = 32;
    public int zoomOUTBoot = 58;

    public int zoomINShoe = 17;
    public int zoomOUTShoe = 28;

    /// <summary>
    /// Zoom overwrites this on every call: 30 for a boot with a large front in BuildMode4, 17 for
    /// anything else in BuildMode4, and 7 in any other menu.
    /// </summary>
    public int zoomINAccessory = 7;
    public int zoomOUTAccessory = 28;

    /// <summary>
    /// Part name from the previous SetFocus call, or empty before the first call. A change in it
    /// decides where model focus easing restarts.
    /// </summary>
    string previousType;
    /// <summary>
    /// When true and no accessory is selected, the camera follows the shoe part named by
    /// ModelMenager.partOfShoe, and Zoom uses the shoe and boot field-of-view values instead of the
    /// accessory ones.
    /// </summary>
    bool modelFocus = false;

    Quaternion endRotation;
    /// <summary>
    /// Degrees the rotation holder still has to turn about its Y axis, set by GetAngleOfRotation.
    /// The sign gives the direction, and LateUpdate spends it at 100 degrees per second.
    /// </summary>
    public float angle = 0;

    /// <summary>
    /// Target field of view; the camera's actual value trails it through per-frame lerping in
    /// LateUpdate.
    /// </summary>
    public float FOV;

    /// <summary>
    /// zoomed: FOV has been reached and the last motion narrowed the view. zooming: the camera is
    /// still more than 0.1 from FOV. zoomIN: the last eased step narrowed the view. LateUpdate
    /// rewrites all three while it runs.
    /// </summary>
    public bool zoomed = false;
    public bool zooming = false;
    public bool zoomIN = false;

    /// <summary>
    /// Sprite lookups keyed by sprite asset name. RefreshScrollHolder matches these keys against
    /// catalogue accessory names.
    /// </summary>
    Dictionary<string, Sprite> rhineStonesSprites;
    Dictionary<string, Sprite> ribbonSprites;

    public GameObject rotationHolder;

    ParticleSystem glitter;

    // Use this for initialization
    void Start () {
        // Found once and kept stopped until AnimateTint starts the shading run.
        glitter = GameObject.Find("Glitter").GetComponent<ParticleSystem>();
        glitter.Stop();

        animatedTint = true;
        materialsForTintStartValues = new List<MaterialNameAndColors>();

        // Record original colors before any tinting happens, so ResetTint and the reverse
        // animation have values to return to.
        foreach (MaterialAndColors mAC in materialsForTint)
        {
            MaterialNameAndColors materialOCN = new MaterialNameAndColors();
            
            if (mAC.material.HasProperty("_Color"))
            {
                materialOCN.mainColor = mAC.material.GetColor("_Color");
            }

            if (mAC.material.HasProperty("_SpecColor"))
            {
                materialOCN.specularColor = mAC.material.GetColor("_SpecColor");
            }

            materialOCN.material = mAC.material.name;

            materialsForTintStartValues.Add(materialOCN);
        }

        rhineStonesSprites = new Dictionary<string, Sprite>();

        // Dictionary.Add throws on a duplicate key, so every sprite in each Resources folder needs
        // a unique name for Start to finish.
        Sprite[] resources = Resources.LoadAll<Sprite>("Textures/RhineStones");

        foreach (Sprite res in resources)
        {
            rhineStonesSprites.Add(res.name, res);
        }

        ribbonSprites = new Dictionary<string, Sprite>();

        resources = Resources.LoadAll<Sprite>("Textures/Ribbons");

        foreach (Sprite res in resources)
        {
            ribbonSprites.Add(res.name, res);
        }

        idOfAccessories = -1;

        playedTutorial = false;

        zoomed = false;
        zooming = false;
        zoomIN = false;

        // Start at the shoe zoom-out field of view, which is 28 by default.
        FOV = zoomOUTShoe;

        refresh = true;

        // Resolved once here and reused each frame; the ring holder sits under
        // RotationHolder/Decorations alongside the placed accessories.
        selectedHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("SelectedHolder").gameObject;

        menuForControls = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("Controls").GetComponent<Animator>();
        selectRing = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("SelectedHolder").Find("Selected").GetComponent<Animator>();

        menuManagerScript = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();

        lastRotateSliderValue = rotateSlider.value;

        camera = gameObject.GetComponent<Camera>();

        // The center markers are children of RotationHolder, so their world positions change as
        // the model turns. Code that reads them takes fresh positions each time.
        GameObject centers = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Centers").gameObject;

        center = centers.transform.Find("Center").gameObject;
        centarOfBackShoe = centers.transform.Find("CentarOfBackShoe").gameObject;
        centarOfBackSole = centers.transform.Find("CentarOfBackSole").gameObject;
        centarOfFrontShoe = centers.transform.Find("CentarOfFrontShoe").gameObject;
        centarOfFrontSole = centers.transform.Find("CentarOfFrontSole").gameObject;

        previousType = string.Empty;

        // Aim at the model center before any easing has a target.
        camera.transform.LookAt(center.transform.position);

        rotationHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").gameObject;

        // All three focus points start at the center, so the first easing frames have no offset to
        // move across.
        startFocusAccesPosition = center.transform.position;
        startFocusModelPosition = center.transform.position;
        endFocusModelPosition = center.transform.position;

        // Placement stays off until DisableAccessoriesSelection(false) is called.
        disableSelection = true;

        hit = new RaycastHit();

        endRotation = new Quaternion(0, 1, 0, 0);

        // Replaces the shared accessory dictionary, so no accessories from before this Start are
        // kept.
        GlobalVariables.currentShoe.accessories = new Dictionary<GameObject, string>();

        //Layers
        modelLayer = 1 << 11; //Model layer
        uiLayer = 1 << 5; //UI layer
        accessoriesLayer = 1 << 10; //accessories
        
        // RotationOfModel is taken from RotationHolder and ModelMenager from this GameObject;
        // later code uses both without null checks.
        rotationOfModelScript = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").GetComponent<RotationOfModel>(); modelMenagerScript = gameObject.GetComponent<ModelMenager>();

        lastSelectedAccess = null;
    }


    #region AccessoriesButton

    /// <summary>
    /// Steps the selection through the accessory keys in dictionary order and wraps at both ends.
    /// If nothing is selected, or the selection is not a key, the search leaves i equal to Count.
    /// Left then picks the last item, and right overflows to index 0. With three items and the
    /// first selected, left gives -1, which wraps to 2.
    /// </summary>
    public void MoveLeft(bool left)
    {
        // The keys are copied into a list so they can be addressed by index.
        List<GameObject> accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);

        if (GlobalVariables.currentShoe.accessories.Count > 0)
        {
            int i = 0;
        
            foreach (GameObject acc in accessories)
            {
                if (acc == lastSelectedAccess)
                {
                    break;
                }

                i++;
            }

            if (left)
            {
                i--;

                if (i < 0)
                {
                    i = accessories.Count - 1;
                }
            }
            else
            {
                i++;

                if (i > accessories.Count - 1)
                {
                    i = 0;
                }
            }

            lastSelectedAccess = accessories[i];

            // Keep the chosen catalogue id, the scroll list contents and its highlight in step
            // with the new selection.
            idOfAccessories = lastSelectedAccess.GetComponent<AccessoriesDescription>().idOfAccessoires;
            RefreshScrollHolder(lastSelectedAccess.GetComponent<AccessoriesDescription>().typeOfAccessories);
            RefreshSelect();

            // Both values are reset together, so the next slider move rotates from zero instead of
            // jumping by an old offset.
            lastRotateSliderValue = 0.5f;
            rotateSlider.value = 0.5f;
            // The scale slider reflects the accessory's x scale; ScaleCurrentAccess applies scales
            // uniformly.
            scaleSlider.value = lastSelectedAccess.transform.localScale.x;

            // Stores in angle the horizontal turn needed to bring this accessory toward the
            // camera; LateUpdate then spends it by rotating the holder.
            GetAngleOfRotation(lastSelectedAccess.transform);

        }
    }

    /// <summary>
    /// Deletes the selected accessory, not the most recently added one. It runs only when something
    /// is selected and the dictionary is not empty.
    /// </summary>
    public void RemoveLastAccessory()
    {
        if (GlobalVariables.currentShoe.accessories.Count != 0 && lastSelectedAccess != null)
        {
            List<GameObject> accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);
            
            // The only remaining accessory is about to go, so drop model focus and zoom out first.
            if (accessories.Count == 1)
            {
                modelFocus = false;
                Zoom(false);
            }

            // Falls back to the last key's name if the selection is not found among the keys.
            string objName = accessories[accessories.Count - 1].name;

            int i = 0;
            foreach (GameObject acc in accessories)
            {
                if (acc == lastSelectedAccess)
                {
                    objName = accessories[i].name;
                    break;
                }

                i++;
            }

            // Remove the dictionary entry, then find and destroy the scene object by name under
            // Created.
            GlobalVariables.currentShoe.accessories.Remove(lastSelectedAccess);
            GameObject createdStuff = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
            GameObject gameOb = createdStuff.transform.Find(objName).gameObject;

            // Model focus easing restarts from where the deleted accessory stood.
            startFocusModelPosition = gameOb.transform.position;

            // DestroyObject is the older alias of Object.Destroy; the object stays in the scene
            // until the end of the frame.
            DestroyObject(gameOb);

            GlobalVariables.currentShoe.DeleteRefToRightLeft();

            accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);
            
            // Select the last remaining key and sync the id, list and highlight to it.
            if (accessories.Count > 0)
            {
                lastSelectedAccess = accessories[accessories.Count - 1];
                idOfAccessories = lastSelectedAccess.GetComponent<AccessoriesDescription>().idOfAccessoires;
                RefreshScrollHolder(lastSelectedAccess.GetComponent<AccessoriesDescription>().typeOfAccessories);
                RefreshSelect();
            }
            else
            {
                // No accessories are left, so clear the chosen id and the module button images,
                // and reset the accessory material flag.
                ClearNameOfAccessories();
                GlobalVariables.currentShoe.hasAccessoryMat = false;
            }
        }
    }

    /// <summary>
    /// Only asks MenuManager to show alert 3 when accessories exist; this method removes nothing
    /// itself.
    /// </summary>
    public void RemoveAllAccess()
    {
        if (GlobalVariables.currentShoe.accessories.Count != 0)
        {
            menuManagerScript.ShowAlert(3);
        }
    }

    public void RemoveAllAccessFromModel()
    {
        // Keys are copied first because DeleteAccessoriesFromModelAndList removes dictionary
        // entries, and changing a Dictionary while enumerating its Keys throws.
        List<GameObject> accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);
        
        foreach (GameObject acc in accessories)
        {
            DeleteAccessoriesFromModelAndList(acc);
        }

        // With model focus off, Zoom(false) picks the accessory zoom-out field of view for the
        // current shoe type.
        modelFocus = false;
        Zoom(false);

        ClearNameOfAccessories();
        GlobalVariables.currentShoe.DeleteRefToRightLeft();
        GlobalVariables.currentShoe.hasAccessoryMat = false;
    }

    /// <summary>
    /// Places a duplicate beside the selected accessory. It tests four points offset from the child
    /// renderer's bounds center: one width right, one width left, one height up and one height
    /// down. The first point whose camera ray hits a placeable model surface, with no accessory hit
    /// along the same ray, is used. For a center x of 0.2 and a width of 0.05, the right and left
    /// tests use x 0.25 and 0.15.
    /// </summary>
    public void CopyCurrentAccessory()
    {
        if (lastSelectedAccess != null)
        {
            Vector3 boundsCenter = lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().bounds.center;

            float boundsX = lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().bounds.size.x;
            float boundsY = lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().bounds.size.y;

            Vector3 rightBounds = boundsCenter;
            Vector3 leftBounds = boundsCenter;
            Vector3 upBounds = boundsCenter;
            Vector3 downBounds = boundsCenter;

            rightBounds.x = boundsCenter.x + boundsX;
            leftBounds.x = boundsCenter.x - boundsX;
            upBounds.y = boundsCenter.y + boundsY;
            downBounds.y = boundsCenter.y - boundsY;

            RaycastHit hitPosition = new RaycastHit();
            Transform par = lastSelectedAccess.transform;
            bool canCreateCopy = false;

            // Each test projects the world point to the screen and casts a ray back through that
            // pixel. hitPosition keeps the model hit from the first test that succeeds, but a test
            // that hits the model and then fails a later check still overwrites it.
            if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(rightBounds)), out hitPosition, Mathf.Infinity, modelLayer) && CanSetAccessories(hitPosition) && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(rightBounds)), Mathf.Infinity, accessoriesLayer))
            {
                canCreateCopy = true;
            }
            else if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(leftBounds)), out hitPosition, Mathf.Infinity, modelLayer) && CanSetAccessories(hitPosition) && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(leftBounds)), Mathf.Infinity, accessoriesLayer))
            {
                canCreateCopy = true;
            }
            else if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(upBounds)), out hitPosition, Mathf.Infinity, modelLayer) && CanSetAccessories(hitPosition) && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(upBounds)), Mathf.Infinity, accessoriesLayer))
            {
                canCreateCopy = true;
            }
            else if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(downBounds)), out hitPosition, Mathf.Infinity, modelLayer) && CanSetAccessories(hitPosition) && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(downBounds)), Mathf.Infinity, accessoriesLayer))
            {
                canCreateCopy = true;
            }

            if (canCreateCopy)
            {
                Transform parentOfAccessories = lastSelectedAccess.transform.parent;
                // Instantiate copies the transform and components; the name and parent are set
                // below, because the clone gets a "(Clone)" name and no parent.
                currentAccessories = Instantiate(lastSelectedAccess);
                int index = -1;

                // The new suffix is one more than the highest numeric suffix among keys whose
                // names contain the selected accessory's prefix. With Star_0 and Star_2 present,
                // the copy becomes Star_3. int.Parse throws if a matching name has no number after
                // its underscore.
                List<GameObject> accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);

                foreach (GameObject acc in accessories)
                {
                    if (acc.name.Contains(lastSelectedAccess.name.Split('_')[0]))
                    {
                        int currentIndex = int.Parse(acc.name.Split('_')[1]);

                        if (currentIndex > index)
                        {
                            index = currentIndex;
                        }
                    }
                }

                index++;

                currentAccessories.name = lastSelectedAccess.name.Split('_')[0] + "_" + index.ToString();

                // Parent first, then ChangeAccesoriesPosition moves currentAccessories, which is
                // now the clone, onto the hit point and records it in the dictionary under the hit
                // part's name.
                currentAccessories.transform.SetParent(parentOfAccessories);
                ChangeAccesoriesPosition(hitPosition);

                // ChangeAccesoriesPosition has already aimed the clone's forward into the surface,
                // so only the original's scale and z roll are carried over.
                currentAccessories.transform.localScale = par.localScale;
                Vector3 rotation = currentAccessories.transform.eulerAngles;
                rotation.z = lastSelectedAccess.transform.rotation.eulerAngles.z;
                currentAccessories.transform.eulerAngles = rotation;

                lastSelectedAccess = currentAccessories;
                lastSelectedAccess.transform.GetChild(0).GetComponent<Animation>().Play("AccessoriesShow");
            }
            else
            {
                // None of the four spots was free, so MenuManager shows popup message 5 instead.
                menuManagerScript.ShowMessageOnPopup(5);
            }
        }
    }

    /// <summary>
    /// Slider callback that turns the selected accessory about its local z axis by the slider
    /// change times 360 degrees, so the full slider range is one turn. Moving from 0.5 to 0.75
    /// turns it by 90 degrees. Nothing happens unless the selection is a dictionary key.
    /// </summary>
    public void RotateCurrentAccess()
    {
        GlobalVariables.currentShoe.DeleteRefToRightLeft();

        float difference = rotateSlider.value - lastRotateSliderValue;

        if (lastSelectedAccess != null)
        {
            List<GameObject> accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);

            foreach (GameObject acc in accessories)
            {
                if (acc == lastSelectedAccess)
                {
                    acc.transform.Rotate(new Vector3(0, 0, 1), difference * 360, Space.Self);

                    lastRotateSliderValue = rotateSlider.value;
                }
            }
        }
    }

    /// <summary>
    /// Slider callback that sets the selected accessory to a uniform scale equal to the slider
    /// value; a value of 1.2 gives (1.2, 1.2, 1.2). It applies only when the selection is a
    /// dictionary key.
    /// </summary>
    public void ScaleCurrentAccess()
    {
        GlobalVariables.currentShoe.DeleteRefToRightLeft();

        if (lastSelectedAccess != null)
        {
            List<GameObject> accessories = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);

            foreach (GameObject acc in accessories)
            {
                if (acc == lastSelectedAccess)
                {
                    Vector3 newscale = new Vector3(scaleSlider.value, scaleSlider.value, scaleSlider.value);
                    
                    acc.transform.localScale = newscale;
                }
            }
        }
    }

    /// <summary>
    /// Removes the dictionary entry, then destroys the child of Created that has the same name.
    /// With no such child, the .gameObject access throws.
    /// </summary>
    public void DeleteAccessoriesFromModelAndList(GameObject ac)
    {
        if (ac != null && GlobalVariables.currentShoe.accessories.Count != 0)
        {
            string name = ac.name;

            GlobalVariables.currentShoe.accessories.Remove(ac);
            GameObject createdStuff = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
            GameObject gameOb = createdStuff.transform.Find(name).gameObject;

            DestroyObject(gameOb);
        }
    }

    #endregion


    /// <summary>
    /// Toggles whether the camera follows the current shoe part and which field-of-view set Zoom
    /// uses.
    /// </summary>
    public void SetModelFocus(bool focus)
    {
        modelFocus = focus;
    }

    /// <summary>
    /// Puts both model focus points on the center, so focus easing has no distance to cover.
    /// </summary>
    public void ResetPositionsOfCenters()
    {
        startFocusModelPosition = center.transform.position;
        endFocusModelPosition = center.transform.position;
    }

    //set the postion where the camera should focus on at the start of the animation
    public void SetFocus(string nameOfPart)
    {
        // On the first call, accessory focus starts where model focus was heading and model focus
        // starts from the center.
        if (previousType == string.Empty)
        {
            startFocusAccesPosition = endFocusModelPosition;
            startFocusModelPosition = center.transform.position;
        }
        else
        {
            // On a change of part, model focus restarts from the previous part's center. On the
            // same part, the start point is left alone so easing continues, and an unknown
            // previous name also changes nothing.
            if (nameOfPart != previousType)
            {
                switch (previousType)
                {
                    case "backShoes":
                        startFocusModelPosition = centarOfBackShoe.transform.position;
                        break;
                    case "frontShoes":
                        startFocusModelPosition = centarOfFrontShoe.transform.position;
                        break;
                    case "backSoles":
                        startFocusModelPosition = centarOfBackSole.transform.position;
                        break;
                    case "frontSoles":
                        startFocusModelPosition = centarOfFrontSole.transform.position;
                        break;
                }
            }
        }

        // The target becomes the new part's current center. An unrecognised name keeps the old
        // target. LateUpdate calls this on each model-focus frame, and that keeps the target on
        // the part while the holder turns.
        switch (nameOfPart)
        {
            case "backShoes":
                endFocusModelPosition = centarOfBackShoe.transform.position;
                break;
            case "frontShoes":
                endFocusModelPosition = centarOfFrontShoe.transform.position;
                break;
            case "backSoles":
                endFocusModelPosition = centarOfBackSole.transform.position;
                break;
            case "frontSoles":
                endFocusModelPosition = centarOfFrontSole.transform.position;
                break;
        }

        previousType = nameOfPart;

        // When the view is neither zoomed nor zooming, easing restarts from the center no matter
        // which part was chosen.
        if (!zoomed && !zooming)
        {
            startFocusModelPosition = center.transform.position;
        }
    }

    /// <summary>
    /// Drops the selection; LateUpdate then closes the controls and stops following the accessory.
    /// </summary>
    public void ClearCurrentAccessory()
    {
        lastSelectedAccess = null;
    }

    /// <summary>
    /// Resets the chosen id to -1, shows both module buttons' start images and hides their selected
    /// images. RefreshSelect then clears the highlight on each list item whose id is not -1.
    /// </summary>
    public void ClearNameOfAccessories()
    {
        idOfAccessories = -1;

        Image rhinestoneSelectedImage = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("Selected").GetComponent<Image>();
        Image ribbonSelectedImage = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("Selected").GetComponent<Image>();

        GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("StartImage").gameObject.SetActive(true);
        rhinestoneSelectedImage.enabled = false;

        GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("StartImage").gameObject.SetActive(true);
        ribbonSelectedImage.enabled = false;

        RefreshSelect();
    }

    private void OnApplicationQuit()
    {
        // If the app quits during BuildMode4, the tinted material colors are put back to their
        // snapshot.
        if (menuManagerScript.CurrentMenu.name == "BuildMode4")
        {
            ResetTint();
        }
    }

    /// <summary>
    /// Instant form of the reverse tint. Shadows return to the single shadow, the glow turns off,
    /// and each tinted material's colors are set straight to the Start snapshot. A material with no
    /// snapshot entry by name gets default Color values.
    /// </summary>
    public void ResetTint()
    {
        GameObject.Find("Shadow").GetComponent<Renderer>().enabled = true;
        GameObject.Find("ShadowRight").GetComponent<Renderer>().enabled = false;
        GameObject.Find("ShadowLeft").GetComponent<Renderer>().enabled = false;
        GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled = false;

        GlobalVariables.currentShoe.ShowReferentOfOriginalModels(true);

        foreach (MaterialAndColors mAC in materialsForTint)
        {
            MaterialNameAndColors materialOCN = new MaterialNameAndColors();

            foreach (MaterialNameAndColors mOCN in materialsForTintStartValues)
            {
                if (mAC.material.name == mOCN.material)
                {
                    materialOCN = mOCN;
                    break;
                }
            }

            if (mAC.material.HasProperty("_Color"))
            {
                Color color = mAC.material.GetColor("_Color");
                // Multiplying the channels by 255 and dividing back leaves the snapshot color
                // unchanged, so the material receives exactly the stored value.
                Vector4 vec = new Vector4(color.r * 255, color.g * 255, color.b * 255, color.a * 255);

                Color cColor = materialOCN.mainColor;
                
                Vector4 cVec  = new Vector4(cColor.r * 255, cColor.g * 255, cColor.b * 255, cColor.a * 255);
                
                vec = cVec;
                
                cColor = new Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);
                
                mAC.material.SetColor("_Color", cColor);
            }

            if (mAC.material.HasProperty("_SpecColor"))
            {
                Color color = mAC.material.GetColor("_SpecColor");
                Vector4 vec = new Vector4(color.r * 255, color.g * 255, color.b * 255, color.a * 255);

                Color cColor = materialOCN.specularColor;

                Vector4 cVec = new Vector4(cColor.r * 255, cColor.g * 255, cColor.b * 255, cColor.a * 255);

                vec = cVec;

                cColor = new Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);

                mAC.material.SetColor("_SpecColor", cColor);
            }
        }
    }

    /// <summary>
    /// Applies one frame of the tint run. Progress p is timer divided by durationOfAnimation, and
    /// each color is lerped from its current value toward the target by the curve's weight at p.
    /// Each frame starts from the previous frame's result, so the steps compound: a weight of 0.1
    /// on two frames covers 10% and then 10% of the rest, 19% in total. durationOfAnimation must
    /// not be 0.
    /// </summary>
    public void AnimateTint(bool shade)
    {
        float animationPosition = timer / durationOfAnimation;

        if (shade == true)
        {
            // Shading on: start the glitter, call the shoe's left/right reference copy, hide the
            // original models, switch to the side shadows and show the glow.
            glitter.Play();

            GlobalVariables.currentShoe.CopyRefsToLeftRight();
            GlobalVariables.currentShoe.ShowReferentOfOriginalModels(false);
            
            GameObject.Find("Shadow").GetComponent<Renderer>().enabled = false;
            GameObject.Find("ShadowRight").GetComponent<Renderer>().enabled = true;
            GameObject.Find("ShadowLeft").GetComponent<Renderer>().enabled = true;
            GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled = true;

            foreach (MaterialAndColors mAC in materialsForTint)
            {
                if (mAC.material.HasProperty("_Color"))
                {
                    Color color = mAC.material.GetColor("_Color");
                    // Lerping channels scaled to 0 to 255 and then scaling back gives the same
                    // color as lerping in 0 to 1.
                    Vector4 vec = new Vector4(color.r * 255, color.g * 255, color.b * 255, color.a * 255);

                    Color cColor = mAC.mainColor;
                    Vector4 cVec = new Vector4(cColor.r * 255, cColor.g * 255, cColor.b * 255, cColor.a * 255);

                    vec = Vector4.Lerp(vec, cVec, startAnimationCurve.Evaluate(animationPosition));
                    cColor = new Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);

                    mAC.material.SetColor("_Color", cColor);
                }

                if (mAC.material.HasProperty("_SpecColor"))
                {
                    Color color = mAC.material.GetColor("_SpecColor");
                    Vector4 vec = new Vector4(color.r * 255, color.g * 255, color.b * 255, color.a * 255);

                    Color cColor = mAC.specularColor;
                    Vector4 cVec = new Vector4(cColor.r * 255, cColor.g * 255, cColor.b * 255, cColor.a * 255);

                    vec = Vector4.Lerp(vec, cVec, startAnimationCurve.Evaluate(animationPosition));
                    cColor = new Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);

                    mAC.material.SetColor("_SpecColor", cColor);
                }
            }
        }
        else
        {
            // Shading off: stop the glitter, restore the single shadow and original models, and
            // ease each color back toward its Start snapshot.
            glitter.Stop();

            GameObject.Find("Shadow").GetComponent<Renderer>().enabled = true;
            GameObject.Find("ShadowRight").GetComponent<Renderer>().enabled = false;
            GameObject.Find("ShadowLeft").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled = false;

            GlobalVariables.currentShoe.ShowReferentOfOriginalModels(true);

            foreach (MaterialAndColors mAC in materialsForTint)
            {
                MaterialNameAndColors materialOCN = new MaterialNameAndColors();

                // Snapshot entries are matched by material name; with no match, the target stays
                // at the default Color values.
                foreach (MaterialNameAndColors mOCN in materialsForTintStartValues)
                {
                    if (mAC.material.name == mOCN.material)
                    {
                        materialOCN = mOCN;
                        break;
                    }
                }

                if (mAC.material.HasProperty("_Color"))
                {
                    Color color = mAC.material.GetColor("_Color");
                    Vector4 vec = new Vector4(color.r * 255, color.g * 255, color.b * 255, color.a * 255);

                    Color cColor = materialOCN.mainColor;
                    Vector4 cVec = new Vector4(cColor.r * 255, cColor.g * 255, cColor.b * 255, cColor.a * 255);

                    vec = Vector4.Lerp(vec, cVec, startAnimationCurve.Evaluate(animationPosition));
                    cColor = new Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);

                    mAC.material.SetColor("_Color", cColor);
                }

                if (mAC.material.HasProperty("_SpecColor"))
                {
                    Color color = mAC.material.GetColor("_SpecColor");
                    Vector4 vec = new Vector4(color.r * 255, color.g * 255, color.b * 255, color.a * 255);

                    Color cColor = materialOCN.specularColor;
                    Vector4 cVec = new Vector4(cColor.r * 255, cColor.g * 255, cColor.b * 255, cColor.a * 255);

                    vec = Vector4.Lerp(vec, cVec, startAnimationCurve.Evaluate(animationPosition));
                    cColor = new Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);

                    mAC.material.SetColor("_SpecColor", cColor);
                }
            }
        }

        // The timer advances after the colors are applied, so the first frame of a run uses
        // progress 0.
        timer += Time.deltaTime;
    }

    void LateUpdate () {

        // The rhinestone tutorial animation starts once, on the first frame that has a chosen
        // accessory.
        if(idOfAccessories != -1 && playedTutorial == false)
        {
            GameObject.Find("RhineStoneTutorial").GetComponent<Animator>().SetBool("PlayTutorial", true);
            playedTutorial = true;
        }

        // While a tint run is active and within its duration, the current menu picks the direction
        // on each frame: toward tint colors in BuildMode4, and back toward the snapshot elsewhere.
        if (!animatedTint)
        {
            if (timer <= durationOfAnimation)
            {
                if (menuManagerScript.CurrentMenu.name == "BuildMode4")
                {
                    AnimateTint(true);
                }

                if (menuManagerScript.CurrentMenu.name != "BuildMode4")
                {
                    AnimateTint(false);
                }
            }
        }

        // Ends the run. This also resets the timer whenever it has grown past the duration for any
        // reason.
        if (timer > durationOfAnimation)
        {
            animatedTint = true;
            timer = 0;
        }

        // Eases the field of view by deltaTime times 4 of the remaining gap on each frame. At 60
        // fps, going from 28 toward 7 moves about 21 × 4/60 ≈ 1.4 degrees on the first frame.
        // Within 0.1 of FOV, the camera counts as settled.
        if(Mathf.Abs( camera.fieldOfView - FOV) > 0.1f)
        {
            float previousFOV = camera.fieldOfView;
            camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, FOV, Time.deltaTime * 4);

            // The direction of this frame's step sets zoomIN, so a zoom-out clears it on its first
            // frame.
            if(previousFOV > camera.fieldOfView)
            {
                zoomIN = true;
            }
            else
            {
                zoomIN = false;
            }
            
            zooming = true;
        }
        else
        {
            // Once settled, zoomed is true only if the last motion narrowed the view; zoomIN keeps
            // its value until the next motion.
            zooming = false;

            if(zoomIN == true)
            {
                zoomed = true;
            }
            else
            {
                zoomed = false;
            }
        }
        // The idle camera animation runs whenever the last motion was not a zoom-in.
        if (zoomIN == false && !camera.GetComponent<Animation>().IsPlaying("CameraIdle"))
        {
            camera.GetComponent<Animation>().Play("CameraIdle");
        }

        if (lastSelectedAccess != null)
        {
            // With a selection on screen, stop idling, open the controls if their parent is
            // active, and fit the ring to the accessory.
            if (zoomed || zooming)
            {
                camera.GetComponent<Animation>().Stop("CameraIdle");
                if (menuForControls.transform.parent.gameObject.activeSelf && menuForControls.GetBool("IsOpen") == false)
                {
                    menuForControls.SetBool("IsOpen", true);
                    selectRing.SetBool("IsOpen", true);
                }

                // LookAt points the ring's +Z at the camera. The 180-degree turn about X reverses
                // it, so Translate along local -Z moves the ring 0.5 units toward the camera, in
                // front of the accessory.
                selectedHolder.transform.position = lastSelectedAccess.transform.position;
                selectedHolder.transform.LookAt(camera.transform.position);
                selectedHolder.transform.Rotate(new Vector3(1, 0, 0), 180);
                selectedHolder.transform.Translate(0, 0, -0.5f);

                // The ring is 0.1 larger than the accessory on each axis, so a scale of 1 gives
                // 1.1.
                Vector3 tScale = lastSelectedAccess.transform.localScale;
                tScale.x += 0.1f;
                tScale.y += 0.1f;
                tScale.z += 0.1f;

                selectedHolder.transform.localScale = tScale;
            }

            if (!GlobalVariables.disableGUI)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The highlight turns on for a press only when the pointer is away from the
                    // last recorded press or drag position, and mouse release turns it off.
                    if (lastPosition != Input.mousePosition)
                    {
                        menuForControls.SetBool("Selected", true);
                        selectRing.SetBool("Selected", true);
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    menuForControls.SetBool("Selected", false);
                    selectRing.SetBool("Selected", false);
                }
            }
        }
        else
        {
            // Without a selection, the controls and ring are closed whenever their panel is
            // active.
            if(menuForControls.transform.parent.gameObject.activeSelf == true)
            {
                menuForControls.SetBool("IsOpen", false);
                selectRing.SetBool("IsOpen", false);
            }
        }

        // Fully zoomed out means nothing is being edited, so the controls close even if a
        // selection exists.
        if(zoomed == false && zooming == false && menuForControls.transform.parent.gameObject.activeSelf == true)
        {
            menuForControls.SetBool("IsOpen", false);
            selectRing.SetBool("IsOpen", false);
        }

        // During a zoom-out, model focus is sent back to the center.
        if (!zoomIN && zooming && !zoomed)
        {
            endFocusModelPosition = center.transform.position;
        }

        // After a zoom-out settles, the selection is dropped, so the camera stops following it
        // from the next block on.
        if (zoomed == true && zoomIN == false)
        {
            lastSelectedAccess = null;
        }
        
        // Camera aim priority is the selected accessory first, then shoe-part focus, then the
        // zoom-out or boot-front case.
        if (lastSelectedAccess != null)
        {
            // While an accessory is selected, model focus tracks it, so deselecting eases from the
            // accessory instead of jumping.
            startFocusModelPosition = lastSelectedAccess.transform.position;

            if (!zoomIN && zooming)
            {
                // Zooming out eases the look point back to the center at deltaTime per frame.
                // Zoomed or zooming in follows the accessory at twice that rate. Within 0.01 of
                // the target the point is left where it is.
                if (Vector3.Distance(startFocusAccesPosition, center.transform.position) > 0.01f)
                {
                    startFocusAccesPosition = Vector3.Lerp(startFocusAccesPosition, center.transform.position, Time.deltaTime);
                }
            }
            else if (zoomed || zooming)
            {
                if (Vector3.Distance(startFocusAccesPosition, lastSelectedAccess.transform.position) > 0.01f)
                {
                    startFocusAccesPosition = Vector3.Lerp(startFocusAccesPosition, lastSelectedAccess.transform.position, Time.deltaTime * 2);
                }
            }

            camera.transform.LookAt(startFocusAccesPosition);
        }
        else if (modelFocus)
        {
            startFocusModelPosition = Vector3.Lerp(startFocusModelPosition, endFocusModelPosition, Time.deltaTime * 2);
            camera.transform.LookAt(startFocusModelPosition);

            // Called on each model-focus frame to refresh the end target with the part
            // ModelMenager reports.
            SetFocus(modelMenagerScript.partOfShoe);
        }
        else if((!zoomIN && zooming) || (GlobalVariables.currentShoe.typeOfShoes == "boots" && previousType == "frontShoes"))
        {
            startFocusModelPosition = Vector3.Lerp(startFocusModelPosition, center.transform.position, Time.deltaTime * 4);
            camera.transform.LookAt(startFocusModelPosition);
        }

        // tempSpeed gives 100 degrees per second. Pending angles within ±2 degrees are left
        // unturned, and an overshoot is clamped to 0. At 60 fps, an angle of 45 is used up in
        // about 27 frames.
        float tempSpeed = Time.deltaTime * 100;

        if(angle > 2 || angle < -2)
        {
            if(angle > 0)
            {
                rotationHolder.transform.Rotate(new Vector3(0, 1, 0), tempSpeed, Space.Self);

                angle -= tempSpeed;
                if(angle < 0)
                {
                    angle = 0;
                }
            }
            else
            {
                rotationHolder.transform.Rotate(new Vector3(0, 1, 0), -tempSpeed, Space.Self);

                angle += tempSpeed;
                if(angle > 0)
                {
                    angle = 0;
                }
            }
        }

        if (!disableSelection && !GlobalVariables.disableGUI)
        {
            // FindAccessories selects an accessory under the pointer and zooms in as a side
            // effect. Recording the press position stops the drag branch from running until the
            // pointer moves.
            if (Input.GetMouseButtonDown(0) && FindAccessories())
            {
                if (currentAccessories != null)
                {
                    Debug.Log(currentAccessories.name);
                }

                lastPosition = Input.mousePosition;
            }

            // A click on a placeable model surface with no accessory under the pointer creates the
            // chosen accessory there. The FindAccessories call in this condition is its second
            // call this frame.
            if (Input.GetMouseButtonDown(0) && idOfAccessories != -1)
            {
                if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, modelLayer) && CanSetAccessories(hit) && !FindAccessories() && idOfAccessories != -1)
                {
                    // For the first accessory on the shoe, accessory focus eases out from the
                    // center.
                    if (GlobalVariables.currentShoe.accessories.Count == 0)
                    {
                        startFocusAccesPosition = center.transform.position;
                    }

                    // CreateAccessories returns null when the id is not in the searched catalogue,
                    // and then nothing is placed.
                    currentAccessories = CreateAccessories(idOfAccessories);

                    if (currentAccessories != null)
                    {
                        ChangeAccesoriesPosition(hit);
                        currentAccessories.transform.GetChild(0).GetComponent<Renderer>().enabled = true;

                        // Set up the new accessory as the selection: queue the model turn toward
                        // it, reset the rotate slider without rotating, set scale 1, and zoom
                        // straight to the accessory field of view.
                        GetAngleOfRotation(currentAccessories.transform);
                        lastSelectedAccess = currentAccessories;
                        lastRotateSliderValue = 0.5f;
                        rotateSlider.value = 0.5f;
                        scaleSlider.value = 1;

                        FOV = zoomINAccessory;
                    }
                }
            }
            else if (Input.GetMouseButton(0) && currentAccessories != null && lastPosition != Input.mousePosition)
            {
                if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, modelLayer) && CanSetAccessories(hit))
                {
                    ChangeAccesoriesPosition(hit);
                    lastPosition = Input.mousePosition;
                }

                // Over the model during a drag, RotationOfModel's disableRotationOfModel flag is
                // set to false; release sets it back to true.
                if (DisableRotation(Input.mousePosition))
                {
                    rotationOfModelScript.disableRotationOfModel = false;
                }
            }
            else if (Input.GetMouseButtonUp(0) && currentAccessories != null)
            {
                // Release ends the drag; the accessory stays selected through lastSelectedAccess.
                rotationOfModelScript.disableRotationOfModel = true;
                currentAccessories = null;
            }
        }
    }

    /// <summary>
    /// Chooses the target field of view. With model focus: zoom in gives 32 for boots of either
    /// front size and 17 for shoes; zoom out gives 58 for a boot with a large front, 40 for other
    /// boots and 28 for shoes. Without model focus: zoom in uses zoomINAccessory; zoom out uses 58
    /// or 40 for boots with a front shoe and 28 otherwise.
    /// </summary>
    public void Zoom(bool zoom)
    {
        // zoomINAccessory is recomputed on each call from the current menu and boot size before it
        // is used.
        if (menuManagerScript.CurrentMenu.name == "BuildMode4")
        {
            if(GlobalVariables.currentShoe.typeOfShoes != null && GlobalVariables.currentShoe.typeOfShoes == "boots" && GlobalVariables.currentShoe.frontShoe != null && GlobalVariables.currentShoe.frontShoe.large == true)
            {
                zoomINAccessory = 30;
            }
            else
            {
                zoomINAccessory = 17;
            }
        }
        else
        {
            zoomINAccessory = 7;
        }

        if (modelFocus)
        {
            if (zoom == true)
            {
                if (GlobalVariables.currentShoe.typeOfShoes == "boots")
                {
                    // frontShoe is read without a null check in this branch, unlike the accessory
                    // branch below.
                    if (GlobalVariables.currentShoe.frontShoe.large)
                    {
                        FOV = zoomINBoot;
                    }
                    else
                    {
                        FOV = zoomINBoot;
                    }
                }
                else
                {
                    FOV = zoomINShoe;
                }
            }
            else
            {
                if (GlobalVariables.currentShoe.typeOfShoes == "boots")
                {
                    if (GlobalVariables.currentShoe.frontShoe.large)
                    {
                        FOV = zoomOUTBoot;
                    }
                    else
                    {
                        FOV = 40;
                    }
                }
                else
                {
                    FOV = zoomOUTShoe;
                }
            }

        }
        else
        {
            // In BuildMode4 without model focus, the model focus target goes back to the center.
            if (menuManagerScript.CurrentMenu.name == "BuildMode4")
            {
                endFocusModelPosition = center.transform.position;
            }

            if (zoom == true)
            {
                FOV = zoomINAccessory;
            }
            else
            {
                if (GlobalVariables.currentShoe.typeOfShoes != null && GlobalVariables.currentShoe.typeOfShoes == "boots" && GlobalVariables.currentShoe.frontShoe != null)
                {
                    if (GlobalVariables.currentShoe.frontShoe.large == true)
                    {
                        FOV = zoomOUTBoot;

                        Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
                    }
                    else
                    {
                        FOV = 40;
                    }
                }
                else
                {
                    FOV = zoomOUTAccessory;
                }

                // In BuildMode2, zooming out with nothing selected also sends model focus back to
                // the center.
                if (menuManagerScript.CurrentMenu.name == "BuildMode2" && lastSelectedAccess == null)
                {
                    endFocusModelPosition = center.transform.position;
                }
            }
        }
    }

    //get angle of rotation to reference point
    public float GetAngleOfRotation(Transform accessTran)
    {
        Vector3 accessory = accessTran.position - center.transform.position;
        Vector3 cam = camera.transform.position - center.transform.position;

        accessory.y = 0;
        cam.y = 0;

        angle = Vector3.Angle(accessory, cam);

        float accessPosition = accessTran.position.x;
        float centerX = center.transform.position.x;

        if(accessPosition < centerX)
        {
            angle *= -1;
        }

        return angle;
    }

    //check if on shoes in the place you want to set accessory
    public bool CanSetAccessories(RaycastHit hit)
    {
        // Finds which submesh holds the hit triangle, then allows placement only if that submesh's
        // material has one of the listed names. A hit on anything other than a MeshCollider with a
        // mesh returns false.
        int triangleIndex = hit.triangleIndex;
        MeshCollider meshCollider = hit.collider as MeshCollider;
        
        if (meshCollider == null || meshCollider.sharedMesh == null)
        {
            return false;
        }
        
        Mesh sharedMesh = meshCollider.sharedMesh;
        int subMeshIndex = -1;
        // Each triangle takes three consecutive entries in the triangles array, so entries 3t to
        // 3t+2 are the vertex indices of triangle t.
        int v1 = sharedMesh.triangles[triangleIndex * 3];
        int v2 = sharedMesh.triangles[triangleIndex * 3 + 1];
        int v3 = sharedMesh.triangles[triangleIndex * 3 + 2];
        
        for (int j = 0; j < sharedMesh.subMeshCount; j++)
        {
            // A triangle is matched by comparing its three vertex indices in order with each
            // submesh's triangles. break leaves only the inner loop, so a later submesh with the
            // same triple would win.
            int[] tris = sharedMesh.GetTriangles(j);
            
            for (int q = 0; q < tris.Length; q += 3)
            {
                if (tris[q] == v1 && tris[q + 1] == v2 && tris[q + 2] == v3)
                {
                    subMeshIndex = j;
                    break;
                }
            }
        }

        // sharedMaterials is indexed by submesh, so the matched submesh gives the material that
        // was actually hit.
        Material mat = meshCollider.GetComponent<Renderer>().sharedMaterials[subMeshIndex];
        bool canPlace = false;

        switch (mat.name)
        {
            case "Heel":
                canPlace = true;
                break;
            case "Outside":
                canPlace = true;
                break;
            case "Accessory":
                canPlace = true;
                break;
            case "ShoeHeelMaterial":
                canPlace = true;
                break;
            case "ShoeOutsideMaterial":
                canPlace = true;
                break;
            case "ShoeAccessoryMaterial":
                canPlace = true;
                break;
        }

        return canPlace;
    }

    public void DisableAccessoriesSelection(bool disable)
    {
        disableSelection = disable;
    }

    /// <summary>
    /// Creates a clone of the scene template named after the catalogue entry for id, sets its
    /// description, material and numbered name, and parents it under Created. It returns null if
    /// the id is not found. The local currentAccessories hides the field, so callers must store the
    /// result themselves. The clone is not added to the dictionary here; ChangeAccesoriesPosition
    /// does that.
    /// </summary>
    public GameObject CreateAccessories(int id)
    {
        GameObject currentAccessories = null;
        
        GlobalVariables.currentShoe.DeleteRefToRightLeft();

        Accessories currentAccessoriesDatabase = null;

        // With no type set, ribbons are searched first and then rhinestones. If both contain the
        // id, the rhinestone wins and typeOfAccessories becomes "rhinestones".
        if (typeOfAccessories == "")
        {
            foreach (Accessories acc in GlobalVariables.listOfRibbons)
            {
                if (id == acc.id)
                {
                    currentAccessoriesDatabase = acc;
                    typeOfAccessories = "ribbons";
                    break;
                }
            }

            foreach (Accessories acc in GlobalVariables.listOfRhinestones)
            {
                if (id == acc.id)
                {
                    currentAccessoriesDatabase = acc;
                    typeOfAccessories = "rhinestones";
                    break;
                }
            }
        }
        else if (typeOfAccessories == "ribbons")
        {
            foreach (Accessories acc in GlobalVariables.listOfRibbons)
            {
                if (id == acc.id)
                {
                    currentAccessoriesDatabase = acc;
                    break;
                }
            }
        }
        else
        {
            foreach (Accessories acc in GlobalVariables.listOfRhinestones)
            {
                if (id == acc.id)
                {
                    currentAccessoriesDatabase = acc;
                    break;
                }
            }
        }

        if (currentAccessoriesDatabase != null)
        {
            // The template is looked up by catalogue name under Decorations; a missing template
            // makes .gameObject throw.
            GameObject accessories = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find(currentAccessoriesDatabase.name).gameObject;
            GameObject placeForAccessories = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
            
            currentAccessories = Instantiate(accessories);
            currentAccessories.GetComponent<AccessoriesDescription>().idOfAccessoires = id;
            currentAccessories.GetComponent<AccessoriesDescription>().name = currentAccessoriesDatabase.name;
            currentAccessories.GetComponent<AccessoriesDescription>().typeOfAccessories = typeOfAccessories;

            if (typeOfAccessories == "ribbons")
            {
                GlobalVariables.currentShoe.hasAccessoryMat = true;
            }

            // Renderer.material creates a per-renderer copy when assigned and read, so the
            // _BaseColor set here colors only this accessory. An unmatched color id leaves it
            // white.
            if (typeOfAccessories != "ribbons")
            {
                Color accessoryColor = Color.white;

                foreach (MaterialColor materialColor in GlobalVariables.listOfColors)
                {
                    if (currentAccessoriesDatabase.idOfColor == materialColor.id)
                    {
                        accessoryColor = materialColor.color;
                        break;
                    }
                }

                currentAccessories.transform.GetChild(0).GetComponent<Renderer>().material = diamondMaterial;
                currentAccessories.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_BaseColor", accessoryColor);
            }
            
            currentAccessories.name = accessories.name;

            // The suffix is one more than the highest number among children of Created whose name
            // before the underscore matches exactly, or 0 if none match. With Heart_0 and Heart_3
            // present, the new one is Heart_4.
            int index = -1;

            foreach (Transform acc in placeForAccessories.transform)
            {
                string[] nameTable = acc.name.Split('_');
                if (nameTable[0] == accessories.name)
                {
                    int currentIndex = int.Parse(nameTable[1]);
                    if (index < currentIndex)
                    {
                        index = currentIndex;
                    }
                }
            }

            if (index == -1)
            {
                index = 0;
            }
            else
            {
                index++;
            }

            currentAccessories.name = currentAccessories.name + "_" + index;
            // Parented under Created, which is where DeleteAccessoriesFromModelAndList and
            // RemoveLastAccessory look it up by name.
            currentAccessories.transform.parent = placeForAccessories.transform;
            currentAccessories.transform.GetChild(0).GetComponent<Animation>().Play("AccessoriesShow");
        }

        return currentAccessories;
    }

    /// <summary>
    /// Sets RotationOfModel's disableRotationOfModel flag directly to the given value.
    /// </summary>
    public void DisableRotation(bool disable)
    {
        rotationOfModelScript.disableRotationOfModel = disable;
    }

    /// <summary>
    /// Rebuilds the scroll list only when forced by refresh or when the type changes, so
    /// reselecting within one type keeps the existing buttons.
    /// </summary>
    public void RefreshScrollHolder(string typeOfAccessories)
    {
        if (refresh || this.typeOfAccessories != typeOfAccessories)
        {
            this.typeOfAccessories = typeOfAccessories;

            GameObject uiCanvas = GameObject.Find("UiCanvasMainMenu");
            GameObject accessoriesScrollHolder = uiCanvas.transform.Find("BuildMode3.5").Find("SCROLLholder").Find("ScrollMesh").Find("Scroll").gameObject;

            // Every child except the AccessoriesButton template is destroyed. Destroy takes effect
            // at the end of the frame, so the old buttons are still children if RefreshSelect runs
            // in the same frame.
            foreach (Transform a in accessoriesScrollHolder.transform)
            {
                if (a.gameObject.name != "AccessoriesButton")
                {
                    DestroyObject(a.gameObject);
                }
            }

            GameObject examplePlace = accessoriesScrollHolder.transform.Find("AccessoriesButton").gameObject;

            int i = 1;

            // Each catalogue entry gets a clone of the template. Ribbons show their sprite in
            // white, and rhinestones are tinted by their color id. The sprite is set only when a
            // sprite with the accessory's name was loaded.
            if (typeOfAccessories == "ribbons")
            {
                foreach (Accessories acc in GlobalVariables.listOfRibbons)
                {
                    GameObject newAccessories = Instantiate(examplePlace);

                    Color fColor = Color.white;

                    if (ribbonSprites.ContainsKey(acc.name))
                    {
                        newAccessories.transform.Find("Access").GetComponent<Image>().sprite = ribbonSprites[acc.name];
                        newAccessories.transform.Find("Access").GetComponent<Image>().color = fColor;
                    }

                        newAccessories.SetActive(true);
                        // The "Ribbons_" and "RhineStones_" prefixes are what RefreshSelect splits
                        // on to decide which module button to update.
                        newAccessories.name = "Ribbons_" + acc.id;
                        newAccessories.GetComponent<ScrollItem>().SetAccessories(acc);
                        newAccessories.transform.SetParent(accessoriesScrollHolder.transform);
                        newAccessories.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else
            {
                foreach (Accessories acc in GlobalVariables.listOfRhinestones)
                {
                    GameObject newAccessories = Instantiate(examplePlace);

                    Color fColor = Color.white;

                    foreach (MaterialColor mat in GlobalVariables.listOfColors)
                    {
                        if (acc.idOfColor == mat.id)
                        {
                            fColor = mat.color;
                            break;
                        }
                    }

                    if (rhineStonesSprites.ContainsKey(acc.name))
                    {
                        newAccessories.transform.Find("Access").GetComponent<Image>().sprite = rhineStonesSprites[acc.name];
                        newAccessories.transform.Find("Access").GetComponent<Image>().color = fColor;
                    }

                    newAccessories.SetActive(true);
                    newAccessories.name = "RhineStones_" + acc.id;
                    newAccessories.GetComponent<ScrollItem>().SetAccessories(acc);
                    newAccessories.transform.SetParent(accessoriesScrollHolder.transform);
                    newAccessories.transform.localScale = new Vector3(1, 1, 1);
                }
            }

            refresh = false;
        }
    }

    /// <summary>
    /// Highlights each list item whose ScrollItem id equals idOfAccessories and unhighlights the
    /// rest. The template and any name containing NATIVE are skipped. A match also copies its
    /// sprite to the module button for its type and resets the other button to its start image.
    /// </summary>
    public void RefreshSelect()
    {
        GameObject uiCanvas = GameObject.Find("UiCanvasMainMenu");
        GameObject accessoriesScrollHolder = uiCanvas.transform.Find("BuildMode3.5").Find("SCROLLholder").Find("ScrollMesh").Find("Scroll").gameObject;

        foreach (Transform a in accessoriesScrollHolder.transform)
        {
            if (a.gameObject.name != "AccessoriesButton" && !a.gameObject.name.Contains("NATIVE"))
            {

                if (a.gameObject.GetComponent<ScrollItem>().currentAccessories.id == idOfAccessories)
                {
                    a.Find("Selected").GetComponent<Image>().enabled = true;

                    Image rhinestoneSelectedImage = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("Selected").GetComponent<Image>();
                    Image ribbonSelectedImage = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("Selected").GetComponent<Image>();

                    if (a.name.Split('_')[0] == "RhineStones")
                    {
                        rhinestoneSelectedImage.sprite = a.transform.Find("Access").GetComponent<Image>().sprite;
                        rhinestoneSelectedImage.color = a.transform.Find("Access").GetComponent<Image>().color;
                        rhinestoneSelectedImage.enabled = true;
                        GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("StartImage").gameObject.SetActive(false);
                    }
                    else
                    {
                        GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("StartImage").gameObject.SetActive(true);
                        rhinestoneSelectedImage.enabled = false;
                    }

                    if (a.name.Split('_')[0] == "Ribbons")
                    {
                        // The ribbon button takes only the sprite; its color is left unchanged,
                        // unlike the rhinestone button.
                        ribbonSelectedImage.sprite = a.transform.Find("Access").GetComponent<Image>().sprite;
                        ribbonSelectedImage.enabled = true;
                        GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("StartImage").gameObject.SetActive(false);
                    }
                    else
                    {
                        GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("StartImage").gameObject.SetActive(true);
                        ribbonSelectedImage.enabled = false;
                    }
                }
                else
                {
                    a.Find("Selected").GetComponent<Image>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Raycasts from the pointer against the accessories layer. On a hit, the collider's parent
    /// becomes both the current and the selected accessory, and the UI is synced and zoomed in;
    /// this happens even when the call is only a condition.
    /// </summary>
    public bool FindAccessories()
    {
        RaycastHit hitAccessories = new RaycastHit();
        
        if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hitAccessories, Mathf.Infinity, accessoriesLayer))
        {
            // The collider sits on the accessory's child, so its parent is the object recorded in
            // the dictionary.
            currentAccessories = hitAccessories.collider.transform.parent.gameObject;
            lastSelectedAccess = currentAccessories;

            idOfAccessories = currentAccessories.GetComponent<AccessoriesDescription>().idOfAccessoires;
            RefreshScrollHolder(currentAccessories.GetComponent<AccessoriesDescription>().typeOfAccessories);

            RefreshSelect();
            
            scaleSlider.value = lastSelectedAccess.transform.localScale.x;

            Zoom(true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns whether a ray through the given screen point hits the model layer, and leaves the
    /// hit in the shared hit field.
    /// </summary>
    public bool DisableRotation(Vector3 rayVector)
    {
        if (Physics.Raycast(camera.ScreenPointToRay(rayVector), out hit, Mathf.Infinity, modelLayer))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves currentAccessories, not a parameter, onto the hit. It removes and then re-adds the
    /// dictionary entry, so the stored part name is always the object just hit. Dictionary.Add
    /// would throw on an existing key, which is why the entry is removed first.
    /// </summary>
    public void ChangeAccesoriesPosition(RaycastHit hit)
    {
        GlobalVariables.currentShoe.DeleteRefToRightLeft();

        if (GlobalVariables.currentShoe.accessories.Count != 0 && currentAccessories != null)
        {
            GlobalVariables.currentShoe.accessories.Remove(currentAccessories);
        }

        if (currentAccessories != null)
        {
            // The accessory sits 0.005 units off the surface along the normal, and its +Z faces
            // into the surface.
            currentAccessories.transform.position = hit.point + hit.normal * 0.005f;
            currentAccessories.transform.forward = -hit.normal;

            GlobalVariables.currentShoe.accessories.Add(currentAccessories, hit.transform.gameObject.name);
        }
    }

    /// <summary>
    /// Clears accessories from back-shoe parts that the replacement no longer has. Part names are
    /// built as objectName + heightOfHeels + side + part; for example, Strap + HighHeels + Back +
    /// 01 gives StrapHighHeelsBack01. Names in both the new and old lists are kept, and accessories
    /// whose recorded part is left in the old list are removed.
    /// </summary>
    public void RemoveAccessoriesForBShoe(BackShoe bShoe, BackShoe newBShoe, FrontShoe fShoe)
    {
        if (GlobalVariables.currentShoe.accessories.Count != 0)
        {
            List<string> wantedList = new List<string>();
            List<string> currentList = new List<string>();

            foreach (string s in newBShoe.listPart)
            {
                string fullName = newBShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "Back" + s;

                wantedList.Add(fullName);
            }

            foreach (string s in bShoe.listPart)
            {
                string fullName = bShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "Back" + s;

                currentList.Add(fullName);
            }

            // Side parts exist only when the middle flags are set, and they carry the front shoe's
            // middle name.
            if (newBShoe.middleRight == true)
            {
                string fullName = newBShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "SideRight" + fShoe.middleName;

                wantedList.Add(fullName);
            }

            if (newBShoe.middleLeft == true)
            {
                string fullName = newBShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "SideLeft" + fShoe.middleName;

                wantedList.Add(fullName);
            }


            if (bShoe.middleRight == true)
            {
                string fullName = bShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "SideRight" + fShoe.middleName;

                currentList.Add(fullName);
            }

            if (bShoe.middleLeft == true)
            {
                string fullName = bShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "SideLeft" + fShoe.middleName;

                currentList.Add(fullName);
            }

            List<string> toClearList = RemoveSameElements(wantedList, currentList);

            ClearAccessoriesWithList(toClearList);
        }
    }

    /// <summary>
    /// Same comparison for front shoes. fromBoot drops the "Front" segment from the listPart names,
    /// while the middle-part names always include it.
    /// </summary>
    public void RemoveAccessoriesForFShoe(FrontShoe oldFShoe, FrontShoe newFShoe, bool fromBoot)
    {
        if (GlobalVariables.currentShoe.accessories.Count != 0)
        {
            List<string> wantedList = new List<string>();
            List<string> currentList = new List<string>();

            foreach (string s in newFShoe.listPart)
            {
                string fullName;

                if (fromBoot == true)
                {
                    fullName = newFShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + s;
                }
                else
                {
                    fullName = newFShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                }

                wantedList.Add(fullName);
            }

            foreach (string s in oldFShoe.listPart)
            {
                string fullName;

                if (fromBoot == true)
                {
                    fullName = oldFShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + s;
                }
                else
                {
                    fullName = oldFShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                }

                currentList.Add(fullName);
            }

            foreach (string s in newFShoe.listPartMiddle)
            {
                string fullName = newFShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;

                wantedList.Add(fullName);
            }

            foreach (string s in oldFShoe.listPartMiddle)
            {
                string fullName = oldFShoe.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;

                currentList.Add(fullName);
            }

            List<string> toClearList = RemoveSameElements(wantedList, currentList);

            ClearAccessoriesWithList(toClearList);
        }
    }

    /// <summary>
    /// Same comparison for front soles, with names that depend on platform and heel height. An old
    /// platform sole on high heels makes the wanted name empty, so nothing old is kept by it. A
    /// non-platform old sole on high heels also lists the back sole's first part, which clears
    /// accessories there too.
    /// </summary>
    public void RemoveAccessoriesForFSole(FrontSole oldFSole, FrontSole newFSole, BackSole bSole)
    {
        if (GlobalVariables.currentShoe.accessories.Count != 0)
        {
            List<string> wantedList = new List<string>();
            List<string> currentList = new List<string>();

            Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");

            foreach (string s in newFSole.listPart)
            {
                string fullName;

                if (oldFSole.isPlatform == true)
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = "";
                    }
                    else
                    {
                        fullName = newFSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                }
                else
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = newFSole.objectName + "Platform" + GlobalVariables.currentShoe.heightOfHeels + s;
                    }
                    else
                    {
                        fullName = newFSole.objectName + GlobalVariables.currentShoe.heightOfHeels + s;
                    }
                }

                wantedList.Add(fullName);
            }

            foreach (string s in oldFSole.listPart)
            {
                string fullName;

                if (newFSole.isPlatform == true)
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = oldFSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                    else
                    {
                        fullName = oldFSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                }
                else
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = oldFSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;

                        currentList.Add(fullName);

                        fullName = bSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Back" + bSole.listPart[0];
                    }
                    else
                    {
                        fullName = oldFSole.objectName + GlobalVariables.currentShoe.heightOfHeels + s;
                    }
                }

                currentList.Add(fullName);
            }

            List<string> toClearList = new List<string>();

            // When the new front sole's id is -3, the list comparison is skipped and only
            // accessories on ShoeBottomPlatformMediumHeels01 are cleared.
            if (newFSole.id == -3)
            {
                toClearList.Add("ShoeBottomPlatformMediumHeels01");
            }
            else
            {
                toClearList = RemoveSameElements(wantedList, currentList);
            }

            ClearAccessoriesWithList(toClearList);
        }
    }

    /// <summary>
    /// Same comparison for back soles. The front sole's platform flag and the heel height decide
    /// whether names use the back sole or the front sole's object name, and which side segment they
    /// take.
    /// </summary>
    public void RemoveAccessoriesForBSole(BackSole oldBSole, BackSole newBSole, FrontSole fSole)
    {
        if (GlobalVariables.currentShoe.accessories.Count != 0)
        {
            List<string> wantedList = new List<string>();
            List<string> currentList = new List<string>();

            foreach (string s in newBSole.listPart)
            {
                string fullName;

                if (fSole.isPlatform == true)
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = newBSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Back" + s;
                    }
                    else
                    {
                        fullName = newBSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                }
                else
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = newBSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Back" + s;
                    }
                    else
                    {
                        fullName = fSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                }

                wantedList.Add(fullName);
            }

            foreach (string s in oldBSole.listPart)
            {
                string fullName;

                if (fSole.isPlatform == true)
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = oldBSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Back" + s;
                    }
                    else
                    {
                        fullName = oldBSole.objectName + GlobalVariables.currentShoe.heightOfHeels + s;
                    }
                }
                else
                {
                    if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
                    {
                        fullName = fSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                    else
                    {
                        fullName = fSole.objectName + GlobalVariables.currentShoe.heightOfHeels + "Front" + s;
                    }
                }

                currentList.Add(fullName);
            }

            List<string> toClearList = RemoveSameElements(wantedList, currentList);

            ClearAccessoriesWithList(toClearList);
        }
    }



    /// <summary>
    /// Removes from list2 each string equal to an item of list1 and returns the same list2 object,
    /// changed in place. List.Remove deletes only the first occurrence of each match.
    /// </summary>
    public List<string> RemoveSameElements(List<string> list1, List<string> list2)
    {
        for (int i = 0; i < list1.Count; i++)
        {
            string s1 = list1[i];

            for (int ii = 0; ii < list2.Count; ii++)
            {
                string s2 = list2[ii];

                if (s1 == s2)
                {
                    list2.Remove(s1);
                }
            }
        }

        return list2;
    }

    /// <summary>
    /// For each part name, destroys and unregisters every accessory recorded on that part. Keys are
    /// copied so entries can be removed during the loop.
    /// </summary>
    public void ClearAccessoriesWithList(List<string> list)
    {
        foreach(string s in list)
        {
            Debug.Log("NAME " + s);
            List<GameObject> acc = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);

            foreach (GameObject a in acc)
            {
                if (GlobalVariables.currentShoe.accessories[a] == s)
                {
                    DestroyObject(a);
                    GlobalVariables.currentShoe.accessories.Remove(a);
                }
            }
        }
    }

    /// <summary>
    /// Destroys every recorded accessory and empties the dictionary; a null or empty dictionary is
    /// left as it is.
    /// </summary>
    public void ClearAllAccesories()
    {
        if (GlobalVariables.currentShoe.accessories != null && GlobalVariables.currentShoe.accessories.Count != 0)
        {
            List<GameObject> acc = new List<GameObject>(GlobalVariables.currentShoe.accessories.Keys);

            foreach (GameObject a in acc)
            {
                DestroyObject(a);
            }

            GlobalVariables.currentShoe.accessories.Clear();
        }
    }

}
