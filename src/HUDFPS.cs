/*
 * Shows an averaged frame rate in the Text object named "FPS" every updateInterval seconds,
 * coloured red, yellow or green.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	float accum = 0f;
	int frames = 0;
	float timeleft = 0.1f;
	Text guiText;
	
	void Start()
	{

		// Without an "FPS" object, guiText stays null and Update does nothing.
		if (GameObject.Find ("FPS") != null) {
			guiText = GameObject.Find ("FPS").GetComponent<Text> ();
		}
		timeleft = updateInterval;
	}
	void Update()
	{
		if (guiText != null) {
			timeleft -= Time.deltaTime;
			// Sums instantaneous rates: 30 frames of 0.0167 s at timeScale 1 each add about 60,
			// and 1800 / 30 gives 60.
			accum += Time.timeScale / Time.deltaTime;
			++frames;
		
			if (timeleft <= 0.0) {
				float fps = accum / frames;
				string format = System.String.Format ("FPS: {0:F2} ", fps);
				guiText.text = format;
			
				// Below 15 is red, 15 up to 25 is yellow, and 25 or more is green.
				if (fps < 15) {
					guiText.color = Color.red;
				} else { 
					if (fps < 25) {
						guiText.color = Color.yellow;
					} else {
						guiText.color = Color.green;
					}
				}
			
				timeleft = updateInterval; 
				accum = 0.0f; 
				frames = 0;
			}
		}
	}
}
