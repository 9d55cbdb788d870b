/*
 * Plays sprite clips from an AnimationObject on a SpriteRenderer by advancing a frame index on a
 * timer. changeAnimation selects a clip, sets its frame duration and shows a frame at once. Update
 * advances a frame once the scaled duration has passed. animationHandler wraps or chains to the
 * clip's connected animation and shows the frame. The change flag lets a frame shown by a clip
 * switch keep the earlier timing snapshot.
 */
using UnityEngine;

public class animatedObject : MonoBehaviour
{
    public SpriteRenderer sr;
    public AnimationObject animatedClips;
    public AnimationClipObject currentClip;
    public int frameIndex;

    private float timeSave;

    private float timePerFrame;

    private bool hasFinished;
    private bool change;

    public int currentindex;

    private void Start()
    {
        changeAnimation(currentindex);
    }

    // Update is called once per frame
    void Update()
    {
        if(animatedClips == null)
        {
            return;
        }

        // The frame advances once timePerFrame divided by speedMultiplier has passed since
        // timeSave, so 10 fps at speedMultiplier 2 gives 0.05 s per frame; a timePerFrame of 0
        // freezes the clip.
        if(Time.time > (timePerFrame / speedMultiplier) + timeSave && !hasFinished && timePerFrame > 0)
        {
            frameIndex += 1;
            animationHandler();
        }
    }

    public void updateClip()
    {
        // Shows the current frameIndex of clip 0 without resetting it, so the index must exist in
        // that clip.
        currentClip = animatedClips.clips[0];
        updateSprite();
    }

    private void animationHandler()
    {
        // Past the last frame, a clip with connectedAnimation -1 loops to frame 0; otherwise
        // playback switches to the connected clip, which shows its own frame, so this call
        // returns.
        if(frameIndex > currentClip.frames.Length - 1)
        {
            if (currentClip.connectedAnimation == -1)
            {
                frameIndex = 0;
            }
            else
            {
                changeAnimation(currentClip.connectedAnimation);
                return;
            }
        }
        sr.sprite = currentClip.frames[frameIndex];
        // When reached through changeAnimation, change is set and timeSave is left as it was;
        // otherwise the snapshot moves to now, so the next frame waits a full duration.
        if (!change)
        {
            timeSave = Time.time;
        }
        change = false;
    }

    public void updateSprite()
    {
        sr.sprite = currentClip.frames[frameIndex];
    }

    public float speedMultiplier = 1f;

    public void changeAnimation(int clipIndex, bool restart = true)
    {
        if (animatedClips == null)
        {
            return;
        }
        // Indexes at or past the clip count are ignored.
        if (clipIndex >= animatedClips.clips.Length)
        {
            return;
        }
        // With restart false, asking for the clip already playing does nothing, so callers can
        // request it every frame without restarting it.
        if (currentClip == animatedClips.clips[clipIndex] && !restart)
        {
            return;
        }
        change = true;
        currentClip = animatedClips.clips[clipIndex];
        // Without resetFrameIndex the new clip continues from the current frame number, which must
        // exist in that clip.
        if (currentClip.resetFrameIndex)
        {
            frameIndex = 0;
            timeSave = Time.time;
        }
        // For example, 12 fps gives a timePerFrame of 1/12, about 0.083 s; 0 or less stops
        // automatic advancing.
        if(currentClip.framesPerSecond > 0)
        {
            timePerFrame = 1f / currentClip.framesPerSecond;
        }
        else
        {
            timePerFrame = 0;
        }
        hasFinished = false;
        currentindex = clipIndex;
        // Shows the frame now instead of waiting for the next timer tick.
        animationHandler();
    }


}
