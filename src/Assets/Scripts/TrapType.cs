/*
 * A type-2 trap reacts to colliders on layers 9 or 17 by reporting its position to the assigned
 * PlayerActions, turning solid, and destroying itself ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class TrapType : MonoBehaviour {

    public int type;

    public int player;

    public PlayerActions jugador;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
    }

    void OnTriggerStay(Collider collision)
    {
        if (type == 2)
        {
            switch (collision.gameObject.layer)
            {
                case 9:
                case 17:
                    jugador.obstacleProyectileCol(gameObject.transform.position);
                    // With the capsule no longer a trigger, OnTriggerStay stops firing for it, so
                    // the hit is handled once.
                    GetComponent<CapsuleCollider>().isTrigger=false;
                    StartCoroutine(autodestruccion());
                    break;
            }
        }
    }

    IEnumerator autodestruccion()
    {
        // Realtime waiting ignores Time.timeScale, so the removal still happens while the game is
        // slowed or paused.
        yield return new WaitForSecondsRealtime(10.0f);
        Destroy(gameObject);
    }
}
