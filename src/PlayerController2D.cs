/*
 * Turns player input into commands for the shared PlatformerMotor2D and into taps on level
 * objects. Awake builds the raycast layer mask, removes twigs that saved data marks as cleared,
 * loads the saved control scheme and shows its layout through ControlsSwitcher. In each unpaused
 * frame, Update raycasts new touches to knock planks and fences, break twigs or start
 * TeleportCoroutine. In scheme 1 it tracks a left-half touch for dragging and a right-half touch
 * for jumping, while schemes 2 and 3 take movement from a joystick or from buttons.
 * TeleportEngageDisEngage toggles teleportEngagedBool, which Update and ControlsSwitcher read to
 * hide the controls and turn taps into teleports.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// The attribute makes Unity add a PlatformerMotor2D to this object when the script is added. The
/// code itself always reaches the motor through SingletonRefrencee.Instance.
/// </summary>
[RequireComponent(typeof(PlatformerMotor2D))]
public class PlayerController2D : MonoBehaviour
{
    [HideInInspector]
    TreantMovement TreantMovement;
    /// <summary>
    /// Screen x of the touch being examined in the current Update iteration. It is compared with
    /// Screen.width / 2 to pick the movement or jump role.
    /// </summary>
    [HideInInspector]
    public float templeftx;
    /// <summary>
    /// Index into myTouches of the touch that steers left and right in scheme 1, or -1 when no
    /// touch holds that role.
    /// </summary>
    int index = -1;
    /// <summary>
    /// Snapshot of Input.touches from the current frame. The role indexes point into this array.
    /// </summary>
    Touch[] myTouches;
    /// <summary>
    /// Moving anchor x for drag steering. Update resets it a few pixels from the finger each time a
    /// direction is chosen.
    /// </summary>
    Vector2 fp;
    /// <summary>
    /// Last position of the steering touch, compared against fp.
    /// </summary>
    Vector2 lp;
    /// <summary>
    /// Index into myTouches of the touch that jumped in scheme 1, or -1 when none. While it is set,
    /// further right-half taps do not jump.
    /// </summary>
    int index2 = -1;
    /// <summary>
    /// Handle of the running TeleportCoroutine, or null. Update starts a teleport only while this
    /// is null, and the coroutine clears it when it finishes.
    /// </summary>
    [HideInInspector]
    public Coroutine TempCoTeleport;

    public GameObject SkeletonContainer;

    [HideInInspector]
    public Animation SkeletonContainerAnim;

    [HideInInspector]
    public Vector3 currentPosition;
    [HideInInspector]
    public Vector3 screenPoint;
    [HideInInspector]
    public Vector3 offset;
    /// <summary>
    /// Teleport target in world space. It is filled from the screen tap point, then reused for the
    /// facing and walking-direction comparisons.
    /// </summary>
    Vector3 tempVector;
    public bool playerMouseDownBool;
    [HideInInspector]
    public Camera Camera;
    public GameObject visualChild;
    [HideInInspector]
    public SkeletonAnimation visualChildAnimation;
    public GameObject Canvas;
    Coroutine tempCo3;
    Ray ray;
    RaycastHit2D[] hits;
    /// <summary>
    /// Set in Awake as the inverse of a bit set of layers, so touch raycasts ignore those layers
    /// and hit every other one.
    /// </summary>
    LayerMask layerMask;

    PlankRotationFix tempPlankRotationFix;
    /// <summary>
    /// Active control scheme: 1 is screen-half touch, 2 is the on-screen joystick and 3 is physical
    /// buttons. It is loaded from the saved "CONTROLS" value.
    /// </summary>
    [HideInInspector]
    public int playerprefcontrols;

    GameObject joystickInstance;
    GameObject physicalInstance;

    /// <summary>
    /// Twig parents still present in the scene after Awake removed the saved ones. TwigsHandler
    /// checks membership here before playing a twig's animation.
    /// </summary>
    [HideInInspector]
    public List<Transform> AllTwigs = new List<Transform>();
    public float rotationSpeed;
    Rigidbody2D PlankRB2D;
    Rigidbody2D fence;
    [HideInInspector]
    int instanceID; 
    public GameObject Arrow;

    [HideInInspector]
    public Animator ArrowChildAnimator;
    [HideInInspector]
    int cachedInstanceID = -1;

    [HideInInspector]
    public Animator ghostanim;

    BeeDamage BeeDamage;
    /// <summary>
    /// Edge latch for the joystick jump axis, so holding the stick up jumps only once until it
    /// drops below the threshold.
    /// </summary>
    bool jumpJoystick = false;
    float joystickPositionLR;
    float joystickPositionJump;

    /// <summary>
    /// Horizontal input from the physical buttons. In scheme 3, Update copies it into the motor
    /// every frame, so it stays in effect until PhysicalInputValuesFunction sets a new value.
    /// </summary>
    int physicalInputValues;

    /// <summary>
    /// Motor fall speed captured in Awake. TeleportCoroutine sets fall speed to 0 during the jump
    /// and restores it from this value.
    /// </summary>
    float tempfallSpeed;

    /// <summary>
    /// True from the first step of TeleportCoroutine until its end. While it is set, the Update
    /// code that cancels a pending teleport leaves the coroutine running.
    /// </summary>
    [HideInInspector]
    public bool teleportingInProgress = false;
    public GameObject teleportEffect;

    /// <summary>
    /// Set by TeleportEngageDisEngage. While true, scheme-1 taps no longer move or jump, and a
    /// single tap on an allowed spot starts a teleport.
    /// </summary>
    [HideInInspector]
    public bool teleportEngagedBool;

    GameObject tempTwigGO;
    /// <summary>
    /// Plays a short hit reaction on the Spine skeleton, but only when the motor reports the player
    /// on the ground. It restarts "Jump landing" at 0.8 speed from 0.069 s into the clip.
    /// </summary>
    public void FlinchOnAttack()
    {
        if (!SingletonRefrencee.Instance.PlatformerMotor2D.IsInAir())
        {
            visualChildAnimation.state.SetAnimation(0, "Jump landing", false);
            visualChildAnimation.timeScale = 0.8f;
            visualChildAnimation.state.GetCurrent(0).Time = 0.069f;
        }
    }
    public void Attack(GameObject inputGO)
    {
        // Attacks are ignored entirely while the camera is in its treeShow state.
        if (!SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
        {
            if (inputGO.layer == 10)
            {
                // Components are cached by instance ID and refetched only when the target changes.
                // cachedInstanceID is shared by enemies, planks and fences, so switching to a
                // different object always refetches.
                instanceID = inputGO.GetInstanceID();
                if (instanceID != cachedInstanceID)
                {
                    BeeDamage = inputGO.GetComponent<BeeDamage>();
                    ghostanim = inputGO.GetComponent<Animator>();
                    cachedInstanceID = instanceID;
                }

                // Starts the claw animation on the target, then runs its damage coroutine for 1
                // point on this component, so the damage sequence stops if this object is
                // disabled.
                ghostanim.Play("ClawAttack");
                StartCoroutine(BeeDamage.Damage(1));
            }
            else if (inputGO.layer == 28 || inputGO.layer == 30 || inputGO.layer == 20)
            {
                // Layers 28, 30 and 20 all use TreantMovement, cached the same way as the layer-10
                // components.
                instanceID = inputGO.GetInstanceID();
                if (instanceID != cachedInstanceID)
                {
                    TreantMovement = inputGO.GetComponent<TreantMovement>();
                    cachedInstanceID = instanceID;
                }
                if (tempCo3 != null)
                {
                    StopCoroutine(tempCo3);
                }
                // Damage runs as a coroutine on this component with 1 point, just like the
                // layer-10 branch.
                StartCoroutine(TreantMovement.Damage(1));


            }
        }
    }

    void Awake()
    {
        // Builds a bit for each excluded layer and inverts the set. For example, layer 2
        // contributes 1 << 2 = 4, and after ~ every layer except the seven listed is hit.
        layerMask = ~(1 << 2 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 19 | 1 << 21 | 1 << 22);
        // Multi-touch is required because scheme 1 steers with one finger and jumps with another
        // at the same time.
        Input.multiTouchEnabled = true;
        Camera = SingletonRefrencee.Instance.Camera;

        // Twig saving is skipped for scenes named "L1" or "L1a" and for any scene whose name
        // contains "MINI". In those scenes AllTwigs stays empty.
        if (SingletonRefrencee.Instance.SceneName != "L1" && SingletonRefrencee.Instance.SceneName != "L1a"
            && !SingletonRefrencee.Instance.SceneName.Contains("MINI"))
        {
            GameObject[] AllTwigsGO = GameObject.FindGameObjectsWithTag("TWIGS");
            for (int i = 0; i < AllTwigsGO.Length; i++)
            {
                // Each twig is renamed from the scene name plus its position in the returned
                // array, e.g. index 3 gives scene name + "TWG3". This name is the key that
                // TwigsHandler saves when the twig is cleared, so the key only matches again while
                // the find order stays the same.
                AllTwigsGO[i].name = SingletonRefrencee.Instance.SceneName + "TWG" + i.ToString();
                // A saved key means the twig was cleared in an earlier session, so it is destroyed
                // now instead of being tracked.
                if (DesiPlayerPrefs.Instance.es2data.TagExists(AllTwigsGO[i].name))
                {
                    Destroy(AllTwigsGO[i]);
                }
                else
                {
                    AllTwigs.Add(AllTwigsGO[i].transform);
                }
            }
        }
        if (Arrow != null)
        {
            ArrowChildAnimator = Arrow.transform.GetChild(0).GetComponent<Animator>();
        }

        // Read before any teleport can change fallSpeed, so it holds the motor's normal value.
        tempfallSpeed = SingletonRefrencee.Instance.PlatformerMotor2D.fallSpeed;

        visualChildAnimation = visualChild.GetComponent<SkeletonAnimation>();
        SkeletonContainerAnim = SkeletonContainer.GetComponent<Animation>();
        // The first run saves scheme 1 as the default, so later runs load a stored value.
        if (DesiPlayerPrefs.Instance.es2data.TagExists("CONTROLS"))
        {
            playerprefcontrols = DesiPlayerPrefs.Instance.es2data.Load<int>("CONTROLS");
        }
        else
        {
            DesiPlayerPrefs.Instance.es2data.Add("CONTROLS", 1);
            playerprefcontrols = 1;

        }
        // Runs last, after the Spine and Animation references are cached, to show the saved
        // layout.
        ControlsSwitcher(playerprefcontrols);
    }

    /// <summary>
    /// Can be called again at runtime to change scheme. Layouts are created on first use and
    /// afterwards only toggled, so each prefab is instantiated at most once per controller.
    /// </summary>
    public void ControlsSwitcher(int input)
    {
        // Both layouts are hidden and unregistered first, so only the chosen one is visible and
        // registered. Scheme 1 (screen-half touch) shows neither.
        if (joystickInstance != null)
        {
            if (joystickInstance.activeSelf == true)
            {
                joystickInstance.SetActive(false);
            }
            SingletonRefrencee.Instance.CanvasGroupJoy = null;
        }
        if (physicalInstance != null)
        {
            if (physicalInstance.activeSelf == true)
            {
                physicalInstance.SetActive(false);
            }
            SingletonRefrencee.Instance.CanvasGroupPhy = null;
        }
        // The new scheme is stored here only. Writing it to saved data is left to the caller.
        playerprefcontrols = input;
        if (input == 2)
        {
            if (joystickInstance == null)
            {
                // Loaded from Resources by path, so the prefab must stay at
                // "Prefabs/Controls/Ultimate UI Canvas" inside a Resources folder.
                joystickInstance = Instantiate(Resources.Load("Prefabs/Controls/Ultimate UI Canvas")) as GameObject;
            }
            else
            {
                if (joystickInstance.activeSelf == false)
                {
                    joystickInstance.SetActive(true);
                }

            }

            // The shown layout registers its CanvasGroup and fader, so ControlsFadeIn points at
            // it.
            if (SingletonRefrencee.Instance.CanvasGroupJoy == null)
            {
                SingletonRefrencee.Instance.CanvasGroupJoy = joystickInstance.GetComponent<CanvasGroup>();
                
                SingletonRefrencee.Instance.ControlsFadeIn = joystickInstance.GetComponent<ControlsFadeIn>();
                // If the layout appears while a teleport is engaged or the game is paused, it
                // starts fully hidden and non-interactive. TeleportEngageDisEngage or the unpause
                // code then fades it back through ControlsFadeIn.target.
                if (teleportEngagedBool || SingletonRefrencee.Instance.Paused)
                {
                    SingletonRefrencee.Instance.ControlsFadeIn.CanvasGroup.alpha = 0;
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 0;
                    SingletonRefrencee.Instance.CanvasGroupJoy.interactable = false;
                    SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = false;
                }
            }
        }
        else if (input == 3)
        {
            if (physicalInstance == null)
            {
                physicalInstance = Instantiate(Resources.Load("Prefabs/Controls/Physical Buttons")) as GameObject;
                // Parented under the scene Canvas without keeping world position, so it takes the
                // canvas's layout.
                physicalInstance.transform.SetParent(Canvas.transform, false);
                physicalInstance.transform.localPosition = new Vector3(0, 0, 0);
                // Sibling index 0 draws the buttons before, and so underneath, the canvas's other
                // children.
                physicalInstance.transform.SetSiblingIndex(0);
            }
            else
            {
                if (physicalInstance.activeSelf == false)
                {
                    physicalInstance.SetActive(true);
                }

            }
            if (SingletonRefrencee.Instance.CanvasGroupPhy == null)
            {
                SingletonRefrencee.Instance.CanvasGroupPhy = physicalInstance.GetComponent<CanvasGroup>();


                SingletonRefrencee.Instance.ControlsFadeIn = physicalInstance.GetComponent<ControlsFadeIn>();
                // Same hidden start as the joystick layout when the layout appears during an
                // engaged teleport or a pause.
                if (teleportEngagedBool || SingletonRefrencee.Instance.Paused)
                {
                    SingletonRefrencee.Instance.ControlsFadeIn.CanvasGroup.alpha = 0;
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 0;
                    SingletonRefrencee.Instance.CanvasGroupPhy.interactable = false;
                    SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = false;
                }
            }
        }

    }

    /// <summary>
    /// Waits 0.1 s, then has the motor run its post-vector-jump falling step and marks it as landed
    /// with the landing fix applied.
    /// </summary>
    IEnumerator LandingFixShoot()
    {
        yield return SingletonRefrencee.Instance.delay0point1s;
        SingletonRefrencee.Instance.PlatformerMotor2D.FallingFunctionAfterVectorJump();
        SingletonRefrencee.Instance.PlatformerMotor2D.landedBool = true;
        SingletonRefrencee.Instance.PlatformerMotor2D.landingfixed = true;
    }
    /// <summary>
    /// Receives the horizontal value from the physical buttons. Update applies it only in scheme 3.
    /// </summary>
    public void PhysicalInputValuesFunction(int input)
    {
        physicalInputValues = input;

    }

    public void PhysicalInputJump()
    {


        // The motor reference is null-checked because this can be called from UI events.
        if (SingletonRefrencee.Instance.PlatformerMotor2D != null)
        {
            SingletonRefrencee.Instance.PlatformerMotor2D.Jump();
        }
    }

    /// <summary>
    /// With i == 1 this engages teleport mode, and any other value disengages it. Both branches
    /// switch the Dil animator trigger, flip teleportEngagedBool at once and fade whichever control
    /// layout is registered, checking the joystick first. In scheme 1 no layout is registered, so
    /// only the flag and the text change.
    /// </summary>
    public IEnumerator TeleportEngageDisEngage(int i)
    {
            if (i == 1)
            {
                SingletonRefrencee.Instance.CameraTracksPlayer.DilAnim.SetTrigger("TeleportEngage");
                // Set before the first yield, so Update stops scheme-1 movement and jumping from
                // the very next frame.
                teleportEngagedBool = true;
                yield return SingletonRefrencee.Instance.delay0point1s;

                if (SingletonRefrencee.Instance.CanvasGroupJoy != null)
                {
                    // A target of 0 makes ControlsFadeIn fade the canvas out over the 0.2 s set
                    // below. The canvas also stops taking input at once, so taps reach the world
                    // for teleporting.
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 0;
                    if (SingletonRefrencee.Instance.CanvasGroupJoy.interactable == true)
                    {
                        SingletonRefrencee.Instance.CanvasGroupJoy.interactable = false;
                        SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = false;
                    }
                    if (SingletonRefrencee.Instance.ControlsFadeIn.enabled == false)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                    }
                    if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f;
                    }
                }
                else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
                {
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 0;
                    if (SingletonRefrencee.Instance.CanvasGroupPhy.interactable == true)
                    {
                        SingletonRefrencee.Instance.CanvasGroupPhy.interactable = false;
                        SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = false;
                    }
                    if (SingletonRefrencee.Instance.ControlsFadeIn.enabled == false)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                    }
                    if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f;
                    }
                }


                // The display shows "T" while engaged, and TeleportEngagedAha fires three times,
                // 0.5 s apart.
                SingletonRefrencee.Instance.OnCollEnterEvents.DilTextComponent.SetText("T");
                SingletonRefrencee.Instance.OnCollEnterEvents.TeleportEngagedAha();
                yield return SingletonRefrencee.Instance.delay0point5s;
                SingletonRefrencee.Instance.OnCollEnterEvents.TeleportEngagedAha();

                  yield return SingletonRefrencee.Instance.delay0point5s;
                  SingletonRefrencee.Instance.OnCollEnterEvents.TeleportEngagedAha();
            }
            else
            {
                SingletonRefrencee.Instance.CameraTracksPlayer.DilAnim.SetTrigger("TeleportDisengage");
                 // Cleared immediately, so a tap on the next frame can no longer start a teleport,
                 // even though the fade-in takes 0.2 s.
                 teleportEngagedBool=false; 
                 
                if(SingletonRefrencee.Instance.CanvasGroupJoy!=null)
                {
                    if(SingletonRefrencee.Instance.CanvasGroupJoy.interactable==false)
                    {
                        SingletonRefrencee.Instance.CanvasGroupJoy.interactable = true;
                        SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = true;
                    }
                    
                    if(SingletonRefrencee.Instance.ControlsFadeIn.enabled==false)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                    }
                    // Target 1 fades the layout back in, and its input is restored before the fade
                    // starts.
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 1;
                    if(SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f;
                    }
                }
                else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
                {
                    if(SingletonRefrencee.Instance.CanvasGroupPhy.interactable==false)
                    {
                        SingletonRefrencee.Instance.CanvasGroupPhy.interactable = true;
                        SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = true;
                    }
                   
                    if(SingletonRefrencee.Instance.ControlsFadeIn.enabled == false)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                    }
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 1;
                    if(SingletonRefrencee.Instance.ControlsFadeIn.time != 0.2f)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.time = 0.2f;
                    }
                }



                yield return SingletonRefrencee.Instance.delay0point2s;
                // From 1000 points up, the value is shown in thousands rounded to one decimal with
                // a smaller "k". For example, 1530 / 1000 = 1.53, which rounds to 1.5 and displays
                // as the DecimalSexifier form of "1.5" followed by "k". Below 1000 the plain
                // number is shown.
                if (SingletonRefrencee.Instance.OnCollEnterEvents.SkillPoints >= 1000)
                {
                    SingletonRefrencee.Instance.OnCollEnterEvents.DilTextComponent.SetText(DesiPlayerPrefs.Instance.DecimalSexifier(System.Math.Round((SingletonRefrencee.Instance.OnCollEnterEvents.SkillPoints / 1000.0f),1).ToString()) +"<size=180>k</size>" );
                }
                else
                {
    SingletonRefrencee.Instance.OnCollEnterEvents.DilTextComponent.SetText(SingletonRefrencee.Instance.OnCollEnterEvents.SkillPoints.ToString());
                }
            }
    }

    /// <summary>
    /// Runs only while teleport mode is engaged. Otherwise it ends at once without clearing
    /// TempCoTeleport.
    /// </summary>
    IEnumerator TeleportCoroutine()
    {
        if (teleportEngagedBool)
        {
            // Set before the first yield, so it is already true when StartCoroutine returns, and
            // Update will not cancel the sequence.
            teleportingInProgress = true;
            teleportEffect.transform.position = this.transform.position;
            SingletonRefrencee.Instance.BhukBhuk.transform.position = this.transform.position;
            SingletonRefrencee.Instance.BhukBhuk.Emit(1);
            SingletonRefrencee.Instance.Residue.transform.position = this.transform.position;
            SingletonRefrencee.Instance.Residue.Emit(50);
            teleportEffect.SetActive(true);
            SingletonRefrencee.Instance.CameraTracksPlayer.tracking = false;
            // The target is read after the end of the frame from Input.mousePosition, which Unity
            // by default also updates from touches.
            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            tempVector.x = Input.mousePosition.x;
            tempVector.y = Input.mousePosition.y;
            // The z value is the distance from the camera to the player's plane, so
            // ScreenToWorldPoint lands at the player's depth. z is then flattened to 0.
            tempVector.z = transform.position.z - Camera.transform.position.z;
            tempVector = Camera.ScreenToWorldPoint(tempVector);
            tempVector.z = 0;


            // Gravity is cut so the player hangs in place during the teleport-in animation. Fall
            // speed is restored near the end of the sequence.
            SingletonRefrencee.Instance.PlatformerMotor2D.fallSpeed = 0;
            visualChildAnimation.state.SetAnimation(0, "Jump landing", false);
            visualChildAnimation.state.GetCurrent(0).Time = 0.069f;
            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            SkeletonContainerAnim.Play("TeleportIn");
            if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
            {

                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Teleport_In, 0.5f);
            }
            // Waits for the length of the Animation component's default clip before moving the
            // player.
            yield return new WaitForSeconds(SkeletonContainerAnim.clip.length);
            // Facing is decided before the move: a target to the left of the player gives -1 and
            // any other target gives 1.
            if (transform.position.x > tempVector.x)
            {
                SingletonRefrencee.Instance.PlatformerMotor2D.SetFacingManual(-1);
            }
            else
            {
                SingletonRefrencee.Instance.PlatformerMotor2D.SetFacingManual(1);
            }

            SingletonRefrencee.Instance.OnCollEnterEvents.Shadow.SetActive(false);

            // The jump to the tapped point happens here, in one step.
            this.transform.position = tempVector;

            tempVector.y += 1;
            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            SingletonRefrencee.Instance.PlatformerMotor2D.landedBool = true;
            // Marks the player as landed, then starts the motor's falling step, so the player
            // drops from the tapped point.
            SingletonRefrencee.Instance.PlatformerMotor2D.FallingFunction();
            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            visualChildAnimation.state.SetAnimation(0, "Double Jump", false);
            SkeletonContainerAnim.Play("TeleportOut");
            if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
            {

                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Aa, 0.5f);
            }
            SingletonRefrencee.Instance.CameraTracksPlayer.cartoonBodySlam.transform.position = this.transform.position;
            SingletonRefrencee.Instance.CameraTracksPlayer.cartoonBodySlam.SetActive(true);
            SingletonRefrencee.Instance.CameraTracksPlayer.tracking = true;
            SingletonRefrencee.Instance.Residue.transform.position = this.transform.position;
            SingletonRefrencee.Instance.Residue.Emit(80);
            yield return SingletonRefrencee.Instance.delayEndOfFrame;
            SingletonRefrencee.Instance.BhukBhuk.transform.position = this.transform.position;
            SingletonRefrencee.Instance.BhukBhuk.Emit(1);
            // Only while the motor reports Walking, horizontal input is set for five frames in a
            // row. It is -1 if the player is right of the target x and 1 otherwise.
            if (SingletonRefrencee.Instance.PlatformerMotor2D.motorState == PlatformerMotor2D.MotorState.Walking)
            {
                if (this.transform.position.x > tempVector.x)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                }
                else
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                }
                yield return SingletonRefrencee.Instance.delayEndOfFrame;
                if (this.transform.position.x > tempVector.x)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                }
                else
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                }
                yield return SingletonRefrencee.Instance.delayEndOfFrame;
                if (this.transform.position.x > tempVector.x)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                }
                else
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                }
                yield return SingletonRefrencee.Instance.delayEndOfFrame;
                if (this.transform.position.x > tempVector.x)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                }
                else
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                }
                yield return SingletonRefrencee.Instance.delayEndOfFrame;
                if (this.transform.position.x > tempVector.x)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                }
                else
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                }
            }

            // Waits another default-clip length for the teleport-out animation before hiding the
            // effect.
            yield return new WaitForSeconds(SkeletonContainerAnim.clip.length);
            teleportEffect.SetActive(false);

            yield return SingletonRefrencee.Instance.delay0point15s;

            // A saved fall speed of 0 is not restored. Instead 16 is used, so the player never
            // stays without gravity after teleporting.
            if (tempfallSpeed != 0)
            {
                SingletonRefrencee.Instance.PlatformerMotor2D.fallSpeed = tempfallSpeed;
            }
            else
            {
                SingletonRefrencee.Instance.PlatformerMotor2D.fallSpeed = 16;
            }
            yield return SingletonRefrencee.Instance.delay0point1s;
            SingletonRefrencee.Instance.CameraTracksPlayer.cartoonBodySlam.SetActive(false);
            teleportingInProgress = false;

            // Clearing the handle lets Update start the next teleport.
            TempCoTeleport = null;
        }
    }

    /// <summary>
    /// Breaks twigs off a tapped twig parent. Destroy only takes effect at the end of the frame, so
    /// childCount does not drop during this call. With 5 children and AttackVal 2, i = 0..2 removes
    /// children 0, 1 and 2. With 2 children, i = 2 clamps back to child 1. The parent itself is
    /// saved and removed only on a tap that finds it already empty.
    /// </summary>
    IEnumerator TwigsHandler(Transform Input)
    {
        if (Input.childCount > 0)
        {
                StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.LightAttackTWIG(Input.GetChild(0).position));
            for (int i = 0; i <= SingletonRefrencee.Instance.AttackVal; i++)
              {
                  if (Input.childCount > 0)
                  {
                      tempTwigGO = Input.GetChild(Mathf.Clamp(i, 0, Input.childCount - 1)).gameObject;
                      Destroy(tempTwigGO);
                  }
                  else
                  {
                      break;
                  }
              }
              // The parent's Animation plays only for twigs tracked in AllTwigs, and only when the
              // scene name has no "a" in it.
              if (AllTwigs.Contains(Input)&&!SingletonRefrencee.Instance.SceneName.Contains("a"))
              {
                  AllTwigs[AllTwigs.IndexOf(Input)].GetComponent<Animation>().Play();
              }

        }
        if (Input.childCount <= 0)
        {
            // Saves the parent's name, which is the key Awake checks, so the cleared twig stays
            // gone on later loads.
            DesiPlayerPrefs.Instance.es2data.Add(Input.name, 1);
            Destroy(Input.gameObject);
        }

        // Waits one frame before the flinch animation.
        yield return null;
        FlinchOnAttack();
    }

    // Update is called once per frame
    void Update()
    {

        // When paused, nothing here runs, so touches, joystick and buttons all leave the motor's
        // last input in place.
        if (SingletonRefrencee.Instance.Paused == false)
        {
            // Joystick axes are read first but applied at the end of Update, so they override any
            // movement the touch code set in the same frame.
            if (playerprefcontrols == 2)
            {
                joystickPositionLR = UltimateJoystick.GetHorizontalAxis("LR");
                joystickPositionJump = UltimateJoystick.GetVerticalAxis("Jump");

            }
            if (Input.touchCount > 0)
            {
                // A touch that ended last frame is gone and later touches move down the array, so
                // each role's touch is found again by its fingerId.
                if (index != -1) { index = System.Array.FindIndex(Input.touches, t => t.fingerId == myTouches[index].fingerId); }
                if (index2 != -1) { index2 = System.Array.FindIndex(Input.touches, t => t.fingerId == myTouches[index2].fingerId); }
                myTouches = Input.touches;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    templeftx = myTouches[i].position.x;
                    // Touches over UI elements are skipped, so pressing the joystick or buttons
                    // never counts as a world tap.
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId) == false)
                    {
                        if (myTouches[i].phase == TouchPhase.Began)
                        {
                            ray = Camera.ScreenPointToRay(myTouches[i].position);
                            // Only new touches raycast into the scene. hits[0] decides the tapped
                            // object, and the else-if chain gives a plank, fence or twig tap
                            // priority over scheme-1 move and jump.
                            hits = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity, layerMask);
                            if (SingletonRefrencee.Instance.CameraTracksPlayer.treeShow == false)
                            {
                                if (hits.Length>0 && hits[0].transform.CompareTag("PLANK"))
                                {
                                    instanceID = hits[0].transform.gameObject.GetInstanceID();
                                    // Components are refetched only when the tapped plank differs
                                    // from the last cached object. On the first tap the
                                    // PlankRotationFix is enabled, and if it was already enabled
                                    // its tap guide is turned off.
                                    if (instanceID != cachedInstanceID)
                                    {
                                        PlankRB2D = hits[0].transform.GetComponent<Rigidbody2D>();
                                        tempPlankRotationFix = hits[0].transform.GetComponent<PlankRotationFix>();
                                        if (tempPlankRotationFix.enabled == false)
                                        {

                                            tempPlankRotationFix.enabled = true;

                                        }
                                        else
                                        {
                                            tempPlankRotationFix.TapGuideDeactivate();
                                        }
                                        cachedInstanceID = instanceID;
                                    }
                                    // Sound effects play only when no "SFX" key is saved, both
                                    // here and in every other sound call in this class.
                                    if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
                                    {

                                        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.WoodenSFX, 0.75f);

                                    }
                                    // A negative impulse torque turns the plank clockwise in Unity
                                    // 2D. It is applied on every tap, whether or not the cache was
                                    // refreshed.
                                    PlankRB2D.AddTorque(-2, ForceMode2D.Impulse);
                                }
                                else if (hits.Length>0 && hits[0].transform.CompareTag("FENCE"))
                                {
                                    instanceID = hits[0].transform.gameObject.GetInstanceID();
                                    if (instanceID != cachedInstanceID)
                                    {
                                        fence = hits[0].transform.GetComponent<Rigidbody2D>();
                                        cachedInstanceID = instanceID;
                                    }
                                    if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
                                    {

                                        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.WoodenSFX, 0.75f);

                                    }
                                    fence.AddTorque(-2, ForceMode2D.Impulse);
                                }
                                else if (hits.Length>0 && hits[0].transform.CompareTag("TWIGS"))
                                {
                                    // Breaking twigs needs at least EnergyDissipateRate energy.
                                    // Otherwise EnergyKamHai runs instead and the twig is left
                                    // intact.
                                    if(SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy>=SingletonRefrencee.Instance.OnCollEnterEvents.EnergyDissipateRate)
                                    {
                                        StartCoroutine(TwigsHandler(hits[0].transform)); 

                                        if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
                                        { 
                                          // The spatial source is moved to the twig before
                                          // playing, so the sound comes from the tap point.
                                          SingletonRefrencee.Instance.SpatialAudioSource.transform.position = hits[0].transform.position;   
                                            SingletonRefrencee.Instance.SpatialAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.TwigsSFX, 1f);

                                        }
                                         
                                        
                                    }   
                                    else
                                    {
                                        SingletonRefrencee.Instance.OnCollEnterEvents.EnergyKamHai();
                                    }
                                   
                                    
                                }
                                else if (playerprefcontrols == 1 && teleportEngagedBool == false)
                                {
                                    // Screen.width / 2 is integer division, e.g. 1080 gives 540. A
                                    // touch exactly on the midline takes neither role. A left
                                    // touch claims steering only if no other touch holds it.
                                    if (templeftx < Screen.width / 2 && index == -1)
                                    {
                                        index = i;
                                        fp.x = myTouches[index].position.x;
                                    }
                                    if (templeftx > Screen.width / 2 && index2 == -1)
                                    {
                                        // The jump fires once, on Began. Holding index2 keeps
                                        // other right-half taps from jumping until this touch
                                        // ends.
                                        SingletonRefrencee.Instance.PlatformerMotor2D.Jump();
                                        index2 = i;
                                    }
                                }
                                // A teleport starts only when teleport mode is on, none is running
                                // or pending, and exactly one finger is down. The tap must also
                                // hit nothing, or have a first hit on one of the listed layers.
                                if (teleportingInProgress == false && teleportEngagedBool == true && Input.touchCount == 1 && TempCoTeleport == null)
                                {
                                    if (hits.Length < 1 || hits[0].transform.gameObject.layer == 31 || hits[0].transform.gameObject.layer == 29 || hits[0].transform.gameObject.layer == 17
                                        || hits[0].transform.gameObject.layer == 22 || hits[0].transform.gameObject.layer == 21 || hits[0].transform.gameObject.layer == 12)
                                    {
                                        TempCoTeleport = StartCoroutine(TeleportCoroutine());
                                    }
                                }
                            }
                            
                        }
                        // A touch in the left half that did not take the steering role when it
                        // began, for example one that began on a plank, can still claim it later
                        // while moving or held.
                        if (myTouches[i].phase == TouchPhase.Moved||myTouches[i].phase== TouchPhase.Stationary) { if (index == -1 && playerprefcontrols == 1 && templeftx < Screen.width / 2) { index = i; fp.x = myTouches[index].position.x; } }
                       if(SingletonRefrencee.Instance.CameraTracksPlayer.treeShow==false)
                        {
                            // When the jump touch lifts, the role is freed and a teleport that has
                            // not yet begun moving the player is cancelled.
                            if (index2 < myTouches.Length && index2 != -1 && myTouches[index2].phase == TouchPhase.Ended)
                            {
                                index2 = -1;
                                if (teleportingInProgress == false && TempCoTeleport != null) { StopCoroutine(TempCoTeleport); TempCoTeleport = null; }
                            }
                            // Lifting the steering finger zeroes horizontal movement and frees the
                            // role. A pending teleport is cancelled as well.
                            if (index < myTouches.Length && index != -1 && myTouches[index].phase == TouchPhase.Ended)
                            {
                                if (myTouches[index].phase != TouchPhase.Moved || myTouches[index].phase != TouchPhase.Stationary)
                                {
                                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 0;
                                    index = -1;
                                    if (teleportingInProgress == false && TempCoTeleport != null) { StopCoroutine(TempCoTeleport); TempCoTeleport = null; }
                                }
                            }
                            if (index < myTouches.Length && index != -1)
                            {
                                if (myTouches[index].phase == TouchPhase.Moved || myTouches[index].phase == TouchPhase.Stationary)
                                {
                                    // Dragging the steering finger cancels a teleport that has not
                                    // started yet.
                                    if (TempCoTeleport != null && myTouches[index].phase == TouchPhase.Moved && teleportingInProgress== false) { StopCoroutine(TempCoTeleport); TempCoTeleport = null; }
                                    if (myTouches[index].position.x < Screen.width / 2 && myTouches[index].phase == TouchPhase.Moved && teleportEngagedBool == false)
                                    {
                                        lp = myTouches[index].position;
                                        // Steering uses fp as a trailing anchor. Start at fp 500
                                        // and drag to 490: 10 > 1, so the player moves left and fp
                                        // becomes 495. At 493 it stays left and fp becomes 498. At
                                        // 497 the difference is 1, neither branch runs, and the
                                        // player keeps moving left. At 500 the difference is -3,
                                        // so the player moves right and fp becomes 495.
                                        if (fp.x - lp.x > 1)
                                        {
                                            fp.x = lp.x + 5;
                                            SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                                        }
                                        else if (fp.x - lp.x < -1)
                                        {
                                            fp.x = lp.x - 5;
                                            SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }
            else
            {
                // With no fingers down, both roles are freed and movement stops, which also covers
                // touches lost without an Ended phase.
                if (index2 != -1) { index2 = -1; }
                if (index != -1) { index = -1; }
                if (SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement != 0) { SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 0; }
            }

            if (playerprefcontrols == 2)
            {
                // The player jumps when the vertical axis rises past 0.5. The latch re-arms only
                // once it falls below 0.5, and exactly 0.5 neither jumps nor re-arms.
                if (joystickPositionJump > 0.5f && jumpJoystick == false)
                {
                    jumpJoystick = true;
                    SingletonRefrencee.Instance.PlatformerMotor2D.Jump();
                }
                else if (joystickPositionJump < 0.5f && jumpJoystick == true)
                {
                    jumpJoystick = false;
                }

                // Horizontal values between -0.4 and 0.4 are a dead zone and give 0. Beyond it,
                // input is full speed in that direction, never a partial value.
                if (joystickPositionLR > 0.4f)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 1;
                }
                else if (joystickPositionLR < -0.4f)
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = -1;
                }
                else
                {
                    SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 0;
                }
            }
            else if (playerprefcontrols == 3)
            {
                // The button value is written every frame, so in scheme 3 it replaces whatever the
                // touch code set earlier in the same frame.
                SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = physicalInputValues;
            }

        }
    }
}
