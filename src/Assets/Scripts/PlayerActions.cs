using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerActions : MonoBehaviour {


    public Controlador_Global controladorGlobal;

    /// <summary>
    /// GameObject of hand alimento.
    /// </summary>
    public GameObject Carrier;

    /// <summary>
    /// Prefab of limpet.
    /// </summary>
    public GameObject stickyTrap;

    /// <summary>
    /// Prefab of minenazo.
    /// </summary>
    public GameObject launchTrap;

    /// <summary>
    /// GameObject contenedor de los prefabs para teleportarlo jugador.
    /// </summary>
    public GameObject contenedor;

    /// <summary>
    /// Contador de respawn.
    /// </summary>
    public GameObject contador;

    /// <summary>
    /// GameObject muerto.
    /// </summary>
    public GameObject pantallaMuerto;

    /// <summary>
    /// GameObject food.
    /// </summary>
    private GameObject food;

    /// <summary>
    /// List of objects to store "objects".
    /// </summary>
    private List<KeyValuePair<GameObject, int>> inventory;

    /// <summary>
    /// Memoria de trampa 1.
    /// </summary>
    public Text first;

    /// <summary>
    /// Memoria de trampa 2.
    /// </summary>
    public Text second;

    /// <summary>
    /// Para comida
    /// </summary>
    public RawImage image;

    /// <summary>
    /// Corazón 3.
    /// </summary>
    public Image corazon3;

    /// <summary>
    /// Corazón 2.
    /// </summary>
    public Image corazon2;

    /// <summary>
    /// Comida dañada
    /// </summary>
    public Texture crack;

    /// <summary>
    /// Comida no dañada
    /// </summary>
    public Texture normal;

    /// <summary>
    /// Camera para estar en accesibilidad
    /// </summary>
    public Camera camera;

    /// <summary>
    /// Check if the player is touching something to pick.
    /// </summary>
    public bool touching;

    /// <summary>
    /// Check if the player is holding something.
    /// </summary>
    public bool carrying;

    /// <summary>
    /// Check if the player is in zone.
    /// </summary>
    public bool inZone;

    /// <summary>
    /// Velocity of food when is thrown.
    /// </summary>
    public float impulseFood;

    /// <summary>
    /// Velocity of trap.
    /// </summary>
    public float impulseTrap;

    /// <summary>
    /// Time of waiting after explote.
    /// </summary>
    public float timeTrap;

    /// <summary>
    /// This player's number.
    /// </summary>
    public int self;

    /// <summary>
    /// Check if the player want to leave a trap.
    /// </summary>
    public bool leave;

    /// <summary>
    /// Check if the player want to shoot a trap.
    /// </summary>
    public bool shoot;

    /// <summary>
    /// Check if the player want to take a food.
    /// </summary>
    public bool take;

    /// <summary>
    /// Check if the player want to put the food down.
    /// </summary>
    public bool lose;

    /// <summary>
    /// Check if the player is rotating.
    /// </summary>
    public bool rotating;

    /// <summary>
    /// Direction of the head of the player.
    /// </summary>
    public Vector3 direction;

    /// <summary>
    /// Vidas del jugador.
    /// </summary>
    public int vidas;
    /// <summary>
    /// Audio de la botella.
    /// </summary>
    public AudioSource audio;

    /// <summary>
    /// Audio de vida y abrir.
    /// </summary>
    public AudioSource audio2;
    public AudioSource audio3;

    /// <summary>
    /// Audio para revisar.
    /// </summary>
    public AudioSource audio4;

    /// <summary>
    /// Audio de la lata.
    /// </summary>
    public AudioClip lata;

    /// <summary>
    /// Audio del basurero cerrar y lanzar comida.
    /// </summary>
    public AudioClip basurero;

    /// <summary>
    /// Audio de vida.
    /// </summary>
    public AudioClip vida;

    /// <summary>
    /// Audio para revisar.
    /// </summary>
    public AudioClip revisar;



    // Use this for initialization
    void Start() {

        // Create the list.
        inventory = new List<KeyValuePair<GameObject, int>>();
        // Slot 0 is an empty placeholder, so the trap counts live at index 1 (sticky, left in
        // place) and index 2 (launched); every other method indexes by these positions.
        var pair1 = new KeyValuePair<GameObject, int>();
        var pair2 = new KeyValuePair<GameObject, int>(stickyTrap, 0);
        var pair3 = new KeyValuePair<GameObject, int>(launchTrap, 0);

        // Add the item.
        inventory.Insert(0, pair1);
        inventory.Insert(1, pair2);
        inventory.Insert(2, pair3);
    }

    /// <summary>
    /// Update method.
    /// </summary>
    void Update() {
        // If you are not carrying food
        if (Carrier.transform.GetChildCount() == 0)
        {
            // Speed 0 is a trap's stop: waitTrap ends it
            if (GetComponentInParent<PlayerMovement>().velocity != 0f)
            {
                GetComponentInParent<PlayerMovement>().velocity = 10f;
            }
            carrying = false;
        }

        // The first label shows the launched-trap count (slot 2) and the second shows the
        // sticky-trap count (slot 1).
        first.text = inventory[2].Value.ToString();
        second.text = inventory[1].Value.ToString();

        // Rotating is a one-shot request that applies the head direction once and is then cleared.
        if (rotating) {
            rotating = false;
            transform.rotation = Quaternion.LookRotation(direction);
        }
        // If you are carrying food and want to release it...
        if (carrying && lose)
        {
            image.GetComponent<RawImage>().texture = null;
            image.gameObject.SetActive(false);
            carrying = false;
            // Each assignment replaces the whole constraint mask, so the body ends up with only
            // FreezeRotation set.
            if (food != null)
            {
                food.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            }

            if (food != null)
            {
                food.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            }

            if (food != null)
            {
                food.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            }

            if (food != null)
            {
                food.GetComponent<BoxCollider>().isTrigger = false;
            }

            // Carrying sets speed to 5, so doubling restores 10; a player stopped by a trap stays
            // at 0 because 0 doubled is 0.
            GetComponentInParent<PlayerMovement>().velocity *= 2f;
            // The food is detached before being moved to the hand position, so the position set
            // below is in world space.
            Carrier.transform.DetachChildren();

            if (food != null)
            {
                food.transform.position = Carrier.transform.position;
            }

            setForce(food.gameObject, impulseFood, direction);

            // The thrown food only slides for 0.15 seconds before its motion is zeroed.
            StartCoroutine(wait(0.15f));
        }

        // If you're touching food to pick and you are not carrying...
        if (touching && !carrying)
        {
            Debug.Log("llevo una");
            // Only food tagged crack shows the damaged icon.
            if (food != null && food.tag == "crack")
            {
                image.GetComponent<RawImage>().texture = crack;
                image.gameObject.SetActive(true);
            }
            else
            {
            }
            touching = false;
            carrying = true;
            // Held food is frozen so physics cannot pull it away from the carrier while it is
            // parented there.
            food.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            // Carrying halves the free speed of 10.
            GetComponentInParent<PlayerMovement>().velocity = 5f;
            food.transform.parent = Carrier.transform;
            food.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        // Check if you want to leave a trap
        if (leave)
        {
            // The request is cleared whether or not a trap is available, so a press with an empty
            // count is simply lost.
            leave = false;
            // And if you have some of it...
            if (inventory[1].Value > 0)
            {
                //Remove one trap of menory.
                inventory[1] = new KeyValuePair<GameObject, int>(inventory[1].Key, inventory[1].Value - 1);

                //Instantiate the trap.
                GameObject instancia = Instantiate(inventory[1].Key, transform.position, Quaternion.identity);
                // Set so that OnTriggerEnter can ignore the trap when it touches the player who
                // placed it.
                instancia.GetComponent<TrapType>().player = self;
                instancia.GetComponent<TrapType>().jugador = this;
            }
        }

        // Check if you want to launch a trap
        if (shoot)
        {
            shoot = false;
            // And if you have some of it...
            if (inventory[2].Value > 0)
            {
                audio.clip = lata;
                audio.Play();
                //Remove one trap of menory.
                inventory[2] = new KeyValuePair<GameObject, int>(inventory[2].Key, inventory[2].Value - 1);

                //Instantiate the trap.
                GameObject instancia = Instantiate(inventory[2].Key, Carrier.transform.position, Carrier.transform.rotation);
                // A launched trap follows the carrier's forward axis, while thrown food follows
                // the head direction.
                setForce(instancia, impulseTrap, Carrier.transform.forward);

                instancia.GetComponent<TrapType>().player = self;
                instancia.GetComponent<TrapType>().jugador = this;
            }
        }
    }

    void setForce(GameObject element, float impulse, Vector3 direction)
    {
        // The impulse is scaled by frame time, so the push depends on frame rate: an impulse of
        // 1000 at 60 fps (deltaTime about 0.0167) gives about 16.7, and at 30 fps about 33.3.
        element.GetComponent<Rigidbody>().AddForce(direction * impulse * Time.deltaTime, ForceMode.Impulse);
    }
    /// <summary>
    /// Trigger event for picking things up.
    /// </summary>
    /// <param name="other">The other object</param>
    void OnTriggerStay(Collider other)
    {
        // Only the first object touched while the hands are free is remembered, and it is kept
        // until it is picked up or the trigger is left.
        if (other.gameObject.layer == 11 && !touching && !carrying)
        {
            touching = true;
            food = other.gameObject;
        }

        // If the player is touching something (trigger)...
        if (other.gameObject.layer == LayerMask.NameToLayer("SpawnerObjetos"))
        {
            inZone = true;
            // And pick it up...
            if (take)
            {
                audio4.clip = revisar;
                audio4.Play();
                // If it's food: carry it
                // If it's a trap: +1 memory
                switch (other.gameObject.GetComponent<LootBehaviour>().item)
                {
                    case 1:
                        if (food == null)
                        {
                            // Touching is set so that the pick-up branch in Update parents,
                            // freezes and slows on the next frame.
                            food = Instantiate(other.gameObject.GetComponentInChildren<LootBehaviour>().food,Carrier.transform);
                            food.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
                            food.GetComponent<BoxCollider>().isTrigger = true;
                            touching = true;
                        }
                        break;
                    case 2:
                        // Each trap count is capped at 5; a take at the cap adds nothing.
                        if(inventory[1].Value < 5)
                        inventory[1] = new KeyValuePair<GameObject, int>(inventory[1].Key, inventory[1].Value + 1);
                        break;
                    case 3:
                        if (inventory[2].Value < 5)
                            inventory[2] = new KeyValuePair<GameObject, int>(inventory[2].Key, inventory[2].Value + 1);
                        break;
                }
                // The spawner is emptied even when nothing was gained, such as a trap count
                // already at 5 or food already held.
                other.gameObject.GetComponent<LootBehaviour>().item = 0;
                // The active-spawner count drops only for a charged spawner, so taking from an
                // empty one never decrements it twice.
                if (other.gameObject.GetComponent<LootBehaviour>().isCharged)
                {
                    controladorGlobal.activeSpawners--;
                }
                other.gameObject.GetComponent<LootBehaviour>().isCharged = false;
                // One press takes from one spawner only once.
                take = false;
            }
        }
    }

    /// <summary>
    /// Trigger method of unity.
    /// </summary>
    /// <param name="other">Other collider.</param>
    void OnTriggerEnter(Collider other)
    {
        //If the collider is a projectile or trap of another player, stop...
        if (other.gameObject.layer == LayerMask.NameToLayer("Proyectil") && other.GetComponentInParent<TrapType>().player != self)
        {
            GetComponentInParent<PlayerMovement>().velocity = 0f;
            StartCoroutine(waitTrap(timeTrap));
            controladorGlobal.ruidoPosicion(transform.position);
        }

        // A placed trap is single use and is destroyed once it stops another player; a projectile
        // is not destroyed here.
        if (other.gameObject.layer == LayerMask.NameToLayer("Trampa") && other.GetComponent<TrapType>().player != self)
        {
            GetComponentInParent<PlayerMovement>().velocity = 0f;
            StartCoroutine(waitTrap(timeTrap));
            controladorGlobal.ruidoPosicion(transform.position);
            Destroy(other.gameObject);
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("Obstaculo"))
        {
            controladorGlobal.ruidoPosicion(Carrier.transform.position);
        }
    }

    /// <summary>
    /// Morir.
    /// </summary>
    public void morir()
    {
        image.GetComponent<RawImage>().texture = null;
        image.gameObject.SetActive(false);
        audio3.clip = vida;
        audio3.Play();
        carrying = false;
        if (food != null)
        {
            food.GetComponent<BoxCollider>().isTrigger = false;
        }
        
        GetComponentInParent<PlayerMovement>().velocity *= 2f;
        Carrier.transform.DetachChildren();
        // The reference is dropped so that later pick-ups start from empty hands.
        food = null;

        // With three lives, the first death hides the third heart and the second hides the second;
        // the last death ends play for this player.
        if(vidas>1)
        {
            vidas -= 1;
            StartCoroutine(descontador());
            if (vidas == 2)
            {
                corazon3.enabled = false;
            }
            else
            {
                corazon2.enabled = false;
            }
        }
        else
        {
            // The alive array is indexed by self minus one, so player numbers start at 1.
            controladorGlobal.alive[self - 1] = false;
            controladorGlobal.aliveCount--;
            pantallaMuerto.SetActive(true);
            contenedor.GetComponent<PlayerMovement>().enabled = false;
        }
    }

    /// <summary>
    /// Counter for respawn.
    /// </summary>
    /// <returns></returns>
    IEnumerator descontador()
    {
        contador.SetActive(true);
        contenedor.GetComponent<PlayerMovement>().enabled = false;
        // The countdown shows 10 down to 1, once per real-time second, so it is not affected by
        // time scale; movement stays disabled for about 10 seconds.
        for (int i = 10; i > 0; i--)
        {
            contador.transform.GetChild(0).GetComponent<Text>().text = i + "";
            yield return new WaitForSecondsRealtime(1f);
        }
        contador.SetActive(false);
        contenedor.GetComponent<PlayerMovement>().enabled = true;
    }

    /// <summary>
    /// Collision to play sound.
    /// </summary>
    /// <param name="collision">Listen for a collide.</param>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Obstaculo"))
        {
            audio2.clip = basurero;
            audio2.Play();
        }
    }

    /// <summary>
    /// Trigger exit method of unity.
    /// </summary>
    /// <param name="other">Other collider.</param>
    void OnTriggerExit(Collider other)
    {
        // If you are touching something...
        if (other.gameObject.layer == 11)
        {
            touching = false;
        }

        //If you are in a zone of items...
        if (other.gameObject.layer == LayerMask.NameToLayer("SpawnerObjetos"))
        {
            inZone = false;
        }
    }

    /// <summary>
    /// Obstacle Proyectile collider update position.
    /// </summary>
    /// <param name="posicion"></param>
    public void obstacleProyectileCol(Vector3 posicion)
    {
        controladorGlobal.ruidoPosicion(posicion);
    }

    IEnumerator wait(float time)
    {
        // The food thrown: by now the player may hold another, or none after dying
        GameObject thrown = food;
        yield return new WaitForSeconds(time);
        thrown.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        thrown.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        // The reference is cleared only if nothing was picked up during the wait, so newly held
        // food is kept.
        if (!carrying)
        {
            food = null;
        }
    }

    IEnumerator waitTrap(float time)
    {
        Debug.Log("Entra2");
        yield return new WaitForSecondsRealtime(time);
        // Restores the speed for the current state: 5 while carrying, as set on pick-up, otherwise
        // 10.
        GetComponentInParent<PlayerMovement>().velocity = carrying ? 5f : 10f;
    }
}
