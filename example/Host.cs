// Example host: does Unity's part for the scripts in src/. It builds the scenes that they load by name,
// runs one frame for each line of standard input, fed to the devices, until input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using Rewired;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Register must run before Load, since Load builds a scene by looking up its name among those
    /// registered. The loop checks quit before reading, so an Application.Quit during a frame stops
    /// it before the next line is read. A scene change that a script asks for is carried out inside
    /// Engine.Frame.
    /// </summary>
    public static void Main()
    {
        Register();
        Engine.Load("Menu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Frame(line);
        }
    }

    // The scenes by name, and the layers that the scripts look up by name
    public static void Register()
    {
        // Scene code below also places objects on layers by number: 9 for the bins, 10 for player
        // bodies, 11 for food and 12 for spawners. Only these four names are registered here, and
        // Trampa looks up "Trampa" and "Proyectil" by name.
        LayerMask.layers["Obstaculo"] = 9;
        LayerMask.layers["SpawnerObjetos"] = 12;
        LayerMask.layers["Proyectil"] = 13;
        LayerMask.layers["Trampa"] = 14;
        Engine.Register("Menu", Menu);
        Engine.Register("Juego", Juego);
        Engine.Register("FinPartida", FinPartida);
    }

    // One frame. Items split by ';': "P action" presses, "P action=V" sets an axis, "click X Y", "show", else a key
    public static void Frame(string line)
    {
        // show only marks the request, and the listing is printed after Engine.Frame. So it shows
        // the state after this frame's updates, wherever "show" stands in the line.
        bool show = false;
        foreach (string item in line.Split(';'))
        {
            string texto = item.Trim();
            // Splitting on single spaces turns "click 3 4" into three parts. A doubled space
            // yields an empty part, so that item no longer matches the click or player forms.
            string[] partes = texto.Split(' ');
            if (texto == "show")
            {
                show = true;
            }
            else if (partes[0] == "click" && partes.Length == 3)
            {
                Input.mouse = true;
                Input.mousePosition = new Vector3(Numero(partes[1]), Numero(partes[2]), 0);
            }
            else if (ReInput.players != null && partes.Length > 1 && partes[0].Length == 1 && char.IsDigit(partes[0][0]))
            {
                // Substring(2) drops the digit and its space, and '=' separates action from value.
                // "2 Horizontal=0.5" gives action Horizontal and value 0.5 for player 2. Parts
                // after a second '=' are ignored.
                string[] accion = texto.Substring(2).Split('=');
                if (accion.Length > 1)
                {
                    // Subtracting '0' turns the digit into the id, '3' giving 3. The scene's
                    // players use ids 0 to 3.
                    ReInput.players.GetPlayer(partes[0][0] - '0').SetAxis(accion[0], Numero(accion[1]));
                }
                else
                {
                    // Press stamps the current Time.frameCount, which Engine.Frame raises only
                    // after the Updates. So the press is seen during this frame alone.
                    ReInput.players.GetPlayer(partes[0][0] - '0').Press(accion[0]);
                }
            }
            else if (texto.Length > 0)
            {
                // Keys last for this frame only, because Engine.Frame clears them. Empty items,
                // such as the one after a trailing ';', are skipped.
                Input.keys.Add(texto);
            }
        }
        Engine.Frame();
        if (show)
        {
            // Active objects are listed in creation order, each with its world position and, if it
            // holds a Text, that text.
            foreach (GameObject objeto in Engine.objects.FindAll(o => o.activeInHierarchy))
            {
                Text texto = objeto.GetComponent<Text>();
                Console.WriteLine(objeto.name + " " + objeto.transform.position + (texto == null ? "" : " " + texto.text));
            }
        }
    }

    private static float Numero(string texto)
    {
        // The invariant culture makes "0.5" parse with a dot under any machine locale. Text that
        // is not a number throws and stops the run.
        return float.Parse(texto, CultureInfo.InvariantCulture);
    }

    private static void Menu()
    {
        GameObject canvas = Nuevo("Canvas", null, 0, 0, 0);
        canvas.AddComponent<ControladorMenuPrincipal>();
        string[] paneles = { "Fondo", "Titulo", "Logo", "Jugadores 2", "Jugadores 3", "Jugadores 4", "Controles", "Menu principal" };
        for (int i = 0; i < paneles.Length; i++)
        {
            // Indexes 0 to 2 (Fondo, Titulo, Logo) and 7 (Menu principal) start active. The
            // player-count and controls panels start hidden.
            Nuevo(paneles[i], canvas, 0, 0, 0).SetActive(i < 3 || i == 7);
        }
    }

    private static void FinPartida()
    {
        GameObject canvas = Nuevo("Canvas", null, 0, 0, 0);
        ControladorMenuPrincipal menu = canvas.AddComponent<ControladorMenuPrincipal>();
        menu.ganador = Nuevo("Ganador", canvas, 0, 0, 0).AddComponent<Text>();
        menu.puntaje = Nuevo("Puntaje", canvas, 0, 0, 0).AddComponent<Text>();
        finalHandler final = canvas.AddComponent<finalHandler>();
        // The four figures start hidden under the canvas.
        final.first = Oculto(Nuevo("Figura 1", canvas, 0, 0, 0));
        final.second = Oculto(Nuevo("Figura 2", canvas, 0, 0, 0));
        final.third = Oculto(Nuevo("Figura 3", canvas, 0, 0, 0));
        final.forth = Oculto(Nuevo("Figura 4", canvas, 0, 0, 0));
    }

    private static void Juego()
    {
        // Engine.Frame sends Awake in the order components were added, so this input manager's
        // Awake runs before those of the scene's other behaviours.
        Nuevo("Rewired Input Manager", null, 0, 0, 0).AddComponent<InputManager>();
        GameObject global = Nuevo("Controlador global", null, 0, 0, 0);
        Controlador_Global control = global.AddComponent<Controlador_Global>();
        control.audio = global.AddComponent<AudioSource>();
        // The clips carry only a name and no sound data.
        control.tiempo = new AudioClip { name = "tiempo" };
        control.listaEnemigos = new List<GameObject>();
        control.spawners = new List<GameObject>();
        control.pots = new List<GameObject>();
        control.bases = new List<GameObject>();
        control.cronometro = global.AddComponent<cronometro>();
        control.cronometro.controladorGlobal = control;
        control.cronometro.cronometroTexto = Nuevo("Reloj", null, 0, 0, 0).AddComponent<Text>();
        // The floor lies one unit below the origin, with a box 120 wide in x and 80 deep in z.
        Nuevo("Suelo", null, 0, -1, 0).AddComponent<BoxCollider>().size = new Vector3(120, 1, 80);
        // Read as x,z pairs, these place three bins on layer 9: (36,-14), (-40,17) and (0,2).
        float[] obstaculos = { 36, -14, -40, 17, 0, 2 };
        for (int i = 0; i < obstaculos.Length; i += 2)
        {
            Nuevo("Basurero", null, obstaculos[i], 1, obstaculos[i + 1], 9).AddComponent<BoxCollider>();
        }
        for (int i = 0; i < 3; i++)
        {
            // i*15-15 gives x of -15, 0 and 15, each at z 2, all hidden.
            control.pots.Add(Oculto(Nuevo("Gran premio " + (i + 1), null, i * 15 - 15, 1, 2)));
        }
        // Both enemies share this one camera, 40 units up.
        Camera vista = Nuevo("Camara enemigos", null, 0, 40, 0).AddComponent<Camera>();
        Enemigo(control, vista, 2, -5.2f);
        Enemigo(control, vista, -11.3f, -7.4f);
        for (int i = 0; i < 10; i++)
        {
            Spawner(control, i);
        }
        GameObject pegajosa = Trampa("Trampa pegajosa", 1, "Trampa");
        GameObject lanzable = Trampa("Trampa lanzable", 2, "Proyectil");
        // x,z pairs for the four bases: (44,-22), (44,25), (-48,25) and (-48,-22).
        float[] esquinas = { 44, -22, 44, 25, -48, 25, -48, -22 };
        for (int i = 0; i < 4; i++)
        {
            GameObject casa = Nuevo("Base " + (i + 1), null, esquinas[2 * i], 2, esquinas[2 * i + 1]);
            BoxCollider zona = casa.AddComponent<BoxCollider>();
            zona.isTrigger = true;
            zona.size = new Vector3(8, 4, 8);
            BaseController puntos = casa.AddComponent<BaseController>();
            puntos.score = Nuevo("Puntos " + (i + 1), casa, 0, 0, 0).AddComponent<Text>();
            puntos.audio = casa.AddComponent<AudioSource>();
            puntos.punto = new AudioClip { name = "punto" };
            control.bases.Add(casa);
            // Each player starts 8 units from its base toward z 0. Base 1 at z -22 gives -14, and
            // bases 2 and 3 at z 25 give 17.
            Jugador(control, i, esquinas[2 * i], esquinas[2 * i + 1] + (i == 0 || i == 3 ? 8 : -8), pegajosa, lanzable);
        }
    }

    // Sees players and obstacles within its sight radius; its child attacks what it touches
    private static void Enemigo(Controlador_Global control, Camera vista, float x, float z)
    {
        // The number comes from the list's current count, so the Add at the end must stay after
        // this line: the first enemy is "Enemigo 1".
        GameObject enemigo = Nuevo("Enemigo " + (control.listaEnemigos.Count + 1), null, x, 0.5f, z);
        Controlador_Enemigo cerebro = enemigo.AddComponent<Controlador_Enemigo>();
        cerebro.camara = vista;
        cerebro.sujeto = enemigo.AddComponent<NavMeshAgent>();
        cerebro.colicionador = enemigo.AddComponent<SphereCollider>();
        cerebro.colicionador.isTrigger = true;
        cerebro.colicionador.radius = 5;
        // Bits 9 and 10 (512 + 1024 = 1536) select the bin layer and the player-body layer set in
        // Jugador.
        cerebro.mascaraCapa = 1 << 9 | 1 << 10;
        cerebro.focoLuz = Nuevo("Luz", enemigo, 0, 2, 0).AddComponent<Light>();
        GameObject ataque = Nuevo("Ataque", enemigo, 0, 0, 0);
        ataque.AddComponent<BoxCollider>().isTrigger = true;
        ataque.AddComponent<EnemyAttack>().controladorGlobal = control;
        control.listaEnemigos.Add(enemigo);
    }

    // A zone on layer SpawnerObjetos, with its food, trap and can models above it
    private static void Spawner(Controlador_Global control, int i)
    {
        // i%5*15-30 gives x values -30, -15, 0, 15 and 30. Spawners 0 to 4 sit at z -8 and 5 to 9
        // at z 12, so for example i=7 gives (0, 12).
        GameObject spawner = Nuevo("Spawner " + (i + 1), null, i % 5 * 15 - 30, 1, i < 5 ? -8 : 12, 12);
        BoxCollider zona = spawner.AddComponent<BoxCollider>();
        zona.isTrigger = true;
        zona.size = new Vector3(3, 2, 3);
        LootBehaviour loot = spawner.AddComponent<LootBehaviour>();
        loot.active = true;
        // Each model starts hidden 3 units above its spawner, and the food goes on layer 11.
        loot.food = Oculto(Nuevo("Comida", spawner, 0, 3, 0, 11));
        // Spawners 0, 3, 6 and 9 tag their food "crack", four of the ten.
        loot.food.tag = i % 3 == 0 ? "crack" : "Untagged";
        loot.food.AddComponent<Rigidbody>();
        loot.food.AddComponent<BoxCollider>();
        loot.trap = Oculto(Nuevo("Trampa", spawner, 0, 3, 0));
        loot.shoot = Oculto(Nuevo("Lata", spawner, 0, 3, 0));
        control.spawners.Add(spawner);
    }

    // A prefab, kept out of the way as Unity keeps prefabs out of the scene
    private static GameObject Trampa(string name, int type, string capa)
    {
        // NameToLayer is given the names Register added, so Register must have run first. The y of
        // -100 keeps the template below the floor.
        GameObject trampa = Nuevo(name, null, 0, -100, 0, LayerMask.NameToLayer(capa));
        trampa.AddComponent<TrapType>().type = type;
        trampa.AddComponent<CapsuleCollider>().isTrigger = true;
        trampa.AddComponent<Rigidbody>();
        return trampa;
    }

    // A container that moves, its camera, and the body tagged "Jugador" that acts, with its HUD under the camera
    private static void Jugador(Controlador_Global control, int id, float x, float z, GameObject pegajosa, GameObject lanzable)
    {
        // n holds " 1" to " 4", so names read "Jugador 1" and so on.
        string n = " " + (id + 1);
        GameObject contenedor = Nuevo("Jugador" + n, null, x, 1, z);
        // The camera is not parented to the container: it starts 10 units above it and 6 behind in
        // z.
        GameObject camara = Nuevo("Camara" + n, null, x, 11, z - 6);
        // The body sits at the container's origin on layer 10, which the enemies' mask includes.
        GameObject cuerpo = Nuevo("Cuerpo" + n, contenedor, 0, 0, 0, 10);
        cuerpo.tag = "Jugador";
        cuerpo.AddComponent<CapsuleCollider>();
        // A trigger sphere of radius 1 sits beside the solid capsule.
        SphereCollider alcance = cuerpo.AddComponent<SphereCollider>();
        alcance.isTrigger = true;
        alcance.radius = 1;
        contenedor.AddComponent<CharacterController>();
        PlayerMovement movimiento = contenedor.AddComponent<PlayerMovement>();
        movimiento.playerId = id;
        movimiento.camera = camara;
        movimiento.playerObject = cuerpo;
        PlayerActions acciones = cuerpo.AddComponent<PlayerActions>();
        acciones.controladorGlobal = control;
        // self counts from 1 while playerId counts from 0. "Jugador 1" takes its input from items
        // beginning "0 ".
        acciones.self = id + 1;
        acciones.vidas = 3;
        acciones.timeTrap = 3;
        acciones.impulseFood = 500;
        acciones.impulseTrap = 1000;
        // Carrier sits 2 units ahead along the body's local z.
        acciones.Carrier = Nuevo("Carrier" + n, cuerpo, 0, 0, 2);
        acciones.stickyTrap = pegajosa;
        acciones.launchTrap = lanzable;
        acciones.contenedor = contenedor;
        acciones.camera = camara.AddComponent<Camera>();
        acciones.first = Nuevo("Lanzables" + n, camara, 0, 0, 0).AddComponent<Text>();
        acciones.second = Nuevo("Pegajosas" + n, camara, 0, 0, 0).AddComponent<Text>();
        acciones.image = Oculto(Nuevo("Icono comida" + n, camara, 0, 0, 0)).AddComponent<RawImage>();
        acciones.corazon3 = Nuevo("Corazon 3" + n, camara, 0, 0, 0).AddComponent<Image>();
        acciones.corazon2 = Nuevo("Corazon 2" + n, camara, 0, 0, 0).AddComponent<Image>();
        // The counter starts hidden with its text child "Cuenta", as does the death screen below.
        acciones.contador = Oculto(Nuevo("Contador" + n, camara, 0, 0, 0));
        Nuevo("Cuenta" + n, acciones.contador, 0, 0, 0).AddComponent<Text>();
        acciones.pantallaMuerto = Oculto(Nuevo("Pantalla muerto" + n, camara, 0, 0, 0));
        acciones.crack = new Texture { name = "crack" };
        acciones.normal = new Texture { name = "normal" };
        acciones.audio = cuerpo.AddComponent<AudioSource>();
        acciones.audio2 = cuerpo.AddComponent<AudioSource>();
        acciones.audio3 = cuerpo.AddComponent<AudioSource>();
        acciones.audio4 = cuerpo.AddComponent<AudioSource>();
        acciones.lata = new AudioClip { name = "lata" };
        acciones.basurero = new AudioClip { name = "basurero" };
        acciones.vida = new AudioClip { name = "vida" };
        acciones.revisar = new AudioClip { name = "revisar" };
    }

    /// <summary>
    /// The parent is set before localPosition. The parent setter keeps world position, and
    /// assigning localPosition afterwards makes x, y and z relative to the parent, or world
    /// coordinates when the parent is null.
    /// </summary>
    private static GameObject Nuevo(string name, GameObject parent, float x, float y, float z, int layer = 0)
    {
        GameObject objeto = new GameObject(name) { layer = layer };
        objeto.transform.parent = parent?.transform;
        objeto.transform.localPosition = new Vector3(x, y, z);
        return objeto;
    }

    /// <summary>
    /// Returning the object allows chaining. Its children count as inactive in the hierarchy too,
    /// so Engine.Frame sends no Update to behaviours under it.
    /// </summary>
    private static GameObject Oculto(GameObject objeto)
    {
        objeto.SetActive(false);
        return objeto;
    }
}
