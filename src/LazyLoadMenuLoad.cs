/*
 * Lazily loads saved-design thumbnails for the rows of a scroll list, with one instance on the
 * list and one on each row. The list instance has a ScrollRect; it re-runs ChangedPosition on
 * every scroll and once after being enabled. ChangedPosition works out which active rows lie in or
 * near the viewport and sets each row's loadImage flag. Each row instance polls that flag in
 * LateUpdate, starting LoadImage or cancelling it and hiding the picture. The shown code reads
 * nothing else between the two roles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LazyLoadMenuLoad : MonoBehaviour {

	/// <summary>
	/// loadImage is written by the list's ChangedPosition; imageLoading stops LateUpdate from
	/// starting a second load while one is running.
	/// </summary>
	private bool loadImage;
	private bool imageLoading;
	private Texture2D texture;

	private GameObject loadingObj,imageObj;

	void Start () {
		loadImage = false;
		imageLoading = false;
	}

	void Awake () {
		if (transform.GetComponent<UnityEngine.UI.ScrollRect>()!=null) {
			transform.GetComponent<UnityEngine.UI.ScrollRect>().onValueChanged.AddListener((a)=>{
				ChangedPosition();
			});
		}
		else {
			// Only row instances, those without a ScrollRect, cache these children; LateUpdate
			// does nothing unless both were found.
			loadingObj = transform.Find("Panel").Find("Panel1").Find("ScreenShot").Find("Loading").gameObject;
			imageObj = transform.Find("Panel").Find("Panel1").Find("ScreenShot").Find("Image").gameObject;
		}
	}
	void OnEnable () {
		if (transform.GetComponent<UnityEngine.UI.ScrollRect>()!=null) {
			Debug.Log("OnEnable");
			StartCoroutine(RefreshScroll());
		}
	}
	IEnumerator RefreshScroll() {
		// Waiting to the end of the frame lets the newly enabled content be laid out before its
		// heights are read.
		yield return new WaitForEndOfFrame();
		ChangedPosition();
		yield break;
	}
	void LateUpdate () {
		if (imageObj!=null && loadingObj!=null) {
			if(loadImage && !imageLoading) {
				loadingObj.GetComponent<UnityEngine.UI.Image>().enabled = true;
				loadingObj.GetComponent<Animation>().Play("Loading0-360");
				imageLoading = true;
				// Started by name so StopCoroutine("LoadImage") below can cancel it; the id is the
				// text after the first underscore in the object name, so "Item_7" gives 7.
				StartCoroutine("LoadImage",int.Parse(transform.name.Split('_')[1]));
			}
			if(!loadImage) {
				StopCoroutine("LoadImage");
				imageLoading = false;
				imageObj.GetComponent<UnityEngine.UI.Image>().enabled = false;
				if (texture!=null) {
					// Only ids above zero hold a texture read from disk; others come from
					// Resources and are not destroyed.
					if (int.Parse(transform.name.Split('_')[1])>0) {
						Destroy(texture);
					}
				}
			}
		}
	}

	IEnumerator LoadImage(int id) {

		SaveItem saveItem=null;
		foreach (SaveItem item in GlobalVariables.listSaveItem) {
			if (item.indexName==id) {
				saveItem=item;
				break;
			}
		}

		string path = System.IO.Path.Combine(Parser.GetDataPath(), "SAVED_DESIGNS/thumbnails");

		if (saveItem!=null) {
			path = System.IO.Path.Combine(path, saveItem.userName+"_"+saveItem.indexName.ToString() + ".png");
			path = "file:///" + path;
		
			if (saveItem.indexName>0) {
				WWW www = new WWW(path);
				yield return www;
				if (www.error != null) {
					Debug.Log("--------------------------- "+www.error);
					www.Dispose() ; 
					yield break;
				}
				
				texture = new Texture2D(256, 256);
				www.LoadImageIntoTexture(texture);
				www.Dispose() ; 
			}
			else {
				texture = (Texture2D)Resources.Load("XML/SAVED_DESIGNS/thumbnails/"+saveItem.userName+"_"+saveItem.indexName.ToString());
			}
			if (texture!=null) {
				// The sprite takes a height-by-height square from the texture's bottom-left
				// corner.
				Sprite s = Sprite.Create(texture,new Rect(0,0,texture.height,texture.height),new Vector2(0,0));
				loadingObj.GetComponent<Animation>().Stop("Loading0-360");
				loadingObj.GetComponent<UnityEngine.UI.Image>().enabled = false;
				imageObj.GetComponent<UnityEngine.UI.Image>().enabled = true;
				imageObj.GetComponent<UnityEngine.UI.Image>().sprite = s;
			}
		}

	}

	public void ChangedPosition() {
		int s = 0;
		foreach(Transform t in transform.GetComponent<UnityEngine.UI.ScrollRect>().transform.GetChild(0)) {
			if (t.gameObject.activeSelf) {
				s++;
			}
		}

		UnityEngine.UI.ScrollRect sr = transform.GetComponent<UnityEngine.UI.ScrollRect>();
		RectTransform scrollRectTransform = sr.transform as RectTransform;
		float topButt = 0;
		// topButt is the distance from the content's bottom to the viewport's bottom, and topOk is
		// the distance to the viewport's top.
		if (sr.verticalNormalizedPosition>0.001f) {
			topButt = (sr.content.rect.height - scrollRectTransform.rect.height) * sr.verticalNormalizedPosition;
		}
		float topOk = topButt + scrollRectTransform.rect.height;
		float heightSaveItem = sr.content.rect.height / s;
		float barTop = 0;
		float barBottom = heightSaveItem;
		List<Transform>tList = new List<Transform>();
		foreach(Transform t in transform.GetComponent<UnityEngine.UI.ScrollRect>().transform.GetChild(0)) {
			tList.Add(t);
		}

		// Reversed so the walk starts at the bottom row, with each active row one row height
		// higher than the last.
		tList.Reverse();
		foreach(Transform t in tList) {
			if (t.gameObject.activeSelf) {
				barTop+=heightSaveItem;
				barBottom+=heightSaveItem;
				// Example: content height 1000, viewport 200 and 10 active rows give a row height
				// of 100; at position 0.5 the window runs from 400 to 600, and only the 5th to 7th
				// rows from the bottom get true.
				if ((barTop>topOk+heightSaveItem && barBottom>topOk+heightSaveItem) ||
				    (barTop<topButt+heightSaveItem && barBottom<topButt+heightSaveItem)) {
					t.GetComponent<LazyLoadMenuLoad>().loadImage = false;
				}
				else {
					t.GetComponent<LazyLoadMenuLoad>().loadImage = true;
				}
			}
		}
	}
}
