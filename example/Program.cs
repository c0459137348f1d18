// The engine's part, done by hand with the stand-in in stubs/: build the workbench scene, walk the
// player into the workbench, open the shop, buy the first upgrade and close the shop again.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Walks the shop's buy flow from the host's side: each step is followed by Engine.Frame or
/// Engine.Run so the scripts react before the console line reads their state.
/// </summary>
static class Program
{
    static void Main()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var player = new GameObject("player") { tag = "Player" };
        var playerCollider = player.AddComponent<BoxCollider>();
        var controller = player.AddComponent<playerController>();
        // regularSpeed must be set as well, since playerController puts speed back to regularSpeed
        // when running stops; holding Run gives 2 * 1.5 = 3.
        controller.speed = controller.regularSpeed = 2;
        controller.runSpeedMultiplier = 1.5f;

        // Spawn gives every unassigned public object field of the shop a fresh object named after
        // the field, and the lines after it add the links and components that those objects lack.
        var shop = Engine.Spawn<shopManager>("workbench");
        var workbenchTrigger = shop.gameObject.AddComponent<BoxCollider>();
        shop.playerController = controller;
        shop.playerControllerScript = player;
        shop.pauseGame.playerController = controller;
        shop.outline.AddComponent<Outline>();
        shop.lantern.oilManager = shop.oilBar.gameObject;
        shop.lantern.playerController = controller;
        shop.oilBar.lantern = shop.lantern;
        var money = shop.gameManager.AddComponent<moneyCount>();
        money.count = 50;
        money.maxWater = 100;
        // Each Button that Spawn created gets an Image and a mouseOver component on its own
        // object.
        foreach (var field in typeof(shopManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.GetValue(shop) is Button button)
            {
                button.gameObject.AddComponent<Image>();
                button.gameObject.AddComponent<mouseOver>();
            }
        }
        // Spawn's buttons start with an empty onClick, so the buy method is wired here by hand.
        shop.buttonU1.onClick.AddListener(shop.buyUpgrade1);

        // This first frame sends Awake, OnEnable and Start to everything created above, before any
        // state is printed.
        Engine.Frame();
        Console.WriteLine("coins: " + money.count + ", max water: " + money.maxWater + ", upgrade 1 level: " + shop.numOfUpgrade1 + ", price: " + shop.costOfUpgrade1);

        // Enter only records the contact, and OnTriggerEnter reaches both objects' scripts during
        // the next Frame.
        Engine.Enter(playerCollider, workbenchTrigger);
        Engine.Frame();
        // Interact is held for exactly one frame, so it reads as a single press.
        Input.SetButton("Interact", true);
        Engine.Frame();
        Input.SetButton("Interact", false);
        // Run(0.3f) rounds 0.3 * 60 to 18 frames of 1/60 s; Run(0.5f) below gives 30.
        Engine.Run(0.3f);
        Console.WriteLine("shop open: " + shop.isOpen + ", shop shown: " + shop.ShopUI.activeSelf + ", price label: " + shop.textCostOfUpgrade1.text);

        // Invoking onClick calls buyUpgrade1 directly, as a click on the button would.
        shop.buttonU1.onClick.Invoke();
        Engine.Frame();
        Console.WriteLine("bought upgrade 1: coins: " + money.count + ", max water: " + money.maxWater + ", upgrade 1 level: " + shop.numOfUpgrade1 + ", price label: " + shop.textCostOfUpgrade1.text);

        Input.SetKey(KeyCode.F, true);
        Engine.Frame();
        Input.SetKey(KeyCode.F, false);
        Engine.Run(0.5f);
        Console.WriteLine("shop open: " + shop.isOpen + ", shop shown: " + shop.ShopUI.activeSelf);
    }
}
