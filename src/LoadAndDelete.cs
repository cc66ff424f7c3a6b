using UnityEngine;

/*
 * Fills the Load list each time it is shown: one button per saved design, made from the template
 * and named Button_<indexName> by its ScrollItem, inside the scroll's content that
 * LazyLoadMenuLoad watches.
 */
public class LoadAndDelete : MonoBehaviour
{
    public GameObject template;

    void OnEnable()
    {
        Transform content = transform.GetChild(0);
        foreach (Transform child in content)
        {
            child.SetParent(null);
            Destroy(child.gameObject);
        }
        foreach (SaveItem item in GlobalVariables.listSaveItem)
        {
            GameObject button = Instantiate(template);
            button.SetActive(true);
            button.transform.SetParent(content);
            button.transform.localScale = new Vector3(1, 1, 1);
            ScrollItem scrollItem = button.GetComponent<ScrollItem>();
            scrollItem.SetSaveItem(item);
            scrollItem.SetImageAndTextToButton(null);
        }
    }
}
