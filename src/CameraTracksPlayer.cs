/*
 * Makes the camera follow the hero and runs the level's power-up drawer, coin shop, pause menu and
 * skill-tree panel. Awake reads the scene name to pick the music, ambience, level labels and the
 * left and right camera bounds, and caches the camera, animators and Unlockables. Start takes the
 * player references, which FixedUpdate needs before it can move the camera. Power-up and coin
 * counts are strings in DesiPlayerPrefs.P1Items that are parsed, changed and saved back.
 * SingletonRefrencee.Instance.Paused, treeShow and the coroutine handles tempCoroPause, tempCo and
 * TempCoPower link pause, resume and skill-tree calls. Each handle is stopped before a new
 * coroutine replaces it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Firebase.Analytics;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
public class CameraTracksPlayer : MonoBehaviour
{
    /// <summary>
    /// Two dash labels that Start widens to 200 by 40 only when the current language is "Japanese".
    /// </summary>
    public GameObject Dash1,Dash2;

    /// <summary>
    /// Opens or closes the drawer on each call. TruerFalserBool is -1 while the drawer is closed
    /// and 1 while it is open. Each power-up method calls this at its end, so using a power-up also
    /// closes the drawer.
    /// </summary>
    public void PowerUpDrawer() //Powerups Drawer OUT
    {
        // One-shots play only while no "SFX" tag is saved. Every sound in this class uses the same
        // check.
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.ButtonClickSFX, 1f);
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Wind4, 1f);
        }
        // Stops a TruerFalser left from an earlier open, so a quick close and reopen cannot have
        // an old timer set resetPowerDrawerBool too early.
        if (TempCoPower != null)
            StopCoroutine(TempCoPower);
        if (TruerFalserBool == -1)
        {
            // Opening always plays the clip forward from time 0, whatever state an earlier reverse
            // left it in.
            PowerUpDrawerAnim["PowerUpEntry"].speed = 1;
            PowerUpDrawerAnim["PowerUpEntry"].time = 0;
            PowerUpDrawerAnim.Play("PowerUpEntry");
            TruerFalserBool = 1;
            // While the hand pointer hint is visible, it is moved and turned to point at the
            // opened drawer.
            if (SingletonRefrencee.Instance.OnCollEnterEvents.HandPointer.activeSelf)
            {
                SingletonRefrencee.Instance.OnCollEnterEvents.HandPointer.transform.localPosition = new Vector3(-220.7f, 81.6f, 0);
                SingletonRefrencee.Instance.OnCollEnterEvents.HandPointer.transform.eulerAngles = new Vector3(0, 0, 135.33f);
            }
            // The two drawer particle objects are put under the camera at local (0, 0, 8.26) with
            // scale 1, so they stay fixed on screen while the drawer is open.
            PowerUpDrawerPS[0].transform.SetParent(transform);
            PowerUpDrawerPS[1].transform.SetParent(transform);
            Vector3 TempPSVecxyz = new Vector3(0, 0, 8.26f);
            PowerUpDrawerPS[0].transform.localPosition = TempPSVecxyz;
            PowerUpDrawerPS[1].transform.localPosition = TempPSVecxyz;
            // The same vector is reused as a scale of (1, 1, 1).
            TempPSVecxyz.x = 1; TempPSVecxyz.y = 1; TempPSVecxyz.z = 1;
            PowerUpDrawerPS[0].transform.localScale = TempPSVecxyz;
            PowerUpDrawerPS[1].transform.localScale = TempPSVecxyz;
            PowerUpDrawerPS[0].SetActive(true);
            PowerUpDrawerPS[1].SetActive(true);
            // Cleared here and set by TruerFalser 1 s later. The close branch reads it to choose
            // where the reverse playback starts.
            resetPowerDrawerBool = false;
            TempCoPower = StartCoroutine(TruerFalser());
        }
        else if (TruerFalserBool == 1)
        {
            // Closing plays the same clip backward at three times its normal speed.
            PowerUpDrawerAnim["PowerUpEntry"].speed = -3;
            // Once the drawer has been open for at least 1 s, the reverse starts from the clip's
            // end. If it is closed sooner, the reverse starts from the current time, so a
            // half-opened drawer winds back from where it is.
            if (resetPowerDrawerBool)
                PowerUpDrawerAnim["PowerUpEntry"].time = PowerUpDrawerAnim["PowerUpEntry"].length;
            PowerUpDrawerPS[0].SetActive(false);
            PowerUpDrawerPS[1].SetActive(false);
            // The particle objects go back under the player's parent so they stop following the
            // camera.
            PowerUpDrawerPS[0].transform.SetParent(SingletonRefrencee.Instance.Player.transform.parent);
            PowerUpDrawerPS[1].transform.SetParent(SingletonRefrencee.Instance.Player.transform.parent);
            PowerUpDrawerAnim.Play("PowerUpEntry");
            TruerFalserBool = -1;
        }
    }

    /// <summary>
    /// Saves the new balance before any animation, so the stored amount is correct even if the
    /// coroutine is stopped. The label then counts up to the new balance. The counter is lerped
    /// from target - 50 toward the old balance and is shown only while it is at or below target.
    /// Example: balance 1000, price 200 gives target 800, start 1000 and a floor of 750. The
    /// counter is 750 + 250 * progress and passes 800 after progress 0.2. The label then reads 800
    /// and the coroutine ends.
    /// </summary>
    public IEnumerator COINSDECREMENT(int SUBTRACTcoins) //Coins Score Decremennt
    {
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        float duration = 3f; // This will be your time in seconds.
        float speed = 0.05f;
        int EvlelorCoins = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        int start = EvlelorCoins; int counter = 0;
        int target = EvlelorCoins - SUBTRACTcoins;
        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = target.ToString();
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        int targetlong = target - 50;
        // The timer grows by speed once per yielded frame, so the loop runs for about 61 frames
        // and does not depend on elapsed time.
        for (float timer = 0; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            counter = (int)Mathf.Lerp(targetlong, start, progress);
            if (counter <= target)
            {
                CoinsText1.text = counter.ToString();
            }
            else
            {
                CoinsText1.text = target.ToString();
                yield break;
            }
            yield return null;
        }
    }

    public TextMeshProUGUI CoinsText1;

    /// <summary>
    /// Buys a pack of five uses of one power-up with in-game coins. PROD37 to PROD40 map to POWER1
    /// to POWER4 and to index 0 to 3 of both "you have" label arrays. A price equal to the balance
    /// still buys.
    /// </summary>
    public void BuyPowerUps(string PRODUCTCODE) //Main Purchasing Coins Function
    {
        if (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.Prices[PRODUCTCODE]) <= DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"])) //Subtracting EvlelorCoins on purchase
        {
            // The new count is written to P1Items here. The balance is written and saved later by
            // COINSDECREMENT.
            if (PRODUCTCODE == "PROD37")
            {
                int temppu = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER1"]) + 5; DesiPlayerPrefs.Instance.P1Items["POWER1"] = temppu.ToString();
                YouHaveArr[0].SetText("x" + temppu); YouHaveArr2[0].SetText(LanguageManager.Instance.LMan.getString("YOUHAVE") + " " + DesiPlayerPrefs.Instance.P1Items["POWER1"]);
            }
            else if (PRODUCTCODE == "PROD38")
            {
                int temppu = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER2"]) + 5; DesiPlayerPrefs.Instance.P1Items["POWER2"] = temppu.ToString();
                YouHaveArr[1].SetText("x" + temppu); YouHaveArr2[1].SetText(LanguageManager.Instance.LMan.getString("YOUHAVE") + " " + DesiPlayerPrefs.Instance.P1Items["POWER2"]);
            }
            else if (PRODUCTCODE == "PROD39")
            {
                int temppu = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER3"]) + 5; DesiPlayerPrefs.Instance.P1Items["POWER3"] = temppu.ToString();
                YouHaveArr[2].SetText("x" + temppu); YouHaveArr2[2].SetText(LanguageManager.Instance.LMan.getString("YOUHAVE") + " " + DesiPlayerPrefs.Instance.P1Items["POWER3"]);
            }
            else if (PRODUCTCODE == "PROD40")
            {
                int temppu = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER4"]) + 5; DesiPlayerPrefs.Instance.P1Items["POWER4"] = temppu.ToString();
                YouHaveArr[3].SetText("x" + temppu); YouHaveArr2[3].SetText(LanguageManager.Instance.LMan.getString("YOUHAVE") + " " + DesiPlayerPrefs.Instance.P1Items["POWER4"]);
            }
            // The price is parsed again and passed as the amount to subtract.
            StartCoroutine(COINSDECREMENT(DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.Prices[PRODUCTCODE])));
            POWERUPTRAYCancel();
        }
        else
        {
            // Too few coins: the tray is dismissed and the coin-pack panel is shown, with each of
            // its four price labels filled from the store.
            POWERUPTRAYCancel();
            PurchaseEvlelorCoinsAnim.gameObject.SetActive(true);
            PurchaseEvlelorCoinsAnim.Play("ShowBuyPOWERUPS");
            Purchaser plsfixplsfix = DesiPlayerPrefs.Instance.GetComponent<Purchaser>();
            // These reads need Purchaser.m_StoreController to be set up and to hold each of the
            // four coin-pack product ids. Their localized price strings are shown as given.
            PricesFetchCoins[0].text = Purchaser.m_StoreController.products.WithID(Purchaser.EvlelorCoins1000).metadata.localizedPriceString;
            PricesFetchCoins[1].text = Purchaser.m_StoreController.products.WithID(Purchaser.EvlelorCoins2500).metadata.localizedPriceString;
            PricesFetchCoins[2].text = Purchaser.m_StoreController.products.WithID(Purchaser.EvlelorCoins12500).metadata.localizedPriceString;
            PricesFetchCoins[3].text = Purchaser.m_StoreController.products.WithID(Purchaser.EvlelorCoins50000).metadata.localizedPriceString;
        }
    }

    public Animator PurchaseEvlelorCoinsAnim;

    public void CancelPurchaseCoins()
    {
        PurchaseEvlelorCoinsAnim.Play("revPOWERUPSSHOW");
    }

    /// <summary>
    /// Buttons 1 to 4 map to the 1000, 2500, 12500 and 50000 coin packs. Any other value does
    /// nothing.
    /// </summary>
    public void CoinPurchaserLevels(int i) //Coins Buy From 4 buttons
    {
        if (i == 1)
        {
            DesiPlayerPrefs.Instance.GetComponent<Purchaser>().Buy1000Coins();
        }
        else if (i == 2)
        {
            DesiPlayerPrefs.Instance.GetComponent<Purchaser>().Buy2500Coins();
        }
        else if (i == 3)
        {
            DesiPlayerPrefs.Instance.GetComponent<Purchaser>().Buy12500Coins();
        }
        else if (i == 4)
        {
            DesiPlayerPrefs.Instance.GetComponent<Purchaser>().Buy50000Coins();
        }
    }

    public Animator CannotContactServerAnim;
    public Animation DoSauCoinsGaloreLevel;
    /// <summary>
    /// Adds a bought coin pack. input is the coin amount as text, and the same text is shown in the
    /// popup. Example: balance 300 and input "2500" save 2800, set the label to 2800 and show
    /// "+2500" followed by the localized BAKICOINS word. The balance is saved before the panels
    /// animate.
    /// </summary>
    public void DoSauCoinsGaloreLevelFunc(string input) //ON purchase success coins add
    {
        int tempcoinss = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]) + DesiPlayerPrefs.Instance.IntParseFast(input);
        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = tempcoinss.ToString();
        GetMorePowerUps.gameObject.SetActive(true);
        GetMorePowerUps.Play("BacktoPowerUpFromCoin");
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();

        CoinsText1.text = tempcoinss.ToString();
        PurchaseEvlelorCoinsAnim.SetTrigger("POWERUPSTRAY");
        DoSauCoinsGaloreLevel.gameObject.SetActive(true);
        // Needs a child named exactly "200COINS (2)" under the popup. Its font is switched to the
        // current language's font before the text is set.
        TextMeshProUGUI txtmeshpro = DoSauCoinsGaloreLevel.transform.Find("200COINS (2)").GetComponent<TextMeshProUGUI>();
        txtmeshpro.font = LanguageManager.Instance.FontInUse;
        txtmeshpro.SetText("+" + input + " " + LanguageManager.Instance.LMan.getString("BAKICOINS"));
        DoSauCoinsGaloreLevel.Play("200coinslvl");
    }

    /// <summary>
    /// Set while CreateCustomCheckPoint runs, so a second checkpoint use cannot start another
    /// placement coroutine.
    /// </summary>
    bool CustomCheckPointInProgress;

    public void OKCANNOTCONTACTSERVER()
    {
        CannotContactServerAnim.SetTrigger("Exit");
    }

    public void CANNOTCONTACTSERVER()
    {
        CannotContactServerAnim.gameObject.SetActive(true);
        CannotContactServerAnim.Play("SwitchControlsPopup");
    }
    public GameObject TOOCLOSESmudge;
    /// <summary>
    /// Hides the "too close" message 3 s after PowerUpCreateCheckpoint shows it.
    /// </summary>
    IEnumerator DeactivateTooClose()
    {
        yield return SingletonRefrencee.Instance.delay3s;
        TOOCLOSESmudge.SetActive(false);
    }
    /// <summary>
    /// The get-more panel. YESPOWERUPTRAY shows the buy view, POWERUPTRAYCancel triggers the return
    /// to the tray, and NOPOWERTRAY triggers its exit.
    /// </summary>
    public Animator GetMorePowerUps;
    public void YESPOWERUPTRAY()
    {
        GetMorePowerUps.Play("ShowBuyPOWERUPS");
    }

    public void POWERUPTRAYCancel()
    {
        GetMorePowerUps.SetTrigger("POWERUPSTRAY");
    }

    public void NOPOWERTRAY()
    {
        GetMorePowerUps.SetTrigger("Exit");
    }

    /// <summary>
    /// Uses power-up POWER (1 to 4), read from key "POWER" + POWER. A count of 0 or less only opens
    /// the get-more panel. Otherwise the saved P1Items string is parsed again, the used count is
    /// written into that copy, and the string is rebuilt and saved. Power 2 is spent only while
    /// drawercloser is 0, so a second revitalize during the first spends nothing.
    /// </summary>
    public void POWERINPUT(int POWER) //Powerup Main Function
    {
        int PowerValTemp= DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER" + POWER]);
        if (PowerValTemp <= 0)
        {
            GetMorePowerUps.gameObject.SetActive(true);
        }
        else
        {
            // Parses the stored "key:value; key:value" string. Example: "POWER1:2; POWER2:3" gives
            // {POWER1:"2", POWER2:"3"}. Every part needs a colon and keys must be unique, or Split
            // and ToDictionary throw.
            Dictionary<string, string> profile1 = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P1Items").Split(';').Select(p => p.Trim().Split(':')).ToDictionary(p => p[0], p => p[1]);
            // Checkpoint uses are not taken here. PowerUpCreateCheckpoint takes one only when
            // placement is allowed, and the count it saves is kept in the rebuilt string.
            if (POWER == 1) { PowerUpCreateCheckpoint(); profile1["POWER1"] = DesiPlayerPrefs.Instance.P1Items["POWER1"]; } else
            if (POWER == 2 && drawercloser == 0) { int p2= PowerValTemp - 1; DesiPlayerPrefs.Instance.P1Items["POWER2"] = (p2).ToString(); profile1["POWER2"] = (p2).ToString(); YouHaveArr[1].SetText("x" + (p2)); PowerUpRevitalize(); } else
            if (POWER == 3) { int p3 = PowerValTemp - 1; DesiPlayerPrefs.Instance.P1Items["POWER3"] = (p3).ToString(); profile1["POWER3"] = (p3).ToString(); YouHaveArr[2].SetText("x" + (p3)); PowerUpTeleport(); } else
            if (POWER == 4) { int p4 = PowerValTemp - 1; DesiPlayerPrefs.Instance.P1Items["POWER4"] = (p4).ToString(); profile1["POWER4"] = (p4).ToString(); YouHaveArr[3].SetText("x" + (p4)); PowerUpAutoAttack(); }
            // Rebuilds the "key:value; key:value" form, then drops the leading "; ". Example:
            // {POWER2:3, EvlelorCoins:800} gives "POWER2:3; EvlelorCoins:800".
            var save = profile1.Aggregate(new StringBuilder(), (a, b) => a.Append("; ").Append(b.Key).Append(":").Append(b.Value), a => a.Remove(0, 2));
            // Writes the rebuilt string to the profile file under the P1Items tag with encryption.
            // It also goes into es2dataProfiles, where the next call parses it from.
            ES2.Save(save.ToString(), "01021995.aob" + "?tag=P1Items&encrypt=true&password=YOUR_ES2_PASSWORD");
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1Items", save.ToString());
        }
    }

    /// <summary>
    /// Handles a checkpoint use. If the hero is within 2 units of any recorded checkpoint, it shows
    /// the "too close" message and spends nothing. Otherwise it takes one POWER1, saves, updates
    /// the label and starts placement. The drawer closes either way.
    /// </summary>
    public void PowerUpCreateCheckpoint()
    {
        // The first use hides the hand pointer hint and saves the PowUpG tag, so the hint is no
        // longer needed.
        if (SingletonRefrencee.Instance.OnCollEnterEvents.HandPointer.activeSelf)
        {
            SingletonRefrencee.Instance.OnCollEnterEvents.HandPointer.SetActive(false);
            DesiPlayerPrefs.Instance.es2data.Add("PowUpG", 1);
            ES2.Save("1", "P1.aob" + "?tag=PowUpG");
        }

        bool tooClose = false;
        // Checks every recorded checkpoint. Any one under 2 units away is enough.
        for (var i = 0; i < SingletonRefrencee.Instance.OnCollEnterEvents.PositionOfAllCheckpoints.Count; i++)
            if (Vector3.Distance(SingletonRefrencee.Instance.OnCollEnterEvents.PositionOfAllCheckpoints[i], Player.transform.position) < 2)
            {
                tooClose = true;
            }
        if (tooClose)
        {
            // The 3 s hide timer starts only when the message becomes visible, so repeated taps do
            // not stack hide coroutines.
            if (!TOOCLOSESmudge.activeSelf)
            {
                TOOCLOSESmudge.SetActive(true);
                StartCoroutine(DeactivateTooClose());
            }
            PowerUpDrawer();
        }
        else
        {
            // The use is taken before CreateCustomCheckPoint checks whether the hero is standing
            // still.
            int p1 = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER1"]) - 1;
            DesiPlayerPrefs.Instance.P1Items["POWER1"] = (p1).ToString();
            DesiPlayerPrefs.Instance.SaveES2ProfilesData();
            YouHaveArr[0].SetText("x" + (p1));
            // While a placement is still running, the count drops but no second placement starts.
            if (!CustomCheckPointInProgress)
            {
                CustomCheckPointInProgress = true;
                StartCoroutine(CreateCustomCheckPoint());
            }
            PowerUpDrawer();
        }
    }

    public GameObject TimerRadial;
    public GameObject DrawerArrow;
    public GameObject TeleportEngagedGO;
    public Animation TeleportEngagedAnim;

    /// <summary>
    /// Places a checkpoint only when the motor's velocity is exactly zero. It rounds the position
    /// to two decimals, for example 12.3456 becomes Round(1234.56) / 100 = 12.35, and stores it as
    /// the current checkpoint. It records the raw position for the distance test, bumps the
    /// per-scene custom count and saves this slot. Then it spawns the crystal from the pool. The
    /// checkpoint text shows even when nothing is placed. The in-progress flag clears 0.4 s later.
    /// </summary>
    IEnumerator CreateCustomCheckPoint()
    {
        if (SingletonRefrencee.Instance.PlatformerMotor2D._velocity.magnitude == 0)
        {
            float checkpointX = Mathf.Round(Player.transform.position.x * 100f) / 100f;
            float checkpointY = Mathf.Round(Player.transform.position.y * 100f) / 100f;
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.OnCollEnterEvents.cpxString, checkpointX);
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.OnCollEnterEvents.cpyString, checkpointY);

            // The unrounded position is recorded. PowerUpCreateCheckpoint uses it for its 2-unit
            // distance test.
            SingletonRefrencee.Instance.OnCollEnterEvents.PositionOfAllCheckpoints.Add(Player.transform.position);

            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            // Example: in scene "L3" with a stored count of 2, slot becomes 3 and the keys are
            // "L3CUS3cpx" and "L3CUS3cpy". With no count stored, slot becomes 1.
            string countTag = "NoOCCp" + SingletonRefrencee.Instance.SceneName;
            int slot = 0;
            if (DesiPlayerPrefs.Instance.es2data.TagExists(countTag))
            {
                slot = DesiPlayerPrefs.Instance.es2data.Load<int>(countTag) + 1;
                DesiPlayerPrefs.Instance.es2data.Add(countTag, slot);
            }
            else
            {
                DesiPlayerPrefs.Instance.es2data.Add(countTag, 1);
                slot = 1;
            }
            // Slot keys are the scene name, "CUS", slot, then "cpx" or "cpy". The stored y is
            // raised by 0.1 above the rounded position.
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.SceneName + "CUS" + slot + "cpx", checkpointX);
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.SceneName + "CUS" + slot + "cpy", checkpointY + 0.1f);
            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            // The spawned crystal is kept as CrystalSpawn and shown at the rounded x and y, at z
            // 0.
            SingletonRefrencee.Instance.OnCollEnterEvents.CrystalSpawn = SimplePool.Spawn(SingletonRefrencee.Instance.OnCollEnterEvents.CustomCheckPointGO, new Vector3(checkpointX, checkpointY, 0), Quaternion.identity);
            SingletonRefrencee.Instance.OnCollEnterEvents.CrystalSpawn.SetActive(true);
        }
        CheckpointTxtGO.SetActive(true);
        yield return SingletonRefrencee.Instance.delay0point4s;
        CustomCheckPointInProgress = false;
    }

    public GameObject CheckpointTxtGO;

    /// <summary>
    /// Set to 1 while Revitalize is pending and back to 0 inside it. It blocks a second revitalize
    /// and the power-2 branch of POWERINPUT.
    /// </summary>
    int drawercloser = 0;

    /// <summary>
    /// Starts a revitalize only when none is pending. It closes the drawer, plays the sound at 0.6
    /// volume and starts the refill.
    /// </summary>
    public void PowerUpRevitalize()
    {
        if (drawercloser == 0)
        {
            drawercloser = 1;
            PowerUpDrawer();
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.ReviatlizeSFX, 0.6f);
            }
            StartCoroutine(Revitalize());
        }
    }

    public GameObject RevitalizeGO, RevitalizeGlowGo;
    public GameObject RevitalizePSGO1, RevitalizePSGO2;
    public Animation RevitalizedAnim;
    public Animation RevitalizeGlowAnim;
    public Animation CheckpointTxtAnim;
    public ParticleSystem[] RevitalizePS;

    /// <summary>
    /// After 0.5 s, sets health and energy both to 3 + RechargeVal, for example 5 when RechargeVal
    /// is 2. Health is saved in es2data and energy is written into P1Items. The effect objects are
    /// turned on the first time; later uses replay their animations. Each particle system then
    /// emits 2 particles seven times, 0.1 s apart, 14 in all. EvlelorDamage(0) and EnergyConsume(0)
    /// run one frame apart after the refill.
    /// </summary>
    IEnumerator Revitalize()
    {
        yield return SingletonRefrencee.Instance.delay0point5s;
        SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorHealth = 3 + SingletonRefrencee.Instance.RechargeVal;
        SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy = 3 + SingletonRefrencee.Instance.RechargeVal;
        DesiPlayerPrefs.Instance.es2data.Add("EvlelorHealth", SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorHealth);
        DesiPlayerPrefs.Instance.P1Items["EvlelorEnergy"] = SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy.ToString();

        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        if (!RevitalizeGO.activeSelf)
        {
            RevitalizeGO.SetActive(true);
            RevitalizeGlowGo.SetActive(true);
            RevitalizePSGO1.SetActive(true);
            RevitalizePSGO2.SetActive(true);
        }
        else
        {
            RevitalizedAnim.Play("RevitalizedTxt"); RevitalizeGlowAnim.Play("revitalizeglow");
        }
        // The pending flag clears before the particle burst, so another revitalize can start while
        // particles are still being emitted.
        drawercloser = 0;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);

        yield return SingletonRefrencee.Instance.delay0point1s;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);

        yield return SingletonRefrencee.Instance.delay0point1s;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);

        yield return SingletonRefrencee.Instance.delay0point1s;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);

        yield return SingletonRefrencee.Instance.delay0point1s;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);

        yield return SingletonRefrencee.Instance.delay0point1s;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);

        yield return SingletonRefrencee.Instance.delay0point1s;
        RevitalizePS[0].Emit(2);
        RevitalizePS[1].Emit(2);
        SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorDamage(0);
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        SingletonRefrencee.Instance.OnCollEnterEvents.EnergyConsume(0);

    }

    /// <summary>
    /// Starts teleport mode if it is not already engaged. When the skill tree is closed, the attack
    /// button is hidden and shown again by TreeAcceptTouchDelay(0) after its delay. The radial
    /// timer is shown and the drawer arrow hidden. The drawer closes even when teleport was already
    /// engaged.
    /// </summary>
    public void PowerUpTeleport()
    {
        if (!SingletonRefrencee.Instance.PlayerController2D.teleportEngagedBool)
        {
            PowerUpMode = "Teleport";
            if (!SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
            {
                DilClickerBTN.SetActive(false);
                StartCoroutine(SingletonRefrencee.Instance.PlayerController2D.TeleportEngageDisEngage(1));
                StartCoroutine(SingletonRefrencee.Instance.CameraTracksPlayer.TreeAcceptTouchDelay(0));
            }
            TimerRadial.SetActive(true);
            TimerRadialAnim.Play("TimerFadeOut");
            // The speed is set after Play, so the timer clip runs backward. TeleportDisengage and
            // AutoAttackDisengage later play it forward from time 0.
            TimerRadialAnim["TimerFadeOut"].speed = -1;
            DrawerArrow.SetActive(false);
            // The first use activates the banner. Later uses replay its animation on the object
            // that is already active.
            if (!TeleportEngagedGO.activeSelf)
            {
                TeleportEngagedGO.SetActive(true);
            }
            else
            {
                TeleportEngagedAnim.Play("TeleportEngaged");
            }
        }
        PowerUpDrawer();
    }

    /// <summary>
    /// Ends teleport. It plays the timer clip forward, starts the player's disengage, and after 0.5
    /// s shows the drawer arrow with its entry animation and hides the timer.
    /// </summary>
    public IEnumerator TeleportDisengage()
    {
        TimerRadialAnim["TimerFadeOut"].speed = 1;
        TimerRadialAnim["TimerFadeOut"].time = 0;
        TimerRadialAnim.Play("TimerFadeOut");
        StartCoroutine(SingletonRefrencee.Instance.PlayerController2D.TeleportEngageDisEngage(0));
        yield return SingletonRefrencee.Instance.delay0point5s;
        DrawerArrow.SetActive(true);
        PowerUpDrawerAnim.Play("DrawerArrowEntry");
        TimerRadial.SetActive(false);
    }

    /// <summary>
    /// Ends auto-attack the same way. It also stops the attack and moves the effect object, hidden,
    /// back under the player's parent so it stops following the hero.
    /// </summary>
    public IEnumerator AutoAttackDisengage()
    {
        TimerRadialAnim["TimerFadeOut"].speed = 1;
        TimerRadialAnim["TimerFadeOut"].time = 0;
        TimerRadialAnim.Play("TimerFadeOut");
        SingletonRefrencee.Instance.AutoAttackTriggerEnter.AutoAttackStopper();
        AutoAttackChingaari.SetActive(false);
        AutoAttackChingaari.transform.parent = SingletonRefrencee.Instance.Player.transform.parent;
        yield return SingletonRefrencee.Instance.delay0point5s;
        DrawerArrow.SetActive(true);
        PowerUpDrawerAnim.Play("DrawerArrowEntry");
        TimerRadial.SetActive(false);
    }

    public GameObject AutoAttackChingaari;
    /// <summary>
    /// Set in Awake from TimerRadial's Animation component.
    /// </summary>
    private Animation TimerRadialAnim;
    [HideInInspector]
    public string PowerUpMode;
    /// <summary>
    /// Handle of the running TruerFalser, so PowerUpDrawer can stop it.
    /// </summary>
    private Coroutine TempCoPower;

    /// <summary>
    /// Starts auto-attack. The effect object is parented to the player at local (0, 0, 0) with
    /// scale 1 so it follows the hero. The radial timer shows and the drawer arrow hides, as for
    /// teleport. Nothing here checks whether auto-attack is already running.
    /// </summary>
    public void PowerUpAutoAttack()
    {
        PowerUpMode = "AutoAttack";
        SingletonRefrencee.Instance.AutoAttackTriggerEnter.AutoAttackStarter();
        AutoAttackChingaari.transform.parent = SingletonRefrencee.Instance.Player.transform;
        Vector3 TempChingaarivecxyz = new Vector3(0, 0, 0);
        AutoAttackChingaari.transform.localPosition = TempChingaarivecxyz;
        TempChingaarivecxyz.x = 1; TempChingaarivecxyz.y = 1; TempChingaarivecxyz.z = 1;
        AutoAttackChingaari.transform.localScale = TempChingaarivecxyz;
        AutoAttackChingaari.SetActive(true);

        TimerRadial.SetActive(true);
        TimerRadialAnim.Play("TimerFadeOut");
        TimerRadialAnim["TimerFadeOut"].speed = -1;
        DrawerArrow.SetActive(false);

        PowerUpDrawer();
    }

    /// <summary>
    /// Marks the drawer as fully opened 1 s after the open, for the close branch of PowerUpDrawer.
    /// </summary>
    private IEnumerator TruerFalser()
    {
        yield return SingletonRefrencee.Instance.delay1s;
        resetPowerDrawerBool = true;
    }
    /// <summary>
    /// Sets up the level from SingletonRefrencee.Instance.SceneName before any Start runs. Mini
    /// scenes lose their level UI and use a fixed music loop. Other scenes pick theme music and
    /// ambience by number. Every scene then gets its labels and camera bounds. Camera,
    /// TimerRadialAnim and Unlockables are also set here, and later code relies on them.
    /// </summary>
    private void Awake()
    {
        if (SingletonRefrencee.Instance.SceneName.Contains("MINI"))
        {
            // Keeps child 0 and destroys the rest. Destroy is deferred until the end of the frame,
            // so childCount does not shrink while the loop runs.
            for (int i = 1; i < Canvas2.transform.childCount; i++) //Destroy LevelInfo of previous
            {
                Destroy(Canvas2.transform.GetChild(i).gameObject);
            }
            Destroy(Dil);
            Destroy(SingletonRefrencee.Instance.LevelNameGO);
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MUSIC"))
            {
                CameraAudioSource.clip = Resources.Load<AudioClip>("Sounds/mission_begins_minimum_loop");
                CameraAudioSource.Play();
            }
        }
        else
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MUSIC"))
            {
                // Takes the level number between "L" and the first "a". Example: "L3a" splits to
                // "3a" and then "3", which loads clips from "Sounds/L3Theme". At least one clip
                // must be found there, since element 0 is read.
                string RefinedSceneName = SingletonRefrencee.Instance.SceneName.Split('L')[1].Split('a')[0];
                UnityEngine.Object[] MusicClips = Resources.LoadAll("Sounds/L" + RefinedSceneName + "Theme", typeof(AudioClip));
                CameraAudioSource.clip = (AudioClip)MusicClips[0];
                if (SingletonRefrencee.Instance.SceneName == "L9" || SingletonRefrencee.Instance.SceneName == "L9a" || SingletonRefrencee.Instance.SceneName == "L5" || SingletonRefrencee.Instance.SceneName == "L5a")
                {
                    CameraAudioSource.volume = 0.7f;
                }
                CameraAudioSource.Play();
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                // L2, L4 and L8 use night ambience at 0.28 volume. L3, L9 and L5 get their own
                // clip at the source's existing volume. Every other scene gets jungle ambience at
                // 0.4.
                if (SingletonRefrencee.Instance.SceneName == "L2" || SingletonRefrencee.Instance.SceneName == "L2a" || SingletonRefrencee.Instance.SceneName == "L4" || SingletonRefrencee.Instance.SceneName == "L4a" || SingletonRefrencee.Instance.SceneName == "L8" || SingletonRefrencee.Instance.SceneName == "L8a")
                {
                    JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/NightAmbience");
                    JungleAmbience.volume = 0.28f;
                }
                else if (SingletonRefrencee.Instance.SceneName == "L3" || SingletonRefrencee.Instance.SceneName == "L3a")
                {
                    JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/WaterAmbience");
                }
                else if (SingletonRefrencee.Instance.SceneName == "L9" || SingletonRefrencee.Instance.SceneName == "L9a")
                {
                    JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/caveambience");
                }
                else if (SingletonRefrencee.Instance.SceneName == "L5" || SingletonRefrencee.Instance.SceneName == "L5a")
                {
                    JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/l5woodambience");
                }
                else
                {
                    JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/JungleAmbience");
                    JungleAmbience.volume = 0.4f;
                }
                JungleAmbience.enabled = true;
                JungleAmbience.Play();
            }
        }
        Camera = SingletonRefrencee.Instance.Camera;

        TimerRadialAnim = TimerRadial.GetComponent<Animation>();
        this.Unlockables = Camera.GetComponent<Unlockables>();
        LevelNameText.font = LanguageManager.Instance.FontInUse;
        CHAPNAME.font = LanguageManager.Instance.FontInUse;
        // Each level and its "a" variant share a name and boss label but have their own chapter
        // title and bounds. Example: in L1, once the hero's x passes 274.02, the camera x holds at
        // 274.02.
        if (SingletonRefrencee.Instance.SceneName == "L1" || SingletonRefrencee.Instance.SceneName == "L1a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L1"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATTREANT"));
            if (SingletonRefrencee.Instance.SceneName == "L1")
            {
                leftBound = -21.03f; rightBound = 274.02f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP1"));
            }
            else
            {
                leftBound = 10.86f; rightBound = 298.8f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP2"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L2" || SingletonRefrencee.Instance.SceneName == "L2a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L2"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATSPIDER"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L2")
            {
                leftBound = -18.86f; rightBound = 310.9f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP3"));
            }
            else
            {
                leftBound = 36.2f; rightBound = 326.3f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP4"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L3" || SingletonRefrencee.Instance.SceneName == "L3a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L3"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATROCKGUARD"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L3")
            {
                leftBound = -18.2f; rightBound = 272f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP5"));
            }
            else
            {
                leftBound = -89.6f; rightBound = 197f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP6"));
            }
            // L3 scenes add a disabled low-pass filter to this object's grandparent and store it
            // on OnCollEnterEvents.
            SingletonRefrencee.Instance.OnCollEnterEvents.lowpass = transform.parent.parent.gameObject.AddComponent<AudioLowPassFilter>();
            SingletonRefrencee.Instance.OnCollEnterEvents.lowpass.cutoffFrequency = 3000;
            SingletonRefrencee.Instance.OnCollEnterEvents.lowpass.lowpassResonanceQ = 2f;
            SingletonRefrencee.Instance.OnCollEnterEvents.lowpass.enabled = false;
        }
        else if (SingletonRefrencee.Instance.SceneName == "L4" || SingletonRefrencee.Instance.SceneName == "L4a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L4"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATORCSHAMAN"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L4")
            {
                leftBound = -46.8f; rightBound = 20f; //L4
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP7"));
            }
            else
            {
                leftBound = -80f; rightBound = 30f; //L4a
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP8"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L5" || SingletonRefrencee.Instance.SceneName == "L5a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L5"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATFIREDEMON"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L5")
            {
                leftBound = 50f; rightBound = 350f; //L5
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP9"));
            }
            else
            {
                leftBound = 69.2f; rightBound = 348.58f; //L5a
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP10"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L6" || SingletonRefrencee.Instance.SceneName == "L6a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L6"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATORCSHAMAN"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L6")
            {
                leftBound = -30f; rightBound = 265.1f; //L6
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP11"));
            }
            else
            {
                leftBound = 11.41f; rightBound = 296.6f; //L6a
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP12"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L7" || SingletonRefrencee.Instance.SceneName == "L7a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L7"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATTREANT"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L7")
            {
                leftBound = -18.93f; rightBound = 251f; //l7
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP13"));
            }
            else
            {
                leftBound = 61.33f; rightBound = 250f; //l7a
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP14"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L8" || SingletonRefrencee.Instance.SceneName == "L8a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L8"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATROCKGUARD"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L8")
            {
                leftBound = -165.9f; rightBound = -88f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP15"));
            }
            else
            {
                leftBound = -127.6f; rightBound = -33.4f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP16"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName == "L9" || SingletonRefrencee.Instance.SceneName == "L9a")
        {
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L9"));
            DefeatBossName.SetText(LanguageManager.Instance.LMan.getString("DEFEATFIREDEMON"));
            Camera.backgroundColor = new Color(0, 0, 0);
            if (SingletonRefrencee.Instance.SceneName == "L9")
            {
                leftBound = -17.3f; rightBound = 230.3f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP17"));
            }
            else
            {
                leftBound = -25.3f; rightBound = 216f;
                CHAPNAME.SetText(LanguageManager.Instance.LMan.getString("CHAP18"));
            }
        }
        else if (SingletonRefrencee.Instance.SceneName.Contains("MINI"))
        {
            // Infinite bounds in mini scenes keep FixedUpdate on its in-bounds branch.
            leftBound = Mathf.NegativeInfinity;
            rightBound = Mathf.Infinity;
            Camera.backgroundColor = new Color(0, 0, 0);
        }

        // CameraAnim comes from the camera's parent. FixedUpdate reads its enabled flag, so this
        // must run before the first physics step.
        CameraAnim = Camera.transform.parent.GetComponent<Animator>();
        DilAnim = SingletonRefrencee.Instance.OnCollEnterEvents.Dil.GetComponent<Animator>();
        // Both text fields are cleared after use here. No code after Awake may read them.
        LevelNameText = null; CHAPNAME = null;
    }


    /// <summary>
    /// When the field of view is above this, and the player is not pressing, CameraAnim is off and
    /// entranceAfterVector is set, FixedUpdate eases it toward 36. The easing stops once it reaches
    /// 38 or less, so this path never gets to 36.
    /// </summary>
    public float range = 38;
    [HideInInspector]
    public bool tracking = true;

    /// <summary>
    /// Switched between 0.3 and 0.2 by the hero's speed in FixedUpdate.
    /// </summary>
    private float smoothDampSmoothTime = 0.3f;
    /// <summary>
    /// SmoothDamp's running velocity. It must persist between physics steps for the damping to stay
    /// smooth.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    /// <summary>
    /// -1 while the drawer is closed, 1 while it is open.
    /// </summary>
    int TruerFalserBool = -1;
    float yPOSCamera = 0.48f;

    [Header("LevelNameText")]
    [Space]
    public TextMeshProUGUI LevelNameText;
    [Header("LevelNameText")]
    [Space]
    public TextMeshProUGUI CHAPNAME;
    [Header("MiniLevelDisableGO")]
    public GameObject Canvas2;

    [Header("MiniLevelDisableGO")]
    public GameObject Dil;

    private Vector3 point, delta, destination;
    /// <summary>
    /// Stays 0 and 0 for a scene name that no Awake branch matches. The in-bounds test can then
    /// never pass, and the camera x holds at 0.
    /// </summary>
    private float leftBound, rightBound;
    private GameObject Player;
    private Camera Camera;
    public GameObject playerRoundWhite;
    public GameObject cartoonBodySlam;
    public GameObject SkillTree;
    public Animation PowerUpDrawerAnim;
    private bool resetPowerDrawerBool;
    public GameObject[] PowerUpDrawerPS;

    /// <summary>
    /// The hero starts invisible (skeleton alpha 0) until PlayerLoadDelayIE shows it. It also fills
    /// the coin, count and price labels from saved data.
    /// </summary>
    private void Start()
    {
        Player = SingletonRefrencee.Instance.Player;
        SkeletonAnimation = SingletonRefrencee.Instance.SkeletonAnimation;
        SkeletonAnimation.skeleton.A = 0;
        PlayerController2D = SingletonRefrencee.Instance.PlayerController2D;
        StartCoroutine(PlayerLoadDelayIE());
        PauseAnimCache = PAUSEMENU.GetComponent<Animator>();
        // viewportAnchor is the viewport point the camera keeps the hero on: (0.5, 0.48).
        viewportAnchor.y = yPOSCamera; viewportAnchor.x = 0.5f;
        CoinsText1.text = DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"];
        UpdateYouHave();
        // Price label index 0 to 3 matches PROD37 to PROD40, the same order BuyPowerUps uses.
        PricesPowerUps[0].SetText(DesiPlayerPrefs.Instance.Prices["PROD37"]);
        PricesPowerUps[1].SetText(DesiPlayerPrefs.Instance.Prices["PROD38"]);
        PricesPowerUps[2].SetText(DesiPlayerPrefs.Instance.Prices["PROD39"]);
        PricesPowerUps[3].SetText(DesiPlayerPrefs.Instance.Prices["PROD40"]);

        if(LanguageManager.Instance.currentLang== "Japanese")
        {
            Dash1.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
            Dash2.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
        }
    }

    /// <summary>
    /// Waits 5 s of scaled time, then starts SquirkleEnter on OnCollEnterEvents.
    /// </summary>
    IEnumerator ENDSCREEN()
    {
        yield return new WaitForSeconds(5);
        StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.SquirkleEnter());
    }

    /// <summary>
    /// 0 by default and 1 in mini scenes, so the hero appears 1 s later there.
    /// </summary>
    float playerLoadDelay;
    private PlayerController2D PlayerController2D;
    /// <summary>
    /// Shows the hero with an entrance effect. After the load delay plus 1 s, a white circle is
    /// parented to the hero and the skeleton is made visible. A body-slam sprite shows 0.7 s later
    /// at the hero's local position for 0.3 s. Then both hide and the circle goes back under the
    /// hero's parent.
    /// </summary>
    private IEnumerator PlayerLoadDelayIE()
    {
        if (SingletonRefrencee.Instance.SceneName.IndexOf("MINI") > -1) { playerLoadDelay = 1; }
        yield return new WaitForSeconds(playerLoadDelay);
        yield return SingletonRefrencee.Instance.delay1s;
        playerRoundWhite.transform.parent = SingletonRefrencee.Instance.Player.transform;
        Vector3 roundWhiteVector = new Vector3(0.11f, -0.18f, -1);
        playerRoundWhite.transform.localPosition = roundWhiteVector;
        // Only x and y change, so the scale is (0.7, 0.7, -1), with z kept from the position
        // vector.
        roundWhiteVector.x = 0.7f; roundWhiteVector.y = 0.7f;
        playerRoundWhite.transform.localScale = roundWhiteVector;
        playerRoundWhite.SetActive(true);
        SkeletonAnimation.skeleton.A = 1;
        yield return SingletonRefrencee.Instance.delay0point7s;
        cartoonBodySlam.transform.localPosition = SingletonRefrencee.Instance.Player.transform.localPosition;
        cartoonBodySlam.SetActive(true);
        yield return SingletonRefrencee.Instance.delay0point3s;
        cartoonBodySlam.SetActive(false);
        playerRoundWhite.SetActive(false);
        playerRoundWhite.transform.parent = SingletonRefrencee.Instance.Player.transform.parent;
    }

    public AudioSource CameraAudioSource;
    public AudioSource JungleAmbience;
    public TextMeshProUGUI DefeatBossName;
    [HideInInspector]
    public bool VectorTUT;
    public GameObject VectorTUTGO;

    /// <summary>
    /// Opens the pause menu. It stops any pending PauseCoro or PauseDeactivate, since both share
    /// tempCoroPause, logs a "Paused" analytics event and starts PauseCoro.
    /// </summary>
    public void Pause()
    {
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.ButtonClickSFX, 1f);
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Wind4, 0.25f);
        }
        if (tempCoroPause != null)
            StopCoroutine(tempCoroPause);
        FirebaseAnalytics.LogEvent("Paused", "Paused", (string)null);
        tempCoroPause = StartCoroutine(PauseCoro());
    }

    public float slingshoty;
    public float slingshotx;
    public void CloseVectTut()
    {
        VectorTUTGO.GetComponent<Animation>().Play("VectorTutOut");
        VectorTUT = false;
    }

    /// <summary>
    /// Fills both "you have" label sets from P1Items. The loop counts from 1 so "POWER" + i matches
    /// the power numbers, and index i - 1 is used for the arrays. YouHaveArr2 must be at least as
    /// long as YouHaveArr.
    /// </summary>
    public void UpdateYouHave()
    {
        for (int i = 1; i <= YouHaveArr.Length; i++)
        {
            YouHaveArr[i - 1].font = LanguageManager.Instance.FontInUse;
            YouHaveArr2[i - 1].font = LanguageManager.Instance.FontInUse;
            YouHaveArr[i - 1].SetText("x" + DesiPlayerPrefs.Instance.P1Items["POWER" + i]);
            YouHaveArr2[i - 1].SetText(LanguageManager.Instance.LMan.getString("YOUHAVE") + " " + DesiPlayerPrefs.Instance.P1Items["POWER" + i]);
        }
    }

    public GameObject PAUSEMENU;

    [HideInInspector]
    public Animator PauseAnimCache;

    public bool PausedWindow;

    public TextMeshProUGUI[] YouHaveArr;//= 1 POWERUP COUNT number to the every time powerup collected and destroyed
    /// <summary>
    /// Labels with the localized "YOUHAVE" text plus the count, in the same order as YouHaveArr.
    /// </summary>
    public TextMeshProUGUI[] YouHaveArr2;


    Coroutine tempCoroPause;
    /// <summary>
    /// Hides the in-game overlay and pause button and plays the menu animation. After a frame it
    /// sets Paused and fades the controls to 0.05, or to 0 while teleport is engaged, over 0.2 s
    /// with input off. Joystick controls take priority over physical controls. Time stops only
    /// after two more short waits, so these fades start first. Then it may show an interstitial,
    /// unload unused assets and collect garbage.
    /// </summary>
    IEnumerator PauseCoro()
    {
        SingletonRefrencee.Instance.OnCollEnterEvents.CanvasGroupAnim.alpha = 0;
        SingletonRefrencee.Instance.OnCollEnterEvents.CanvasGroupAnim.interactable = false;
        SingletonRefrencee.Instance.OnCollEnterEvents.CanvasGroupAnim.blocksRaycasts = false;

        PauseButton.SetActive(false);
        PausedWindow = true;
        PAUSEMENU.SetActive(true);
        PauseAnimCache.Play("PauseAnim");
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        SingletonRefrencee.Instance.Paused = true;
        if (SingletonRefrencee.Instance.CanvasGroupJoy != null)
        {
            if (SingletonRefrencee.Instance.PlayerController2D.teleportEngagedBool) { SingletonRefrencee.Instance.ControlsFadeIn.target = 0f; } else { SingletonRefrencee.Instance.ControlsFadeIn.target = 0.05f; }
            if (SingletonRefrencee.Instance.CanvasGroupJoy.interactable)
            {
                SingletonRefrencee.Instance.CanvasGroupJoy.interactable = false;
                SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = false;
            }
            if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
            if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f; }
        }
        else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
        {
            if (SingletonRefrencee.Instance.PlayerController2D.teleportEngagedBool) { SingletonRefrencee.Instance.ControlsFadeIn.target = 0f; } else { SingletonRefrencee.Instance.ControlsFadeIn.target = 0.05f; }
            if (SingletonRefrencee.Instance.CanvasGroupPhy.interactable)
            {
                SingletonRefrencee.Instance.CanvasGroupPhy.interactable = false;
                SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = false;
            }
            if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
            if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f; }
        }
        yield return SingletonRefrencee.Instance.delay0point25s;
        yield return SingletonRefrencee.Instance.delay0point1s;
        Time.timeScale = 0;
        // The interstitial is shown only when no PREMIUM tag is saved in the profile data.
        if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"))
        {
            DesiPlayerPrefs.Instance.ShowInterstitial();
        }
        Resources.UnloadUnusedAssets(); System.GC.Collect();
    }

    /// <summary>
    /// Shows a native alert with send-email and cancel buttons. The handler is attached just before
    /// and removes itself on the first click.
    /// </summary>
    public void Help()
    {
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
        Prime31.EtceteraAndroid.showAlert(LanguageManager.Instance.LMan.getString("HELP"), LanguageManager.Instance.LMan.getString("MAILSUPPORT"), LanguageManager.Instance.LMan.getString("SENDEMAIL"), LanguageManager.Instance.LMan.getString("CANCEL"));
    }

    /// <summary>
    /// Identifies the button by its text, so the label must equal the localized SENDEMAIL string. A
    /// null result does nothing.
    /// </summary>
    void alertButtonClickedEvent(string obj)
    {
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
        switch (obj)
        {
            case null: break;
            default:
                if (obj == LanguageManager.Instance.LMan.getString("SENDEMAIL"))
                {
                    // Opens a mailto link with an empty subject and body, after logging a
                    // help-click event.
                    string sendTo = "support@game-help.example";
                    string subject = MyEscapeURL("");
                    string body = MyEscapeURL("");
                    FirebaseAnalytics.LogEvent("PauseHelpClick", sendTo, sendTo);
                    Application.OpenURL("mailto:" + sendTo + "?subject=" + subject + "&body=" + body);
                }
                break;
        }
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// Closes the pause menu and sets the time scale to 1.04. Paused clears only when the skill
    /// tree is closed, because the open tree keeps the game paused.
    /// </summary>
    public void Resume()
    {
        SingletonRefrencee.Instance.OnCollEnterEvents.CanvasFadeAnim.Play("CanvasFadeInTree");
        PauseButton.SetActive(true);
        PauseAnimCache.Play("ReversePause");
        Time.timeScale = 1.04f;
        PausedWindow = false;
        if (!treeShow) SingletonRefrencee.Instance.Paused = false;
        // A PauseCoro still waiting to stop time is stopped, so it cannot pause the game again.
        if (tempCoroPause != null)
            StopCoroutine(tempCoroPause);
        tempCoroPause = StartCoroutine(PauseDeactivate());
    }

    /// <summary>
    /// After 0.3 s, unless teleport is engaged, fades the controls back to 1 and turns input on
    /// again. After another 0.5 s it hides the menu and clears tempCoroPause.
    /// </summary>
    public IEnumerator PauseDeactivate()
    {
        yield return SingletonRefrencee.Instance.delay0point3s;
        if (!SingletonRefrencee.Instance.PlayerController2D.teleportEngagedBool)
        {
            if (SingletonRefrencee.Instance.CanvasGroupJoy != null)
            {
                SingletonRefrencee.Instance.ControlsFadeIn.target = 1f;
                if (!SingletonRefrencee.Instance.CanvasGroupJoy.interactable)
                {
                    SingletonRefrencee.Instance.CanvasGroupJoy.interactable = true;
                    SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = true;
                }
                if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
                if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f; }
            }
            else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
            {
                SingletonRefrencee.Instance.ControlsFadeIn.target = 1f;
                if (!SingletonRefrencee.Instance.CanvasGroupPhy.interactable)
                {
                    SingletonRefrencee.Instance.CanvasGroupPhy.interactable = true;
                    SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = true;
                }
                if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
                if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f; }
            }
        }

        yield return SingletonRefrencee.Instance.delay0point5s;
        if (PAUSEMENU.activeSelf)
        {
            PAUSEMENU.SetActive(false);
        }
        tempCoroPause = null;
    }
    [HideInInspector]
    public Animator CameraAnim;

    public bool once;

    /// <summary>
    /// viewportAnchor is the screen point the camera keeps the hero on. temp2 is scratch space for
    /// the clamped destination.
    /// </summary>
    private Vector3 viewportAnchor, temp2;
    public GameObject PauseButton;
    private Spine.Unity.SkeletonAnimation SkeletonAnimation;

    public TextMeshProUGUI[] PricesFetchCoins;

    public TextMeshProUGUI[] PricesPowerUps;

    [HideInInspector]
    public bool entranceAfterVector;

    /// <summary>
    /// 0 means no cap. Any other value holds the camera's y there until the hero's y drops to it or
    /// below, then resets to 0. Because 0 means unset, a cap at exactly y 0 cannot be stored.
    /// </summary>
    [HideInInspector]
    public float upperLimitY;

    [HideInInspector]
    public Animator DilAnim;

    public GameObject SmudgeOverlay;
    public GameObject DilClickerBTN;
    /// <summary>
    /// Runs the camera follow and the Escape shortcut each physics step. Escape, with the tree open
    /// and its guide done, closes the skill menu if it is open and otherwise closes the tree.
    /// </summary>
    private void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && treeShow && SingletonRefrencee.Instance.OnCollEnterEvents.TreeGuideDone)
        {
            if (!Unlockables.SkillTreeWindowOpen)
            {
                DilClick();
            }
            else if (Unlockables.SkillTreeWindowOpen)
            {
                Unlockables.CloseSkillUIMenu();
            }
        }
        // While paused, the camera neither zooms nor follows.
        if (!SingletonRefrencee.Instance.Paused)
        {
            if (!PlayerController2D.playerMouseDownBool && Camera.fieldOfView > range && !CameraAnim.enabled && entranceAfterVector)
            {
                Camera.fieldOfView = Mathf.Lerp(Camera.fieldOfView, 36f, Time.smoothDeltaTime * 3f); ;
            }
            if (Player && tracking)
            {
                // Only point.z is used. It puts the anchor at the hero's depth, so
                // ViewportToWorldPoint gives a point on the hero's plane. delta is then how far
                // the camera must move to put the hero at (0.5, 0.48).
                point = Camera.WorldToViewportPoint(Player.transform.position);
                viewportAnchor.z = point.z;
                delta = (Player.transform.position - Camera.ViewportToWorldPoint(viewportAnchor));
                // Strict bounds: a hero exactly on a bound takes the out-of-bounds branch with its
                // x unchanged.
                if (Player.transform.position.x > leftBound && Player.transform.position.x < rightBound)
                {
                    if (upperLimitY == 0)
                    {
                        destination = transform.position + delta;
                        // z is forced to -12 while the hero moves sideways and to -10 at rest,
                        // replacing the followed z. The out-of-bounds branches keep the followed z
                        // instead.
                        if (SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement != 0) { destination.z = -12; } else { destination.z = -10; }
                    }
                    else
                    {
                        temp2.x = transform.position.x + delta.x;
                        temp2.y = upperLimitY;
                        temp2.z = transform.position.z + delta.z;
                        destination = temp2;
                        if (SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement != 0) { destination.z = -12; } else { destination.z = -10; }
                        if (Player.transform.position.y <= upperLimitY)
                        {
                            upperLimitY = 0;
                        }
                    }
                }
                else
                {
                    // Outside the bounds, x is pinned to the bound that was crossed and y still
                    // follows. Example: with rightBound 274.02 and the hero at x 280, the camera x
                    // targets 274.02.
                    if (upperLimitY == 0)
                    {
                        if (Player.transform.position.x < leftBound)
                        {
                            temp2.x = leftBound;
                            temp2.y = transform.position.y + delta.y;
                            temp2.z = transform.position.z + delta.z;
                            destination = temp2;
                        }
                        else if (Player.transform.position.x > rightBound)
                        {
                            temp2.x = rightBound;
                            temp2.y = transform.position.y + delta.y;
                            temp2.z = transform.position.z + delta.z;
                            destination = temp2;
                        }
                        else
                        {
                            temp2.x = transform.position.x;
                            temp2.y = transform.position.y + delta.y;
                            temp2.z = transform.position.z + delta.z;
                            destination = temp2;
                        }
                    }
                    else
                    {
                        if (Player.transform.position.x < leftBound)
                        {
                            temp2.x = leftBound;
                            temp2.y = upperLimitY;
                            temp2.z = transform.position.z + delta.z;
                            destination = temp2;
                        }
                        else if (Player.transform.position.x > rightBound)
                        {
                            temp2.x = rightBound;
                            temp2.y = upperLimitY;
                            temp2.z = transform.position.z + delta.z;
                            destination = temp2;
                        }
                        else
                        {
                            temp2.x = transform.position.x;
                            temp2.y = upperLimitY;
                            temp2.z = transform.position.z + delta.z;
                            destination = temp2;
                        }
                    }
                }
                // Above 9 units per second on either axis, smooth time drops to 0.2 so the camera
                // keeps up. Otherwise it is 0.3.
                if (Mathf.Abs(SingletonRefrencee.Instance.PlatformerMotor2D._velocity.x) > 9f || Mathf.Abs(SingletonRefrencee.Instance.PlatformerMotor2D._velocity.y) > 9f)
                {
                    if (smoothDampSmoothTime != 0.2f)
                    {
                        smoothDampSmoothTime = 0.2f;
                       
                    }
                }
                else
                {
                    if (smoothDampSmoothTime != 0.3f)
                    {
                        smoothDampSmoothTime = 0.3f;
                        
                    }
                }
                // Uses smoothDeltaTime and no speed cap. velocity carries over from the last step.
                transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, smoothDampSmoothTime, Mathf.Infinity, Time.smoothDeltaTime);
            }
        }
    }

    /// <summary>
    /// True while the skill tree is open. TreeAcceptTouchDelay(1) clears it 0.1 s after closing
    /// begins.
    /// </summary>
    [HideInInspector]
    public bool treeShow;
    private Unlockables Unlockables;

    /// <summary>
    /// Handles the attack and tree button. The first press saves QGAttac and removes the attack
    /// guide. Then the press attacks, or closes the tree if it is open. It does nothing while the
    /// button is hidden.
    /// </summary>
    public void DilClicker()
    {
        if (DilClickerBTN.activeSelf)
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("QGAttac"))
            {
                DesiPlayerPrefs.Instance.es2data.Add("QGAttac", 1);
                if (SingletonRefrencee.Instance.OnCollEnterEvents.AttackGuideAnim != null)
                {
                    Destroy(SingletonRefrencee.Instance.OnCollEnterEvents.AttackGuideAnim.gameObject);
                }
            }
            if (!treeShow)
            {
                SingletonRefrencee.Instance.AutoAttackTriggerEnter.Attack();
            }
            else
            {
                DilClick();
            }
        }
    }

    /// <summary>
    /// Opens or closes the skill tree. It does nothing before the tree quest has started this
    /// session or been saved, or while the button is hidden. The button is hidden at once so
    /// repeated taps are ignored until a TreeAcceptTouchDelay shows it again.
    /// </summary>
    public void DilClick()
    {
        if (!SingletonRefrencee.Instance.OnCollEnterEvents.QGTreeStarted && !DesiPlayerPrefs.Instance.es2data.TagExists("QGTree"))
        {
            return;
        }

        if (DilClickerBTN.activeSelf)
        {
            if (tempCo != null)
                StopCoroutine(tempCo);
            DilClickerBTN.SetActive(false);
            GetComponent<Unlockables>().SkillInfoUIAnim.gameObject.SetActive(false);
            if (!treeShow)
            {
                // A pending gems popup hide is cancelled and the popup slides back before the tree
                // opens.
                if (SingletonRefrencee.Instance.OnCollEnterEvents.tempGemsHideCoro != null)
                {
                    SingletonRefrencee.Instance.OnCollEnterEvents.GemsValShow.Play("GEMSVALSlideRev"); StopCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.tempGemsHideCoro);
                    SingletonRefrencee.Instance.OnCollEnterEvents.tempGemsHideCoro = null;
                }

                if (!SingletonRefrencee.Instance.OnCollEnterEvents.dead)
                {
                    if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                    {
                        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeOpenSFX, 0.75f);
                    }
                    // Opening moves the button and places the tree as the first child of Dil at
                    // scale 9.7. It then pauses the game, fades the overlay and the controls to 0
                    // over 0.15 s, and sets treeShow.
                    DilClickerBTN.transform.localPosition = new Vector3(0, -179.15f, -27.7551f);
                    SkillTree.transform.SetParent(Dil.transform);
                    SkillTree.transform.SetAsFirstSibling();
                    SkillTree.transform.localScale = new Vector3(9.7f, 9.7f, 1);
                    SingletonRefrencee.Instance.Paused = true;
                    SingletonRefrencee.Instance.OnCollEnterEvents.CanvasFadeAnim.Play("OverlayCanvasFadeOut");
                    DilAnim.SetTrigger("SkillTreeOpen");
                    if (SingletonRefrencee.Instance.CanvasGroupJoy != null)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.target = 0f;
                        if (SingletonRefrencee.Instance.CanvasGroupJoy.interactable)
                        {
                            SingletonRefrencee.Instance.CanvasGroupJoy.interactable = false;
                            SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = false;
                        }
                        if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
                        if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.15f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.15f; }
                    }
                    else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.target = 0f;
                        if (SingletonRefrencee.Instance.CanvasGroupPhy.interactable)
                        {
                            SingletonRefrencee.Instance.CanvasGroupPhy.interactable = false;
                            SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = false;
                        }
                        if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
                        if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.15f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.15f; }
                    }
                    SkillTree.SetActive(true);
                    treeShow = true;
                    // Before the guide is done, the button is hidden and the guide moves to step
                    // "2". TreeAcceptTouchDelay(0), started below, still shows the button after
                    // 0.35 s.
                    if (!SingletonRefrencee.Instance.OnCollEnterEvents.TreeGuideDone)
                    {
                        DilClickerBTN.SetActive(false);
                        SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.SetTrigger("2");
                    }
                }
                // Starts even when the hero is dead and the tree was not opened, so the button
                // comes back either way.
                tempCo = StartCoroutine(TreeAcceptTouchDelay(0));
            }
            else
            {
                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                {
                    DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeOpenSFX, 1f);
                }
                DilClickerBTN.transform.localPosition = new Vector3(0, -213.8f, -27.7551f);

                // Once the guide is done, closing unpauses the game. It starts the timed hide and
                // control restore, and shows the vector tutorial if it was requested.
                if (SingletonRefrencee.Instance.OnCollEnterEvents.TreeGuideDone)
                {
                    SingletonRefrencee.Instance.Paused = false;
                    SmudgeOverlay.SetActive(true);
                    StartCoroutine(SkillTreeDeactivate());
                    DilAnim.SetTrigger("SkillTreeClose");
                    if (VectorTUT)
                    {
                        VectorTUTGO.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = Resources.LoadAsync<Sprite>("Images/Shared/VectorTUT").asset as Sprite;
                        VectorTUTGO.SetActive(true);
                    }
                    SingletonRefrencee.Instance.OnCollEnterEvents.CanvasFadeAnim.Play("OverlayCanvasFadeIn");
                    tempCo = StartCoroutine(TreeAcceptTouchDelay(1));
                }
                else
                {
                    // During the guide, the tree closes only on guide state "6". That marks the
                    // guide done, moves it to step "7" and then destroys it.
                    if (SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.GetCurrentAnimatorStateInfo(0).IsName("6"))
                    {
                        SingletonRefrencee.Instance.OnCollEnterEvents.TreeGuideDone = true;
                        SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.SetTrigger("7");
                        StartCoroutine(SkillTreeGuideDestroy());
                        SingletonRefrencee.Instance.OnCollEnterEvents.CanvasFadeAnim.Play("OverlayCanvasFadeIn");
                        SingletonRefrencee.Instance.Paused = false;
                        SmudgeOverlay.SetActive(true);
                        StartCoroutine(SkillTreeDeactivate());
                        DilAnim.SetTrigger("SkillTreeClose");
                        tempCo = StartCoroutine(TreeAcceptTouchDelay(1));
                    }
                }
            }
        }
    }

    Coroutine tempCo;

    /// <summary>
    /// In control scheme 1, shows the gesture guide with only the double-jump hint and makes it
    /// accept input. After 1 s it destroys the skill-tree guide canvas.
    /// </summary>
    public IEnumerator SkillTreeGuideDestroy()
    {
        if (SingletonRefrencee.Instance.PlayerController2D.playerprefcontrols == 1)
        {
            SingletonRefrencee.Instance.OnCollEnterEvents.GestureGuide.SetActive(true);
            SingletonRefrencee.Instance.OnCollEnterEvents.GestureGuide.GetComponent<CanvasGroup>().blocksRaycasts = true;
            SingletonRefrencee.Instance.OnCollEnterEvents.GestureGuide.GetComponent<CanvasGroup>().interactable = true;
            SingletonRefrencee.Instance.OnCollEnterEvents.GestureGuide.GetComponent<Animator>().SetTrigger("OnlyDoubleJump");
        }
        yield return SingletonRefrencee.Instance.delay1s;
        Destroy(SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.gameObject);
    }

    /// <summary>
    /// i == 1 is the closing path. treeShow clears after 0.1 s. After another 0.25 s the tree goes
    /// back under Canvas2's parent, is hidden and the button is shown. Any other i only shows the
    /// button after 0.35 s.
    /// </summary>
    public IEnumerator TreeAcceptTouchDelay(int i)
    {
        if (i == 1)
        {
            yield return SingletonRefrencee.Instance.delay0point1s;
            treeShow = false;
            yield return SingletonRefrencee.Instance.delay0point25s;
            SkillTree.transform.SetParent(Canvas2.transform.parent);
            SkillTree.SetActive(false);
            DilClickerBTN.SetActive(true);
        }
        else
        {
            yield return SingletonRefrencee.Instance.delay0point35s;
            DilClickerBTN.SetActive(true);
        }
    }
    /// <summary>
    /// Finishes closing the tree over 0.8 s. It hides the tree after 0.3 s and restores the
    /// controls 0.1 s later unless teleport is engaged. It removes the smudge overlay after another
    /// 0.4 s.
    /// </summary>
    private IEnumerator SkillTreeDeactivate()
    {
        yield return SingletonRefrencee.Instance.delay0point3s;
        SkillTree.SetActive(false);
        yield return SingletonRefrencee.Instance.delay0point1s;
        if (!SingletonRefrencee.Instance.PlayerController2D.teleportEngagedBool)
        {
            if (SingletonRefrencee.Instance.CanvasGroupJoy != null)
            {
                SingletonRefrencee.Instance.ControlsFadeIn.target = 1f;
                if (!SingletonRefrencee.Instance.CanvasGroupJoy.interactable)
                {
                    SingletonRefrencee.Instance.CanvasGroupJoy.interactable = true;
                    SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = true;
                }
                if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
                if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f; }
            }
            else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
            {
                SingletonRefrencee.Instance.ControlsFadeIn.target = 1f;
                if (!SingletonRefrencee.Instance.CanvasGroupPhy.interactable)
                {
                    SingletonRefrencee.Instance.CanvasGroupPhy.interactable = true;
                    SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = true;
                }
                if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled) { SingletonRefrencee.Instance.ControlsFadeIn.enabled = true; }
                if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f) { SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f; }
            }
        }
        yield return SingletonRefrencee.Instance.delay0point4s;
        SmudgeOverlay.SetActive(false);
    }
}
