/*
 * Fires waitOver after secondWait seconds of unscaled real time, started either in Start or by
 * calling StartWait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Waiter : MonoBehaviour
{
    [SerializeField] bool waitOnStart;
    [SerializeField] float secondWait;
    [SerializeField] UnityEvent waitOver;

    void Start()
    {
        if(waitOnStart)
        {
            StartWait();
        }
    }

    public void StartWait()
    {
        // Each call starts its own coroutine, so repeated calls fire waitOver repeatedly.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSecondsRealtime(secondWait);
        waitOver.Invoke();
    }
}
