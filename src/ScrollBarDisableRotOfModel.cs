using UnityEngine;
using UnityEngine.EventSystems;

/*
 * Keeps the shoe from turning while the pointer is down on this object.
 */
public class ScrollBarDisableRotOfModel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        RotationOfModel().disableRotationOfModel = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        RotationOfModel().disableRotationOfModel = true;
    }

    RotationOfModel RotationOfModel()
    {
        return GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").GetComponent<RotationOfModel>();
    }
}
