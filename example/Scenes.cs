// The host's part that Unity's scene files would hold: a builder for each scene that the scripts load,
// with its objects, the scripts on them and their fields set as the scene would set them.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs after Engine has cleared the old scene; every GameObject it makes joins the
/// new scene as it is made, and its scripts start in the next frame.
/// </summary>
public static class Scenes
{
    // Each level's map, top row first, the player starting on S at (0, 0): W Win, L lava (NoWalk),
    // B Blocked, G a guard, P the two guards that GuardConnect joins, T a totem, C a cover over an exit.
    public static readonly Dictionary<string, string[]> Maps = new Dictionary<string, string[]> {
        ["Level_1"] = new[] { "LLLLLL", "BS...W", "LLLLLL" },
        ["Level_2"] = new[] { "LLLPLLL", "SG.P.WL", "LLLLLLL" },
        ["Level_3"] = new[] { "LT.C", "TS.C", "LT.C" },
    };

    public static void Register()
    {
        Engine.scenes["StartScreen"] = StartScreen;
        Engine.scenes["Intro"] = Intro;
        Engine.scenes["LevelHub"] = LevelHub;
        Engine.scenes["FinalWinScene"] = FinalWinScene;
        foreach (var level in Maps.Keys) {
            // Each pass of foreach has its own level variable, so each lambda builds its own map.
            Engine.scenes[level] = () => Level(level);
        }
    }

    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        // Objects start at z 0 and, unless made inactive, take part in clicks and overlaps once
        // they have a collider.
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static Button Btn(string name, bool active = true) => Obj(name, active: active).AddComponent<Button>();

    static TextMeshProUGUI Text(string name, string text, bool active = true)
    {
        var t = Obj(name, active: active).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static void Box(GameObject g, float size, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        // Engine treats size as the side of a square centred on the object: size 1 at x 3 spans
        // 2.5 to 3.5.
        box.size = size;
        box.isTrigger = trigger;
    }

    // Gives each empty clip, sprite and material field of a script an asset named after the field.
    static T Assets<T>(T script) where T : Component
    {
        // GetFields gives only public fields, and the type must equal AudioClip, Sprite or
        // Material exactly, so arrays such as Sprite[] stay empty; a Sprite field step0 gets a
        // Sprite named step0.
        foreach (var f in typeof(T).GetFields()) {
            if (f.GetValue(script) == null && new[] { typeof(AudioClip), typeof(Sprite), typeof(Material) }.Contains(f.FieldType)) {
                var asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
                asset.name = f.Name;
                f.SetValue(script, asset);
            }
        }
        return script;
    }

    // A GlobalVolume of the project's assets, outside the scene, for a button's own listener.
    static GlobalVolume SettingsAsset() => Engine.Prefab("Settings").AddComponent<GlobalVolume>();

    // The settings that stand in StartScreen, LevelHub and each level.
    static GlobalVolume Settings()
    {
        var settings = Obj("Settings").AddComponent<GlobalVolume>();
        settings.volumeSlider = Obj("Volume").AddComponent<Slider>();
        // Slider and label both start at 50, so they agree before any script runs.
        settings.volumeSlider.value = 50;
        settings.VolumeName = Text("VolumeName", "50");
        settings.switchMusic = Btn("SwitchMusic");
        return settings;
    }

    static void StartScreen()
    {
        var play = Btn("Play");
        var exit = play.gameObject.AddComponent<ExitTo>();
        exit.Button = play;
        exit.sceneName = "Intro";
        var quit = Btn("Quit");
        quit.gameObject.AddComponent<QuitGame>().quitButton = quit;
        Settings();
    }

    static void Intro()
    {
        var next = Btn("Continue");
        next.gameObject.AddComponent<LeaveIntro>().winButton = next;
        // Listeners added while building come before any that a script adds in its Start, since
        // UnityEvent calls them in the order added.
        next.onClick.AddListener(SettingsAsset().setIntroDone);
    }

    static void LevelHub()
    {
        var loader = Obj("Levels").AddComponent<LevelLoader>();
        loader.level_1 = Btn("Level1");
        loader.level_2 = Btn("Level2");
        loader.level_3 = Btn("Level3");
        var unlock = loader.gameObject.AddComponent<UnlockLevels>();
        // UnlockLevels holds the same Button objects as the loader, one button per level.
        unlock.level2 = loader.level_2;
        unlock.level3 = loader.level_3;
        var music = Assets(Obj("HubMusic").AddComponent<LevelHubMusicManager>());
        music.speaker = Obj("HubSpeaker").AddComponent<AudioSource>();
        Settings();
    }

    static void FinalWinScene()
    {
        var final = Obj("FinalWin").AddComponent<FinalWinToStartOrExit>();
        final.tostartButton = Btn("ToStart");
        final.toexitButton = Btn("ToExit");
        final.tostartButton.onClick.AddListener(SettingsAsset().resetIntroDone);
    }

    static GameObject Cam(string name, float x, float y, float size, bool active)
    {
        var g = Obj(name, x, y, "MainCamera", active);
        // Transform.position is a field, so its z can be set in place.
        g.transform.position.z = -10;
        g.AddComponent<Camera>().orthographicSize = size;
        return g;
    }

    // A code block prefab, named as findFunc reads its copies.
    static GameObject Block(string name)
    {
        var block = Engine.Prefab(name);
        Box(block, .9f);
        Assets(block.AddComponent<Drag_func>());
        return block;
    }

    static GameObject Guard(string name, float x, float y, bool isAGuard, GameObject speakerManager)
    {
        var g = Obj(name, x, y);
        Box(g, .8f);
        var guard = Assets(g.AddComponent<GuardUI>());
        guard.guard = g;
        guard.isAGuard = isAGuard;
        guard.speakerReferance = speakerManager;
        guard.spriteRenderer = g.AddComponent<SpriteRenderer>();
        guard.spriteRenderer.sprite = guard.step0;
        return g;
    }

    static void Level(string scene)
    {
        // WorldCam is the active MainCamera and so Camera.main, which drag maps through: size 17
        // on 1920 by 1080 spans x from about -35.2 to 25.2 and y from -21 to 13. PlayerCam starts
        // inactive.
        var worldCam = Cam("WorldCam", -5, -4, 17, true);
        var playerCam = Cam("PlayerCam", 0, 0, 5, false);

        var speakerManager = Obj("SpeakerManager", tag: "SpeakerManager");
        var music = Assets(speakerManager.AddComponent<musicManager>());
        foreach (var name in new[] { "MusicSpeaker", "FXSpeaker", "SFXSpeaker", "SnapSpeaker" }) {
            Obj(name).AddComponent<AudioSource>();
        }

        var player = Obj("Player", tag: "Player");
        var look = player.AddComponent<SpriteRenderer>();
        // The code editor's norm sprite is this same Sprite object, set below.
        look.sprite = new Sprite { name = "norm" };
        Box(player, .8f);
        var dieWin = Assets(player.AddComponent<DieWin>());
        dieWin.player = look;
        var attack = player.AddComponent<Attack>();
        attack.Attacks = Enumerable.Range(0, 5).Select(i => new Sprite { name = "slash" + i }).ToArray();
        // All four hitboxes are solid .5 squares at (0, 0), overlapping the player's .8 box and
        // each other until something moves them, so Engine reports collisions between them.
        var hitboxes = new[] { "AtkUp", "AtkDn", "AtkLf", "AtkRt" }.Select(tag => {
            var hitbox = Obj(tag, tag: tag);
            Box(hitbox, .5f);
            return hitbox.AddComponent<SpriteRenderer>();
        }).ToArray();
        (attack.Up, attack.Down, attack.Left, attack.Right) = (hitboxes[0], hitboxes[1], hitboxes[2], hitboxes[3]);
        var aim = player.AddComponent<AttackLocation>();
        aim.player = player;
        (aim.attackUp, aim.attackDown, aim.attackLeft, aim.attackRight) = (attack.Up.gameObject, attack.Down.gameObject, attack.Left.gameObject, attack.Right.gameObject);

        var map = Maps[scene];
        // Level_2 has S at row 1, column 0; a map without S makes FindIndex return -1 and map[-1]
        // throw.
        int row = Array.FindIndex(map, r => r.Contains('S')), column = map[row].IndexOf('S');
        var guards = new List<GameObject>();
        var pair = new List<GameObject>();
        var covers = new List<GameObject>();
        var exits = new List<GameObject>();
        for (int r = 0; r < map.Length; r++) {
            for (int c = 0; c < map[r].Length; c++) {
                // Rows count downward but y upward: in Level_1 the W at row 1, column 5 lands at
                // (4, 0) and the lava of row 0 at y 1.
                float x = c - column, y = row - r;
                char tile = map[r][c];
                if (tile == 'W' || tile == 'L' || tile == 'B') {
                    // W, L and B tiles are trigger squares of side 1, so the player's box gets
                    // OnTriggerEnter2D from them, not a collision.
                    Box(Obj(tile == 'W' ? "Win" : tile == 'L' ? "NoWalk" : "Blocked", x, y), 1, true);
                } else if (tile == 'T') {
                    // Totems and guards share one count, in reading order: Level_3 gives Totem1 at
                    // (0, 1), Totem2 at (-1, 0) and Totem3 at (0, -1).
                    guards.Add(Guard("Totem" + (guards.Count + 1), x, y, false, speakerManager));
                } else if (tile == 'G' || tile == 'P') {
                    guards.Add(Guard("Guard" + (guards.Count + 1), x, y, true, speakerManager));
                    // In Level_2, G becomes Guard1 at (1, 0) and the two P tiles Guard2 at (3, 1)
                    // and Guard3 at (3, 0), which form the pair.
                    if (tile == 'P') {
                        pair.Add(guards.Last());
                    }
                } else if (tile == 'C') {
                    // Each C gives a solid cover and an inactive exit on the same square; the
                    // exit's collider counts only once it is made active, as Engine checks live
                    // objects only.
                    var cover = Obj("Cover" + (covers.Count + 1), x, y);
                    Box(cover, 1);
                    cover.AddComponent<CoverUI>();
                    covers.Add(cover);
                    var exit = Obj("Exit" + (exits.Count + 1), x, y, active: false);
                    Box(exit, 1);
                    exit.AddComponent<FinalWinUI>();
                    exits.Add(exit);
                }
            }
        }

        var grid = Assets(Obj("Grid").AddComponent<grid_func>());
        grid.snapgridManager = grid.gameObject;
        // The snap prefab stays out of the scene for Instantiate to copy; prevSnap starts as that
        // prefab.
        grid.snapPrefab = Engine.Prefab("Snap");
        // defaultMat was filled by Assets just above, as a Material named defaultMat.
        grid.snapPrefab.AddComponent<Renderer>().material = grid.defaultMat;
        grid.prevSnap = grid.snapPrefab;

        // Only the main Dropdown starts active; the move, attack and repeat ones start inactive,
        // and the V fields hold the same four objects.
        var code = Obj("CodeEditor").AddComponent<dropdown_funct>();
        code.norm = look.sprite;
        code.playerRend = look;
        (code.dropdown, code.move_dropdown, code.attack_dropdown, code.repeat_dropdown) =
            (Obj("Dropdown").AddComponent<Dropdown>(), Obj("Move", active: false).AddComponent<Dropdown>(),
             Obj("Attack", active: false).AddComponent<Dropdown>(), Obj("Repeat", active: false).AddComponent<Dropdown>());
        (code.Vdropdown, code.Vmove_dropdown, code.Vattack_dropdown, code.Vrepeat_dropdown) =
            (code.dropdown.gameObject, code.move_dropdown.gameObject, code.attack_dropdown.gameObject, code.repeat_dropdown.gameObject);
        (code.moveUp, code.moveDown, code.moveLeft, code.moveRight) =
            (Block("MoveUp_Func"), Block("MoveDown_Func"), Block("MoveLeft_Func"), Block("MoveRight_Func"));
        (code.atkUp, code.atkDown, code.atkLeft, code.atkRight) =
            (Block("AttackUp_Func"), Block("AttackDown_Func"), Block("AttackLeft_Func"), Block("AttackRight_Func"));
        (code.rep1, code.rep2, code.rep3, code.rep4) = (Block("Repeat_1"), Block("Repeat_2"), Block("Repeat_3"), Block("Repeat_4"));
        // (-26, -10) lies inside WorldCam's view worked out above.
        code.spawnObj = Obj("SpawnPoint", -26, -10);
        // The code editor and the music manager share the Start and Reset buttons.
        code.startButton = music.startButton = Btn("Start");
        code.resetButton = music.resetButton = Btn("Reset");
        Btn("DeleteLast");
        code.startPos = Obj("StartPos");
        (code.worldCam, code.playerCam) = (worldCam, playerCam);
        // WinText and WinButton start inactive and are shared by the code editor and DieWin.
        code.winText = dieWin.winText = Text("WinText", "You win!", false).gameObject;
        code.winButton = dieWin.winButton = Btn("WinButton", false).gameObject;
        code.showError = Text("Error", "Error", false).gameObject;
        code.guards = guards.ToArray();

        var settings = Settings();
        // The win button goes to LevelHub; Level_1 and Level_2 also add an unlock listener,
        // Level_3 none. These listeners sit on this scene's Settings object, not on
        // SettingsAsset's.
        var toHub = code.gameObject.AddComponent<ExitTo>();
        toHub.Button = code.winButton.GetComponent<Button>();
        toHub.sceneName = "LevelHub";
        if (scene == "Level_1") {
            toHub.Button.onClick.AddListener(settings.setLevel2True);
        } else if (scene == "Level_2") {
            toHub.Button.onClick.AddListener(settings.setLevel3True);
        }

        // Only Level_3 has three covers, and its first three guards are its three totems; other
        // levels leave ATD unset.
        if (covers.Count == 3) {
            var all = (code.ATD = Obj("ATD")).AddComponent<allTotemsDestroyed>();
            (all.totem1, all.totem2, all.totem3) = (guards[0], guards[1], guards[2]);
            (all.block1, all.block2, all.block3) = (covers[0], covers[1], covers[2]);
            (all.exit1, all.exit2, all.exit3) = (exits[0], exits[1], exits[2]);
        }
        // Only Level_2 has two P tiles.
        if (pair.Count == 2) {
            Obj("GuardPair").AddComponent<GuardConnect>().guards = pair.ToArray();
        }
        // StartLevel is given the same Reset button as the code editor.
        Obj("StartLevel").AddComponent<StartLevel>().start = code.resetButton;
    }
}
