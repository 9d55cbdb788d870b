/*
 * Runs three computer minigames, one per page: clicking a lit button in time, typing a shown word,
 * and keeping the pointer near a bobbing target. generalController calls computerUpdate each frame
 * while in the computer state. computerUpdate refreshes every progress bar and toggles a cover
 * screen with Tab. Until the current page reaches toComplete, it passes that page's minigame the
 * unscaled time since the snapshot Update last stored. All scoring goes through
 * addMinigameProgress, which applies the mask bonus and shows the checkmark on completion.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class computerController : MonoBehaviour
{
    public generalController general;
    public Image[] oneButtons;
    public Color32 oneDisabledColor;
    public Color32 oneActiveColor;
    /// <summary>
    /// Minigame 0 time at which the current lit or dark phase began; oneTimePerCall is that phase's
    /// length.
    /// </summary>
    public float oneTimeSnapshot;
    public float oneTimePerCall;
    public int buttonIndex;
    public GameObject threeFollower;
    /// <summary>
    /// Rest position of the follow target, captured in Start, around which it bobs.
    /// </summary>
    public Vector3 threeOgPos;
    public float threeMaxDistance = 0.2f;
    public float threeTimePerCall = 0.05f;
    public float threeTimeSnapshot;
    public TextMeshProUGUI[] twoCharacters;
    public TextMeshProUGUI twoText;
    public int currentTextIndex;
    /// <summary>
    /// Words to type; each letter is compared with a slot, so a word can be no longer than
    /// twoCharacters and must be lowercase to match typed keys.
    /// </summary>
    public string[] twoPossibleTexts;
    public Color32 programmingColor;
    public Color32 classroomColor;
    public Image coverupImage;
    public bool isHidden;
    public GameObject[] activeObjects;
    public GameObject rToLeave;
    public GameObject checkmark;

    // Start is called before the first frame update
    void Start()
    {
        twoText.text = twoPossibleTexts[Random.Range(0, twoPossibleTexts.Length)];
        threeOgPos = threeFollower.transform.position;
        // With no progress, button 0 starts lit and stays so until clicked, since whackUpdate does
        // not cycle before the first point.
        if(minigames[0].completed == 0)
        {
            oneButtons[0].color = oneActiveColor;
        }
    }


    // Update is called once per frame
    void Update()
    {
        timeSnapshot = Time.unscaledTime;
    }

    /// <summary>
    /// Per-minigame state; completed is a float because the follow game adds fractions, and
    /// generalController overwrites toComplete from the day settings.
    /// </summary>
    [System.Serializable]
    public class minigameData
    {
        public Image progressBar;
        public float minigameTime;
        public GameObject[] objects;
        public float completed;
        public int toComplete;
    }

    public minigameData[] minigames;

    public float timeSnapshot;

    public int page;
    public LayerMask computer;

    public void computerUpdate()
    {
        foreach(minigameData data in minigames)
        {
            // completed can pass toComplete through the mask bonus, but Image clamps fillAmount to
            // 0..1.
            data.progressBar.fillAmount = data.completed / data.toComplete;
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            rToLeave.SetActive(false);
            // Tab hides the minigame objects behind the cover in classroomColor and shows them
            // again with programmingColor; any press also hides the rToLeave object.
            isHidden = !isHidden;
            foreach(GameObject obj in activeObjects)
            {
                obj.SetActive(!isHidden);
            }
            if (isHidden)
            {
                coverupImage.color = classroomColor;
            }
            else
            {
                coverupImage.color = programmingColor;
            }
        }

        // A finished page runs nothing, and its minigame time stops.
        if(minigames[page].completed >= minigames[page].toComplete)
        {
            return;
        }

        switch (page)
        {
            case 0:
                whackUpdate(Time.unscaledTime - timeSnapshot);
                break;
            case 1:
                typeUpdate(Time.unscaledTime - timeSnapshot);
                break;
            case 2:
                followUpdate(Time.unscaledTime - timeSnapshot);
                break;
        }

        
    }

    // whack the button

    private bool oneIsActive = true;

    /// <summary>
    /// Alternates between a lit phase of 0.6 s and a dark phase of random length. The dark length
    /// is Lerp(2, 7, r^2.2) for a random r, so short waits are more likely; r = 0.5 gives 0.5^2.2 ≈
    /// 0.218, about 3.09 s.
    /// </summary>
    private void whackUpdate(float t)
    {
        minigames[0].minigameTime += t;
        if (minigames[0].completed == 0) return;
        if (oneTimeSnapshot + oneTimePerCall < minigames[0].minigameTime)
        {
            // A dark phase just ended, so the button chosen earlier lights.
            if (!oneIsActive)
            {
                oneButtons[buttonIndex].color = oneActiveColor;
                oneTimeSnapshot = minigames[0].minigameTime;
                oneTimePerCall = 0.6f;
            }
            else
            {
                // The lit phase ran out without a click, so every button goes dark and the next
                // one is chosen.
                foreach (Image oneButton in oneButtons)
                {
                    oneButton.color = oneDisabledColor;
                }
                buttonIndex = Random.Range(0, oneButtons.Length);
                oneTimeSnapshot = minigames[0].minigameTime;
                float pow = Mathf.Pow(Random.value, 2.2f);
                oneTimePerCall = Mathf.Lerp(2, 7, pow);
            }
            oneIsActive = !oneIsActive;
        }
        
    }

    /// <summary>
    /// Fills letter slots from A to Z key presses, clears the last one on Backspace, and scores a
    /// point when the slots spell twoText.
    /// </summary>
    private void typeUpdate(float t)
    {
        if (Input.GetKeyDown(KeyCode.Backspace) && currentTextIndex > 0)
        {
            currentTextIndex -= 1;
            twoCharacters[currentTextIndex].text = "_";
        }
        // KeyCode.A to KeyCode.Z have the values of the characters a to z, so casting to char
        // yields the typed lowercase letter. At most 6 slots are filled.
        for (int i = (int)KeyCode.A; i <= (int)KeyCode.Z; i++)
        {
            if (Input.GetKeyDown((KeyCode)i) && currentTextIndex < 6)
            {
                twoCharacters[currentTextIndex].text = ((char)i).ToString();
                currentTextIndex += 1;
            }
        }
        bool equal = true;
        // Only the first twoText.text.Length slots are compared, each by its first character, so
        // slot text must be non-empty; the "_" placeholder never equals a letter, so a word is
        // matched only when all its slots are typed.
        for (int i = 0; i < twoText.text.Length; i++)
        {
            if (twoCharacters[i].text[0] == twoText.text[i])
            {
                continue;
            }
            else
            {
                equal = false;
                break;
            }
        }
        // On a match the slots reset, a new random word is drawn (it may repeat), and one point is
        // added.
        if (equal)
        {
            foreach(TextMeshProUGUI text in twoCharacters)
            {
                text.text = "_";
            }
            currentTextIndex = 0;
            twoText.text = twoPossibleTexts[Random.Range(0, twoPossibleTexts.Length)];
            addMinigameProgress(1);
        }
        minigames[1].minigameTime += t;
    }

    /// <summary>
    /// The target bobs 0.08 units with sin(3t), a period of about 2.09 s. Every threeTimePerCall
    /// seconds of minigame time, a ray from the mouse against the computer layers scores 1 minus
    /// distance over threeMaxDistance; with 0.2, a hit 0.05 away scores 0.75, and one 0.2 or
    /// farther scores 0.
    /// </summary>
    private void followUpdate(float t)
    {
        minigames[2].minigameTime += t;
        threeFollower.transform.position = threeOgPos + new Vector3(0, Mathf.Sin(minigames[2].minigameTime * 3) * 0.08f, 0);
        if (threeTimeSnapshot + threeTimePerCall < minigames[2].minigameTime)
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 100, computer))
            {
                float distance = Vector3.Distance(hit.point, threeFollower.transform.position);
                float percentage = 1 - Mathf.Clamp01(distance / threeMaxDistance);
                addMinigameProgress(percentage);
            }
            threeTimeSnapshot = minigames[2].minigameTime;
        }
    }

    /// <summary>
    /// Hides the old page's objects, then shows the new page's objects if it is unfinished, or only
    /// the checkmark if it is done.
    /// </summary>
    public void changePage(int _page)
    {
        checkmark.SetActive(false);
        foreach (GameObject obj in minigames[page].objects)
        {
            obj.SetActive(false);
        }
        page = _page;
        if (minigames[page].completed < minigames[page].toComplete)
        {
            foreach (GameObject obj in minigames[page].objects)
            {
                obj.SetActive(true);
            }
        }
        else
        {
            checkmark.SetActive(true);
        }
    }

    /// <summary>
    /// Called by a button with its own index. Clicks count only in the lit phase; any click, hit or
    /// miss, ends that phase and starts a random dark phase, but only a click on buttonIndex
    /// scores. Before the first point only button 0 reacts.
    /// </summary>
    public void whackInteraction(int index)
    {
        if(index != 0 && minigames[0].completed == 0) { return; }
        if (!oneIsActive) return;
        if (oneIsActive)
        {
            if (index == buttonIndex)
            {
                addMinigameProgress(1);
            }
            foreach (Image oneButton in oneButtons)
            {
                oneButton.color = oneDisabledColor;
            }
            buttonIndex = Random.Range(0, oneButtons.Length);
            oneTimeSnapshot = minigames[0].minigameTime;
            float pow = Mathf.Pow(Random.value, 2.2f);
            oneTimePerCall = Mathf.Lerp(2, 7, pow);
            oneIsActive = false;
        }
    }

    /// <summary>
    /// Scores the current page, not a fixed minigame, so callers must run while their page is
    /// shown. With currentMask 1 the gain is multiplied by 1.8, so one typed word counts 1.8.
    /// Reaching toComplete hides the page's objects and shows the checkmark.
    /// </summary>
    public void addMinigameProgress(float progress)
    {
        if (general.currentMask != 1)
        {
            minigames[page].completed += progress;
        }
        else
        {
            minigames[page].completed += progress * 1.8f;
        }
        if (minigames[page].completed >= minigames[page].toComplete)
        {
            foreach (GameObject obj in minigames[page].objects)
            {
                obj.SetActive(false);
            }
            checkmark.SetActive(true);
        }
    }
}
