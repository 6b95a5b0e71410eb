/*
 * While a "Jugador" stays in this trigger, it is passed to controladorGlobal.eliminarJugador on
 * every physics step, along with the camera from its PlayerActions.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    public Controlador_Global controladorGlobal;
    void OnTriggerStay(Collider other)
    {
        if(other.tag == "Jugador")
        {

            //empuja jugador a esquina en su base
            controladorGlobal.eliminarJugador(other.gameObject, other.gameObject.GetComponent<PlayerActions>().camera);
        }
    }
}
