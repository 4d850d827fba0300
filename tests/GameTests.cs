using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Program;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Runs once before the first test, so the scenes are registered a single time for the whole
    /// class.
    /// </summary>
    static GameTests()
    {
        Scenes.Register();
    }

    // A freshly loaded level, empty PlayerPrefs, no kept objects and no properties left from before.
    static void Load(int level)
    {
        // PlayerSettings outlives level loads (SavedChoicesAreReadAndSurviveLevelLoads checks that
        // it is still not null after Load(1)), so a copy from an earlier test would otherwise
        // still be in the scene.
        foreach (PlayerSettings kept in Object.FindObjectsOfType<PlayerSettings>()) Object.Destroy(kept.gameObject);
        PlayerPrefs.DeleteAll();
        PhotonNetwork.player.customProperties.Clear();
        Application.LoadLevel(level);
        Application.RunFrame();
    }

    // Through the menu into the game: the local player spawns in the first frame and starts in the next.
    static Player Play()
    {
        Load(0);
        Find<LoadLevel>().Load(1);
        Application.RunFrame();
        Application.RunFrame();
        return GameManager.GetLocalPlayer();
    }

    static Player Guest(Vector3 position)
    {
        // The colour and position go straight to AddRemotePlayer;
        // JoiningSpawnsTheLocalPlayerAndASecondPlayer shows that the guest's sprite takes this
        // colour only after a frame.
        return PhotonNetwork.AddRemotePlayer("Guest", new Color(0, 1, 0), "Player", position).GetComponent<Player>();
    }

    static void AimAt(Vector3 position)
    {
        // WorldToScreenPoint is the inverse of the stub camera's ScreenToWorldPoint, so converting
        // the mouse back gives this position again. For example, with the camera at the origin and
        // size 5, one pixel is 5/300 units, and world (1, 0) becomes screen (460, 300).
        Input.mousePosition = Camera.main.WorldToScreenPoint(position);
    }

    // Attacks once the cooldown has run, then sends the animation's end event.
    static void Attack(Player attacker)
    {
        Application.Run(0.5f);
        Press(KeyCode.Mouse0);
        Application.RunFrame();
        // The Animator stub plays no clips, so the end event has to be sent by hand;
        // LeftButtonAttacksOnlyOnceTheCooldownHasRun shows that this message turns the attack's
        // collider off again.
        attacker.GetComponent<PlayerAttack>().attack1Object[1].SendMessage("OnAttackEndAction");
    }

    static Vector3[] SpawnPoints()
    {
        // Spawn positions are compared exactly through Assert.Contains, so a spawned player must
        // sit precisely on one of these points.
        return Find<PlayerRandomSpawnPositionProvider>().spawnPoints.Select(point => point.position).ToArray();
    }

    [Fact]
    public void NameIsTrimmedCutSavedSentAndPreviewed()
    {
        Load(0);
        Text preview = Find<NamePreview>().GetComponent<Text>();
        // With PlayerPrefs cleared by Load, the preview shows the default name.
        Assert.Equal("Shizzlah", preview.text);
        PlayerSettings settings = Find<PlayerSettings>();
        settings.Name = " Bo ";
        Assert.Equal("Bo", settings.Name);
        // Trimming leaves the 21 letters a to u, and the name is then cut to its first 16,
        // abcdefghijklmnop; after one frame that value has reached the network name, PlayerPrefs
        // and the preview.
        settings.Name = "  abcdefghijklmnopqrstu ";
        Application.RunFrame();
        Assert.Equal("abcdefghijklmnop", PhotonNetwork.player.name);
        Assert.Equal("abcdefghijklmnop", PlayerPrefs.GetString("name"));
        Assert.Equal("abcdefghijklmnop", preview.text);
    }

    [Fact]
    public void SlidersSetTheColourKeepingTheOtherChannels()
    {
        Load(0);
        PlayerSettings settings = Find<PlayerSettings>();
        Assert.Equal(Color.white, settings.ObjectColor);
        settings.R = 0.2f;
        // Setting R alone changes only the red channel of the default white, giving (0.2, 1, 1).
        Assert.Equal(new Color(0.2f, 1, 1), settings.ObjectColor);
        settings.G = 0.4f;
        settings.B = 0.6f;
        Application.RunFrame();
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Find<ColorPickerPreview>().GetComponent<Image>().color);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("name_color_g"));
        Assert.Equal(0.6f, (float)PhotonNetwork.player.customProperties["ColorB"]);

        // The menu is reloaded without clearing PlayerPrefs, so the saved channels must come back
        // into the sliders.
        Application.LoadLevel(0);
        Application.RunFrame();
        SyncColorSliders sliders = Find<SyncColorSliders>();
        Assert.Equal(new[] { 0.2f, 0.4f, 0.6f }, new[] { sliders.r.value, sliders.g.value, sliders.b.value });
    }

    [Fact]
    public void SavedChoicesAreReadAndSurviveLevelLoads()
    {
        Load(0);
        PlayerPrefs.SetString("name", "Bob");
        PlayerPrefs.SetFloat("name_color_r", 0.5f);
        PlayerPrefs.SetFloat("name_color_g", 0.25f);
        PlayerPrefs.SetFloat("name_color_b", 0);
        // The prefs are written before the reload so that the newly loaded menu reads them.
        Application.LoadLevel(0);
        Application.RunFrame();
        PlayerSettings settings = Find<PlayerSettings>();
        Assert.Equal(new Color(0.5f, 0.25f, 0), settings.ObjectColor);
        Find<LoadLevel>().Load(1);
        // The stub's == treats a destroyed object as null, so this checks that the level change
        // did not destroy the settings.
        Assert.False(settings == null);
        Assert.Equal("Bob", settings.Name);
        Assert.Equal("Bob", PhotonNetwork.player.name);
    }

    [Fact]
    public void EachMenuButtonOpensItsPanelAndClosesIt()
    {
        Load(0);
        MenuManager menu = Find<MenuManager>();
        GameObject[] buttons = { menu.colorPickerButton, menu.nameInputButton, menu.instructionsButton };
        (Action toggle, GameObject panel)[] toggles = { (menu.ToggleColorPicking, menu.colorPicker), (menu.ToggleNameInput, menu.nameInput), (menu.ToggleInstructionsInput, menu.instructions) };
        // Each toggle must open its panel and hide all three buttons, and a second call must undo
        // both.
        foreach ((Action toggle, GameObject panel) t in toggles)
        {
            t.toggle();
            Assert.True(t.panel.activeSelf);
            Assert.All(buttons, button => Assert.False(button.activeSelf));
            t.toggle();
            Assert.False(t.panel.activeSelf);
            Assert.All(buttons, button => Assert.True(button.activeSelf));
        }
    }

    [Fact]
    public void LoadOpensTheMenuOrTheGame()
    {
        Load(0);
        Find<LoadLevel>().Load(0);
        // Loading the menu while it is already open must still leave exactly one MenuManager.
        Assert.Single(Object.FindObjectsOfType<MenuManager>());
        Find<LoadLevel>().Load(1);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Empty(Object.FindObjectsOfType<MenuManager>());
    }

    [Fact]
    public void MenuEffectsRun()
    {
        Load(0);
        Text title = Find<AddRandomLetter>().GetComponent<Text>();
        Transform shake = Find<ConstantShake>().transform;
        Vector3 shakeStart = shake.position;
        NebulaColors nebula = Find<NebulaColors>();
        Application.Run(1);
        Assert.Matches("^Arena [a-z]$", title.text);
        Assert.NotEqual(Color.white, Find<SetRandomGraphicColor>().GetComponent<Graphic>().color);
        float wobble = Find<ObjectWobble>().transform.eulerAngles.z;
        // eulerAngles wraps into 0..360, so a tilt of up to 5 degrees either way reads as (0, 5]
        // or [355, 360); for example, -3 degrees reads as 357. An angle of exactly 0 fails, so the
        // object must have moved.
        Assert.True(wobble > 0 && wobble <= 5 || wobble >= 355, wobble.ToString());
        // The shaken object must have moved by at least 1e-4 and yet stay within 0.075 of where it
        // began.
        Assert.InRange((shake.position - shakeStart).magnitude, 1e-4f, 0.075f);

        Color human = nebula.humanColor;
        // Only r, g and b are checked against humanColor scaled by completion, because alpha is
        // compared with color70's own. For example, completion 0.5 and humanColor (1, 0.5, 0) give
        // (0.5, 0.25, 0).
        Assert.Equal(new Color(human.r * nebula.completion, human.g * nebula.completion, human.b * nebula.completion, nebula.color70.a), nebula.color70);
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[nebula.particleSystem.particleCount];
        nebula.particleSystem.GetParticles(particles);
        Assert.NotEmpty(particles);
        // The particles must have been recoloured after birth: none keeps startColor, and the
        // first and last differ.
        Assert.NotEqual(particles.First().color, particles.Last().color);
        Assert.DoesNotContain(particles, particle => particle.color.Equals(nebula.particleSystem.startColor));
    }

    [Fact]
    public void JoiningSpawnsTheLocalPlayerAndASecondPlayer()
    {
        Player local = Play();
        // With PlayerPrefs empty, the local player keeps white and its mask renderer is on, while
        // a guest's mask is off after a frame.
        Assert.Contains(local.transform.position, SpawnPoints());
        Assert.Equal(Color.white, local.GetComponent<SpriteRenderer>().color);
        Assert.True(local.maskObj.renderer.enabled);

        Player guest = Guest(new Vector3(2, 2, 0));
        Player second = Guest(new Vector3(-2, 2, 0));
        Assert.NotEqual(guest.GetComponent<SpriteRenderer>().color, second.GetComponent<SpriteRenderer>().color);
        Application.RunFrame();
        Assert.Equal(new Color(0, 1, 0), guest.GetComponent<SpriteRenderer>().color);
        Assert.False(guest.maskObj.renderer.enabled);
        // playerList has the local player first, then the guests in the order they were added.
        Assert.Equal(new[] { PhotonNetwork.player.name, "Guest", "Guest" }, PhotonNetwork.playerList.Select(player => player.name));
    }

    [Fact]
    public void WASDPushThePlayer()
    {
        Player local = Play();
        foreach (KeyCode[] keys in new[] { new[] { KeyCode.W, KeyCode.D }, new[] { KeyCode.S, KeyCode.A } })
        {
            Vector3 start = local.transform.position;
            foreach (KeyCode key in keys) Input.SetKey(key, true);
            Application.Run(0.5f);
            foreach (KeyCode key in keys) Input.SetKey(key, false);
            Vector3 moved = local.transform.position - start;
            // sign flips the check for S and A, so W+D needs x and y each above 0.5, and S+A needs
            // each below -0.5.
            float sign = keys[0] == KeyCode.W ? 1 : -1;
            Assert.True(moved.x * sign > 0.5f && moved.y * sign > 0.5f, moved.ToString());
            Application.Run(1);
        }
    }

    [Fact]
    public void ThePlayerTurnsTowardTheMouse()
    {
        Player local = Play();
        AimAt(local.transform.position + new Vector3(0, 3, 0));
        Application.Run(1);
        // Aiming 3 units straight up gives atan2(3, 0) = 90 degrees; a precision of 1 compares the
        // angle rounded to one decimal place.
        Assert.Equal(90, local.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void LeftButtonAttacksOnlyOnceTheCooldownHasRun()
    {
        Player local = Play();
        PlayerAttack attack = local.GetComponent<PlayerAttack>();
        GameObject area = attack.attack1Object[1];
        // Right after spawning the cooldown has not run yet, so the press leaves the attack area's
        // collider off.
        Press(KeyCode.Mouse0);
        Assert.False(area.GetComponent<Collider2D>().enabled);

        Application.Run(attack.attack1Cooldown);
        Press(KeyCode.Mouse0);
        Assert.True(area.GetComponent<Collider2D>().enabled);
        Assert.True(area.GetComponent<Animator>().GetBool("Attacking"));
        Assert.Contains(attack.playerAttack, local.GetComponent<AudioSource>().played);
        area.SendMessage("OnAttackEndAction");
        Assert.False(area.GetComponent<Collider2D>().enabled);
        Assert.False(area.GetComponent<Animator>().GetBool("Attacking"));

        // A press straight after an attack falls within the cooldown again, so nothing fires.
        Press(KeyCode.Mouse0);
        Assert.False(area.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void RightButtonRaisesTheShieldThatHoldsBackAttacks()
    {
        Player local = Play();
        PlayerAttack attack = local.GetComponent<PlayerAttack>();
        Application.Run(attack.attack2Cooldown);
        Press(KeyCode.Mouse1);
        Assert.True(local.Defence);
        Assert.True(attack.attack2Object[1].activeSelf);
        Assert.Contains(attack.shieldUp, local.GetComponent<AudioSource>().played);
        // While the shield is up, the left button does not attack.
        Press(KeyCode.Mouse0);
        Assert.False(attack.attack1Object[1].GetComponent<Collider2D>().enabled);

        attack.attack2Object[1].SendMessage("OnAttackEndAction");
        Assert.False(local.Defence);
        Assert.False(attack.attack2Object[1].activeSelf);
    }

    [Fact]
    public void AHitKillsTheOtherPlayerAndScoresTheAttacker()
    {
        Player local = Play();
        Player guest = Guest(local.transform.position + new Vector3(1.3f, 0, 0));
        AimAt(guest.transform.position);
        Attack(local);
        Assert.Equal(1, local.Score);
        // (100, 100, 0) is where a dead player waits until respawn, as
        // DeathHidesThePlayerAndRespawnsItAtASpawnPoint also checks.
        Assert.Equal(new Vector3(100, 100, 0), guest.transform.position);
        Assert.Contains(guest.damageDealth, guest.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void AWallOrAShieldStopsTheHitAndTheDieRoleGivesNoPoint()
    {
        Player local = Play();
        // The pillar at the map's centre stands between them.
        local.transform.position = new Vector3(-0.9f, 0, 0);
        Player guest = Guest(new Vector3(0.6f, 0, 0));
        AimAt(guest.transform.position);
        Attack(local);
        // The guest still being at its place shows that the pillar blocked the hit.
        Assert.Equal(new Vector3(0.6f, 0, 0), guest.transform.position);

        local.transform.position = new Vector3(-5, 0, 0);
        guest.transform.position = new Vector3(-3.7f, 0, 0);
        // Raises the guest's shield without any input, so the next attack meets it.
        guest.GetComponent<PlayerAttack>().Attack2(1);
        AimAt(guest.transform.position);
        Attack(local);
        Assert.Equal(new Vector3(-3.7f, 0, 0), guest.transform.position);
        Assert.Equal(0, local.Score);

        // Once the shield is down and the guest has the Die role, the hit kills it, yet the
        // attacker's score stays at 0.
        guest.GetComponent<PlayerAttack>().attack2Object[1].SendMessage("OnAttackEndAction");
        guest.State = PlayerState.Die;
        Attack(local);
        Assert.Equal(new Vector3(100, 100, 0), guest.transform.position);
        Assert.Equal(0, local.Score);
    }

    [Fact]
    public void DeathHidesThePlayerAndRespawnsItAtASpawnPoint()
    {
        Player local = Play();
        local.State = PlayerState.Die;
        Transform camera = Camera.main.transform;
        Vector3 cameraStart = camera.position;
        // The Die player gains 1 on dying, the same change as the Die row under ScoreByDeath in
        // the scoring table below.
        local.DealDamage(3);
        Assert.Contains(local.deathClip, local.GetComponent<AudioSource>().played);
        Assert.Equal(1, local.Score);
        ParticleManager shared = ParticleManager.Instance;
        Assert.All(new[] { shared.bloodParticles, shared.sparkParticles, shared.deadPoolParticles }, particles => Assert.True(particles.particleCount > 0));
        Assert.Equal(new Vector3(100, 100, 0), local.transform.position);
        // Emission of the player's own particles stops on death, and one frame later the camera
        // has moved; after the respawn its DecayingShake is off and it is back at the start.
        Assert.False(local.GetComponent<ParticleSystem>().enableEmission);
        Application.RunFrame();
        Assert.NotEqual(cameraStart, camera.position);

        // The extra 0.2 seconds lets the respawn run before the checks.
        Application.Run(local.respawnTime + 0.2f);
        Assert.Contains(local.transform.position, SpawnPoints());
        Assert.True(shared.blueFlameParticles.particleCount > 0);
        Assert.True(local.GetComponent<ParticleSystem>().enableEmission);
        Assert.Contains(local.spawnClip, local.GetComponent<AudioSource>().played);
        Assert.False(camera.GetComponent<DecayingShake>().enabled);
        Assert.Equal(cameraStart, camera.position);
    }

    [Fact]
    public void TheMasterGivesRolesByTheFrequenciesAndAClientScoresTheRound()
    {
        Player local = Play();
        Player guest = Guest(new Vector3(5, 5, 0));
        Application.RunFrame();
        GameManager manager = Find<GameManager>();
        // Reseeding to 2 before the run makes the game draw the same two values as these. Each
        // value r maps to a role: r < 0.3 gives Kill, 0.3 <= r < 0.5 gives Die, and the rest give
        // Survive. For example, r = 0.4 gives 0.1 < 0.2 and so Die. The run lasts exactly the time
        // left on the role timer.
        UnityEngine.Random.seed = 2;
        PlayerState[] expected = new[] { UnityEngine.Random.value, UnityEngine.Random.value }
            .Select(r => r < 0.3f ? PlayerState.Kill : r - 0.3f < 0.2f ? PlayerState.Die : PlayerState.Survive).ToArray();
        UnityEngine.Random.seed = 2;
        Application.Run(manager.changeRoleAfter - manager.changeRoleTimer);
        Assert.Equal(expected, new[] { local.State, guest.State });

        PhotonView view = local.GetComponent<PhotonView>();
        // ownerId picks the local player's view; a round played as Survive is followed by a change
        // to Die.
        view.RPC("ChangeState", PhotonTargets.All, view.ownerId, (int)PlayerState.Survive);
        int before = local.Score;
        view.RPC("ChangeState", PhotonTargets.All, view.ownerId, (int)PlayerState.Die);
        // +2 is the same change as Survive under ScoreByTimeout in the scoring table below.
        Assert.Equal(before + 2, local.Score);
        Assert.Equal(PlayerState.Die, local.State);
    }

    [Fact]
    public void TheScoreboardAndTheLabelShowTheScores()
    {
        Player local = Play();
        Guest(new Vector3(5, 5, 0));
        local.Score = 3;
        Application.RunFrame();
        Text[] rows = Find<ScoreUIPanel>().GetComponentsInChildren<Text>();
        // The local player's row comes first, marked with *, and each row takes its player's
        // colour: white for the local player with empty prefs and green for the guest.
        Assert.Equal(new[] { "*" + PhotonNetwork.player.name + " 3", "Guest 0" }, rows.Select(row => row.text));
        Assert.Equal(new[] { Color.white, new Color(0, 1, 0) }, rows.Select(row => row.color));
        // The label joins the object's name, which the stub's Instantiate suffixes with (Clone),
        // and the score.
        Assert.Equal("Player(Clone) 3", local.GetComponent<Text>().text);
    }

    [Fact]
    public void TheMissionShowsTheLocalRoleAfterThreeSeconds()
    {
        Player local = Play();
        MissionUpdater mission = Find<MissionUpdater>();
        // Nothing shows at 2.8 s; at 3.1 s, just past three seconds, the first text shows with its
        // Animate flag set.
        Application.Run(2.8f);
        Assert.All(mission.texts, text => Assert.False(text.activeSelf));
        Application.Run(0.3f);
        Assert.Equal(new[] { true, false, false }, mission.texts.Select(text => text.activeSelf));
        Assert.True(mission.texts[0].GetComponent<Animator>().GetBool("Animate"));
        Assert.Same(mission.particleMats[0], mission.mapParticles.renderer.material);

        // A role change shows on the next frame, with the second text and the second particle
        // material replacing the first.
        local.State = PlayerState.Survive;
        Application.RunFrame();
        Assert.Equal(new[] { false, true, false }, mission.texts.Select(text => text.activeSelf));
        Assert.Same(mission.particleMats[1], mission.mapParticles.renderer.material);
    }

    [Fact]
    public void EachWallPathCastsAShadowAwayFromTheLocalPlayer()
    {
        Player local = Play();
        Application.Run(0.1f);
        MeshExtruder[] shadows = Object.FindObjectsOfType<MeshExtruder>();
        // There is one shadow for each path of the line-of-sight polygon.
        Assert.Equal(Find<LineOfSight>().collider.pathCount, shadows.Length);
        Vector3[] vertices = shadows[1].GetComponent<MeshFilter>().mesh.vertices;
        // Vertices come in pairs, and each odd vertex must lie more than 1 unit further from the
        // player than the even one before it, so each pair runs away from the player.
        for (int i = 0; i < vertices.Length; i += 2)
        {
            Assert.True((vertices[i + 1] - local.transform.position).magnitude > (vertices[i] - local.transform.position).magnitude + 1);
        }
        local.transform.position += new Vector3(1, 1, 0);
        Application.RunFrame();
        // Mesh.vertices hands back a copy, so vertices still holds the old values and this
        // compares the mesh before and after the move.
        Assert.NotEqual(vertices, shadows[1].GetComponent<MeshFilter>().mesh.vertices);
    }

    [Fact]
    public void OneSharedInstanceOfEachParticleSystem()
    {
        Play();
        ParticleManager manager = ParticleManager.Instance;
        // All four shared systems must hang directly under the manager.
        Assert.All(new[] { manager.bloodParticles, manager.sparkParticles, manager.blueFlameParticles, manager.deadPoolParticles },
            particles => Assert.Same(manager.transform, particles.transform.parent));
        // The copy equals null, which the stub's == gives for a destroyed object, so the copy is
        // gone and Instance still points at the first manager.
        ParticleManager second = (ParticleManager)Object.Instantiate(manager);
        Assert.True(second == null);
        Assert.Same(manager, ParticleManager.Instance);
        Assert.Single(Object.FindObjectsOfType<ParticleManager>());
    }

    [Fact]
    public void ScoresFollowTheRoleAndTheRoundAndNeverDropBelowZero()
    {
        Player local = Play();
        (PlayerState role, bool died, Action score, int change)[] cases =
        {
            (PlayerState.Kill, false, local.ScoreByKill, 1),
            (PlayerState.Survive, false, local.ScoreByKill, 0),
            (PlayerState.Die, false, local.ScoreByDeath, 1),
            (PlayerState.Survive, false, local.ScoreByDeath, -1),
            (PlayerState.Kill, false, local.ScoreByDeath, 0),
            (PlayerState.Survive, false, local.ScoreByTimeout, 2),
            (PlayerState.Die, false, local.ScoreByTimeout, -1),
            (PlayerState.Kill, false, local.ScoreByTimeout, 0),
            (PlayerState.Survive, true, local.ScoreByTimeout, 0),
            (PlayerState.Die, true, local.ScoreByTimeout, 0),
        };
        // Each row starts from a score of 5 and gives the role, whether the player died this
        // round, the scoring call and the expected change. For example, Survive with
        // ScoreByTimeout gives 5 + 2 = 7, while a player who died this round gains nothing from a
        // timeout.
        foreach ((PlayerState role, bool died, Action score, int change) c in cases)
        {
            local.Score = 5;
            local.State = c.role;
            local.diedThisRound = c.died;
            c.score();
            Assert.Equal(5 + c.change, local.Score);
        }
        // From 0, Survive under ScoreByDeath would give -1, but the score stays at 0.
        local.Score = 0;
        local.State = PlayerState.Survive;
        local.ScoreByDeath();
        Assert.Equal(0, local.Score);
    }

    [Fact]
    public void GetLocalPlayerIsNullUntilThePlayerSpawns()
    {
        Load(0);
        Application.LoadLevel(1);
        // Right after LoadLevel(1), before any frame has run, there is no local player yet.
        Assert.Null(GameManager.GetLocalPlayer());
        Application.RunFrame();
        Assert.NotNull(GameManager.GetLocalPlayer());
    }
}
