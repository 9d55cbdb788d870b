using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that play/ builds through the host's commands and reads what the player sees.
/// </summary>
static class game
{
    public static generalController general => scenes.general;

    /// <summary>
    /// Loads a scene on the given stored day; without the teacher, no strike comes from the patrol.
    /// </summary>
    public static void Open(int scene, int day = 0, bool teacher = true)
    {
        Time.timeScale = 1;
        UnityEngine.Random.InitState(day + 1);
        Input.SetMouseButton(false);
        PlayerPrefs.SetInt("day", day);
        host.Load(scene);
        if (!teacher)
        {
            general.teacher.enabled = false;
        }
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Do(command);
        }
    }

    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    public static bool Shown(string name) => Find(name).activeInHierarchy;
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static string Text(string name) => Get<TextMeshProUGUI>(name).text;
    public static float Fill(string name) => Get<Image>(name).fillAmount;
    public static Color32 Tint(string name) => (Color32)Get<Image>(name).color;
    public static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;

    /// <summary>
    /// Runs frames until done holds, for at most the given seconds; says whether it came.
    /// </summary>
    public static bool Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Do("wait 0");
        }
        return done();
    }

    public static void WhackLit()
    {
        int lit = -1;
        Assert.True(Until(() => (lit = Array.FindIndex(general.computer.oneButtons, b => ((Color32)b.color).r == 255)) >= 0, 10));
        Do("click whack " + lit);
    }

    public static void TypeWord()
    {
        foreach (char c in Text("word"))
        {
            Do("key " + char.ToUpper(c));
        }
    }

    /// <summary>
    /// Works out the sum shown and returns the one button, 1 to 4, that shows its value.
    /// </summary>
    public static int RightAnswer()
    {
        string[] sum = Text("question").Split(' ');
        int a = int.Parse(sum[0].Trim('(', ')')), b = int.Parse(sum[2].Trim('(', ')'));
        string c = (sum[1] == "+" ? a + b : a - b).ToString();
        int[] right = Array.FindAll(new[] { 1, 2, 3, 4 }, i => Text("option " + i) == i + ") " + c);
        Assert.Single(right);
        return right[0];
    }
}
