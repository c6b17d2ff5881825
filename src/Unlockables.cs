/*
 * Runs the skill tree screen. On Start it loads the saved branch levels from
 * DesiPlayerPrefs.P1Items into SingletonRefrencee and paints the tree to match; MINI scenes load
 * only the jump values and the shot area. SkillClick fills the info panel with localized texts and
 * remembers the clicked skill. MasterSkill then checks prerequisites and calls
 * MasterSkillCalledFunction, which asks OnCollEnterEvents.UnlockPurchaseSkill about the cost,
 * applies the new level to gameplay objects, repaints one node, rewrites and saves the P1Items
 * string, and starts a cloud upload. Each level is held in the singleton, in P1Items and in the
 * saved string, and every purchase updates all three.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using System.Text;

/// <summary>
/// Every node and Skill reference that the coloring methods touch must be assigned in the
/// Inspector, because they are dereferenced directly.
/// </summary>
public class Unlockables : MonoBehaviour {
	/// <summary>
	/// To set branchColor, just copy paste any set of jump, vectorjump, damage, attract, defence, recharge
	/// in if else statement and do a bit of comparison with whats there, and youll get branch colors easily
	/// </summary>

	[Header("RIGHT Jump Branch")]
	public GameObject R1;
	public GameObject R2;
	public GameObject R3;
	public GameObject R1Skill;
	public GameObject R2Skill;
	public GameObject R3Skill;
	/// <summary>
	/// Paints unlocked jump nodes. Darkened by 0.25 per channel, it also tints the info panel for
	/// mastered jump skills.
	/// </summary>
	public Color JumpColor;

	[Header("LEFT Damage Branch")]
	public GameObject L1;
	public GameObject L2;
	public GameObject L3;
	public GameObject L4;
	public GameObject L5;
	public GameObject L1Skill;
	public GameObject L2Skill;
	public GameObject L3Skill;
	public GameObject L4Skill;
	public GameObject L5Skill;
	/// <summary>
	/// Paints unlocked damage nodes. Darkened by 0.2 per channel, it tints the info panel for
	/// mastered damage skills.
	/// </summary>
	public Color DamageColor;

	[Header("C Teleport Branch")]
	public GameObject C1;
	public GameObject C2;
	public GameObject C1Skill;
	public GameObject C2Skill;
	/// <summary>
	/// The info panel tint shifts this color to r−0.2, g−0.25, b+0.2 for a mastered vector jump.
	/// </summary>
	public Color TeleportColor;

	[Header("LL Attractor Branch")]
	public GameObject LL1;
	public GameObject LL2;
	public GameObject LL1Skill;
	public GameObject LL2Skill;
	/// <summary>
	/// The info panel tint shifts this color to r−0.2, g+0.2, b+0.4 for mastered attractor skills.
	/// </summary>
	public Color AttractorColor;

	[Header("LC Recharger Branch")]
	public GameObject LC1;
	public GameObject LC2;
	public GameObject LC3;
	public GameObject LC1Skill;
	public GameObject LC2Skill;
	public GameObject LC3Skill;
	/// <summary>
	/// Paints unlocked recharge nodes and, darkened by 0.2 per channel, tints the info panel for
	/// mastered recharge skills.
	/// </summary>
	public Color RechargeColor;

	[Header("RR Defence Branch")]
	public GameObject RR1;
	public GameObject RR2;
	public GameObject RR3;
	/// <summary>
	/// Defence coloring starts at RR2, so only the second and third nodes have Skill images here.
	/// </summary>
	public GameObject RR2Skill;
	public GameObject RR3Skill;

	[Header("Skill Unlocked Colors")]
	public Color UnlockedColor;
	/// <summary>
	/// Paints RR2 and RR3 when unlocked and, darkened by 0.2 per channel, tints the panel for
	/// mastered defence skills.
	/// </summary>
	public Color DefenceColor;

	public bool TripleJumpEnabled = false;
	/// <summary>
	/// Fetched in Start only in non-MINI scenes, so SkillClick depends on Start having run in such
	/// a scene.
	/// </summary>
	Image SkillInfoImage;

	/// <summary>
	/// The panel's starting color, captured before any click tints it; it is restored for skills
	/// not yet mastered.
	/// </summary>
	Color SkillLockedColor;
	public TextMeshProUGUI HeadingText;
	public TextMeshProUGUI BodyText;
	public TextMeshProUGUI ReqText;
	/// <summary>
	/// Also acts as the master button: its Button component is disabled while the shown skill is
	/// already mastered.
	/// </summary>
	public TextMeshProUGUI MasterText;

	public float magnetForce = 0.4f;

	public GameObject ShotArea;

	public StarGrabber StarGrabberScript;

	public Animation SkillInfoUIAnim;
	public Animation SkillLessPointsAnim;
	public Animation SkillLessSkillAnim;

	/// <summary>
	/// Written by SkillClick and read by MasterSkill, so a master press acts on the most recently
	/// clicked node. Before the first click it is null and MasterSkill matches no skill.
	/// </summary>
	string MasterSkillInput;
	[HideInInspector]
	public bool SkillTreeWindowOpen;

	/// <summary>
	/// Holds the requirement message shown on the requirement-not-met panel that MasterSkill opens.
	/// </summary>
	public TextMeshProUGUI REQNOTMET;

	/// <summary>
	/// Jump values load in every scene because movement needs them; everything after the MINI check
	/// is skipped in MINI scenes.
	/// </summary>
	void Start(){
		// Each level is parsed from its string in the P1Items map.
		SingletonRefrencee.Instance.VectorJumpVal = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["VectorJumpVal"]);

		SingletonRefrencee.Instance.JumpVal = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["JumpVal"]);
		// The jump count includes the ground jump, so JumpVal 3 gives 2 air jumps and JumpVal 1
		// gives none.
		SingletonRefrencee.Instance.PlatformerMotor2D.numOfAirJumps = SingletonRefrencee.Instance.JumpVal - 1;

		// In MINI scenes the shot area is shown immediately with no delay, and SkillInfoImage,
		// SkillLockedColor and the other four levels stay unset.
		if (Fading.Instance.SceneName.Contains("MINI")) {
			if (SingletonRefrencee.Instance.VectorJumpVal == 1) {
				ShotArea.SetActive(true);
			}
			return;
		}

		SkillInfoImage = SkillInfoUIAnim.GetComponent<Image>();
		// Read here, before any SkillClick can change the image, so it holds the locked look.
		SkillLockedColor = SkillInfoImage.color;

		SingletonRefrencee.Instance.AttackVal = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["AttackVal"]);
		SingletonRefrencee.Instance.DefenceVal = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["DefenceVal"]);
		SingletonRefrencee.Instance.RechargeVal = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["RechargeVal"]);
		SingletonRefrencee.Instance.AttractorVal = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["AttractorVal"]);

		// Runs after all six levels are in the singleton, because it reads every one of them.
		SetBranchColor();

		// Called only after every singleton value above has been filled in.
		SingletonRefrencee.Instance.OnCollEnterEvents.LoadAfterSingleton();
	}

	/// <summary>
	/// Paints every node up to the current level of each branch, so the tests overlap: for
	/// attackVal 4 the L2, L3 and L4 blocks all run and L5 does not. A level outside a branch's
	/// tested range, such as 0, paints nothing in that branch.
	/// </summary>
	void SetBranchColor()
	{
		int jumpVal = SingletonRefrencee.Instance.JumpVal;
		// Jump level 1 paints nothing; level 3 repeats the level 2 work and adds R3.
		if (jumpVal == 2)
		{
			R2.GetComponent<SpriteRenderer>().color = JumpColor;
			R2Skill.GetComponent<Image>().color = UnlockedColor;
			R2.transform.GetChild(1).gameObject.SetActive(true);
		}
		else if (jumpVal == 3)
		{
			R2.GetComponent<SpriteRenderer>().color = JumpColor;
			R3.GetComponent<SpriteRenderer>().color = JumpColor;
			R2Skill.GetComponent<Image>().color = UnlockedColor;
			R3Skill.GetComponent<Image>().color = UnlockedColor;
			R2.transform.GetChild(1).gameObject.SetActive(true);
			R3.transform.GetChild(1).gameObject.SetActive(true);
		}

		int rechargeVal = SingletonRefrencee.Instance.RechargeVal;
		// These three tests are separate ifs rather than else-ifs, so rechargeVal 2 passes the
		// first two and paints LC1 and LC2.
		if (rechargeVal >= 1 && rechargeVal <= 3)
		{
			LC1.GetComponent<SpriteRenderer>().color = RechargeColor;
			LC1Skill.GetComponent<Image>().color = UnlockedColor;
			LC1.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (rechargeVal == 2 || rechargeVal == 3)
		{
			LC2.GetComponent<SpriteRenderer>().color = RechargeColor;
			LC2Skill.GetComponent<Image>().color = UnlockedColor;
			LC2.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (rechargeVal == 3)
		{
			LC3.GetComponent<SpriteRenderer>().color = RechargeColor;
			LC3Skill.GetComponent<Image>().color = UnlockedColor;
			LC3.transform.GetChild(1).gameObject.SetActive(true);
		}

		// Vector jump has a single level. Here the shot area waits for the delay coroutine instead
		// of appearing at once as it does in MINI scenes.
		if (SingletonRefrencee.Instance.VectorJumpVal == 1)
		{
			C1.GetComponent<SpriteRenderer>().color = TeleportColor;
			C1Skill.GetComponent<Image>().color = UnlockedColor;
			C1.transform.GetChild(1).gameObject.SetActive(true);
			StartCoroutine(ShotAreaActivate());
		}

		int defenceVal = SingletonRefrencee.Instance.DefenceVal;
		// Defence painting starts at RR2, so defenceVal 1 leaves this branch unpainted.
		if (defenceVal == 2 || defenceVal == 3)
		{
			RR2.GetComponent<SpriteRenderer>().color = DefenceColor;
			RR2Skill.GetComponent<Image>().color = UnlockedColor;
			RR2.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (defenceVal == 3)
		{
			RR3.GetComponent<SpriteRenderer>().color = DefenceColor;
			RR3Skill.GetComponent<Image>().color = UnlockedColor;
			RR3.transform.GetChild(1).gameObject.SetActive(true);
		}

		int attackVal = SingletonRefrencee.Instance.AttackVal;
		// Damage painting starts at L2, so attackVal 1 leaves this branch unpainted.
		if (attackVal >= 2 && attackVal <= 5)
		{
			L2.GetComponent<SpriteRenderer>().color = DamageColor;
			L2Skill.GetComponent<Image>().color = UnlockedColor;
			L2.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (attackVal >= 3 && attackVal <= 5)
		{
			L3.GetComponent<SpriteRenderer>().color = DamageColor;
			L3Skill.GetComponent<Image>().color = UnlockedColor;
			L3.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (attackVal == 4 || attackVal == 5)
		{
			L4.GetComponent<SpriteRenderer>().color = DamageColor;
			L4Skill.GetComponent<Image>().color = UnlockedColor;
			L4.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (attackVal == 5)
		{
			L5.GetComponent<SpriteRenderer>().color = DamageColor;
			L5Skill.GetComponent<Image>().color = UnlockedColor;
			L5.transform.GetChild(1).gameObject.SetActive(true);
		}

		int attractorVal = SingletonRefrencee.Instance.AttractorVal;
		if (attractorVal == 1 || attractorVal == 2)
		{
			LL1.GetComponent<SpriteRenderer>().color = AttractorColor;
			LL1Skill.GetComponent<Image>().color = UnlockedColor;
			LL1.transform.GetChild(1).gameObject.SetActive(true);
		}
		// The attractor level also chooses the StarGrabber setup. Level 2 calls only
		// AttractorLevel2, not AttractorLevel1 as well.
		if (attractorVal == 1)
		{
			StarGrabberScript.AttractorLevel1();
		}
		else if (attractorVal == 2)
		{
			LL2.GetComponent<SpriteRenderer>().color = AttractorColor;
			LL2Skill.GetComponent<Image>().color = UnlockedColor;
			LL2.transform.GetChild(1).gameObject.SetActive(true);
			StarGrabberScript.AttractorLevel2();
		}
	}

	/// <summary>
	/// Waits on the singleton's shared delay1s yield instruction, then shows ShotArea.
	/// </summary>
	IEnumerator ShotAreaActivate()
	{
		yield return SingletonRefrencee.Instance.delay1s;
		ShotArea.SetActive(true);
	}

	/// <summary>
	/// Paints only the node for the branch's current level and relies on lower nodes having been
	/// painted by Start or by earlier purchases. MasterSkillCalledFunction calls it after storing
	/// the new level, so it reads the updated value. An unknown branch name, or a level with no
	/// node listed here, changes nothing.
	/// </summary>
	void SetOneBranchColor(string whichBranch)
	{
		if (whichBranch == "JumpVal")
		{
			if (SingletonRefrencee.Instance.JumpVal == 2)
			{
				R2.GetComponent<SpriteRenderer>().color = JumpColor;
				R2Skill.GetComponent<Image>().color = UnlockedColor;
				R2.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.JumpVal == 3)
			{
				R3.GetComponent<SpriteRenderer>().color = JumpColor;
				R3Skill.GetComponent<Image>().color = UnlockedColor;
				R3.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else if (whichBranch == "VectorJumpVal")
		{
			if (SingletonRefrencee.Instance.VectorJumpVal == 1)
			{
				C1.GetComponent<SpriteRenderer>().color = TeleportColor;
				C1Skill.GetComponent<Image>().color = UnlockedColor;
				C1.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else if (whichBranch == "DefenceVal")
		{
			if (SingletonRefrencee.Instance.DefenceVal == 2)
			{
				RR2.GetComponent<SpriteRenderer>().color = DefenceColor;
				RR2Skill.GetComponent<Image>().color = UnlockedColor;
				RR2.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.DefenceVal == 3)
			{
				RR3.GetComponent<SpriteRenderer>().color = DefenceColor;
				RR3Skill.GetComponent<Image>().color = UnlockedColor;
				RR3.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else if (whichBranch == "AttackVal")
		{
			if (SingletonRefrencee.Instance.AttackVal == 2)
			{
				L2.GetComponent<SpriteRenderer>().color = DamageColor;
				L2Skill.GetComponent<Image>().color = UnlockedColor;
				L2.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.AttackVal == 3)
			{
				L3.GetComponent<SpriteRenderer>().color = DamageColor;
				L3Skill.GetComponent<Image>().color = UnlockedColor;
				L3.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.AttackVal == 4)
			{
				L4.GetComponent<SpriteRenderer>().color = DamageColor;
				L4Skill.GetComponent<Image>().color = UnlockedColor;
				L4.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.AttackVal == 5)
			{
				L5.GetComponent<SpriteRenderer>().color = DamageColor;
				L5Skill.GetComponent<Image>().color = UnlockedColor;
				L5.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else if (whichBranch == "AttractorVal")
		{
			if (SingletonRefrencee.Instance.AttractorVal == 1)
			{
				LL1.GetComponent<SpriteRenderer>().color = AttractorColor;
				LL1Skill.GetComponent<Image>().color = UnlockedColor;
				LL1.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.AttractorVal == 2)
			{
				LL2.GetComponent<SpriteRenderer>().color = AttractorColor;
				LL2Skill.GetComponent<Image>().color = UnlockedColor;
				LL2.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else if (whichBranch == "RechargeVal")
		{
			if (SingletonRefrencee.Instance.RechargeVal == 1)
			{
				LC1.GetComponent<SpriteRenderer>().color = RechargeColor;
				LC1Skill.GetComponent<Image>().color = UnlockedColor;
				LC1.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.RechargeVal == 2)
			{
				LC2.GetComponent<SpriteRenderer>().color = RechargeColor;
				LC2Skill.GetComponent<Image>().color = UnlockedColor;
				LC2.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (SingletonRefrencee.Instance.RechargeVal == 3)
			{
				LC3.GetComponent<SpriteRenderer>().color = RechargeColor;
				LC3Skill.GetComponent<Image>().color = UnlockedColor;
				LC3.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
	}



	/// <summary>
	/// Builds three localization keys from the prefix. For "LC2" the heading shows LC2H and the
	/// body shows LC2B. The requirement line reads REQUIREMENT, then ": ", then LC2R, then a space
	/// and SKPOINTS.
	/// </summary>
	void RenameUITextElements(string prefix){
	    string langCode = $"{prefix}H";
	    HeadingText.SetText (LanguageManager.Instance.LMan.getString(langCode));

		langCode = $"{prefix}B";
		BodyText.SetText (LanguageManager.Instance.LMan.getString(langCode));

		langCode = $"{prefix}R";
		ReqText.SetText (LanguageManager.Instance.LMan.getString("REQUIREMENT") + ": " + LanguageManager.Instance.LMan.getString(langCode) + " " + LanguageManager.Instance.LMan.getString("SKPOINTS"));
	}

	/// <summary>
	/// Entry point for clicking a tree node. A skill counts as mastered when its branch level is at
	/// least the node's level: with AttackVal 3, OneDamage to ThreeDamage show as mastered and
	/// FourDamage as buyable. Mastered skills get the tinted panel and a disabled master button;
	/// the rest get SkillLockedColor and an enabled button.
	/// </summary>
	public void SkillClick(string WhichSkill)
	{
		// The click sound plays only while es2data has no "SFX" tag; every sound in this class
		// uses the same test.
		if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
			DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ButtonClickSFX, 1);
		}
		SkillTreeWindowOpen = true;

		// Kept for MasterSkill, which runs later from the master button.
		MasterSkillInput = WhichSkill;
		// Hidden while the panel is open; the close handlers and MasterSkill turn it back on.
		SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive (false);

		Button masterTextButton = MasterText.GetComponent<Button> ();

		// While the tree guide is unfinished, trigger "5" moves the guide animation on, and
		// MasterSkill fires "6" later.
		if(!SingletonRefrencee.Instance.OnCollEnterEvents.TreeGuideDone){
			SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.SetTrigger ("5");
		}

		if (WhichSkill == "OneJump") {
			if (SingletonRefrencee.Instance.JumpVal >= 1) {
				// Worked example: JumpColor (0.8, 0.6, 0.4) becomes (0.55, 0.35, 0.15), and the
				// alpha is taken from the panel's current color.
				SkillInfoImage.color = new Color (JumpColor.r - 0.25f, JumpColor.g - 0.25f, JumpColor.b - 0.25f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("R1");
		} else if (WhichSkill == "TwoJump") {
			if (SingletonRefrencee.Instance.JumpVal >= 2) {
				SkillInfoImage.color = new Color (JumpColor.r - 0.25f, JumpColor.g - 0.25f, JumpColor.b - 0.25f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("R2");
		} else if (WhichSkill == "ThreeJump") {
			if (SingletonRefrencee.Instance.JumpVal >= 3) {
				SkillInfoImage.color = new Color (JumpColor.r - 0.25f, JumpColor.g - 0.25f, JumpColor.b - 0.25f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("R3");
		} else if (WhichSkill == "VectorJump") {
			if (SingletonRefrencee.Instance.VectorJumpVal >= 1) {
				// Example: TeleportColor (0.5, 0.5, 0.5) becomes (0.3, 0.25, 0.7).
				SkillInfoImage.color = new Color (TeleportColor.r - 0.2f, TeleportColor.g - 0.25f, TeleportColor.b + 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            // Vector jump texts use the R4 prefix, not a C prefix.
            RenameUITextElements ("R4");
		} else if (WhichSkill == "OneDamage") {
			if (SingletonRefrencee.Instance.AttackVal >= 1) {
				SkillInfoImage.color = new Color (DamageColor.r - 0.2f, DamageColor.g - 0.2f, DamageColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("L1");
		} else if (WhichSkill == "TwoDamage") {
			if (SingletonRefrencee.Instance.AttackVal >= 2) {
				SkillInfoImage.color = new Color (DamageColor.r - 0.2f, DamageColor.g - 0.2f, DamageColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("L2");
		} else if (WhichSkill == "ThreeDamage") {
			if (SingletonRefrencee.Instance.AttackVal >= 3) {
				SkillInfoImage.color = new Color (DamageColor.r - 0.2f, DamageColor.g - 0.2f, DamageColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("L3");
		} else if (WhichSkill == "FourDamage") {
			if (SingletonRefrencee.Instance.AttackVal >= 4) {
				SkillInfoImage.color = new Color (DamageColor.r - 0.2f, DamageColor.g - 0.2f, DamageColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("L4");
		} else if (WhichSkill == "FiveDamage") {
			if (SingletonRefrencee.Instance.AttackVal >= 5) {
				SkillInfoImage.color = new Color (DamageColor.r - 0.2f, DamageColor.g - 0.2f, DamageColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("L5");
		} else if (WhichSkill == "OneAttractor") {
			if (SingletonRefrencee.Instance.AttractorVal >= 1) {
				// Example: AttractorColor (0.3, 0.4, 0.4) becomes (0.1, 0.6, 0.8).
				SkillInfoImage.color = new Color (AttractorColor.r - 0.2f, AttractorColor.g + 0.2f, AttractorColor.b + 0.4f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("LL1");
		} else if (WhichSkill == "TwoAttractor") {
			if (SingletonRefrencee.Instance.AttractorVal >= 2) {
				SkillInfoImage.color = new Color (AttractorColor.r - 0.2f, AttractorColor.g + 0.2f, AttractorColor.b + 0.4f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("LL2");
		} else if (WhichSkill == "OneDefence") {
			// OneDefence counts as mastered from DefenceVal 1, while SetBranchColor only paints
			// from RR2 upward.
			if (SingletonRefrencee.Instance.DefenceVal >= 1) {
				SkillInfoImage.color = new Color (DefenceColor.r - 0.2f, DefenceColor.g - 0.2f, DefenceColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("RR1");
		} else if (WhichSkill == "TwoDefence") {
			if (SingletonRefrencee.Instance.DefenceVal >= 2) {
				SkillInfoImage.color = new Color (DefenceColor.r - 0.2f, DefenceColor.g - 0.2f, DefenceColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("RR2");
		} else if (WhichSkill == "ThreeDefence") {
			if (SingletonRefrencee.Instance.DefenceVal >= 3) {
				SkillInfoImage.color = new Color (DefenceColor.r - 0.2f, DefenceColor.g - 0.2f, DefenceColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("RR3");
		} else if (WhichSkill == "OneRecharge") {
			if (SingletonRefrencee.Instance.RechargeVal >= 1) {
				SkillInfoImage.color = new Color (RechargeColor.r - 0.2f, RechargeColor.g - 0.2f, RechargeColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("LC1");
		} else if (WhichSkill == "TwoRecharge") {
			if (SingletonRefrencee.Instance.RechargeVal >= 2) {
				SkillInfoImage.color = new Color (RechargeColor.r - 0.2f, RechargeColor.g - 0.2f, RechargeColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("LC2");
		} else if (WhichSkill == "ThreeRecharge") {
			if (SingletonRefrencee.Instance.RechargeVal >= 3) {
				SkillInfoImage.color = new Color (RechargeColor.r - 0.2f, RechargeColor.g - 0.2f, RechargeColor.b - 0.2f, SkillInfoImage.color.a);
				masterTextButton.enabled = false;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));
			} else {
				SkillInfoImage.color = SkillLockedColor;
				masterTextButton.enabled = true;
				MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTER"));
			}

            RenameUITextElements ("LC3");
		} 
		// A WhichSkill that matches no name above reaches this point too and shows the panel with
		// its previous texts and color. The object is switched on first so its Animation can play
		// the opening clip.
		if (!SkillInfoUIAnim.gameObject.activeSelf) {
			SkillInfoUIAnim.gameObject.SetActive (true);
		}
		SkillInfoUIAnim.Play("SkillInfoUI");
	}

	/// <summary>
	/// Plays the reverse of the opening clip and brings back the DilClickerBTN that SkillClick hid.
	/// </summary>
	public void CloseSkillUIMenu()
	{
		SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive (true);
		// The coroutine clears the flag, not this method, so SkillTreeWindowOpen still reads true
		// for the rest of this frame.
		StartCoroutine (SkillTreeWindowCloseDelay());
		SkillInfoUIAnim.Play("SkillInfoUIRev");
	}

	IEnumerator SkillTreeWindowCloseDelay(){
		yield return SingletonRefrencee.Instance.delayEndOfFrame;
		SkillTreeWindowOpen = false;
	}

	/// <summary>
	/// Closes the not-enough-points panel that the failure path of MasterSkillCalledFunction opens,
	/// using the same reverse clip.
	/// </summary>
	public void CloseSkillLessMenu()
	{
		SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive (true);
		SkillLessPointsAnim.Play("SkillInfoUIRev");
	}

	/// <summary>
	/// Closes the requirement-not-met panel that MasterSkill opens together with its REQNOTMET
	/// text.
	/// </summary>
	public void CloseSkillLessSkillMenu()
	{
		SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive (true);
		SkillLessSkillAnim.Play("SkillInfoUIRev");
	}

	/// <summary>
	/// change is the cost passed to UnlockPurchaseSkill, playerprefsKey selects the branch, and
	/// value is the new level. The purchase is applied only when the call returns 1. Any other
	/// result plays the error sound and swaps the info panel for the not-enough-points panel.
	/// </summary>
	void MasterSkillCalledFunction(int change, string playerprefsKey, int value){
		int masterSkillInt = SingletonRefrencee.Instance.OnCollEnterEvents.UnlockPurchaseSkill(change);
		if (masterSkillInt == 1) {
			MasterText.GetComponent<Button>().enabled = false;
			MasterText.SetText (LanguageManager.Instance.LMan.getString ("SKILLMASTERED"));

			// Reloads the stored P1Items string instead of reading the P1Items map. The string
			// must be "key:value" pairs separated by ';' with each key appearing once, or the p[1]
			// index or ToDictionary throws. Trim removes the space that the join below leaves
			// after each ';'.
			var dictionary = DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P1Items").Split(new[]{';'}).Select(p => p.Trim().Split(new[]{':'})).ToDictionary(p => p[0], p => p[1]);

			if (playerprefsKey == "JumpVal") {
				// Each branch writes its level to three places that must agree: the singleton, the
				// in-memory P1Items map and the dictionary that gets saved.
				SingletonRefrencee.Instance.JumpVal = value;
				DesiPlayerPrefs.Instance.P1Items ["JumpVal"] = value.ToString();
				dictionary["JumpVal"] = value.ToString();
				SkillInfoUIAnim.Play("jumpTransition");
				SetOneBranchColor("JumpVal");
				// Air jumps are recomputed the same way as in Start: the new level 2 gives one air
				// jump.
				SingletonRefrencee.Instance.PlatformerMotor2D.numOfAirJumps = SingletonRefrencee.Instance.JumpVal - 1;
			} else if (playerprefsKey == "VectorJumpVal") {
				SingletonRefrencee.Instance.VectorJumpVal = value;
				DesiPlayerPrefs.Instance.P1Items ["VectorJumpVal"] = value.ToString();
				dictionary["VectorJumpVal"] = value.ToString();
				// Unlike in SetBranchColor, ShotArea is shown at once here rather than through the
				// delayed coroutine.
				SingletonRefrencee.Instance.CameraTracksPlayer.VectorTUT = true;
				SkillInfoUIAnim.Play("jumpTransition");
				SetOneBranchColor("VectorJumpVal");
				ShotArea.SetActive(true);
			} else if (playerprefsKey == "AttackVal") {
				SingletonRefrencee.Instance.AttackVal = value;
				DesiPlayerPrefs.Instance.P1Items ["AttackVal"] = value.ToString();
				dictionary["AttackVal"] = value.ToString();
				// The multiplier text shows the new level, for example "x3".
				SingletonRefrencee.Instance.OnCollEnterEvents.BonusTextMultiplier.SetText ("x" + SingletonRefrencee.Instance.AttackVal);
				// Worked example: AttackVal 3 gives 3 / 30 = 0.1.
				SingletonRefrencee.Instance.OnCollEnterEvents.EnergyDissipateRate = (float) SingletonRefrencee.Instance.AttackVal / (SingletonRefrencee.Instance.AttackVal * 10);
				SkillInfoUIAnim.Play("damageTransition");
				SetOneBranchColor("AttackVal");
			} else if (playerprefsKey == "AttractorVal") {
				SingletonRefrencee.Instance.AttractorVal = value;
				DesiPlayerPrefs.Instance.P1Items ["AttractorVal"] = value.ToString();
				dictionary["AttractorVal"] = value.ToString();
				// Any value other than 1 is handled as level 2.
				if (value == 1) {
					StarGrabberScript.AttractorLevel1 ();
				} else {
					StarGrabberScript.AttractorLevel2 ();
				}
				SkillInfoUIAnim.Play("attractorTransition");
				SetOneBranchColor("AttractorVal");
			} else if (playerprefsKey == "DefenceVal") {
				SingletonRefrencee.Instance.DefenceVal = value;
				DesiPlayerPrefs.Instance.P1Items ["DefenceVal"] = value.ToString();
				dictionary["DefenceVal"] = value.ToString();
				SkillInfoUIAnim.Play("defenceTransition");
				SetOneBranchColor("DefenceVal");
			} else if (playerprefsKey == "RechargeVal") {
				SingletonRefrencee.Instance.RechargeVal = value;
				// Both Evlelor maxima become 3 plus the level, so level 2 gives 5 energy and 5
				// health.
				SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy = 3 + value;
				SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorHealth = 3 + value;
				// Health goes into es2data under its own tag, while energy goes into P1Items and
				// the dictionary being saved.
				DesiPlayerPrefs.Instance.es2data.Add ("EvlelorHealth", SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorHealth);
				DesiPlayerPrefs.Instance.P1Items ["EvlelorEnergy"] = SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy.ToString ();
				DesiPlayerPrefs.Instance.P1Items ["RechargeVal"] = value.ToString();
				dictionary ["EvlelorEnergy"] = SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy.ToString ();
				dictionary ["RechargeVal"] = value.ToString();
				SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorDamage (0);
				SingletonRefrencee.Instance.OnCollEnterEvents.EnergyConsume (0);
				SkillInfoUIAnim.Play ("rechargeAnimation");
				SingletonRefrencee.Instance.OnCollEnterEvents.SetRechargeSpeed ();
				SetOneBranchColor ("RechargeVal");
			}
			if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
				DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.MasterSkillSFX, 1);
			}

			// Copies the current SkillPoints from the in-memory P1Items, so the saved string
			// carries that value along with the new level.
			dictionary ["SkillPoints"] = DesiPlayerPrefs.Instance.P1Items ["SkillPoints"];
			// Prefixes each pair with "; " and then removes the first two characters, so
			// {JumpVal:2, SkillPoints:40} becomes "JumpVal:2; SkillPoints:40". SkillPoints was
			// just added, so the builder is never empty when Remove runs.
			string p1ItemsString = dictionary.Aggregate(new StringBuilder(),
				(a, b) => a.Append("; ").Append(b.Key).Append(":").Append(b.Value),
				a => a.Remove(0, 2).ToString());

			// Writes the rebuilt string to the encrypted P1Items tag, then copies it into
			// es2dataProfiles, where the Load above reads P1Items on the next purchase.
			ES2.Save (p1ItemsString, "01021995.aob?tag=P1Items&encrypt=true&password=YOUR_SAVE_PASSWORD");
			DesiPlayerPrefs.Instance.es2dataProfiles.Add ("P1Items", p1ItemsString);

			// Counts purchases in PlayerPrefs; a missing key reads as 0, so the first purchase
			// stores 1.
			PlayerPrefs.SetInt ("TotalActions", PlayerPrefs.GetInt ("TotalActions") + 1);

			// The cloud upload starts only after the local save and the profile copy are updated.
			StartCoroutine (DesiPlayerPrefs.Instance.UploadCloudSaves ());
		} else {
			if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
				DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
			}
			// Failure path: the info panel closes and the not-enough-points panel opens until
			// CloseSkillLessMenu is called.
			SkillInfoUIAnim.Play ("SkillInfoUIRev");
			SkillLessPointsAnim.Play ("SkillInfoUI");
		}
	}

	/// <summary>
	/// Handler for the master button, acting on MasterSkillInput from the last SkillClick. Each
	/// buyable skill passes its cost and target level to MasterSkillCalledFunction. Higher levels
	/// first need the branch to be exactly one level lower; otherwise REQNOTMET is filled, the
	/// requirement panel opens and the error sound plays. OneJump, OneDamage and OneDefence have no
	/// case here, so pressing master on them does nothing further.
	/// </summary>
	public void MasterSkill()
	{
		// Turned back on for every press, including presses that buy nothing.
		SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive (true);

		// The first press during the guide finishes it: QGTree is added to es2data and saved to
		// file, trigger "6" moves the guide on, and the object tagged SKILLTREECOLLIDER is
		// destroyed.
		if(!SingletonRefrencee.Instance.OnCollEnterEvents.TreeGuideDone){
			DesiPlayerPrefs.Instance.es2data.Add ("QGTree", 1);
			ES2.Save (1, "P1.aob?tag=QGTree");
			SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.SetTrigger ("6");
			Destroy (GameObject.FindGameObjectWithTag ("SKILLTREECOLLIDER"));
		}

		if (MasterSkillInput == "TwoJump") {
			// TwoJump costs 20 and has no level check; SkillClick disables the button once it is
			// mastered.
			MasterSkillCalledFunction (20, "JumpVal", 2);
		} else if (MasterSkillInput == "ThreeJump") {
			// The prerequisite must match exactly: ThreeJump needs JumpVal 2, and with JumpVal 1
			// the MASTERPREV message appears instead.
			if (SingletonRefrencee.Instance.JumpVal == 2) {
				MasterSkillCalledFunction (200, "JumpVal", 3);
			} else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "VectorJump") {
			// Vector jump is unlocked by the MINIL3MEDAL tag rather than by a level, and costs
			// 500.
			if (DesiPlayerPrefs.Instance.es2data.TagExists ("MINIL3MEDAL")) {
				MasterSkillCalledFunction (500, "VectorJumpVal", 1);
			} else {
				// The message joins COMPTHIS and L3 with a space.
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("COMPTHIS") + " " + LanguageManager.Instance.LMan.getString ("L3"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "TwoDamage") {
			// Damage costs 200, 300, 400 and 500 for levels 2 to 5, and each level needs the one
			// before it.
			MasterSkillCalledFunction (200, "AttackVal", 2);
		} else if (MasterSkillInput == "ThreeDamage") {
			if (SingletonRefrencee.Instance.AttackVal == 2) {
				MasterSkillCalledFunction (300, "AttackVal", 3);
			} else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "FourDamage") {
			if (SingletonRefrencee.Instance.AttackVal == 3) {
				MasterSkillCalledFunction (400, "AttackVal", 4);
			} else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "FiveDamage") {
			if (SingletonRefrencee.Instance.AttackVal == 4) {
				MasterSkillCalledFunction (500, "AttackVal", 5);
			} else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "OneAttractor") {
			// Attractor level 1 costs 100 with no check; level 2 costs 200 and needs level 1.
			MasterSkillCalledFunction (100, "AttractorVal", 1);
		} else if (MasterSkillInput == "TwoAttractor") {
			if (SingletonRefrencee.Instance.AttractorVal == 1) {
				MasterSkillCalledFunction (200, "AttractorVal", 2);
			}else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "TwoDefence") {
			// Defence level 2 costs 200 with no check; level 3 costs 300 and needs level 2.
			MasterSkillCalledFunction (200, "DefenceVal", 2);
		} else if (MasterSkillInput == "ThreeDefence") {
			if (SingletonRefrencee.Instance.DefenceVal == 2) {
				MasterSkillCalledFunction (300, "DefenceVal", 3);
			}else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "OneRecharge") {
			// Recharge costs 100, 200 and 300, and levels 2 and 3 each need the level just below.
			MasterSkillCalledFunction (100, "RechargeVal", 1);
		} else if (MasterSkillInput == "TwoRecharge") {
			if (SingletonRefrencee.Instance.RechargeVal == 1) {
				MasterSkillCalledFunction (200, "RechargeVal", 2);
			}else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		} else if (MasterSkillInput == "ThreeRecharge") {
			if (SingletonRefrencee.Instance.RechargeVal == 2) {
				MasterSkillCalledFunction (300, "RechargeVal", 3);
			}else {
				REQNOTMET.SetText (LanguageManager.Instance.LMan.getString ("MASTERPREV"));
				SkillInfoUIAnim.Play ("SkillInfoUIRev");
				SkillLessSkillAnim.Play ("SkillInfoUI");
				if (!DesiPlayerPrefs.Instance.es2data.TagExists ("SFX")) {
					DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (SingletonRefrencee.Instance.OnCollEnterEvents.ERRORSFX, 1);
				}
			}
		}
	}
}
