using UnityEngine;
using Rewired;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    // Player Id.
    public int playerId;

    /// <summary>
    // Camera que sigue al personaje.
    /// </summary>
    public GameObject camera;

    /// <summary>
    // Personaje a seguir
    /// </summary>
    public GameObject playerObject;
    private Player player; // The Rewired Player

    private Vector3 moveVector;

    /// <summary>
    /// Velocidad del personaje que indica el movimiento.
    /// </summary>
    public float velocity = 10.0f;

    private void Awake()
    {
        // Ignore collisions between players.
        Physics.IgnoreLayerCollision(10,10);

        // Get the Rewired Player object for this player.
        player = ReInput.players.GetPlayer(playerId);

        moveVector.y = 0;
    }

    private void Update()
    {
        GetInput();
        ProcessInput();
    }

    private void GetInput()
    {
        // Get the input from the Rewired Player. All controllers that the Player owns will contribute, so it doesn't matter
        // whether the input is coming from a joystick, the keyboard, mouse, or a custom controller.

        moveVector.x = player.GetAxis("move horizontal"); // get input by name or action id
        moveVector.z = player.GetAxis("move vertical");
        GetComponentInChildren<PlayerActions>().shoot=player.GetButtonDown("launch");
        GetComponentInChildren<PlayerActions>().leave = player.GetButtonDown("interact");
        GetComponentInChildren<PlayerActions>().take = player.GetButtonDown("put");
        GetComponentInChildren<PlayerActions>().lose = player.GetButtonDown("release");
    }

    public void ProcessInput()
    {
        // Process movement
        if (moveVector.x != 0.0f || moveVector.z != 0.0f) {
            GetComponentInChildren<PlayerActions>().direction = moveVector;
            GetComponentInChildren<PlayerActions>().rotating = true;
            transform.Translate(moveVector * velocity * Time.deltaTime);
            Vector3 cameraPos = new Vector3(playerObject.transform.position.x, camera.transform.position.y, playerObject.transform.position.z-6.0f);
            camera.transform.position = cameraPos;
        }
    }
}
