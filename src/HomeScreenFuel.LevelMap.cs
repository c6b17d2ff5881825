/*
 * Builds the season-select level map: level 1's panel already exists and is refreshed in place,
 * while panels 2 to 9 are cloned from LevelPrefabDynamic into _container. Each panel has a main
 * chapter ring, an "a" chapter ring and a mini-quest ring. Saved tags in DesiPlayerPrefs decide
 * which locks go, how many stars show, which progress or high-score text appears, and a crown tier
 * that picks sprites and animator layer weights. A CELEBRATION key in PlayerPrefs names one level
 * whose Pegasus is animated, and the key is deleted once that level is handled. Calling with
 * reinit true first tears down the clones and resets shared objects, which needs ScrollSnapRect
 * set by an earlier call with reinit false.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class HomeScreenFuel : MonoBehaviour
{
    /// <summary>
    /// Work runs in a fixed order: optional teardown, then the cloned panels 2 to 9, then the
    /// in-scene level 1 panel, then the coin and gem counters, and last the scroll setup. With
    /// reinit false the map is assumed fresh and ScrollSnapRect is fetched at the end. With reinit
    /// true the previous clones are destroyed and the level 1 objects are re-shown, so the same
    /// pass can rebuild the map from the current save data.
    /// </summary>
    private void InitSeasonSelect(bool reinit)
    {
        // Premium is read from the es2dataProfiles store, while every medal, checkpoint and
        // duration tag below comes from es2data. Tag presence alone counts; the stored value is
        // not read.
        bool isPremiumVariable = false;
        {
            if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"))
            {
                isPremiumVariable = true;
            }
        }

        Transform level1Panel;


        // Level 1's panel is reached through the parent of its circle graphic. The loop below
        // writes LevelCircleGraphic only at indices 1 to 8, so slot 0 keeps pointing into this
        // panel.
        level1Panel = LevelCircleGraphic[0].transform.parent;

        if (reinit)
        {
            // These lookups rely on the clones being named "2" to "9" by the loop on an earlier
            // call. If any name is missing, Find returns null and the .gameObject access throws,
            // so reinit needs a completed earlier pass. Destroy is deferred to the end of the
            // frame, so the old clones briefly sit beside the new ones made below.
            Destroy(_container.Find("2").gameObject);
            Destroy(_container.Find("3").gameObject);
            Destroy(_container.Find("4").gameObject);
            Destroy(_container.Find("5").gameObject);
            Destroy(_container.Find("6").gameObject);
            Destroy(_container.Find("7").gameObject);
            Destroy(_container.Find("8").gameObject);
            Destroy(_container.Find("9").gameObject);
            // The level 1 panel is never destroyed, so the level 1 pass hides pieces of it with
            // SetActive(false). Each rebuild must switch them back on first, or a state hidden on
            // an earlier pass would stay hidden even after the save data changes.
            L1LOCK1.SetActive(true);
            L1LOCK2.SetActive(true);
            L1LOCK3.SetActive(true);
            HIGHSCORE1.SetActive(true);
            HIGHSCORE2.SetActive(true);
            HIGHSCORE3.SetActive(true);
            PROGRESS1.SetActive(true);
            PREOGRESS2.SetActive(true);
            PEGASUSCELEBL1.SetActive(true);

            // The image lists on ScrollSnapRect are emptied because the panels they held are being
            // replaced. ScrollSnapRect is only assigned at the end of a call with reinit false, so
            // calling with reinit true first would reach a null here.
            ScrollSnapRect.Images.Clear();
            ScrollSnapRect.ImagesRectTrans.Clear();
        }

        bool LCKDONE = false;
        string PROGREE = string.Empty;
        // Localized "PROGRESS" label plus ": ". It is built once and prefixed to every percentage
        // text below.
        PROGREE = LanguageManager.Instance.LMan.getString("PROGRESS") + ": ";
        int Celebration = 0;
        if (PlayerPrefs.HasKey("CELEBRATION"))
        {
            // The level number is the text between the first 'L' and the next 'a'. Examples: "L4a"
            // splits into "", "4a", then "4", giving 4; "MINIL3" gives "3", giving 3. A stored
            // value with no 'L' leaves Split with one element, so index 1 throws. Celebration
            // stays 0 when the key is absent, which matches no panel.
            Celebration = DesiPlayerPrefs.Instance.IntParseFast(PlayerPrefs.GetString("CELEBRATION").Split('L')[1].Split('a')[0]);
        }
        // LCKDONE carries one flag from one loop pass into the next. It must start false so that
        // panel 2's main ring does not unlock through it; panel 2 is handled by the MINIL1MEDAL
        // check instead.
        LCKDONE = false;
        // The first colored object and path segment are turned on unconditionally. Later segments,
        // indices 1 to 9, are turned on only when the matching mini-quest medal exists.
        ColorObjects[0].SetActive(true);
        Paths[0].color = PathTraversed;
        // Eight passes, one per cloned panel 2 to 9. The arrays used inside need at least these
        // sizes: LevelCircleGraphic 9, ColorObjects and Paths 10, lvlImages 8, ChapterImages 19.
        for (int i = 2; i < 10; i++)
        {
            // tempCrownVal is a field shared across passes and with the level 1 block, so it is
            // reset here before this panel's three medals are summed into it.
            tempCrownVal = 0;
            // Each clone is parented under _container and then scaled to 0.74 on x and y.
            GameObject levelClone = Instantiate(LevelPrefabDynamic, new Vector3(0, 0, 0), Quaternion.identity);
            levelClone.transform.SetParent(_container);
            levelClone.transform.localScale = new Vector3(0.74f, 0.74f, 1.0f);
            // The numeric name is what a later reinit call uses to find and destroy this clone.
            levelClone.name = i.ToString();

            Transform panel = levelClone.transform.GetChild(0);

            Transform lvl = panel.Find("lvl");
            // Slot i - 1 receives this panel's circle graphic, so panel 2 fills slot 1 and panel 9
            // fills slot 8. The crown-tier step below recolors it through this array.
            LevelCircleGraphic[i - 1] = panel.Find("ButtonGraphic1").gameObject;

            // Leveln is declared inside the loop body, so each button lambda captures its own
            // string. A lambda that captured i itself would share the single for-loop variable and
            // see 10 once the loop ends.
            string Leveln = "L" + i;
            Transform ringHolder = panel.transform.Find("GameObject");

            // The local names do not match the child names. ring1 is child "ring1 (2)", the mini
            // quest. ring2 is child "ring1", the main chapter L{i}. ring3 is child "ring1 (1)",
            // chapter L{i}a.
            Transform ring1 = ringHolder.Find("ring1 (2)").transform;
            ring1.Find("BUTTON3").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PreElimPrompt("MINI" + Leveln));
            // Every mini-quest ring, level 1 included, shows ChapterImages[18].
            ring1.Find("lvlgraphic").GetComponent<SpriteRenderer>().sprite = (ChapterImages[18]);
            TextMeshPro L1QUEST2 = ring1.Find("MINIQUEST").GetComponent<TextMeshPro>();
            L1QUEST2.SetText(LanguageManager.Instance.LMan.getString("MINIQUEST"));

            Transform ring2 = ringHolder.Find("ring1").transform;
            ring2.Find("BUTTON1").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PreElimPrompt(Leveln));
            // Chapter artwork is paired per level. Panel i uses index 2i - 2 here and 2i - 1 on
            // ring3. For example, panel 2 uses 2 and 3 and panel 9 uses 16 and 17, while level 1
            // uses 0 and 1.
            ring2.Find("lvlgraphic").GetComponent<SpriteRenderer>().sprite = (ChapterImages[(2 * i - 2)]);
            // For non-premium profiles, the locks on panels 6 to 9 are tinted YELLOWLOCK and
            // collected in Locks. The same check appears for each of the three rings. A lock
            // destroyed later in this pass is still referenced from Locks.
            if (i > 5 && !isPremiumVariable)
            {
                GameObject TEMPLOCK = ring2.Find("lock2").gameObject;
                TEMPLOCK.GetComponent<SpriteRenderer>().color = YELLOWLOCK;
                Locks.Add(TEMPLOCK);
            }
            TextMeshPro CHAPTEXT2 = ring2.Find("CHAP").GetComponent<TextMeshPro>();
            CHAPTEXT2.font = LanguageManager.Instance.FontInUse;
            // Chapter strings run one ahead of the image indices. Panel i shows CHAP(2i - 1) on
            // the main ring and CHAP(2i) on ring3, so panel 2 shows CHAP3 and CHAP4, after level
            // 1's CHAP1 and CHAP2.
            CHAPTEXT2.SetText(LanguageManager.Instance.LMan.getString("CHAP" + (2 * i - 1)));
            CHAPTEXT2.gameObject.tag = "Text";

            Transform ring3 = ringHolder.Find("ring1 (1)").transform;
            ring3.Find("BUTTON2").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PreElimPrompt(Leveln + "a"));
            ring3.Find("lvlgraphic").GetComponent<SpriteRenderer>().sprite = (ChapterImages[(2 * i - 1)]);
            if (i > 5 && !isPremiumVariable)
            {
                GameObject TEMPLOCK = ring3.Find("lock2").gameObject;
                TEMPLOCK.GetComponent<SpriteRenderer>().color = YELLOWLOCK;
                Locks.Add(TEMPLOCK);
            }
            CHAPTEXT2 = ring3.Find("CHAP").GetComponent<TextMeshPro>();
            CHAPTEXT2.font = LanguageManager.Instance.FontInUse;
            CHAPTEXT2.SetText(LanguageManager.Instance.LMan.getString("CHAP" + (2 * i)));
            CHAPTEXT2.gameObject.tag = "Text";

            if (i > 5 && !isPremiumVariable)
            {
                GameObject TEMPLOCK = ring1.Find("lock2").gameObject;
                TEMPLOCK.GetComponent<SpriteRenderer>().color = YELLOWLOCK;
                Locks.Add(TEMPLOCK);
            }

            // lvlImages is offset by two because the loop starts at 2. Panel 2 uses index 0 and
            // panel 9 uses index 7.
            panel.Find("lvl").GetComponent<SpriteRenderer>().sprite = lvlImages[i - 2];
            // LCKDONE was set on the previous pass when the previous level's mini-quest medal
            // existed, so that medal unlocks this level's main ring. It is cleared right away so
            // the next pass sees only its own predecessor's result.
            if (LCKDONE)
            {
                Destroy(ring2.Find("lock2").gameObject);
                LCKDONE = false;
            }

            // Panel 2 has no previous loop pass, because level 1 is handled after the loop. Its
            // main ring is unlocked directly by checking level 1's mini-quest medal.
            if (i == 2) // L2 done case
            {
                if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1MEDAL"))
                {
                    Destroy(ring2.Find("lock2").gameObject);
                }
            }

            // An L{i}MEDAL tag unlocks ring3 (chapter L{i}a) and sets the main ring's stars from
            // the stored count.
            string s1 = "L" + i + "MEDAL";
            if (DesiPlayerPrefs.Instance.es2data.TagExists(s1))
            {
                Destroy(ring3.Find("lock2").gameObject);
                int a = DesiPlayerPrefs.Instance.es2data.Load<int>(s1);
                // Medal value 3 hides the star background and shows all three stars with both of
                // their child sprites. Value 2 shows the background with stars 1 and 2. Value 1
                // shows the background with star 1. Any other value leaves the renderers as the
                // prefab had them.
                if (a == 3)
                {
                    Transform inreward = ring2.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (a == 2)
                {
                    Transform inreward = ring2.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (a == 1)
                {
                    Transform inreward = ring2.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                // When a finish tag exists, the PROGRESS label is overwritten with the localized
                // completion text; otherwise it keeps the prefab's text.
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L" + i + "Finished")) // level completed
                {
                    TextMeshPro PROGRESSS = ring2.Find("PROGRESS").GetComponent<TextMeshPro>();
                    PROGRESSS.SetText(LanguageManager.Instance.LMan.getString("ADVCOMP"));

                }
                // This is plain assignment rather than +=, but tempCrownVal was reset to 0 at the
                // start of the pass, so the result is the same.
                tempCrownVal = a;
            }
            else
            {
                // Without a medal the star display is removed entirely, and the progress label is
                // filled in or removed based on checkpoint data.
                Destroy(ring2.Find("STARSYSTEM").gameObject);
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L" + i + "cpname")) // in game
                {
                    string s = DesiPlayerPrefs.Instance.es2data.Load<string>("L" + i + "cpname");
                    // The checkpoint number is parsed from the saved name after its first two
                    // characters. A name shorter than two characters makes Substring throw.
                    LastCheckpoint = DesiPlayerPrefs.Instance.IntParseFast(s.Substring(2));
                    // Progress is last checkpoint divided by (total checkpoints + 1), times 100,
                    // rounded to one decimal. For example, checkpoint 3 of total 9 gives 3 / 10 =
                    // 30.0, and checkpoint 1 of total 5 gives 16.666… which rounds to 16.7. The +1
                    // keeps the divisor at least 1 when the stored total is 0.
                    double Percentage = System.Math.Round(((float)LastCheckpoint /
                        (float)(DesiPlayerPrefs.Instance.es2data.Load<int>("L" + i + "TotalCP") + 1)) * 100f, 1);
                    Transform PROGRESS = ring2.Find("PROGRESS");
                    // A 0% result removes the label instead of showing "0%".
                    if (Percentage == 0)
                    {
                        Destroy(PROGRESS.gameObject);
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = PROGRESS.GetComponent<TextMeshPro>();
                        PROGRESSS.SetText(PROGREE + string.Empty + DesiPlayerPrefs.Instance.DecimalSexifier(Percentage.ToString()) + "%");
                    }
                }
                else //didnt play before
                {
                    Destroy(ring2.Find("PROGRESS").gameObject);
                }
            }

            // An L{i}aMEDAL tag unlocks the mini-quest ring and sets ring3's stars. It uses the
            // same star patterns as the main ring above.
            s1 = "L" + i + "aMEDAL";
            if (DesiPlayerPrefs.Instance.es2data.TagExists(s1))
            {
                Destroy(ring1.Find("lock2").gameObject);
                int a = DesiPlayerPrefs.Instance.es2data.Load<int>(s1);
                if (a == 3)
                {
                    Transform inreward = ring3.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (a == 2)
                {
                    Transform inreward = ring3.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (a == 1)
                {
                    Transform inreward = ring3.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L" + i + "aFinished")) // level completed
                {
                    TextMeshPro PROGRESSS = ring3.Find("PROGRESS").GetComponent<TextMeshPro>();
                    PROGRESSS.SetText(LanguageManager.Instance.LMan.getString("ADVCOMP"));
                }
                // The second chapter's medal is added, so tempCrownVal now holds the sum of up to
                // two medals.
                tempCrownVal += a;
            }
            else
            {
                // Same handling as the main ring when no medal exists, but it reads the L{i}a
                // checkpoint keys and updates ring3's label.
                Destroy(ring3.Find("STARSYSTEM").gameObject);
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L" + i + "acpname")) // in game
                {
                    string s = DesiPlayerPrefs.Instance.es2data.Load<string>("L" + i + "acpname");
                    LastCheckpoint = DesiPlayerPrefs.Instance.IntParseFast(s.Substring(2));
                    double Percentage = System.Math.Round(((float)LastCheckpoint /
                        (float)(DesiPlayerPrefs.Instance.es2data.Load<int>("L" + i + "aTotalCP") + 1)) * 100f, 1);
                    Transform PROGRESS = ring3.Find("PROGRESS");
                    if (Percentage == 0)
                    {
                        Destroy(PROGRESS.gameObject);
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = PROGRESS.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText(PROGREE + string.Empty + DesiPlayerPrefs.Instance.DecimalSexifier(Percentage.ToString()) + "%");
                    }
                }
                else //didnt play before
                {
                    Destroy(ring3.Find("PROGRESS").gameObject);
                }
            }

            // A mini-quest medal drives more than this ring: it updates the sidebar lock, lights
            // the next colored object and path segment, and sets LCKDONE so the next panel's main
            // ring unlocks.
            s1 = "MINIL" + i + "MEDAL";
            if (DesiPlayerPrefs.Instance.es2data.TagExists(s1))
            {
                // The bound check keeps i - 1 inside the sidebar array, so a sidebar shorter than
                // the number of panels just skips the later levels.
                if (i <= LocksFruitsSidebar.Length)
                {
                    LocksFruitsSidebar[i - 1].SetActive(false);
                }

                // Index i, not i - 1, because slot 0 is lit before the loop and slot 1 belongs to
                // level 1's mini quest. Panel 9 therefore needs index 9.
                ColorObjects[i].SetActive(true);
                Paths[i].color = PathTraversed;
                LCKDONE = true;
                int a = DesiPlayerPrefs.Instance.es2data.Load<int>(s1);
                if (a == 3)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (a == 2)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (a == 1)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                // Adding the third medal gives a sum from 0 to 9 when each medal is 1 to 3. The
                // step below converts that sum into a crown tier.
                tempCrownVal += a;

                // High-score labels are filled only when at least one of the three duration
                // records exists. If none exists they keep the prefab's text, even though the
                // mini-quest medal is present.
                if ((DesiPlayerPrefs.Instance.es2data.TagExists("MINIL" + i + "dur1")) ||
                                     (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL" + i + "dur2")) ||
                                     (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL" + i + "dur3")))
                {
                    // This local HIGHSCORE1 hides the field of the same name inside this block.
                    // The field is the level 1 label, used later in the level 1 section.
                    Transform HIGHSCORE1 = ring1.Find("HIGHSCORE1");
                    if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL" + i + "dur1"))
                    {

                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.SetText(DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL" + i + "dur1")
                            + " " + LanguageManager.Instance.LMan.getString("FRUITS") + " (" + LanguageManager.Instance.LMan.getString("ONEMIN") + ")");
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        // A missing duration shows "---" with its localized time label, so all
                        // three rows stay visible once any record exists.
                        PROGRESSS.GetComponent<TextMeshPro>().SetText("--- (" + LanguageManager.Instance.LMan.getString("ONEMIN") + ")");
                    }
                    HIGHSCORE1 = ring1.Find("HIGHSCORE2");
                    if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL" + i + "dur2"))
                    {

                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText(DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL" + i + "dur2")
                            + " " + LanguageManager.Instance.LMan.getString("FRUITS") + " (" + LanguageManager.Instance.LMan.getString("TWOMIN") + ")");
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText("--- (" +LanguageManager.Instance.LMan.getString("TWOMIN") + ")");
                    }
                    HIGHSCORE1 = ring1.Find("HIGHSCORE3");
                    if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL" + i + "dur3"))
                    {

                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText(DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL" + i + "dur3")
                            + " " + LanguageManager.Instance.LMan.getString("FRUITS") + " (" + LanguageManager.Instance.LMan.getString("THREEMIN") + ")");
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText("--- (" + LanguageManager.Instance.LMan.getString("THREEMIN") + ")");
                    }
                }
            }
            else
            {
                //FIND SYSTEM  AND DESTROY

                if(i <= RUBYQUANTIYFRUITSSidebar.Length)
                {
                    // With no mini-quest medal, this panel's sidebar entry is hidden, using the
                    // same length guard as above. The ring's star display and all three high-score
                    // labels are then destroyed.
                    RUBYQUANTIYFRUITSSidebar[i - 1].SetActive(false);
                }
                Destroy(ring1.Find("STARSYSTEM").gameObject);
                Destroy(ring1.Find("HIGHSCORE1").gameObject);
                Destroy(ring1.Find("HIGHSCORE2").gameObject);
                Destroy(ring1.Find("HIGHSCORE3").gameObject);
            }

            // The medal sum becomes a tier code in which 1 is gold, 2 silver and 3 bronze. A sum
            // of 1–4 becomes 3, 5–7 becomes 2, and 8 or more becomes 1. For example, 3+3+2 = 8
            // gives gold, 2+2+1 = 5 gives silver, and 1 alone gives bronze. A sum of 0 stays 0 and
            // gets the untiered look below.
            if (tempCrownVal <= 4 && tempCrownVal >= 1)
            {
                tempCrownVal = 3;
            }
            else if (tempCrownVal < 8 && tempCrownVal >= 5)
            {
                tempCrownVal = 2;
            }
            else if (tempCrownVal >= 8)
            {
                tempCrownVal = 1;
            }


            // Only the panel whose number matches Celebration keeps its Pegasus; every other
            // cloned panel has its Pegasus destroyed.
            if (PlayerPrefs.HasKey("CELEBRATION"))
            {
                if (i == Celebration)
                {
                    // A fresh Animation component is added to the Pegasus's first child and stored
                    // in the PegasusAnim field, with PegasusAnimClip registered under the name
                    // used by Play.
                    PegasusAnim = panel.Find("Pegasus").GetChild(0).gameObject.AddComponent<Animation>();
                    PegasusAnim.AddClip(PegasusAnimClip, "PegasusAnimClip");
                    // When the EvlelorCoinsGained key exists, playback is left to the
                    // DelayedPegasusAnim coroutine; otherwise the clip starts now.
                    if (PlayerPrefs.HasKey("EvlelorCoinsGained"))
                    {
                        StartCoroutine(DelayedPegasusAnim());
                    }
                    else
                    {
                        PegasusAnim.Play("PegasusAnimClip");
                    }

                    // The celebration particles and their first child take the color of the tier
                    // just computed. Tier 0 leaves the particle colors unchanged.
                    if (tempCrownVal == 1)
                    {
                        ParticleSystem.MainModule main = PegasusAnim.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebGold;
                        main = PegasusAnim.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebGold;
                    }
                    else if (tempCrownVal == 2)
                    {
                        ParticleSystem.MainModule main = PegasusAnim.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebSilver;
                        main = PegasusAnim.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebSilver;
                    }
                    else if (tempCrownVal == 3)
                    {
                        ParticleSystem.MainModule main = PegasusAnim.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebBronze;
                        main = PegasusAnim.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebBronze;
                    }

                    // The firecracker sound plays only when the SFX tag is absent.
                    if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                    {
                        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Firecracker, 0.8f);
                    }
                    PegasusAnim.playAutomatically = true;
                    // Deleting the key here makes HasKey false for every later pass and for the
                    // level 1 block. Later panels then take the outer else branch, which also
                    // destroys their Pegasus. The Celebration local keeps its parsed value.
                    PlayerPrefs.DeleteKey("CELEBRATION");
                }
                else
                {
                    Destroy(panel.Find("Pegasus").gameObject);
                }
            }
            else
            {
                Destroy(panel.Find("Pegasus").gameObject);
            }

            // This lookup still finds Pegasus on panels where it was destroyed above, because
            // Destroy only takes effect at the end of the frame. Switching those calls to
            // DestroyImmediate would make Find return null here.
            SpriteRenderer PegasusCrown = panel.Find("Pegasus").GetChild(0).gameObject.GetComponent<SpriteRenderer>();

            Animator ChildofBricksAnim = panel.GetComponent<Animator>();

            UnityEngine.UI.Button levelButton = lvl.GetComponent<UnityEngine.UI.Button>();
            // ChildofBricksAnim is a per-pass local, so each level button zooms its own panel's
            // Animator.
            levelButton.onClick.AddListener(() => PanelZoomAnim(ChildofBricksAnim));


            // Tier codes 1, 2 and 3 pick index tier - 1 in CrownSprites and GoldenCircles. The
            // circle and crown are reset to opaque white so the sprite shows in its own colors.
            if (tempCrownVal == 1) //Gold
            {
                PegasusCrown.sprite = CrownSprites[0];
                SpriteRenderer circleRenderer = LevelCircleGraphic[i - 1].GetComponent<SpriteRenderer>();
                circleRenderer.sprite = GoldenCircles[0];
                circleRenderer.color = new Color(1, 1, 1);
                PegasusCrown.color = new Color(1, 1, 1, 1);
                // Tiered panels use animator layer 2 at full weight and turn off layer 1. The
                // untiered branch does the reverse.
                ChildofBricksAnim.SetLayerWeight(1, 0);
                ChildofBricksAnim.SetLayerWeight(2, 1);
                // ScrollSnapImageAnimFix is given the panel Animator plus weights that match the
                // layer weights just set, and then enabled.
                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 0.0f;
                Fk.coloredWt = 1f;
                Fk.enabled = true;
            }
            else if (tempCrownVal == 2)//silver
            {
                PegasusCrown.sprite = CrownSprites[1];
                SpriteRenderer circleRenderer = LevelCircleGraphic[i - 1].GetComponent<SpriteRenderer>();
                circleRenderer.sprite = GoldenCircles[1];
                circleRenderer.color = new Color(1, 1, 1);
                PegasusCrown.color = new Color(1, 1, 1, 1);
                ChildofBricksAnim.SetLayerWeight(1, 0);
                ChildofBricksAnim.SetLayerWeight(2, 1);
                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 0.0f;
                Fk.coloredWt = 1f;
                Fk.enabled = true;
            }
            else if (tempCrownVal == 3)//bronze
            {
                PegasusCrown.sprite = CrownSprites[2];
                SpriteRenderer circleRenderer = LevelCircleGraphic[i - 1].GetComponent<SpriteRenderer>();
                circleRenderer.sprite = GoldenCircles[2];
                circleRenderer.color = new Color(1, 1, 1);
                PegasusCrown.color = new Color(1, 1, 1, 1);
                ChildofBricksAnim.SetLayerWeight(1, 0);
                ChildofBricksAnim.SetLayerWeight(2, 1);
                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 0.0f;
                Fk.coloredWt = 1f;
                Fk.enabled = true;
            }
            else
            {
                // Tier 0, meaning no medals, leaves the crown and circle sprites untouched and
                // puts full weight on layer 1.
                ChildofBricksAnim.SetLayerWeight(1, 1);
                ChildofBricksAnim.SetLayerWeight(2, 0);

                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 1f;
                Fk.coloredWt = 0f;
                Fk.enabled = true;
            }
            /////for lvlnames
            TextMeshPro LevelNameText = panel.Find("LEVELNAME").Find("TEXT").gameObject.GetComponent<TextMeshPro>();
            // The panel label and the inset label inside the ring holder both show the localized
            // L{i} name.
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L" + i));

            LevelNameText = ringHolder.Find("LEVELNAMEINSET").Find("TEXT").gameObject.GetComponent<TextMeshPro>();
            LevelNameText.SetText(LanguageManager.Instance.LMan.getString("L" + i));
        }


        // LEVEL 1
        {
            // Level 1 is built after the loop from the panel already in the scene. Parts that the
            // loop destroys are hidden here instead, because this panel survives reinit and must
            // be restorable.
            tempCrownVal = 0;
            Transform panel = level1Panel.transform;

            UnityEngine.UI.Button levelButton = level1Panel.transform.Find("lvl").GetComponent<UnityEngine.UI.Button>();
            // Listeners are removed before adding because this panel's buttons persist across
            // calls. Without this, each reinit would stack another PanelZoomAnim or PreElimPrompt
            // call per click.
            levelButton.onClick.RemoveAllListeners();
            Transform ringHolder = panel.transform.Find("GameObject");

            // The main level 1 chapter is never locked here, so its lock is hidden on every pass.
            L1LOCK1.SetActive(false);
            TextMeshPro labelText = panel.transform.Find("LEVELNAME").Find("TEXT").gameObject.GetComponent<TextMeshPro>();
            labelText.SetText(LanguageManager.Instance.LMan.getString("L1"));

            labelText = ringHolder.Find("LEVELNAMEINSET").Find("TEXT").gameObject.GetComponent<TextMeshPro>();
            labelText.SetText(LanguageManager.Instance.LMan.getString("L1"));

            // The ring1 variable is reused for three children in turn: "ring1" for L1, "ring1 (1)"
            // for L1a, then "ring1 (2)" for MINIL1. These are the same child names the loop maps
            // to ring2, ring3 and ring1.
            Transform ring1 = ringHolder.Find("ring1").transform;
            ring1.Find("BUTTON1").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            ring1.Find("BUTTON1").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PreElimPrompt("L1"));

            labelText = ring1.Find("CHAP").GetComponent<TextMeshPro>();
            labelText.SetText(LanguageManager.Instance.LMan.getString("CHAP1"));
            ring1.Find("lvlgraphic").GetComponent<SpriteRenderer>().sprite = ChapterImages[0];

            // An L1MEDAL tag sets the stars, adds the medal to tempCrownVal and hides L1LOCK2.
            // Progress text goes through the PROGRESS1 field rather than a lookup under the ring.
            if (DesiPlayerPrefs.Instance.es2data.TagExists("L1MEDAL"))
            {
                int a = DesiPlayerPrefs.Instance.es2data.Load<int>("L1MEDAL");
                if (a == 3)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (a == 2)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (a == 1)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                tempCrownVal += a;

                L1LOCK2.SetActive(false);

                if (DesiPlayerPrefs.Instance.es2data.TagExists("L1Finished")) // level completed
                {
                    TextMeshPro PROGRESSLO = PROGRESS1.GetComponent<TextMeshPro>();
                    PROGRESSLO.SetText(LanguageManager.Instance.LMan.getString("ADVCOMP"));
                }
            }
            else
            {
                // With no medal, the star renderers are switched off instead of destroyed, so a
                // later reinit pass can switch them back on for this surviving panel.
                Transform inreward = ring1.Find("STARSYSTEM");
                inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                var TEMPSTAR = inreward.Find("star1");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR = inreward.Find("star2");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR = inreward.Find("star3");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L1cpname")) // in game
                {
                    string s = DesiPlayerPrefs.Instance.es2data.Load<string>("L1cpname");
                    // Checkpoint parsing and percentage use the same formula as the cloned panels,
                    // with the L1 keys.
                    LastCheckpoint = DesiPlayerPrefs.Instance.IntParseFast(s.Substring(2));
                    double Percentage = System.Math.Round(((float)LastCheckpoint /
                        (float)(DesiPlayerPrefs.Instance.es2data.Load<int>("L1TotalCP") + 1)) * 100f, 1);
                    // The text is written first and the label is hidden afterwards for 0%. Hiding
                    // rather than destroying matters because reinit reactivates PROGRESS1.
                    TextMeshPro PROGRESSL = PROGRESS1.GetComponent<TextMeshPro>();
                    PROGRESSL.SetText(PROGREE + string.Empty + DesiPlayerPrefs.Instance.DecimalSexifier(Percentage.ToString()) + "%");

                    if (Percentage == 0)
                    {
                        PROGRESS1.SetActive(false);
                    }
                }
                else //didnt play before
                {
                    PROGRESS1.SetActive(false);
                }
            }

            // Second chapter ring of level 1, bound to "L1a" with CHAP2 text and ChapterImages[1].
            ring1 = ringHolder.Find("ring1 (1)").transform;
            ring1.Find("BUTTON2").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            ring1.Find("BUTTON2").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PreElimPrompt("L1a"));
            labelText = ring1.Find("CHAP").GetComponent<TextMeshPro>();
            labelText.SetText(LanguageManager.Instance.LMan.getString("CHAP2"));
            labelText.gameObject.tag = "Text";
            ring1.Find("lvlgraphic").GetComponent<SpriteRenderer>().sprite = ChapterImages[1];

            // An L1aMEDAL tag adds to tempCrownVal and hides L1LOCK3, following the same pattern
            // as the first chapter.
            if (DesiPlayerPrefs.Instance.es2data.TagExists("L1aMEDAL"))
            {
                int a = DesiPlayerPrefs.Instance.es2data.Load<int>("L1aMEDAL");
                if (a == 3)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (a == 2)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (a == 1)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                tempCrownVal += a;
                L1LOCK3.gameObject.SetActive(false);
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L1aFinished")) // level completed
                {
                    TextMeshPro PROGRESSS = PREOGRESS2.GetComponent<TextMeshPro>();
                    PROGRESSS.SetText(LanguageManager.Instance.LMan.getString("ADVCOMP"));
                }
            }
            else
            {
                Transform inreward = ring1.Find("STARSYSTEM");
                inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                var TEMPSTAR = inreward.Find("star1");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR = inreward.Find("star2");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR = inreward.Find("star3");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                if (DesiPlayerPrefs.Instance.es2data.TagExists("L1acpname")) // in game
                {
                    string s = DesiPlayerPrefs.Instance.es2data.Load<string>("L1acpname");
                    LastCheckpoint = DesiPlayerPrefs.Instance.IntParseFast(s.Substring(2));
                    double Percentage = System.Math.Round(((float)LastCheckpoint /
                        (float)(DesiPlayerPrefs.Instance.es2data.Load<int>("L1aTotalCP") + 1)) * 100f, 1);
                    TextMeshPro PROGRESSS = PREOGRESS2.GetComponent<TextMeshPro>();
                    PROGRESSS.GetComponent<TextMeshPro>().SetText(PROGREE + string.Empty + DesiPlayerPrefs.Instance.DecimalSexifier(Percentage.ToString()) + "%");
                    if (Percentage == 0)
                    {
                        // Same 0% rule as PROGRESS1: the text is set first, then PREOGRESS2 is
                        // hidden.
                        PREOGRESS2.SetActive(false);
                    }
                }
                else //didnt play before
                {
                    PREOGRESS2.SetActive(false);
                }
            }

            // The mini-quest ring for level 1 is bound to "MINIL1". Its medal drives sidebar slot
            // 0, ColorObjects[1] and Paths[1], which the loop does not touch.
            ring1 = ringHolder.Find("ring1 (2)").transform;
            ring1.Find("BUTTON3").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            ring1.Find("BUTTON3").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PreElimPrompt("MINIL1"));
            ring1.Find("lvlgraphic").GetComponent<SpriteRenderer>().sprite = ChapterImages[18];
            if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1MEDAL"))
            {
                // Slot 0 is indexed directly here, without the length check the loop uses, so the
                // sidebar arrays need at least one element.
                LocksFruitsSidebar[0].SetActive(false);
                ColorObjects[1].SetActive(true);
                Paths[1].color = PathTraversed;
                int a = DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL1MEDAL");
                if (a == 3)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (a == 2)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (a == 1)
                {
                    Transform inreward = ring1.Find("STARSYSTEM");
                    inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = true;
                    var TEMPSTAR = inreward.Find("star1");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                    TEMPSTAR = inreward.Find("star2");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR = inreward.Find("star3");
                    TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                tempCrownVal += a;

                // The level 1 high-score rows go through the HIGHSCORE1 to HIGHSCORE3 fields. As
                // in the loop, they are written only when at least one duration record exists.
                if ((DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1dur1")) ||
                                     (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1dur2")) ||
                                     (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1dur3")))
                {
                    if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1dur1"))
                    {

                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.SetText(DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL1dur1")
                            + " " + LanguageManager.Instance.LMan.getString("FRUITS") + " (" + LanguageManager.Instance.LMan.getString("ONEMIN") + ")");
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = HIGHSCORE1.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText("--- (" + LanguageManager.Instance.LMan.getString("ONEMIN") + ")");
                    }
                    if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1dur2"))
                    {

                        TextMeshPro PROGRESSS = HIGHSCORE2.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText(DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL1dur2")
                            + " " + LanguageManager.Instance.LMan.getString("FRUITS") + " (" + LanguageManager.Instance.LMan.getString("TWOMIN") + ")");
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = HIGHSCORE2.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText("--- (" + LanguageManager.Instance.LMan.getString("TWOMIN") + ")");
                    }
                    if (DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1dur3"))
                    {

                        TextMeshPro PROGRESSS = HIGHSCORE3.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText(DesiPlayerPrefs.Instance.es2data.Load<int>("MINIL1dur3")
                            + " " + LanguageManager.Instance.LMan.getString("FRUITS") + " (" + LanguageManager.Instance.LMan.getString("THREEMIN") + ")");
                    }
                    else
                    {
                        TextMeshPro PROGRESSS = HIGHSCORE3.GetComponent<TextMeshPro>();
                        PROGRESSS.GetComponent<TextMeshPro>().SetText("--- (" + LanguageManager.Instance.LMan.getString("THREEMIN") + ")");
                    }
                }
            }
            else
            {
                //FIND SYSTEM  AND DESTROY

                RUBYQUANTIYFRUITSSidebar[0].SetActive(false);
                Transform inreward = ring1.Find("STARSYSTEM");
                inreward.Find("starbg").GetComponent<SpriteRenderer>().enabled = false;
                var TEMPSTAR = inreward.Find("star1");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR = inreward.Find("star2");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR = inreward.Find("star3");
                TEMPSTAR.GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                TEMPSTAR.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                ring1.Find("HIGHSCORE1").gameObject.SetActive(false);
                ring1.Find("HIGHSCORE2").gameObject.SetActive(false);
                ring1.Find("HIGHSCORE3").gameObject.SetActive(false);
            }

            // Same sum-to-tier mapping as the loop; for example, 2+2+3 = 7 gives tier 2.
            if (tempCrownVal <= 4 && tempCrownVal >= 1)
            {
                tempCrownVal = 3;
            }
            else if (tempCrownVal < 8 && tempCrownVal >= 5)
            {
                tempCrownVal = 2;
            }
            else if (tempCrownVal >= 8)
            {
                tempCrownVal = 1;
            }



            // The CELEBRATION key is still present here only if no cloned panel matched, which is
            // the case when the parsed number is 1 or matches no panel.
            if (PlayerPrefs.HasKey("CELEBRATION"))
            {
                if (1 == Celebration)
                {
                    PegasusAnim = panel.transform.Find("Pegasus").GetChild(0).gameObject.AddComponent<Animation>();
                    PegasusAnim.AddClip(PegasusAnimClip, "PegasusAnimClip");
                    if (PlayerPrefs.HasKey("EvlelorCoinsGained"))
                    {
                        StartCoroutine(DelayedPegasusAnim());
                    }
                    else
                    {
                        PegasusAnim.Play("PegasusAnimClip");
                    }

                    if (tempCrownVal == 1)
                    {
                        ParticleSystem.MainModule main = PegasusAnim.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebGold;
                        main = PegasusAnim.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebGold;
                    }
                    else if (tempCrownVal == 2)
                    {
                        ParticleSystem.MainModule main = PegasusAnim.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebSilver;
                        main = PegasusAnim.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebSilver;
                    }
                    else if (tempCrownVal == 3)
                    {
                        ParticleSystem.MainModule main = PegasusAnim.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebBronze;
                        main = PegasusAnim.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                        main.startColor = PegasusCelebBronze;
                    }
                    // Unlike the loop, this branch sets no playAutomatically value and plays no
                    // firecracker sound. It removes the key so the celebration is not repeated on
                    // the next build.
                    PlayerPrefs.DeleteKey("CELEBRATION");
                }
                else
                {
                    // Level 1's Pegasus celebration object is hidden instead of destroyed, and
                    // reinit reactivates it.
                    PEGASUSCELEBL1.SetActive(false);
                }
            }
            else
            {
                PEGASUSCELEBL1.SetActive(false);
            }

            // The crown renderer is found under Pegasus whether or not it is shown; on this panel
            // nothing was destroyed, so the lookup always has a target.
            SpriteRenderer PegasusCrown = panel.transform.Find("Pegasus").GetChild(0).gameObject.GetComponent<SpriteRenderer>();

            Animator ChildofBricksAnim = panel.GetComponent<Animator>();

            // The zoom listener is added after the earlier RemoveAllListeners, so the level 1
            // button ends with exactly this one handler from this method.
            levelButton.onClick.AddListener(() => PanelZoomAnim(ChildofBricksAnim));


            // Tier visuals match the loop, but they target LevelCircleGraphic[0], the circle whose
            // parent is level1Panel.
            if (tempCrownVal == 1)
            {
                PegasusCrown.sprite = CrownSprites[0];
                SpriteRenderer circleRenderer = LevelCircleGraphic[0].GetComponent<SpriteRenderer>();
                circleRenderer.sprite = GoldenCircles[0];
                circleRenderer.color = new Color(1, 1, 1);
                PegasusCrown.color = new Color(1, 1, 1, 1);
                ChildofBricksAnim.SetLayerWeight(1, 0);
                ChildofBricksAnim.SetLayerWeight(2, 1);
                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 0f;
                Fk.coloredWt = 1f;
                Fk.enabled = true;
            }
            else if (tempCrownVal == 2)
            {
                PegasusCrown.sprite = CrownSprites[1];
                SpriteRenderer circleRenderer = LevelCircleGraphic[0].GetComponent<SpriteRenderer>();
                circleRenderer.sprite = GoldenCircles[1];
                circleRenderer.color = new Color(1, 1, 1);
                PegasusCrown.color = new Color(1, 1, 1, 1);
                ChildofBricksAnim.SetLayerWeight(1, 0);
                ChildofBricksAnim.SetLayerWeight(2, 1);
                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 0.0f;
                Fk.coloredWt = 1f;
                Fk.enabled = true;
            }
            else if (tempCrownVal == 3)
            {
                PegasusCrown.sprite = CrownSprites[2];
                SpriteRenderer circleRenderer = LevelCircleGraphic[0].GetComponent<SpriteRenderer>();
                circleRenderer.sprite = GoldenCircles[2];
                circleRenderer.color = new Color(1, 1, 1);
                PegasusCrown.color = new Color(1, 1, 1, 1);
                ChildofBricksAnim.SetLayerWeight(1, 0);
                ChildofBricksAnim.SetLayerWeight(2, 1);
                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 0.0f;
                Fk.coloredWt = 1f;
                Fk.enabled = true;
            }
            else
            {
                // An untiered level 1 puts full weight on layer 1, the same as untiered cloned
                // panels.
                ChildofBricksAnim.SetLayerWeight(1, 1);
                ChildofBricksAnim.SetLayerWeight(2, 0);

                ScrollSnapImageAnimFix Fk = panel.GetComponent<ScrollSnapImageAnimFix>();
                Fk.thisAnimator = ChildofBricksAnim;
                Fk.brownWt = 1f;
                Fk.coloredWt = 0f;
                Fk.enabled = true;
            }
        }
        ///EvlelorCoins Part

        EvlelorCoins = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        // The coin count is parsed from the P1Items entry and written to both coin labels; the gem
        // count is copied as stored text without parsing.
        string EvlelorCoinsString = EvlelorCoins.ToString();
        CoinsText1.SetText(EvlelorCoinsString);
        CoinsText2.SetText(EvlelorCoinsString);
        GemsQuanityTxtUGUI.text = DesiPlayerPrefs.Instance.P1Items["Gems"];
        // PremiumHaiBhai runs after the level map and counters are built.
        PremiumHaiBhai();

        if (reinit)
        {
            // On reinit the AfterInitSeasonSelect coroutine is started, and the scroll view's
            // parent is switched off and on. That toggle makes Unity run OnDisable and OnEnable on
            // the active components under it, restarting them with the rebuilt panels.
            StartCoroutine(AfterInitSeasonSelect());
            ScrollSnap.transform.parent.gameObject.SetActive(false);
            ScrollSnap.transform.parent.gameObject.SetActive(true);
            // Re init scrolling
        }
        else
        {
            // On a first build the ScrollSnapRect component is fetched and stored, which is what
            // later reinit calls depend on for their list clearing. StartDelayed is then called on
            // it.
            ScrollSnapRect = (ScrollSnap.GetComponent<ScrollSnapRect>());
            ScrollSnapRect.StartDelayed();
        }
    }
}
