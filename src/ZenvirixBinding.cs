/*
 * Empty MonoBehaviour with an empty public constructor and no state.
 */
using UnityEngine;

public class ZenvirixBinding : MonoBehaviour 
 {
     public ZenvirixBinding()
     {
         
     }
 }
