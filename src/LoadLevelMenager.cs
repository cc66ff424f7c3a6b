using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadLevelMenager : MonoBehaviour {

	AsyncOperation async;
	public Image progressBar; //pasek postępu

	void Start () {
	
		StartCoroutine (LoadALevel (1));

	}

	// Update is called once per frame
	void LateUpdate () {
		if (async!=null) {
			if (progressBar!=null) { //plynny pasek postepu
				while (async.progress-progressBar.fillAmount!=0) { //różnica progresu w assyncu a pasku nie moze bycd=o większa niz 0.01
					if (async.progress-progressBar.fillAmount>0.01f) {
						progressBar.fillAmount+=0.01f;
					}
					else {
						progressBar.fillAmount = async.progress;
					}
				}
			}
		}
	}
	IEnumerator LoadALevel (string levelName) {
		yield return null;
		async = Application.LoadLevelAsync (levelName);
	
	}
	IEnumerator LoadALevel (int index) {
		yield return null;
		async = Application.LoadLevelAsync (index);
	}

}
