/*
 * Build fills the shared The state and then creates each scene part in a fixed order: the cameras,
 * the HUD (BuildGui), the prefabs (BuildPrefabs), the sounds, and last the GameLogic object, which
 * receives the prefab list and the board transforms. Most roots are made through Inactive and
 * switched on only once their fields are wired. Under Unity's activation rules, this means a
 * component's Awake and OnEnable see the references it needs. BuildEditor reuses BuildPrefabs and
 * Child to bring up the level editor instead of a game.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code what the game's Unity scene holds: the camera, the HUD with its goal panels,
/// the prefabs (blank placeholder art), the sounds and GameLogic with its board transforms.
/// </summary>
public static class GameScene
{
    public static GameObject Build(LevelConfig level, GameKind gameKind)
    {
        // The level and game kind go into shared state before any scene object exists, so
        // components that read them on activation find them set.
        The.gameKind = gameKind;
        The.nextLevel = level;

        var cameraObject = Inactive("Camera");
        var camera = cameraObject.AddComponent<Camera>();
        // Camera.main is set by hand because Program's Drag turns board positions into screen
        // points through Camera.main.
        Camera.main = camera;
        var cameraHelper = cameraObject.AddComponent<CameraHelper>();
        // The helper gets an 800 by 1280 portrait reference size and a camera height of 7.
        cameraHelper.width = 800;
        cameraHelper.height = 1280;
        cameraHelper.cameraHeight = 7;
        cameraObject.SetActive(true);
        var uiCamera = Inactive("UICamera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<CameraScaleFit>();
        uiCamera.SetActive(true);

        // The GUI and the prefabs are built before GameLogic is activated at the end of Build, so
        // the game starts with both already present.
        BuildGui();
        List<PrefabConfig> prefabConfig = BuildPrefabs();
        var sounds = new GameObject("Sounds").AddComponent<SoundFxManager>();
        sounds.StartGame = new AudioClip("StartGame");
        sounds.Win = new AudioClip("Win");
        sounds.GameFailed = new AudioClip("GameFailed");

        var go = Inactive("GameLogic");
        var logic = go.AddComponent<GameLogic>();
        // CandiesHolder, TopBorder and BottomBorder hang under Board, so moving Board moves all
        // three.
        logic.Board = Child(go, "Board").transform;
        logic.CandiesHolder = Child(logic.Board.gameObject, "CandiesHolder").transform;
        logic.TopBorder = Child(logic.Board.gameObject, "TopBorder").transform;
        logic.BottomBorder = Child(logic.Board.gameObject, "BottomBorder").transform;
        logic.prefabConfig = prefabConfig;
        // The level is passed both through The.nextLevel and as DevLevel on the logic component.
        logic.DevLevel = level;
        // GameLogic is activated only here, once Board, the prefab list and DevLevel are assigned.
        go.SetActive(true);
        return go;
    }

    static void BuildGui()
    {
        var root = Inactive("GameGui");
        var gui = root.AddComponent<GameGuiJelly>();
        gui.timeMovesPanel = Child(root, "TimeMovesPanel");
        gui.movesLabel = Child(gui.timeMovesPanel, "Moves").AddComponent<UILabel>();
        gui.scoreLabel = Child(root, "Score").AddComponent<UILabel>();
        var timeLeft = Child(gui.timeMovesPanel, "TimeLeft");
        timeLeft.AddComponent<UILabel>();
        gui.timeLeft = timeLeft.AddComponent<PassedTimeCountDown>();
        var background = Child(root, "Background");
        background.AddComponent<UISprite>();
        background.AddComponent<CampaignColor>();
        var boosters = Child(root, "Boosters");
        // One BoosterButton is made for each SpellKind value and named after it, which is the name
        // Program's booster command compares with spell.ToString().
        foreach (SpellKind spell in System.Enum.GetValues(typeof(SpellKind)))
        {
            var button = Child(boosters, spell.ToString()).AddComponent<BoosterButton>();
            button.spell = spell;
            button.icon = Child(button.gameObject, "Icon").AddComponent<UISprite>();
            button.countPanel = Child(button.gameObject, "CountPanel").AddComponent<UISprite>();
            button.countLabel = Child(button.gameObject, "Count").AddComponent<UILabel>();
        }

        // The TargetItem, Minimap and CellSprite objects come from Host.NewPrefab rather than
        // Child, so they are not parented under the GUI root.
        var targetItem = Host.NewPrefab("TargetItem");
        gui.targetItemPrefab = targetItem.AddComponent<TargetItem>();
        FillTargetItem(gui.targetItemPrefab);

        var minimap = Host.NewPrefab("Minimap");
        gui.minimapPrefab = minimap.AddComponent<Minimap>();
        var cellSprite = Host.NewPrefab("CellSprite");
        // The minimap cell sprite carries its block sprite on itself and three child sprites for
        // item, cage and collector.
        gui.minimapPrefab.spritePrefab = cellSprite.AddComponent<CellConfigSprite>();
        gui.minimapPrefab.spritePrefab.block = cellSprite.AddComponent<UISprite>();
        gui.minimapPrefab.spritePrefab.item = Child(cellSprite, "Item").AddComponent<UISprite>();
        gui.minimapPrefab.spritePrefab.cage = Child(cellSprite, "Cage").AddComponent<UISprite>();
        gui.minimapPrefab.spritePrefab.collector = Child(cellSprite, "Collector").AddComponent<UISprite>();

        gui.scoresPanel = Child(root, "ScoresPanel");
        var scores = gui.scoresPanel.AddComponent<ScoresPanel>();
        // ScoresPanel goes through FillTargetItem as well, so it gets the Count, Background and
        // Icon children as well as its ScoreOfTarget label.
        FillTargetItem(scores);
        scores.score = Child(gui.scoresPanel, "ScoreOfTarget").AddComponent<UILabel>();
        gui.destroyTargetItemsPanel = Child(root, "DestroyTargetItemsPanel");
        gui.destroyTargetItemsPanel.AddComponent<DestroyTargetItemsPanel>();
        gui.collectTargetItemsPanel = Child(root, "CollectTargetItemsPanel");
        gui.collectTargetItemsPanel.AddComponent<CollectTargetItemsPanel>();
        gui.showTargetItemsPanel = Child(root, "ShowTargetItemsPanel");
        gui.showTargetItemsPanel.AddComponent<ShowTargetItemsPanel>();
        gui.destroyAllJellyPanel = Child(root, "DestroyAllJellyPanel");
        // FillTargetItem returns the panel with its own type, so leftJellies can be set on the
        // same line.
        FillTargetItem(gui.destroyAllJellyPanel.AddComponent<DestroyAllJellyPanel>()).leftJellies = Child(gui.destroyAllJellyPanel, "Left").AddComponent<UILabel>();
        gui.destroyAllChocolatePanel = Child(root, "DestroyAllChocolatePanel");
        FillTargetItem(gui.destroyAllChocolatePanel.AddComponent<DestroyAllChocolatePanel>());
        gui.destroyAllMovingJellyPanel = Child(root, "DestroyAllMovingJellyPanel");
        FillTargetItem(gui.destroyAllMovingJellyPanel.AddComponent<DestroyAllMovingJellyPanel>()).leftJellies = Child(gui.destroyAllMovingJellyPanel, "Left").AddComponent<UILabel>();
        // Every direct child of the GUI root is hidden, then only the time/moves panel, score
        // label, boosters and background are shown again, so the goal panels start hidden.
        foreach (Transform panel in root.transform)
            panel.gameObject.SetActive(false);
        gui.timeMovesPanel.SetActive(true);
        gui.scoreLabel.gameObject.SetActive(true);
        boosters.SetActive(true);
        background.SetActive(true);
        // The root is activated last, after its children's states are set.
        root.SetActive(true);
    }

    /// <summary>
    /// The constraint to TargetItem lets this fill any panel derived from it and return it with its
    /// exact type.
    /// </summary>
    static T FillTargetItem<T>(T item) where T : TargetItem
    {
        // Count, Background and Icon are added as children of the item, in that order.
        item.count = Child(item.gameObject, "Count").AddComponent<UILabel>();
        item.background = Child(item.gameObject, "Background").AddComponent<UISprite>();
        item.icon = Child(item.gameObject, "Icon").AddComponent<UISprite>();
        return item;
    }

    /// <summary>The GamePrefabs object, and the candy prefabs by kind for GameLogic.prefabConfig.</summary>
    public static List<PrefabConfig> BuildPrefabs()
    {
        var prefabs = new GameObject("GamePrefabs").AddComponent<GamePrefabs>();
        prefabs.cagePrefab = Host.NewPrefab("CagePiece");
        prefabs.passable = Host.NewPrefab("Passable");
        prefabs.notPassable = Host.NewPrefab("NotPassable");
        prefabs.available = Host.NewPrefab("Available");
        prefabs.Collector = Host.NewPrefab("Collector");
        prefabs.chocolate = Host.NewPrefab("ChocolatePiece");
        prefabs.playingObjectBackPrefab = new[] { Host.NewPrefab("Back") };
        // The cells array lists five prefabs: Block, Jelly, Jelly2, ChocolateCell and MovingJelly.
        prefabs.cells = new[] { Host.NewPrefab("Block"), Host.NewPrefab("Jelly"), Host.NewPrefab("Jelly2"), Host.NewPrefab("ChocolateCell"), Host.NewPrefab("MovingJelly") };
        prefabs.linePrefab = Host.NewPrefab("Line").transform;
        prefabs.bonusEffect = Host.NewPrefab("BonusEffect");
        // Harvest gets an array of seven empty slots.
        prefabs.harvest = new GameObject[7];
        prefabs.corners = new Corners();
        var corner = new Corner { variants = new[] { Host.NewPrefab("Corner") } };
        // Shapes 1 to 14 all share one Corner object with a single variant, and index 0 is left
        // unset.
        for (int shape = 1; shape < 15; shape++)
            prefabs.corners.corners[shape] = corner;
        var cage = CandyPrefab<CageCandy>("Cage");
        cage.cage = Child(cage.gameObject, "Cage");
        var bomb = CandyPrefab<BombCandy>("Bomb");
        // The bomb prefab starts with 10 lives.
        bomb.lives = 10;
        // Each item kind gets one prefab entry, in the order built here.
        return new List<PrefabConfig>
        {
            Config(ItemKind.Normal, CandyPrefab<NormalCandy>("NormalCandy")),
            Config(ItemKind.Cage, cage),
            Config(ItemKind.Bomb, bomb),
            Config(ItemKind.Key, CandyPrefab<KeyCandy>("Key")),
            Config(ItemKind.Lock, CandyPrefab<LockCandy>("Lock")),
            Config(ItemKind.Harvest, CandyPrefab<HarvestCandy>("Harvest")),
            Config(ItemKind.Creme, CandyPrefab<Creme>("Creme")),
            Config(ItemKind.Creme2, CandyPrefab<Creme2>("Creme2")),
            Config(ItemKind.Chocolate, CandyPrefab<Chocolate>("Chocolate")),
        };
    }

    static T CandyPrefab<T>(string name) where T : CandyObject
    {
        var prefab = Host.NewPrefab(name);
        // The touch component is added before the candy component, so every candy prefab carries
        // both.
        prefab.AddComponent<CandyObjectTouch>();
        T candy = prefab.AddComponent<T>();
        // Only LivesCandy subclasses get a Lives child label, the text Program's Symbol appends to
        // the cell.
        if (candy is LivesCandy livesCandy)
            livesCandy.livesLabel = Child(prefab, "Lives").AddComponent<UILabel>();
        return candy;
    }

    static PrefabConfig Config(ItemKind itemKind, CandyObject prefab)
    {
        // Every entry uses ColorKind.Random.
        return new PrefabConfig { itemKind = itemKind, color = ColorKind.Random, prefab = prefab.gameObject };
    }

    /// <summary>The level editor on the level file (a new level when there is none), on a wide screen.</summary>
    public static LevelEditor BuildEditor(string levelPath)
    {
        Host.SetScreenSize(1280, 800);
        // BuildPrefabs runs here as well, and its list is registered with PrefabLibrary, since the
        // editor has no GameLogic to hold it.
        PrefabLibrary.Add(BuildPrefabs());
        var go = Inactive("LevelEditor");
        var editor = go.AddComponent<LevelEditor>();
        // GamePrefabs.instance is read after BuildPrefabs has created the GamePrefabs component,
        // so that call must come first.
        editor.prefabs = GamePrefabs.instance;
        editor.levelPath = levelPath;
        go.SetActive(true);
        // One frame is run so the editor has drawn its GUI before the caller reads Host.GuiLabels.
        Host.Step();
        return editor;
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        // The object is deactivated straight after creation, so nothing added to it runs
        // activation code until SetActive(true).
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // A child follows its parent's active state in the hierarchy, so children of an Inactive
        // object stay inactive along with it.
        go.transform.parent = parent.transform;
        return go;
    }
}
