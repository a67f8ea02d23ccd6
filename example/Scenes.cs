/*
 * Pairs each scene name with the method that builds its objects, and registers two pawn sprites
 * and, while building combat, the prefabs that scripts load by path. Boot makes one object holding
 * GameController and CaravanController, which keep it across scenes; GameController.Start then
 * loads the Grassland scene. All four biome names share one builder, so the biome scenes differ
 * only by name. Child and SpriteObject place each object at a world position, and the names given
 * here are the ones that GameObject.Find and the example's commands look for.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes and prefabs in code, in place of Unity's scene and prefab files, with
/// the names, components and field values that the scripts look up, and registers them with the
/// engine stand-in. Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name must equal the class name of a Biome subclass, because
    /// GameController.loadCurrentBiome loads the scene named by currentBiome.GetType().Name; new
    /// Badlands(200), for one, loads "Badlands".
    /// </summary>
    public static readonly string[] biomes = { "Grassland", "Desert", "Swamp", "Badlands" };

    public static void Register()
    {
        Resources.Add("Art/fighter", Placeholder("fighter"));
        Resources.Add("Art/bandit", Placeholder("bandit"));
        SceneManager.AddScene("boot", Boot);
        foreach (string biome in biomes)
            SceneManager.AddScene(biome, Biome);
        SceneManager.AddScene("combat", Combat);
    }

    static void Boot()
    {
        GameObject game = new GameObject("game");
        game.AddComponent<GameController>();
        game.AddComponent<CaravanController>();
    }

    static void Biome()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Camera camera = mainCamera.AddComponent<Camera>();
        camera.pixelWidth = 320;
        camera.pixelHeight = 180;
        // Half the view height in units: 180 pixels / 2 / 16 pixels a unit = 5.625, the same 16
        // pixels a unit as assetsPixelsPerUnit below and the placeholder sprites.
        camera.orthographicSize = 5.625f;
        PixelPerfectCamera pixelCamera = mainCamera.AddComponent<PixelPerfectCamera>();
        pixelCamera.retroSnap = true;
        pixelCamera.assetsPixelsPerUnit = 16;

        GameObject background = SpriteObject("background", new Vector3(0, 0, 1));
        background.AddComponent<Scroller>().scrollSpeed = 0.5f;
        background.AddComponent<PixelSnap>();
        GameObject wagon = SpriteObject("wagon", new Vector3(3, -2, 0));
        wagon.AddComponent<CaravanMove>();
        wagon.AddComponent<PixelSnap>();

        GameObject canvas = new GameObject("Canvas");
        IncidentPopUp popUp = canvas.AddComponent<IncidentPopUp>();
        popUp.panel = Child(canvas, "incident panel", 0, 0);
        popUp.panel.AddComponent<BringToFront>();
        popUp.title = Child(popUp.panel, "incident title", 0, 1).AddComponent<Text>();
        popUp.description = Child(popUp.panel, "incident description", 0, 0).AddComponent<Text>();
        // Named "ok" so that the example's "click ok" finds it; IncidentPopUp.PopUp replaces its
        // listener each time the pop-up shows.
        popUp.okButton = Child(popUp.panel, "ok", 0, -1).AddComponent<Button>();
        // Hidden only after its children are built; since GameObject.Find skips inactive objects,
        // the ok button can be clicked only while a pop-up is showing.
        popUp.panel.SetActive(false);
        GameObject info = Child(canvas, "caravan info", -7, 4);
        info.AddComponent<Text>();
        info.AddComponent<CaravanInfoManager>();
    }

    static void Combat()
    {
        // The state machine's Update runs first, since its object is built first.
        GameObject manager = new GameObject("combat manager");
        manager.AddComponent<CombatStateMachine>();
        CombatManager combat = manager.AddComponent<CombatManager>();
        manager.AddComponent<Attack>();
        MissMessage missMessage = manager.AddComponent<MissMessage>();
        manager.AddComponent<EnemyController>();
        manager.AddComponent<MovePawn>();

        // On the player grid the right column faces the enemy; on the enemy grid the left one.
        Grid("player", -3);
        Grid("enemy", 3);

        GameObject sound = new GameObject("sound manager");
        sound.AddComponent<AudioSource>();
        // Three named placeholder clips; AudioSource.Play in this engine prints the clip's name.
        sound.AddComponent<CombatSoundManager>().soundEffects = new AudioClip[] {
            new AudioClip { name = "sword hit 1" }, new AudioClip { name = "sword hit 2" }, new AudioClip { name = "sword hit 3" } };

        GameObject canvas = new GameObject("Canvas");
        // Nested Child calls may repeat the parent's coordinates, since each call sets a world
        // position: here "hitchance text" ends up at local (0, 0) under "hitchance".
        Child(Child(canvas, "hitchance", 0, 4), "hitchance text", 0, 4).AddComponent<Text>();
        missMessage.missMessageCanvas = Child(canvas, "miss message canvas", 0, 0);

        combat.turnOrderBar = Child(canvas, "turn order bar", 0, 5);
        combat.currentTurnPortrait = Child(canvas, "current turn", -7, -4);
        GameObject currentPortrait = Child(combat.currentTurnPortrait, "current portrait", -7, -4);
        currentPortrait.AddComponent<Image>();
        Child(Child(Child(currentPortrait, "current health", -7, -4.6f), "current health border", -7, -4.6f), "current health fill", -7, -4.6f).AddComponent<Image>();
        Child(combat.currentTurnPortrait, "current ap", -6, -4).AddComponent<Text>();

        GameObject abilityBar = Child(canvas, "ability bar", 0, -4);
        Tooltip tooltip = abilityBar.AddComponent<Tooltip>();
        tooltip.tooltip = Child(canvas, "tooltip", 0, -3);
        Child(tooltip.tooltip, "tooltip text", 0, -3).AddComponent<Text>();
        PlayerController player = abilityBar.AddComponent<PlayerController>();
        player.abilityBar = abilityBar;
        player.endTurnButton = Child(canvas, "end turn", 7, -4).AddComponent<Button>();
        // The example reaches this with "click end turn": Execute splits a line only at its first
        // space, so the whole two-word name is kept.
        player.endTurnButton.onClick.AddListener(player.endTurn);

        // Tooltip expects the clone names "slash (Clone)", "hobble(Clone)" and "overhead swing(Clone)".
        player.slash = AbilityButton("slash ", "slash button", true);
        player.hobble = AbilityButton("hobble", "hobble button", true);
        player.overheadSwing = AbilityButton("overhead swing", "overhead swing button", true);
        player.move = AbilityButton("move", "move button", false);

        GameObject portrait = new GameObject("turn order portrait");
        Child(portrait, "turn order image", 0, 0).AddComponent<Image>();
        // The same object is registered as a prefab and also set directly on CombatManager.
        Resources.Add("Prefabs/turn order portrait", portrait);
        combat.turnOrderPortrait = portrait;

        Resources.Add("Prefabs/turnIndicator", SpriteObject("turn indicator", new Vector3(0, 0, 0)));
        GameObject healthBar = new GameObject("health bar canvas");
        Child(Child(Child(healthBar, "health bar", 0, 0), "health border", 0, 0), "health fill", 0, 0).AddComponent<Image>();
        Resources.Add("Prefabs/HealthBarCanvas", healthBar);
        GameObject miss = new GameObject("miss message");
        Child(miss, "miss text", 0, 0).AddComponent<Text>().text = "miss";
        Resources.Add("Prefabs/miss message", miss);
        foreach (string pawn in new string[] { "fighter", "bandit" })
        {
            GameObject pawnSprite = SpriteObject(pawn, new Vector3(0, 0, 0));
            pawnSprite.AddComponent<Animator>();
            // Registered as Prefabs/fighter and Prefabs/bandit, matching the Art sprite names in
            // Register.
            Resources.Add("Prefabs/" + pawn, pawnSprite);
        }
    }

    /// <summary>
    /// Six tile quads in BattleStateStart's order: top, mid and bot rows, left then right.
    /// </summary>
    static void Grid(string side, float x)
    {
        GameObject grid = new GameObject(side + " grid");
        grid.transform.position = new Vector3(x, 0, 0);
        string[] rows = { "top", "mid", "bot" };
        for (int row = 0; row < 3; row++)
        {
            // Tiles get world points taken from x, with names such as "player top left": for the
            // player grid (x = -3) the columns sit at -3.75 and -2.25 and the rows at y 1.5, 0 and
            // -1.5.
            Child(grid, side + " " + rows[row] + " left", x - 0.75f, 1.5f - 1.5f * row).AddComponent<Renderer>();
            Child(grid, side + " " + rows[row] + " right", x + 0.75f, 1.5f - 1.5f * row).AddComponent<Renderer>();
        }
    }

    /// <summary>
    /// A prefab whose root takes the tooltip and whose first child is the button.
    /// </summary>
    static GameObject AbilityButton(string name, string buttonName, bool hasTooltip)
    {
        GameObject ability = new GameObject(name);
        if (hasTooltip)
            ability.AddComponent<ButtonInfoForToolTip>();
        Child(ability, buttonName, 0, 0).AddComponent<Button>();
        // Trim drops the trailing space of "slash ", so the path is Prefabs/slash while the object
        // keeps the space that its clones' names need.
        Resources.Add("Prefabs/" + name.Trim(), ability);
        return ability;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        GameObject child = new GameObject(name);
        // Parenting keeps the local position, and the next line then sets the world position, so x
        // and y are world coordinates wherever the parent is.
        child.transform.SetParent(parent.transform, false);
        child.transform.position = new Vector3(x, y, 0);
        return child;
    }

    static GameObject SpriteObject(string name, Vector3 position)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = position;
        obj.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        return obj;
    }

    /// <summary>
    /// A blank 32 by 32 pixel sprite, pivot in the middle, 16 pixels a unit.
    /// </summary>
    static Sprite Placeholder(string name)
    {
        // With the pivot at (16, 16) and 16 pixels a unit, the sprite is centred on its object and
        // two units across.
        return new Sprite { name = name, pivot = new Vector2(16, 16), pixelsPerUnit = 16 };
    }
}
