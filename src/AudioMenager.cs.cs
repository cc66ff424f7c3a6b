/*
 * Sets up button click sounds for the main menu. If either reference is unset, it finds the UI
 * root and the audio source container by name. It turns off playOnAwake on every child
 * AudioSource. It then walks the whole UI tree and makes every Button play the child source named
 * "Button" on click, but only when the "sound" PlayerPrefs entry parses as true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioMenager : MonoBehaviour {

    public GameObject UIRoot;
    public GameObject audioSources;

    List<Transform> audioClips;

    // Use this for initialization
    void Start () {

        if (UIRoot == null)
        {
            UIRoot = GameObject.Find("UiCanvasMainMenu");
        }

        if (audioSources == null)
        {
            audioSources = GameObject.Find("AudioSources");
        }

        audioClips = new List<Transform>();

        // Collects the direct children of the container; each one is expected to carry an
        // AudioSource.
        foreach (Transform t in audioSources.transform)
        {
            audioClips.Add(t);
        }

        foreach (Transform t in audioClips)
        {
            AudioSource aC = t.GetComponent<AudioSource>();
            aC.playOnAwake = false;
        }

        SetAudioClipsOnElements(UIRoot);
    }

    /// <summary>
    /// Depth-first recursion, so buttons at any nesting depth get the listener. Calling it again on
    /// the same tree adds a second listener to each button.
    /// </summary>
    public void SetAudioClipsOnElements(GameObject root)
    {
        if (root != null)
        {
            foreach (Transform t in root.transform)
            {
                if (t.GetComponent<Button>() != null)
                {
                    Button b = t.GetComponent<Button>();
                    b.onClick.AddListener(() => PlayAudioClip("Button"));
                }
                SetAudioClipsOnElements(t.gameObject);
            }
        }
    }

    public void PlayAudioClip(string name)
    {
        // The sound setting is stored as a string and parsed as a bool. If the key is missing,
        // nothing plays.
        if (PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
        {
            audioSources.transform.Find(name).GetComponent<AudioSource>().Play();
        }
        

    }
}
