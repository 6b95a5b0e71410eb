/*
 * Drives the menu and end-of-match scenes from joystick buttons. Both scenes use it, and each
 * branch first checks the active scene name. In "Menu" it shows and hides child objects found by
 * index under this transform. conmutarJugar shows children 3, 4 and 5 one press at a time, then
 * loads "Juego". In "FinPartida" it shows the winner and score read from PlayerPrefs, and button 1
 * goes back to "Menu".
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class ControladorMenuPrincipal : MonoBehaviour {

    public Text ganador;
    public Text puntaje;
    private void Start()
    {
        if (SceneManager.GetActiveScene().name.Equals("FinPartida")) 
        {
            imprimirGanador();
        }
    }
    private void Update()
    {
        // LoadScene takes effect on a later frame, so after loading from "FinPartida" the "Menu"
        // check below still sees the old scene and does nothing.
        if(Input.GetKeyDown("joystick button 1"))
        {
            if (SceneManager.GetActiveScene().name.Equals("FinPartida"))
            {
                menuPrincipal();
            }
            if(SceneManager.GetActiveScene().name.Equals("Menu"))
            {
                // While child 6 is hidden, button 1 moves the selection one step forward. While it
                // is shown, button 1 closes it and restores child 7, the reverse of button 2.
                if(transform.GetChild(6).gameObject.active == false)
                {
                    conmutarJugar();
                }
                else
                {
                    transform.GetChild(6).gameObject.SetActive(false);
                    transform.GetChild(7).gameObject.SetActive(true);
                }
            }
        }

        if (Input.GetKeyDown("joystick button 2"))
        {
            // Buttons 2 and 3 only act when neither child 3 nor child 6 is showing.
            if (SceneManager.GetActiveScene().name.Equals("Menu") && transform.GetChild(3).gameObject.active == false && transform.GetChild(6).gameObject.active == false)
            {
                transform.GetChild(6).gameObject.SetActive(true);
                transform.GetChild(7).gameObject.SetActive(false);
               

            }
        }
        
        if (Input.GetKeyDown("joystick button 3"))
        {
            if (SceneManager.GetActiveScene().name.Equals("Menu") && transform.GetChild(3).gameObject.active == false && transform.GetChild(6).gameObject.active == false)
            {
                salir();
            }
        }
    }

    //iniciar el juego
    public void iniciarJuego()
    {
        SceneManager.LoadScene("Juego");
    }

    //volver al menu principal
    public void menuPrincipal()
    {
        SceneManager.LoadScene("Menu");
    }

    //cerrar el programa
    public void salir()
    {
        Application.Quit();
    }

    //conmuta entre mostrar el menu principal y la seleccion de personaje
    public void conmutarJugar()
    {
        // Each call shows the next hidden child in the order 3, 4, 5, and the first call also
        // hides child 7. For example, starting with all three hidden, four calls show 3, then 4,
        // then 5, and the fourth call loads "Juego".
        if (transform.GetChild(3).gameObject.active == false)
        {
            transform.GetChild(7).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (transform.GetChild(4).gameObject.active == false)
        {
            transform.GetChild(4).gameObject.SetActive(true);
        }
        else if(transform.GetChild(5).gameObject.active == false)
        {
            transform.GetChild(5).gameObject.SetActive(true);
        }
        else
        {
            iniciarJuego();
        }
    }

    public void imprimirGanador()
    {
        // GetInt returns 0 when the key has never been saved.
        ganador.text = "Gana: " + PlayerPrefs.GetInt("Ganador");
        puntaje.text = "Puntaje: " + PlayerPrefs.GetInt("Puntaje");

    }
}
