/*
 * Defines no behaviour; its attributes make Unity add CanvasRenderer and RectTransform alongside
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdTestCanvas : MonoBehaviour
{
}
