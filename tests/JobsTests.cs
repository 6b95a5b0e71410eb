// One test for each job of ../shared/JOBS.md, then the rules they rest on: each played through the scenes
// that example/ builds, fed one line a frame as the example feeds them.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game scenes frame by frame. Each test loads a scene through Engine, advances it with
/// Host.Frame, which takes one input line per frame, and asserts on objects it finds by name. An
/// input line starts with a controller index counted from zero, so "0 put" is player 1 and "2 put"
/// is player 3. Several inputs joined by semicolons share one frame. The helpers reach a player's
/// body, its mover and the global controller by the scenes' names, and Juego and Saquear build the
/// starting state the tests share.
/// </summary>
public class JobsTests
{
    static JobsTests()
    {
        // Registers the host once, before any test runs, because every test drives its frames
        // through it.
        Host.Register();
    }

    /// <summary>
    /// Returns the last object in Engine.objects with that name, or null when none matches.
    /// </summary>
    private static GameObject Find(string name) { return Engine.objects.FindLast(o => o.name == name); }
    /// <summary>
    /// Counts players from 1: "Cuerpo n" holds the PlayerActions and "Jugador n" holds the
    /// PlayerMovement.
    /// </summary>
    private static PlayerActions Acciones(int n) { return Find("Cuerpo " + n).GetComponent<PlayerActions>(); }
    private static PlayerMovement Movimiento(int n) { return Find("Jugador " + n).GetComponent<PlayerMovement>(); }
    /// <summary>
    /// Looks the controller up on every access, so it follows the active scene after each Load.
    /// </summary>
    private static Controlador_Global Control { get { return Find("Controlador global").GetComponent<Controlador_Global>(); } }
    private static string Escena { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Feeds the same line for count frames; the default empty line means no input.
    /// </summary>
    private static void Frames(int count, string line = "")
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(line);
        }
    }

    private static void Cerca(Vector3 esperado, Vector3 real)
    {
        // Allows 0.01 of distance so that float drift from movement steps passes; the message
        // shows both vectors.
        Assert.True((esperado - real).magnitude < 0.01f, esperado + " != " + real);
    }

    // "Juego" with its spawners charged; enemies out of play unless a test brings them in
    private static void Juego(bool enemigos = false)
    {
        Engine.Load("Juego");
        Frames(30);
        // Enemies are switched off by default so none catches a player mid-test; Juego(true)
        // leaves them active.
        Control.listaEnemigos.ForEach(e => e.SetActive(enemigos));
    }

    // Player n stands in a charged spawner, set to that item, and presses "put"
    private static void Saquear(int item, string tag = "Untagged", int n = 1)
    {
        // Takes the first charged spawner. If none is charged, Find gives null and this line
        // throws.
        LootBehaviour loot = Control.spawners.Find(s => s.GetComponent<LootBehaviour>().isCharged).GetComponent<LootBehaviour>();
        // The item decides the loot: 1 is food, 2 adds to the second stock (the sticky trap), 3
        // adds to the first (the launch trap).
        loot.item = item;
        // The tag "crack" makes the food worth 5 in a base instead of 1 and shows the crack image.
        loot.food.tag = tag;
        Find("Jugador " + n).transform.position = loot.transform.position;
        Frames(2);
        // Two frames place the player in the spawner before the press. The index is zero-based, so
        // n = 1 sends "0 put".
        Host.Frame(n - 1 + " put");
    }

    [Fact]
    public void Job01_menu_buttons_walk_the_panels_load_Juego_and_quit()
    {
        Engine.Load("Menu");
        Transform canvas = Find("Canvas").transform;
        Host.Frame("joystick button 2");
        // Button 2 opens child 6 and closes child 7; button 1 does the reverse.
        Assert.True(canvas.GetChild(6).gameObject.active && !canvas.GetChild(7).gameObject.active);
        Host.Frame("joystick button 3");
        // With child 6 open, button 3 must not quit; on the freshly loaded menu below, it does.
        Assert.False(Engine.quit);
        Host.Frame("joystick button 1");
        Assert.True(!canvas.GetChild(6).gameObject.active && canvas.GetChild(7).gameObject.active);
        // Each round presses button 1 and then button 2, which must open children 3, 4 and 5 in
        // turn while 6 and 7 stay closed.
        for (int panel = 3; panel <= 5; panel++)
        {
            Host.Frame("joystick button 1");
            Host.Frame("joystick button 2");
            Assert.True(canvas.GetChild(panel).gameObject.active && !canvas.GetChild(7).gameObject.active);
            Assert.False(canvas.GetChild(6).gameObject.active);
        }
        Host.Frame("joystick button 1");
        Assert.Equal("Juego", Escena);
        Engine.Load("Menu");
        Host.Frame("joystick button 3");
        Assert.True(Engine.quit);
        // Clears the static quit flag so later tests start with it false.
        Engine.quit = false;
    }

    [Fact]
    public void Job02_each_player_reads_its_own_controller()
    {
        Juego();
        Vector3 antes = Find("Jugador 1").transform.position;
        // Index 2 addresses the third player, so only Cuerpo 3 takes and only Jugador 3 moves.
        Host.Frame("2 move vertical=1;2 put");
        Assert.True(Acciones(3).take && !Acciones(1).take);
        // The axis is zeroed because the stub keeps an axis value until it is changed.
        Host.Frame("2 move vertical=0");
        Assert.Equal(antes, Find("Jugador 1").transform.position);
        // One frame at vertical 1 must place Jugador 3 at z 17.2.
        Assert.Equal(17.2f, Find("Jugador 3").transform.position.z, 3);
    }

    [Fact]
    public void Job03_player_moves_by_axis_faces_the_move_and_its_camera_follows()
    {
        Juego();
        Host.Frame("0 move horizontal=-1");
        Host.Frame("0 move horizontal=0");
        // One frame at horizontal -1 leaves the player at x 43.8, and the body faces the move
        // along -x.
        Cerca(new Vector3(43.8f, 1, -14), Find("Jugador 1").transform.position);
        Cerca(new Vector3(-1, 0, 0), Find("Cuerpo 1").transform.forward);
        // The camera sits 10 above and 6 behind in z: the player at (43.8, 1, -14) puts it at
        // (43.8, 11, -20).
        Cerca(new Vector3(43.8f, 11, -20), Find("Camara 1").transform.position);
    }

    [Fact]
    public void Job04_spawners_refill_to_six_and_show_their_item()
    {
        Juego();
        Saquear(2);
        // Looting one spawner drops the count from 6 to 5, and 30 frames refill it.
        Assert.Equal(5, Control.activeSpawners);
        Frames(30);
        Assert.Equal(6, Control.activeSpawners);
        Assert.Equal(6, Control.spawners.FindAll(s => s.GetComponent<LootBehaviour>().isCharged).Count);
        foreach (GameObject spawner in Control.spawners)
        {
            LootBehaviour loot = spawner.GetComponent<LootBehaviour>();
            // Item 0 marks an empty spawner; items 1 to 4 mark a charged one.
            Assert.Equal(loot.isCharged, loot.item >= 1 && loot.item <= 4);
            GameObject[] modelos = { loot.food, loot.trap, loot.shoot };
            // Empty spawners show no model. Items 1 to 3 show the food, trap and shoot model in
            // that order; item 4 is not checked against a model.
            Assert.True(loot.item == 0 ? Array.TrueForAll(modelos, m => !m.active) : loot.item == 4 || modelos[loot.item - 1].active);
        }
        // Pressing put on an uncharged spawner must leave the count at 6.
        Find("Jugador 1").transform.position = Control.spawners.Find(s => !s.GetComponent<LootBehaviour>().isCharged).transform.position;
        Frames(2);
        Host.Frame("0 put");
        Assert.Equal(6, Control.activeSpawners);
    }

    [Fact]
    public void Job05_looting_carries_food_or_stocks_a_trap()
    {
        Juego();
        Saquear(2);
        Saquear(1, "crack");
        Frames(1);
        PlayerActions acciones = Acciones(1);
        // Item 2 raises the second stock to 1, and the crack food that follows is carried as the
        // Carrier's only child.
        Assert.Equal("1", acciones.second.text);
        Assert.True(acciones.carrying && acciones.Carrier.transform.GetChildCount() == 1);
        // Carrying halves the speed from 10 to 5.
        Assert.Equal(5f, Movimiento(1).velocity);
        Assert.True(acciones.image.gameObject.active);
        Assert.Equal(acciones.crack, acciones.image.texture);
    }

    [Fact]
    public void Job06_released_food_flies_stops_and_is_picked_up_again()
    {
        Juego();
        Saquear(1);
        // One frame of horizontal 1 turns the player to +x so the release flies that way.
        Host.Frame("0 move horizontal=1");
        Host.Frame("0 move horizontal=0");
        Transform carrier = Acciones(1).Carrier.transform;
        GameObject comida = carrier.GetChild(0).gameObject;
        Vector3 salida = carrier.position;
        Host.Frame("0 release");
        Frames(20);
        Assert.Equal(0, carrier.GetChildCount());
        Assert.Equal(Vector3.zero, comida.GetComponent<Rigidbody>().velocity);
        // The food must stop 1.2 to 1.8 along x from the release point with z unchanged, and the
        // speed must return to 10.
        Assert.InRange(comida.transform.position.x - salida.x, 1.2f, 1.8f);
        Assert.Equal(salida.z, comida.transform.position.z, 3);
        Assert.Equal(10f, Movimiento(1).velocity);
        // Walking onto the loose food for 15 frames picks it up again.
        Frames(15, "0 move horizontal=1");
        Assert.Equal(carrier, comida.transform.parent);
        // other food held over the loose one is thrown, the loose one picked up within 0.15 s; then dead within 0.15 s
        Host.Frame("0 release;0 move horizontal=0");
        Frames(10);
        Saquear(1);
        Frames(1);
        GameObject otra = carrier.GetChild(0).gameObject;
        Find("Jugador 1").transform.position = comida.transform.position;
        Frames(3);
        Host.Frame("0 release");
        Frames(2);
        // The held food must have been thrown and left solid (its trigger off) while the loose
        // food was picked up.
        Assert.True(carrier == comida.transform.parent && !otra.GetComponent<BoxCollider>().isTrigger);
        Frames(10);
        Host.Frame("0 release");
        // Eliminating the player must empty the carrier within the ten frames that follow.
        Control.eliminarJugador(Acciones(1).gameObject, Acciones(1).camera);
        Frames(10);
        Assert.Equal(0, carrier.GetChildCount());
    }

    [Theory]
    [InlineData("Untagged", "1")]
    [InlineData("crack", "5")]
    public void Job07_food_in_the_base_scores_and_leaving_takes_it_off(string tag, string puntos)
    {
        Juego();
        // Untagged food scores 1 and crack food scores 5 while it is inside Base 1; moving to (30,
        // 1, -8) takes the score back to 0.
        Saquear(1, tag);
        Find("Jugador 1").transform.position = Find("Base 1").transform.position;
        Frames(2);
        BaseController casa = Find("Base 1").GetComponent<BaseController>();
        Assert.Equal(puntos, casa.score.text);
        Find("Jugador 1").transform.position = new Vector3(30, 1, -8);
        Frames(2);
        Assert.Equal("0", casa.score.text);
    }

    [Fact]
    public void Job08_sticky_trap_stops_another_player_but_not_its_owner()
    {
        Juego();
        Host.Frame("0 interact");
        // With no sticky stock, interact must add no trap, so exactly one object carries that
        // name.
        Assert.Single(Engine.objects.FindAll(o => o.name == "Trampa pegajosa"));
        Saquear(2);
        Host.Frame("0 interact");
        GameObject trampa = Find("Trampa pegajosa");
        // The placed trap records its owner as 1 and lies at the owner's body.
        Assert.Equal(1, trampa.GetComponent<TrapType>().player);
        Cerca(Find("Cuerpo 1").transform.position, trampa.transform.position);
        Frames(2);
        Assert.Equal("0", Acciones(1).second.text);
        // Standing on its own trap, the owner keeps speed 10.
        Assert.Equal(10f, Movimiento(1).velocity);
        Find("Jugador 2").transform.position = trampa.transform.position;
        Frames(100);
        Assert.Equal(0f, Movimiento(2).velocity);
        Assert.DoesNotContain(trampa, Engine.objects);
        // Player 2 on the trap is stopped at speed 0, the trap is gone within 100 frames, and an
        // enemy heads for player 2's body.
        Assert.Contains(Control.listaEnemigos, e => e.GetComponent<NavMeshAgent>().destination.Equals(Find("Cuerpo 2").transform.position));
    }

    [Fact]
    public void Job09_launch_trap_flies_along_the_facing_and_stops_the_player_it_hits()
    {
        Juego();
        Saquear(1);
        Saquear(3, "Untagged", 2);
        Find("Jugador 2").transform.position = new Vector3(0, 1, 20);
        // Both players stand at z 20, 6 apart along x, so a launch along +x reaches player 1.
        Find("Jugador 1").transform.position = new Vector3(6, 1, 20);
        Host.Frame("1 move horizontal=1");
        // Player 2 faces +x for one frame and then launches; the trap must leave at speed 20 along
        // x.
        Host.Frame("1 move horizontal=0;1 launch");
        GameObject trampa = Find("Trampa lanzable");
        Assert.Equal("lata", Acciones(2).audio.clip.name);
        Cerca(new Vector3(20, 0, 0), trampa.GetComponent<Rigidbody>().velocity);
        Frames(100);
        Assert.Equal(0f, Movimiento(1).velocity);
        Assert.Contains(Control.listaEnemigos, e => e.GetComponent<NavMeshAgent>().speed == 8f);
        Frames(60);
        // After 60 more frames player 1 is back at 5, the carrying speed, because it still holds
        // food from its own loot.
        Assert.Equal(5f, Movimiento(1).velocity);
        // The launch used up player 2's only launch-trap stock.
        Assert.Equal("0", Acciones(2).first.text);
    }

    [Fact]
    public void Job10_enemy_patrols_grey_and_runs_red_to_noise_and_to_a_click()
    {
        Juego(true);
        Controlador_Enemigo enemigo = Find("Enemigo 1").GetComponent<Controlador_Enemigo>();
        Assert.True(enemigo.sujeto.hasPath);
        Assert.Equal(3.5f, enemigo.sujeto.speed);
        // On patrol the enemy has a path, speed 3.5 and a light whose red channel is 181/255.
        Assert.Equal(181 / 255f, enemigo.focoLuz.color.r, 3);
        Control.ruidoPosicion(new Vector3(5, 0.5f, 5));
        // A noise must send exactly one enemy running at 8.
        Assert.Single(Control.listaEnemigos, e => e.GetComponent<NavMeshAgent>().speed == 8f);
        // A click at 3 4 sends every enemy to (3, -0.5, 4) at speed 8 with a full red light.
        Host.Frame("click 3 4");
        foreach (GameObject otro in Control.listaEnemigos)
        {
            Controlador_Enemigo cerebro = otro.GetComponent<Controlador_Enemigo>();
            Cerca(new Vector3(3, -0.5f, 4), cerebro.sujeto.destination);
            Assert.Equal(8f, cerebro.sujeto.speed);
            Assert.Equal(1f, cerebro.focoLuz.color.r);
        }
    }

    [Fact]
    public void Job11_enemy_touch_costs_a_life_and_sends_the_player_to_its_base_corner()
    {
        Juego();
        Saquear(1);
        GameObject enemigo = Find("Enemigo 1");
        enemigo.SetActive(true);
        enemigo.transform.position = Find("Cuerpo 1").transform.position;
        Frames(3);
        PlayerActions acciones = Acciones(1);
        // Of three lives one is lost and the third heart hides; the food drops and the "vida"
        // sound plays.
        Assert.Equal(2, acciones.vidas);
        Assert.False(acciones.corazon3.enabled);
        Assert.True(acciones.Carrier.transform.GetChildCount() == 0 && !acciones.carrying);
        Assert.Equal("vida", acciones.audio3.clip.name);
        // The body is sent to (44, 2, -22) and its camera to (44, 11, -28).
        Cerca(new Vector3(44, 2, -22), Find("Cuerpo 1").transform.position);
        Cerca(new Vector3(44, 11, -28), Find("Camara 1").transform.position);
        Assert.True(acciones.contador.active && !Movimiento(1).enabled);
        // A 510-frame countdown must end with movement enabled and all four players alive.
        Frames(510);
        Assert.True(!acciones.contador.active && Movimiento(1).enabled);
        Assert.Equal(4, Control.aliveCount);
        acciones.vidas = 1;
        Control.eliminarJugador(acciones.gameObject, acciones.camera);
        Frames(600);
        // With one life left, elimination clears alive slot 0, leaves 3 alive and shows the dead
        // screen.
        Assert.True(!Control.alive[0] && Control.aliveCount == 3);
        Assert.True(acciones.pantallaMuerto.active && !acciones.contador.active && !Movimiento(1).enabled);
    }

    [Fact]
    public void Job12_last_player_alive_wins_and_FinPartida_loads()
    {
        Juego();
        // Base 3's count of 4 becomes the winner's stored score.
        Find("Base 3").GetComponent<BaseController>().count = 4;
        foreach (int n in new[] { 1, 2, 4 })
        {
            Acciones(n).vidas = 1;
            Control.eliminarJugador(Find("Cuerpo " + n), Acciones(n).camera);
        }
        Frames(1);
        Assert.Equal("FinPartida", Escena);
        // Player 3 is the one left alive, and "Ganador" holds 2, the zero-based index.
        Assert.Equal(2, PlayerPrefs.GetInt("Ganador"));
        Assert.Equal(4, PlayerPrefs.GetInt("Puntaje"));
    }

    [Fact]
    public void Job13_clock_counts_down_warns_shows_the_pot_and_the_top_base_wins()
    {
        Engine.Load("Juego");
        Frames(1);
        Text reloj = Find("Reloj").GetComponent<Text>();
        // The clock starts at five minutes.
        Assert.Equal("05:00", reloj.text);
        Control.listaEnemigos.ForEach(e => e.SetActive(false));
        // Base index 1 has the highest count, 7, so it should win when time runs out.
        int[] cuentas = { 3, 7, 0, 1 };
        for (int i = 0; i < 4; i++)
        {
            Control.bases[i].GetComponent<BaseController>().count = cuentas[i];
        }
        Frames(3000);
        Assert.Equal("03:58", reloj.text);
        Frames(4700);
        Assert.DoesNotContain(Control.pots, p => p.active);
        Frames(100);
        // The pots appear between frame 7700 and frame 7800.
        Assert.Contains(Control.pots, p => p.active);
        Frames(6674);
        // The "tiempo" warning plays after 14474 frames, and the scene ends within 300 more.
        Assert.Equal("tiempo", Control.audio.clip.name);
        Frames(300);
        Assert.Equal("FinPartida", Escena);
        Frames(1);
        // The winner is shown as the base index 1, with its count 7 as the score.
        Assert.Equal("Gana: 1", Find("Ganador").GetComponent<Text>().text);
        Assert.Equal("Puntaje: 7", Find("Puntaje").GetComponent<Text>().text);
    }

    [Fact]
    public void Job14_paused_clock_keeps_its_time_and_goes_on_from_there()
    {
        Juego();
        Frames(5000);
        cronometro reloj = Find("Controlador global").GetComponent<cronometro>();
        string texto = reloj.cronometroTexto.text;
        Assert.InRange(reloj.devolverTiempo(), 100f, 101f);
        Frames(500);
        // Between devolverTiempo and continuar the text must hold still; one frame after continuar
        // it still matches, so the clock goes on from the kept time.
        Assert.Equal(texto, reloj.cronometroTexto.text);
        reloj.continuar();
        Frames(1);
        Assert.Equal(texto, reloj.cronometroTexto.text);
    }

    [Fact]
    public void Job15_entering_an_obstacle_makes_noise_at_the_Carrier_and_bumping_plays_the_bin()
    {
        Juego();
        // Walking left for 40 frames into an obstacle plays "basurero".
        Frames(40, "0 move horizontal=-1");
        Assert.Equal("basurero", Acciones(1).audio2.clip.name);
        GameObject enemigo = Control.listaEnemigos.Find(e => e.GetComponent<NavMeshAgent>().speed == 8f);
        // One enemy must run at 8 toward an x between 35 and 36, where the Carrier was.
        Assert.InRange(enemigo.GetComponent<NavMeshAgent>().destination.x, 35f, 36f);
    }

    [Fact]
    public void Job16_end_screen_shows_winner_and_score_then_returns_to_the_menu()
    {
        PlayerPrefs.SetInt("Ganador", 2);
        PlayerPrefs.SetInt("Puntaje", 9);
        Engine.Load("FinPartida");
        Frames(1);
        Assert.Equal("Gana: 2", Find("Ganador").GetComponent<Text>().text);
        Assert.Equal("Puntaje: 9", Find("Puntaje").GetComponent<Text>().text);
        // "Ganador" is shown as stored, 2, while the figure shown counts from 1, so it is "Figura
        // 3".
        Assert.True(Find("Figura 3").active && !Find("Figura 1").active);
        Frames(252);
        // After 252 frames the screen returns to the menu on its own; button 1 returns at once.
        Assert.Equal("Menu", Escena);
        Engine.Load("FinPartida");
        Host.Frame("joystick button 1");
        Assert.Equal("Menu", Escena);
    }

    [Fact]
    public void Trap_stock_never_passes_five_and_nothing_is_thrown_without_one()
    {
        Juego();
        Host.Frame("0 launch");
        Assert.Single(Engine.objects.FindAll(o => o.name == "Trampa lanzable"));
        // Launching with no stock throws nothing, leaving one such object and no clip set.
        Assert.Null(Acciones(1).audio.clip);
        for (int i = 0; i < 12; i++)
        {
            // Twelve loots alternate items 2 and 3, six each, yet each stock must stop at 5.
            Saquear(2 + i % 2);
        }
        Frames(1);
        Assert.True(Acciones(1).first.text == "5" && Acciones(1).second.text == "5");
    }

    [Fact]
    public void Launch_trap_hitting_an_obstacle_makes_noise_turns_solid_and_goes_ten_seconds_later()
    {
        Juego();
        Saquear(3);
        // The player stands at (44, 1, -14) and faces -x, so the launched trap heads into an
        // obstacle.
        Find("Jugador 1").transform.position = new Vector3(44, 1, -14);
        Host.Frame("0 move horizontal=-1");
        Host.Frame("0 move horizontal=0;0 launch");
        GameObject trampa = Find("Trampa lanzable");
        Frames(20);
        // Within 20 frames the hit has turned the trap solid and sent an enemy running at 8.
        Assert.False(trampa.GetComponent<CapsuleCollider>().isTrigger);
        Assert.Contains(Control.listaEnemigos, e => e.GetComponent<NavMeshAgent>().speed == 8f);
        Frames(500);
        // About ten seconds later, 500 frames on, the trap has been removed.
        Assert.DoesNotContain(trampa, Engine.objects);
    }

    [Fact]
    public void Enemy_sees_a_player_ahead_within_its_sight_but_not_behind()
    {
        Juego(true);
        Transform enemigo = Find("Enemigo 1").transform;
        // A player 3 units behind the enemy is not seen: its speed stays at 3.5.
        Find("Jugador 2").transform.position = enemigo.position - enemigo.forward * 3;
        Frames(2);
        Assert.Equal(3.5f, enemigo.GetComponent<NavMeshAgent>().speed);
        Find("Jugador 2").transform.position = enemigo.position + enemigo.forward * 3;
        Frames(2);
        // The same distance ahead sets speed 8 and targets player 2's body.
        Assert.Equal(8f, enemigo.GetComponent<NavMeshAgent>().speed);
        Cerca(Find("Cuerpo 2").transform.position, enemigo.GetComponent<NavMeshAgent>().destination);
    }
}
