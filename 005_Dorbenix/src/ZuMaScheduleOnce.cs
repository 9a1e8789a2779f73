/*
 * Runs an action once after a delay in seconds, as a coroutine on the given MonoBehaviour. Stop
 * cancels it before it fires, and IsDoing stays true until the action has run or been stopped.
 */
using System.Collections;
using System;
using UnityEngine;

public class ZuMaScheduleOnce
{
    public static ZuMaScheduleOnce Start(MonoBehaviour mono, Action doing, float time)
    {
        return new ZuMaScheduleOnce(mono, doing, time);
    }

    private ZuMaScheduleOnce(MonoBehaviour mono, Action doing, float time)
    {
        this.mono = mono;
        doingIE = WaitSomeTimeToDo(time, doing);
        mono.StartCoroutine(doingIE);
    }

    MonoBehaviour mono;

    IEnumerator doingIE;

    IEnumerator WaitSomeTimeToDo(float time, Action doing)
    {
        yield return new WaitForSeconds(time);
        doing.Invoke();
        doingIE = null;
    }

    public void Stop()
    {
        if (doingIE != null)
        {
            mono.StopCoroutine(doingIE);
            doingIE = null;
        }
    }

    public bool IsDoing()
    {
        return doingIE != null;
    }
}
