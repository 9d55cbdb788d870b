using System;
using UnityEngine;

/// <summary>
/// Readme SriptableObject used to display a Readme inside Unity
/// You can modify it to store custom fields
/// </summary>
public class Readme : ScriptableObject
{
    /// <summary>
    /// Data fields shown by a Readme inspector; loadedLayout marks whether its layout was applied.
    /// </summary>
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
