/*
 * Slides the object from startPos to the local position it had at Start, eased by startCur after a
 * real-time delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedUI : MonoBehaviour
{
    public float delay;
    public Vector3 startPos;
    public AnimationCurve startCur;
    Vector3 endPos;
    public float effectTime = 1f;

    void Start()
    {
        endPos = transform.localPosition;
        StartCoroutine(anim());
    }

    IEnumerator anim()
    {
        transform.localPosition = startPos;
        yield return new WaitForSecondsRealtime(delay);
        float time = 0;
        float perc = 0;
        float lastTime = Time.realtimeSinceStartup;
        do
        {
            // Real time is used, so the slide still plays while Time.timeScale is zero.
            time += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            perc = Mathf.Clamp01(time / effectTime);
            transform.localPosition = Vector3.LerpUnclamped(startPos, endPos, startCur.Evaluate(perc));
            yield return null;
        } while (perc < 1);

        // Snaps to endPos because startCur may not end at exactly one.
        transform.localPosition = endPos;
        yield return null;
    }

}
