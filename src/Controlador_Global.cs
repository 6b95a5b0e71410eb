/*
 * Runs the match: each frame it stops the clock sound after five seconds of playback, ends the
 * game once one player is left, and charges random loot spawners until six are active. The
 * cronometro calls sonido, colocarGranPremio and terminarPartida. Player and enemy scripts call
 * eliminarJugador and ruidoPosicion. Both ways of ending the match store the winner index and that
 * base's count in PlayerPrefs before loading the FinPartida scene.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Controlador_Global : MonoBehaviour
{
    public cronometro cronometro;
    /// <summary>
    /// Indexed by player id 0–3, and read by endPreGame to pick the survivor.
    /// </summary>
    public bool[] alive = { true, true, true, true };
    public int aliveCount = 4;
    public List<GameObject> listaEnemigos;
    public List<GameObject> spawners;
    public List<GameObject> pots;
    public List<GameObject> bases;
    public int activeSpawners;

    public AudioClip tiempo;
    public AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (audio.time >5)
        {
            audio.Stop();
        }

        if (aliveCount == 1)//if only one player is alive the game is over
        {
            endPreGame();
        }

        if (activeSpawners < 6)
        {
            // Gives a digit, and only results below 6 go on, so a spawner is charged on about 60%
            // of the frames that have free slots.
            int aux = (int)((Random.value)*10);
            if (aux < 6)
            {
                // Always steps at least once, wrapping modulo 10, until it finds an uncharged
                // spawner. For example, aux = 3 tries index 4, then 5, and so on.
                do
                {
                    aux++;
                } while (spawners[aux % 10].GetComponent<LootBehaviour>().isCharged);
                spawners[aux % 10].GetComponent<LootBehaviour>().isCharged = true;
                // Item is 1 to 4.
                spawners[aux % 10].GetComponent<LootBehaviour>().item = ((int)((Random.value) * 4)) + 1;
                activeSpawners++;


            }
        }
    }

    public void colocarGranPremio()
    {
        // Picks one of the first three pots. The cronometro calls this every frame once 140
        // seconds remain, so the pot that is shown can change until all three are active.
        int randomIndex = (int)((Random.value) * 3);

        pots[randomIndex].SetActive(true);
    }

    //end the pregame
    private void endPreGame()
    {
        int i = 0;
    
        // Takes the lowest alive index. If no entry is alive, i stays 0.
        for (int j = 0; j < 4; j++)
        {
            if (alive[j])
            {
                i = j;
                break;
            }
        }
        PlayerPrefs.SetInt("Ganador", i);
        PlayerPrefs.SetInt("Puntaje", bases[i].GetComponent<BaseController>().count);
        SceneManager.LoadScene("FinPartida");
    }

    //reproducir sonido del cronometro
    public void sonido()
    {
        audio.clip = tiempo;
        audio.Play();
    }


    //elimina al jugador, envia su cuerpo a su base y envia a la camara a su perspectiva
    public void eliminarJugador(GameObject jugador, Camera camera)
    {
        Vector3 posicionCamara = Vector3.zero;

        jugador.GetComponent<PlayerActions>().morir();

        // Each id moves the body to its base and puts the camera 6 units lower in z than the body.
        // The camera keeps its current height.
        switch (jugador.GetComponentInParent<PlayerMovement>().playerId)
        {
            case 0:
                jugador.transform.position = new Vector3(44f, 2f, -22f);
                posicionCamara = new Vector3(44f, camera.gameObject.transform.position.y, -28f);
                break;
            case 1:
                jugador.transform.position = new Vector3(44f, 2f, 25f);
                posicionCamara = new Vector3(44f, camera.gameObject.transform.position.y, 19f);
                break;
            case 2:
                jugador.transform.position = new Vector3(-48f, 2f, 25f);
                posicionCamara = new Vector3(-48f, camera.gameObject.transform.position.y, 19f);
                break;
            case 3:
                jugador.transform.position = new Vector3(-48f, 2f, -22f);
                posicionCamara = new Vector3(-48f, camera.gameObject.transform.position.y, -28f);
                break;
        }
        camera.transform.position = posicionCamara;
    }

    //recibe una posicion y envia a un enemigo a esa posicion
    public void ruidoPosicion(Vector3 posicion)
    {
        float contador = listaEnemigos.Count;
        // The index is drawn before the count check, and the check keeps an empty list from being
        // indexed.
        int randomIndex = (int)Random.Range(0f, contador);
        if (contador != 0)
        {
            listaEnemigos[randomIndex].GetComponent<Controlador_Enemigo>().correrPosicion(posicion);
        }
    }
    public void terminarPartida()
    {
        PlayerPrefs.SetInt("Ganador", buscarGanador());
        // Reads the winner back from PlayerPrefs to find the base whose count is stored.
        PlayerPrefs.SetInt("Puntaje", bases[PlayerPrefs.GetInt("Ganador")].GetComponent<BaseController>().count);
        SceneManager.LoadScene("FinPartida");
    }
    public int buscarGanador()
    {
        // Starting at -1 lets a base with a count of 0 win. The strict > gives ties to the lower
        // index: counts {3,5,5,2} give 1.
        int puntajeMasAlto=-1;
        int indexMasAlto = 0;
        for (int i = 0; i< bases.Count; i++)
        {
            if (bases[i].GetComponent<BaseController>().count>puntajeMasAlto)
            {
                puntajeMasAlto = bases[i].GetComponent<BaseController>().count;
                indexMasAlto = i;
            }
        }
        Debug.Log(indexMasAlto);
        return indexMasAlto;
    }
}
