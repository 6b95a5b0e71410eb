/*
 * Turns on one of four objects chosen by the "Ganador" value in PlayerPrefs, and loads "Menu" five
 * seconds after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class finalHandler : MonoBehaviour
{
    public GameObject first;
    public GameObject second;
    public GameObject third;
    public GameObject forth;

    private float time;
    void Start()
    {
        time = Time.time;
        // Values outside 0 to 3 turn on no object.
        switch (PlayerPrefs.GetInt("Ganador"))
        {
            case 0:
                first.SetActive(true);
                break;
            case 1:
                second.SetActive(true);
                break;
            case 2:
                third.SetActive(true);
                break;
            case 3:
                forth.SetActive(true);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once five seconds have passed, LoadScene is called every frame until the scene changes.
        if(time+5f < Time.time)
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
