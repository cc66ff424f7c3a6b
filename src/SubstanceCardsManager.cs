/*
 * Drives a looping carousel of six cards, CARD_0 to CARD_5, whose positions come from one shared
 * scroll animation sampled by normalized time. LateUpdate raycasts each mouse press, decides
 * between a tap on a card and a drag, and turns drag movement into a decaying force that every
 * card's PlayFrame coroutine receives each frame. OpenCategory fills the cards, spaces them evenly
 * around the animation loop and gives them a starting push. A separate coroutine builds preview
 * procedural materials in batches gated by the generateMaterials flag and sorts them into sole,
 * metal and other-part lists.
 */
using UnityEngine;
using System.Collections;

using UI = UnityEngine.UI;

using System;
using System.IO;
using System.Collections.Generic;

public class SubstanceCardsManager : MonoBehaviour
{
    public Camera camera;

    /// <summary>
    /// Recomputed every frame from the screen size, but only used when the scale is reapplied.
    /// </summary>
    float aspectRatio;
    /// <summary>
    /// StartX and EndX are screen-space mouse x in pixels; StartX is moved up to EndX after each
    /// drag step, so force gathers per-frame movement rather than total distance.
    /// </summary>
    float StartX;
    float EndX;
    /// <summary>
    /// Signed scroll velocity; cards receive its negation, and it decays every frame until it falls
    /// below the cutoff and is zeroed.
    /// </summary>
    float force;
    /// <summary>
    /// Object hit on press, kept so the release hit can be compared with it.
    /// </summary>
    GameObject clickedOn;
    /// <summary>
    /// True when the current press counts as a drag rather than a tap on a card.
    /// </summary>
    private bool isScrollMode;
    [Range(0.0f, 1.0f)]
    public float sizeOfSlider;
    /// <summary>
    /// Starting at 0 makes the first LateUpdate apply sizeOfSlider.
    /// </summary>
    float lastScale;
    [Range(0.0f, 10.0f)]
    public float speed = 1.6f;
    float frameCount = 120;
    string animationName = "ScrollTexture";
    public bool enableRotation;


    public List<SubstanceMaterial> listSolePartsMaterials;
    public List<SubstanceMaterial> listMetalPartsMaterials;
    public List<SubstanceMaterial> listOtherPartsMaterials;

    public List<KeyValuePair<int, ProceduralMaterial>> listSolePartsProcMaterials;
    public List<KeyValuePair<int, ProceduralMaterial>> listMetalPartsProcMaterials;
    public List<KeyValuePair<int, ProceduralMaterial>> listOtherPartsProcMaterials;

    public ProceduralMaterial tmpMat;
    public GameObject tmpModel;

    /// <summary>
    /// While set, scrolling is held; startStop clears only when force turns positive, endStop only
    /// when it turns negative.
    /// </summary>
    public bool startStop;
    public bool endStop;

    ModelMenager modelMenagerScript;

    /// <summary>
    /// Batch size for preview generation, set in Start from the material count.
    /// </summary>
    public int countOfMaterialsForGen;
    int countOfCurrentGenMaterials = 0;
    public bool generateMaterials;
    /// <summary>
    /// Set once the coroutine has walked the whole list, after which GenerateMaterias does nothing.
    /// </summary>
    bool generatedMaterials;
    GameObject progressBar;

    /// <summary>
    /// Layer masks for layers 12 and 9; each raycast only hits colliders on its own layer.
    /// </summary>
    int substanceLayer = 1 << 12;
    int disableRotationLayer = 1 << 9;
    // Use this for initialization
    void Start()
    {
        generatedMaterials = false;

        countOfCurrentGenMaterials = 0;
        // For example, 41 materials give 41 / 2 + 1 = 21 with integer division.
        countOfMaterialsForGen = GlobalVariables.listOfAllMaterials.Count / 2 + 1;

        // The scene must contain this exact hierarchy, otherwise the chained lookups throw a
        // NullReferenceException.
        modelMenagerScript = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<ModelMenager>();

        enableRotation = true;

        sizeOfSlider = 0.55f;

        lastScale = 0;

        listSolePartsMaterials = new List<SubstanceMaterial>();
        listMetalPartsMaterials = new List<SubstanceMaterial>();
        listOtherPartsMaterials = new List<SubstanceMaterial>();
        listSolePartsProcMaterials = new List<KeyValuePair<int, ProceduralMaterial>>();
        listMetalPartsProcMaterials = new List<KeyValuePair<int, ProceduralMaterial>>();
        listOtherPartsProcMaterials = new List<KeyValuePair<int, ProceduralMaterial>>();

        progressBar = GameObject.Find("UiCanvasMainMenu").transform.Find("Panel").Find("Panel").Find("ProgressBar").Find("ProgressBar").gameObject;
    }

    void LateUpdate()
    {
        aspectRatio = (float)Screen.width / Screen.height;

        // Scale is reapplied only when sizeOfSlider changes, so a screen resize alone does not
        // rescale; 1920x1080 with 0.55 gives about 0.978 on every axis.
        if (lastScale != sizeOfSlider)
        {
            aspectRatio *= sizeOfSlider;
            gameObject.transform.localScale = new Vector3(aspectRatio, aspectRatio, aspectRatio);
            lastScale = sizeOfSlider;
        }

        if (Input.GetMouseButtonDown(0))
        {

            clickedOn = RaycastFunction(Input.mousePosition);
            //setting collider for scroll
            if (clickedOn != null && clickedOn.name == "COLLIDER")
            {
                isScrollMode = true;


                modelMenagerScript.DisableRotationOfModel(false);


            }
            //process of selecting substance
            if (clickedOn != null && clickedOn.name == "ThumbTexture")
            {
                isScrollMode = false;


                modelMenagerScript.DisableRotationOfModel(false);
            }
            else
            {
                isScrollMode = true;
            }


            // Anything else hit on the card layer calls DisableRotationOfModel(true).
            if (clickedOn != null && clickedOn.name != "COLLIDER" && clickedOn.name != "ThumbTexture")
            {

                modelMenagerScript.DisableRotationOfModel(true);
            }

            // Baseline for both the tap threshold and drag deltas.
            StartX = EndX = Input.mousePosition.x;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            GameObject hit = RaycastFunction(Input.mousePosition);
            // A tap counts only if the press never turned into a drag and the release ray hits the
            // same card.
            if (isScrollMode == false && hit == clickedOn && clickedOn.name == "ThumbTexture")
            {
                clickedOn.GetComponent<SubstanceItem>().ClickOnMe();
            }


        }


        if (Input.GetMouseButton(0) && clickedOn != null)
        {
            // World x of the screen's left edge, subtracted so ScreenToWorldPoint of a pixel
            // offset becomes a world-space distance.
            float startX = camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
            if (!isScrollMode)
            {
                // A tap becomes a drag once the pointer has moved more than 20% of the card
                // collider's width; with a collider 1.0 wide that is 0.2 world units.
                if (Mathf.Abs(camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x - StartX, 0, 0)).x - startX) > 0.2 * clickedOn.GetComponent<Collider>().bounds.size.x)
                {
                    isScrollMode = true;
                }
            }
            else
            {
                EndX = Input.mousePosition.x;
                // Adds this frame's movement scaled by deltaTime and speed; dragging left, EndX
                // below StartX, makes force positive.
                force += (camera.ScreenToWorldPoint(new Vector3(StartX - EndX, 0, 0)).x - startX) * Time.deltaTime * speed;
                StartX = EndX;
            }
        }

        //normalScroll
        if (Mathf.Abs(force) > 0.00001f)
        {
            if (startStop && force > 0)
            {
                startStop = false;
            }
            else if (endStop && force < 0)
            {
                endStop = false;
            }
            // All six cards advance by the same -force, so their even spacing is kept.
            if (!startStop && !endStop)
            {
                StartCoroutine(transform.Find("CARD_0").Find("ThumbTexture").GetComponent<Animation>().PlayFrame(animationName, -force, frameCount, transform.Find("CARD_0").GetComponent<SubstanceCard>()));
                StartCoroutine(transform.Find("CARD_1").Find("ThumbTexture").GetComponent<Animation>().PlayFrame(animationName, -force, frameCount, transform.Find("CARD_1").GetComponent<SubstanceCard>()));
                StartCoroutine(transform.Find("CARD_2").Find("ThumbTexture").GetComponent<Animation>().PlayFrame(animationName, -force, frameCount, transform.Find("CARD_2").GetComponent<SubstanceCard>()));
                StartCoroutine(transform.Find("CARD_3").Find("ThumbTexture").GetComponent<Animation>().PlayFrame(animationName, -force, frameCount, transform.Find("CARD_3").GetComponent<SubstanceCard>()));
                StartCoroutine(transform.Find("CARD_4").Find("ThumbTexture").GetComponent<Animation>().PlayFrame(animationName, -force, frameCount, transform.Find("CARD_4").GetComponent<SubstanceCard>()));
                StartCoroutine(transform.Find("CARD_5").Find("ThumbTexture").GetComponent<Animation>().PlayFrame(animationName, -force, frameCount, transform.Find("CARD_5").GetComponent<SubstanceCard>()));
            }
            // Damping is 0.92 per frame while held and 0.98 once released, so a flick coasts; a
            // released force of 1.0 falls to about 0.5 after 34 frames.
            if (Input.GetMouseButton(0))
            {
                force = force * 0.92f;
            }
            else
            {
                force = force * 0.98f;
            }
        }
        else
        {
            force = 0;
        }
    }

    /// <summary>
    /// Opens the gate for the next batch unless every material has already been generated.
    /// </summary>
    public void GenerateMaterias()
    {
        if (!generatedMaterials)
        {
            generateMaterials = true;
        }
    }

    public void CreateMaterialsForPreview(int colorComb)
    {
        StartCoroutine(CreateMaterialsForPreviewCoroutine(colorComb));
    }
    /// <summary>
    /// Walks every material once; the gate pauses it between batches, and each built material
    /// yields one frame, so the UI stays responsive.
    /// </summary>
    IEnumerator CreateMaterialsForPreviewCoroutine(int colorComb)
    {
        // Counts materials built in the current batch.
        int i = 0;
        foreach (SubstanceMaterial m in GlobalVariables.listOfAllMaterials)
        {
            // While the gate is closed, the batch and progress counters are reset, the progress
            // bar is hidden and the loop waits one frame at a time.
            while (generateMaterials == false)
            {
                i = 0;
                generateMaterials = false;
                countOfCurrentGenMaterials = 0;
                progressBar.transform.parent.GetComponent<UI.Image>().enabled = false;
                progressBar.SetActive(false);
                yield return null;
            }
            // Materials with negative ids are skipped without yielding.
            if (m.id >= 0)
            {
                countOfCurrentGenMaterials++;
                // With countOfMaterialsForGen at 21, the first 22 materials raise i to 22 and the
                // 23rd closes the gate yet is still built, so each batch holds 23 materials.
                if (i <= countOfMaterialsForGen)
                {
                    i++;
                }
                else
                {
                    generateMaterials = false;
                }

                // The colour combination is stamped on the material before it is generated.
                m.idOfCombination = colorComb;

                // Every material is built through tmpModel's renderer on tmpMat, and the pair
                // below stores the id with that renderer's shared material as it stands now.
                tmpModel.GetComponent<Renderer>().sharedMaterial = tmpMat;


                m.SetProcedularMaterial(tmpModel.GetComponent<Renderer>().sharedMaterial as ProceduralMaterial, 1);
                ProceduralMaterial tmpProcMat = tmpModel.GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
                // Group names must match exactly; a material in any other group is generated but
                // added to no list.
                if (m.groupName == "Sole")
                {
                    listSolePartsMaterials.Add(m);
                    listSolePartsProcMaterials.Add(new KeyValuePair<int, ProceduralMaterial>(m.id, tmpProcMat));
                }
                if (m.groupName == "Metal")
                {
                    listMetalPartsMaterials.Add(m);
                    listMetalPartsProcMaterials.Add(new KeyValuePair<int, ProceduralMaterial>(m.id, tmpProcMat));
                }
                if (m.groupName == "OtherParts")
                {
                    listOtherPartsMaterials.Add(m);
                    listOtherPartsProcMaterials.Add(new KeyValuePair<int, ProceduralMaterial>(m.id, tmpProcMat));
                }

                yield return null;
            }      

            
           
        }
        // Reached only after the last material, so the coroutine ends with the gate closed, the
        // bar hidden and generation marked done.
        generateMaterials = false;
        countOfCurrentGenMaterials = 0;
        progressBar.SetActive(false);
        progressBar.transform.parent.GetComponent<UI.Image>().enabled = false;
        generatedMaterials = true;
    }
    /// <summary>
    /// Writes the texture as PNG into the Textures folder under Parser.GetDataPath(), named
    /// diffuse_&lt;id&gt;.png or normal_&lt;id&gt;.png; a null texture writes nothing, and
    /// File.WriteAllBytes overwrites an existing file or throws if the folder is absent.
    /// </summary>
    IEnumerator SaveTexture(int id, Texture2D tex2D, bool normal)
    {
        if (tex2D != null)
        {

            Debug.Log("NUM OF W" + tex2D.width);
            Debug.Log("NUM OF H" + tex2D.height);


            byte[] bytes = tex2D.EncodeToPNG();
            var folder = Path.Combine(Parser.GetDataPath(), "Textures");
            var filePath = Path.Combine(folder, "diffuse_" + id + ".png");
            if (normal)
            {
                filePath = Path.Combine(folder, "normal_" + id + ".png");
            }
            File.WriteAllBytes(filePath, bytes);
            Debug.Log("FILEPATH " + filePath);
            yield return null;
        }
    }

    /// <summary>
    /// Every child except COLLIDER must carry a SubstanceCard.
    /// </summary>
    public void RefreshSelection()
    {
        foreach (Transform child in transform)
        {
            if (child.name != "COLLIDER")
            {
                child.GetComponent<SubstanceCard>().RefreshSelection();
            }
        }

    }


    /// <summary>
    /// The order matters: cards are filled first, then given their start value, then placed. The
    /// force of -1.5 means the cards receive 1.5 on the next LateUpdate, and an empty or null
    /// material list leaves the carousel untouched.
    /// </summary>
    public void OpenCategory()
    {
        if (GlobalVariables.listOfAllMaterials != null && GlobalVariables.listOfAllMaterials.Count != 0)
        {


            force = -1.5f;

            SetCards();


            transform.Find("CARD_0").GetComponent<SubstanceCard>().SetStartNum(0.1f);
            transform.Find("CARD_1").GetComponent<SubstanceCard>().SetStartNum(0.1f);
            transform.Find("CARD_2").GetComponent<SubstanceCard>().SetStartNum(0.1f);
            transform.Find("CARD_3").GetComponent<SubstanceCard>().SetStartNum(0.1f);
            transform.Find("CARD_4").GetComponent<SubstanceCard>().SetStartNum(0.1f);
            transform.Find("CARD_5").GetComponent<SubstanceCard>().SetStartNum(0.1f);
            setStartPosition();
        }
    }

    void SetCards()
    {
        transform.Find("CARD_0").GetComponent<SubstanceCard>().SetSubstance();
        transform.Find("CARD_1").GetComponent<SubstanceCard>().SetSubstance();
        transform.Find("CARD_2").GetComponent<SubstanceCard>().SetSubstance();
        transform.Find("CARD_3").GetComponent<SubstanceCard>().SetSubstance();
        transform.Find("CARD_4").GetComponent<SubstanceCard>().SetSubstance();
        transform.Find("CARD_5").GetComponent<SubstanceCard>().SetSubstance();
    }

    /// <summary>
    /// Each of the four LOAD_red children must carry a SubstanceCard.
    /// </summary>
    public void SetLanguage()
    {
        transform.Find("LOAD_red_0").GetComponent<SubstanceCard>().SetLanguage();
        transform.Find("LOAD_red_1").GetComponent<SubstanceCard>().SetLanguage();
        transform.Find("LOAD_red_2").GetComponent<SubstanceCard>().SetLanguage();
        transform.Find("LOAD_red_3").GetComponent<SubstanceCard>().SetLanguage();
    }

    public void StopOpenCategory()
    {
        StopCoroutine("OpenCategory");
    }
    public void StartOpenCategory()
    {
        StartCoroutine("OpenCategory");
    }
    /// <summary>
    /// Waits one frame, then pushes the scroll by subtracting 0.6 from force.
    /// </summary>
    IEnumerator ForceScroll()
    {

        yield return null;
        force -= 0.6f;

    }
    public void setStartPosition()
    {
        // Spacing of one sixth of the loop: CARD_k sits at k/6, so CARD_3 starts at 0.5, and speed
        // 0 keeps each animation frozen where it is placed.
        float i = 1f / 6;
        transform.Find("CARD_0").Find("ThumbTexture").GetComponent<Animation>()[animationName].normalizedTime = 0;
        transform.Find("CARD_0").Find("ThumbTexture").GetComponent<Animation>()[animationName].speed = 0;
        transform.Find("CARD_0").Find("ThumbTexture").GetComponent<Animation>().Play(animationName);

        transform.Find("CARD_1").Find("ThumbTexture").GetComponent<Animation>()[animationName].normalizedTime = i;
        transform.Find("CARD_1").Find("ThumbTexture").GetComponent<Animation>()[animationName].speed = 0;
        transform.Find("CARD_1").Find("ThumbTexture").GetComponent<Animation>().Play(animationName);

        transform.Find("CARD_2").Find("ThumbTexture").GetComponent<Animation>()[animationName].normalizedTime = i * 2;
        transform.Find("CARD_2").Find("ThumbTexture").GetComponent<Animation>()[animationName].speed = 0;
        transform.Find("CARD_2").Find("ThumbTexture").GetComponent<Animation>().Play(animationName);

        transform.Find("CARD_3").Find("ThumbTexture").GetComponent<Animation>()[animationName].normalizedTime = i * 3;
        transform.Find("CARD_3").Find("ThumbTexture").GetComponent<Animation>()[animationName].speed = 0;
        transform.Find("CARD_3").Find("ThumbTexture").GetComponent<Animation>().Play(animationName);

        transform.Find("CARD_4").Find("ThumbTexture").GetComponent<Animation>()[animationName].normalizedTime = i * 4;
        transform.Find("CARD_4").Find("ThumbTexture").GetComponent<Animation>()[animationName].speed = 0;
        transform.Find("CARD_4").Find("ThumbTexture").GetComponent<Animation>().Play(animationName);

        transform.Find("CARD_5").Find("ThumbTexture").GetComponent<Animation>()[animationName].normalizedTime = i * 5;
        transform.Find("CARD_5").Find("ThumbTexture").GetComponent<Animation>()[animationName].speed = 0;
        transform.Find("CARD_5").Find("ThumbTexture").GetComponent<Animation>().Play(animationName);
    }
    /// <summary>
    /// When enableRotation is set, a first ray on layer 9 toggles model rotation; the result is the
    /// object hit on layer 12 within 500 units, or null.
    /// </summary>
    private GameObject RaycastFunction(Vector3 vector)
    {
        Ray ray = camera.ScreenPointToRay(vector);
        RaycastHit hit;
        if (enableRotation == true)
        {
            if (Physics.Raycast(ray, out hit, 500, disableRotationLayer))
            {
                modelMenagerScript.DisableRotationOfModel(false);
            }
            else
            {
                modelMenagerScript.DisableRotationOfModel(true);
            }
        }
        if (Physics.Raycast(ray, out hit, 500, substanceLayer))
        {
            return hit.collider.gameObject;
        }
        else
        {

            return null;
        }




    }

}
