/*
 * Counts down from tiempoGuardado seconds, shows the time left as mm:ss, and drives
 * Controlador_Global: it plays the warning sound between 6 and 5 seconds left, places the grand
 * prize once 140 seconds remain, and ends the match at zero. pausar saves the time left so
 * continuar resumes from it.
 */
using UnityEngine.UI;
using UnityEngine;

public class cronometro : MonoBehaviour
{
    public Controlador_Global controladorGlobal;
    /// <summary>
    /// Seconds left when the clock was last started or paused.
    /// </summary>
    private float tiempoGuardado = 295;
    public Text cronometroTexto;
    private float tiempoInicio;
    private float tiempoTranscurrido;
    private float tiempoRestante;
    bool correr;


    // Start is called before the first frame update
    void Start()
    {
        iniciar();
    }


    public void iniciar()
    {
        correr = true;
        tiempoInicio = Time.time;
    }

    public void pausar()
    {
        tiempoGuardado = tiempoRestante;
        correr = false;
    }

    public void continuar()
    {
        correr = true;
        tiempoInicio = Time.time;
    }

    /// <summary>
    /// Pauses as a side effect and returns the seconds since the last iniciar or continuar.
    /// </summary>
    public float devolverTiempo()
    {
        pausar();
        return tiempoTranscurrido;
    }
    // Update is called once per frame
    void Update()
    {
        
        if (correr)
        {
            tiempoTranscurrido = Time.time - tiempoInicio;
            tiempoRestante = tiempoGuardado - tiempoTranscurrido;
            // The cast comes before the integer division. With 295 left this gives 5 minutes and 0
            // seconds, shown as "05:00".
            int minutos = (int)tiempoRestante / 59;
            double segundos= (tiempoRestante % 59);

            if (minutos<9.5)
            {
                cronometroTexto.text = "0" + minutos + ":";
            }
            else
            {
                cronometroTexto.text = minutos + ":";
            }
            // f0 rounds the seconds to a whole number.
            if (segundos<9.5)
            {
                cronometroTexto.text += "0" + segundos.ToString("f0");
            }
            else
            {
                cronometroTexto.text += segundos.ToString("f0");
            }
            
        }

        // These checks also run while paused, using the last computed tiempoRestante.
        if(tiempoRestante <= 6f && tiempoRestante >= 5f)
        {
            controladorGlobal.sonido();
        }


        if (tiempoRestante <= 0)
        {
            controladorGlobal.terminarPartida();
            pausar();
        }
        if (tiempoRestante <= 140)
        {
            controladorGlobal.colocarGranPremio();
        }


    }

    
}
