/*
 * Moves an enemy with a NavMeshAgent. When it has no path, it walks at speed 3.5 to a random point
 * from a fixed list and its light is grey. It switches to a chase at speed 8 with a red light when
 * the mouse clicks a surface, or when a "Jugador" inside its trigger is both within 55 degrees of
 * its facing and hit first by a ray. Each chase lasts until the agent again has no path, and then
 * patrolling resumes.
 */
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;

public class Controlador_Enemigo : MonoBehaviour
{
    public Camera camara;
    public NavMeshAgent sujeto;
    public SphereCollider colicionador;
    public LayerMask mascaraCapa;
    public Light focoLuz;
    private float tempSpeed;
    
    private List<Vector3> listaPosiciones = new List<Vector3>();
    // Start is called before the first frame update
    void Start()
    {
        llenarLista();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Casts a ray from the camera through the cursor, and the enemy runs to whatever point
            // the ray hits.
            Ray ray = camara.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            
            if (Physics.Raycast(ray, out hit) == true)
            {
                correrPosicion(hit.point);
                
            }
            Debug.Log(hit.point);

        }
        // A missing path, for example after arriving at a destination, triggers a new patrol
        // point.
        if (sujeto.hasPath != true)
        {
            
            irPosicion();
        }
    }


    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag.Equals("Jugador"))
        {
            Vector3 direccion = (other.transform.position - transform.position).normalized;
            // The angle is measured from the forward direction, so below 55 degrees on either side
            // gives a 110-degree view cone.
            float angulo = Vector3.Angle(direccion, transform.forward);

            if (angulo < 55f)
            {
                RaycastHit hit;
                
                // The ray is limited to the trigger sphere's radius and to mascaraCapa. The chase
                // starts only if the first thing hit is tagged "Jugador", so anything in the mask
                // standing between them blocks sight.
                if (Physics.Raycast(transform.position, direccion, out hit, colicionador.radius, mascaraCapa))
                {
                    if (hit.collider.gameObject.tag == "Jugador")
                    {
                        
                        correrPosicion(hit.collider.transform.position);
                    }
                }
            }
        
        }
    }

    public void correrPosicion(Vector3 destino)
    {
        sujeto.speed = 8f;
        sujeto.SetDestination(destino);
        focoLuz.color = new Color32(255, 33, 0, 255);

    }


    private void irPosicion()
    {
        float contador = listaPosiciones.Count;
        // Truncates a random float drawn over the list count to get an index. If the list is
        // empty, the fixed fallback position below is used.
        int randomIndex = (int)Random.Range(0f, contador);
        Vector3 posicion = new Vector3(4f, 0.6f, -12.4f);
        if (contador != 0)
        {
            posicion = listaPosiciones[randomIndex];
        }
        sujeto.speed = 3.5f;
        sujeto.SetDestination(posicion);
        focoLuz.color = new Color32(181,181, 181, 255);
    }

    private void llenarLista()
    {

        listaPosiciones.Add(new Vector3(2.0f, 0.6f, -5.2f));
        listaPosiciones.Add(new Vector3(-11.4f, 0.6f, 10.4f));
        listaPosiciones.Add(new Vector3(11.0f, 0.6f, -12.9f));
        listaPosiciones.Add(new Vector3(11.0f, 0.6f, -12.9f));
        listaPosiciones.Add(new Vector3(35.5f, 2.2f, 2.9f));
        listaPosiciones.Add(new Vector3(-39.5f, 0.5f, 5.4f));
        listaPosiciones.Add(new Vector3(23f, 0.5f, -13.4f));
        listaPosiciones.Add(new Vector3(-25.5f, 0.5f, 25.2f));
        listaPosiciones.Add(new Vector3(-41.6f, 0.5f, 25.1f));
        listaPosiciones.Add(new Vector3(3.7f, 6f, -9.3f));
        listaPosiciones.Add(new Vector3(-11.3f, 0.5f, -7.4f));
        listaPosiciones.Add(new Vector3(-0.6f, 0.5f, -17f));
        listaPosiciones.Add(new Vector3(20.7f, 4.7f, -17.9f));
        listaPosiciones.Add(new Vector3(29.7f, 0.5f, 21.1f));
        listaPosiciones.Add(new Vector3(13.5f, 0.5f, 12.7f));
    }
}
