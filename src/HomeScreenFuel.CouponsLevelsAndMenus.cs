/*
 * Runs the home screen's coupon redemption, level-select popups, shop scrolling and menu switching
 * for one partial class. A coupon check reads the COUPONS node from Firebase Realtime Database and
 * rewrites DesiPlayerPrefs.Instance.Prices from PricesOriginal. It then refreshes the shown prices
 * and closes the shop popup. PreElimPrompt stores the chosen level in inputsaved and picks one of
 * twelve popup objects from ES2 tags (medals, Finished, PREMIUM) and a shared ad counter. The
 * confirm handlers later read inputsaved and put the level name on Fading before loading the EMPTY
 * scene, while the menu methods set settingsBool, homeBool and levelsBool along with the active
 * panels.
 */
using System;
using System.Collections;
using System.Linq;
using Boo.Lang;
using ES2Types;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Invites;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase;
using System.Threading.Tasks;

public partial class HomeScreenFuel : MonoBehaviour
{
	
	/// <summary>
	/// Redeems the code typed in COUPONCODETEXTBOX against the COUPONS node; a coupon applies only
	/// while its USEDBY child reads "NULL", and it is then claimed by writing the lowercased
	/// profile email there.
	/// </summary>
	private IEnumerator CheckCouponCodeCoro()
		{
			// Waits one frame before starting the database read.
			yield return this.delayEndOfFrame;
			DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference("COUPONS");
			
			// The continuation is scheduled on the current synchronization context, so the UI,
			// animation and toast calls below run on Unity's main thread instead of a task pool
			// thread.
			reference.GetValueAsync().ContinueWith(delegate (Task<DataSnapshot> task)
			{
				// A faulted read calls CANNOTCONTACTSERVER and leaves every price untouched.
				if (task.IsFaulted) {
					this.CANNOTCONTACTSERVER("RIGHT");
					return;
				}
				else if (task.IsCompleted)
				{
					DataSnapshot snapshot = task.Result;
					// The typed text is used as the child key as-is, so matching depends on exact
					// case and spacing.
					String taskResult = this.COUPONCODETEXTBOX.text;
					if (snapshot.HasChild(taskResult))
					{
						if (snapshot.Child(taskResult).Child("USEDBY").Value.ToString() == "NULL")
						{
							// PRODUCTS is either "ALL" or a single product key; with "ALL" every
							// key in Prices is discounted, each from its PricesOriginal value.
							if (snapshot.Child(taskResult).Child("PRODUCTS").Value.ToString() == "ALL")
							{
								// Keys are copied into a list first because the loop writes back
								// into the Prices dictionary it came from.
								List<string> replacementArray = new List<string>(DesiPlayerPrefs.Instance.Prices.Keys);
								foreach (string i in replacementArray)
								{
									int oprice = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.PricesOriginal[i]);
									// DISCOUNT is a whole percent. Example: original 199 and
									// DISCOUNT "15" give percoff 0.15 and discount 29.85, and
									// 169.15 rounds to 169.
									float percoff = ((float)DesiPlayerPrefs.Instance.IntParseFast(snapshot.Child(taskResult).Child("DISCOUNT").Value.ToString())) / 100;
									float discount = percoff * oprice;
									int newprice = Mathf.RoundToInt(oprice - discount);
									// Prices always derive from PricesOriginal, so redeeming a
									// second coupon replaces the earlier discount instead of
									// stacking on it.
									DesiPlayerPrefs.Instance.Prices[i] = newprice.ToString();
								}
							}
							else
							{
								string product = snapshot.Child(taskResult).Child("PRODUCTS").Value.ToString();
								// Assumes the named product exists in PricesOriginal; the
								// dictionary indexer throws on a missing key.
								int oprice = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.PricesOriginal[product]);
								float percoff = ((float)DesiPlayerPrefs.Instance.IntParseFast(snapshot.Child(taskResult).Child("DISCOUNT").Value.ToString())) / 100;
								float discount = percoff * oprice;
								float newprice = Mathf.RoundToInt(oprice - discount);
								DesiPlayerPrefs.Instance.Prices[product] = Mathf.RoundToInt(newprice).ToString();
							}
							// Once the prices are rewritten, the display is refreshed, the coupon
							// icon is hidden and the discount badge plays its success animation.
							this.HomeScreenEvlelorTouch.Setprices();
							CouponIcon.gameObject.SetActive(false);
							PERCOFF.SetText("-" + snapshot.Child(taskResult).Child("DISCOUNT").Value.ToString() + "%");
							PERCOFF.transform.parent.GetComponent<Animation>().Play("COUPON SUCCESS");
							// Marks the coupon as used by this profile so a later check fails the
							// "NULL" test.
							reference.Child(taskResult).Child("USEDBY").SetValueAsync(DesiPlayerPrefs.Instance.es2dataProfiles.Load<String>("email").ToLower());
							ShopConfirmCancel();
						}
						else if (snapshot.Child(taskResult).ChildrenCount == 3)
						{
						}
					}
					else
					{
						// An unknown code shakes the text box and shows a toast in the language
						// saved under the "Language" PlayerPrefs key; any other language value
						// gets no toast.
						COUPONCODETEXTBOX.GetComponent<Animation>().Play("ENTERCORRECT");
						string langu = PlayerPrefs.GetString("Language");
						if (langu == "English")
						{
							ShowToastUnityAndroid.ShowToast("Wrong copuon code.");
						}
						else if (langu == "French")
						{
							ShowToastUnityAndroid.ShowToast("Code de coupon erroné.");
						}
						else if (langu == "German")
						{
							ShowToastUnityAndroid.ShowToast("Falscher Gutscheincode.");
						}
						else if (langu == "Italian")
						{
							ShowToastUnityAndroid.ShowToast("Codice coupon errato.");
						}
						else if (langu == "Japanese")
						{
							ShowToastUnityAndroid.ShowToast("間違ったクーポンコード。");
						}
						else if (langu == "Korean")
						{
							ShowToastUnityAndroid.ShowToast("쿠폰 코드가 잘못되었습니다.");
						}
						else if (langu == "Portuguese")
						{
							ShowToastUnityAndroid.ShowToast("Código de cupom errado.");
						}
						else if (langu == "Russian")
						{
							ShowToastUnityAndroid.ShowToast("Неверный код купона.");
						}
						else if (langu == "Spanish")
						{
							ShowToastUnityAndroid.ShowToast("Código de cupón incorrecto.");
						}
						else if (langu == "Chinese")
						{
							ShowToastUnityAndroid.ShowToast("不正确的优惠券代码。");
						}
					}
				}
				return;
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}
	
	/// <summary>
	/// Shows only the invite-friends popup among the twelve popup objects and plays the
	/// shop-variant opening animation on the shared container.
	/// </summary>
	public void InviteFriendsToUnlockPopUp()
	{
	NotEnoughCoins.SetActive(false);
	CouponPrompt.SetActive(false);
	FruitsLocked.SetActive(false);
	InviteFriendsToUnlock.SetActive(true);
	ItemAlreadyPurchasedPopUp.SetActive(false);
	WatchAdPrompt.SetActive(false);
	WishContinue.SetActive(false);
	ShopConfirm.SetActive(false);
	PopUpConfirmLevel.SetActive(false);
	FruitsLevelBeginPrompt.SetActive(false);
	PrevLevelFirst.SetActive(false);
	LPremiumConfirm.SetActive(false);
	this.MainPopUpAnim.Play("LevelSelectPopUpShop2");
	}
	
	/// <summary>
	/// Same pattern as above, leaving only the already-purchased popup active.
	/// </summary>
	public void ItemAlreadyPurchased()
	{
	NotEnoughCoins.SetActive(false);
	CouponPrompt.SetActive(false);
	FruitsLocked.SetActive(false);
	InviteFriendsToUnlock.SetActive(false);
	ItemAlreadyPurchasedPopUp.SetActive(true);
	WatchAdPrompt.SetActive(false);
	WishContinue.SetActive(false);
	ShopConfirm.SetActive(false);
	PopUpConfirmLevel.SetActive(false);
	FruitsLevelBeginPrompt.SetActive(false);
	PrevLevelFirst.SetActive(false);
	LPremiumConfirm.SetActive(false);
	this.MainPopUpAnim.Play("LevelSelectPopUpShop2");
	}
	
	/// <summary>
	/// Opens the store first only when PopUps2 sits at exactly x = -1258, then closes the shop
	/// popup and scrolls the shop to its coins section.
	/// </summary>
	public void LerpShopToCoinsContainer() {
		if (PopUps2.localPosition.x == -1258f) {
			StoreButton.onClick.Invoke();
		}
		ShopConfirmCancel();		
		StartCoroutine(RollShopToCoins());
	}
	
	/// <summary>
	/// Eases the shop container's y toward a target that depends on PREMIUM over 1.2 seconds. The
	/// ScrollRect on ScrollSnap is disabled meanwhile so dragging cannot fight the movement.
	/// </summary>
	IEnumerator RollShopToCoins () {
		Transform ShopContainer = this.HomeScreenEvlelorTouch.Container3.transform.parent.parent;
		ScrollRect ScrollRect = ScrollSnap.GetComponent<ScrollRect>();
		ScrollRect.enabled = false;
		float elapsedTime = 0;
		Vector3 Temp = ShopContainer.localPosition;
		
		if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
			while (elapsedTime < 1.2f)
			{		
					// Lerp starts from the current y each frame, so the motion is an ease-out.
					// Example: at 0.6 s the fraction is 0.5 and the container covers half the
					// remaining distance in that frame.
					Temp.y = Mathf.Lerp(Temp.y, -18.09947f, (elapsedTime / 1.2f));
					ShopContainer.localPosition = Temp;
					elapsedTime += Time.deltaTime;
					yield return this.delayEndOfFrame;
			}
		} else {
			while (elapsedTime < 1.2f)
			{		
					Temp.y = Mathf.Lerp(Temp.y, -14.5679f, (elapsedTime / 1.2f));
					ShopContainer.localPosition = Temp;
					elapsedTime += Time.deltaTime;
					yield return this.delayEndOfFrame;
			}
		}
		ScrollRect.enabled = true;
	}
	
	

	/// <summary>
	/// Slides this object's y to -1.9 when inout is 1 and back to 0 for any other value, over 1.2
	/// seconds using the same ease-out lerp. The timer is the field elapsedTime2, so starting a
	/// second run resets the first one's clock.
	/// </summary>
	public IEnumerator LERPHOMETOINVENTORY(int inout)
	{
		elapsedTime2 = 0f;
		Vector3 Temp = this.transform.localPosition;

		if (inout == 1)
		{
			while (elapsedTime2 < 1.2f)
			{
				Temp.y = Mathf.Lerp(Temp.y, -1.9f, (elapsedTime2 / 1.2f));
				this.transform.localPosition = Temp;
				elapsedTime2 += Time.deltaTime;
				yield return this.delayEndOfFrame;
			}
		}
		else
		{
			while (elapsedTime2 < 1.2f)
			{
				Temp.y = Mathf.Lerp(Temp.y, 0f, (elapsedTime2 / 1.2f));
				this.transform.localPosition = Temp;
				elapsedTime2 += Time.deltaTime;
				yield return this.delayEndOfFrame;
			}
		}
	}

	/// <summary>
	/// Entry point when a level is tapped. It saves the level name in inputsaved for
	/// FreshStartConfirmed, ResumeLevelConfirmed and BeginMiniLevel, then chooses which popup to
	/// show.
	/// </summary>
	public void PreElimPrompt(string input)
	{
		inputsaved = input;
		if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) {

			DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(LvlClick, 1);
			DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Wind, 0.25f);

		}
		// For four fixed profile emails the level scene loads at once and an interstitial is
		// requested; the popup logic below still runs afterwards.
		if ((DesiPlayerPrefs.Instance.es2dataProfiles.Load<String>("email").ToLower() == "dev.one@mail.example") || (DesiPlayerPrefs.Instance.es2dataProfiles.Load<String>("email").ToLower() == "dev.two@mail.example") || (DesiPlayerPrefs.Instance.es2dataProfiles.Load<String>("email").ToLower() == "studio@mail.example") || (DesiPlayerPrefs.Instance.es2dataProfiles.Load<String>("email").ToLower() == "dev.three@mail.example")) {
			SceneManager.LoadScene(input);
			DesiPlayerPrefs.Instance.ShowInterstitial();
		}
		// Names without "MINI" are main levels; "L1" has its own branch with no medal or premium
		// gate.
		if (!inputsaved.Contains("MINI"))
		{
			if (inputsaved != "L1")
			{
				// L1a and L2 through L5a are open to everyone; any other main level needs the
				// PREMIUM profile tag, else the premium popup appears.
				if ((inputsaved != "L1a") && (inputsaved != "L2") && (inputsaved != "L2a") && (inputsaved != "L3") && (inputsaved != "L3a") && (inputsaved != "L4") && (inputsaved != "L4a") && (inputsaved != "L5") && (inputsaved != "L5a") && !DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"))
				{
					LPremiumConfirm.SetActive(true);
					PopUpConfirmLevel.SetActive(false);
					FruitsLevelBeginPrompt.SetActive(false);
					PrevLevelFirst.SetActive(false);
					NotEnoughCoins.SetActive(false);
					CouponPrompt.SetActive(false);
					FruitsLocked.SetActive(false);
					InviteFriendsToUnlock.SetActive(false);
					ItemAlreadyPurchasedPopUp.SetActive(false);
					WatchAdPrompt.SetActive(false);
					WishContinue.SetActive(false);
					ShopConfirm.SetActive(false);
					this.MainPopUpAnim.Play("LevelSelectPopUp");
				}
				else
				{
					string prevMedal;
					// The previous-level medal comes from the name. "L3a" splits on 'a' into
					// "L3MEDAL", while "L4" gives "MINIL3MEDAL". Any lowercase 'a' in the name
					// selects the first form.
					if (inputsaved.Contains("a")) {
						prevMedal = (inputsaved).Split('a')[0] + "MEDAL";
					} else {
						prevMedal = "MINIL" + (DesiPlayerPrefs.Instance.IntParseFast((inputsaved).Split('L')[1]) - 1) + "MEDAL";
					}
					if (DesiPlayerPrefs.Instance.es2data.TagExists(prevMedal)) //IF PREV LEVEL DONE
					{
						if (DesiPlayerPrefs.Instance.es2data.TagExists((inputsaved) + "Finished"))
						{
							// A Finished value of 0 opens the continue-or-restart popup; any other
							// value, or no tag at all, opens the plain start confirmation.
							if (DesiPlayerPrefs.Instance.es2data.Load<int>((inputsaved) + "Finished") == 0)
							{
								PopUpConfirmLevel.SetActive(false);
								FruitsLevelBeginPrompt.SetActive(false);
								PrevLevelFirst.SetActive(false);
								LPremiumConfirm.SetActive(false);
								WishContinue.SetActive(true);
								NotEnoughCoins.SetActive(false);
								CouponPrompt.SetActive(false);
								FruitsLocked.SetActive(false);
								InviteFriendsToUnlock.SetActive(false);
								ItemAlreadyPurchasedPopUp.SetActive(false);
								WatchAdPrompt.SetActive(false);
								ShopConfirm.SetActive(false);
								this.MainPopUpAnim.Play("LevelSelectPopUp");
							}
							else
							{
								if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
									PopUpConfirmLevel.SetActive(true);
									WatchAdPrompt.SetActive(false);
								} else {
									// adbool is a counter shared through DesiPlayerPrefs. From 0,
									// two level taps raise it to 1 and 2 and show the popup, and
									// the third resets it to 0 and shows WatchAdPrompt instead.
									// The wanted popup is kept in Activate.
									if (DesiPlayerPrefs.Instance.adbool == 2) {
										DesiPlayerPrefs.Instance.adbool = 0;
										WatchAdPrompt.SetActive(true);
										Activate = PopUpConfirmLevel;
										PopUpConfirmLevel.SetActive(false);
									} else {
										DesiPlayerPrefs.Instance.adbool = DesiPlayerPrefs.Instance.adbool + 1;
										PopUpConfirmLevel.SetActive(true);
										WatchAdPrompt.SetActive(false);
									}
								}
								FruitsLevelBeginPrompt.SetActive(false);
								PrevLevelFirst.SetActive(false);
								LPremiumConfirm.SetActive(false);
								NotEnoughCoins.SetActive(false);
								CouponPrompt.SetActive(false);
								FruitsLocked.SetActive(false);
								InviteFriendsToUnlock.SetActive(false);
								ItemAlreadyPurchasedPopUp.SetActive(false);
								WishContinue.SetActive(false);
								ShopConfirm.SetActive(false);
								this.MainPopUpAnim.Play("LevelSelectPopUp");
							}
						}
						else if (!DesiPlayerPrefs.Instance.es2data.TagExists((inputsaved) + "Finished"))
						{				
							if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
									PopUpConfirmLevel.SetActive(true);
									WatchAdPrompt.SetActive(false);
							} else {
								if (DesiPlayerPrefs.Instance.adbool == 2) {
									DesiPlayerPrefs.Instance.adbool = 0;
									WatchAdPrompt.SetActive(true);
									Activate = PopUpConfirmLevel;
									PopUpConfirmLevel.SetActive(false);
								} else {
									DesiPlayerPrefs.Instance.adbool = DesiPlayerPrefs.Instance.adbool + 1;
									PopUpConfirmLevel.SetActive(true);
									WatchAdPrompt.SetActive(false);
								}
							}
							FruitsLevelBeginPrompt.SetActive(false);
							PrevLevelFirst.SetActive(false);
							LPremiumConfirm.SetActive(false);
							NotEnoughCoins.SetActive(false);
							CouponPrompt.SetActive(false);
							FruitsLocked.SetActive(false);
							InviteFriendsToUnlock.SetActive(false);
							ItemAlreadyPurchasedPopUp.SetActive(false);
							WishContinue.SetActive(false);
							ShopConfirm.SetActive(false);
							this.MainPopUpAnim.Play("LevelSelectPopUp");
						}
					}
					else
					{
						PopUpConfirmLevel.SetActive(false);
						FruitsLevelBeginPrompt.SetActive(false);
						NotEnoughCoins.SetActive(false);
						CouponPrompt.SetActive(false);
						FruitsLocked.SetActive(false);
						InviteFriendsToUnlock.SetActive(false);
						ItemAlreadyPurchasedPopUp.SetActive(false);
						WishContinue.SetActive(false);
						ShopConfirm.SetActive(false);
						if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
							PrevLevelFirst.SetActive(true);
							WatchAdPrompt.SetActive(false);
						} else {
							if (DesiPlayerPrefs.Instance.adbool == 2) {
								DesiPlayerPrefs.Instance.adbool = 0;
								WatchAdPrompt.SetActive(true);
								Activate = PrevLevelFirst;
								PrevLevelFirst.SetActive(false);
							} else {
								DesiPlayerPrefs.Instance.adbool = DesiPlayerPrefs.Instance.adbool + 1;
								PrevLevelFirst.SetActive(true);
								WatchAdPrompt.SetActive(false);
							}
						}
						LPremiumConfirm.SetActive(false);					
						this.MainPopUpAnim.Play("LevelSelectPopUp");				
					}
				}
			}
			else if (DesiPlayerPrefs.Instance.es2data.TagExists((inputsaved) + "Finished"))
			{
				if (DesiPlayerPrefs.Instance.es2data.Load<int>((inputsaved) + "Finished") == 0)
				{
					NotEnoughCoins.SetActive(false);
					CouponPrompt.SetActive(false);
					FruitsLocked.SetActive(false);
					InviteFriendsToUnlock.SetActive(false);
					ItemAlreadyPurchasedPopUp.SetActive(false);
					WatchAdPrompt.SetActive(false);
					WishContinue.SetActive(true);
					ShopConfirm.SetActive(false);
					PopUpConfirmLevel.SetActive(false);
					FruitsLevelBeginPrompt.SetActive(false);
					PrevLevelFirst.SetActive(false);
					LPremiumConfirm.SetActive(false);						
					this.MainPopUpAnim.Play("LevelSelectPopUp");
				}
				else
				{
					PopUpConfirmLevel.SetActive(true);
					WatchAdPrompt.SetActive(false);
					FruitsLevelBeginPrompt.SetActive(false);
					NotEnoughCoins.SetActive(false);
					CouponPrompt.SetActive(false);
					FruitsLocked.SetActive(false);
					InviteFriendsToUnlock.SetActive(false);
					ItemAlreadyPurchasedPopUp.SetActive(false);
					WishContinue.SetActive(false);
					ShopConfirm.SetActive(false);
					PrevLevelFirst.SetActive(false);
					LPremiumConfirm.SetActive(false);						
					this.MainPopUpAnim.Play("LevelSelectPopUp");
				}
			}
			else if (!DesiPlayerPrefs.Instance.es2data.TagExists((inputsaved) + "Finished"))
			{
				PopUpConfirmLevel.SetActive(true);
				FruitsLevelBeginPrompt.SetActive(false);
				NotEnoughCoins.SetActive(false);
				CouponPrompt.SetActive(false);
				FruitsLocked.SetActive(false);
				InviteFriendsToUnlock.SetActive(false);
				ItemAlreadyPurchasedPopUp.SetActive(false);
				WatchAdPrompt.SetActive(false);
				WishContinue.SetActive(false);
				ShopConfirm.SetActive(false);
				PrevLevelFirst.SetActive(false);
				LPremiumConfirm.SetActive(false);
				this.MainPopUpAnim.Play("LevelSelectPopUp");
			}
		}
		else
		{
			// Mini levels take the text after 'L'. "MINIL7" gives "L7aMEDAL", the medal of the
			// main level that unlocks it.
			string input2 = "L" + (inputsaved).Split('L')[1] + "aMEDAL";
			// Mini levels 6 to 9 need PREMIUM; without it the premium popup opens and the method
			// returns before the medal check.
			if ((input2 == "L6aMEDAL") || (input2 == "L7aMEDAL") || (input2 == "L8aMEDAL") || (input2 == "L9aMEDAL")) {
				if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
					LPremiumConfirm.SetActive(true);
					PopUpConfirmLevel.SetActive(false);
					FruitsLevelBeginPrompt.SetActive(false);
					PrevLevelFirst.SetActive(false);
					NotEnoughCoins.SetActive(false);
					CouponPrompt.SetActive(false);
					FruitsLocked.SetActive(false);
					InviteFriendsToUnlock.SetActive(false);
					ItemAlreadyPurchasedPopUp.SetActive(false);
					WatchAdPrompt.SetActive(false);
					WishContinue.SetActive(false);
					ShopConfirm.SetActive(false);
					this.MainPopUpAnim.Play("LevelSelectPopUp");
					return;
				}
			}
			// With the unlocking medal the mini-level start prompt shows, otherwise
			// PrevLevelFirst; both go through the ad counter unless the profile is premium.
			if (DesiPlayerPrefs.Instance.es2data.TagExists(input2))
			{
				if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
					FruitsLevelBeginPrompt.SetActive(true);
					WatchAdPrompt.SetActive(false);
				} else {
						if (DesiPlayerPrefs.Instance.adbool == 2) {
							DesiPlayerPrefs.Instance.adbool = 0;
							WatchAdPrompt.SetActive(true);
							Activate = FruitsLevelBeginPrompt;
							FruitsLevelBeginPrompt.SetActive(false);
						} else {
							DesiPlayerPrefs.Instance.adbool = DesiPlayerPrefs.Instance.adbool + 1;
							FruitsLevelBeginPrompt.SetActive(true);
							WatchAdPrompt.SetActive(false);
						}
				}
				PopUpConfirmLevel.SetActive(false);
				NotEnoughCoins.SetActive(false);
				CouponPrompt.SetActive(false);
				FruitsLocked.SetActive(false);
				InviteFriendsToUnlock.SetActive(false);
				ItemAlreadyPurchasedPopUp.SetActive(false);
				WishContinue.SetActive(false);
				ShopConfirm.SetActive(false);
				PrevLevelFirst.SetActive(false);
				LPremiumConfirm.SetActive(false);					
			}
			else
			{
				if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
				PrevLevelFirst.SetActive(true);
				WatchAdPrompt.SetActive(false);
				} else { 
					if (DesiPlayerPrefs.Instance.adbool == 2) {
						DesiPlayerPrefs.Instance.adbool = 0;
						WatchAdPrompt.SetActive(true);
						Activate = PrevLevelFirst;
						PrevLevelFirst.SetActive(false);
					} else {
						DesiPlayerPrefs.Instance.adbool = DesiPlayerPrefs.Instance.adbool + 1;
						PrevLevelFirst.SetActive(true);
						WatchAdPrompt.SetActive(false);
					}
				}
				FruitsLevelBeginPrompt.SetActive(false);
				PopUpConfirmLevel.SetActive(false);
				NotEnoughCoins.SetActive(false);
				CouponPrompt.SetActive(false);
				FruitsLocked.SetActive(false);
				InviteFriendsToUnlock.SetActive(false);
				ItemAlreadyPurchasedPopUp.SetActive(false);
				WishContinue.SetActive(false);
				ShopConfirm.SetActive(false);
				LPremiumConfirm.SetActive(false);
			}
			
			this.MainPopUpAnim.Play("LevelSelectPopUp");
		}	
	}
	
	/// <summary>
	/// Starts the saved level from scratch. Both audio sources roll off, the screen fades, and
	/// LevelDelay resets the level's progress before loading.
	/// </summary>
	public void FreshStartConfirmed()
	{
		StartCoroutine(VolumeRollOff(GetComponent<AudioSource>()));
		StartCoroutine(VolumeRollOff(this.BGZoomOut.GetComponent<AudioSource>()));
		LevelSelectFadeIn();
		StartCoroutine(LevelDelay(inputsaved, true));
	}
	
	/// <summary>
	/// Same as FreshStartConfirmed but keeps the saved level progress.
	/// </summary>
	public void ResumeLevelConfirmed()
	{
		StartCoroutine(VolumeRollOff(GetComponent<AudioSource>()));
		StartCoroutine(VolumeRollOff(this.BGZoomOut.GetComponent<AudioSource>()));
		LevelSelectFadeIn();
		StartCoroutine(LevelDelay(inputsaved, false));
	}
	
	
	
	public void CoinBuyMoreClickHS() {
		// The coin purchase popup opens at x 0 here and at x 15.55 from the store.
		CoinBuyMoreAnim.transform.position = new Vector3(0f, -0.25f, 0f);
		this.CoinBuyMoreAnim.Play("LevelSelectPopUp");
	}
	
	/// <summary>
	/// Shows the first exchange panel and sets the four ScaleChange items to scale 0.62 at y
	/// -92.37198, keeping each x. The same vector is reused for position, so z also becomes 0.62.
	/// ScaleChange needs at least four entries.
	/// </summary>
	public void GemsBuyMoreClickHS() {
		ExchGems1.SetActive(true);
		ExchGems2.SetActive(false);
		GemsBuyMoreAnim.transform.position = new Vector3(0f, -0.25f, 0f);
		Vector3 input = new Vector3(0.62f, 0.62f, 0.62f);
		ScaleChange[0].localScale = input;
		ScaleChange[1].localScale = input;
		ScaleChange[2].localScale = input;
		ScaleChange[3].localScale = input;
		input.y = -92.37198f;
		input.x = ScaleChange[0].localPosition.x;
		ScaleChange[0].localPosition = input;
		input.x = ScaleChange[1].localPosition.x;
		ScaleChange[1].localPosition = input;
		input.x = ScaleChange[2].localPosition.x;
		ScaleChange[2].localPosition = input;
		input.x = ScaleChange[3].localPosition.x;
		ScaleChange[3].localPosition = input;
		this.GemsBuyMoreAnim.Play("LevelSelectPopUp");
	}
	
	/// <summary>
	/// Variant with the second exchange panel, scale 0.5, y -92.77 and z 0.5 by the same reuse.
	/// </summary>
	public void GemsBuyMoreClickHSLess() {
		ExchGems1.SetActive(false);
		ExchGems2.SetActive(true);
		GemsBuyMoreAnim.transform.position = new Vector3(0f, -0.25f, 0f);
		Vector3 input = new Vector3(0.5f, 0.5f, 0.5f);
		ScaleChange[0].localScale = input;
		ScaleChange[1].localScale = input;
		ScaleChange[2].localScale = input;
		ScaleChange[3].localScale = input;
		input.y = -92.77f;
		input.x = ScaleChange[0].localPosition.x;
		ScaleChange[0].localPosition = input;
		input.x = ScaleChange[1].localPosition.x;
		ScaleChange[1].localPosition = input;
		input.x = ScaleChange[2].localPosition.x;
		ScaleChange[2].localPosition = input;
		input.x = ScaleChange[3].localPosition.x;
		ScaleChange[3].localPosition = input;
		this.GemsBuyMoreAnim.Play("LevelSelectPopUp");
	}
	
	public void CoinBuyMoreClickSTORE() {
		CoinBuyMoreAnim.transform.position = new Vector3(15.55f, -0.25f, 0f);
		this.CoinBuyMoreAnim.Play("LevelSelectPopUp");
	}
	
	public void CoinBuyMoreCancel() {
		CoinBuyMoreAnim.Play("LevelSelectPopUpCancel");
	}
	
	public void GemsBuyMoreCancel() {
		this.GemsBuyMoreAnim.Play("LevelSelectPopUpCancel");
	}
	
	/// <summary>
	/// Closes the coin popup, opens the store, then snaps the shop container straight to a
	/// PREMIUM-dependent y without animating.
	/// </summary>
	public void BuyCoinsTakeToShop() {
		CoinBuyMoreAnim.Play("LevelSelectPopUpCancel");
		StoreButton.onClick.Invoke();
		if (DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {
			this.HomeScreenEvlelorTouch.Container3.transform.parent.parent.localPosition = new Vector3(0, -18.29f, 0);
		} else {
			this.HomeScreenEvlelorTouch.Container3.transform.parent.parent.localPosition = new Vector3(0, -14.37474f, 0);
		}
	}
	
	/// <summary>
	/// Saves ES2 data after the delay, then leaves the level name on Fading and loads EMPTY.
	/// </summary>
	private IEnumerator LevelDelayFirstTime(string input)
	{
		yield return this.delay0point6s;
		DesiPlayerPrefs.Instance.SaveES2Data();
		Fading.Instance.SceneName = input;
		SceneManager.LoadScene("EMPTY");
	}
	
	/// <summary>
	/// After a 0.6 s wait, so the fade started by the caller can play, the level is reset if
	/// requested. The level name travels only through Fading.Instance.SceneName, since the scene
	/// loaded is EMPTY.
	/// </summary>
	private IEnumerator LevelDelay(string input, bool freshStart)
	{
		yield return this.delay0point6s;

		if (freshStart)
		{	
			DesiPlayerPrefs.Instance.ResetLevel(input);
		}
		Fading.Instance.SceneName = input;
		SceneManager.LoadScene("EMPTY");
	}
	
	/// <summary>
	/// Deletes a level's saved progress. The three checkpoint tags go only when cpname exists, and
	/// star tags run from 0 to the stored STARLength, each deleted if present.
	/// </summary>
	private void CleanUp(string input) {
		if (DesiPlayerPrefs.Instance.es2data.TagExists(input + "cpname")) {
			ES2.Delete(input + "cpname");
			ES2.Delete(input + "cpx");
			ES2.Delete(input + "cpy");
		}
		// The bound is reloaded from storage on every pass; the loop only deletes STAR tags and
		// never STARLength itself.
		for (int i = 0; i < DesiPlayerPrefs.Instance.es2data.Load<int>(input + "STARLength"); i++) {
			starTag = input + "STAR" + i;
			if (DesiPlayerPrefs.Instance.es2data.TagExists(starTag)) {
				ES2.Delete(starTag);
			}
		}
		ES2.Delete(input + "Fatalities");
		ES2.Delete(input + "Finished");
		ES2.Delete(input + "GemCollect");
		ES2.Delete(input + "TimTCmp");
	}
	
	/// <summary>
	/// Mini levels fade and load without the audio roll-off and with progress kept.
	/// </summary>
	public void BeginMiniLevel()
	{
		LevelSelectFadeIn();
		StartCoroutine(LevelDelay(inputsaved, false));
	}
	
	
	public void CancelButtonAnim()
	{
		MainPopUpAnim.Play("LevelSelectPopUpCancel");
	}
	

	/// <summary>
	/// Slides the inventory out, fades the home screen in and marks the inventory as closed.
	/// </summary>
	public void ShopFromInventory()
	{
		Inventory.Play("InventorySlideOut");
		HomeAnim.Play("homeFadeInRealFast");
		StartCoroutine(BringInGem());
		inventoryIn = false;
	}
	
	public void LPurchasePremiumPopUpCancel()
	{
		MainPopUpAnim.Play("LevelSelectPopUpCancel");
	}
	
	/// <summary>
	/// Plays the shop popup close animation; Repos2 then moves PopUps2 back to its resting spot
	/// after 0.4 s.
	/// </summary>
	public void ShopConfirmCancel() {
		StartCoroutine(Repos2());
		MainPopUpAnim.Play("LevelSelectPopUpCancelShop2");
	}
	

private IEnumerator Repos2 () {
			yield return delay0point4s;
			PopUps2.localPosition = new Vector3(2f, -7.83f, 0f);
}
	
	/// <summary>
	/// Passing an empty scene name starts the screen fade without naming a scene to load.
	/// </summary>
	private void LevelSelectFadeIn()
	{
		Fading.Instance.BeginFadeIn(string.Empty);
	}
	
	/// <summary>
	/// Switches to the level list. Scrolling is enabled, the home animation is paused, ScrollSnap
	/// replaces the store panel and the flags are set so only levelsBool is true; non-premium
	/// profiles get an interstitial.
	/// </summary>
	public void SeasonsMenu()
	{
		this.ScrollSnapRect._scrollRectComponent.enabled = true;
		this.HomeScreenEvlelorTouch.EvlelorHSAnimation.enabled = false;
		if (!ScrollSnap.activeSelf) {
			ScrollSnap.SetActive(true);
		}
		if (EvlelorStore.activeSelf) {
			EvlelorStore.SetActive(false);
		}
		useOfArrow = true;
		settingsBool = false;
		homeBool = false;
		levelsBool = true;

		if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {

			DesiPlayerPrefs.Instance.ShowInterstitial();
		}
	}
	
	/// <summary>
	/// Opens the store in place of ScrollSnap and clears the store notification key and badge. The
	/// store uses the same flag state as the level list, with levelsBool true.
	/// </summary>
	public void StoreClick()
	{
		if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) {

			DesiPlayerPrefs.Instance.ShowInterstitial();
		}
		// Logs a STORE_CLICK analytics event with no value.
		FirebaseAnalytics.LogEvent("STORE_CLICK", "Store_Click", null);
		PlayerPrefs.DeleteKey("StoreNoti");
		ScrollRectShop.enabled = true;
		StoreNoti.transform.parent.gameObject.SetActive(false);
		this.HomeScreenEvlelorTouch.EvlelorHSAnimation.enabled = false;
		if (ScrollSnap.activeSelf) {
			ScrollSnap.SetActive(false);
			EvlelorStore.SetActive(true);
		}
		settingsBool = false;
		homeBool = false;
		levelsBool = true;
	}
	
	/// <summary>
	/// Returns to the home view. The skeleton's alpha is restored to 1 in case a transition left it
	/// faded, its animation resumes, and only homeBool among the view flags is true.
	/// </summary>
	public void BackToHome()
	{
		if (this.HomeScreenEvlelorTouch.EvlelorHSAnimation.skeleton.A != 1f)
		{
			this.HomeScreenEvlelorTouch.EvlelorHSAnimation.skeleton.A = 1f;
		}
		this.HomeScreenEvlelorTouch.EvlelorHSAnimation.enabled = true;
		useOfArrow = false;
		settingsBool = false;
		levelsBool = false;
		homeBool = true;
		doneCheck = true;
		HomeScreenRightNow = true;
	}
	
	public void GPGMenuClick()
	{
		
	}
	
	/// <summary>
	/// Shows the loading image and starts AuthDelay, which only waits 0.3 s; nothing here hides the
	/// image again.
	/// </summary>
	public void SignInButton2() {
		ImageLoading2.SetActive(true);			
			StartCoroutine(AuthDelay());
	}
	
	private IEnumerator AuthDelay() {
	yield return delay0point3s;
	}
	
	/// <summary>
	/// fadingLoader stays true for the 0.3 s after the loading image is hidden.
	/// </summary>
	private IEnumerator FadeDisable() {
		fadingLoader = true;
		ImageLoading2.SetActive(false);
		yield return delay0point3s;
		fadingLoader = false;
	}
	
	
	/// <summary>
	/// Swaps the settings panel for the GPG menu only when settings is visible, but sets the flags
	/// to the settings state either way.
	/// </summary>
	public void LoggedInShowGPGMENU()
	{
		if (SettingsMenu.activeSelf)
		{
			SettingsMenu.SetActive(false);
			GPGMenu.SetActive(true);
		}
		settingsBool = true;
		HomeScreenRightNow = false;
		homeBool = false;
		levelsBool = false;
	}
	
	public void viewAchievements()
	{
	}
}
