using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DoOnMainThread : MonoBehaviour
{
    // Queue of actions to handle.
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action> ();

    // Update is called once per frame.
    public void LateUpdate ()	{
        while (ExecuteOnMainThread.Count > 0) {
            ExecuteOnMainThread.Dequeue ().Invoke ();
        }
    }


}
