/*
 * Drives the legacy Animation component of a networked first-person character from its movement
 * state and keys, and picks a hand pose for the held weapon. Start caches the FpsController on the
 * root object, sets the movement clips to loop, then runs ThirdPersonWeaponControl once if a
 * weapon manager is assigned. Each LateUpdate turns the controller's crouch, prone, grounded,
 * walking and running flags plus the W, A, S and D keys into one crossfade. It also writes the
 * chosen clip name onto animationSyncHelper. ThirdPersonWeaponControl sends the hand pose name
 * through PlayerNetworkController.CallCmdSetBlendedAnimation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnetCharacterAnimation : MonoBehaviour
{
    /// <summary>
    /// The animationSyncHelper, animationForHands and animationType objects are only ever written
    /// through their name property, which holds the current clip, hand pose or movement category as
    /// a string.
    /// </summary>
    public GameObject animationSyncHelper;
    public GameObject animationForHands;
    /// <summary>
    /// Renamed every LateUpdate to the selected weapon's weaponName, as long as a weapon is
    /// selected.
    /// </summary>
    public GameObject activeWeapon;
    public GameObject animationType;
    public UnetFpsWeaponManager weaponManager;

	/// <summary>
	/// Posture resolved each LateUpdate from the controller's crouch and prone flags, and it
	/// chooses which clip group plays.
	/// </summary>
	private enum Action
	{
        Stand,
        Crouch,
        Prone,
	}

	/// <summary>
	/// Holds the enum default, Stand, until the first LateUpdate runs, so a call to
	/// ThirdPersonWeaponControl from Start never takes the prone branch.
	/// </summary>
	private Action action;


    public animations Animations;

    // What kind of weapon to use with animation
    public List<UnetFpsWeaponScript> twoHandedWeapons; // Rifles and snipers
    /// <summary>
    /// ThirdPersonWeaponControl checks twoHandedWeapons, then pistols, then knivesNades, so a
    /// weapon listed in more than one is matched by the first list that holds it.
    /// </summary>
    public List<UnetFpsWeaponScript> pistols; // Pistols
    public List<UnetFpsWeaponScript> knivesNades; // can handle grenades

	private FpsController fpsController;

    public PlayerNetworkController playerNetworkController;
	// Use this for initialization
	void Start() 
	{
        // Read from the root of the hierarchy, not from this object, so the controller must sit on
        // the topmost parent.
        fpsController = transform.root.GetComponent<FpsController>();
        // Loop modes are set before the first crossfade, so the looping clips repeat instead of
        // stopping after one pass.
        configureAnimations();
        if (weaponManager)
        {
            ThirdPersonWeaponControl();
        }
	}

   	// Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Accessed without a null check, unlike in Start, so LateUpdate expects weaponManager to
        // be assigned.
        if (weaponManager.SelectedWeapon) 
        {
            activeWeapon.name = weaponManager.SelectedWeapon.weaponName;
        }
         
        // Both flags false gives Stand, crouch alone gives Crouch, prone alone gives Prone, and
        // both true also gives Crouch.
        if (!fpsController.crouch && !fpsController.prone) action = Action.Stand;
        else
        {
            if (fpsController.crouch && !fpsController.prone) action = Action.Crouch;
            if (!fpsController.crouch && fpsController.prone) action = Action.Prone;
            if (fpsController.crouch && fpsController.prone) action = Action.Crouch;
        }
        // Standing, Crouch, Prone 

        if (action == Action.Stand)
        {
            // A standing character in the air plays jumpPose, whatever the walking and running
            // flags are.
            if (fpsController.grounded)
            {
                if (fpsController.Walking)
                {
                    if (!fpsController.Running)
                    {
                        animationType.name = "Walking";
                        // The keys are tested in the order W, A, D, S, and A or D only count while
                        // S is up. With W and A held, walkFront plays. With A and S held, walkBack
                        // plays. If walking is flagged but none of these keys is down, no new
                        // crossfade starts and the last clip keeps playing.
                        if (Input.GetKey(KeyCode.W))
                        {
                            GetComponent<Animation>().CrossFade(Animations.walkFront.name, 0.2f);
                            animationSyncHelper.name = (Animations.walkFront.name);
                        }
                        else if (Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S))
                        {
                            GetComponent<Animation>().CrossFade(Animations.walkLeft.name, 0.2f);
                            animationSyncHelper.name = (Animations.walkLeft.name);
                        }
                        else if (Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.S))
                        {
                            GetComponent<Animation>().CrossFade(Animations.walkRight.name, 0.2f);
                            animationSyncHelper.name = (Animations.walkRight.name);
                        }
                        else if (Input.GetKey(KeyCode.S))
                        {
                            GetComponent<Animation>().CrossFade(Animations.walkBack.name, 0.2f);
                            animationSyncHelper.name = (Animations.walkBack.name);
                        }
                    }
                    else
                    {
                        // When running, only W starts a clip (runFront). Running with other keys
                        // just sets the category name and leaves the previous clip playing.
                        animationType.name = "Running";
                        if (Input.GetKey(KeyCode.W))
                        {
                            GetComponent<Animation>().CrossFade(Animations.runFront.name, 0.2f);
                            animationSyncHelper.name = (Animations.runFront.name);
                        }
                    }
                }
                else
                {
                    // Standing still on the ground fades to stayIdle over the same 0.2 second
                    // blend used by every other crossfade.
                    GetComponent<Animation>().CrossFade(Animations.stayIdle.name, 0.2f);
                    animationSyncHelper.name = (Animations.stayIdle.name);
                }
            }
            else
            {
                GetComponent<Animation>().CrossFade(Animations.jumpPose.name, 0.2f);
                animationSyncHelper.name = (Animations.jumpPose.name);
            }
        }

        // The crouch and prone branches do not check grounded, so an airborne crouching or prone
        // character still gets movement or idle clips.
        if (action == Action.Crouch)
        {
            animationType.name = "Crouch";
            // Uses the same key order and S rule as the standing walk branch, mapped to the crouch
            // clips.
            if (fpsController.Walking)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    GetComponent<Animation>().CrossFade(Animations.crouchFront.name, 0.2f);
                    animationSyncHelper.name = (Animations.crouchFront.name);
                }
                else if (Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S))
                {
                    GetComponent<Animation>().CrossFade(Animations.crouchLeft.name, 0.2f);
                    animationSyncHelper.name = (Animations.crouchLeft.name);
                }
                else if (Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.S))
                {
                    GetComponent<Animation>().CrossFade(Animations.crouchRight.name, 0.2f);
                    animationSyncHelper.name = (Animations.crouchRight.name);
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    GetComponent<Animation>().CrossFade(Animations.crouchBack.name, 0.2f);
                    animationSyncHelper.name = (Animations.crouchBack.name);
                }
            }
            else
            {
                GetComponent<Animation>().CrossFade(Animations.crouchIdle.name, 0.2f);
                animationSyncHelper.name = (Animations.crouchIdle.name);
            }
        }

        if (action == Action.Prone)
        {
            animationType.name = "Prone";
            // Same key order and S rule again, mapped to the prone clips.
            if (fpsController.Walking)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    GetComponent<Animation>().CrossFade(Animations.proneFront.name, 0.2f);
                    animationSyncHelper.name = (Animations.proneFront.name);
                }
                else if (Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S))
                {
                    GetComponent<Animation>().CrossFade(Animations.proneLeft.name, 0.2f);
                    animationSyncHelper.name = (Animations.proneLeft.name);
                }
                else if (Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.S))
                {
                    GetComponent<Animation>().CrossFade(Animations.proneRight.name, 0.2f);
                    animationSyncHelper.name = (Animations.proneRight.name);
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    GetComponent<Animation>().CrossFade(Animations.proneBack.name, 0.2f);
                    animationSyncHelper.name = (Animations.proneBack.name);
                }
            }
            else
            {
                GetComponent<Animation>().CrossFade(Animations.proneIdle.name, 0.2f);
                animationSyncHelper.name = (Animations.proneIdle.name);
            }
        }
    }

    // Set the hands animation for the current weapon type
    public void ThirdPersonWeaponControl()
    {
        // Depends on action as it was last set. Any other caller must run after LateUpdate to see
        // the current posture.
        if (action != Action.Prone)
        {
            Debug.Log("ThirdPersonWeaponControl  weaponManager.SelectedWeapon： " +
                   (weaponManager.SelectedWeapon ? weaponManager.SelectedWeapon.gameObject.name : "None"));

            // The current weapon is allWeapons at index, read from the UnetFpsWeaponManager on the
            // weaponManager's GameObject. It is compared by reference against the lists. If no
            // list holds it, no name is set and no command is sent.
            if (twoHandedWeapons.Contains(weaponManager.GetComponent<UnetFpsWeaponManager>().allWeapons[weaponManager.GetComponent<UnetFpsWeaponManager>().index]))
            {
                animationForHands.name = (Animations.gunIdle.name);
                // The same pose name that goes onto animationForHands is passed to the network
                // controller.
                playerNetworkController.CallCmdSetBlendedAnimation(animationForHands.name); // 播放动画
                Debug.Log("ThirdPersonWeaponControl  gunIdle： " + animationForHands.name);
            }
            else if (pistols.Contains(weaponManager.GetComponent<UnetFpsWeaponManager>().allWeapons[weaponManager.GetComponent<UnetFpsWeaponManager>().index]))
            {
                animationForHands.name = (Animations.pistolIdle.name);
                playerNetworkController.CallCmdSetBlendedAnimation(animationForHands.name); // 播放动画
                Debug.Log("ThirdPersonWeaponControl  pistolIdle： " + animationForHands.name);
            }
            else if (knivesNades.Contains(weaponManager.GetComponent<UnetFpsWeaponManager>().allWeapons[weaponManager.GetComponent<UnetFpsWeaponManager>().index]))
            {
                animationForHands.name = (Animations.knifeIdle.name);
                playerNetworkController.CallCmdSetBlendedAnimation(animationForHands.name); // 播放动画
                Debug.Log("ThirdPersonWeaponControl  knifeIdle： " + animationForHands.name);
            }
        }
        else
        {
            // While prone, the literal string "Null" is sent as the pose name in place of a weapon
            // idle.
            animationForHands.name = ("Null");  //什么也不播放
            playerNetworkController.CallCmdSetBlendedAnimation(animationForHands.name); // 播放动画
        }
     }



    // Specify wrap mode
    void configureAnimations()
    {
        // Each entry is set to loop only if it is assigned, since the Unity object test skips
        // unassigned ones. jumpPose and the three weapon idles are never set here and keep their
        // existing wrap mode.
        if (Animations.stayIdle)
            GetComponent<Animation>()[Animations.stayIdle.name].wrapMode = WrapMode.Loop;

        if (Animations.crouchIdle)
            GetComponent<Animation>()[Animations.crouchIdle.name].wrapMode = WrapMode.Loop;

        if (Animations.proneIdle)
            GetComponent<Animation>()[Animations.proneIdle.name].wrapMode = WrapMode.Loop;

        if (Animations.walkFront)
            GetComponent<Animation>()[Animations.walkFront.name].wrapMode = WrapMode.Loop;

        if (Animations.walkBack)
            GetComponent<Animation>()[Animations.walkBack.name].wrapMode = WrapMode.Loop;

        if (Animations.walkLeft)
            GetComponent<Animation>()[Animations.walkLeft.name].wrapMode = WrapMode.Loop;

        if (Animations.walkRight)
            GetComponent<Animation>()[Animations.walkRight.name].wrapMode = WrapMode.Loop;

        if (Animations.runFront)
            GetComponent<Animation>()[Animations.runFront.name].wrapMode = WrapMode.Loop;
        
        //Crouch Movement
        if (Animations.crouchFront)
            GetComponent<Animation>()[Animations.crouchFront.name].wrapMode = WrapMode.Loop;

        if (Animations.crouchLeft)
            GetComponent<Animation>()[Animations.crouchLeft.name].wrapMode = WrapMode.Loop;

        if (Animations.crouchRight)
            GetComponent<Animation>()[Animations.crouchRight.name].wrapMode = WrapMode.Loop;

        if (Animations.crouchBack)
            GetComponent<Animation>()[Animations.crouchBack.name].wrapMode = WrapMode.Loop;

        //Prone Movement
        if (Animations.proneFront)
            GetComponent<Animation>()[Animations.proneFront.name].wrapMode = WrapMode.Loop;

        if (Animations.proneLeft)
            GetComponent<Animation>()[Animations.proneLeft.name].wrapMode = WrapMode.Loop;

        if (Animations.proneRight)
            GetComponent<Animation>()[Animations.proneRight.name].wrapMode = WrapMode.Loop;

        if (Animations.proneBack)
            GetComponent<Animation>()[Animations.proneBack.name].wrapMode = WrapMode.Loop;
    }
}
