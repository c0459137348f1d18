/*
 * Checks the workbench shop: opening and closing it by trigger and input, its price labels and
 * button shading, and what each purchase does to coins, levels, prices and the objects it changes.
 * The constructor builds a fresh shop per fact with a player, a spawned lantern linked to the oil
 * bar, and a moneyCount on the game manager. Succeeded and Refused read the last recorded sound
 * and the tray animation state to tell a completed purchase from a declined one, so they only make
 * sense right after a purchase call. Prices below are worked out from the remaining-coin checks.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests : EngineTest
{
    shopManager shop;
    moneyCount money;
    playerController player;
    BoxCollider playerCollider;

    /// <summary>
    /// xUnit constructs the class anew for each fact, so coins and levels never carry over between
    /// facts.
    /// </summary>
    public ShopTests()
    {
        Events();
        var playerObject = Player();
        playerCollider = playerObject.GetComponent<BoxCollider>();
        player = playerObject.AddComponent<playerController>();
        shop = Engine.Spawn<shopManager>("workbench");
        shop.gameObject.AddComponent<BoxCollider>();
        shop.playerController = player;
        shop.playerControllerScript = playerObject;
        shop.pauseGame.playerController = player;
        // The pause component is disabled, so a Start press is checked only for what it does to
        // the shop.
        shop.pauseGame.enabled = false;
        shop.outline.AddComponent<Outline>().enabled = false;
        shop.lantern.enabled = false;
        // The shop's lantern is swapped for a spawned one wired to the oil bar and player, so oil
        // purchases can be followed into the lantern's state.
        shop.lantern = Engine.Spawn<lantern>();
        shop.lantern.oilManager = shop.oilBar.gameObject;
        shop.lantern.playerController = player;
        shop.lantern.lanternImg.AddComponent<SpriteRenderer>();
        shop.oilBar.lantern = shop.lantern;
        shop.ShopUI.SetActive(false);
        money = shop.gameManager.AddComponent<moneyCount>();
        // Every public instance Button field on the shop gets an Image and a mouseOver, because
        // the checks read button colours from the Image and labels and levels from the mouseOver.
        foreach (var field in typeof(shopManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.GetValue(shop) is Button button)
            {
                button.gameObject.AddComponent<Image>();
                button.gameObject.AddComponent<mouseOver>();
            }
        }
        Engine.Frame();
    }

    /// <summary>
    /// Open waits 0.2 seconds after Interact because isOpen only becomes true after that delay.
    /// </summary>
    void Open()
    {
        Engine.Enter(playerCollider, shop.GetComponent<BoxCollider>());
        Engine.Frame();
        Press("Interact");
        Engine.Run(0.2f);
    }

    /// <summary>
    /// A completed purchase leaves the given coins, adds spent to totalMoney, ends on a sound at
    /// pitch 1 and moves the tray to bandejaMov2.
    /// </summary>
    void Succeeded(int coinsLeft, int spent)
    {
        Assert.Equal(coinsLeft, money.count);
        Assert.Equal(spent, money.totalMoney);
        Assert.Equal(1f, shop.source.played[^1].pitch);
        Assert.Equal("bandejaMov2", shop.bandejaPlay.state);
    }

    /// <summary>
    /// A declined purchase leaves the coins alone, ends on the seed clip recorded with 0.6 and 0.2,
    /// and moves the tray to bandejaMov1.
    /// </summary>
    void Refused(int coins)
    {
        Assert.Equal(coins, money.count);
        Assert.Equal((shop.buySeedSound, 0.6f, 0.2f), shop.source.played[^1]);
        Assert.Equal("bandejaMov1", shop.bandejaPlay.state);
    }

    [Fact]
    public void interact_at_the_workbench_opens_the_shop_and_f_closes_it()
    {
        Cursor.visible = false;
        Engine.Enter(playerCollider, shop.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.True(shop.outline.GetComponent<Outline>().enabled);
        Press("Interact");
        Assert.True(shop.ShopUI.activeSelf);
        Assert.Equal("openShop", shop.shopUIanimator.state);
        Assert.Same(shop.uiFirstButton, Selected);
        Assert.True(Cursor.visible);
        // pauseDelay is raised while the shop is open, so Start cannot pause the game underneath
        // it.
        Assert.True(player.pauseDelay);
        Assert.False(shop.isOpen);
        Engine.Run(0.2f);
        Assert.True(shop.isOpen);

        // F starts the close animation and sound at once, but ShopUI stays active until the
        // 0.3-second close finishes.
        Input.SetKey(KeyCode.F, true);
        Engine.Frame();
        Input.SetKey(KeyCode.F, false);
        Assert.Equal("closeShop", shop.shopUIanimator.state);
        Assert.Equal(shop.closeShopSound, shop.source.played[^1].clip);
        Assert.True(shop.ShopUI.activeSelf);
        Engine.Run(0.3f);
        Assert.False(shop.ShopUI.activeSelf);
        Assert.False(player.pauseDelay);
    }

    [Fact]
    public void start_or_leaving_closes_the_shop_and_a_dead_player_cannot_open_it()
    {
        Open();
        // Start closes the shop; after the 0.3-second close, Interact can reopen it.
        Press("Start");
        Assert.False(shop.isOpen);
        Engine.Run(0.3f);
        Press("Interact");
        Engine.Run(0.2f);
        Assert.True(shop.isOpen);
        // Leaving the workbench trigger closes the shop and turns the outline off.
        Engine.Exit(playerCollider, shop.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.False(shop.isOpen);
        Assert.False(shop.outline.GetComponent<Outline>().enabled);
        Engine.Run(0.3f);
        Assert.False(shop.ShopUI.activeSelf);

        player.isDead = true;
        Engine.Enter(playerCollider, shop.GetComponent<BoxCollider>());
        Engine.Frame();
        Press("Interact");
        Assert.False(shop.ShopUI.activeSelf);
    }

    [Fact]
    public void shown_shop_labels_follow_prices_and_grey_what_cannot_be_bought()
    {
        // With 10 coins, upgrade 1 at price 10 is white while the lanterns button is greyed to
        // 0.35.
        money.count = 10;
        Open();
        Assert.Equal("10", shop.textCostOfUpgrade1.text);
        Assert.Equal(Color.white, shop.buttonU1.GetComponent<Image>().color);
        Assert.Equal(new Color(.35f, .35f, .35f, 1), shop.buttonLanterns.GetComponent<Image>().color);

        // Ten upgrade-1 levels and three bags are the caps: the price reads MAX, the coin icon
        // hides and the button greys.
        shop.numOfUpgrade1 = 10;
        shop.numOfBag = 3;
        Engine.Frame();
        Assert.Equal("MAX", shop.priceU1.text);
        Assert.False(shop.coinIcon1.activeSelf);
        Assert.Equal(new Color(.35f, .35f, .35f, 1), shop.buttonU1.GetComponent<Image>().color);
        Assert.Equal("MAX", shop.priceBag.text);
    }

    [Fact]
    public void upgrade_1_raises_max_water_and_its_price_until_refused()
    {
        // Prices go 10, 14, 22: 30 − 10 = 20 after the first, 20 − 14 = 6 after the second, and 6
        // cannot pay 22.
        money.count = 30;
        shop.buttonU1.onClick.AddListener(shop.buyUpgrade1);
        shop.buttonU1.onClick.Invoke();
        Succeeded(20, 10);
        Assert.Equal(24, money.maxWater);
        Assert.Equal(shop.buyUpgradeSound, shop.source.played[^1].clip);
        Assert.Equal(14, shop.costOfUpgrade1);
        shop.buttonU1.onClick.Invoke();
        Assert.Equal(22, shop.costOfUpgrade1);
        Assert.Equal(2, shop.buttonU1.GetComponent<mouseOver>().numberLevel);

        shop.buttonU1.onClick.Invoke();
        Refused(6);
        money.count = 1000;
        // At level 10 the purchase is refused even with 1000 coins.
        shop.numOfUpgrade1 = 10;
        shop.buyUpgrade1();
        Refused(1000);
    }

    [Fact]
    public void upgrades_2_to_4_raise_the_well_speed_and_the_player_speed()
    {
        var well = shop.getWaterScript.AddComponent<getWater>();
        Engine.Frame();
        money.count = 100;
        player.speed = player.regularSpeed = 2;
        player.runSpeedMultiplier = 1.5f;
        // One upgrade 2 sets the well's refillSpeed to 11.
        shop.buyUpgrade2();
        Assert.Equal(11, well.refillSpeed);
        // speed is set to 3 to show buyUpgrade3 rewrites it to the new regularSpeed, 2 → 2.13,
        // while the run multiplier goes 1.5 → 1.519.
        player.speed = 3;
        shop.buyUpgrade3();
        Assert.Equal(2.13f, player.regularSpeed, 4);
        Assert.Equal(2.13f, player.speed, 4);
        Assert.Equal(1.519f, player.runSpeedMultiplier, 4);
        shop.buyUpgrade4();
        // The three upgrades together cost 30 of the 100 coins, and upgrade 4 then costs 14.
        Succeeded(70, 30);
        Assert.Equal(14, shop.costOfUpgrade4);
        Assert.Equal(1, shop.numOfUpgrade4);
    }

    [Fact]
    public void a_key_opens_both_doors_of_its_pair_and_shows_the_seed()
    {
        var door = shop.lock1_1.AddComponent<openDoor>();
        shop.lock1_1.AddComponent<BoxCollider>();
        shop.lock1_1.AddComponent<Animator>();
        shop.lock1_2.AddComponent<openDoor>();
        // Without a key, touching the lock does not open it.
        Engine.Enter(playerCollider, shop.lock1_1.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.False(shop.lock1_1.GetComponent<Animator>().GetBool("open"));
        Engine.Exit(playerCollider, shop.lock1_1.GetComponent<BoxCollider>());

        money.count = 10;
        // The key takes all 10 coins, gives haveKey to both doors of the pair, swaps the key
        // button for the seed button and focuses it.
        shop.buyKey1();
        Succeeded(0, 10);
        Assert.True(door.haveKey && shop.lock1_2.GetComponent<openDoor>().haveKey);
        Assert.False(shop.buttonK1.gameObject.activeSelf);
        Assert.True(shop.buttonS1.gameObject.activeSelf);
        Assert.Same(shop.uiButtonSeed1, Selected);
        Engine.Enter(playerCollider, shop.lock1_1.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.True(shop.lock1_1.GetComponent<Animator>().GetBool("open"));
    }

    [Fact]
    public void bags_raise_the_seed_cap_that_seed_purchases_stop_at()
    {
        money.count = 1000;
        // Before any bag the seed cap refuses a seed even with 1000 coins.
        shop.buySeed1();
        Refused(1000);

        var labels = new[] { "/10", "/20", "/30" };
        // Each bag adds 10 to the cap; the next bag then costs 70, 85 and 85, so the first cost
        // 215 − 70 − 85 = 60.
        var prices = new[] { 70, 85, 85 };
        for (int bag = 0; bag < 3; bag++)
        {
            shop.buyBag();
            Assert.Equal(10 * (bag + 1), shop.maxSeeds);
            Assert.Equal(labels[bag], shop.buttonS4.GetComponent<mouseOver>().textBoxItemAmount);
            Assert.Equal(prices[bag], shop.costOfBag);
        }
        // A fourth bag is refused, leaving 1000 − 215 = 785.
        shop.buyBag();
        Refused(1000 - 215);

        // With the cap at 1, one seed sells for 10 coins (785 → 775), counted in numSeeds2, and a
        // second is refused.
        shop.maxSeeds = 1;
        shop.buySeed1();
        Assert.Equal(1, money.numSeeds2);
        Assert.True(shop.seed2Icon.activeSelf);
        Assert.Equal(1, shop.buttonS1.GetComponent<mouseOver>().numberLevel);
        shop.buySeed1();
        Assert.Equal(1, money.numSeeds2);
        Refused(1000 - 225);
    }

    [Fact]
    public void motor_stops_at_two_and_oil_refills_once_until_it_falls_to_95()
    {
        money.count = 1000;
        // Only two motors sell, for 20 coins in total; the third is refused at 980.
        shop.buyMotor();
        shop.buyMotor();
        shop.buyMotor();
        Assert.Equal(2, shop.numOfMotor);
        Refused(980);

        // Oil and lantern are marked empty so the refill's effect is visible.
        shop.oilBar.oilAmount = 0;
        shop.oilBar.empty = true;
        shop.lantern.emptyOil = true;
        shop.lantern.intensityOn = 2;
        Open();
        // Oil costs 120 (980 → 860) and refills to 100, but the lantern's empty flag clears only
        // after 0.2 seconds and its light reaches intensityOn by 0.7.
        shop.buyOil();
        Assert.Equal(100, shop.oilBar.oilAmount);
        Assert.True(shop.lantern.emptyOil);
        Engine.Run(0.2f);
        Assert.False(shop.lantern.emptyOil);
        Assert.True(shop.oilEdge.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal(2, shop.lantern.lanternLight.intensity);
        // A second refill at full oil is refused; once oil falls to 95 it sells again, 860 − 120 =
        // 740.
        shop.buyOil();
        Refused(860);
        shop.oilBar.oilAmount = 95;
        Engine.Frame();
        shop.buyOil();
        Assert.Equal(740, money.count);
    }

    [Fact]
    public void lanterns_set_lamp_ranges_per_level_and_light_the_boat_at_the_third()
    {
        money.count = 1000;
        shop.lanterns = new[] { new GameObject("lamp").AddComponent<Light>() };
        // Per level the lamp range rises by 0.9 and the player's light by 0.5.
        var lampRanges = new[] { 5.6f, 6.5f, 7.4f };
        var playerRanges = new[] { 6.2f, 6.7f, 7.2f };
        shop.boatLight.SetActive(false);
        for (int level = 0; level < 3; level++)
        {
            Assert.False(shop.boatLight.activeSelf);
            shop.buyLanterns();
            Assert.Equal(lampRanges[level], shop.lanterns[0].range);
            Assert.Equal(playerRanges[level], shop.playerLight.range);
            // Lantern prices climb by 10 per level, so the first cost 750 − 250 − 260 = 240.
            Assert.Equal(250 + 10 * level, shop.costOfLanterns);
        }
        // The third level lights the boat, turning its on light active and its off light inactive.
        Assert.True(shop.boatOnLight1.activeSelf && shop.boatLight.activeSelf);
        Assert.False(shop.boatOffLight1.activeSelf);
        shop.buyLanterns();
        Refused(1000 - 750);
    }

    [Fact]
    public void selecting_an_item_shows_its_details_and_a_click_rebuilds_the_amount()
    {
        var item = Engine.Spawn<mouseOver>();
        item.gameObject.AddComponent<Image>().sprite = new Sprite();
        item.bigIcon.AddComponent<Image>();
        item.bigIcon.SetActive(false);
        item.textBoxItemName = "Bag";
        item.textBoxItemDescription = "Holds seeds";
        item.numberLevel = 4;
        item.textBoxItemAmount = "/10";
        // Selected copies the button sprite to the big icon and fills the detail texts; the amount
        // is the level followed by textBoxItemAmount, 4 + "/10" = "4/10".
        item.Selected();
        Assert.Same(item.GetComponent<Image>().sprite, item.bigIcon.GetComponent<Image>().sprite);
        Assert.True(item.bigIcon.activeSelf);
        Assert.Equal("Bag", item.itemName.text);
        Assert.Equal("Holds seeds", item.itemDescription.text);
        Assert.Equal("4/10", item.itemAmount.text);
        Assert.Equal("bandejaMov3", item.bandejaPlay.state);

        item.upgradeOrAmount = "Lv ";
        item.textBoxItemAmount = null;
        item.numberLevel = 3;
        // A click with no amount suffix rebuilds the text as upgradeOrAmount plus the level, "Lv
        // 3".
        item.OnPointerClick(new PointerEventData());
        Assert.Equal("Lv 3", item.itemAmount.text);
    }
}
