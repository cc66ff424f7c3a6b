using System.Collections;
using UnityEngine;

/*
 * Turns the shoe (RotationHolder) around its vertical axis while the mouse drags; true in
 * disableRotationOfModel means the rotation is allowed. It turns at the end of the frame, so a
 * block set during the same frame (AccessoriesMenager.LateUpdate, dragging an accessory) holds.
 */
public class RotationOfModel : MonoBehaviour
{
    public bool disableRotationOfModel = true;
    public float speed = 0.5f;
    float lastX;

    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (Input.GetMouseButtonDown(0))
            {
                lastX = Input.mousePosition.x;
            }
            else if (Input.GetMouseButton(0))
            {
                if (disableRotationOfModel && !GlobalVariables.disableGUI)
                {
                    transform.Rotate(new Vector3(0, 1, 0), (lastX - Input.mousePosition.x) * speed, Space.World);
                }
                lastX = Input.mousePosition.x;
            }
        }
    }
}
