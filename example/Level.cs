using UnityEngine;
using UnityEngine.UI;

// Builds the level as its scene would: objects, components, inspector values, tags and layers.
public class Level
{
    public GameObject camera, background, foreground, floor, sky, player, groundCheck, powersUI;
    public PlayerController playerController;
    public PowersUIController powersUIController;
    /// <summary>
    /// Filled below with sprites named PowerUpsUI_0 to PowerUpsUI_11. Index 11 is the empty-slot
    /// image given to the UI as placeholderImage.
    /// </summary>
    public Sprite[] sprites = new Sprite[12];

    public Level()
    {
        // Every new GameObject adds itself to Engine.scene, so clearing comes first; otherwise
        // objects of an earlier Level would keep getting frames.
        Engine.NewScene();
        // Set by the game's menu before a level loads.
        PlayerPrefs.SetInt("hp", 2);
        PlayerPrefs.SetInt("CurrentLevelIndex", 1);
        for (int n = 0; n < sprites.Length; n++) sprites[n] = new Sprite { name = "PowerUpsUI_" + n };

        background = Place("Background", 0, -2);
        foreground = new GameObject("Foreground");
        camera = new GameObject("Main Camera");
        var paralaxing = camera.AddComponent<Paralaxing>();
        paralaxing.backgrounds = new[] { background.transform, foreground.transform };
        paralaxing.smoothing = 4;

        var floorMaterial = new PhysicsMaterial2D { name = "Floor", friction = 5 };
        // Layer 8 feeds whatIsGround below as 1 << 8 = 256, so a ground check only finds colliders
        // on this layer.
        floor = new GameObject("Floor") { tag = "Ground", layer = 8 };
        var floorCollider = floor.AddComponent<Collider2D>();
        // Centred on the origin, so the top edge is at y = 0.5. For the ground check at (0, .5),
        // OverlapCircle gives dy = max(|0.5 − 0| − 0.5, 0) = 0, which counts as touching.
        floorCollider.size = new Vector2(100, 1);
        // The collider copies friction 5 at this assignment. Later changes to floorMaterial only
        // reach it when the material is assigned again.
        floorCollider.sharedMaterial = floorMaterial;
        floor.AddComponent<FloorController>();

        sky = Place("Sky", 10);
        var skyController = sky.AddComponent<SkyController>();
        skyController.block = Prefab("Block");
        // The first block appears after 2 s of frames.
        skyController.seconds = 2;

        player = Place("Player", 1);
        player.tag = "Player";
        // A separate object, not parented to the player, so it stays at y = .5 unless moved
        // directly.
        groundCheck = Place("GroundCheck", .5f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody2D>().freezeRotation = true;
        player.AddComponent<Animator>();
        var pc = playerController = player.AddComponent<PlayerController>();
        pc.walkSpeed = 5;
        // An arrow key moves the player 0.3 in one 0.1 s frame, which matches this value of 3. The
        // touch buttons set velocity x to walkSpeed, 5.
        pc.walkSpeedPC = 3;
        pc.groundCheckPoint = groundCheck.transform;
        pc.whatIsGround = 1 << floor.layer;
        // The same material instance the floor collider holds, so friction the controller writes
        // reaches the floor once it is refreshed.
        pc.floorMaterial = floorMaterial;
        pc.floor = floor;
        pc.sky = sky;
        pc.umbrella = Prefab("Umbrella");
        pc.powerUp = new AudioClip { name = "powerUp" };
        pc.umbrellaDestroy = new AudioClip { name = "umbrellaDestroy" };
        pc.iceSound = new AudioClip { name = "iceSound" };

        powersUI = new GameObject("PowersUI") { tag = "PowerUpUI" };
        var ui = powersUIController = powersUI.AddComponent<PowersUIController>();
        ui.placeholders = new Image[3];
        ui.timeBars = new Image[3];
        for (int x = 0; x < 3; x++)
        {
            ui.placeholders[x] = new GameObject("Slot").AddComponent<Image>();
            var bar = new GameObject("TimeBar");
            // The RectTransform replaces the bar's Transform. Its height of 100 is the full bar,
            // which shrinks as a power-up's time runs out.
            bar.AddComponent<RectTransform>().sizeDelta = new Vector2(10, 100);
            ui.timeBars[x] = bar.AddComponent<Image>();
        }
        ui.sprites = sprites;
        ui.placeholderImage = sprites[11];
    }

    // A power-up item falling from above, touching nothing yet.
    public GameObject DropPowerUp(string name, int sprite, bool isActive = false)
    {
        // Starts at y = 8, above the player at y = 1.
        var item = Place("PowerUp", 8);
        item.AddComponent<SpriteRenderer>();
        var script = item.AddComponent<PowerUpScript>();
        script.name = name;
        script.UiPowerUp = sprites[sprite];
        script.isActive = isActive;
        return item;
    }

    static GameObject Place(string name, float y, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(0, y, z);
        return go;
    }

    // A prefab is an asset, not an object of the scene.
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Taken out of the scene so the template gets no frames and is never found by tag. Its
        // Instantiate copies do join the scene.
        Engine.scene.Remove(prefab);
        return prefab;
    }
}
