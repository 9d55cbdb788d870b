/*
 * Runs one classroom day. Start reads the saved day number and copies that day's settings into the
 * teacher, computer, friend and notebook controllers. Update checks for completion, sets music
 * pitch from progress, forwards computer updates and reads mask keys. The arrow and enter methods
 * move between view states through changeState, while cameraController follows currentState. A
 * failure adds a strike and freezes time for two real seconds; three strikes load scene 2, and
 * finishing every minigame saves the next day and loads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class generalController : MonoBehaviour
{

    [System.Serializable]
    public class dayData
    {
        public float secondsPerMeterTeacher;
        public float secondsForFriendLose;
        public float secondsForFriendRefill;
        public float secondsForNotebook;
        /// <summary>
        /// The toComplete target for each computer minigame, in minigame order.
        /// </summary>
        public int[] progressionsComputer = new int[3];
    }

    public dayData[] days;

    public int strikes;

    /// <summary>
    /// The integer values index stateDatas, so stateDatas needs one entry per state in this order.
    /// </summary>
    [System.Serializable]
    public enum STATES
    {
        DESK,
        COMPUTER,
        SIDE,
        FRIEND,
        NOTEBOOK
    }

    public STATES currentState;
    


    /// <summary>
    /// 0 means no mask; a value n from 1 up selects maskDatas[n - 1]. Mask 1 speeds computer
    /// scoring and mask 3 eases the friend meter.
    /// </summary>
    public int currentMask;

    /// <summary>
    /// currentMask values by name: 2 is the Quokka mask, the notebook mask.
    /// </summary>
    public static class mask
    {
        public const int Quokka = 2;
    }

    public GameObject[] strikeObjects;

    public cameraController cam;


    [System.Serializable]
    public class stateData
    {
        public GameObject[] objects;
        public Vector3 cameraPosition;
        public Vector3 cameraRotation;

    }

    public stateData[] stateDatas;

    public computerController computer;
    public friendController friend;
    public notebookController notebook;
    
    [System.Serializable]
    public class maskData
    {
        public Sprite active;
        public Sprite inactive;
        public Image icon;
        public Color32 vignetteColor;
    }

    public maskData[] maskDatas;
    public int day;
    public postprocessingController postprocessingController;
    public float finalPitch = 1.8f;
    public Image lockIcon;

    public Animator maskAnimator;
    public AnimationClip[] maskClips;

    public AudioSource music;
    public AudioSource teacherWalk;
    public AudioSource teacherBreak;

    public teacherController teacher;

    // Start is called before the first frame update
    void Start()
    {
        foreach(GameObject obj in strikeObjects)
        {
            obj.SetActive(false);
        }
        // A missing key gives day 0; the value indexes days, so it must be within that array.
        day = PlayerPrefs.GetInt("day", 0);
        teacher.secondsPerMeter = days[day].secondsPerMeterTeacher;

        for(int i = 0; i < computer.minigames.Length; i++) {
            computer.minigames[i].toComplete = days[day].progressionsComputer[i];
        }

        friend.timeToFill = days[day].secondsForFriendRefill;
        friend.timeToLose = days[day].secondsForFriendLose;
        notebook.timeForFail = days[day].secondsForNotebook;
        Application.targetFrameRate = 60;

        // Day 1 starts in the friend view: two left moves go DESK to SIDE to FRIEND, then the
        // camera jumps there.
        if(day == 1)
        {
            leftArrow();
            leftArrow();
            cam.forceEndCurrentSmoothing();
        }
        if(day == 0 || day == 2)
        {
            friend.tutorial.SetActive(false);
        }
        // Day 0 hides the friend and the third mask icon.
        if(day == 0)
        {
            friend.tutorial.SetActive(false);
            friend.gameObject.SetActive(false);
            maskDatas[2].icon.gameObject.SetActive(false);
        }
        else
        {
            // From day 1 on, the lock icon and the rToLeave object are hidden.
            lockIcon.gameObject.SetActive(false);
            computer.rToLeave.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each minigame adds its clamped completion divided by 2, and the sum is then averaged, so
        // minigames give at most 0.5 and the friend meter at most 0.25. With all minigames half
        // done and the meter at 0.4, val is 0.25 + 0.1 = 0.35, so pitch is Lerp(1, 1.8, 0.35) =
        // 1.28; at most val is 0.75, giving 1.6.
        bool allCompleted = true;
        float val = 0;
        foreach (computerController.minigameData mini in computer.minigames)
        {
            val += Mathf.Clamp01(mini.completed / mini.toComplete) / 2;
            if(mini.completed < mini.toComplete)
            {
                allCompleted = false;
            }
        }
        // LoadScene takes effect after this frame, so the rest of Update still runs once.
        if (allCompleted == true)
        {
            PlayerPrefs.SetInt("day", day+1);
            SceneManager.LoadScene(1);
        }

        val = val / (computer.minigames.Length);
        val += Mathf.Clamp01(friend.progress) / 4;

        music.pitch = Mathf.Lerp(1, finalPitch, val);

        if (currentState == STATES.COMPUTER)
        {
            computer.computerUpdate();
        }

        // Alpha1 to Alpha3 are the top-row keys 1 to 3. Pressing the key of the worn mask takes it
        // off.
        for (int i = (int)KeyCode.Alpha1; i <= (int)KeyCode.Alpha3; i++)
        {
            if (Input.GetKeyDown((KeyCode)i))
            {
                if (currentMask != i - (int)KeyCode.Alpha0)
                {
                    changeMask(i - (int)KeyCode.Alpha0);
                }
                else
                {
                    changeMask(0);
                }
            }
        }
    }

    /// <summary>
    /// Masks change only in desk or side view. Choosing the worn mask or 0 takes the mask off. The
    /// old icon shows its inactive sprite and the new one its active sprite. The animator plays
    /// clip 0 when putting a mask on from none, clip 1 when switching, and clip 2 when taking one
    /// off. The vignette goes to 0.45 in the new mask's color, or to 0 on removal.
    /// </summary>
    public void changeMask(int index)
    {
        if(currentState != STATES.DESK && currentState != STATES.SIDE)
        {
            return;
        }
        // index equal to maskDatas.Length passes because mask n uses entry n - 1.
        if(index > maskDatas.Length)
        {
            return;
        }
        
        if(currentMask != 0)
        {
            maskDatas[currentMask - 1].icon.sprite = maskDatas[currentMask - 1].inactive;
        }
        if (index != 0  && currentMask != index)
        {
            maskDatas[index - 1].icon.sprite = maskDatas[index - 1].active;
        }
        // Also taken when index and currentMask are both 0, which only replays clip 2.
        if (currentMask == index)
        {
            maskAnimator.Play(maskClips[2].name);
            if (currentMask != 0)
            {
                postprocessingController.changeVignette(0f, maskDatas[currentMask - 1].vignetteColor);
            }
            currentMask = 0;
        }
        else
        {
            if (index != 0)
            {
                if (currentMask == 0 && index != 0)
                {
                    maskAnimator.Play(maskClips[0].name);
                }
                else
                {
                    maskAnimator.Play(maskClips[1].name);
                }
                postprocessingController.changeVignetteOverride(0f);
                postprocessingController.changeVignette(0.45f, maskDatas[index - 1].vignetteColor);
            }
            else
            {
                postprocessingController.changeVignette(0f, maskDatas[currentMask - 1].vignetteColor);
                maskAnimator.Play(maskClips[2].name);
            }
            currentMask = index;
        }
        
        
    }

    public void enterComputer()
    {
        if (currentState == STATES.DESK)
        {
            changeState(STATES.COMPUTER);
        }
    }
    public void enterNotebook()
    {
        if (currentState == STATES.DESK)
        {
            changeState(STATES.NOTEBOOK);
        }
    }


    /// <summary>
    /// Views run FRIEND, SIDE, DESK from left to right; leftArrow and rightArrow step one along
    /// this line and do nothing at its ends or in the computer and notebook views.
    /// </summary>
    public void leftArrow()
    {
        if (currentState == STATES.DESK)
        {
            changeState(STATES.SIDE);
        }
        else if(currentState == STATES.SIDE)
        {
            changeState(STATES.FRIEND);
        }
    }

    public void rightArrow()
    {
        if (currentState == STATES.SIDE)
        {
            changeState(STATES.DESK);
        }
        else if (currentState == STATES.FRIEND)
        {
            changeState(STATES.SIDE);
        }
    }

    /// <summary>
    /// The second check sees the state after the first, but DESK fails it, so at most one change
    /// happens.
    /// </summary>
    public void backArrow()
    {
        if(currentState == STATES.COMPUTER)
        {
            changeState(STATES.DESK);
        }
        if (currentState == STATES.NOTEBOOK)
        {
            changeState(STATES.DESK);
        }
    }

    /// <summary>
    /// The old state's objects are hidden before the new one's are shown, so an object listed in
    /// both ends up active. Outside desk and side views the mask and lock icons drop to alpha 75 of
    /// 255, showing that masks cannot change there.
    /// </summary>
    public void changeState(STATES state)
    {
        foreach(GameObject obj in stateDatas[(int)currentState].objects)
        {
            obj.SetActive(false);
        }
        currentState = state;
        if (currentState == STATES.DESK || currentState == STATES.SIDE)
        {
            foreach(maskData mask in maskDatas)
            {
                mask.icon.color = new Color32(255, 255, 255, 255);
            }
            lockIcon.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            foreach(maskData mask in maskDatas)
            {
                mask.icon.color = new Color32(255, 255, 255, 75);
            }
            lockIcon.color = new Color32(255, 255, 255, 75);
        }
        foreach (GameObject obj in stateDatas[(int)currentState].objects)
        {
            // On day 0 the parent of the friend bar is never shown, keeping the friend out of view
            // that day.
            if (obj != friend.progressGraphic.transform.parent.gameObject || day != 0)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// strikes indexes strikeObjects before it is incremented, so strikeObjects needs one entry for
    /// each strike up to the third.
    /// </summary>
    public void playerFailed()
    {
        strikeObjects[strikes].SetActive(true);
        strikes++;
        StartCoroutine(fail());
    }

    /// <summary>
    /// With timeScale at 0 scaled waits do not progress, so the two-second pause uses real time.
    /// Afterwards the friend meter resets, the notebook's snapshot moves to now, and time, music
    /// and footsteps resume.
    /// </summary>
    IEnumerator fail()
    {
        teacher.teacher.sr.enabled = false;
        teacher.teacherMadStatic.enabled = true;
        teacherBreak.Stop();
        teacherBreak.Play();
        Time.timeScale = 0;
        music.Pause();
        teacherWalk.Pause();
        yield return new WaitForSecondsRealtime(2);
        teacher.teacher.sr.enabled = true;
        teacher.teacherMadStatic.enabled = false;
        friend.progress = 0;
        notebook.timeSnapshot = Time.time;
        Time.timeScale = 1;
        music.UnPause();
        teacherWalk.UnPause();
        // Strikes are checked after the pause, so the third strike's freeze still plays before
        // scene 2 loads.
        if(strikes >= 3)
        {
            SceneManager.LoadScene(2);
        }
    }

}
