using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The start: does what Unity and the scene files would, then plays one short session as a player
// would, printing after each step what the screens show.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        // A fixed seed makes every run print the same session.
        UnityEngine.Random.seed = 7;
        Application.LoadLevel(0);
        // One frame, so the level's objects run their first update before anything is read.
        Application.RunFrame();
        PlayerSettings settings = Find<PlayerSettings>();
        MenuManager menu = Find<MenuManager>();
        Say("Menu: title '{0}', name '{1}'", Find<AddRandomLetter>().GetComponent<Text>().text, Find<NamePreview>().GetComponent<Text>().text);

        menu.ToggleNameInput();
        // What the name field hands to PlayerSettings when typing ends.
        settings.Name = "   Valentina the Unbreakable ";
        Application.RunFrame();
        Say("Name panel open: {0}, other buttons shown: {1}; preview '{2}'", menu.nameInput.activeSelf, menu.colorPickerButton.activeSelf, Find<NamePreview>().GetComponent<Text>().text);
        menu.ToggleNameInput();

        menu.ToggleColorPicking();
        // Each slider's value change is wired to its PlayerSettings channel.
        SyncColorSliders sliders = Find<SyncColorSliders>();
        sliders.r.value = settings.R = 0.9f;
        sliders.g.value = settings.G = 0.3f;
        sliders.b.value = settings.B = 0.2f;
        Application.RunFrame();
        Say("Colour panel open: {0}; preview {1}", menu.colorPicker.activeSelf, Find<ColorPickerPreview>().GetComponent<Image>().color);
        menu.ToggleColorPicking();
        menu.ToggleInstructionsInput();
        Say("Instructions open: {0}", menu.instructions.activeSelf);
        menu.ToggleInstructionsInput();
        Application.Run(1);
        Say("Panels closed: {0}; title '{1}'", !menu.colorPicker.activeSelf && !menu.nameInput.activeSelf && !menu.instructions.activeSelf, Find<AddRandomLetter>().GetComponent<Text>().text);

        Find<LoadLevel>().Load(1);
        Application.Run(0.6f);
        Player local = GameManager.GetLocalPlayer();
        Say("Joined as player {0}, spawned at {1} in {2}", PhotonNetwork.player.ID, local.transform.position, local.GetComponent<SpriteRenderer>().color);

        Player guest = PhotonNetwork.AddRemotePlayer("Guest", new Color(0.2f, 0.8f, 0.3f), "Player", local.transform.position + new Vector3(2.5f, 2.5f, 0)).GetComponent<Player>();
        Application.RunFrame();
        Say("A second player joins at {0}; scoreboard: {1}", guest.transform.position, Board());

        Input.SetKey(KeyCode.W, true);
        Input.SetKey(KeyCode.D, true);
        // Walks diagonally until the guest is in reach, for at most 200 frames. The attack area
        // sits 0.8 ahead with radius 0.4 and the guest's body has radius 0.5, so centres up to 1.7
        // apart overlap. Stopping under 1.4 leaves room for drift after the keys go up.
        for (int i = 0; i < 200 && (guest.transform.position - local.transform.position).magnitude > 1.4f; i++) Application.RunFrame();
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.D, false);
        Application.Run(0.5f);
        Say("Moved with W and D to {0}", local.transform.position);

        // The mouse rests on the guest's screen point, so the player turns to face it; a second
        // lets the turn finish.
        Input.mousePosition = Camera.main.WorldToScreenPoint(guest.transform.position);
        Application.Run(1);
        Say("Aims at the mouse: turned to {0:F0} degrees", local.transform.eulerAngles.z);

        PlayerAttack attack = local.GetComponent<PlayerAttack>();
        Press(KeyCode.Mouse0);
        Say("Attacks: attack area on: {0}, animating: {1}", attack.attack1Object[1].GetComponent<Collider2D>().enabled, attack.attack1Object[1].GetComponent<Animator>().GetBool("Attacking"));
        Application.Run(0.1f);
        // The attack animation's end event.
        attack.attack1Object[1].SendMessage("OnAttackEndAction");
        Say("The hit kills the guest, hidden at {0}; camera shaking at {1}; scoreboard: {2}", guest.transform.position, Camera.main.transform.position, Board());

        // The shield goes up first, so the next press tests attacking while shielded.
        Press(KeyCode.Mouse1);
        Press(KeyCode.Mouse0);
        Say("Shield up: {0}, shown: {1}; attack while shielded: {2}", local.Defence, attack.attack2Object[1].activeSelf, attack.attack1Object[1].GetComponent<Collider2D>().enabled);
        Application.Run(0.2f);
        attack.attack2Object[1].SendMessage("OnAttackEndAction");
        Application.Run(2);
        Say("Shield down: {0}; camera settled at {1}", !local.Defence, Camera.main.transform.position);

        Application.Run(1);
        MissionUpdater mission = Find<MissionUpdater>();
        Say("Mission: {0}, map particles '{1}'", Mission(mission), mission.mapParticles.renderer.material.name);

        GameManager manager = Find<GameManager>();
        // Runs just past the role change: the time left is changeRoleAfter minus changeRoleTimer,
        // plus 0.1 s to cross it. For example, 30 and 3.4 give 26.7 s.
        Application.Run(manager.changeRoleAfter - manager.changeRoleTimer + 0.1f);
        Say("Roles change: {0} {1}, {2} {3}; mission: {4}", PhotonNetwork.player.name, local.State, "Guest", guest.State, Mission(mission));

        // The guest's client places its player beside ours and attacks; its Attack1 call arrives.
        guest.transform.position = local.transform.position + new Vector3(-1.2f, 0, 0);
        // Facing +x, its attack area 0.8 ahead lands 0.4 to our left, inside our 0.5 radius.
        guest.transform.rotation = Quaternion.identity;
        guest.GetComponent<PlayerAttack>().Attack1(1);
        Application.Run(0.1f);
        guest.GetComponent<PlayerAttack>().attack1Object[1].SendMessage("OnAttackEndAction");
        Say("Hit by the guest: hidden at {0}", local.transform.position);
        // Respawn time plus a margin, so the respawn has happened before the print.
        Application.Run(local.respawnTime + 0.2f);
        Say("Respawned at {0} in a blue flame of {1} particles, footsteps on: {2}", local.transform.position,
            ParticleManager.Instance.blueFlameParticles.particleCount, local.GetComponent<ParticleSystem>().enableEmission);
        Say("Scoreboard: {0}; label '{1}'", Board(), local.GetComponent<Text>().text);
        Say("Line of sight: {0} shadow meshes", Object.FindObjectsOfType<MeshExtruder>().Length);
    }

    // The newest scene object of a type.
    public static T Find<T>() where T : Object
    {
        // Scene objects are kept in creation order, so Last is the newest. Last throws when no
        // active one exists.
        return Object.FindObjectsOfType<T>().Last();
    }

    // Holds a key or button down for one frame.
    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Application.RunFrame();
        // Released after one frame, so the press counts once.
        Input.SetKey(key, false);
    }

    static string Board()
    {
        return string.Join(" | ", Find<ScoreUIPanel>().GetComponentsInChildren<Text>().Select(row => row.text));
    }

    static string Mission(MissionUpdater mission)
    {
        return string.Join(" ", mission.texts.Where(text => text.activeSelf).Select(text => text.GetComponent<Text>().text));
    }

    static void Say(string format, params object[] args)
    {
        Console.WriteLine("> " + string.Format(format, args));
    }
}
