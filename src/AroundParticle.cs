/*
 * Moves moveTarget round a closed loop of points, one straight TweenPosition leg at a time. Start
 * gathers the points either from the children's local positions or from the four corners of this
 * object's BoxCollider, then starts the first leg from point 0 to point 1. StartAnimation sets up
 * and plays the tween, waits the leg duration and restarts itself with the current originPos and
 * nextPos. OnFinished is hooked to the tween's finish event and moves those two fields on to the
 * next pair of points, wrapping back to the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AroundParticle : MonoBehaviour {

    public Transform moveTarget;
    public bool isPolygon;

    Vector3 originPos = Vector3.one, nextPos = Vector3.one;
    List<Vector3> posList = new List<Vector3>();
    int currIndex;
    TweenPosition tweenPos;
    public float durtime = 1f;

	void Start () {
        if (isPolygon)
        {
            foreach (Transform child in transform)
            {
                posList.Add(child.localPosition);
            }
        }
        else
        {
            BoxCollider boxcollider = gameObject.GetComponent<BoxCollider>();
            if (boxcollider != null)
            {
                Vector3 boxSize = boxcollider.size;
                // Corners are taken around this object's localPosition with half the collider size
                // on x and y, keeping z, and are added clockwise from top-left; for size (4,2) at
                // (0,0,0) they are (-2,1), (2,1), (2,-1), (-2,-1).
                Vector3 left_top = new Vector3(transform.localPosition.x - boxSize.x * 0.5f, transform.localPosition.y + boxSize.y * 0.5f, transform.localPosition.z);
                Vector3 right_top = new Vector3(transform.localPosition.x + boxSize.x * 0.5f, transform.localPosition.y + boxSize.y * 0.5f, transform.localPosition.z);
                Vector3 right_down = new Vector3(transform.localPosition.x + boxSize.x * 0.5f, transform.localPosition.y - boxSize.y * 0.5f, transform.localPosition.z);
                Vector3 left_down = new Vector3(transform.localPosition.x - boxSize.x * 0.5f, transform.localPosition.y - boxSize.y * 0.5f, transform.localPosition.z);
                posList.Add(left_top);
                posList.Add(right_top);
                posList.Add(right_down);
                posList.Add(left_down);
            }
        }

        // With fewer than two points, originPos and nextPos stay at Vector3.one.
        if (posList.Count > 1)
        {
            currIndex = 1;
            originPos = posList[0];
            nextPos = posList[currIndex];
        }
        if (moveTarget != null)
        {
            tweenPos = moveTarget.GetComponent<TweenPosition>();
            if (tweenPos == null)
            {
                tweenPos = moveTarget.gameObject.AddComponent<TweenPosition>();
            }
            StartCoroutine(StartAnimation(originPos, nextPos, durtime));
        }
	}

    IEnumerator StartAnimation(Vector3 start, Vector3 end, float durtime)
    {
        tweenPos.ResetToBeginning();
        tweenPos.from = start;
        tweenPos.to = end;
        tweenPos.duration = durtime;
        EventDelegate.Add(tweenPos.onFinished, OnFinished);
        tweenPos.PlayForward();
        // The next leg reads originPos and nextPos after this wait, so it relies on OnFinished
        // having advanced them by then.
        yield return new WaitForSeconds(durtime);
        StartCoroutine(StartAnimation(originPos, nextPos, durtime));
    }

    private void OnFinished()
    {
        // With no points there is no next corner, and the target keeps tweening in place.
        if (posList.Count == 0)
        {
            return;
        }
        currIndex++;
        // After the leg to corner 3 of four, the index reaches 4 and wraps to 0, so the next leg
        // runs from corner 3 back to corner 0.
        if (currIndex == posList.Count)
        {
            currIndex = 0;
        }
        originPos = nextPos;
        nextPos = posList[currIndex];
    }
}
