/*
 * Turns touch input and UI button calls into player, camera and level actions. Each LateUpdate,
 * while the player is active and bullet time is off, Touches_Get assigns fingers to the move stick
 * or the look area. Touches_Process then moves the stick, rotates the player and aim point, and
 * picks the walk or idle animation. A level countdown runs in FixedUpdate and ends the level as a
 * timeout when it expires. The other public methods are button handlers that forward to
 * controllers reached through ReferenceController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts.Controllers;

public class UIController : MonoBehaviour 
{
	#region Variables

	#region Private
	/// <summary>
	/// Multiplied by the clamped look drag in pixels and by the frame time: x turns the player and
	/// y pitches the aim point.
	/// </summary>
	[SerializeField] private Vector2 Touch_Sensitivity;
	[SerializeField] private Vector2 Touch_Sensitivity_InSniperMode;

	private bool touchId_MoveStick_isActive;
	private bool touchId_LookInput_isActive;

	private ReferenceController referenceController;
	#endregion

	#region Public
	/// <summary>
	/// The distance, in the stick's anchored units, that the move stick can be dragged from its
	/// center.
	/// </summary>
	public float MoveStick_DragLock = 100f;
	#endregion

	/// <summary>
	/// Seconds left in the level, counted down in FixedUpdate; GameTime_Set replaces the value.
	/// </summary>
	private float gameTime = 12000f;

	private Vector2 touch_StartPosition;
	private Vector2 touch_MovedMagnitude;

	/// <summary>
	/// Finger ids tracked for the stick and the look area; -1 when no finger is assigned.
	/// </summary>
	private int touchId_MoveStick = -1;
	private int touchId_LookInput = -1;

    /// <summary>
    /// The largest look drag per frame, as a fraction of screen width.
    /// </summary>
    private float touch_MaxMagnitude = 0.02f;
    #endregion


    #region Unity Methods
    private void Awake ()
	{
        touch_StartPosition = Vector2.zero;
        touch_MovedMagnitude = Vector2.zero;
        referenceController = ReferenceController.Instance;
	}

	private void FixedUpdate ()
	{
		GameTime_Update ();
	}

	private void LateUpdate ()
    {
        // Input is ignored while the player is inactive or during bullet time, and the stick keeps
        // its last position.
        if (!referenceController.CTR_Player.IsActive || referenceController.CTR_Camera.IsBulletTime)
            return;

		Touches_Get ();
		Touches_Process ();
	}

	#endregion

	#region Scene Controll Methods
	/// <summary>
	/// Switches between the menu and in-game panels; entering the menu also ends the player's level
	/// and unpauses the camera.
	/// </summary>
	public void Game_CanvasSet (bool isInMenu)
	{
		referenceController.Panel_Menu.SetActive (isInMenu);
		referenceController.Panel_InGame.SetActive (!isInMenu);

        if (isInMenu)
        {
            referenceController.CTR_Player.OnLevelEnd();
            referenceController.CTR_Camera.Pause_Set(false);
        }
    }

    public void Game_MenuToggle_Pause (bool isShow)
    {
		referenceController.CTR_Camera.Pause_Set(isShow);
	}

	public void Game_MenuToggle_LevelEnd (bool isShow, GameEndState reason)
	{
        referenceController.CTR_UI.Game_CanvasSet(true);
        referenceController.CTR_Level.CurrentEnemyLevelController.EndLevel();

        // A timeout is reported to the missions as LevelFailDead, so missions treat both failures
        // alike.
        switch (reason)
        {
            case GameEndState.LevelComplete:
                referenceController.CTR_Missions.OnLevelEnd(GameEndState.LevelComplete);
                referenceController.Panel_LevelResult.ShowResult(true);
                break;

            case GameEndState.LevelFailTimeOut:
            case GameEndState.LevelFailDead:
                referenceController.CTR_Missions.OnLevelEnd(GameEndState.LevelFailDead);
                referenceController.Panel_LevelResult.ShowResult(false);
                break;

            default:
                break;
		}
	}

	public void GameTime_Set (float time)
	{
		gameTime = time;
	}
	#endregion

	#region Player Method
	public void Player_Jump ()
	{
        referenceController.CTR_Player.Jump_Set();
	}

	public void Player_Reload()
	{
        // The player and weapon flags are set only when the weapon has spent rounds and reserve
        // ammo; the weapon controller then runs the reload in its Update.
        if (!referenceController.Player_WeaponController.IsCanBeReloaded())
            return;

        referenceController.CTR_Player.IsReloading = true;
        referenceController.Player_WeaponController.IsReloading = true;

        referenceController.Player_AnimationController.EnableAnimation(PlayerAnimationType.ReloadStart);
    }
    #endregion

    #region New Controls Methods

    public void BackToBase()
    {
        referenceController.CTR_Missions.OnLevelEnd(GameEndState.LevelFailDead);
        referenceController.CTR_Level.Load_Menu();
    }

    public void Player_StartGame()
    {
        referenceController.CTR_Level.Level_LoadByIndex(referenceController.CTR_Level.CurrentLevel.LevelIndex);
    }

    public void Player_MovementMode_Run(bool isrun)
    {
        // Run and walk toggles are ignored while crouching.
        if (referenceController.CTR_Player.Movement_State == MovementState.Crouch)
            return;

        referenceController.CTR_Player.MovementState_Set(isrun ? MovementState.Run : MovementState.Walk);
    }

    public void Player_MovementMode_Crouch()
    {
        referenceController.CTR_Player.MovementState_Set(referenceController.CTR_Player.Movement_State == MovementState.Crouch ? MovementState.Walk : MovementState.Crouch);
    }

    public void Player_AimMode_Toggle()
    {
        referenceController.CTR_Camera.Scope_AimMode_Toggle();
    }

    #endregion

    #region GameTime Methods
    private void GameTime_Update ()
	{
		// Uses the fixed step because this runs from FixedUpdate.
		gameTime -= Time.fixedDeltaTime;

		// Only a running level times out: the level end makes the player inactive, so it is
		// reported once.
		if (gameTime < 0f && referenceController.CTR_Player.IsActive) {
            referenceController.CTR_Player.OnLevelEnd();
            Game_MenuToggle_LevelEnd (true, GameEndState.LevelFailTimeOut);
		}
	}
	#endregion

	#region Touch Processing Methods
	private void Touches_Get()
	{
		if (Input.touchCount == 2) {
			//if we have two touches, check each one for acitve state, then set ids
			foreach (var touch in Input.touches) {
				//if we have touch event, than set its id as id for appropriate place
				if (touch.phase == TouchPhase.Began) {
					// A touch that begins in the lower-left quarter of the width and lower half of
					// the height drives the stick; on a 1920x1080 screen that is any point with x
					// below 480 and y below 540. Any other new touch becomes the look finger and
					// sets the drag origin.
					if (touch.position.x < 0.25f * Screen.width &&
						touch.position.y < 0.5f * Screen.height) {
						//touch in the lower left area, then this is left joystick
						touchId_MoveStick = touch.fingerId;
						touchId_MoveStick_isActive = true;
					} 
					else {
						touchId_LookInput = touch.fingerId;
						touchId_LookInput_isActive = true;
						
						touch_StartPosition = touch.position;
						//then this is for view control
					}
				}
				// Any lifted finger that isn't the stick finger turns the look input off.
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					//touch has lifted, inactivate its state
					if (touch.fingerId == touchId_MoveStick) {
						touchId_MoveStick_isActive = false;
					} 
					else {
						touchId_LookInput_isActive = false;
					}
				}
			}
		} else if (Input.touchCount == 1) {
			//if we have one touch, than check is it left joystick, or right view control
			Touch touch = Input.GetTouch(0);
			
			if (touch.phase == TouchPhase.Began) {
				if (touch.position.x < 0.25f * Screen.width && touch.position.y < 0.5f * Screen.height) {
					//touch in the lower left area, then this is left joystick
					touchId_MoveStick = touch.fingerId;
					touchId_MoveStick_isActive = true;
				} 
				else {
					touchId_LookInput = touch.fingerId;
					touchId_LookInput_isActive = true;
					
					touch_StartPosition = touch.position;
					//then this is for view control
				}
			}
			
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				if (touch.fingerId == touchId_MoveStick) {
					touchId_MoveStick_isActive = false;
				} 
				else {
					touchId_LookInput_isActive = false;
				}
			}
		} 
		else {
			//if touches amount has no suitable value, then inactivate touches states
			touchId_MoveStick_isActive = false;
			touchId_LookInput_isActive = false;
		}
		
		
		if (!touchId_MoveStick_isActive) {
			touchId_MoveStick = -1;
		}
		
		if (!touchId_LookInput_isActive) {
			touchId_LookInput = -1;
		}
	}

	private void Touches_Process()
	{
		//uncorrect id definition fix
		if (touchId_MoveStick_isActive == true && touchId_LookInput_isActive == true &&
			touchId_MoveStick == touchId_LookInput &&
			Input.touchCount == 2) {
			//if we have two active touches, and there is only two touches total, than try to fix joystick id
			if (Input.GetTouch(0).position.x < Input.GetTouch(1).position.x) {
				// When both inputs hold the same finger and two touches are down, the leftmost
				// touch becomes the stick and the other becomes the look finger.
				touchId_MoveStick = Input.GetTouch(0).fingerId;
				touchId_LookInput = Input.GetTouch(1).fingerId;
			} else {
				touchId_MoveStick = Input.GetTouch(1).fingerId;
				touchId_LookInput = Input.GetTouch(0).fingerId;
			}
		}


		#region Move Stick
		if (touchId_MoveStick_isActive == true) {
            referenceController.Stick_Move.position = System.Array.Find(Input.touches, touch => touch.fingerId == touchId_MoveStick).position;
            // Keeps the stick within MoveStick_DragLock of its anchor.
            referenceController.Stick_Move.anchoredPosition = Vector2.ClampMagnitude(referenceController.Stick_Move.anchoredPosition, MoveStick_DragLock);
            // Walk animation speed grows from 1 at the center to 3 at full drag: 2 * 100 / 100 + 1
            // with the default lock of 100.
            referenceController.Player_AnimationController.HandsAnimations["Walk"].speed = 2 * referenceController.Stick_Move.anchoredPosition.magnitude / MoveStick_DragLock + 1;
        } 
		else { //center back the joystick
			// A released stick moves halfway back to center each frame.
			referenceController.Stick_Move.anchoredPosition = Vector2.Lerp(referenceController.Stick_Move.anchoredPosition, Vector2.zero, 0.5f);
		}
		#endregion Move_Stick


		#region Look Stick
		if (touchId_LookInput_isActive == true) {
			Vector2 lookPosition = System.Array.Find(Input.touches, touch => touch.fingerId == touchId_LookInput).position;
			
			// Drag since the last frame, clamped to 2% of screen width, which is 38.4 pixels on a
			// 1920-wide screen.
			touch_MovedMagnitude = Vector2.ClampMagnitude((lookPosition - touch_StartPosition), Screen.width * touch_MaxMagnitude);
			
			// The origin moves halfway toward the finger each frame, so after a held finger stops,
			// the view keeps turning briefly as the gap halves.
			touch_StartPosition = Vector2.Lerp(touch_StartPosition, lookPosition, 0.5f);
            
            if (referenceController.CTR_Camera.isSniperMode)
            {
                referenceController.CTR_Player.transform.Rotate(Vector3.up * touch_MovedMagnitude.x * Touch_Sensitivity_InSniperMode.x * Time.deltaTime);
                referenceController.Player_Transform_EnemyAimPoint.Rotate(Vector3.left * touch_MovedMagnitude.y * Touch_Sensitivity_InSniperMode.y * Time.deltaTime);
            }
            else
            {
                referenceController.CTR_Player.transform.Rotate(Vector3.up * touch_MovedMagnitude.x * Touch_Sensitivity.x * Time.deltaTime);
                referenceController.Player_Transform_EnemyAimPoint.Rotate(Vector3.left * touch_MovedMagnitude.y * Touch_Sensitivity.y * Time.deltaTime);
            }

            // Euler x is read in 0–360 degrees and clamped to 5–85, which holds the aim point's
            // pitch in that range with no yaw or roll.
            referenceController.Player_Transform_EnemyAimPoint.localRotation = Quaternion.Euler(
                Mathf.Clamp(referenceController.Player_Transform_EnemyAimPoint.localRotation.eulerAngles.x, 5f, 85f), 0, 0);
		}
		#endregion Look_Stick
		// Walk plays while the stick finger is active, and idle plays otherwise.
		referenceController.Player_AnimationController.EnableAnimation (touchId_MoveStick_isActive ? PlayerAnimationType.Walk : PlayerAnimationType.Idle);
	}
	#endregion

	private void OnGUI() 
	{
	}
}
