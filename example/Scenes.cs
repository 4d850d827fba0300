using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host's part that the Unity editor's files would hold: the layer names, the levels by build
// index and the prefabs, built in code as the scenes hold them, with no art.
public static class Scenes
{
    public static void Register()
    {
        // Unity reserves layers 0 to 7 for built-in ones, so user layers start at 8.
        LayerMask.layers["Map"] = 8;
        LayerMask.layers["Attack1Object"] = 9;
        // Keyed by build index: Application.LoadLevel(0) builds the menu and LoadLevel(1) the
        // arena.
        Application.levels[0] = Menu;
        Application.levels[1] = Game;
    }

    // Level 0
    static void Menu()
    {
        PlayerSettings settings = Make("PlayerSettings", null).AddComponent<PlayerSettings>();
        Transform canvas = Make("Canvas", null).transform;
        MenuManager menu = canvas.gameObject.AddComponent<MenuManager>();
        // Panels start hidden and their buttons shown.
        menu.colorPicker = Hidden("ColorPicker", canvas);
        menu.colorPickerButton = Make("ColorPickerButton", canvas);
        menu.nameInput = Hidden("NameInput", canvas);
        menu.nameInputButton = Make("NameInputButton", canvas);
        menu.instructions = Hidden("Instructions", canvas);
        menu.instructionsButton = Make("InstructionsButton", canvas);

        SyncColorSliders sliders = canvas.gameObject.AddComponent<SyncColorSliders>();
        // The sliders sit under the hidden colour panel, so they stay inactive until it opens.
        sliders.r = Make("R", menu.colorPicker.transform).AddComponent<Slider>();
        sliders.g = Make("G", menu.colorPicker.transform).AddComponent<Slider>();
        sliders.b = Make("B", menu.colorPicker.transform).AddComponent<Slider>();
        sliders.r.value = sliders.g.value = sliders.b.value = 1;
        Make("ColorPreview", canvas).AddComponent<Image>().gameObject.AddComponent<ColorPickerPreview>().playerSettings = settings;
        Make("NamePreview", canvas).AddComponent<Text>().gameObject.AddComponent<NamePreview>();

        GameObject play = Make("PlayButton", canvas, 0, -2);
        play.AddComponent<LoadLevel>();
        ConstantShake shake = play.AddComponent<ConstantShake>();
        shake.shakeAmount = 0.05f;
        shake.shakeFrequency = 0.1f;
        Text title = Make("Title", canvas, 0, 3).AddComponent<Text>();
        title.text = "Arena ";
        title.gameObject.AddComponent<AddRandomLetter>().transitionDuration = 0.25f;
        ObjectWobble wobble = title.gameObject.AddComponent<ObjectWobble>();
        wobble.speed = 2;
        wobble.amount = 5;
        SetRandomGraphicColor fade = Make("Background", canvas).AddComponent<Image>().gameObject.AddComponent<SetRandomGraphicColor>();
        fade.colors = Blend(new Color(0.1f, 0, 0.3f), new Color(0, 0.4f, 0.6f));
        fade.transitionDuration = 2;

        ParticleSystem nebula = Particles(Make("Nebula", null), 20, 4);
        nebula.enableEmission = true;
        NebulaColors colors = nebula.gameObject.AddComponent<NebulaColors>();
        colors.particleSystem = nebula;
        colors.race = 1;
        colors.completion = 0.6f;
        colors.humanColor = new Color(0.2f, 0.5f, 1);
        colors.aliensColor = new Color(0.3f, 1, 0.3f);
        colors.outcastsColor = new Color(1, 0.4f, 0.1f);
        colors.color00 = new Color(0, 0, 0, 0);
        colors.color40 = new Color(0.3f, 0.1f, 0.5f, 0.6f);
        colors.color80 = new Color(0.6f, 0.4f, 0.9f, 0.4f);
        colors.color99 = new Color(1, 1, 1, 0);
        nebula.gameObject.AddComponent<LerpMenuColor>().nebulaColors = colors;
    }

    // Level 1
    static void Game()
    {
        // z -10 keeps the camera behind the z 0 plane. orthographicSize 8 shows 16 units of
        // height, enough for the 14-unit-high wall box.
        Camera camera = Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        camera.orthographicSize = 8;
        DecayingShake shake = camera.gameObject.AddComponent<DecayingShake>();
        shake.shakeAmount = 0.3f;
        shake.decaySpeed = 0.5f;
        // Off at load, so the camera holds still until something turns the shake on.
        shake.enabled = false;
        Make("Network", null).AddComponent<RoomConnector>();

        GameObject spawner = Make("Spawner", null);
        PlayerRandomSpawnPositionProvider spawns = spawner.AddComponent<PlayerRandomSpawnPositionProvider>();
        // Corners at (±5, ±3), inside the outer wall at ±9 by ±7.
        spawns.spawnPoints = new[] { Make("Spawn", spawner.transform, -5, -3).transform, Make("Spawn", spawner.transform, 5, -3).transform,
            Make("Spawn", spawner.transform, -5, 3).transform, Make("Spawn", spawner.transform, 5, 3).transform };
        spawner.AddComponent<OnJoinInstantiate>().playerSpawnPositionProvider = spawns;

        GameManager manager = Make("GameManager", null).AddComponent<GameManager>();
        // These are private serialized fields, so they are set through reflection.
        Set(manager, "killStateFrequency", 0.3f);
        Set(manager, "dieStateFrequency", 0.2f);

        ParticleManager particles = Make("ParticleManager", null).AddComponent<ParticleManager>();
        Set(particles, "bloodParticlePrefab", Prefab(Particles(Make("Blood", null), 40, 1)));
        ParticleSystem sparks = Particles(Make("Sparks", null), 20, 0.5f);
        // A child of Sparks, so it is cloned with each spark burst.
        Particles(Make("Embers", sparks.transform), 10, 1);
        Set(particles, "sparkParticlePrefab", Prefab(sparks));
        Set(particles, "blueFlameParticlePrefab", Prefab(Particles(Make("BlueFlame", null), 30, 1)));
        Set(particles, "deadPoolParticlePrefab", Prefab(Particles(Make("DeadPool", null), 10, 5)));

        ScoreUIPanel board = Make("Scoreboard", null).AddComponent<ScoreUIPanel>();
        board.gameManager = manager;
        Set(board, "textPrefab", Prefab(Make("ScoreRow", null).AddComponent<Text>()));

        MissionUpdater mission = Make("Mission", null).AddComponent<MissionUpdater>();
        mission.manager = manager;
        mission.missionInfo = mission.gameObject.AddComponent<Text>();
        // In the order of PlayerState's values.
        string[] roles = { "Kill", "Survive", "Die" };
        mission.texts = new GameObject[3];
        mission.particleMats = new Material[3];
        for (int i = 0; i < 3; i++)
        {
            // Hidden at start; only the active ones make up the printed mission.
            mission.texts[i] = Hidden(roles[i], mission.transform);
            mission.texts[i].AddComponent<Text>().text = roles[i];
            mission.texts[i].AddComponent<Animator>();
            mission.texts[i].AddComponent<PlayerMissionAnimation>();
            mission.particleMats[i] = new Material { name = roles[i] };
        }
        mission.mapParticles = Particles(Make("MapParticles", null), 5, 3);
        mission.mapParticles.enableEmission = true;
        // Gives mapParticles a renderer, whose material name the example prints.
        mission.mapParticles.gameObject.AddComponent<Renderer>();

        GameObject map = Make("Map", null);
        map.layer = LayerMask.NameToLayer("Map");
        PolygonCollider2D walls = map.AddComponent<PolygonCollider2D>();
        // Path 0 is the outer wall, 18 by 14; path 1 is a 0.6 by 3 pillar at the centre.
        walls.SetPath(0, Box(9, 7));
        walls.SetPath(1, Box(0.3f, 1.5f));
        LineOfSight sight = map.AddComponent<LineOfSight>();
        sight.collider = walls;
        MeshExtruder shadow = Make("Shadow", null).AddComponent<MeshExtruder>();
        shadow.extrusion = 30;
        shadow.gameObject.AddComponent<MeshFilter>();
        Set(sight, "meshExtruderPrefab", Prefab(shadow));

        PlayerPrefab();
    }

    // The prefab that PhotonNetwork.Instantiate finds by the name "Player".
    static GameObject PlayerPrefab()
    {
        GameObject root = Make("Player", null);
        root.AddComponent<PhotonView>();
        Player player = root.AddComponent<Player>();
        GameObject movement = Make("Movement", root.transform), mouse = Make("Mouse", root.transform);
        movement.AddComponent<PlayerMovement>();
        mouse.AddComponent<PlayerMouse>().rotationSpeed = 10;
        PlayerAttack attack = root.AddComponent<PlayerAttack>();
        attack.attack1Cooldown = 0.5f;
        attack.attack2Cooldown = 2;
        attack.playerAttack = new AudioClip { name = "attack" };
        attack.shieldUp = new AudioClip { name = "shield up" };
        attack.attack1Object = new[] { AttackArea(root, 0), AttackArea(root, 1) };
        attack.attack2Object = new[] { Hidden("Shield0", root.transform), Hidden("Shield1", root.transform) };
        foreach (GameObject shield in attack.attack2Object) shield.AddComponent<ConcreteAttack2>();
        root.AddComponent<SpriteRenderer>();
        Rigidbody2D body = root.AddComponent<Rigidbody2D>();
        body.mass = 100;
        body.drag = 10;
        root.AddComponent<CircleCollider2D>().radius = 0.5f;
        root.AddComponent<AudioSource>();
        // Emission on here: these are the footstep particles the example reads.
        Particles(root, 10, 1).enableEmission = true;
        root.AddComponent<ColorByID>().gradient = Blend(new Color(1, 0, 0), new Color(0, 0, 1));
        root.AddComponent<Text>();
        root.AddComponent<PlayerScoreUI>().player = player;

        player.movementPhysicalObject = movement;
        player.mousePhysicalObject = mouse;
        // The root carries PlayerAttack and PlayerScoreUI itself, so both fields point at it.
        player.attackPhysicalObject = player.scorePhysicalObject = root;
        player.maskObj = Make("Mask", root.transform);
        player.maskObj.AddComponent<SpriteRenderer>();
        player.deathClip = new AudioClip { name = "death" };
        player.spawnClip = new AudioClip { name = "spawn" };
        player.damageDealth = new AudioClip { name = "damage" };
        return Resources.MakePrefab(root);
    }

    // In front of the player, hitting only while its animation runs.
    static GameObject AttackArea(GameObject player, int slot)
    {
        // 0.8 along local x, so the area is in front when the player's rotation is 0 (facing +x).
        GameObject area = Make("Attack" + slot, player.transform, 0.8f, 0);
        area.layer = LayerMask.NameToLayer("Attack1Object");
        area.AddComponent<Animator>();
        CircleCollider2D reach = area.AddComponent<CircleCollider2D>();
        reach.isTrigger = true;
        reach.radius = 0.4f;
        // Off until an attack turns it on; the example reads this flag.
        reach.enabled = false;
        area.AddComponent<ConcreteAttack1>();
        return area;
    }

    // Shared systems emit on demand: their emission is off unless the caller turns it on.
    static ParticleSystem Particles(GameObject on, float rate, float lifetime)
    {
        ParticleSystem particles = on.AddComponent<ParticleSystem>();
        particles.emissionRate = rate;
        particles.startLifetime = lifetime;
        particles.enableEmission = false;
        return particles;
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // Parent first: SetParent keeps the world position, so the local offset must be set after
        // it.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    static T Prefab<T>(T component) where T : Component
    {
        Resources.MakePrefab(component.gameObject);
        return component;
    }

    static Gradient Blend(Color from, Color to)
    {
        // Two keys, at 0 and 1; Evaluate blends between them.
        return new Gradient { colorKeys = new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) } };
    }

    static Vector2[] Box(float halfWidth, float halfHeight)
    {
        // Corners in counter-clockwise order; each edge joins the next, and the last closes back
        // to the first.
        return new[] { new Vector2(-halfWidth, -halfHeight), new Vector2(halfWidth, -halfHeight), new Vector2(halfWidth, halfHeight), new Vector2(-halfWidth, halfHeight) };
    }

    // Sets a serialized field as the scene file would, private [SerializeField] ones too.
    static void Set(object target, string field, object value)
    {
        // GetField finds private fields of the exact type only, not ones declared private on a
        // base class. A wrong name gives null, and this line then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
