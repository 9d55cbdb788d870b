/*
 * Asset describing one sprite clip, which animatedObject plays frame by frame.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationClipObject", menuName = "Scriptable Objects/Animation Clip Object")]
public class AnimationClipObject : ScriptableObject
{
    public Sprite[] frames;
    public bool resetFrameIndex;
    public int framesPerSecond;
    /// <summary>
    /// -1 makes the clip loop, and any other value is the index of the clip to switch to when this
    /// one ends.
    /// </summary>
    public int connectedAnimation = -1;
}
