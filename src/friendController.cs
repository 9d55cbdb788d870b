/*
 * Tracks a meter that rises over time, falls while the mouse is held on the friend button, and
 * fails the player when it fills. Each frame, progress changes by elapsed time over timeToLose
 * when rising or over timeToFill when falling; generalController sets both per day. Mask 3 makes
 * the meter rise 1.25 times slower and fall about 1.43 times faster. While music plays, the
 * friend's animation follows the meter in thirds, and hover methods track whether the pointer is
 * on the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class friendController : MonoBehaviour
{
    public generalController general;

    public animatedObject friend;

    public Image progressGraphic;
    public float progress;
    public float timeToLose;
    public float timeToFill;
    public float timeSnapshot;
    bool lastMouseState;
    bool isHovering;
    public GameObject tutorial;

    // Start is called before the first frame update
    void Start()
    {
        timeSnapshot = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // lastMouseState is the hold state sampled at the end of the previous frame, so holding
        // acts one frame late; holding also hides the tutorial.
        if (lastMouseState)
        {
            tutorial.SetActive(false);
            if(general != null && general.currentMask == 3)
            {
                // For example, a timeToFill of 4 with mask 3 empties a full meter in 2.8 s.
                progress -= (Time.time - timeSnapshot) / (timeToFill * 0.7f);
            }
            else
            {
                progress -= (Time.time - timeSnapshot) / timeToFill;
            }
        }
        else
        {
            if(general != null && general.currentMask == 3)
            {
                progress += (Time.time - timeSnapshot) / (timeToLose * 1.25f);
            }
            else
            {
                progress += (Time.time - timeSnapshot) / timeToLose;
            }
        }
        progress = Mathf.Clamp01(progress);
        // A full meter resets to 0, plays friend clip 3 and reports a strike to generalController.
        if(progress == 1)
        {
            progress = 0;
            friend.changeAnimation(3);
            general.playerFailed();
        }
        else
        {
            // restart false keeps the current clip running instead of restarting it every frame;
            // while music is paused after a failure, the clip set on failure stays.
            if (general.music.isPlaying)
            {
                if (progress < 0.33f)
                {
                    friend.changeAnimation(0, false);
                }
                else if (progress < 0.66f)
                {
                    friend.changeAnimation(1, false);
                }
                else
                {
                    friend.changeAnimation(2, false);
                }
            }
            // The bar shows the remaining margin, so progress 0.25 gives a fill of 0.75.
            progressGraphic.fillAmount = Mathf.Lerp(1, 0, progress);
            // Counts as holding only while the pointer is over the button.
            lastMouseState = (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) && isHovering;
            timeSnapshot = Time.time;
        }
    }
    public void hoverFriendButton()
    {
        isHovering = true;
    }
    /// <summary>
    /// Clears hover on disable, so a stale hover does not count as holding after the object is
    /// enabled again.
    /// </summary>
    private void OnDisable()
    {
        stopHoverFriendButton();
    }
    public void stopHoverFriendButton()
    {
        isHovering = false;
    }
}
