// Plays the engine's part for this game: builds its two scenes in code, runs frames, delivers the
// player's button presses, touches and back key from standard input, and flies the balls.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each frame advances the clock by 0.02 seconds, so "wait 1.2" runs Math.Round(1.2 / 0.02) =
    /// 60 frames and a default 0.2 second swipe takes 10.
    /// </summary>
    const float Step = 1f / 50;
    /// <summary>
    /// Set by whichever builder ran last. On the menu, touchArea and hoop are null, which makes
    /// Swipe and Fly do nothing there. ui is the object that receives every On&lt;Button&gt;
    /// command.
    /// </summary>
    static GameObject ui, touchArea, hoop;
    static GameObject[] windows;
    /// <summary>
    /// Null on the menu, so Command then prints only the scene name.
    /// </summary>
    static LevelManager level;
    static Collider net, floor;

    public static void Main()
    {
        // Builds the menu and runs one frame so its behaviours get Awake and Start before the
        // first command; end of input ends the loop.
        Open(0);
        string line;
        while ((line = Console.ReadLine()) != null) Console.WriteLine(Command(line));
    }

    // Carries out one command and returns the status line.
    public static string Command(string line)
    {
        // Empty words are dropped, so a blank line matches no case and prints the usage before its
        // status line.
        Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (!level) return $"[{Engine.scene}]";
        // Lists the windows switched on by their own flag, in the order BuildGame made them, e.g.
        // "[BasketBallNew] UI_Play BallLeft=5 TimerControl=".
        return $"[{Engine.scene}] {string.Join(" ", windows.Where(w => w.activeSelf).Select(w => w.name))} BallLeft={level.BallLeft.text} TimerControl={level.TimerControl.text}";
    }

    public static void Open(int index)
    {
        // Registers the two levels once, in build order, so index 0 is the menu and 1 the game, as
        // Application.LoadLevel looks them up.
        if (Engine.levels.Count == 0)
        {
            Engine.levels.Add(("Menu", BuildMenu));
            Engine.levels.Add(("BasketBallNew", BuildGame));
        }
        Engine.Load(index);
        Frame();
    }

    static void Run(string[] words)
    {
        switch (words)
        {
            // Any single word starting with On is delivered to ui's behaviours by reflection; a
            // name that none of them has does nothing but still costs a frame.
            case [var handler] when handler.StartsWith("On"):
                ui.SendMessage(handler);
                Frame();
                break;
            case ["wait", var s] when float.TryParse(s, out var seconds):
                for (int i = 0; i < Math.Round(seconds / Step); i++) Frame();
                break;
            // The key is in the held set for exactly one frame, so Input.GetKey sees it once.
            case ["escape"]:
                Input.held.Add(KeyCode.Escape);
                Frame();
                Input.held.Remove(KeyCode.Escape);
                break;
            // The optional fourth word is the duration; if it is missing or not a number, the
            // swipe lasts 0.2 seconds.
            case ["swipe", var x, var y, ..] when float.TryParse(x, out var dx) && float.TryParse(y, out var dy):
                Swipe(dx, dy, words.Length > 3 && float.TryParse(words[3], out var time) ? time : 0.2f);
                break;
            default:
                Console.WriteLine("commands: On<Button> | swipe DX DY [SECONDS] | wait SECONDS | escape");
                break;
        }
    }

    // A finger down at the lower middle of the screen, moved in even steps a frame each, then lifted.
    static void Swipe(float dx, float dy, float seconds)
    {
        if (!touchArea) return;
        var start = new Vector2(Screen.width / 2f, Screen.height / 4f);
        // At least one step. For example, "swipe 0 400" over 0.2 s makes 10 steps, each dragging
        // (0, 40) and moving the finger from y 200 through 240, 280 … to 600.
        int steps = Math.Max(1, (int)Math.Round(seconds / Step));
        Input.touch.position = start;
        touchArea.SendMessage("OnPress", true);
        for (int i = 1; i <= steps; i++)
        {
            Input.touch.position = new Vector2(start.x + dx * i / steps, start.y + dy * i / steps);
            // OnDrag gets the step's delta, while Input.touch.position, set first, holds the
            // finger's absolute place for the same step.
            touchArea.SendMessage("OnDrag", new Vector2(dx / steps, dy / steps));
            Frame();
        }
        touchArea.SendMessage("OnPress", false);
        Frame();
    }

    public static void Frame()
    {
        // Balls move before the behaviours' frame, by the scaled step, so a time scale of zero
        // freezes them just as it freezes Time.time.
        Fly(Step * Time.timeScale);
        Engine.Frame(Step);
    }

    // The balls fall under gravity; one going down through the hoop scores, one reaching the floor stops there.
    static void Fly(float dt)
    {
        if (!hoop) return;
        var h = hoop.transform.position;
        // ToList takes a snapshot, so message handlers below may spawn or despawn balls without
        // breaking the loop; inactive balls, such as the prefab and despawned pool instances, are
        // skipped.
        foreach (var ball in Engine.objects.Where(o => o.activeSelf && o.GetComponent<BallScript>()).ToList())
        {
            var body = ball.GetComponent<Rigidbody>();
            if (body.isKinematic) continue;
            var from = ball.transform.position;
            // Velocity is updated before position: at 0.02 s each step takes 0.1962 off the
            // vertical speed, then moves the ball by the new speed.
            body.velocity += Physics.gravity * dt;
            var to = from + body.velocity * dt;
            if (to.y <= 0)
            {
                to.y = 0;
                body.velocity = Vector3.zero;
            }
            ball.transform.position = to;
            if (from.y > h.y && to.y <= h.y)
            {
                // This is the point where the path crosses the hoop's height, relative to the
                // hoop. Going from y 10.5 to 9.5 past a hoop at 10 gives the fraction 0.5, the
                // midpoint.
                var at = from + (to - from) * ((from.y - h.y) / (from.y - to.y)) - h;
                // Only a crossing within 0.4 of the hoop's centre, measured across the ground,
                // scores.
                if (new Vector3(at.x, 0, at.z).magnitude < 0.4f) ball.SendMessage("OnTriggerEnter", net);
            }
            // Sent only on the frame of landing, since a resting ball already has from.y at 0.
            if (from.y > 0 && to.y == 0) ball.SendMessage("OnCollisionEnter", new Collision { collider = floor });
        }
    }

    static void BuildMenu()
    {
        ui = new GameObject("Menu");
        ui.AddComponent<AudioSource>();
        var gamee = new GameObject("gamee");
        gamee.AddComponent<Animator>();
        ui.AddComponent<MainUImanager>().gamee = gamee;
        touchArea = hoop = null;
        level = null;
    }

    static void BuildGame()
    {
        Screen.width = 480;
        Screen.height = 800;
        var camera0 = new GameObject("tk2dCamera0");
        var audio = camera0.AddComponent<AudioController>();
        // AudioSource prints its object's name, so these children appear as "sound Hit" and "stop
        // Music".
        audio.mainSound = Child("Music", camera0).AddComponent<AudioSource>();
        audio.hitSound = Child("Hit", camera0).AddComponent<AudioSource>();

        ui = new GameObject("UI");
        ui.AddComponent<Animator>();
        var manager = ui.AddComponent<UIManager>();
        // All windows start off, so the status shows only those the scripts switch on; the indices
        // below and Command's listing follow this order.
        windows = new[] { "UI_Home", "UI_Mode", "UI_Play", "UI_Pause", "UI_GameComplete", "Tute_Window" }.Select(n => Child(n, ui)).ToArray();
        foreach (var w in windows) w.SetActive(false);
        manager.UI_Home = windows[0].transform;
        manager.UI_Mode = windows[1].transform;
        manager.UI_Play = windows[2].transform;
        manager.UI_Pause = windows[3].transform;
        manager.UI_GameComplete = windows[4].transform;
        manager.Tute_Window = windows[5];

        hoop = At(new GameObject("Hoop"), new Vector3(0, 10, 0)).gameObject;
        hoop.AddComponent<Target>();
        net = Child("Net", hoop).AddComponent<Collider>();
        net.gameObject.tag = "Net";
        floor = new GameObject("Floor") { tag = "Floor" }.AddComponent<Collider>();

        // The prefabs are inactive objects, out of play until the pool or Instantiate clones them.
        var particle = new GameObject("Particle");
        particle.SetActive(false);
        var ball = new GameObject("Ball");
        ball.SetActive(false);
        ball.AddComponent<BallScript>().ParticleEffect = particle;
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<AudioSource>();
        // A fresh pool each time the game is built, so no instance from an earlier game is reused.
        PoolManager.Pools["Ball"] = new SpawnPool();

        var player = new GameObject("Player") { tag = "BasketBallPlayer2" };
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Test>();
        var shooter = player.AddComponent<BasketBallPlayer2>();
        shooter.initialBallTransform = At(Child("Hand", player), new Vector3(0, 5, -10));
        shooter.Target = hoop.transform;
        // Five spots 10 in front of the hoop's line, 10 to 12.5 from under it, on both sides.
        shooter.BBPlayerPositions = new[] { 0, -5, 5, -7.5f, 7.5f }.Select(x => At(new GameObject("Spot"), new Vector3(x, 0, -10))).ToArray();
        shooter.powerSlider = Child("PowerSlider", windows[2]).AddComponent<UISlider>();
        shooter.ballRef = ball.transform;
        manager.RealPlayer = player.transform;

        new GameObject("Main Camera").AddComponent<MyCamera>();
        level = new GameObject("LevelManager").AddComponent<LevelManager>();
        // The status line's BallLeft and TimerControl are these two texts under UI_Play.
        level.BallLeft = Child("Score", windows[2]).AddComponent<TextMesh>();
        level.TimerControl = Child("Time", windows[2]).AddComponent<TextMesh>();
        level.ballRef = ball.transform;
        touchArea = new GameObject("TouchArea");
        touchArea.AddComponent<TouchInput>().bestSwipe = 30;
    }

    static Transform At(GameObject o, Vector3 position)
    {
        o.transform.position = position;
        return o.transform;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
