/*
 * Asset grouping sprite clips, which animatedObject selects by array index.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationObject", menuName = "Scriptable Objects/Animation Object")]
public class AnimationObject : ScriptableObject
{
    public AnimationClipObject[] clips;
}
