using UnityEngine;
using UnityEngine.SceneManagement;

public class theRoomInBetween : MonoBehaviour
{
    public GameObject[] dayObjs;
    int currentDay = 0;
    // Start is called before the first frame update
    void Start()
    {
        foreach(GameObject obj in dayObjs)
        {
            obj.SetActive(false);
        }

        // Day is read from PlayerPrefs; a value outside dayObjs throws on the next line.
        currentDay = PlayerPrefs.GetInt("day", 0);


        dayObjs[currentDay].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // Days before 3 continue to scene 2; otherwise return to scene 0.
            if(currentDay < 3)
            {
                SceneManager.LoadScene(2);
            }
            else
            {
                SceneManager.LoadScene(0);
            }
        }
    }
}
