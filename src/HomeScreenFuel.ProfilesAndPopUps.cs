/*
 * Drives the home screen's profile list and its message popups, and animates coin balance changes.
 * Profile data lives in DesiPlayerPrefs.Instance.es2dataProfiles under NumProfiles and the keys P1
 * to Pn, and the first row is treated as the current profile. CreateProfileMain and EditDone write
 * that store and save it, BuildProfilesList then rebuilds the rows from it, and a delayed
 * coroutine clears the input and goes back to the list. The coin coroutines write the new balance
 * to P1Items and save it before any animation, so the labels only catch up afterwards. Each popup
 * method turns one of ten message objects on and the other nine off, then plays the same popup
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Invites;
using System.Linq;
using System;
using System.Text;
using System.Threading.Tasks;

public partial class HomeScreenFuel : MonoBehaviour {
    /// <summary>
    /// Registers this instance on the shared DesiPlayerPrefs object first, so other code can reach
    /// it. Once the first-time flag is false, the tutorial popup's whole parent object is destroyed
    /// rather than hidden, so it is gone for the rest of this scene.
    /// </summary>
    private void Awake()
    {
        DesiPlayerPrefs.Instance.HomeScreenFuel = this;
        if (DesiPlayerPrefs.Instance.FirstTime == false)
        {
            Destroy(TutPopUp.transform.parent.gameObject);
            ArrowTUT.gameObject.SetActive(false);   
        }
        HomeScreenRightNow = true;
        DragAllowed = true;

        Input.multiTouchEnabled = true;
    }

    /// <summary>
    /// Rebuilds one row per stored profile by cloning ProfileListTemplate, which must be the first
    /// child of its parent, because every sibling after index 0 is destroyed. Rows for P1 to
    /// NumProfiles are built in order. Each listener captures its row's key and name, so the list
    /// has to be rebuilt after any create, edit or delete to keep the rows in step with the store.
    /// </summary>
    private void BuildProfilesList()
    {
        int childCount = ProfileListTemplate.transform.parent.childCount;
        for (int i = 1; i < childCount; ++i)
        {
            // Destroy is deferred to the end of the frame, so old rows still count as children
            // until then. The loop bound is read once beforehand and is not affected.
            Destroy(ProfileListTemplate.transform.parent.GetChild(i).gameObject);
        }

        // A stored count of zero or less builds no rows.
        int _numProfiles = DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles");
        for (int i = 1; i <= _numProfiles; ++i)
        {
            // Declared inside the loop so that each lambda below captures its own key, such as
            // "P3" for the third row, rather than a shared loop value.
            string Pid = "P" + i;
            GameObject row = Instantiate(ProfileListTemplate, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            // SetParent keeps the world transform by default, so the local scale is reset to 1
            // right after to match the parent.
            row.transform.SetParent(ProfileListTemplate.transform.parent);
            row.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            row.SetActive(true);

            Transform _t = row.transform.Find("delete");
            Transform editButton = row.transform.Find("edit");
            Transform profileButton = row.transform.Find("profile");
            Transform currentButton = row.transform.Find("current");
            
            // The current profile gets the current button instead of the switch and delete
            // buttons, and its edit button is moved to a fixed local x of 1.047.
            if(i == 1)
            {
                profileButton.gameObject.SetActive(false);
                currentButton.gameObject.SetActive(true);
                _t.gameObject.SetActive(false);
                editButton.localPosition = new Vector3(1.047f, 0.0f, 0.0f);
            }
            
            // The delete listener is attached on row 1 as well, even though that row's delete
            // button is hidden.
            _t.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => {DeleteItemClicked(Pid);});
            
            // The name is read once here, so EditItemClicked receives the name as it was when the
            // list was built.
            string profileName = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>(Pid);
            editButton.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => { EditItemClicked(Pid, profileName); });
            
            _t = row.transform.Find("profilename");
            // The label shows the position and the name, for example "2. Sam".
            _t.GetComponent<TextMeshProUGUI>().SetText((i.ToString() + ". " + profileName));
 
            // Tapping the current row only shows the already-current message. Any other row opens
            // the switch confirmation for its own key.
            if (i == 1)
            {
                _t.GetComponent<Button>().onClick.AddListener(() => { AlreadyCurrent(); });
                currentButton.GetComponent<Button>().onClick.AddListener(() => { AlreadyCurrent(); });
            }
            else
            {
                _t.GetComponent<Button>().onClick.AddListener(() => { ConfirmSwitch(Pid); });
                profileButton.GetComponent<Button>().onClick.AddListener(() => { ConfirmSwitch(Pid); });
            }
        }
        // Hidden at the end so the template never shows; the clones were activated one by one.
        ProfileListTemplate.SetActive(false);
    }

    /// <summary>
    /// Creates a profile from ENTERTEXT2 without changing the home-screen label, since create1 is
    /// false. A null result does nothing here, because CreateProfileMain has already played its own
    /// animation for empty or duplicate input.
    /// </summary>
    public void ButtonCreateProfile2()
    {
        string createdName = CreateProfileMain(ENTERTEXT2,false);
        if(createdName != null)
        {
            CreatedProfileName2.SetText(createdName);
            ProCreatedAnim2.Play("ProfileCreated");
            BuildProfilesList();
            Vector2 _anPOs = default(Vector2);
            // Sets the list content's anchored y to the content's own height, which scrolls it
            // toward the end where the new row was appended.
            _anPOs.x = 0.0f; _anPOs.y = listProfilesScrollRecttCont.rect.height;
            listProfilesScrollRecttCont.anchoredPosition = _anPOs;

            // The return to the list is delayed so the created animation can play first.
            StartCoroutine(BackProfileListAnim());            
        }
    }

    /// <summary>
    /// Waits through three cached delays and clears the input between them. It goes back to the
    /// list only while peecheJaChukaHai is non-zero; when that value is zero, the input is still
    /// cleared but the screen stays.
    /// </summary>
    IEnumerator BackProfileListAnim()
    {
        yield return delay0point9s;
        yield return delay0point3s;
        ENTERTEXT2.text = string.Empty;
        yield return delay0point6s;
        if(peecheJaChukaHai!= 0)
        {
            BackToListProfiles();
        }
    }

    /// <summary>
    /// Greys out Done and stops it taking touches while the trimmed edit text is empty or equals
    /// editablePtemp. For example, editing "Sam" to " Sam " keeps it disabled. The alpha check
    /// means the enable branch writes both fields only when the button is not already enabled.
    /// </summary>
    public void ActivateDeactivateButton()
    {
        if (ENTERTEXT3.text.Trim() == editablePtemp || ENTERTEXT3.text.Trim() == string.Empty)
        {
            DoneBTN.alpha = 0.5f;
            DoneBTN.raycastTarget = false;
        }
        else if (DoneBTN.alpha != 1.0f)
        {
            DoneBTN.alpha = 1.0f;
            DoneBTN.raycastTarget = true;
        }
    }

    /// <summary>
    /// Keeps only the text before the first space: "Ann Lee" becomes "Ann", and a name that starts
    /// with a space gives an empty string. Only P1 is written; NumProfiles is left as it is.
    /// </summary>
    public void CreateFirstProfile(string name)
    {
        string firstName = name.Split(' ')[0];
        DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1", firstName);
        ProfileHS.text = firstName;
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
    }


    /// <summary>
    /// Builds a localized invite from the current language's email template under Resources/invites
    /// and sends it through Firebase Invites. A cancelled or failed send changes nothing. On
    /// success, the number of invitation ids is added to the persistent Invite total, and 5 coins
    /// per invite are granted up to 500: 3 invites give 15, and 120 invites give 500.
    /// </summary>
    public void Invitations(bool LVL4UNLOCK)
    {
        // Read before the send, so the toast below uses the language set at call time. Only the
        // ten names compared below get a toast; any other value gets none.
        string language = PlayerPrefs.GetString("Language");
        TextAsset emailTemplate = (TextAsset)Resources.Load("invites/" + LanguageManager.Instance.currentLang, typeof(TextAsset));
        Invite invite = new Invite
        {
            DescriptionText = LanguageManager.Instance.LMan.getString("INVITEMESSAGE2"),
            TitleText = LanguageManager.Instance.LMan.getString("AOB"),
            CallToActionText = "Download it for FREE",
            MessageText = LanguageManager.Instance.LMan.getString("INVITEMESSAGE2"),
            EmailContentHtml = emailTemplate.text,
            EmailSubjectText = LanguageManager.Instance.LMan.getString("INVITEMESSAGE3")
        };

        // The continuation runs on Unity's main thread, since it calls StartCoroutine, PlayerPrefs and
        // the UI.
        FirebaseInvites.SendInviteAsync(invite).ContinueWith(sendTask =>
        {
            if (sendTask.IsCanceled)
            {
                return;
            }
            if (sendTask.IsFaulted)
            { return; }
            if (sendTask.IsCompleted)
            {
                // Copies InvitationIds into a list only so they can be counted.
                int numinvites = new Boo.Lang.List(sendTask.Result.InvitationIds).Count;
                PlayerPrefs.SetInt("Invite", PlayerPrefs.GetInt("Invite") + numinvites);
                // In the unlock path, the coin banner sits at x 0, and the shop popup is closed
                // even when no invites were sent.
                if (LVL4UNLOCK)
                {
                    if (numinvites>0)
                    {
                        StartCoroutine(dosauCOINSGALORESec(Mathf.Clamp(5 * numinvites , 0, 500), 0.0f));
                    }                    
                    ShopConfirmCancel();
                    // The total is read again after the increment above. While it is under 5, a
                    // toast gives the remainder: a total of 2 shows 3 more.
                    if(PlayerPrefs.GetInt("Invite") < 5)
                    {
                        if(language == "English")
                        {
                            ShowToastUnityAndroid.ShowToast("Please invite " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " more friends.");
                        }
                        else if(language == "French")
                        {
                            ShowToastUnityAndroid.ShowToast("Invitez " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " autres amis.");
                        }
                        else if(language == "German")
                        {
                            ShowToastUnityAndroid.ShowToast("Bitte laden Sie " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " weitere Freunde ein.");
                        }
                        else if(language == "Italian")
                        {
                            ShowToastUnityAndroid.ShowToast("Si prega di invitare altri " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " amici.");
                        }
                        else if(language == "Japanese")
                        {
                            ShowToastUnityAndroid.ShowToast("もう" + (5 - PlayerPrefs.GetInt("Invite")).ToString() + "人の友達を招待してください。");
                        }
                        else if(language == "Korean")
                        {
                            ShowToastUnityAndroid.ShowToast("친구 " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " 명을 더 초대하십시오.");
                        }
                        else if(language == "Portuguese")
                        {
                            ShowToastUnityAndroid.ShowToast("Convide mais " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " amigos.");
                        }
                        else if(language == "Russian")
                        {
                            ShowToastUnityAndroid.ShowToast("Пригласите еще " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " друзей.");
                        }
                        else if(language == "Spanish")
                        {
                            ShowToastUnityAndroid.ShowToast("Por favor invitar a " + (5 - PlayerPrefs.GetInt("Invite")).ToString() + " amigos más.");
                        }
                        else if(language == "Chinese")
                        {
                            ShowToastUnityAndroid.ShowToast("请再邀请" + (5 - PlayerPrefs.GetInt("Invite")).ToString() + "位朋友。");
                        }
                    }                   
                }
                else
                {
                    // Outside the unlock path, coins are shown only when at least one invite went
                    // out. The x of -1251 selects the branch of dosauCOINSGALORESec that counts on
                    // CoinsText1.
                    if(numinvites>0)
                    {
                        StartCoroutine(dosauCOINSGALORESec(Mathf.Clamp(5 * numinvites , 0, 500), -1251.0f));
                    }
                }
            }

        }, TaskScheduler.FromCurrentSynchronizationContext()); //SendInviteAsync
    }

    /// <summary>
    /// Deducts SUBTRACTcoins from P1Items and saves straight away, one frame before the labels
    /// start to move. The two coin labels are then animated over at most about 3 seconds of frames.
    /// </summary>
    public IEnumerator COINSDECREMENT(int SUBTRACTcoins)
    {
        float duration = 3.0f;
        float speed = 0.05f;
        EvlelorCoins = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        int start = EvlelorCoins;
        int counter = 0;
        int target = EvlelorCoins - SUBTRACTcoins;
        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = target.ToString();
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        yield return delayEndOfFrame;
        // The labels count up to the new balance from 50 below it, not down from the old balance.
        // Example: a balance of 300 minus 100 gives a target of 200, and the labels show 150, 152,
        // 155 and so on, about 2.5 per frame. They pass 200 after about 20 frames, are set to
        // exactly 200, and the loop stops. The clamp stops negatives showing, so a target of 30
        // starts from 0.
        int targetlong = target - 50;
        
        for (float timer = 0; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            counter = (int)Mathf.Clamp(Mathf.Lerp(targetlong, start, progress),0, Mathf.Infinity);
            if(counter <= target)
            {
                CoinsText1.text = counter.ToString();
                CoinsText2.text = counter.ToString();
            }else{
                CoinsText1.text = target.ToString();
                CoinsText2.text = target.ToString();
                break;
            }
            yield return null;
        }   
    }

    /// <summary>
    /// Adds gaincoins to P1Items and saves before any waiting, then shows the "+coins" banner at x
    /// xPOS, y 45, and counts a label up. An xPOS of -1251 counts CoinsText1, and CoinsText3 when
    /// it is set; any other x counts only CoinsText2. Both modes write the final target to
    /// CoinsText1 and CoinsText2, and UploadData runs after the counting.
    /// </summary>
    public IEnumerator dosauCOINSGALORESec(int gaincoins, float xPOS)
    {
        // The banner is moved only when its x differs from the requested one.
        if (dosauCOINS.transform.localPosition.x != xPOS)
        {
            dosauCOINS.transform.localPosition = new Vector3(xPOS, 45.0f, 0.0f);
        }

        // The banner background is loaded lazily, only while the image has no sprite.
        if(doSauCoinsBG.sprite == null)
        {
            doSauCoinsBG.sprite = Resources.LoadAsync<Sprite>("Images/Shared/DoSauCoinsBG").asset as Sprite;
        }

        float duration = 2.0f;
        float speed = 0.01f;
        EvlelorCoins = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        int start = EvlelorCoins;
        int counter = 0;
        int target = EvlelorCoins + gaincoins;
        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = target.ToString();
        
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        yield return delay0point05s;
        dosauCOINS.SetActive(true);
        dosauCOINS.GetComponent<Animation>().Play("SECONDARYCOINS");
        DoSauCoinsText.font = LanguageManager.Instance.FontInUse;
        DoSauCoinsText.SetText("+" + gaincoins + " " + LanguageManager.Instance.LMan.getString("BAKICOINS"));
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        // The count aims 50 past the target so that the label overtakes it, and the exact total is
        // then written by the else branch. Example: 200 plus 100 lerps from 200 toward 350 at
        // about 0.75 per frame, passes 300 after about 134 frames, and is then set to 300.
        int targetlong = target + 50;
        
        if (xPOS!= -1251.0f)
        {
            for (float timer = 0; timer <= duration; timer += speed)
            {
                float progress = timer / duration;
                counter = (int)Mathf.Clamp(Mathf.Lerp(start, targetlong, progress),0, Mathf.Infinity);
                if(counter <= target)
                {
                    CoinsText2.text = counter.ToString();
                }else{
                    CoinsText2.text = target.ToString();
                    CoinsText1.text = target.ToString();
                    break;
                }
                yield return null;
            }             
        }
        else
        {
            for (float timer = 0; timer <= duration; timer += speed)
            {
                float progress = timer / duration;
                counter = (int)Mathf.Clamp(Mathf.Lerp(start, targetlong, progress),0, Mathf.Infinity);
                if(counter <= target)
                {
                    CoinsText1.text = counter.ToString();
                    if(CoinsText3 != null)
                    {
                        CoinsText3.text = counter.ToString();
                    }
                }else{
                    CoinsText2.text = target.ToString();
                    CoinsText1.text = target.ToString();
                    if(CoinsText3 != null)
                    {
                        CoinsText3.text = target.ToString();
                    }
                    break;
                }
                yield return null;
            }
        }    
        // Called only after the counting loop has finished, while the balance was saved locally at
        // the start.
        DesiPlayerPrefs.Instance.UploadData();   
    }

    /// <summary>
    /// This replays a gain from the "OldEvlelorCoins" snapshot. It neither changes nor saves the
    /// profile balance.
    /// </summary>
    public IEnumerator dosauCOINSGALOREReturningSec(int gaincoins, float xPOS)
    {
        // The CoinsText4 holder is shown first because, for any x other than -1251, CoinsText4 is
        // the only label counted.
        CoinsText4.transform.parent.gameObject.SetActive(true);
        if (dosauCOINS.transform.localPosition.x != xPOS)
        {
            dosauCOINS.transform.localPosition = new Vector3(xPOS, 45.0f, 0.0f);
        }

        if(doSauCoinsBG.sprite == null)
        {
            doSauCoinsBG.sprite = Resources.LoadAsync<Sprite>("Images/Shared/DoSauCoinsBG").asset as Sprite;
        }

        float duration = 2.0f;
        float speed = 0.01f;

        // A missing key reads as 0. The key is deleted straight away, so a second call starts from
        // 0 unless the key is stored again in between.
        int OLDEvlelorCoins = PlayerPrefs.GetInt("OldEvlelorCoins");
        int start = OLDEvlelorCoins;
        int counter = 0;
        int target = OLDEvlelorCoins + gaincoins;
        PlayerPrefs.DeleteKey("OldEvlelorCoins");
        CoinsText4.text = OLDEvlelorCoins.ToString();
        yield return delay0point2s;
 
        dosauCOINS.SetActive(true);
        dosauCOINS.GetComponent<Animation>().Play("SECONDARYCOINS");
        DoSauCoinsText.font = LanguageManager.Instance.FontInUse;
        DoSauCoinsText.SetText("+" + gaincoins + " " + LanguageManager.Instance.LMan.getString("BAKICOINS"));
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        // Uses the same 50-coin overshoot as dosauCOINSGALORESec. Here each branch writes the
        // exact target only to the one label it counts.
        int targetlong = target + 50;
        
        if (xPOS!= -1251.0f)
        {
            for (float timer = 0; timer <= duration; timer += speed)
            {
                float progress = timer / duration;
                counter = (int)Mathf.Clamp(Mathf.Lerp(start, targetlong, progress),0, Mathf.Infinity);
                if(counter <= target)
                {
                    CoinsText4.text = counter.ToString();
                }
                else
                {
                    CoinsText4.text = target.ToString();
                    break;
                }
                yield return null;
            } 
        }else{
            for (float timer = 0; timer <= duration; timer += speed)
            {
                float progress = timer / duration;
                counter = (int)Mathf.Clamp(Mathf.Lerp(start, targetlong, progress),0, Mathf.Infinity);
                if(counter <= target)
                {
                    CoinsText1.text = counter.ToString();
                }
                else
                {
                    CoinsText1.text = target.ToString();
                    break;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Renames the profile stored under editablePid to the trimmed ENTERTEXT3 text, unless any
    /// stored name matches it ignoring case, the profile's own name included. A match plays
    /// ENTERCORRECT2 and saves nothing.
    /// </summary>
    public void EditDone()
    {
        // Max keeps the loop from running when the stored count is negative.
        int numchildProfiles = Math.Max(0, DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles"));
        bool flag = false;
        for (int i = 1; i <= numchildProfiles; ++i)
        {
            string storedName = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i);
            if (storedName.ToLower() == ENTERTEXT3.text.Trim().ToLower())
            {
                flag = true;
                break;
            }
        }

        if (flag)
        {
            ENTERTEXT3.GetComponent<Animation>().Play("ENTERCORRECT2");
        }
        else
        {
            // editablePid must still hold the edited profile's key here. It and editablePtemp are
            // cleared only after a successful save.
            DesiPlayerPrefs.Instance.es2dataProfiles.Add(editablePid, ENTERTEXT3.text.Trim());
            DesiPlayerPrefs.Instance.SaveES2ProfilesData();

            editablePid = null;
            editablePtemp = null;
            CreatedProfileName3.SetText(ENTERTEXT3.text.Trim());
            EditSuccessAnim.Play("EditSuccessful");
            // The store was updated and saved above, so the rebuilt list already shows the new
            // name.
            BuildProfilesList();

            StartCoroutine(BackProfileListFromEditAnim());
        }  
    }

    /// <summary>
    /// Works like BackProfileListAnim for the edit screen: it clears ENTERTEXT3 and returns to the
    /// list only while peecheJaChukaHai is non-zero.
    /// </summary>
    IEnumerator BackProfileListFromEditAnim()
    {
        yield return delay0point9s;
        yield return delay0point3s;
        ENTERTEXT3.text = string.Empty;
        yield return delay0point6s;
        if(peecheJaChukaHai!= 0)
        {
            BackToListProfilesFromEdit();
        }
    }

    /// <summary>
    /// Checks a new profile name and stores it, returning the trimmed name or null. Empty input
    /// plays ENTERCORRECT, and a duplicate ignoring case plays ENTERCORRECT2. While P1 still holds
    /// "---defaultprofile---", the name replaces it in P1 without a duplicate check or a count
    /// change. Otherwise it becomes P(n+1) with starting items. create1 matters only in the P1
    /// case.
    /// </summary>
    string CreateProfileMain(TMP_InputField ENTERTEXT, bool create1)
    {
        if (ENTERTEXT.text.Trim().Length == 0)
        {
            ENTERTEXT.GetComponent<Animation>().Play("ENTERCORRECT");
            return null;
        }

        int numchildProfiles;
        bool flag = false;

        // The profile store is reloaded from its file before counting, which replaces the
        // in-memory object along with any unsaved changes in it.
        DesiPlayerPrefs.Instance.es2dataProfiles = ES2.LoadAll("01021995.aob?encrypt=false&password=YOUR_PASSWORD");
        numchildProfiles = Math.Max(0, DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles"));

        // Duplicate checking is skipped while P1 holds the placeholder, because that slot is about
        // to be overwritten.
        if (DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P1").ToLower() != "---defaultprofile---")
        {
            for (int i = 1; i <= numchildProfiles; ++i)
            {
                string storedName = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i);
                if (storedName.ToLower() == ENTERTEXT.text.Trim().ToLower())
                {
                    flag = true;
                    break;
                }
            }
        }
        
        if (flag)
        {
            ENTERTEXT.GetComponent<Animation>().Play("ENTERCORRECT2");
            flag = false;
            return null;
        }
        else if (DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P1").ToLower() == "---defaultprofile---")
        {
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1", ENTERTEXT.text.Trim());
            if (create1)
            {
                // Only this path updates the home-screen label, and it adds sprite 2 in front of
                // the name.
                ProfileHS.SetText("<sprite=2>" + ENTERTEXT.text.Trim());
            }
            DesiPlayerPrefs.Instance.SaveES2ProfilesData();
            return ENTERTEXT.text.Trim();
        }

        // With NumProfiles at 2, the new profile is stored as P3 and the count becomes 3.
        ++numchildProfiles;
        DesiPlayerPrefs.Instance.es2dataProfiles.Add("NumProfiles", numchildProfiles);
        string name = "P" + numchildProfiles;
        DesiPlayerPrefs.Instance.es2dataProfiles.Add(name, ENTERTEXT.text.Trim());

        // A new profile starts with a hunger timer of 0. Its items and wearables are kept as
        // single key:value strings under P(n)Items and P(n)Wearables, not as separate keys.
        DesiPlayerPrefs.Instance.es2dataProfiles.Add(name + "EvlelorHungerTimer", 0);
        Dictionary<string, string> Items = new Dictionary<string, string>();
        Dictionary<string, string> Wearables = new Dictionary<string, string>();

        Items.Add("EvlelorCoins", "200");
        Items.Add("Gems", "50");
        Items.Add("SkillPoints", "0");
        Items.Add("EvlelorEnergy", "3");
        Items.Add("JumpVal", "1");
        Items.Add("VectorJumpVal", "0");
        Items.Add("AttackVal", "1");
        Items.Add("DefenceVal", "1");
        Items.Add("RechargeVal", "0");
        Items.Add("AttractorVal", "0");
        Items.Add("Fruits", "0");

        Items.Add("POWER1", "0");
        Items.Add("POWER2", "0");
        Items.Add("POWER3", "0");
        Items.Add("POWER4", "0");


        //Yaha order dhyaan se takiyo HEAD->SPECS->CAP->NECK->SCARF->PACK in UI
        Wearables.Add("Head", "0");        
        Wearables.Add("Specs", "0");        
        Wearables.Add("Cap", "0");
        Wearables.Add("Neck", "0");        
        Wearables.Add("Scarf", "0");
        Wearables.Add("Pack", "0");

        // Every pair is prefixed with "; " and the first two characters are removed at the end,
        // giving "EvlelorCoins:200; Gems:50; ...". An empty dictionary would make Remove throw.
        string _ItemsV = Items.Aggregate(new StringBuilder(),
            (sb, kv) => sb.Append("; ").Append(kv.Key).Append(":").Append(kv.Value),
            sb => sb.Remove(0, 2).ToString());
        DesiPlayerPrefs.Instance.es2dataProfiles.Add(name + "Items", _ItemsV);

        string _WearablesV = Wearables.Aggregate(new StringBuilder(),
            (sb, kv) => sb.Append("; ").Append(kv.Key).Append(":").Append(kv.Value),
            sb => sb.Remove(0, 2).ToString());

        DesiPlayerPrefs.Instance.es2dataProfiles.Add(name + "Wearables", _WearablesV);
        // Besides the shared store, each new profile gets its own file named after its key, such
        // as P3.aob. The file holds the name, the email copied from the store, and a TotalF of 0.
        ES2.Save<string>(ENTERTEXT.text.Trim(), name + ".aob?tag=ProfileName");
        ES2.Save<string>(DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("email"), name + ".aob?tag=email");
        ES2.Save<int>(0, name + ".aob?tag=TotalF");

        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        // es2data is reloaded from P1.aob, the current profile's file, not from the file just
        // created.
        DesiPlayerPrefs.Instance.es2data = ES2.LoadAll("P1.aob");

        return ENTERTEXT.text.Trim();
    }

    /// <summary>
    /// Shows only the switch confirmation and keeps the chosen key in PidToLoadOrCancel for the
    /// later confirm or cancel.
    /// </summary>
    void ConfirmSwitch(string Pid)
    {
        NOACCTEXT.SetActive(false);
        EMAILREQ.SetActive(false);
        WRONGPASSOWRDTXT.SetActive(false);
        SUREDELETE.SetActive(false);
        SURESWITCH.SetActive(true);
        ALREADY.SetActive(false);
        PLEASESIGNIN.SetActive(false);
        ALREADYEXISTS.SetActive(false);
        CANNOTCONTACT.SetActive(false);
        SIGNOUTTXT.SetActive(false);
        PidToLoadOrCancel = Pid;
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    /// <summary>
    /// Shows only the account-exists message.
    /// </summary>
    void EMAILACCOUNTALREADYEXISTS()
    {
        NOACCTEXT.SetActive(false);
        EMAILREQ.SetActive(false);
        WRONGPASSOWRDTXT.SetActive(false);
        SUREDELETE.SetActive(false);
        SURESWITCH.SetActive(false);
        ALREADY.SetActive(false);
        PLEASESIGNIN.SetActive(false);
        CANNOTCONTACT.SetActive(false);
        SIGNOUTTXT.SetActive(false);
        ALREADYEXISTS.SetActive(true);
        
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    /// <summary>
    /// A POSITION of "RIGHT" moves the popup content to x 12; any other value, null included, sets
    /// it back to 0. The other popup methods here leave this position unchanged, so it carries over
    /// to the popups shown after it.
    /// </summary>
    public void CANNOTCONTACTSERVER(string POSITION)
    {
        NOACCTEXT.SetActive(false);
        EMAILREQ.SetActive(false);
        WRONGPASSOWRDTXT.SetActive(false);
        SUREDELETE.SetActive(false);
        SURESWITCH.SetActive(false);
        ALREADY.SetActive(false);
        PLEASESIGNIN.SetActive(false);
        ALREADYEXISTS.SetActive(false);
        SIGNOUTTXT.SetActive(false);
        if(POSITION == "RIGHT")
        {
            PopupContent.localPosition = new Vector3(12.0f, 0.0f, 0.0f);
        }
        else
        {
            PopupContent.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        CANNOTCONTACT.SetActive(true);
        
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    /// <summary>
    /// The sign-out message, like the methods that follow, differs only in which single message is
    /// switched on.
    /// </summary>
    public void CONFIRMSIGNOUT()
    {
        NOACCTEXT.SetActive(false);
            EMAILREQ.SetActive(false);
            WRONGPASSOWRDTXT.SetActive(false);

            SUREDELETE.SetActive(false);
            SURESWITCH.SetActive(false);
            ALREADY.SetActive(false);
            PLEASESIGNIN.SetActive(false);
            CANNOTCONTACT.SetActive(false);
            ALREADYEXISTS.SetActive(false);
            SIGNOUTTXT.SetActive(true);
            PopUpHSAnim.Play("LevelSelectPopUp");
    }
    public void NOACCOUNTEXISTS()
    {
        NOACCTEXT.SetActive(true);
            EMAILREQ.SetActive(false);
            WRONGPASSOWRDTXT.SetActive(false);

            SUREDELETE.SetActive(false);
            SURESWITCH.SetActive(false);
            ALREADY.SetActive(false);
            PLEASESIGNIN.SetActive(false);
            ALREADYEXISTS.SetActive(false);
            CANNOTCONTACT.SetActive(false);
            SIGNOUTTXT.SetActive(false);
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    public void WRONGPASSOWRD()
    {
        NOACCTEXT.SetActive(false);
            EMAILREQ.SetActive(false);
            WRONGPASSOWRDTXT.SetActive(true);

            SUREDELETE.SetActive(false);
            SURESWITCH.SetActive(false);
            ALREADY.SetActive(false);
            PLEASESIGNIN.SetActive(false);
            ALREADYEXISTS.SetActive(false);
            CANNOTCONTACT.SetActive(false);
            SIGNOUTTXT.SetActive(false);
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    public void EMAILREQFUNC()
    {
        NOACCTEXT.SetActive(false);
            EMAILREQ.SetActive(true);
            WRONGPASSOWRDTXT.SetActive(false);

            SUREDELETE.SetActive(false);
            SURESWITCH.SetActive(false);
            ALREADY.SetActive(false);
            PLEASESIGNIN.SetActive(false);
            ALREADYEXISTS.SetActive(false);
            CANNOTCONTACT.SetActive(false);
            SIGNOUTTXT.SetActive(false);
        PopUpHSAnim.Play("LevelSelectPopUp");
    }
    
    /// <summary>
    /// Called from the current profile's row, where both its name and its current button lead here.
    /// </summary>
    void AlreadyCurrent()
    {
        NOACCTEXT.SetActive(false);
            EMAILREQ.SetActive(false);
            WRONGPASSOWRDTXT.SetActive(false);

            SUREDELETE.SetActive(false);
            SURESWITCH.SetActive(false);
            ALREADY.SetActive(true);
            PLEASESIGNIN.SetActive(false);
            CANNOTCONTACT.SetActive(false);
            SIGNOUTTXT.SetActive(false);
            ALREADYEXISTS.SetActive(false);
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    /// <summary>
    /// Starts the transition clip from its beginning at normal speed; PremiumPromptToShop later
    /// plays it in reverse once the shop is open.
    /// </summary>
    public void LvlPremiumPromptToShop()
    {
        Fading.Instance.Anim["SwitchProfilesTransiiton"].time = 0.0f;
        Fading.Instance.Anim["SwitchProfilesTransiiton"].speed = 1.0f;
        Fading.Instance.Anim.Play("SwitchProfilesTransiiton");
        StartCoroutine(PremiumPromptToShop());
    }

    /// <summary>
    /// Changes the screen while the transition covers it: it resets the container's position,
    /// cancels the premium popup, zooms the panel, shows the paths' holder, and opens the store by
    /// invoking its button's click handlers.
    /// </summary>
    IEnumerator PremiumPromptToShop()
    {
        yield return delay0point05s;
        yield return delay0point05s;
        HomeScreenEvlelorTouch.Container3.transform.parent.parent.localPosition = new Vector3(0.0f, -18.29f, 0.0f);            
        LPurchasePremiumPopUpCancel();
        yield return delay0point2s;
        PanelZoomAnim(qw);        
        Paths[0].transform.parent.parent.gameObject.SetActive(true);
        StoreButton.onClick.Invoke();
        yield return delayEndOfFrame;
        // The clip's time is set to its length so that the reverse run starts from the end of the
        // clip.
        Fading.Instance.Anim["SwitchProfilesTransiiton"].speed = -1.0f;
        Fading.Instance.Anim["SwitchProfilesTransiiton"].time = Fading.Instance.Anim["SwitchProfilesTransiiton"].length;
        Fading.Instance.Anim.Play("SwitchProfilesTransiiton");
    }
    /// <summary>
    /// Runs SwitchProfile as a coroutine so the switch can span several frames.
    /// </summary>
    public void SwitchConfirmed()
    {
        StartCoroutine(SwitchProfile());
    }
}
