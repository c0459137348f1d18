/*
 * Runs a workbench shop: the player walks into a trigger, opens a UI panel, and spends money held
 * in the moneyCount component on gameManager on upgrades, keys, seeds, motor levels, oil, lanterns
 * and bag capacity. While showShop is true, Update rewrites the price labels every frame and greys
 * out buttons the player cannot afford or has maxed. Each buy method checks the money and the
 * item's cap, takes the price from count, adds it to totalMoney, applies its effect to other
 * components and plays a success sound and bandejaPlay animation, or otherwise plays a low-pitched
 * refusal. OpenShop and CloseShop start timed coroutines, and canUse, isOpen and showShop together
 * gate input so the open and close animations can finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.InputSystem;

/// <summary>
/// All references are assigned in the inspector, and range detection relies on OnTriggerEnter and
/// OnTriggerExit, so the object needs a trigger collider.
/// </summary>
public class shopManager : MonoBehaviour
{
    /// <summary>
    /// Input lock. It is false from OpenShop until isOpenActive finishes (0.2 s) and from CloseShop
    /// until isOpenDeactive finishes (0.3 s), so neither the open path nor the F or gamepad close
    /// path in Update can fire mid-animation. Of the buy methods, only buyUpgrade1 reads it.
    /// </summary>
    private bool canUse = true;
    /// <summary>
    /// Starting prices. Upgrade, lantern and bag prices rise after each purchase. Key, seed, motor
    /// and oil prices are never changed here.
    /// </summary>
    [Header("Prices and numbers")]
    public int costOfUpgrade1 = 10;
    public int costOfUpgrade2 = 10;
    public int costOfUpgrade3 = 10;
    public int costOfUpgrade4 = 10;
    public int costOfKey1 = 10;
    public int costOfKey2 = 10;
    public int costOfKey3 = 10;
    public int costOfKey4 = 10;
    public int costOfSeed1 = 10;
    public int costOfSeed2 = 10;
    public int costOfSeed3 = 10;
    public int costOfSeed4 = 10;
    public int costOfMotor = 10;
    public int costOfOil = 120;
    public int costOfLanterns = 240;
    public int costOfBag = 60;
    /// <summary>
    /// Becomes true only after the 0.2 s open delay has passed with showShop still true. Every
    /// close input in Update requires it, and CloseShop plays its sound only when it is set.
    /// </summary>
    public bool isOpen;
    public GameObject thisOne;
    public GameObject lock1_1;
    public GameObject lock1_2;
    public GameObject lock2_1;
    public GameObject lock2_2;
    public GameObject lock3_1;
    public GameObject lock3_2;
    public GameObject lock4_1;
    public GameObject lock4_2;
    public GameObject workbench;
    public GameObject ShopUI;
    public Animator shopUIanimator;
    public Animator bandejaPlay;
    public GameObject gameManager;
    public GameObject getWaterScript;
    public lantern lantern;
    public oilBar oilBar;
    /// <summary>
    /// Every light in lanterns gets the same range for the current lantern level, and every
    /// lanternsOn object is switched on at each lantern purchase.
    /// </summary>
    public Light[] lanterns;
    public GameObject[] lanternsOn;
    public GameObject playerControllerScript;
    public Button buttonU1;
    public Button buttonU2;
    public Button buttonU3;
    public Button buttonU4;
    public Button buttonK1;
    public Button buttonK2;
    public Button buttonK3;
    public Button buttonK4;
    public Button buttonS1;
    public Button buttonS2;
    public Button buttonS3;
    public Button buttonS4;
    public Button buttonM;
    public Button buttonOil;
    public Button buttonLanterns;
    public Button buttonBag;
    public AudioSource source;
    public AudioClip buyUpgradeSound;
    public AudioClip buyKeySound;
    public AudioClip buySeedSound;
    public AudioClip buyMotorSound;
    public AudioClip cantBuySound;
    public AudioClip closeShopSound;
    public AudioClip openShopSound;
    /// <summary>
    /// Set and cleared only by the Player trigger callbacks. Opening the shop requires it.
    /// </summary>
    public bool atWorkbenchRange;
    /// <summary>
    /// True from the moment OpenShop runs until CloseShop. It drives the per-frame refresh in
    /// Update and is checked by isOpenActive.
    /// </summary>
    public bool showShop;
    public pauseGame pauseGame;
    public GameObject coinIcon1;
    public GameObject coinIcon2;
    public GameObject coinIcon3;
    public GameObject coinIcon4;
    public GameObject coinIcon5;
    public GameObject coinIcon6;
    public GameObject oilEdge;
    /// <summary>
    /// Per-type seed cap, compared with numSeeds2 to numSeeds5. It has no initializer, so unless
    /// the inspector sets it, it is 0 and no seed can be bought until buyBag raises it to 10, then
    /// 20, then 30.
    /// </summary>
    public int maxSeeds;
    public GameObject seed2Icon;
    public GameObject seed3Icon;
    public GameObject seed4Icon;
    public GameObject seed5Icon;
    public GameObject outline;
    public Light playerLight;
    public GameObject boatOffLight1;
    public GameObject boatOffLight2;
    public GameObject boatOnLight1;
    public GameObject boatOnLight2;
    public GameObject boatLight;
    public TMP_Text priceU1;
    public TMP_Text priceU2;
    public TMP_Text priceU3;
    public TMP_Text priceU4;
    public TMP_Text priceBag;
    public TMP_Text priceLanterns;
    public playerController playerController;
    /// <summary>
    /// Upgrade levels bought, capped at 10 by the buy methods. At 10, Update shows MAX on the price
    /// label.
    /// </summary>
    public int numOfUpgrade1;
    public TextMeshProUGUI textCostOfUpgrade1;
    public int numOfUpgrade2;
    public TextMeshProUGUI textCostOfUpgrade2;
    public int numOfUpgrade3;
    public TextMeshProUGUI textCostOfUpgrade3;
    public int numOfUpgrade4;
    public TextMeshProUGUI textCostOfUpgrade4;
    public TextMeshProUGUI textCostOfKey1;
    public TextMeshProUGUI textCostOfKey2;
    public TextMeshProUGUI textCostOfKey3;
    public TextMeshProUGUI textCostOfKey4;
    public TextMeshProUGUI textCostOfSeed1;
    public TextMeshProUGUI textCostOfSeed2;
    public TextMeshProUGUI textCostOfSeed3;
    public TextMeshProUGUI textCostOfSeed4;
    /// <summary>
    /// Motor levels, capped at 2. The motor price stays fixed.
    /// </summary>
    public int numOfMotor;
    public TextMeshProUGUI textCostOfMotor;
    /// <summary>
    /// Set to 1 by an oil purchase, which blocks buying oil again. Update resets it to 0 on any
    /// frame the shop is shown while oilAmount is 95 or less.
    /// </summary>
    public int filledAlready;
    public TextMeshProUGUI textCostOfOil;
    /// <summary>
    /// Lantern levels, capped at 3. Each level sets fixed light ranges in buyLanterns.
    /// </summary>
    public int numOfLanterns;
    public TextMeshProUGUI textCostOfLanterns;
    /// <summary>
    /// Bag levels, capped at 3. Each level sets maxSeeds.
    /// </summary>
    public int numOfBag;
    public TextMeshProUGUI textCostOfBag;
    /// <summary>
    /// Selected each time the shop opens, so gamepad navigation has a starting button.
    /// </summary>
    public GameObject uiFirstButton;
    /// <summary>
    /// Selected after the matching key is bought, because the key button that had focus is hidden
    /// at that moment.
    /// </summary>
    public GameObject uiButtonSeed1;
    public GameObject uiButtonSeed2;
    public GameObject uiButtonSeed3;
    public GameObject uiButtonSeed4;

    /// <summary>
    /// Handles open and close input every frame. While showShop is true, it repaints prices and
    /// button tints from the current money, so the tints follow money changes made elsewhere.
    /// </summary>
    void Update()
    {
        // Because && binds tighter than ||, this is two complete alternatives: the Interact
        // button, or the gamepad south button pressed this frame. Each needs the player in range,
        // the shop closed, the game unpaused and canUse true. Gamepad.current is null with no
        // gamepad connected, which is why it is checked before buttonSouth.
        if (atWorkbenchRange && Input.GetButtonDown("Interact") && isOpen == false && (pauseGame.GetComponent<pauseGame>().isPaused == false) && canUse || Gamepad.current != null && atWorkbenchRange && Gamepad.current.buttonSouth.wasPressedThisFrame && isOpen == false && (pauseGame.GetComponent<pauseGame>().isPaused == false) && canUse)
        {
            // A dead player cannot open the shop even when every other condition holds.
            if(!playerController.isDead){
                OpenShop();
            }
        }
        // Closing needs canUse, which OpenShop clears, so the frame that opens the shop cannot
        // also close it. buttonEast uses isPressed, which is true on every frame the button is
        // held, not only the first.
        if (Input.GetKeyDown(KeyCode.F) && isOpen == true && canUse || Gamepad.current != null && Gamepad.current.buttonEast.isPressed && isOpen == true && canUse)
        {
            CloseShop();
        }
        // Start closes without checking canUse. It still needs isOpen, which stays false during
        // the first 0.2 s after opening.
        if (isOpen == true && Input.GetButtonDown("Start"))
        {
            CloseShop();
        }
        if(showShop == true){
            // Below level 10, the cost label shows the current price. At 10, the separate priceU1
            // label is set to MAX, the coin icon is hidden, and textCostOfUpgrade1 is no longer
            // written.
            if(numOfUpgrade1 < 10){
                textCostOfUpgrade1.text = "" + costOfUpgrade1;
            }
            else{
                priceU1.text = "MAX";
                coinIcon1.SetActive(false);
            }
            if(numOfUpgrade2 < 10){
                textCostOfUpgrade2.text = "" + costOfUpgrade2;
            }
            else{
                priceU2.text = "MAX";
                coinIcon2.SetActive(false);
            }
            if(numOfUpgrade3 < 10){
                textCostOfUpgrade3.text = "" + costOfUpgrade3;
            }
            else{
                priceU3.text = "MAX";
                coinIcon3.SetActive(false);
            }
            if(numOfUpgrade4 < 10){
                textCostOfUpgrade4.text = "" + costOfUpgrade4;
            }
            else{
                priceU4.text = "MAX";
                coinIcon4.SetActive(false);
            }
            if(numOfBag < 3){
                textCostOfBag.text = "" + costOfBag;
            }
            else{
                priceBag.text = "MAX";
                coinIcon5.SetActive(false);
            }

            // Keys, seeds and the motor have no MAX state here, so their labels always show the
            // stored price.
            textCostOfKey1.text = "" + costOfKey1;
            textCostOfKey2.text = "" + costOfKey2;
            textCostOfKey3.text = "" + costOfKey3;
            textCostOfKey4.text = "" + costOfKey4;
            textCostOfSeed1.text = "" + costOfSeed1;
            textCostOfSeed2.text = "" + costOfSeed2;
            textCostOfSeed3.text = "" + costOfSeed3;
            textCostOfSeed4.text = "" + costOfSeed4;
            textCostOfMotor.text = "" + costOfMotor;
            textCostOfLanterns.text = "" + costOfLanterns;

            // The oil button's level is the oil amount rounded up, so 94.2 shows as 95.
            buttonOil.GetComponent<mouseOver>().numberLevel = Mathf.CeilToInt(oilBar.GetComponent<oilBar>().oilAmount);

            // Seed button levels are copied from the counts kept on moneyCount, so changes made
            // elsewhere show while the shop is open.
            buttonS1.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds2;
            buttonS2.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds3;
            buttonS3.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds4;
            buttonS4.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds5;

            buttonM.GetComponent<mouseOver>().numberLevel = numOfMotor;
            
            // Grey (0.35, 0.35, 0.35) marks a button that cannot be bought from, either for lack
            // of money or because it is capped; otherwise the button is white. The tint only
            // changes the look: each buy method repeats the same checks itself.
            if(gameManager.GetComponent<moneyCount>().count < costOfUpgrade1 || numOfUpgrade1 == 10){
                buttonU1.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonU1.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfUpgrade2 || numOfUpgrade2 == 10){
                buttonU2.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonU2.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfUpgrade3 || numOfUpgrade3 == 10){
                buttonU3.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonU3.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfUpgrade4 || numOfUpgrade4 == 10){
                buttonU4.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonU4.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfKey1){
                buttonK1.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonK1.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfKey2){
                buttonK2.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonK2.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfKey3){
                buttonK3.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonK3.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfKey4){
                buttonK4.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonK4.GetComponent<Image>().color = Color.white;
            }
            // A seed type greys out when its count equals maxSeeds. With maxSeeds at 0 and a count
            // of 0, the button is grey whatever the money.
            if(gameManager.GetComponent<moneyCount>().count < costOfSeed1 || gameManager.GetComponent<moneyCount>().numSeeds2 == maxSeeds){
                buttonS1.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonS1.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfSeed2 || gameManager.GetComponent<moneyCount>().numSeeds3 == maxSeeds){
                buttonS2.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonS2.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfSeed3 || gameManager.GetComponent<moneyCount>().numSeeds4 == maxSeeds){
                buttonS3.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonS3.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfSeed4 || gameManager.GetComponent<moneyCount>().numSeeds5 == maxSeeds){
                buttonS4.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonS4.GetComponent<Image>().color = Color.white;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfMotor || numOfMotor == 2){
                buttonM.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonM.GetComponent<Image>().color = Color.white;
            }
            // The oil button stays grey while filledAlready is 1, however much money there is.
            if(gameManager.GetComponent<moneyCount>().count < costOfOil || filledAlready == 1){
                buttonOil.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonOil.GetComponent<Image>().color = Color.white;
            }            
            // This is the only place filledAlready returns to 0. A second oil purchase is
            // therefore blocked only while the shop is shown and oilAmount stays above 95.
            if(oilBar.GetComponent<oilBar>().oilAmount <= 95){
                filledAlready = 0;
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfLanterns || numOfLanterns == 3){
                buttonLanterns.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonLanterns.GetComponent<Image>().color = Color.white;
            }
          
            // Same MAX handling as the upgrades, with a cap of 3.
            if(numOfLanterns < 3){
                textCostOfLanterns.text = "" + costOfLanterns;
            }
            else{
                priceLanterns.text = "MAX";
                coinIcon6.SetActive(false);
            }
            if(gameManager.GetComponent<moneyCount>().count < costOfBag || numOfBag == 3){
                buttonBag.GetComponent<Image>().color = new Color(.35f, .35f, .35f, 1);
            }else{
                buttonBag.GetComponent<Image>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Only objects tagged Player count. The outline is switched on while the player is in range.
    /// </summary>
    void OnTriggerEnter(Collider other){
        if(other.CompareTag("Player")){
            outline.GetComponent<Outline>().enabled = true;
            atWorkbenchRange = true;
        }
    }
    /// <summary>
    /// Leaving the range always calls CloseShop, even if the shop was never opened. That still
    /// plays the close animation and holds canUse false for 0.3 s, but plays no sound because
    /// isOpen is false.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        if(other.CompareTag("Player")){
            outline.GetComponent<Outline>().enabled = false;
            atWorkbenchRange = false;
            CloseShop();
        }
    }

    /// <summary>
    /// The price grows by 4 times the new level after each purchase. Starting from 10, the first
    /// buy makes it 14 (10 + 1*4), the second 22 and the third 34. After n buys it is 10 + 2n(n+1),
    /// so the tenth buy costs 190. Each level adds 24 to maxWater, 240 over all ten.
    /// </summary>
    public void buyUpgrade1(){
        // While canUse is false, neither the purchase nor the refusal feedback happens.
        if(canUse){
            if(gameManager.GetComponent<moneyCount>().count >= costOfUpgrade1 && numOfUpgrade1 < 10){

                // The price is taken from count and the same amount is added to totalMoney, as in
                // every purchase in this class.
                gameManager.GetComponent<moneyCount>().count -= costOfUpgrade1;
                gameManager.GetComponent<moneyCount>().totalMoney += costOfUpgrade1;

                numOfUpgrade1++;
                // numberLevel is incremented alongside numOfUpgrade1, so the two stay equal only
                // if they start equal.
                buttonU1.GetComponent<mouseOver>().numberLevel++;
                costOfUpgrade1 = costOfUpgrade1 + numOfUpgrade1*4;
                
                gameManager.GetComponent<moneyCount>().maxWater = gameManager.GetComponent<moneyCount>().maxWater + 24;

                // Pitch and volume are reset before playing, because the refusal branch leaves
                // this same AudioSource at pitch 0.2.
                source.pitch = 1;
                source.volume = .8f;
                source.PlayOneShot(buyUpgradeSound);
                bandejaPlay.Play("bandejaMov2");
            }else{
                if(canUse){
                    // Stop cuts any clip still playing. The seed clip at pitch 0.2 then serves as
                    // the refusal sound, paired with bandejaMov1 instead of bandejaMov2.
                    source.Stop();
                    source.pitch = 0.2f;
                    source.volume = .6f;
                    source.PlayOneShot(buySeedSound);
                    bandejaPlay.Play("bandejaMov1");
                }
            }
        }
    }

    /// <summary>
    /// Same price curve as upgrade 1. Each level adds 3 to refillSpeed on the getWater component,
    /// 30 over ten levels.
    /// </summary>
    public void buyUpgrade2(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfUpgrade2 && numOfUpgrade2 < 10){

            gameManager.GetComponent<moneyCount>().count -= costOfUpgrade2;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfUpgrade2;

            numOfUpgrade2++;
            buttonU2.GetComponent<mouseOver>().numberLevel++;
            
            costOfUpgrade2 = costOfUpgrade2 + numOfUpgrade2*4;
            getWaterScript.GetComponent<getWater>().refillSpeed += 3;

            source.pitch = 1;
            source.volume = .8f;
            source.PlayOneShot(buyUpgradeSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    public void buyUpgrade3(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfUpgrade3 && numOfUpgrade3 < 10){

            // speed is reset to regularSpeed before the increment, so a temporary speed held at
            // that moment is not carried into the new regularSpeed.
            playerControllerScript.GetComponent<playerController>().speed = playerControllerScript.GetComponent<playerController>().regularSpeed;

            gameManager.GetComponent<moneyCount>().count -= costOfUpgrade3;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfUpgrade3;

            numOfUpgrade3++;
            buttonU3.GetComponent<mouseOver>().numberLevel++;
            
            costOfUpgrade3 = costOfUpgrade3 + numOfUpgrade3*4;
            // Each level raises the run multiplier by 0.019 and speed by 0.13, which regularSpeed
            // then copies. Over ten levels that is +0.19 and +1.3.
            playerControllerScript.GetComponent<playerController>().runSpeedMultiplier = playerControllerScript.GetComponent<playerController>().runSpeedMultiplier + .019f;
            playerControllerScript.GetComponent<playerController>().speed = playerControllerScript.GetComponent<playerController>().speed + .13f;
            playerControllerScript.GetComponent<playerController>().regularSpeed = playerControllerScript.GetComponent<playerController>().speed;

            source.pitch = 1;
            source.volume = .8f;
            source.PlayOneShot(buyUpgradeSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same checks, price curve and feedback as the other upgrades.
    /// </summary>
    public void buyUpgrade4(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfUpgrade4 && numOfUpgrade4 < 10){

            gameManager.GetComponent<moneyCount>().count -= costOfUpgrade4;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfUpgrade4;

            numOfUpgrade4++;
            buttonU4.GetComponent<mouseOver>().numberLevel++;
            
            costOfUpgrade4 = costOfUpgrade4 + numOfUpgrade4*4;

            source.pitch = 1;
            source.volume = .8f;
            source.PlayOneShot(buyUpgradeSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// A key is a one-time purchase at a fixed price. On success, the key button is hidden and the
    /// first seed button is shown in its place, so the UI offers no second purchase.
    /// </summary>
    public void buyKey1(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfKey1){
            gameManager.GetComponent<moneyCount>().count -= costOfKey1;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfKey1;
            // Both lock objects of the pair receive the key together.
            lock1_1.GetComponent<openDoor>().haveKey = true;
            lock1_2.GetComponent<openDoor>().haveKey = true;
            buttonK1.GetComponent<mouseOver>().numberLevel++;
            source.pitch = 1;
            source.volume = .2f;
            source.PlayOneShot(buyKeySound);
            buttonK1.gameObject.SetActive(false);
            buttonS1.gameObject.SetActive(true);
            bandejaPlay.Play("bandejaMov2");
            // Selection is cleared and then moved to the newly shown seed button, which keeps
            // gamepad focus off the key button that was just deactivated.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(uiButtonSeed1);

        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same as buyKey1 for the second lock pair and the second seed button.
    /// </summary>
    public void buyKey2(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfKey2){
            gameManager.GetComponent<moneyCount>().count -= costOfKey2;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfKey2;
            lock2_1.GetComponent<openDoor>().haveKey = true;
            lock2_2.GetComponent<openDoor>().haveKey = true;
            buttonK2.GetComponent<mouseOver>().numberLevel++;
            source.pitch = 1;
            source.volume = .2f;
            source.PlayOneShot(buyKeySound);
            buttonK2.gameObject.SetActive(false);
            buttonS2.gameObject.SetActive(true);
            bandejaPlay.Play("bandejaMov2");
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(uiButtonSeed2);
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same as buyKey1 for the third lock pair and the third seed button.
    /// </summary>
    public void buyKey3(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfKey3){
            gameManager.GetComponent<moneyCount>().count -= costOfKey3;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfKey3;
            lock3_1.GetComponent<openDoor>().haveKey = true;
            lock3_2.GetComponent<openDoor>().haveKey = true;
            buttonK3.GetComponent<mouseOver>().numberLevel++;
            source.pitch = 1;
            source.volume = .2f;
            source.PlayOneShot(buyKeySound);
            buttonK3.gameObject.SetActive(false);
            buttonS3.gameObject.SetActive(true);
            bandejaPlay.Play("bandejaMov2");
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(uiButtonSeed3);
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same as buyKey1 for the fourth lock pair and the fourth seed button.
    /// </summary>
    public void buyKey4(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfKey4){
            gameManager.GetComponent<moneyCount>().count -= costOfKey4;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfKey4;
            lock4_1.GetComponent<openDoor>().haveKey = true;
            lock4_2.GetComponent<openDoor>().haveKey = true;
            buttonK4.GetComponent<mouseOver>().numberLevel++;
            source.pitch = 1;
            source.volume = .2f;
            source.PlayOneShot(buyKeySound);
            buttonK4.gameObject.SetActive(false);
            buttonS4.gameObject.SetActive(true);
            bandejaPlay.Play("bandejaMov2");
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(uiButtonSeed4);
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Buys one seed of the type counted by numSeeds2 at a fixed price, up to maxSeeds.
    /// </summary>
    public void buySeed1(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfSeed1 && gameManager.GetComponent<moneyCount>().numSeeds2 < maxSeeds){
            gameManager.GetComponent<moneyCount>().count -= costOfSeed1;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfSeed1;
            gameManager.GetComponent<moneyCount>().numSeeds2++;
            // The button level is set from the count rather than incremented, so it cannot drift
            // from moneyCount.
            buttonS1.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds2;
            // The icon for this seed type is switched on at every successful purchase.
            seed2Icon.SetActive(true);
            source.pitch = 1;
            source.volume = .4f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same as buySeed1 for numSeeds3 and seed3Icon.
    /// </summary>
    public void buySeed2(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfSeed2 && gameManager.GetComponent<moneyCount>().numSeeds3 < maxSeeds){
            gameManager.GetComponent<moneyCount>().count -= costOfSeed2;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfSeed2;
            gameManager.GetComponent<moneyCount>().numSeeds3++;
            buttonS2.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds3;
            seed3Icon.SetActive(true);
            source.pitch = 1;
            source.volume = .4f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same as buySeed1 for numSeeds4 and seed4Icon.
    /// </summary>
    public void buySeed3(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfSeed3 && gameManager.GetComponent<moneyCount>().numSeeds4 < maxSeeds){
            gameManager.GetComponent<moneyCount>().count -= costOfSeed3;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfSeed3;
            gameManager.GetComponent<moneyCount>().numSeeds4++;
            buttonS3.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds4;
            seed4Icon.SetActive(true);
            source.pitch = 1;
            source.volume = .4f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Same as buySeed1 for numSeeds5 and seed5Icon.
    /// </summary>
    public void buySeed4(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfSeed4 && gameManager.GetComponent<moneyCount>().numSeeds5 < maxSeeds){
            gameManager.GetComponent<moneyCount>().count -= costOfSeed4;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfSeed4;
            gameManager.GetComponent<moneyCount>().numSeeds5++;
            buttonS4.GetComponent<mouseOver>().numberLevel = gameManager.GetComponent<moneyCount>().numSeeds5;
            seed5Icon.SetActive(true);
            source.pitch = 1;
            source.volume = .4f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// At most two motor levels, at a price that never changes.
    /// </summary>
    public void buyMotor(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfMotor && numOfMotor < 2){

            // numberLevel is first synced to numOfMotor and then incremented with it, so after a
            // buy both hold the new level: 0 becomes 1, and 1 becomes 2.
            buttonM.GetComponent<mouseOver>().numberLevel = numOfMotor;

            gameManager.GetComponent<moneyCount>().count -= costOfMotor;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfMotor;

            numOfMotor++;
            buttonM.GetComponent<mouseOver>().numberLevel++;

            source.Stop();
            source.pitch = 1;
            source.volume = .75f;
            source.PlayOneShot(buyMotorSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Allows one refill until the oil drops again: filledAlready blocks a repeat purchase until
    /// Update sees oilAmount at 95 or below.
    /// </summary>
    public void buyOil(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfOil && filledAlready < 1){
            gameManager.GetComponent<moneyCount>().count -= costOfOil;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfOil;
            filledAlready = 1;

            source.Stop();
            source.pitch = 1;
            source.volume = .75f;
            source.PlayOneShot(buyMotorSound);
            bandejaPlay.Play("bandejaMov2");
            // The oil bar is refilled at once, and the lantern 0.15 s later through refillDelay.
            oilBar.oilBarRefill();
            StartCoroutine(refillDelay());
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so with timeScale at 0, the lantern refill and oilEdge
    /// wait until time runs again.
    /// </summary>
    IEnumerator refillDelay()
    {
        yield return new WaitForSeconds(.15f);
        lantern.refillOil();
        oilEdge.SetActive(true);
    }

    /// <summary>
    /// Three levels at most. The price rises by 10 after each purchase: with the default 240, it
    /// becomes 250, then 260.
    /// </summary>
    public void buyLanterns(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfLanterns && numOfLanterns < 3){
            gameManager.GetComponent<moneyCount>().count -= costOfLanterns;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfLanterns;

            numOfLanterns++;
            buttonLanterns.GetComponent<mouseOver>().numberLevel++;
            costOfLanterns += 10;

            // Every lanternsOn object is switched on at each level, not only the first.
            for(int i = 0; i < lanternsOn.Length; i++){
                lanternsOn[i].SetActive(true);
            }
            // Each level sets absolute ranges rather than adding to them: the lanterns get 5.6,
            // 6.5 and 7.4, and the player light gets 6.2, 6.7 and 7.2. playerLight and the boat
            // lights are set inside this loop, so with an empty lanterns array they stay
            // unchanged.
            for(int i = 0; i < lanterns.Length; i++){
                if(numOfLanterns == 1){
                    lanterns[i].range = 5.6f;
                    playerLight.range = 6.2f;
                }
                if(numOfLanterns == 2){
                    lanterns[i].range = 6.5f;
                    playerLight.range = 6.7f;
                }
                // Level 3 also swaps the two boat off-light objects for the on-light objects and
                // enables boatLight.
                if(numOfLanterns == 3){
                    lanterns[i].range = 7.4f;
                    playerLight.range = 7.2f;
                    boatOffLight1.SetActive(false);
                    boatOffLight2.SetActive(false);
                    boatOnLight1.SetActive(true);
                    boatOnLight2.SetActive(true);
                    boatLight.SetActive(true);
                }
            }

            source.pitch = 1;
            source.volume = .8f;
            source.PlayOneShot(buyMotorSound);
            bandejaPlay.Play("bandejaMov2");
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }

    /// <summary>
    /// Each bag level raises the per-type seed cap to 10, 20 and then 30. With the default 60, the
    /// price becomes 70 after the first buy and 85 after the second.
    /// </summary>
    public void buyBag(){
        if(gameManager.GetComponent<moneyCount>().count >= costOfBag && numOfBag < 3){

            // Same sync-then-increment as buyMotor, so numberLevel ends equal to the new numOfBag.
            buttonBag.GetComponent<mouseOver>().numberLevel = numOfBag;

            gameManager.GetComponent<moneyCount>().count -= costOfBag;
            gameManager.GetComponent<moneyCount>().totalMoney += costOfBag;
            
            numOfBag++;
            buttonBag.GetComponent<mouseOver>().numberLevel++;
            
            source.Stop();
            source.pitch = 1;
            source.volume = .75f;
            source.PlayOneShot(buyMotorSound);
            bandejaPlay.Play("bandejaMov2");
            if(numOfBag == 1){
                maxSeeds = 10;
                costOfBag += 10;
                // The textBoxItemAmount suffix on each of the four seed buttons is updated to
                // match the new cap.
                buttonS1.GetComponent<mouseOver>().textBoxItemAmount = "/10";
                buttonS2.GetComponent<mouseOver>().textBoxItemAmount = "/10";
                buttonS3.GetComponent<mouseOver>().textBoxItemAmount = "/10";
                buttonS4.GetComponent<mouseOver>().textBoxItemAmount = "/10";
            }
            if(numOfBag == 2){
                maxSeeds = 20;
                costOfBag += 15;
                buttonS1.GetComponent<mouseOver>().textBoxItemAmount = "/20";
                buttonS2.GetComponent<mouseOver>().textBoxItemAmount = "/20";
                buttonS3.GetComponent<mouseOver>().textBoxItemAmount = "/20";
                buttonS4.GetComponent<mouseOver>().textBoxItemAmount = "/20";
            }
            // The third level adds nothing to the price, because numOfBag < 3 already blocks
            // further buys.
            if(numOfBag == 3){
                maxSeeds = 30;
                buttonS1.GetComponent<mouseOver>().textBoxItemAmount = "/30";
                buttonS2.GetComponent<mouseOver>().textBoxItemAmount = "/30";
                buttonS3.GetComponent<mouseOver>().textBoxItemAmount = "/30";
                buttonS4.GetComponent<mouseOver>().textBoxItemAmount = "/30";
            }
        }else{
            source.Stop();
            source.pitch = 0.2f;
            source.volume = .6f;
            source.PlayOneShot(buySeedSound);
            bandejaPlay.Play("bandejaMov1");
        }
    }
    
    /// <summary>
    /// showShop becomes true at once, so Update repaints during the open animation, while isOpen
    /// and canUse wait 0.2 s in isOpenActive. Every close input in Update needs isOpen, so before
    /// then the shop closes only through OnTriggerExit or a direct CloseShop call.
    /// </summary>
    public void OpenShop()
    {
        showShop = true;
        // Selection is cleared before uiFirstButton is selected, so focus starts on the first
        // button at every opening.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(uiFirstButton);
        canUse = false;
        StartCoroutine(isOpenActive());
        Cursor.visible = true;
        ShopUI.SetActive(true);
        shopUIanimator.Play("openShop");
        source.pitch = 1;
        source.volume = .35f;
        source.PlayOneShot(openShopSound);
        // pauseDelay on playerController is set here, and CloseShop calls pauseCD on the same
        // controller.
        playerController.pauseDelay = true;
    }

    IEnumerator isOpenActive()
    {
        yield return new WaitForSeconds (.2f);
        // A CloseShop within the 0.2 s has cleared showShop, and isOpenDeactive gives canUse back.
        if(showShop == true){
            isOpen = true;
            canUse = true;
        }
    }

    /// <summary>
    /// Can run while the shop is not open. It then skips the close sound but still plays the close
    /// animation and locks canUse for 0.3 s.
    /// </summary>
    public void CloseShop(){
        showShop = false;
        canUse = false;
        Cursor.visible = false;
        shopUIanimator.Play("closeShop");
        StartCoroutine(isOpenDeactive());
        // A close within the first 0.2 s, before isOpenActive has set isOpen, makes no sound.
        if(isOpen == true){
            source.pitch = 1;
            source.volume = .35f;
            source.PlayOneShot(closeShopSound);
        }
        playerController.pauseCD();
        // isOpen is cleared only after the sound check above, which needs its earlier value.
        isOpen = false;
    }
    /// <summary>
    /// Hides the panel after 0.3 s so the close animation can play on an active object, then
    /// returns input. This is the only place canUse comes back after a close.
    /// </summary>
    IEnumerator isOpenDeactive()
    {
        yield return new WaitForSeconds (.3f);
        ShopUI.SetActive(false);
        canUse = true;
    }
}
