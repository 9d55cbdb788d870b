/*
 * Menu scene that resets the saved day to 0 on start, loads scene 1 to play, and switches between
 * a main page and a credits page by toggling their object lists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class lobby : MonoBehaviour
{

    [System.Serializable]
    public class page
    {
        public GameObject[] gameobjects;
    }

    public page[] pages;

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        // Each game started from the menu begins on day 0, which generalController reads when
        // scene 1 loads.
        PlayerPrefs.SetInt("day", 0);
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void startGame()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// pages[0] is the main page and pages[1] the credits; each switch hides one list and shows the
    /// other, so the array needs both entries.
    /// </summary>
    public void toCredits()
    {
        foreach(GameObject obj in pages[0].gameobjects)
        {
            obj.SetActive(false);
        }
        foreach(GameObject obj in pages[1].gameobjects)
        {
            obj.SetActive(true);
        }
    }
    public void toMain()
    {
        foreach (GameObject obj in pages[0].gameobjects)
        {
            obj.SetActive(true);
        }
        foreach (GameObject obj in pages[1].gameobjects)
        {
            obj.SetActive(false);   
        }
    }

}
