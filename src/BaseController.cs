/*
 * Keeps a running score of layer-11 objects inside this trigger: entering adds 5 for objects
 * tagged "crack" and 1 for others, and leaving subtracts the same amount, so count tracks what is
 * inside now. Each entry plays the punto clip.
 */
using UnityEngine.UI;
using UnityEngine;

public class BaseController : MonoBehaviour
{
    public int count;
    public Text score;
    public AudioSource audio;
    public AudioClip punto;
    
    void Start()
    {
        
    }

    void Update()
    {

        // Appending string.Empty turns the int into text; this is rewritten every frame.
        score.text = count + string.Empty;

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            audio.clip = punto;
            audio.Play();
            if (other.gameObject.tag == "crack")
            {
                count += 5;
            }
            else
            {
                count += 1;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            if (other.gameObject.tag == "crack")
            {
                count -= 5;
            }
            else
            {
                count -= 1;
            }
        }
    
    }
}
