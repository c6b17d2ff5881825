/*
 * Handles the shop's wear toggle for HomeScreenFuel: one product code picks a branch that changes
 * the character through HomeScreenEvlelorTouch, updates the shared
 * DesiPlayerPrefs.Instance.P1Wearables entries and switches off the markers of conflicting items
 * under the parent transform. The codes fall into groups whose markers exclude each other: PROD1
 * and PROD5 drive the first SpecsCrownTiara argument, PROD2 to PROD4 each call their own method,
 * PROD6 to PROD9 drive the second SpecsCrownTiara argument, and PROD10 to PROD13 pass 1 to 4 to
 * BowTie. PROD18 to PROD30 and PROD34 to PROD36 exclude each other through loops, and PROD15 and
 * PROD16 clear nearly every other marker. The order is always the same: the tapped marker flips
 * first, then the branch runs, then the profile is saved if the caller asked for it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;

public partial class HomeScreenFuel : MonoBehaviour
{
#region SKIN
	/// <summary>
	/// Toggles the shop item's "wearing" marker, wearingMark, applies the matching change to the
	/// character through HomeScreenEvlelorTouch, then clears the "wearing" marker on every item that
	/// cannot be worn with it. Items are looked up by name under parent, so each item's transform must
	/// be named exactly like its product code and hold a child named "wearing" with a SpriteRenderer; a
	/// missing item is skipped, but a missing "wearing" child throws. An unknown code only toggles
	/// wearingMark. Save happens last so it captures every change above.
	/// </summary>
	private void Wearer(SpriteRenderer wearingMark, string PRODUCTCODE, bool saveFile)
	{
		// The flip happens before any branch and no branch reads wearingMark afterwards. For the
		// SpecsCrownTiara codes, whether the item goes on or off depends on the saved Head or
		// Specs value, not on this marker, so the marker and the character can drift apart if
		// those values change elsewhere.
		if (!wearingMark.enabled)
		{
			wearingMark.enabled = true;
		}
		else
		{
			wearingMark.enabled = false;
		}

		// Every branch from PROD1 to PROD14 begins the same way. It switches off the PROD15 and
		// PROD16 markers, hides HPWand when a PROD16 item is present, and sets Pack to "0".
		if (PRODUCTCODE == "PROD1")
		{

			Transform toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				// HPWand is hidden only when a PROD16 item exists under parent. With no PROD16 in
				// the list, the wand is left as it is.
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			// Pack is stored as a string, and the PROD15 and PROD16 branches compare it with "1"
			// and "2" to decide which markers stay lit. Writing "0" here means a later pack tap
			// will not relight any item.
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			// The test compares the raw string, and only the other slot goes through IntParseFast.
			// For example, with Head "1" and Specs "3" the call is SpecsCrownTiara(0,3); with Head
			// "0" it is SpecsCrownTiara(1,3).
			if (DesiPlayerPrefs.Instance.P1Wearables ["Head"] != "1") {
				HomeScreenEvlelorTouch.SpecsCrownTiara (1,DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Specs"]));
			} else {
				HomeScreenEvlelorTouch.SpecsCrownTiara (0,DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Specs"]));
			}

			// PROD5 writes value 2 into the same Head argument, so the two markers exclude each
			// other. PROD1 does not clear PROD2 to PROD4, which belong to a separate group.
			toTurnOff = parent.Find("PROD5");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD2")
		{
			Transform toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			// WinterCap takes no argument, so any on or off decision happens inside it. This
			// branch only keeps PROD2, PROD3 and PROD4 exclusive.
			HomeScreenEvlelorTouch.WinterCap ();

			toTurnOff = parent.Find("PROD3");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
	

			toTurnOff = parent.Find("PROD4");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD3")
		{
			Transform toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			// This mirrors the PROD2 branch with WinterCap2 and clears the PROD2 and PROD4
			// markers.
			HomeScreenEvlelorTouch.WinterCap2 ();

			toTurnOff = parent.Find("PROD2");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}

			toTurnOff = parent.Find("PROD4");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD4")
		{
			// Here Ribbon runs before the pack markers, HPWand and Pack are reset, while PROD2 and
			// PROD3 call their method after that reset. Keep this in mind if a pack method and
			// Ribbon touch the same state.
			HomeScreenEvlelorTouch.Ribbon ();

			Transform toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			toTurnOff = parent.Find("PROD2");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD3");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD5")
		{
			Transform toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			// This is the same toggle as PROD1 but with value 2 in the Head slot. For example,
			// Head "2" and Specs "0" give SpecsCrownTiara(0,0), and any other Head gives
			// SpecsCrownTiara(2,0).
			if (DesiPlayerPrefs.Instance.P1Wearables ["Head"] != "2") {
				HomeScreenEvlelorTouch.SpecsCrownTiara (2,DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Specs"]));
			} else {
				HomeScreenEvlelorTouch.SpecsCrownTiara (0,DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Specs"]));
			}

			// Only PROD1 is cleared here, matching PROD1's clearing of PROD5.
			toTurnOff = parent.Find("PROD1");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD6")
		{
			// PROD6 to PROD9 put 1, 2, 3 or 4 into the second argument and keep the saved Head.
			// For example, with Specs "4" a tap on PROD6 gives SpecsCrownTiara(head,1), and a
			// second tap, once Specs reads "1", gives SpecsCrownTiara(head,0).
			if (DesiPlayerPrefs.Instance.P1Wearables ["Specs"] != "1") {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),1);
			} else {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),0);
			}
			// In this group Pack is reset before the pack markers are cleared. The reverse order
			// in PROD1 to PROD5 gives the same result because nothing between the two steps reads
			// Pack.
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			// Each code in the group clears the other three codes in PROD6 to PROD9 plus both
			// packs. A new code in this group has to be added to all four branches and to the
			// PROD15 and PROD16 lists.
			Transform toTurnOff = parent.Find("PROD7");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD8");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD9");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD7")
		{
			// The same pattern applies with Specs value 2. A saved Specs of "2" sends 0, and any
			// other value sends 2.
			if (DesiPlayerPrefs.Instance.P1Wearables ["Specs"] != "2") {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),2);
			} else {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),0);
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD6");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD8");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD9");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD8")
		{
			// The same pattern applies with Specs value 3.
			if (DesiPlayerPrefs.Instance.P1Wearables ["Specs"] != "3") {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),3);
			} else {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),0);
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD6");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD7");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD9");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD9")
		{
			// The same pattern applies with Specs value 4, the highest value this group uses.
			if (DesiPlayerPrefs.Instance.P1Wearables ["Specs"] != "4") {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),4);
			} else {
				HomeScreenEvlelorTouch.SpecsCrownTiara (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables ["Head"]),0);
			}
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD6");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD7");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD8");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD10")
		{
			// BowTie receives 1 to 4 for PROD10 to PROD13 whatever the current state, so any
			// removal on a second tap has to happen inside BowTie. Each branch clears the other
			// three bow-tie markers and both packs.
			HomeScreenEvlelorTouch.BowTie (1);
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD11");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD12");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD13");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD11")
		{
			// The same pattern applies with BowTie(2), clearing PROD10, PROD12 and PROD13.
			HomeScreenEvlelorTouch.BowTie (2);
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD10");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD12");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD13");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD12")
		{
			// The same pattern applies with BowTie(3), clearing PROD10, PROD11 and PROD13.
			HomeScreenEvlelorTouch.BowTie (3);
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD10");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD11");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD13");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD13")
		{
			// The same pattern applies with BowTie(4), clearing PROD10 to PROD12.
			HomeScreenEvlelorTouch.BowTie (4);
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD10");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD11");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD12");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD14")
		{
			// PROD14 belongs to no exclusive group. It only clears the pack markers and resets
			// Pack, so it can stay lit alongside items from any group except the packs.
			HomeScreenEvlelorTouch.Scarf ();
			DesiPlayerPrefs.Instance.P1Wearables ["Pack"] = "0";

			Transform toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD15")
		{
			// PROD15 never writes Pack here. It reads the value after HipsterPack has run, so any
			// change HipsterPack makes to it is seen below. It clears PROD1 to PROD14 and PROD16,
			// except PROD6 and PROD11.
			HomeScreenEvlelorTouch.HipsterPack ();

			Transform toTurnOff = parent.Find("PROD1");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD2");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD3");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD4");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD5");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD6");
			if (toTurnOff) {
				// PROD6 and PROD11 follow Pack instead of being cleared. With Pack "1" both
				// markers are lit and every other listed marker is off; with any other value all
				// of them are off.
				if(DesiPlayerPrefs.Instance.P1Wearables ["Pack"] != "1")
				{
					toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
				}
				else
				{
					toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
				}
			}
			toTurnOff = parent.Find("PROD7");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD8");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD9");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD10");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD11");
			if (toTurnOff) {
				if(DesiPlayerPrefs.Instance.P1Wearables ["Pack"] != "1")
				{
					toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
				}
				else
				{
					toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
				}
			}
			toTurnOff = parent.Find("PROD12");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD13");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD14");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD16");
			if (toTurnOff) {
				// Switching to PROD15 hides HPWand, as every other branch does when it clears
				// PROD16.
				HomeScreenEvlelorTouch.HPWand.SetActive (false);
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD16")
		{
			// PROD16 mirrors PROD15 but lets PROD12 follow Pack "2", and it does not touch HPWand
			// here, leaving the wand's state to HPPack. PROD6 and PROD11 are always cleared in
			// this branch.
			HomeScreenEvlelorTouch.HPPack ();

			Transform toTurnOff = parent.Find("PROD1");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD2");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD3");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD4");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD5");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD6");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD7");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD8");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD9");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD10");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD11");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD12");
			if (toTurnOff) {
				// Pack is read after HPPack has run. For example, Pack "2" leaves PROD12 lit while
				// PROD1 to PROD11 and PROD13 to PROD15 are switched off.
				if(DesiPlayerPrefs.Instance.P1Wearables ["Pack"] != "2")
				{
					toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
				}
				else
				{
					toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
				}
			}
			toTurnOff = parent.Find("PROD13");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD14");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
			toTurnOff = parent.Find("PROD15");
			if (toTurnOff) {
				toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (PRODUCTCODE == "PROD17")
		{
			// PROD17 and PROD31 to PROD33 each call a single method. They clear no markers and
			// leave Pack unchanged, so they combine with anything.
			HomeScreenEvlelorTouch.Duck ();
		}
		else if (PRODUCTCODE == "PROD18" || PRODUCTCODE == "PROD19" || PRODUCTCODE == "PROD20" || PRODUCTCODE == "PROD21" || PRODUCTCODE == "PROD22" || PRODUCTCODE == "PROD23" || PRODUCTCODE == "PROD24" || PRODUCTCODE == "PROD25" || PRODUCTCODE == "PROD26" || PRODUCTCODE == "PROD27" || PRODUCTCODE == "PROD28" || PRODUCTCODE == "PROD29" || PRODUCTCODE == "PROD30") 			
		{
			// PROD18 to PROD30 form one exclusive group of 13 codes, and Flag receives the code
			// string itself. A new code in this group needs both the condition above and the loop
			// bound changed.
			HomeScreenEvlelorTouch.Flag(PRODUCTCODE);
		
			Transform toTurnOff;
			// The loop walks every code in the group and skips the tapped one. For example, a tap
			// on PROD20 clears PROD18, PROD19 and PROD21 to PROD30, which is 12 lookups, and any
			// code missing under parent is skipped.
			for(int i = 18;i<=30;i++)
			{
				string prod = "PROD" + i;
				if (PRODUCTCODE != prod) {
					toTurnOff  = parent.Find(prod);
					if (toTurnOff) {
						toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
					}
				}
			}
		}
		else if (PRODUCTCODE == "PROD31")
		{
			HomeScreenEvlelorTouch.Lights ();
		}
		else if (PRODUCTCODE == "PROD32")
		{
			HomeScreenEvlelorTouch.Pond ();
		}
		else if (PRODUCTCODE == "PROD33")
		{
			HomeScreenEvlelorTouch.River ();
		}
		else if (PRODUCTCODE == "PROD34" || PRODUCTCODE == "PROD35" || PRODUCTCODE == "PROD36") 			
		{
			// The same loop pattern serves the three filter codes. For example, a tap on PROD35
			// calls Filters("PROD35") and clears PROD34 and PROD36.
			HomeScreenEvlelorTouch.Filters(PRODUCTCODE);

			Transform toTurnOff;
			for(int i = 34;i<=36;i++)
			{
				string prod = "PROD" + i;
				if (prod != PRODUCTCODE) {
					toTurnOff  = parent.Find(prod);
					if (toTurnOff) {
						toTurnOff.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
					}
				}
			}
		}	
		// When saveFile is false, SaveES2ProfilesData is not called here. The Pack writes above
		// are then only passed on by a later save, so callers that batch several Wearer calls can
		// save once at the end.
		if (saveFile) {
			DesiPlayerPrefs.Instance.SaveES2ProfilesData ();
		}
	}
#endregion
}
