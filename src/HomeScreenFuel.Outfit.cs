/*
 * Restores the player's saved outfit on the home-screen character and marks each matching shop
 * entry as worn. ShopApplier reads the string-keyed P1Wearables table on the DesiPlayerPrefs
 * singleton one slot at a time. For each recognised value it enables the "wearing" sprite under a
 * PRODn child of parent. It then changes the character through HomeScreenEvlelorTouch by setting
 * skeleton attachments, swapping material textures or activating game objects. Slots run in a
 * fixed order after NoProps, so a later slot such as Pack acts after the earlier calls on the same
 * parts.
 */
using UnityEngine;

public partial class HomeScreenFuel : MonoBehaviour
{
	public void ShopApplier()
	{
		HomeScreenEvlelorTouch.NoProps();
		// Head and Specs go through IntParseFast and SpecsCrownTiara together before any slot is
		// handled. Head, Specs, Cap, Neck, Scarf and Pack are read here without a ContainsKey
		// check, so this code relies on those keys being present.
		HomeScreenEvlelorTouch.SpecsCrownTiara(DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables["Head"]),
			DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Wearables["Specs"]));

		// Head "1" marks PROD1 and "2" marks PROD5. Any other value marks nothing but still
		// reaches SpecsCrownTiara as a number above.
		if (DesiPlayerPrefs.Instance.P1Wearables["Head"] == "1")
		{
			// Transform.Find returns null for a missing child, so the chained Find would throw
			// here. Only Specs "1" and Neck "2" and "3" guard against that.
			parent.Find("PROD1").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Head"] == "2")
		{
			parent.Find("PROD5").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		// All three caps set the same Winter_Cap_Back and Winter_Cap_Front attachments. They
		// differ only in the shop entry they mark and the folder the two lying-down textures are
		// loaded from.
		if (DesiPlayerPrefs.Instance.P1Wearables["Cap"] == "1")
		{
			parent.Find("PROD2").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", "Winter_Cap_Back");
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", "Winter_Cap_Front");
			// Reading .asset straight after LoadAsync waits for the load to finish, so the texture
			// is set in this call. A missing path or non-Texture asset gives null through the as
			// cast.
			HomeScreenEvlelorTouch.Shikar_LyingDown2.mainTexture =
				Resources.LoadAsync<Texture>("Evlelor_LyingdownV6_SOURCE/Shikar_LyingdownV6/Shikar_LyingDown2").asset as Texture;
			HomeScreenEvlelorTouch.Shikar_LyingDown6.mainTexture =
				Resources.LoadAsync<Texture>("Evlelor_LyingdownV6_SOURCE/Shikar_LyingdownV6/Shikar_LyingDown6").asset as Texture;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Cap"] == "2")
		{
			parent.Find("PROD3").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", "Winter_Cap_Back");
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", "Winter_Cap_Front");
			HomeScreenEvlelorTouch.Shikar_LyingDown2.mainTexture =
					Resources.LoadAsync<Texture>("wintercap2/Shikar_LyingDown2").asset as Texture;
			HomeScreenEvlelorTouch.Shikar_LyingDown6.mainTexture =
				Resources.LoadAsync<Texture>("wintercap2/Shikar_LyingDown6").asset as Texture;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Cap"] == "3")
		{
			parent.Find("PROD4").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", "Winter_Cap_Back");
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", "Winter_Cap_Front");
			HomeScreenEvlelorTouch.Shikar_LyingDown2.mainTexture =
				Resources.LoadAsync<Texture>("ribbon/Shikar_LyingDown2").asset as Texture;
			HomeScreenEvlelorTouch.Shikar_LyingDown6.mainTexture =
				Resources.LoadAsync<Texture>("ribbon/Shikar_LyingDown6").asset as Texture;
		}

		if (DesiPlayerPrefs.Instance.P1Wearables["Specs"] == "1")
		{
			// The packs wear specs 1 and bow tie 2 or 3 without their own items being owned, and an
			// item not owned is not in the inventory.
			Transform toTurnOn = parent.Find("PROD6");
			// Unity's bool conversion on the Transform skips a PROD6 child that is absent from the
			// inventory.
			if (toTurnOn)
			{
				toTurnOn.Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Specs"] == "2")
		{
			// Specs "2" to "4" map to PROD7 to PROD9 in order. For example, "3" marks PROD8.
			parent.Find("PROD7").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Specs"] == "3")
		{
			parent.Find("PROD8").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Specs"] == "4")
		{
			parent.Find("PROD9").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		// Every bow tie sets the same Bow_Tie attachment. Only the Shikar_LyingDown4 texture
		// source and the marked entry (PROD10 to PROD13) change.
		if (DesiPlayerPrefs.Instance.P1Wearables["Neck"] == "1")
		{
			HomeScreenEvlelorTouch.Shikar_LyingDown4.mainTexture =
			Resources.LoadAsync<Texture>("Evlelor_LyingdownV6_SOURCE/Shikar_LyingdownV6/Shikar_LyingDown4").asset as Texture;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
			parent.Find("PROD10").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Neck"] == "2")
		{
			HomeScreenEvlelorTouch.Shikar_LyingDown4.mainTexture =
			Resources.LoadAsync<Texture>("bowtie2/Shikar_LyingDown4").asset as Texture;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
			// Like PROD6, PROD11 and PROD12 may be missing from the inventory, so they are checked
			// before use.
			Transform toTurnOn = parent.Find("PROD11");
			if (toTurnOn)
			{
				toTurnOn.Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Neck"] == "3")
		{
			HomeScreenEvlelorTouch.Shikar_LyingDown4.mainTexture =
				Resources.LoadAsync<Texture>("bowtie3/Shikar_LyingDown4").asset as Texture;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
			Transform toTurnOn = parent.Find("PROD12");
			if (toTurnOn)
			{
				toTurnOn.Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Neck"] == "4")
		{
			HomeScreenEvlelorTouch.Shikar_LyingDown4.mainTexture =
				Resources.LoadAsync<Texture>("bowtie4/Shikar_LyingDown4").asset as Texture;
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
			parent.Find("PROD13").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		// Scarf holds "1" when worn (HomeScreenEvlelorTouch.Scarf); any other value shows nothing.
		if (DesiPlayerPrefs.Instance.P1Wearables["Scarf"] == "1")
		{
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Scarf", "Scarf");
			parent.Find("PROD14").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		// Pack runs after the individual specs and neck slots. Its BowTie and attachment calls
		// therefore come last for those parts, whatever Specs and Neck held.
		if (DesiPlayerPrefs.Instance.P1Wearables["Pack"] == "1")
		{
			HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", "Wayferers");
			HomeScreenEvlelorTouch.Shikar_LyingDown3.mainTexture =
				Resources.LoadAsync<Texture>("SpecsCrown/specs1/Shikar_LyingDown3").asset as Texture;
			HomeScreenEvlelorTouch.BowTie(0);
			HomeScreenEvlelorTouch.BowTie(2);
			parent.Find("PROD15").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (DesiPlayerPrefs.Instance.P1Wearables["Pack"] == "2")
		{
			// This second SpecsCrownTiara call, with fixed arguments 0 and 5, follows the one made
			// from the saved Head and Specs. HPWand is activated only for this pack.
			HomeScreenEvlelorTouch.SpecsCrownTiara(0, 5);
			HomeScreenEvlelorTouch.BowTie(0);
			HomeScreenEvlelorTouch.BowTie(3);
			HomeScreenEvlelorTouch.HPWand.SetActive(true);
			parent.Find("PROD16").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		// Duck, Lights, Pond and River are switched on by the key's presence alone. Their stored
		// values are never read.
		if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Duck"))
		{
			parent.Find("PROD17").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			HomeScreenEvlelorTouch.DuckGo.SetActive(true);
		}

		if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Flag"))
		{
			// Unlike the numbered slots, Flag stores the product child's name itself, and that
			// name is passed straight to parent.Find.
			string product = DesiPlayerPrefs.Instance.P1Wearables["Flag"];
			parent.Find(product).Find("wearing").GetComponent<SpriteRenderer>().enabled = true;

			if (product == "PROD18")
			{
				// PROD18 to PROD30 map to FlagImages[0] to FlagImages[12], index equal to the
				// product number minus 18. For example, PROD23 selects FlagImages[5].
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[0];
			}
			else if (product == "PROD19")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[1];
			}
			else if (product == "PROD20")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[2];
			}
			else if (product == "PROD21")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[3];
			}
			else if (product == "PROD22")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[4];
			}
			else if (product == "PROD23")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[5];
			}
			else if (product == "PROD24")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[6];
			}
			else if (product == "PROD25")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[7];
			}
			else if (product == "PROD26")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[8];
			}
			else if (product == "PROD27")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[9];
			}
			else if (product == "PROD28")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[10];
			}
			else if (product == "PROD29")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[11];
			}
			else if (product == "PROD30")
			{
				HomeScreenEvlelorTouch.FlagRend.sprite = HomeScreenEvlelorTouch.FlagImages[12];
			}
			// A product outside PROD18 to PROD30 still gets its wearing marker and shows FlagRend,
			// but keeps whatever sprite FlagRend already had.
			HomeScreenEvlelorTouch.FlagRend.gameObject.SetActive(true);
		}

		if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Lights"))
		{
			HomeScreenEvlelorTouch.Jhalar.SetActive(true);
			parent.Find("PROD31").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Pond"))
		{
			HomeScreenEvlelorTouch.PondGO.SetActive(true);
			parent.Find("PROD32").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("River"))
		{
			HomeScreenEvlelorTouch.RiverGO.SetActive(true);
			parent.Find("PROD33").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
		}

		if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Filters"))
		{
			// Filters also stores a product name. PROD34 to PROD36 select FiltersArr[0] to
			// FiltersArr[2], and any other value activates no filter and marks nothing.
			string filter = DesiPlayerPrefs.Instance.P1Wearables["Filters"];

			if (filter == "PROD34")
			{
				HomeScreenEvlelorTouch.FiltersArr[0].SetActive(true);
				parent.Find("PROD34").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			}
			else if (filter == "PROD35")
			{
				HomeScreenEvlelorTouch.FiltersArr[1].SetActive(true);
				parent.Find("PROD35").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			}
			else if (filter == "PROD36")
			{
				HomeScreenEvlelorTouch.FiltersArr[2].SetActive(true);
				parent.Find("PROD36").Find("wearing").GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}
}
