using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time, each on a fresh level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly Level level;
    readonly PlayerController player;
    readonly Transform body;
    readonly Collider2D floor;

    public JobTests()
    {
        // PlayerPrefs is static and NewScene does not clear it, so totalpowerups, hp and noPowers1
        // would otherwise carry over between tests.
        PlayerPrefs.DeleteAll();
        level = new Level();
        player = level.playerController;
        body = level.player.transform;
        floor = level.floor.GetComponent<Collider2D>();
        Engine.Frame(.1f);
    }

    bool Moving => level.player.GetComponent<Animator>().GetBool("moving");
    string[] Slots => level.powersUIController.placeholders.Select(s => s.sprite.name).ToArray();

    GameObject Drop(bool isActive = false)
    {
        // Sprite 4, so a picked-up item shows PowerUpsUI_4 in its slot.
        var item = level.DropPowerUp("SpeedUp", 4, isActive);
        // Runs the item's Start before a test collides it.
        Engine.Frame(.1f);
        return item;
    }

    [Fact]
    public void J1_LayersMoveAgainstTheCameraByDepth()
    {
        level.camera.transform.position = new Vector3(1, 2, 0);
        Engine.Frame(.1f);
        var (near, far) = (level.background.transform.position, level.foreground.transform.position);
        // The camera moved by (1, 2). The background moves by (−0.5, −1) and the foreground by −1
        // in x, so the layers move against the camera.
        Assert.Equal((-.5f, -1f, 0f), (near.x, near.y, far.x));
    }

    [Fact]
    public void J2_ArrowKeyWalks()
    {
        Input.keys.Add(KeyCode.LeftArrow);
        Engine.Frame(.1f);
        // One 0.1 s frame at walkSpeedPC 3 is 0.3 to the left; four decimals allow for float
        // error.
        Assert.Equal(-.3f, body.position.x, 4);
        Assert.True(Moving);
        Input.keys.Clear();
        Engine.Frame(.1f);
        Assert.False(Moving);
    }

    [Fact]
    public void J3_TouchButtonsSetVelocityWhileHeld()
    {
        var rb = level.player.GetComponent<Rigidbody2D>();
        // The vertical speed of −2 must survive, showing that the button sets only x.
        rb.velocity = new Vector2(0, -2);
        Input.touchCount = 1;
        player.MoveLeft();
        Engine.Frame(.1f);
        Assert.Equal((-5f, -2f, true), (rb.velocity.x, rb.velocity.y, Moving));
        player.StopLeft();
        Engine.Frame(.1f);
        Assert.False(Moving);
    }

    /// <summary>
    /// With the check point at .5 (the floor's top), rotation is reset to 0 and freezeRotation is
    /// true. At 5 the player is off the ground, so z stays 1 and freezeRotation is false.
    /// </summary>
    [Theory]
    [InlineData(.5f, 0f)]
    [InlineData(5f, 1f)]
    public void J4_J8_FatResetsRotationOnlyOnTheGround(float checkY, float z)
    {
        player.PowerUp("Fat");
        body.rotation = new Quaternion { z = 1, w = 0 };
        level.groundCheck.transform.position = new Vector3(0, checkY, 0);
        Engine.Play(10);
        Assert.Equal((z, z == 0), (body.rotation.z, level.player.GetComponent<Rigidbody2D>().freezeRotation));
    }

    [Fact]
    public void J5_PickUpAppliesOnceTakesASlotAndGoes()
    {
        var item = Drop();
        Engine.Collide(item, level.player);
        // A second contact must not apply the item again: walkSpeed is 5 + 4 = 9 and totalpowerups
        // is 1.
        Engine.Collide(item, level.player);
        Engine.Frame(.1f);
        Assert.Equal((9f, 1), (player.walkSpeed, PlayerPrefs.GetInt("totalpowerups")));
        // The first slot takes the item's sprite, and the other two keep the empty image 11.
        Assert.Equal(new[] { "PowerUpsUI_4", "PowerUpsUI_11", "PowerUpsUI_11" }, Slots);
        Assert.DoesNotContain(item, Engine.scene);
    }

    [Fact]
    public void J5_ActiveItemTakesNoSlot()
    {
        // An item that is already active still applies its effect but takes no slot.
        Engine.Collide(Drop(true), level.player);
        Assert.Equal(9, player.walkSpeed);
        Assert.All(Slots, s => Assert.Equal("PowerUpsUI_11", s));
    }

    [Fact]
    public void J6_ItemOnTheGroundBlinksAndGoesAt7s()
    {
        var item = Drop();
        var sprite = item.GetComponent<SpriteRenderer>();
        Engine.Collide(item, level.floor);
        // The item stays white to 4.9 s, is gray at 5.0, white again at 5.2, still present at 6.9
        // and gone at 7.0.
        Engine.Play(4.9f);
        Assert.Equal(Color.white, sprite.color);
        Engine.Play(.1f);
        Assert.Equal(Color.gray, sprite.color);
        Engine.Play(.2f);
        Assert.Equal(Color.white, sprite.color);
        Engine.Play(1.7f);
        Assert.Contains(item, Engine.scene);
        Engine.Play(.1f);
        Assert.DoesNotContain(item, Engine.scene);
    }

    [Fact]
    public void J7_SlotAndTimeBarFor10s()
    {
        var bar = level.powersUIController.timeBars[0];
        var height = bar.transform.GetComponent<RectTransform>();
        Assert.False(bar.enabled);
        // The number after the underscore picks the sprite, so "Text_3" gives PowerUpsUI_3.
        level.powersUI.SendMessage("changePlaceHolder", "Text_3");
        Assert.Equal(("PowerUpsUI_3", true), (Slots[0], bar.enabled));
        Engine.Play(1);
        // After 1 s of 10 the bar is at 90 of its 100 height.
        Assert.Equal(90f, height.sizeDelta.y);
        Engine.Play(9);
        Assert.Equal(("PowerUpsUI_11", false, 100f), (Slots[0], bar.enabled, height.sizeDelta.y));
    }

    [Fact]
    public void J7_FullBarAndNameWithoutNumber()
    {
        var ui = level.powersUIController;
        foreach (var name in new[] { "a_1", "b_2", "c_3", "d_4" }) ui.changePlaceHolder(name);
        // The fourth name is dropped because all three slots are full.
        Assert.Equal(new[] { "PowerUpsUI_1", "PowerUpsUI_2", "PowerUpsUI_3" }, Slots);
        Assert.Throws<FormatException>(() => ui.changePlaceHolder("Text_a"));
    }

    [Fact]
    public void J8_EffectsStackAndEndAfter10s()
    {
        player.PowerUp("SpeedUp");
        player.PowerUp("SpeedUp");
        player.PowerUp("SizeDown");
        // Two SpeedUps stack to 5 + 4 + 4 = 13, SizeDown halves the scale, and each call counts as
        // one power-up.
        Assert.Equal((13f, .5f, 3), (player.walkSpeed, body.localScale.x, PlayerPrefs.GetInt("totalpowerups")));
        Assert.Equal("powerUp", level.player.GetComponent<AudioSource>().clip.name);
        Engine.Play(10);
        Assert.Equal((5f, 1f), (player.walkSpeed, body.localScale.x));
    }

    [Fact]
    public void J8_SecondBlocksPickupChangesNothing()
    {
        var sky = level.sky.GetComponent<SkyController>();
        player.PowerUp("SpeedUpBlocks");
        player.PowerUp("SpeedDownBlocks");
        // SpeedUpBlocks takes 0.3 s off the 2 s wait, giving 1.7. The later SpeedDownBlocks leaves
        // that value unchanged.
        Assert.Equal(1.7f, sky.seconds, 4);
        Engine.Play(10);
        Assert.Equal(2f, sky.seconds, 4);
    }

    [Fact]
    public void J8_J11_IceTintsAndFreesTheFloorUntilCleaned()
    {
        var sprite = level.player.GetComponent<SpriteRenderer>();
        player.PowerUp("Ice");
        // Color32 converts each channel by dividing by 255.
        Assert.Equal(((Color)new Color32(104, 194, 255, 255), 0f), (sprite.color, floor.friction));
        player.cleanTerrain();
        Assert.Equal(5f, floor.friction);
        Engine.Play(10);
        Assert.Equal(Color.white, sprite.color);
    }

    [Fact]
    public void J8_UmbrellaAndLifeUpToThree()
    {
        player.PowerUp("Umbrella");
        // The umbrella copy is placed at the player's height, y = 1.
        Assert.Contains(Engine.scene, g => g.name == "Umbrella(Clone)" && g.transform.position.y == 1);
        player.PowerUp("Life");
        Engine.Frame(.1f);
        player.PowerUp("Life");
        // hp starts at 2 and two Life pick-ups end at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("hp"));
    }

    [Fact]
    public void J9_NoPowersOnlyWhenNothingWasPickedUp()
    {
        player.WithoutPowers();
        Assert.Equal(1, PlayerPrefs.GetInt("noPowers1"));
        PlayerPrefs.SetInt("noPowers1", 0);
        // Any pick-up, GodMode included, means the level was not won without powers.
        player.PowerUp("GodMode");
        player.WithoutPowers();
        Assert.Equal(0, PlayerPrefs.GetInt("noPowers1"));
    }

    [Fact]
    public void J10_BrokenUmbrellaPlaysItsClip()
    {
        level.player.SendMessage("destroyUmbrellaSound");
        var audio = level.player.GetComponent<AudioSource>();
        Assert.Equal(("umbrellaDestroy", true), (audio.clip.name, audio.isPlaying));
    }

    [Fact]
    public void J12_SkyDropsABlockEverySecondsAsChanged()
    {
        int Blocks() => Engine.scene.Count(g => g.name == "Block(Clone)");
        Engine.Play(2);
        Assert.Equal(1, Blocks());
        level.sky.SendMessage("changeSeconds", new object[] { 0, .3f });
        // The wait of 2 s taken at t = 2 was already running, so the second block falls at 4.0 and
        // the third at 4.0 + 1.7 = 5.7, before 2 + 3.8 = 5.8.
        Engine.Play(3.8f);
        Assert.Equal(3, Blocks());
    }

    [Fact]
    public void J13_FloorTakesTheMaterialsFrictionWhenRefreshed()
    {
        player.floorMaterial.friction = 1;
        // Changing the material alone does not change the collider's friction; the refreshMaterial
        // message is what applies it.
        Assert.Equal(5f, floor.friction);
        level.floor.SendMessage("refreshMaterial");
        Assert.Equal(1f, floor.friction);
    }
}
