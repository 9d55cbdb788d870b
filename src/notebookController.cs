/*
 * Runs a timed arithmetic quiz: within each timeForFail-second round the player must reach
 * questionsForEnd correct answers, or general.playerFailed() is called. Update drives the time and
 * progress bars from timeSnapshot and questionsAnswered, and calls timePassed when the round
 * expires, which restarts both. changeQuestion fills title and the four options, and UI buttons
 * call answerQuestion, which scores or penalises the pick before requesting the next problem.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class notebookController : MonoBehaviour
{
    public generalController general = null;
    public int currentQuestion = 0;
    public TextMeshProUGUI title;
    public TextMeshProUGUI[] options;
    /// <summary>
    /// Index 0–3 of the option holding the correct value, or -1 while the day-0 prompt is showing.
    /// </summary>
    int answer = 0;
    public Image[] progressBars;
    public Image[] timeBars;

    public float timeForFail = 20;
    public int questionsForEnd = 10;
    public float timeSnapshot = 0;
    public int questionsAnswered = 0;

    public int secondsPerLose = 3;

    // Start is called before the first frame update
    void Start()
    {
        timeSnapshot = Time.time;
        // On day 0 only the fourth button is shown as a tutorial prompt; answer -1 makes that
        // button (index 4) count as wrong, so the first real question appears without scoring
        // and without the time cost.
        if(general.day == 0)
        {
            title.text = "This is the notebook.\nAnswer the problems before the \ntime runs out.";
            foreach(TextMeshProUGUI option in options)
            {
                option.text = "";
                option.transform.parent.gameObject.SetActive(false);
            }

            options[3].transform.parent.gameObject.SetActive(true);
            options[3].text = "Ok.";
            answer = -1;
        }
        else
        {
            changeQuestion();
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach(Image timeBar in timeBars)
        {
            timeBar.fillAmount = Mathf.Lerp(1, 0, (Time.time - timeSnapshot) / timeForFail);
        }

        foreach(Image progressBar in progressBars)
        {
            // Lerp clamps its fraction, so a count pushed past questionsForEnd by a double credit
            // still shows a full bar.
            progressBar.fillAmount = Mathf.Lerp(0, 1, (float)questionsAnswered / questionsForEnd);
        }
        
        if((Time.time - timeSnapshot) / timeForFail > 1)
        {
            timePassed();
        }
    }

    void timePassed()
    {
            
        // A round that ends with the target met does not fail; either way the count and clock
        // restart, so the quiz repeats every timeForFail seconds.
        if(questionsAnswered < questionsForEnd)
        {
            general.playerFailed();
        }
        
        questionsAnswered = 0;
        timeSnapshot = Time.time;
        changeQuestion();
    }

    void changeQuestion()
    {
        if(questionsAnswered >= questionsForEnd)
        {
            title.text = "All questions completed.";
            foreach(TextMeshProUGUI option in options)
            {
                option.text = "";
            }
        }
        else
        {
            // Operands lie in -10..10 because the int upper bound is exclusive, so c lies in
            // -20..20; answer picks which option, 0–3, carries it.
            int a = Random.Range(-10, 11);
            int b = Random.Range(-10, 11);
            int equationPick = Random.Range(0, 2);
            answer = Random.Range(0, 4);

            int c = 0;

            if(equationPick == 0)
            {
                c = a + b;
                title.text = "(" + a + ") + (" + b + ")";
            }
            else
            {
                c = a - b;
                title.text = "(" + a + ") - (" + b + ")";
            }

            int[] otherAnswers = new int[4];
            for(int i = 0; i < 4; i++)
            {
                // Sentinel far outside any c ± 2, so unfilled slots never block a candidate.
                otherAnswers[i] = -999999;
            }

            for(int i = 0; i < 4; i++)
            {
                if(answer != i)
                {
                    int r = 0;
                    // Distractors are c plus a non-zero offset in -2..2 that is not already used;
                    // four such offsets exist and at most three are needed, so the loop ends.
                    // Example: a=3, b=-4 with subtraction gives c=7, and the wrong options come
                    // from 5, 6, 8 and 9.
                    do
                    {
                        r = Random.Range(-2, 3);
                    } while (r + c == c || r + c == otherAnswers[0] || r + c == otherAnswers[1] || r + c == otherAnswers[2] || r + c == otherAnswers[3]);

                    otherAnswers[i] = r + c;
                    options[i].text = (i+1) + ") " + otherAnswers[i];
                }
                else
                {
                    otherAnswers[i] = c;
                    options[i].text = (i+1) + ") " + c;
                }
                options[i].transform.parent.gameObject.SetActive(true);
                
            }
        }
    }

    public void answerQuestion(int index)
    {
        if(questionsAnswered < questionsForEnd)
        {
            foreach(TextMeshProUGUI option in options)
            {
                option.transform.parent.gameObject.SetActive(true);
            }
        }

        // index is 1-based, matching the printed labels.
        if(answer + 1 == index)
        {
            if(general.currentMask != generalController.mask.Quokka)
            {
                questionsAnswered += 1;
            }
            else
            {
                questionsAnswered += 2;
            }
        }
        else
        {
            // A wrong pick costs secondsPerLose seconds, except on the tutorial prompt.
            if(answer != -1)
            {
                timeSnapshot -= secondsPerLose;
            }
        }
        changeQuestion();
    }
}
