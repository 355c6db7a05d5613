/*
 * Turns a finished swipe (mouse or first touch) into a launch for the shared GameManager. A press
 * records a start position and time and the release records the end ones. The normalized
 * difference picks a direction, and the half of the screen where the swipe began sets the player's
 * isLeft flag. Swipes of at least 50 pixels then set a clamped speed, start play and spend a turn.
 * When turns run out, a delayed coroutine switches the scene to the drag-driven phase. Update
 * drives only the touch path; SwipeMouse holds the same logic for mouse input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwipeHandler : MonoBehaviour
{
    /// <summary>
    /// The start and end of the current swipe in screen pixels, and their normalized difference.
    /// </summary>
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    /// <summary>
    /// Screen size cached once in Start and used to split the screen into halves.
    /// </summary>
    private int width, height;
    GameManager manager;

    /// <summary>
    /// Press and release times from Time.time; their difference divides the swipe length to give
    /// speed.
    /// </summary>
    private float timeFirst, timeSecond;

    Ray ray;
    RaycastHit hit;

     bool isTrue;
    // Use this for initialization
    void Start()
    {
        // Falls back to the GameManager singleton only when no manager was assigned beforehand.
        if (!manager)
        {
            manager = GameManager.Instance;
        }

        width = Screen.width;
        height = Screen.height;
    }

    // Update is called once per frame
    void Update()
    {
        SwipeTouch();
    }
    /// <summary>
    /// Same steps as SwipeTouch, driven by mouse button 0 instead of a touch.
    /// </summary>
    public void SwipeMouse()
    {
        if (!manager.canPlay)
            return;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        hit = new RaycastHit();
        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            timeFirst = Time.time;

        }
        if (Input.GetMouseButtonUp(0))
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            timeSecond = Time.time;
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
            currentSwipe.Normalize();
            // On the normalized vector, |x| < 0.5 means within 30 degrees of vertical. An upward
            // swipe begun on the left half sets isLeft true, and one begun on the right half sets
            // it false; the downward case reverses this. A diagonal such as (0.707, 0.707) matches
            // none of the four tests and leaves isLeft unchanged.
            if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
            {
                if (firstPressPos.x < width / 2)
                {
                    manager.player.isLeft = true;
                }
                else
                {
                    manager.player.isLeft = false;

                }
            }
            if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
            {
                if (firstPressPos.x < width / 2)
                {
                    manager.player.isLeft = false;

                }
                else
                {
                    manager.player.isLeft = true;

                }
            }
            // The horizontal cases split on the lower or upper half of the screen: a leftward
            // swipe from the lower half sets isLeft true.
            if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
            {
                if (firstPressPos.y < height / 2)
                {
                    manager.player.isLeft = true;

                }
                else
                {
                    manager.player.isLeft = false;

                }
            }
            if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
            {
                if (firstPressPos.y < height / 2)
                {
                    manager.player.isLeft = false;

                }
                else
                {
                    manager.player.isLeft = true;

                }
            }
            // The direction has already been applied above, so a swipe shorter than 50 pixels
            // still changes isLeft but launches nothing.
            if (Vector3.Distance(secondPressPos, firstPressPos) < 50)
            {
                return;

            }
            // Speed is pixels per second divided by 50, capped at 150 and then floored at 50. For
            // example, 500 px in 0.1 s gives 100; 1000 px in 0.05 s gives 400, which becomes 150.
            manager.Speed = (Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50) > 150 ? 150f : Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50;

            manager.Speed = manager.Speed > 50 ? manager.Speed : 50;

            manager.win.SetActive(false);
            manager.lose.SetActive(false);
            manager.StartPlay();
            // A turn is spent only while the count is positive, so it stops at zero.
            if (manager.Turn > 0 && manager.Speed > 1)
            {
                manager.Turn--;
            }
            timeFirst = 0;
            timeSecond = 0;
            // Once no turns remain, every further launch replays both text animations and starts
            // the coroutine again.
            if (manager.Turn <= 0)
            {
                manager.txtTurn.GetComponent<Animator>().enabled = true;
                manager.txtTurn.GetComponent<Animator>().Play(0);

                manager.txtCount.GetComponent<Animator>().enabled = true;
                manager.txtCount.GetComponent<Animator>().Play(0);

                StartCoroutine(PlayDefens());
            }
        }
    }

    /// <summary>
    /// Waits half a second, then sets zoomOut, turns off the background collider and hands control
    /// of the player to its DragHandler.
    /// </summary>
    IEnumerator PlayDefens()
    {

        yield return new WaitForSeconds(0.5f);
        manager.zoomOut = true;

        manager.background.GetComponent<BoxCollider>().enabled = false;
        manager.player.GetComponent<DragHandler>().enabled = true;
    }

    /// <summary>
    /// Reads only the first touch, so extra fingers are ignored.
    /// </summary>
    public void SwipeTouch()
    {
        if (!manager.canPlay)
            return;
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            ray = Camera.main.ScreenPointToRay(touch.position);
            hit = new RaycastHit();
            // Began and Ended fall on separate frames, so the start values persist in fields
            // between Update calls.
            if (touch.phase == TouchPhase.Began)
            {
                firstPressPos = new Vector2(touch.position.x, touch.position.y);
                timeFirst = Time.time;

            }
            if (touch.phase == TouchPhase.Ended)
            {
                secondPressPos = new Vector2(touch.position.x, touch.position.y);
                timeSecond = Time.time;

                currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                currentSwipe.Normalize();

                if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
                {
                    if (firstPressPos.x < width / 2)
                    {
                        manager.player.isLeft = true;
                    }
                    else
                    {
                        manager.player.isLeft = false;

                    }
                }
                if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
                {
                    if (firstPressPos.x < width / 2)
                    {
                        manager.player.isLeft = false;

                    }
                    else
                    {
                        manager.player.isLeft = true;

                    }
                }
                if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                {
                    if (firstPressPos.y < height / 2)
                    {
                        manager.player.isLeft = true;

                    }
                    else
                    {
                        manager.player.isLeft = false;

                    }
                }
                if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                {
                    if (firstPressPos.y < height / 2)
                    {
                        manager.player.isLeft = false;

                    }
                    else
                    {
                        manager.player.isLeft = true;

                    }
                }
                // Same 50-pixel threshold as the mouse path, again checked after isLeft has been
                // set.
                if (Vector3.Distance(secondPressPos, firstPressPos) < 50)
                {
                    return;

                }
                manager.Speed = (Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50) > 150 ? 150f : Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50;
                manager.Speed = manager.Speed > 50 ? manager.Speed : 50;

                manager.win.SetActive(false);
                manager.lose.SetActive(false);
                manager.StartPlay();
                if (manager.Turn > 0 && manager.Speed > 1)
                {
                    manager.Turn--;
                }
                // Clearing the times means the next release needs a fresh Began before its
                // duration is meaningful.
                timeFirst = 0;
                timeSecond = 0;
                if (manager.Turn <= 0)
                {
                    manager.txtTurn.GetComponent<Animator>().enabled = true;
                    manager.txtTurn.GetComponent<Animator>().Play(0);

                    manager.txtCount.GetComponent<Animator>().enabled = true;
                    manager.txtCount.GetComponent<Animator>().Play(0);

                    StartCoroutine(PlayDefens());
                }
            }
        }
    }
}
