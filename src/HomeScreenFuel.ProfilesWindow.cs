/*
 * Lets the player manage saved profiles from the home screen by switching, deleting, adding and
 * editing entries in a profile list. Each slot "P1", "P2", and so on has a name, an Items string,
 * a Wearables string and a hunger timer in es2dataProfiles, plus a game data file "Pn.aob" in the
 * persistent data folder. The profile in play is kept in slot P1. Switching and deleting renumber
 * slots by shifting keys and files together, then call BuildProfilesList to redraw the list.
 * PidToLoadOrCancel holds the chosen slot: DeleteItemClicked sets it, and SwitchProfile and
 * DeleteProfile read it and then clear it.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Firebase.Analytics;
using System.IO;
using System;

public partial class HomeScreenFuel : MonoBehaviour
{
	#region EditableProfilesCode

    /// <summary>
    /// Makes the chosen slot the new P1, moves every slot below it up by one, and then loads P1 as
    /// the live data. For "P3", numID is 2: P3's file goes to a temporary name, P2 moves into P3,
    /// P1 moves into P2, and the temporary file becomes P1. Choosing "P1" gives numID 0, so the
    /// loop is skipped and P1's file moves out and back.
    /// </summary>
    public IEnumerator SwitchProfile()
	{
      	Fading.Instance.ReloadScene();
		yield return delay0point5s;
		// Drops the leading "P" and converts to a zero-based number, so "P3" gives 2.
		int numID = int.Parse(PidToLoadOrCancel.Substring(1, PidToLoadOrCancel.Length - 1)) - 1;
		FirebaseAnalytics.LogEvent("PROFILESWITCH", "Pid", numID);

        // Moves the chosen file aside first, so its slot is free when the loop moves the next
        // lower profile into it.
        File.Move(Application.persistentDataPath + "/" + PidToLoadOrCancel + ".aob", Application.persistentDataPath + "/temporarysolnetec.aob");

		// These values are read before the loop because the loop overwrites this slot's keys.
		string tempName = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>(PidToLoadOrCancel);
		string PItems = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>(PidToLoadOrCancel + "Items");
		string PWearables = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>(PidToLoadOrCancel + "Wearables");
		int PIEvlelorHungerTimer = DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>(PidToLoadOrCancel + "EvlelorHungerTimer");

		// Runs downward so each destination has already been vacated before a file is moved into
		// it, since File.Move here has no overwrite flag.
		for (int i = numID; i >= 1; i--)
		{
			File.Move(Application.persistentDataPath + "/P" + i + ".aob", Application.persistentDataPath + "/P" + (i + 1) + ".aob");
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i + 1), DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i));
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i + 1) + "Items", DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i + "Items"));
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i + 1) + "Wearables", DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i + "Wearables"));
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i + 1) + "EvlelorHungerTimer", DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("P" + i + "EvlelorHungerTimer"));
		}

		File.Move(Application.persistentDataPath + "/temporarysolnetec.aob", Application.persistentDataPath + "/P1.aob");
		DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1", tempName);
		DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1Items", PItems);
		DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1Wearables", PWearables);
		DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1EvlelorHungerTimer", PIEvlelorHungerTimer);

		DesiPlayerPrefs.Instance.es2data = ES2.LoadAll("P1.aob");
		DesiPlayerPrefs.Instance.EvlelorHungerTimer = PIEvlelorHungerTimer;
		// Turns "key:value;key:value" into a dictionary, trimming each pair: "coins:5; gems:2"
		// gives coins=5 and gems=2. An entry with no colon makes x[1] throw.
		DesiPlayerPrefs.Instance.P1Items = PItems.Split(';').Select(x => x.Trim().Split(':')).ToDictionary(x => x[0], x => x[1]);
		DesiPlayerPrefs.Instance.P1Wearables = PWearables.Split(';').Select(x => x.Trim().Split(':')).ToDictionary(x => x[0], x => x[1]);

        StartCoroutine(DesiPlayerPrefs.Instance.SwicthProfileSave());
		BuildProfilesList();
        HomeScreenEvlelorTouch.ShopSetter(true);
		// Cleared once used, as DeleteProfile and ListItemClickedCancel also do.
		PidToLoadOrCancel = null;
		
		ProfileHS.SetText("<sprite=2>" + tempName);

		StartCoroutine(LanguageManager.Instance.ReloadSceneCoro2());
	}

	/// <summary>
	/// Returns the slide panel to its first view. It clears the panel flag, makes child 0 visible,
	/// opaque, interactive and centred, and hides the created and edit-success animations.
	/// </summary>
	void resetProfilesWindow()
	{
		if (peecheJaChukaHai == 2)
		{
			peecheJaChukaHai = 0;
		}
		else if (peecheJaChukaHai == 1)
		{
			peecheJaChukaHai = 0;
		}

		GameObject tempGO = ProfilesSlideAnim.transform.GetChild(0).gameObject;
		tempGO.SetActive(true);
		CanvasGroup tempCG = tempGO.GetComponent<CanvasGroup>();
		tempCG.alpha = 1;
		tempCG.blocksRaycasts = true;
		tempCG.interactable = true;
		tempGO.transform.localPosition = Vector3.zero;
		ProfilesSlideAnim.gameObject.SetActive(true);
		ProCreatedAnim2.gameObject.SetActive(false);
		EditSuccessAnim.gameObject.SetActive(false);
	}

	public void ShowProfilesWindow()
	{
		if (!CloseButton.activeSelf)
		{
			CloseButton.SetActive(true);
		}
		resetProfilesWindow();
		BuildProfilesList();

		// Mathf.Max clamps a negative stored count to 0. The list scroll returns to its origin
		// only when there are more than three profiles.
		if (Mathf.Max(0, DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles")) > 3)
		{
			listProfilesScrollRecttCont.anchoredPosition = new Vector2(0, 0);
		}
		PopUpProfilesWindow.Play("LevelSelectPopUp");
		FirebaseAnalytics.LogEvent("PROFILESWINDOWSHOW", "ProfileWindowClick", null);
	}

	public void CloseProfilesWindow()
	{
		PopUpProfilesWindow.Play("LevelSelectPopUpCancel");
	}

	/// <summary>
	/// Stores the slot for DeleteProfile and shows the delete confirmation, hiding the other popup
	/// messages set here.
	/// </summary>
	public void DeleteItemClicked(string Pid)
	{
		NOACCTEXT.SetActive(false);
		EMAILREQ.SetActive(false);
		WRONGPASSOWRDTXT.SetActive(false);
		PidToLoadOrCancel = Pid;
		SUREDELETE.SetActive(true);
		SURESWITCH.SetActive(false);
		ALREADY.SetActive(false);
		PLEASESIGNIN.SetActive(false);
		ALREADYEXISTS.SetActive(false);
		CANNOTCONTACT.SetActive(false);
		SIGNOUTTXT.SetActive(false);
		PopUpHSAnim.Play("LevelSelectPopUp");
	}

	/// <summary>
	/// Fills the edit field with the current name and records the slot and old name in editablePid
	/// and editablePtemp. It then sets the flag to 2 for the edit panel and slides to that panel.
	/// </summary>
	public void EditItemClicked(string Pid, string txt)
	{
		ENTERTEXT3.text = txt;
		AlreadyExistsEdit.color = Color.clear;
		if (EditDoneGO.activeSelf)
		{
			EditDoneGO.SetActive(false);
		}
		peecheJaChukaHai = 2;
		ProfilesSlideAnim.Play("Profile3");
		editablePid = Pid;
		editablePtemp = txt;
		ActivateDeactivateButton();
	}

	public void ListItemClickedCancel()
	{
		PidToLoadOrCancel = null;
		PopUpHSAnim.Play("LevelSelectPopUpCancel");
	}

	public void ListItemClickedCancel2()
	{
		PopUpHSAnim.Play("LevelSelectPopUpCancel");
		StartCoroutine(Repos());
	}

	/// <summary>
	/// Waits 0.4 s so the cancel animation plays before the popup content snaps back to its origin.
	/// </summary>
	IEnumerator Repos()
	{
		yield return delay0point4s;
		PopupContent.localPosition = new Vector3(0f, 0f, 0f);
	}

	public void ListItemClickedCancel3()
	{
		PopUpHSAnim.Play("LevelSelectPopUpCancel");
	}

	/// <summary>
	/// Removes the chosen slot and shifts every higher slot down by one. Deleting "P2" of four
	/// moves P3 into P2 and P4 into P3, then drops the P4 name key, and the count becomes 3.
	/// </summary>
	public void DeleteProfile()
	{
		FirebaseAnalytics.LogEvent("DELETE_PROFILE", "Delete_Profile", null);
		DesiPlayerPrefs.Instance.es2dataProfiles.loadedData.Remove(PidToLoadOrCancel);
		DesiPlayerPrefs.Instance.es2dataProfiles.loadedData.Remove(PidToLoadOrCancel + "Items");
		DesiPlayerPrefs.Instance.es2dataProfiles.loadedData.Remove(PidToLoadOrCancel + "Wearables");

		int numprofilestemp = int.Parse(PidToLoadOrCancel.Substring(1, PidToLoadOrCancel.Length - 1));
		int numprofiles = Mathf.Max(0, DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles"));

		// Runs upward so each slot is read before the next step overwrites it. The overwrite flag
		// lets the first move replace the deleted profile's file.
		for (int i = numprofilestemp + 1; i <= numprofiles; i++)
		{
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i - 1), DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i));
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i - 1) + "Items", DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i + "Items"));
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i - 1) + "Wearables", DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P" + i + "Wearables"));
			DesiPlayerPrefs.Instance.es2dataProfiles.Add("P" + (i - 1) + "EvlelorHungerTimer", DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("P" + i + "EvlelorHungerTimer"));
			File.Move(Application.persistentDataPath + "/P" + i + ".aob", Application.persistentDataPath + "/P" + (i - 1) + ".aob", true);
		}

		DesiPlayerPrefs.Instance.es2dataProfiles.loadedData.Remove("P" + numprofiles);
		// Reloads the count, subtracts one with a floor of zero, and then saves.
		DesiPlayerPrefs.Instance.es2dataProfiles.Add("NumProfiles", Mathf.Max(0, DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles") - 1));
		DesiPlayerPrefs.Instance.SaveES2ProfilesData();

		// The game data files moved down with their profiles, so only a deleted last profile's
		// file is left to remove.
		ES2.Delete("P" + numprofiles + ".aob");

		BuildProfilesList();
		PidToLoadOrCancel = null;
		PopUpHSAnim.Play("LevelSelectPopUpCancel");
	}

	/// <summary>
	/// Opens the create panel with an empty name field and sets the flag to 1. At exactly five
	/// profiles GO is swapped for GO1; at any other count GO is restored.
	/// </summary>
	public void AddProfiles()
	{
		if (CreatedGO.activeSelf)
		{
			CreatedGO.SetActive(false);
		}
		int numProfiles = DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("NumProfiles");
		if (numProfiles == 5)
		{
			if (GO.activeSelf)
			{
				GO.SetActive(false);
				GO1.SetActive(true);
			}
		}
		else
		{
			if (GO1.activeSelf)
			{
				GO.SetActive(true);
				GO1.SetActive(false);
			}
		}
		AlreadyExistsCreate.color = Color.clear;
		ENTERTEXT2.text = string.Empty;
		peecheJaChukaHai = 1;
		ProfilesSlideAnim.Play("Profile1");
	}

	public void BackToListProfiles()
	{
		peecheJaChukaHai = 0;
		ProfilesSlideAnim.Play("Profile2");
	}

	public void BackToListProfilesFromEdit()
	{
		peecheJaChukaHai = 0;
		ProfilesSlideAnim.Play("Profile4");
    }
	#endregion
    /// <summary>
    /// Reads the coin count from the P1 item dictionary that SwitchProfile fills and shows it in
    /// both coin labels.
    /// </summary>
    public void UpdateCoinsText()
    {
        EvlelorCoins = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        var temp = EvlelorCoins.ToString();
        CoinsText1.SetText(temp);
        CoinsText2.SetText(temp);
    }
}
