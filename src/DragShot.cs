/*
 * Turns a press-drag-release on the player into a slingshot jump. OnMouseDown freezes the motor,
 * fades the on-screen controls and records the cursor offset in PlayerController2D. OnMouseDrag
 * aims the arrow opposite the pull, scales it and widens the camera field of view with the pull
 * distance. OnMouseUp restores the controls, emits particles, sets the motor velocity from the
 * pull, flips the visual child to face the shot and spends energy. distToScale carries the pull
 * length from the drag frames to the release, and tempCo holds the coroutine that re-enables the
 * camera animator after a shot.
 */
using System.Collections;
using UnityEngine;

public class DragShot : MonoBehaviour
{
    Vector3 currentScreenPoint;
	Vector3 currentPosition;
	float angle;
	Quaternion arrowRotation;
	/// <summary>
	/// Launch vector of the last release: pull direction times clamped pull length times 5, so its
	/// magnitude is at most 20.
	/// </summary>
	public Vector3 shot;
	/// <summary>
	/// Unit vector from the dragged cursor point back to the player, pointing opposite the pull.
	/// </summary>
	Vector3 directionVector;
	/// <summary>
	/// World distance between the player and the dragged cursor point. It is kept after release, so
	/// the next press starts with the previous value until the first drag frame recomputes it.
	/// </summary>
	float distToScale;
    Vector3 AllPurposeTempVector;

    public ParticleSystem BoomBoom;
    /// <summary>
    /// Latest camera-reactivation coroutine; a drag stops it so the animator stays off while
    /// aiming.
    /// </summary>
    Coroutine tempCo;

    Vector3 InputParam;
    Vector3 tempVector;
    Animator CamAnim;
    /// <summary>
    /// Field of view captured when a drag disables the camera animator; the pull widening is added
    /// to this base.
    /// </summary>
    float savedFOV;

    void Start()
    {
        CamAnim = SingletonRefrencee.Instance.Camera.transform.parent.GetComponent<Animator>();
    }

    /// <summary>
    /// Waits delay0point1s, then checks whether the field of view is 38 or less with the animator
    /// still off. If so, it restarts "SawWave" from its first frame and enables the animator.
    /// Otherwise it starts a fresh copy of itself and stores it in tempCo, so StopCoroutine in
    /// OnMouseDrag reaches the copy that is still running.
    /// </summary>
    IEnumerator CameraAnimatorReactivate()
    {
        yield return SingletonRefrencee.Instance.delay0point1s;
        if(SingletonRefrencee.Instance.Camera.fieldOfView <= 38 && !CamAnim.enabled)
        {
            CamAnim.Play("SawWave", -1, 0f);
            CamAnim.enabled = true;
        }
        else
        {
            tempCo = StartCoroutine(CameraAnimatorReactivate());
        }
    }

	/// <summary>
	/// Fires the shot only when OnMouseDown set playerMouseDownBool; a release without a matching
	/// press skips the shot, but the DilClickerBTN step at the end still runs.
	/// </summary>
	void OnMouseUp()
    {
        if (Time.timeScale == 0 || SingletonRefrencee.Instance.EndScreen || SingletonRefrencee.Instance.PlayerController2D.teleportingInProgress)
        {
            return; // RIP multiple click on touch.
        }
        if (!SingletonRefrencee.Instance.OnCollEnterEvents.dead && !SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
        {
            if (SingletonRefrencee.Instance.PlayerController2D.playerMouseDownBool)
            {
                SingletonRefrencee.Instance.CameraTracksPlayer.entranceAfterVector = true;
                SingletonRefrencee.Instance.PlatformerMotor2D.Nothing();

                // Cleared here, so further releases do nothing until the next press sets it again.
                SingletonRefrencee.Instance.PlayerController2D.playerMouseDownBool = false;

                // While a teleport is engaged the controls stay faded. Otherwise they fade back to
                // full opacity and accept input again, using CanvasGroupJoy if set, else
                // CanvasGroupPhy.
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
                        if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled)
                        {
                            SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                        }
                        if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.15f) // Animation started only once.
                        {
                            SingletonRefrencee.Instance.ControlsFadeIn.time = 0.15f;
                        }
                    }
                    else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.target = 1f;
                        if (!SingletonRefrencee.Instance.CanvasGroupPhy.interactable)
                        {
                            SingletonRefrencee.Instance.CanvasGroupPhy.interactable = true;
                            SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = true;
                        }
                        if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled)
                        {
                            SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                        }
                        if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.15f) // Animation started only once.
                        {
                            SingletonRefrencee.Instance.ControlsFadeIn.time = 0.15f;
                        }
                    }
                }

                // Effects and the camera restart need a pull of at least 0.01, while the velocity
                // below needs only 0.001, so a pull between the two launches without effects.
                if (distToScale >= 0.01f)
                {
                    tempCo = StartCoroutine(CameraAnimatorReactivate()); // We pause Cam animation on drag and reenable on bakiemit since up
                    // The particle systems are moved to the player before emitting, so the bursts
                    // start at the launch point.
                    SingletonRefrencee.Instance.BhukBhuk.transform.position = SingletonRefrencee.Instance.Player.transform.position;
                    SingletonRefrencee.Instance.Residue.transform.position = SingletonRefrencee.Instance.Player.transform.position;
                    // Full effects need 0.4 energy, the same amount EnergyConsume spends below,
                    // unless the scene name contains MINI.
                    if (SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy >= 0.4f || SingletonRefrencee.Instance.SceneName.Contains("MINI"))
                    {
                        // Burst size grows with the pull, measured before it is clamped to 4.
                        // Above 1.5 gives 100 residue and 10 BoomBoom particles, above 1 gives 75
                        // and 7, and below 1 gives 50 and 3.
                        if (distToScale > 1.5f)
                        {
                            SingletonRefrencee.Instance.Residue.Emit(100);
                            SingletonRefrencee.Instance.BhukBhuk.Emit(1);
                            BoomBoom.Emit(10);
                        }
                        else if (distToScale > 1f)
                        {
                            SingletonRefrencee.Instance.Residue.Emit(75);
                            SingletonRefrencee.Instance.BhukBhuk.Emit(1);
                            BoomBoom.Emit(7);
                        }
                        else if (distToScale < 1f)
                        {
                            SingletonRefrencee.Instance.Residue.Emit(50);
                            SingletonRefrencee.Instance.BhukBhuk.Emit(1);
                            BoomBoom.Emit(3);
                        }
                        SingletonRefrencee.Instance.SkeletonAnimation.state.SetAnimation(0, "Double Jump", false);
                    }
                    else
                    {
                        // Without enough energy only a small residue burst shows.
                        SingletonRefrencee.Instance.Residue.Emit(50);
                    }
                }
                else if (!CamAnim.enabled)
                {
                    // A drag too short to shoot may still have stopped the camera animation.
                    tempCo = StartCoroutine(CameraAnimatorReactivate());
                }

                // Resets the visual child's animation time scale to 1 whatever it was before.
                SingletonRefrencee.Instance.PlatformerMotor2D.visualChildAnimation.state.TimeScale = 1f;

                // Clamping to 4 caps the launch: a pull of 6 is treated as 4, giving a shot
                // magnitude of 20.
                if (distToScale > 4f)
                {
                    distToScale = 4f;
                }

                // directionVector is normalised, so a pull of 2 straight down from the player
                // gives direction (0, 1) and shot (0, 10, 0).
                shot = directionVector * distToScale * 5;
                // Undoes the Paused flag and the disabled motor set in OnMouseDown before the
                // velocity is written.
                SingletonRefrencee.Instance.Paused = false;
                SingletonRefrencee.Instance.PlatformerMotor2D.enabled = true;

                if (SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy >= 0.4f || SingletonRefrencee.Instance.SceneName.Contains("MINI"))
                {
                    if (distToScale >= 0.001f)
                    {
                        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                        {
                            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Vector_Jump_SFX, 0.3f);
                            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Aa, 0.4f);
                        }
                        SingletonRefrencee.Instance.OnCollEnterEvents.EnergyConsume(.4f);
                        // Horizontal speed is cut to 80 percent while vertical speed is kept; shot
                        // (10, 10) gives the motor (8, 10).
                        AllPurposeTempVector.x = shot.x * 0.8f;
                        AllPurposeTempVector.y = shot.y;
                        SingletonRefrencee.Instance.shotX = shot.x; // do not touch for left right anims
                        SingletonRefrencee.Instance.PlatformerMotor2D._velocity = AllPurposeTempVector;

                        // A leftward shot always forces a negative X scale on the visual child so
                        // it faces left. A rightward or vertical shot restores a positive scale
                        // only if it was negative.
                        if (shot.x < 0)
                        {
                            AllPurposeTempVector.x = -Mathf.Abs(SingletonRefrencee.Instance.VisualChild.transform.localScale.x);
                            AllPurposeTempVector.y = SingletonRefrencee.Instance.VisualChild.transform.localScale.y;
                            AllPurposeTempVector.z = SingletonRefrencee.Instance.VisualChild.transform.localScale.z;
                            SingletonRefrencee.Instance.VisualChild.transform.localScale = AllPurposeTempVector;

                            // Spinning needs a magnitude over 18, which means a clamped pull over
                            // 3.6, and an upward component over 8. A pull of 4 aimed up-left at 45
                            // degrees gives about (-14.1, 14.1), magnitude 20, so the
                            // anticlockwise spin plays.
                            if (shot.magnitude > 18f && shot.y > 8f)
                            {
                                SingletonRefrencee.Instance.PlayerController2D.SkeletonContainerAnim.Play("EvlelorAntiClockWiseRotate");
                                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                                {
                                    DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Evlelor_Long, 0.5f);
                                }
                                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                                {
                                    DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Vector_Spin, 0.6f);
                                }
                            }
                        }
                        else
                        {
                            if (SingletonRefrencee.Instance.VisualChild.transform.localScale.x < 0f)
                            {
                                AllPurposeTempVector.x = Mathf.Abs(SingletonRefrencee.Instance.VisualChild.transform.localScale.x);
                                AllPurposeTempVector.y = SingletonRefrencee.Instance.VisualChild.transform.localScale.y;
                                AllPurposeTempVector.z = SingletonRefrencee.Instance.VisualChild.transform.localScale.z;
                                SingletonRefrencee.Instance.VisualChild.transform.localScale = AllPurposeTempVector;
                            }
                            // Same spin test as the leftward branch but with the clockwise
                            // animation; a straight-up pull of 4 gives (0, 20) and lands here.
                            if (shot.magnitude > 18f && shot.y > 8f)
                            {
                                SingletonRefrencee.Instance.PlayerController2D.SkeletonContainerAnim.Play("EvlelorClockWiseRotate");
                                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                                {
                                    DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Evlelor_Long, 0.5f);
                                }
                                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                                {
                                    DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Vector_Spin, 0.6f);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without enough energy outside MINI scenes no velocity is set, and
                    // EnergyKamHai is called instead.
                    SingletonRefrencee.Instance.OnCollEnterEvents.EnergyKamHai();
                }

                // Runs on every release that follows a press, whether or not a shot was fired.
                SingletonRefrencee.Instance.PlayerController2D.StartCoroutine("LandingFixShoot");
                SingletonRefrencee.Instance.PlayerController2D.ArrowChildAnimator.SetBool("arrowexit", true);
                SingletonRefrencee.Instance.PlatformerMotor2D.PlatformMask();
            }
            
            // Pairs with the hide in OnMouseDown, so the button is back after every release
            // outside MINI scenes.
            if (!SingletonRefrencee.Instance.SceneName.Contains("MINI"))
            {
                SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive(true); // After 1 jump
            }
        }
    }

	/// <summary>
	/// Starts an aim behind the same guards as the other handlers. It marks the press, stores the
	/// player's screen depth and cursor offset in PlayerController2D, and fades the controls to
	/// 0.05 with input off. It also shows the arrow and stops the motor.
	/// </summary>
	void OnMouseDown()
    {
        if (Time.timeScale == 0 || SingletonRefrencee.Instance.EndScreen || SingletonRefrencee.Instance.PlayerController2D.teleportingInProgress)
        {
            return; // RIP multiple click on touch.
        }
        if (!SingletonRefrencee.Instance.OnCollEnterEvents.dead && !SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
        {
            if (!SingletonRefrencee.Instance.SceneName.Contains("MINI"))
            {
                SingletonRefrencee.Instance.CameraTracksPlayer.DilClickerBTN.SetActive(false); // Before 1 jump
            }

            SingletonRefrencee.Instance.PlayerController2D.playerMouseDownBool = true;

            // The player's screen-space depth is reused for every cursor conversion during the
            // drag, so all points lie in the player's plane.
            SingletonRefrencee.Instance.PlayerController2D.screenPoint = SingletonRefrencee.Instance.Camera.WorldToScreenPoint(SingletonRefrencee.Instance.Player.transform.position);

            tempVector.x = Input.mousePosition.x;
            tempVector.y = Input.mousePosition.y;
            tempVector.z = SingletonRefrencee.Instance.PlayerController2D.screenPoint.z;
            if (!SingletonRefrencee.Instance.PlayerController2D.teleportEngagedBool)
            {
                if (SingletonRefrencee.Instance.CanvasGroupJoy != null)
                {
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 0.05f;
                    if (SingletonRefrencee.Instance.CanvasGroupJoy.interactable)
                    {
                        SingletonRefrencee.Instance.CanvasGroupJoy.interactable = false;
                        SingletonRefrencee.Instance.CanvasGroupJoy.blocksRaycasts = false;
                    }
                    if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                    }
                    if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.15f) // Animation started only once.
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.time = 0.15f;
                    }
                }
                else if (SingletonRefrencee.Instance.CanvasGroupPhy != null)
                {
                    SingletonRefrencee.Instance.ControlsFadeIn.target = 0.05f;
                    if (SingletonRefrencee.Instance.CanvasGroupPhy.interactable)
                    {
                        SingletonRefrencee.Instance.CanvasGroupPhy.interactable = false;
                        SingletonRefrencee.Instance.CanvasGroupPhy.blocksRaycasts = false;
                    }
                    if (!SingletonRefrencee.Instance.ControlsFadeIn.enabled)
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.enabled = true;
                    }
                    if (SingletonRefrencee.Instance.ControlsFadeIn.time != 0.15f) // Animation started only once.
                    {
                        SingletonRefrencee.Instance.ControlsFadeIn.time = 0.15f;
                    }
                }
            }
            // Offset from the cursor's world point to the player. OnMouseDrag adds it back, so an
            // unmoved cursor maps onto the player's position.
            SingletonRefrencee.Instance.PlayerController2D.offset = SingletonRefrencee.Instance.Player.transform.position - SingletonRefrencee.Instance.Camera.ScreenToWorldPoint(tempVector);
            SingletonRefrencee.Instance.PlayerController2D.ArrowChildAnimator.Play("Arrow");
            SingletonRefrencee.Instance.PlayerController2D.ArrowChildAnimator.SetBool("arrowexit", false);
            // Turning the motor off and setting Paused hold the player still while aiming;
            // OnMouseUp reverses both.
            SingletonRefrencee.Instance.PlatformerMotor2D.enabled = false;
            SingletonRefrencee.Instance.Paused = true;
        }
    }

	void OnMouseDrag()
    {
        if (Time.timeScale == 0 || SingletonRefrencee.Instance.EndScreen || SingletonRefrencee.Instance.PlayerController2D.teleportingInProgress)
        {
            return; // RIP multiple click on touch.
        }
        if (!SingletonRefrencee.Instance.OnCollEnterEvents.dead && !SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
        {
            // Stops a pending camera reactivation from the previous shot, so it cannot switch the
            // animator back on mid-aim.
            if (tempCo != null)
            {
                StopCoroutine(tempCo);
            }
            if (distToScale >= 0.001f) // To turn give a tap shot
            {
                // The animator is switched off once per aim. Its current field of view is kept as
                // savedFOV and the start sound plays.
                if (CamAnim.enabled)
                {
                    savedFOV = SingletonRefrencee.Instance.Camera.fieldOfView;
                    CamAnim.enabled = false;
                    SingletonRefrencee.Instance.Camera.fieldOfView = savedFOV; // If paused camera fov stuck.
                    if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                    {
                        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Vector_Start, 0.3f);
                    }
                }
            }

            InputParam.x = Input.mousePosition.x;
            InputParam.y = Input.mousePosition.y;
            InputParam.z = SingletonRefrencee.Instance.PlayerController2D.screenPoint.z;
            currentScreenPoint = InputParam;
            // Cursor world point at the player's depth plus the press offset, flattened to the
            // arrow's Z so the distance ignores depth.
            currentPosition = SingletonRefrencee.Instance.PlayerController2D.Camera.ScreenToWorldPoint(currentScreenPoint) + SingletonRefrencee.Instance.PlayerController2D.offset;
            currentPosition.z = SingletonRefrencee.Instance.PlayerController2D.Arrow.transform.position.z;
            
            // Pointing from the cursor back to the player gives a launch direction opposite the
            // pull, as with a slingshot.
            directionVector = (transform.position - currentPosition).normalized;
            angle = Mathf.Atan2(directionVector.x, directionVector.y) * -57.295778f; // Here we substitute 'Rad2Degrees = 360 / (PI * 2)' with '-57.295778'
            // With this sign, direction (0, 1) gives angle 0 and (1, 0) gives -90, so the arrow's
            // rotation is measured from straight up.
            arrowRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            SingletonRefrencee.Instance.PlayerController2D.Arrow.transform.rotation = arrowRotation;
            distToScale = Vector3.Distance(transform.position, currentPosition);
            // The field of view widens by 4 per unit of pull, up to savedFOV + 16 at a pull of 4;
            // longer pulls leave it at its last value.
            if (distToScale <= 4f)
            {
                SingletonRefrencee.Instance.PlayerController2D.Camera.fieldOfView = savedFOV + distToScale * 4f;
            }
            // The arrow grows with the pull only up to 3; beyond that it keeps its last size.
            if (distToScale < 3f)
            {
                tempVector.x = distToScale;  
                tempVector.y = distToScale; 
                SingletonRefrencee.Instance.PlayerController2D.Arrow.transform.localScale = tempVector;
            }
        }
    }
}
