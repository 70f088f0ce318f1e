/*
 * Moves the object in local space from a start point to a destination by linear interpolation and
 * calls an optional callback when the move ends. Update advances the position, and the CheckTime
 * coroutine decides when the move is over. Pause and Play hold both of them back.
 */
using UnityEngine;
using System.Collections;
using System;

public class Movement : MonoBehaviour
{

    bool isStarted;
    Vector2 startPos;
    Vector2 destPos;
    float speed = 2f;
    Action action;
    private bool isPause;
    float timer;
    float moveTime;

    void Update()
    {
        Move();
    }

    public void MoveStart(Vector2 startPos, Vector2 destPos, Action action = null, float speed = 2f)
    {
        isStarted = true;

        this.startPos = startPos;
        transform.localPosition = startPos;

        this.destPos = destPos;

        this.action = action;

        this.speed = speed;

        timer = 0f;
        moveTime = 0;

        // A move started again replaces the one under way, with its timing.
        StopAllCoroutines();
        StartCoroutine(CheckTime());
    }

    public void Move()
    {
        if (!isStarted || isPause)
            return;

        if (!isPause)
        {
            moveTime += Time.deltaTime;
        }
        // Lerp clamps timer at 1, so the object reaches destPos after 1/speed seconds of unpaused
        // play, for example 0.5 s at the default speed of 2.
        timer += Time.deltaTime * speed;

        transform.localPosition = Vector3.Lerp(startPos, destPos, timer);
    }

    public void DoneNow()
    {
        // The pending timing then finds the move over and does not call the action again.
        isStarted = false;
        if (action != null)
            action();
    }

    public void Pause()
    {
        isPause = true;
    }

    public void Play()
    {
        isPause = false;
    }

    IEnumerator CheckTime()
    {
        // WaitForSeconds keeps counting while paused, so moveTime, which grows only while
        // unpaused, sets the extra wait: at speed 2 with 0.2 s paused, moveTime is about 0.3 and
        // the second wait adds about 0.2 s.
        yield return new WaitForSeconds(1 / speed);

        while (isPause)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds((1 / speed) - moveTime);

        while (isPause)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        moveTime = 0;

        if (isStarted && action != null)
        {
            isStarted = false;
            action();
        }
    }

    public void MoveDone()
    {
        isStarted = false;
    }
}
