/*
 * Fills each scene for Engine.Load, which clears the engine's own lists and then calls Lobby,
 * RoomInBetween or Classroom by build index. Each builder first calls Begin, then creates objects
 * through Obj. The engine records those objects, and the behaviours on them, in creation order, so
 * the order of AddComponent calls here is the order in which Start and Update run. Button makes an
 * object and also records its name and action in buttons, which host's click command searches.
 * Classroom stores its generalController in general, which host's look reads.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes in code, in build order (0 lobby, 1 the room in between, 2 the
/// classroom), and wires the scripts' fields as the scene files would. Behaviours are created in
/// the order their Start and Update must run. Missing art is blank placeholder sprites named for
/// what they show.
/// </summary>
public static class scenes
{
    /// <summary>
    /// The current scene's UI buttons with what their OnClick calls.
    /// </summary>
    public static readonly List<(string name, GameObject obj, Action press)> buttons = new List<(string, GameObject, Action)>();
    /// <summary>
    /// Set only by Classroom. It is null in the lobby and the room in between, and host's look
    /// checks for that before printing classroom state.
    /// </summary>
    public static generalController general;

    public static void Lobby()
    {
        Begin();
        // Created before the page objects, because the buttons below bind to this instance's
        // methods.
        lobby menu = Add<lobby>("lobby");
        // The credits page starts inactive, so its back button cannot be clicked until that page
        // is shown.
        GameObject main = Obj("main screen"), credits = Obj("credits", null, false);
        Text("title", main, "Main menu");
        Button("start", main, menu.startGame);
        Button("credits", main, menu.toCredits);
        Text("credits text", credits, "Credits");
        Button("back", credits, menu.toMain);
        // Page 0 holds the main screen and page 1 the credits, matching which of the two objects
        // starts active.
        menu.pages = new[] { new lobby.page { gameobjects = new[] { main } }, new lobby.page { gameobjects = new[] { credits } } };
    }

    public static void RoomInBetween()
    {
        Begin();
        theRoomInBetween room = Add<theRoomInBetween>("room in between");
        // Indexed in this order: days 1 to 3 at 0 to 2, then the ending at 3. All four start
        // active and have no parent.
        room.dayObjs = new[] { Text("card day 1", null, "Day 1").gameObject, Text("card day 2", null, "Day 2").gameObject, Text("card day 3", null, "Day 3").gameObject, Text("ending", null, "The end").gameObject };
    }

    public static void Classroom()
    {
        Begin();
        GameObject room = Obj("classroom");
        GameObject camObj = Obj("main camera");
        camObj.AddComponent<Camera>();
        // Same pose as view 0 below.
        camObj.transform.position = new Vector3(0, 1.2f, 0);
        // The four controllers share the classroom object and are added in this order. Each frame
        // therefore runs cameraController, generalController, computerController and
        // notebookController, in that order, ahead of every behaviour added later here.
        cameraController cam = room.AddComponent<cameraController>();
        generalController g = general = room.AddComponent<generalController>();
        computerController pc = room.AddComponent<computerController>();
        notebookController nb = room.AddComponent<notebookController>();
        cam.general = pc.general = nb.general = g;
        cam.cameraObj = camObj;
        g.cam = cam;
        g.computer = pc;
        g.notebook = nb;
        // Arguments follow Day's order: teacher seconds per metre, seconds until the friend is
        // lost, refill seconds, notebook seconds, then the computer progressions. Day 1 is 1.5
        // s/m, 40 s, 4 s, 90 s and progressions 3, 2, 20.
        g.days = new[] { Day(1.5f, 40, 4, 90, 3, 2, 20), Day(1.2f, 30, 4, 80, 5, 3, 30), Day(1, 25, 4, 70, 8, 4, 40) };

        // The views in STATES order, with the objects each shows and the camera's pose there.
        GameObject left = Button("left", null, g.leftArrow), right = Button("right", null, g.rightArrow, false), back = Button("back", null, g.backArrow, false);
        // All three start inactive, and of the arrows only left starts active, matching view 0's
        // list. The same arrow objects are reused across views: left is in views 0 and 2, right in
        // 2 and 3, back in 1 and 4.
        GameObject screen = Obj("screen", null, false), notebook = Obj("notebook", null, false), friendBar = Obj("friend bar", null, false);
        // View 1 moves 0.5 toward the screen. Views 2 and 3 turn the camera 45 and 90 degrees to
        // the left about y. View 4 drops to 1.1 and pitches 60 degrees down toward the notebook.
        g.stateDatas = new[]
        {
            View(new Vector3(0, 1.2f, 0), Vector3.zero, left, Button("computer", null, g.enterComputer), Button("notebook", null, g.enterNotebook)),
            View(new Vector3(0, 1.2f, 0.5f), Vector3.zero, back, screen),
            View(new Vector3(0, 1.2f, 0), new Vector3(0, -45, 0), left, right),
            View(new Vector3(0, 1.2f, 0), new Vector3(0, -90, 0), right, friendBar),
            View(new Vector3(0, 1.1f, 0.2f), new Vector3(60, 0, 0), back, notebook),
        };

        // The mask icons, lock, strike marks, mask animation, sounds and vignette.
        Color32[] tints = { new Color32(60, 160, 255, 255), new Color32(255, 200, 40, 255), new Color32(120, 220, 90, 255) };
        g.maskDatas = new generalController.maskData[3];
        for (int i = 0; i < 3; i++)
        {
            string mask = "mask " + (i + 1);
            // Mask 1 uses the sprite "mask 1 worn" when active, "mask 1" otherwise, and tints[0],
            // the blue (60, 160, 255), as its vignette colour.
            g.maskDatas[i] = new generalController.maskData { active = Art(mask + " worn"), inactive = Art(mask), icon = Add<Image>(mask + " icon"), vignetteColor = tints[i] };
            // Each icon starts showing its unworn sprite.
            g.maskDatas[i].icon.sprite = g.maskDatas[i].inactive;
        }
        g.lockIcon = Add<Image>("lock icon");
        // All three strike marks start active.
        g.strikeObjects = new[] { Obj("strike 1"), Obj("strike 2"), Obj("strike 3") };
        g.maskAnimator = Add<Animator>("mask");
        g.maskClips = new[] { new AnimationClip { name = "mask on" }, new AnimationClip { name = "mask swap" }, new AnimationClip { name = "mask off" } };
        // Music and footsteps start playing; the break sound does not.
        g.music = Audio("music", true);
        g.teacherWalk = Audio("footsteps", true);
        g.teacherBreak = Audio("break", false);
        Volume volume = Add<Volume>("post processing");
        volume.profile = new VolumeProfile();
        volume.profile.Add<Vignette>();
        // The controller shares the volume's object and is handed the volume directly.
        g.postprocessingController = volume.gameObject.AddComponent<postprocessingController>();
        g.postprocessingController.postProcessing = volume;

        // The computer: a screen on the computer layer, its cover, and the three minigame pages.
        screen.layer = 8;
        // The screen sits 1 unit ahead of the starting camera at eye height 1.2, and its 0.8 x 0.5
        // collider is the thing on layer 8.
        screen.transform.position = new Vector3(0, 1.2f, 1);
        screen.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.5f, 0.02f);
        // 1 << 8 is 256, the bit for layer 8, which is the layer the screen was given above.
        pc.computer = new LayerMask { value = 1 << 8 };
        pc.coverupImage = Add<Image>("cover", screen);
        pc.coverupImage.color = pc.programmingColor = new Color32(30, 30, 40, 255);
        pc.classroomColor = new Color32(230, 230, 210, 255);
        pc.rToLeave = Text("hide prompt", screen, "Tab hides the screen.").gameObject;
        // Desktop is active itself but sits under the inactive screen, so its buttons cannot be
        // clicked until the screen is shown.
        GameObject desktop = Obj("desktop", screen);
        pc.activeObjects = new[] { desktop };
        pc.checkmark = Obj("checkmark", desktop, false);
        // Only the whack page starts active. The page index matches the minigame index passed to
        // changePage.
        GameObject[] pages = { Obj("whack page", desktop), Obj("typing page", desktop, false), Obj("follow page", desktop, false) };
        pc.minigames = new computerController.minigameData[3];
        pc.oneButtons = new Image[4];
        pc.twoCharacters = new TextMeshProUGUI[6];
        for (int i = 0; i < 3; i++)
        {
            // Copying i gives each lambda its own value, as in the two loops below. Capturing the
            // shared loop variable would make every button call changePage(3).
            int n = i;
            // Each bar, such as "whack page progress", sits on the desktop rather than on its
            // page, so it stays active whichever page is shown.
            pc.minigames[i] = new computerController.minigameData { progressBar = Add<Image>(pages[i].name + " progress", desktop), objects = new[] { pages[i] } };
            Button("page " + i, desktop, () => pc.changePage(n));
        }
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            // Each of "whack 0" to "whack 3" gets an Image that starts in the disabled grey.
            // oneDisabledColor receives the same value on every pass.
            pc.oneButtons[i] = Button("whack " + i, pages[0], () => pc.whackInteraction(n)).AddComponent<Image>();
            pc.oneButtons[i].color = pc.oneDisabledColor = new Color32(90, 90, 90, 255);
        }
        for (int i = 0; i < 6; i++)
        {
            pc.twoCharacters[i] = Text("letter " + (i + 1), pages[1], "_");
        }
        pc.oneActiveColor = new Color32(255, 80, 80, 255);
        pc.twoText = Text("word", pages[1], "");
        pc.twoPossibleTexts = new[] { "code", "loop", "array", "debug", "class", "string", "method", "void" };
        // The target sits at z 0.98, 0.02 nearer the camera than the screen.
        pc.threeFollower = Obj("target", pages[2]);
        pc.threeFollower.transform.position = new Vector3(0, 1.2f, 0.98f);

        // The notebook: a sum, four answer buttons each holding its option, and two bars.
        nb.title = Text("question", notebook, "");
        nb.options = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            // Answers are numbered 1 to 4, so answerQuestion receives 1 to 4 rather than array
            // indexes.
            int n = i + 1;
            // The option text is a child of its answer button's object, so it shows and hides with
            // the notebook.
            nb.options[i] = Text("option " + n, Button("answer " + n, notebook, () => nb.answerQuestion(n)), "");
        }
        nb.progressBars = new[] { Add<Image>("notebook progress", notebook) };
        nb.timeBars = new[] { Add<Image>("notebook timer", notebook) };

        // The friend, held through a holdableButton, with its boredom bar in the friend view.
        GameObject friendObj = Obj("friend");
        friendController friend = g.friend = friendObj.AddComponent<friendController>();
        // Clip indexes are 0 calm, 1 restless, 2 bored and 3 upset.
        AnimationObject moods = Animation("friend", "calm", "restless", "bored", "upset");
        // Links upset (3) to calm (0).
        moods.clips[3].connectedAnimation = 0;
        // Added after friendController on the same object, so the animation runs after the
        // friend's Update each frame.
        friend.friend = Animated(friendObj, moods);
        friend.general = g;
        friend.progressGraphic = Add<Image>("boredom", friendBar);
        friend.tutorial = Text("friend tutorial", null, "Hold the mouse on your friend to calm them.").gameObject;
        // host's hover and leave commands reach the friend through this component's OnPointerEnter
        // and OnPointerExit. Each UnityEvent is created before AddListener, which would throw on a
        // null field.
        holdableButton hold = friendObj.AddComponent<holdableButton>();
        hold.eventToExecuteOnEnter = new UnityEvent();
        hold.eventToExecuteOnEnter.AddListener(friend.hoverFriendButton);
        hold.eventToExecuteOnExit = new UnityEvent();
        hold.eventToExecuteOnExit.AddListener(friend.stopHoverFriendButton);

        // The teacher patrols A and B at the front and may turn to the check node by the desk.
        GameObject teacherObj = Obj("teacher");
        // The teacher starts at (0, 0, 8), not on its starting node A at (-4, 0, 6).
        teacherObj.transform.position = new Vector3(0, 0, 8);
        teacherController teacher = g.teacher = teacherObj.AddComponent<teacherController>();
        teacher.general = g;
        // Clip indexes are 0 patrol, 1 to desk and 2 back to patrol; the node settings below use
        // them.
        teacher.teacher = Animated(teacherObj, Animation("teacher", "patrol", "to desk", "back to patrol"));
        teacher.teacherMadStatic = Add<SpriteRenderer>("mad teacher");
        teacher.teacherMadStatic.sprite = Art("mad teacher");
        // Hidden at start, and host's look skips disabled sprite renderers.
        teacher.teacherMadStatic.enabled = false;
        nodePath a = Node("node A", -4, 6), b = Node("node B", 4, 6), check = Node("check node", 1, 2);
        // Moves and clips are paired by index. A and B lead only to each other with clip 0. Their
        // player node is the check node, reached with clip 1. The check node leads back to A or B,
        // each with clip 2.
        a.possibleMoveNodes = new[] { b };
        b.possibleMoveNodes = new[] { a };
        a.possibleNextAnims = b.possibleNextAnims = new[] { 0 };
        a.nodeForPlayer = b.nodeForPlayer = check;
        a.animForPlayer = b.animForPlayer = 1;
        check.possibleMoveNodes = new[] { a, b };
        check.possibleNextAnims = new[] { 2, 2 };
        teacher.startingNode = a;
    }

    static void Begin()
    {
        // Engine.Load clears only the engine's lists, so without this the last scene's buttons and
        // controller would stay visible to host.
        buttons.Clear();
        general = null;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        // A null parent leaves a root object. The parent is set before SetActive so that
        // activeInHierarchy is right from the start.
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        // Every component gets its own new object, named after it.
        return Obj(name, parent).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    static GameObject Button(string name, GameObject parent, Action press, bool active = true)
    {
        // The object gets " button" added to its name, while buttons keeps the bare name: "click
        // start" finds the object "start button".
        GameObject o = Obj(name + " button", parent, active);
        buttons.Add((name, o, press));
        return o;
    }

    static Sprite Art(string name)
    {
        // A sprite holding only a name, which look prints.
        return new Sprite { name = name };
    }

    static AudioSource Audio(string name, bool playing)
    {
        AudioSource source = Add<AudioSource>(name);
        if (playing)
        {
            source.Play();
        }
        return source;
    }

    static nodePath Node(string name, float x, float z)
    {
        nodePath node = Add<nodePath>(name);
        // Nodes lie on the floor at y 0.
        node.transform.position = new Vector3(x, 0, z);
        return node;
    }

    static generalController.stateData View(Vector3 position, Vector3 rotation, params GameObject[] objects)
    {
        return new generalController.stateData { objects = objects, cameraPosition = position, cameraRotation = rotation };
    }

    static generalController.dayData Day(float teacher, float friendLose, float friendRefill, float notebook, params int[] computer)
    {
        return new generalController.dayData { secondsPerMeterTeacher = teacher, secondsForFriendLose = friendLose, secondsForFriendRefill = friendRefill, secondsForNotebook = notebook, progressionsComputer = computer };
    }

    /// <summary>
    /// Two-frame looping clips at 4 fps, each frame a placeholder sprite.
    /// </summary>
    static AnimationObject Animation(string what, params string[] clipNames)
    {
        // Array.ConvertAll keeps order, so clip indexes follow clipNames.
        AnimationObject animation = ScriptableObject.CreateInstance<AnimationObject>();
        animation.clips = Array.ConvertAll(clipNames, n =>
        {
            AnimationClipObject clip = ScriptableObject.CreateInstance<AnimationClipObject>();
            clip.name = n;
            clip.framesPerSecond = 4;
            clip.resetFrameIndex = true;
            // Frames are named like "teacher patrol 1" and "teacher patrol 2".
            clip.frames = new[] { Art(what + " " + n + " 1"), Art(what + " " + n + " 2") };
            return clip;
        });
        return animation;
    }

    static animatedObject Animated(GameObject o, AnimationObject clips)
    {
        animatedObject animated = o.AddComponent<animatedObject>();
        // The renderer sits on the same object, so look reports its sprite next to that object's
        // name.
        animated.sr = o.AddComponent<SpriteRenderer>();
        animated.animatedClips = clips;
        return animated;
    }
}
