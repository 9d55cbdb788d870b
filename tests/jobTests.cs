/*
 * Plays each feature through the game helpers and asserts what the player would see: shown
 * objects, image fills and tints, sprite and animator names, camera pose, audio and the current
 * scene. Each test starts with Open, which resets time scale, random state, mouse and stored day
 * before loading. Tests run one at a time because the object list, the Gizmos record and
 * PlayerPrefs are shared statics. Expected fills and positions follow from the seconds waited.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;
using static game;

/// <summary>
/// One test for each thing the game does, played through the scenes of play/.
/// </summary>
public class jobTests
{
    [Fact]
    public void Lobby_stores_day_0_shows_credits_and_starts()
    {
        // Open stores day 2 before loading the lobby, so reading 0 back shows that the lobby
        // resets it; the default of -1 keeps a missing key from passing.
        Open(0, 2);
        Assert.Equal(0, PlayerPrefs.GetInt("day", -1));
        Do("click credits");
        Assert.True(Shown("credits"));
        Assert.False(Shown("main screen"));
        Do("click back");
        Assert.True(Shown("main screen"));
        Assert.False(Shown("credits"));
        Do("click start");
        Assert.Equal(1, SceneManager.current);
    }

    [Fact]
    public void Room_shows_the_stored_day_and_a_click_goes_on_or_back_to_the_lobby()
    {
        Open(1, 1);
        // Stored day 1 shows the card for day 2; with stored day 3 the ending shows instead, and
        // the same press leads to scene 0 rather than 2.
        Assert.True(Shown("card day 2"));
        Assert.False(Shown("card day 1") || Shown("ending"));
        Do("down");
        Assert.Equal(2, SceneManager.current);
        Open(1, 3);
        Assert.True(Shown("ending"));
        Do("down");
        Assert.Equal(0, SceneManager.current);
    }

    [Fact]
    public void Views_move_show_their_objects_and_ease_the_camera()
    {
        Open(2);
        Transform cam = general.cam.cameraObj.transform;
        Do("click left", "wait 1");
        Assert.Equal(generalController.STATES.SIDE, general.currentState);
        Assert.True(Shown("right button"));
        Assert.Equal(315, cam.rotation.eulerAngles.y, 1);
        Do("click right", "click computer");
        Assert.True(Shown("screen"));
        Assert.False(Shown("left button"));
        // The lock icon is dimmed to alpha 75 while the computer is open and is back at 255 once
        // the view leaves it.
        Assert.Equal(75, Tint("lock icon").a);
        Do("click left");
        Assert.Equal(generalController.STATES.COMPUTER, general.currentState);
        // With the pointer at x = 0 for three seconds, the yaw eases to just under 360, turned
        // slightly left.
        Do("click back", "mouse 0 540", "wait 3");
        Assert.Equal(255, Tint("lock icon").a);
        Assert.InRange(cam.rotation.eulerAngles.y, 359.8f, 359.95f);
        Do("click notebook", "wait 3");
        Assert.Equal(new Vector3(0, 1.1f, 0.2f).ToString(), cam.position.ToString());
        Assert.Equal(60, cam.rotation.eulerAngles.x, 1);
        Assert.InRange(cam.rotation.eulerAngles.y, 359.99f, 360);
        // Engine.Load skips Open's resets, and the reloaded scene has a new controller, so the
        // camera is fetched again; a yaw set by hand must survive three seconds with the pointer
        // at 960, 540.
        Engine.Load(2);
        cam = general.cam.cameraObj.transform;
        cam.rotation = Quaternion.Euler(10, 20, 0);
        Do("mouse 960 540", "wait 3");
        Assert.Equal(20, cam.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void Masks_go_on_swap_and_come_off_in_desk_and_side_only()
    {
        Open(2);
        general.postprocessingController.postProcessing.profile.TryGet(out Vignette vignette);
        // Alpha1 puts on mask 1, whose data sits at index 0; within three seconds the vignette
        // eases to about 0.4 in that mask's color.
        Do("key Alpha1", "wait 3");
        Assert.Equal("mask 1 worn", Get<UnityEngine.UI.Image>("mask 1 icon").sprite.name);
        Assert.Equal("mask on", general.maskAnimator.state);
        Assert.InRange(vignette.intensity.value, 0.4f, 0.45f);
        Assert.Equal(general.maskDatas[0].vignetteColor, (Color32)vignette.color.value);
        Do("key Alpha2");
        Assert.Equal("mask 1", Get<UnityEngine.UI.Image>("mask 1 icon").sprite.name);
        Assert.Equal("mask 2 worn", Get<UnityEngine.UI.Image>("mask 2 icon").sprite.name);
        Assert.Equal("mask swap", general.maskAnimator.state);
        Do("key Alpha2", "wait 3");
        Assert.Equal("mask off", general.maskAnimator.state);
        Assert.InRange(vignette.intensity.value, 0, 0.05f);
        // Mask keys are ignored in the computer view, leaving currentMask at 0, the value for no
        // mask; in the side view Alpha3 sets it to 3, so it holds the key's number, one above the
        // data index.
        Do("click computer", "key Alpha1");
        Assert.Equal(0, general.currentMask);
        Do("click back", "click left", "key Alpha3");
        Assert.Equal(3, general.currentMask);
    }

    [Fact]
    public void Computer_hides_switches_pages_and_fills_each_minigame()
    {
        Open(2);
        Do("click computer", "key Tab");
        Assert.Equal(general.computer.classroomColor, Tint("cover"));
        Assert.False(Shown("desktop") || Shown("hide prompt"));
        Do("key Tab");
        Assert.Equal(general.computer.programmingColor, Tint("cover"));
        Assert.True(Shown("desktop"));
        Assert.False(Shown("hide prompt"));
        // Button 1 is not the lit one, so its click adds nothing; button 0 adds one hit of three,
        // 1/3 to three decimals.
        Do("click whack 1");
        Assert.Equal(0, Fill("whack page progress"));
        Do("click whack 0");
        Assert.Equal(1 / 3f, Fill("whack page progress"), 3);
        Do("click page 1", "key X", "key Backspace");
        Assert.False(Shown("whack page"));
        Assert.Equal("_", Text("letter 1"));
        TypeWord();
        // One frame after the whole word is typed the fill reads 0.5: one word of the two that
        // finish the page in the day test below.
        Do("wait 0");
        Assert.Equal(0.5f, Fill("typing page progress"));
        Do("click page 2", "wait 1");
        float follow = Fill("follow page progress");
        Assert.InRange(follow, 0.2f, 1);
        Do("mouse 0 540", "wait 1");
        Assert.Equal(follow, Fill("follow page progress"));
    }

    [Fact]
    public void Notebook_asks_a_sum_with_one_right_choice_that_fills_progress()
    {
        Open(2, 1, teacher: false);
        Do("click right", "click right", "click notebook");
        Do("click answer " + RightAnswer());
        Assert.Equal(0.1f, Fill("notebook progress"), 3);
        Open(2, 0, teacher: false);
        // On day 0 the first question is a tutorial with the numbered answers hidden; 91 seconds,
        // past the 90-second notebook timer, brings them in.
        Do("click notebook", "wait 91");
        Assert.True(Shown("answer 1 button"));
    }

    [Fact]
    public void Friend_gets_bored_and_a_hold_calms_them()
    {
        Open(2, 0);
        Assert.False(Shown("friend"));
        Open(2, 1, teacher: false);
        Assert.True(Shown("friend tutorial") && Shown("friend bar"));
        Do("wait 12");
        // With timeToLose at 30 on day 1, twelve seconds drain 12/30 = 0.4, leaving about 0.6.
        Assert.InRange(Fill("boredom"), 0.55f, 0.65f);
        Assert.StartsWith("friend restless", Sprite("friend"));
        // Holding the button without hovering the friend keeps draining at about 1/30 per second;
        // holding while hovering refills the bar within two seconds and ends the tutorial.
        Do("down", "wait 1");
        Assert.InRange(Fill("boredom"), 0.5f, 0.58f);
        Do("hover friend", "wait 2");
        Assert.Equal(1, Fill("boredom"));
        Assert.False(Shown("friend tutorial"));
        Assert.StartsWith("friend calm", Sprite("friend"));
    }

    [Fact]
    public void Teacher_walks_the_legs_and_strikes_at_the_check_node()
    {
        Open(2);
        teacherController teacher = general.teacher;
        Assert.Equal(8, teacher.transform.position.z);
        Vector3 check = Find("check node").transform.position;
        Assert.True(Until(() => teacher.nextNode == Get<nodePath>("check node"), 60));
        Assert.StartsWith("teacher to desk", Sprite("teacher"));
        // metres is the larger of the x and z gaps from the last node to the check node; at day
        // 0's pace of 1.5 seconds a metre, a 4-metre leg takes 6 seconds from timeStamp to the
        // strike.
        float start = teacher.timeStamp, metres = Mathf.Max(Mathf.Abs(check.x - teacher.lastPos.x), Mathf.Abs(check.z - teacher.lastPos.z));
        Do("wait 0");
        // After one frame the sprite is flipped when the check node lies at a larger x than the
        // last node.
        Assert.Equal(teacher.lastPos.x < check.x, Get<SpriteRenderer>("teacher").flipX);
        Assert.True(Until(() => general.strikes == 1, 10));
        Assert.Equal(1.5f * metres, Time.time - start, 1);
        Assert.Equal(check.x, teacher.transform.position.x);
        Open(2);
        Find("node A").transform.position = new Vector3(-4, 0, 3.3f);
        Assert.True(Until(() => general.teacher.nextNode != Get<nodePath>("node A"), 8));
    }

    [Fact]
    public void A_strike_pauses_two_real_seconds_and_the_third_reloads_the_classroom()
    {
        Open(2, 1, teacher: false);
        Do("wait 5");
        general.playerFailed();
        Assert.True(Shown("strike 1"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(general.music.isPlaying || general.teacherWalk.isPlaying);
        Assert.True(general.teacherBreak.isPlaying && Get<SpriteRenderer>("mad teacher").enabled);
        // The freeze lasts two seconds even at time scale 0: still frozen after 1.9, running after
        // 2.1, with the music and footsteps back.
        Do("wait 1.9");
        Assert.Equal(0, Time.timeScale);
        Do("wait 0.2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(general.music.isPlaying && general.teacherWalk.isPlaying);
        Assert.False(Get<SpriteRenderer>("mad teacher").enabled);
        Assert.InRange(Fill("boredom"), 0.99f, 1);
        Assert.InRange(Time.time - general.notebook.timeSnapshot, 0, 0.2f);
        // The first controller is kept to compare by reference: the third strike reloads the
        // classroom, giving a new controller with 0 strikes.
        generalController first = general;
        general.playerFailed();
        Do("wait 2.1");
        general.playerFailed();
        Do("wait 2.1");
        Assert.NotSame(first, general);
        Assert.Equal(0, general.strikes);
    }

    [Fact]
    public void A_day_takes_its_settings_and_finishing_the_computer_starts_the_next()
    {
        Open(2, 1);
        Assert.Equal(1.2f, general.teacher.secondsPerMeter);
        Assert.Equal(30, general.friend.timeToLose);
        Assert.Equal(5, general.computer.minigames[0].toComplete);
        Assert.Equal(270, general.cam.cameraObj.transform.rotation.eulerAngles.y, 1);
        Open(2, 0, teacher: false);
        // On day 0 three hits finish the whack page: the click on button 0 plus two lit buttons,
        // each found by WhackLit within ten seconds.
        Do("click computer", "click whack 0");
        WhackLit();
        WhackLit();
        Assert.True(Shown("checkmark"));
        Assert.False(Shown("whack page"));
        Assert.InRange(general.music.pitch, 1.1f, 1.2f);
        Do("click page 1");
        TypeWord();
        TypeWord();
        // Two words finish typing; four seconds of following finish the last page and end the day,
        // so scene 1 loads and the stored day becomes 1.
        Do("click page 2", "wait 4");
        Assert.Equal(1, SceneManager.current);
        Assert.Equal(1, PlayerPrefs.GetInt("day", 0));
    }

    [Fact]
    public void Sprite_animation_advances_loops_hands_on_and_holds()
    {
        Open(0);
        Sprite[] s = { new Sprite { name = "a" }, new Sprite { name = "b" }, new Sprite { name = "c" } };
        AnimationObject clips = ScriptableObject.CreateInstance<AnimationObject>();
        clips.clips = new[] { Clip(10, -1, s[0], s[1]), Clip(0, -1, s[2], s[1]), Clip(10, 0, s[2], s[1]) };
        animatedObject anim = new GameObject("animated").AddComponent<animatedObject>();
        anim.sr = anim.gameObject.AddComponent<SpriteRenderer>();
        anim.animatedClips = clips;
        anim.speedMultiplier = 2;
        string Step(float seconds)
        {
            Engine.Step(seconds);
            return anim.sr.sprite.name;
        }
        // With speedMultiplier 2 each frame lasts 1 / (10 × 2) = 0.05 s: totals of 0.01 and 0.04
        // show a, 0.07 shows b, and 0.13 has looped back to a.
        Assert.Equal("a", Step(0.01f));
        Assert.Equal("a", Step(0.03f));
        Assert.Equal("b", Step(0.03f));
        Assert.Equal("a", Step(0.06f));
        anim.changeAnimation(0, false);
        Assert.Equal("a", Step(0.01f));
        anim.changeAnimation(2);
        // Clip 2 from its start shows c at 0.01 and b at 0.07; at 0.13 it has ended and clip 0
        // shows a.
        Assert.Equal("c", Step(0.01f));
        Assert.Equal("b", Step(0.06f));
        Assert.Equal("a", Step(0.06f));
        anim.changeAnimation(1);
        Assert.Equal("c", Step(1));
        anim.updateClip();
        Assert.Equal("a", anim.sr.sprite.name);
    }

    /// <summary>
    /// next is the clip index to hand on to; -1, the default asserted below, makes the clip loop as
    /// clip 0 does.
    /// </summary>
    static AnimationClipObject Clip(int fps, int next, params Sprite[] frames)
    {
        AnimationClipObject clip = ScriptableObject.CreateInstance<AnimationClipObject>();
        clip.framesPerSecond = fps;
        clip.connectedAnimation = next;
        clip.resetFrameIndex = true;
        clip.frames = frames;
        return clip;
    }

    [Fact]
    public void Editor_data_makes_assets_and_nodes_draw_their_gizmo()
    {
        Assert.Equal(-1, ScriptableObject.CreateInstance<AnimationClipObject>().connectedAnimation);
        Assert.Equal("Scriptable Objects/Animation Object", typeof(AnimationObject).GetCustomAttribute<CreateAssetMenuAttribute>().menuName);
        Open(2);
        // The Gizmos record is static and outlives each test, so it is cleared before the draw
        // message is sent.
        Gizmos.wireCubes.Clear();
        Engine.Send("OnDrawGizmos");
        Assert.Contains((Find("check node").transform.position, Vector3.one), Gizmos.wireCubes);
    }
}
