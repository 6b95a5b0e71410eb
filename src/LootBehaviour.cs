/*
 * Shows the pickup model for item while active is set. It checks each frame, so changing item at
 * runtime changes what is shown.
 */
using UnityEngine;

public class LootBehaviour : MonoBehaviour
{
    public bool isCharged;
    public bool interact;
    public bool active;
    public int item;
    public GameObject food;
    public GameObject trap;
    public GameObject shoot;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Only item 0 hides all three. Values 1 to 3 switch one object on without hiding the
            // others, and any other value changes nothing.
            switch (item)
            {
                case 0:
                    food.SetActive(false);
                    trap.SetActive(false);
                    shoot.SetActive(false);
                    break;
                case 1:
                    food.SetActive(true);
                    break;
                case 2:
                    trap.SetActive(true);
                    break;
                case 3:
                    shoot.SetActive(true);
                    break;
            }
        }
    }
}
