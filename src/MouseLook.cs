/*
 * Runs a touch-controlled first-person gun view. Each frame it turns the camera from touchpad or
 * drag input, passes the joystick direction to the HUD, and fires raycast shots while the fire
 * button is held. Shots are limited by a per-gun delay and a clip count. The selected gun (1 to
 * 11) sets the active model, animators, muzzle flashes, fire points, sounds, pitch limit and
 * damage. A killing shot at range can become a slow-motion bullet flight. Firing, release and
 * reload coroutines all write the animators' integer "State", and a separate routine toggles
 * camera zoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
	#region Enum
	public enum RotationAxes{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}

	public enum ZoomState{
		ZoomIn = 0,
		ZoomOut = 1,
	}
	#endregion

	#region PublicParameter
	/// <summary>
	/// Seconds the shared blood splat stays visible after each hit.
	/// </summary>
	private const float BLOODSPLAT_DISABLE_TIME = 0.2f;
	/// <summary>
	/// Field of view in degrees while zoomed in; ZoomRoutine lerps between this and ZOOM_OUT.
	/// </summary>
	protected const float ZOOM_IN = 33f;
	protected const float ZOOM_OUT = 60f;
	/// <summary>
	/// Seconds for both the zoom lerp and each muzzle flash shrink to zero.
	/// </summary>
	protected const float ZOOM_TIME = 0.3f;

	/// <summary>
	/// True after the fire button is released and false once the view is turned. enableFire only
	/// moves the animators to State 2 while this is false.
	/// </summary>
	private bool isTouchOver = true;
	public RotationAxes axes = RotationAxes.MouseXAndY;
	/// <summary>
	/// Degrees per pixel-second applied to drag deltas in OnDrag; touchpad input does not use it.
	/// </summary>
	public float sensitivity = 250f;
	public float minimumX = -360f;
	public float maximumX = 360f;
	/// <summary>
	/// Lowest pitch; updateGun resets it to -60 and raises it to -30 or -40 for guns 5 to 11.
	/// </summary>
	public float minimumY = -60f;
	public float maximumY = 60f;
	public float smoothing = 3f;
	
	/// <summary>
	/// Picks which flash animateMuzzle lights next (true means right) and is flipped on every shot.
	/// </summary>
	private bool SwitchMuzzle = true;
	/// <summary>
	/// When true, showFireEffectRoutine uses only firePosition[0]; when false it alternates slots 0
	/// and 1.
	/// </summary>
	private bool isSingleBarrel = true;

	private float rotationY = 0f;
	public Bullet bulletPrefab;
	private bool isDown = false;
    /// <summary>
    /// Starts false, so OnTap does nothing until enableFireControl or a finished enableFire delay
    /// sets it.
    /// </summary>
    private bool canFire = false;
    public GameObject Player;
    public Canon Gun;
    /// <summary>
    /// One-based gun index; arrays such as gunLeftSound and STATCONSTANTS.gunAttack are read at
    /// CurrentGun - 1.
    /// </summary>
    private int CurrentGun = 1;
	/// <summary>
	/// Starts true, which blocks turning, joystick handling and (via Update's early return) held
	/// fire until enableFireControl clears it.
	/// </summary>
	public bool isMovementDisabled = true;
	/// <summary>
	/// Cleared by killShotAnimFinish; killShot spins on it before restoring time scale.
	/// </summary>
	bool waiting = true;

	private FingerGestures.SwipeDirection direction;
	private int mGrenadeLauncherReLoadingTime = 0;
	private int mGrenadeLauncherTotalDelay;
    private float rotationX = 0f;
	private float tempX;
	private float tempY;
	private Animator Left;
	private Animator Right;
	
	#region objects
	public GameObject Gun1;
	public GameObject Gun2;
	public GameObject Gun3;
	public GameObject Gun4;
	public GameObject Gun5;
	public GameObject Gun6;
	public GameObject Gun7;
	public GameObject Gun8;
	public GameObject Gun9;
	public GameObject Gun10;
	public GameObject Gun11;
	
	public Animator Gun1Left;
	public Animator Gun1Right;
	public Animator Gun2Left;
	public Animator Gun3Left;
	public Animator Gun3Right;
	public Animator Gun4Left;
	public Animator Gun4Right;
	public Animator Gun5Anim;
	public Animator Gun6Left;
	public Animator Gun6Right;
	public Animator Gun7Left;
	public Animator Gun7Right;
	public Animator Gun8Left;
	public Animator Gun8Right;
	public Animator Gun9Left;
	public Animator Gun9Right;
	public Animator Gun10anim;
	public Animator Gun11anim;
	RaycastHit hit;
	public Transform bulletCastPoint;
	private float mBulletDamage = 0f;
	private GameObject MuzzleFlashLeft;
	private GameObject MuzzleFlashRight;
	
	public GameObject Gun1MuzzleLeft;
	public GameObject Gun1MuzzleRight;
	public GameObject Gun2MuzzleLeft;
	public GameObject Gun2MuzzleRight;
	public GameObject Gun3MuzzleLeft;
	public GameObject Gun3MuzzleRight;
	public GameObject Gun4MuzzleLeft;
	public GameObject Gun4MuzzleRight;
	public GameObject Gun5Muzzle;
	public GameObject Gun6MuzzleLeft;
	public GameObject Gun6MuzzleRight;
	public GameObject Gun7MuzzleLeft;
	public GameObject Gun7MuzzleRight;
	public GameObject Gun8MuzzleLeft;
	public GameObject Gun8MuzzleRight;
	public GameObject Gun9MuzzleLeft;
	public GameObject Gun9MuzzleRight;
	public GameObject Gun10Muzzle;
	public GameObject Gun11Muzzle;
	
	public GameObject BloodSplat;
	public DragRecognizer drag;
	private Vector3 MuzzleScale;
	private Vector3 MuzzleScale1;
	private Vector3 MuzzleScale2;
	private Vector3 MuzzleScale3;
	private Vector3 MuzzleScale4;
	private Vector3 MuzzleScale5;
	private Vector3 MuzzleScale6;
	private Vector3 MuzzleScale7;
	private Vector3 MuzzleScale8;
	private Vector3 MuzzleScale9;
	private Vector3 MuzzleScale10;
	private Vector3 MuzzleScale11;
	#endregion
	public bool isEnabled = false;
	
	#endregion
	
	#region SoundParameter
	private AudioSource g1Sound;
	private AudioSource g2Sound;
	public AudioSource shellSound;
	#endregion
	
	private HudScript hud;
	private bool isPressed = false;
	private bool isReloading = false;
    public tk2dSprite FireButton;
	public Transform[] firePoints;
	private int firePtIndex = 0;
	private int fireMaterialId = 1;
	public GameObject killShotBullet;
	public GameObject flare;
	public BlurEffect blur;
	private EnemyScript enemy;
	private float shotDamage;
	/// <summary>
	/// Builds the two-slot fire point array before updateGun fills it. Creates the bullet and
	/// explosion pools and caches sounds and muzzle sizes.
	/// </summary>
	void Start() {
		firePosition = new Transform[2];
		hud = GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();
		bulletPrefab.CreatePool();
		bulletPrefab.explosionPrefab.CreatePool();
		// Sets an initial rate for gun 1; updateGun recomputes it for the stored selection.
		setGunsFiringRate();
        if (rigidbody){
            // Keeps physics from rotating this object so only the look code sets its rotation.
            rigidbody.freezeRotation = true;
        }
        originalRotation = transform.localRotation;

		Left = Gun1Left;
		Right = Gun1Right;
		MuzzleFlashLeft = Gun1MuzzleLeft;
		MuzzleFlashRight = Gun1MuzzleRight;
		MuzzleScale = MuzzleFlashLeft.transform.localScale;

		// Caches each gun's original flash size. onMuzzleComplete leaves flashes at zero scale, so
		// animateMuzzle needs these to restore them.
		MuzzleScale1 = Gun1MuzzleLeft.transform.localScale;
		MuzzleScale2 = Gun2MuzzleLeft.transform.localScale;
		MuzzleScale3 = Gun3MuzzleLeft.transform.localScale;
		MuzzleScale4 = Gun4MuzzleLeft.transform.localScale;
		MuzzleScale5 = Gun5Muzzle.transform.localScale;
		MuzzleScale6 = Gun6MuzzleLeft.transform.localScale;
		MuzzleScale7 = Gun7MuzzleLeft.transform.localScale;
		MuzzleScale8 = Gun8MuzzleLeft.transform.localScale;
		MuzzleScale9 = Gun9MuzzleLeft.transform.localScale;
		MuzzleScale10 = Gun10Muzzle.transform.localScale;
		MuzzleScale11 = Gun11Muzzle.transform.localScale;

		g1Sound = gunLeftSound[0];
		g2Sound = gunRightSound[0];

		updateGun();
	}

	/// <summary>
	/// Reads the saved gun, hides every model and rewires the animators, flashes, fire points and
	/// sounds to that gun. Then it recomputes damage and fire rate. A selection outside 1 to 11
	/// throws on the sound array lookup.
	/// </summary>
	private void updateGun(){
		CurrentGun = PreferenceManager.getSelectedGun();
		setAllGunsFalse();
		g1Sound = gunLeftSound[CurrentGun - 1];
		g2Sound = gunRightSound[CurrentGun - 1];
		// Every gun uses material id 1 for its fire particles.
		fireMaterialId = 1;
		// Reset first so a gun without its own limit does not keep the previous gun's tighter
		// pitch limit.
		minimumY = -60f;
		switch(CurrentGun){
			case 1:
				Gun1.SetActive(true);
				Left = Gun1Left;
				// The Right animator and right flash come from another gun's objects for
				// single-barrel guns. Those guns still alternate flashes in animateMuzzle.
				Right = Gun4Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun1MuzzleLeft;
				MuzzleFlashRight = Gun4MuzzleRight;
				firePosition[0]  = Gun1MuzzleLeft.transform;

				MuzzleScale = MuzzleScale1;
				break;
			case 2:
				Gun2.SetActive(true);
				Left = Gun2Left;
				Right = Gun6Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun2MuzzleLeft;
				MuzzleFlashRight = Gun4MuzzleRight;
				firePosition[0]  = Gun2MuzzleLeft.transform;
				MuzzleScale = MuzzleScale2;
				break;
			case 3:
				Gun3.SetActive(true);
				Left = Gun3Left;
				Right = Gun3Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun3MuzzleLeft;
				MuzzleFlashRight = Gun3MuzzleRight;
				firePosition[0]  = Gun3MuzzleLeft.transform;
				firePosition[1]  = Gun3MuzzleRight.transform;
				MuzzleScale = MuzzleScale3;
				break;
			case 4:
				Gun4.SetActive(true);
				Left = Gun4Left;
				Right = Gun4Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun4MuzzleLeft;
				MuzzleFlashRight = Gun4MuzzleRight;
				firePosition[0]  = Gun4MuzzleLeft.transform;
				firePosition[1]  = Gun4MuzzleRight.transform;
				MuzzleScale = MuzzleScale4;
				break;
			case 5:
				// Guns 5 to 7 cannot pitch below -30; the stored rotationY is clamped to this only
				// on the next move.
				minimumY = -30f;
				Gun5.SetActive(true);
				Left = Gun5Anim;
				Right = Gun1Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun5Muzzle;
				MuzzleFlashRight = Gun1MuzzleRight;
				firePosition[0]  = Gun5Muzzle.transform;
				firePosition[1]  = Gun5Muzzle.transform;
				MuzzleScale = MuzzleScale5;
				break;
			case 6:
				minimumY = -30f;
				Gun6.SetActive(true);
				Left = Gun6Left;
				Right = Gun6Right;
				// Double-barrel guns alternate fire effects between both entries of firePosition.
				isSingleBarrel = false;
				MuzzleFlashLeft = Gun6MuzzleLeft;
				MuzzleFlashRight = Gun6MuzzleRight;
				firePosition[0]  = Gun6MuzzleLeft.transform;
				firePosition[1]  = Gun6MuzzleRight.transform;
				MuzzleScale = MuzzleScale6;
				break;
			case 7:
				minimumY = -30f;
				Gun7.SetActive(true);
				Left = Gun7Left;
				Right = Gun7Right;
				isSingleBarrel = false;
				MuzzleFlashLeft = Gun7MuzzleLeft;
				MuzzleFlashRight = Gun7MuzzleRight;
				firePosition[0]  = Gun7MuzzleLeft.transform;
				firePosition[1]  = Gun7MuzzleRight.transform;
				MuzzleScale = MuzzleScale7;
				break;
			case 8:
				minimumY = -40f;
				Gun8.SetActive(true);
				Left = Gun8Left;
				Right = Gun8Right;
				isSingleBarrel = false;
				MuzzleFlashLeft = Gun8MuzzleLeft;
				MuzzleFlashRight = Gun8MuzzleRight;
				firePosition[0]  = Gun8MuzzleLeft.transform;
				firePosition[1]  = Gun8MuzzleRight.transform;
				MuzzleScale = MuzzleScale8;
				break;
			case 9:
				minimumY = -40f;
				Gun9.SetActive(true);
				Left = Gun9Left;
				Right = Gun9Right;
				Left = Gun9Left;
				Right = Gun9Right;
				isSingleBarrel = false;
				MuzzleFlashLeft = Gun9MuzzleLeft;
				MuzzleFlashRight = Gun9MuzzleRight;
				firePosition[0]  = Gun9MuzzleLeft.transform;
				firePosition[1]  = Gun9MuzzleRight.transform;
				MuzzleScale = MuzzleScale9;
				break;
			case 10:
				minimumY = -40f;
				Gun10.SetActive(true);
				Left = Gun10anim;
				Right = Gun4Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun10Muzzle;
				MuzzleFlashRight = Gun4MuzzleRight;
				firePosition[0]  = Gun10Muzzle.transform;
				MuzzleScale = MuzzleScale10;
				break;
			case 11:
				minimumY = -40f;
				Gun11.SetActive(true);
				Left = Gun11anim;
				Right = Gun4Right;
				isSingleBarrel = true;
				MuzzleFlashLeft = Gun11Muzzle;
				MuzzleFlashRight = Gun4MuzzleRight;
				firePosition[0]  = Gun11Muzzle.transform;
				MuzzleScale = MuzzleScale11;
				break;

		}
		// Damage is the gun's base attack times the booster multiplier, computed once per gun
		// change rather than per shot.
		mBulletDamage = STATCONSTANTS.gunAttack[CurrentGun - 1] * STATCONSTANTS.attackBoosterMultiplier();
		setGunsFiringRate();
	}

	private void setAllGunsFalse(){
		Gun1.SetActive(false);
		Gun2.SetActive(false);
		Gun3.SetActive(false);
		Gun4.SetActive(false);
		Gun5.SetActive(false);
		Gun6.SetActive(false);
		Gun7.SetActive(false);
		Gun8.SetActive(false);
		Gun9.SetActive(false);
		Gun10.SetActive(false);
		Gun11.SetActive(false);
	}

	public void updateGunAndRate(){
		updateGun();
	}
	
	void OnEnable() {
    }
    
    void OnDisable() {
    }

	public float frameCounter = 20;

	/// <summary>
	/// Polls touch input, drives firing or the barrel wind-down, and maps the Z key to onDown. The
	/// early return only applies while fire is held.
	/// </summary>
	void Update() {
		if(isPressed){
			if(Methods.isPaused()){
				return;
			}
			if(isMovementDisabled){
				return;
			}
		}
		if(!isMovementDisabled){
			// Touchpad axes are added straight to rotation each frame, with no time or sensitivity
			// scaling.
			float pX = TouchControlsKit.InputManager.GetAxis("Touchpad", "Horizontal"); 
			float pY = TouchControlsKit.InputManager.GetAxis("Touchpad", "Vertical");
			// Sign of the joystick axis picks a HUD move: 1 moves right, -1 moves left, and 0
			// calls onMoveButtonUp every idle frame.
			float value = Methods.Sign(TouchControlsKit.InputManager.GetAxis("Joystick", "Horizontal"));

			if(value == 1){
				hud.moveRight();
			}else if(value == -1){
				hud.moveLeft();
			}else{
				hud.onMoveButtonUp();
			}
			OnTouchPadMove (pX, pY);
		}

		if(isPressed){
				// Shots are allowed while the count is at or under CLIP_SIZE. The count rises in
				// animateMuzzle, so reload starts on the first held frame after it passes
				// CLIP_SIZE.
				if(Constants.totalFires <= Constants.CLIP_SIZE && !isReloading){
					OnTap ();
				}else if(!isReloading){
					isReloading = true;
					StartCoroutine(reloadGun());
					StartCoroutine(reloadOver());
					// Reset at once rather than when reload ends; isReloading keeps OnTap blocked
					// for the two seconds.
					Constants.totalFires = 0;
				}
		}else if(!isBarrelStopping){
			
		// On release from State 2, SlowBarrel drops it to 1 at 0.2 s and StopBarrel to 0 at 0.8 s.
		// From State 1 only the stop runs.
		if(Left.GetInteger("State") == 2){
				isBarrelStopping = true;
				StartCoroutine(SlowBarrel());
				StartCoroutine(StopBarrel());
		}else if(Left.GetInteger("State") == 1){
				isBarrelStopping = true;
				StartCoroutine(StopBarrel());
			}
		}

		// Keyboard path for pressing fire; release still relies on onUp being called.
		if(Input.GetKeyDown(KeyCode.Z)){
			onDown();
		}
	}
	/// <summary>
	/// Marks fire as held and swaps the button sprite. A press while already held is ignored when
	/// paused or movement is disabled.
	/// </summary>
	public void onDown(){
		if(isPressed){
			if(Methods.isPaused()){
				return;
			}
			if(isMovementDisabled){
				return;
			}
		}
		isPressed = true;
		FireButton.SetSprite(15);
	}
	/// <summary>
	/// Releasing fire lets the next Update run the barrel wind-down and restores the button sprite.
	/// </summary>
	public void onUp(){
		Debug.Log("State"+Left.GetInteger("State"));
		FireButton.SetSprite(16);
		isTouchOver = true;
		isPressed = false;
	}
	 
	float FIRE_RATE;
	/// <summary>
	/// Turns the stored rate into seconds between shots. For example, a rate of 40 gives 1.0 - 0.4
	/// = 0.6 s, and 90 or more is floored at 0.1 s. An unknown id returns -1, giving 1.01 s.
	/// </summary>
	private void setGunsFiringRate(){
		float gunRate = getAirgunRate(CurrentGun);
		if(gunRate < 90 ){
			FIRE_RATE = 1.0f - (float)(gunRate * 0.01);
		}else{
			FIRE_RATE = 0.1f;
		}
	}
	/// <summary>
	/// Waits FIRE_RATE, then re-arms firing and plays the shell sound, flash and shot sound. The
	/// clip count is incremented here, after the delay, not at the raycast.
	/// </summary>
	private IEnumerator enableFire(){
		yield return new WaitForSeconds (FIRE_RATE);
		canFire = true;
		animateMuzzle();
		if(!isTouchOver){
			Left.SetInteger("State", 2);
			Right.SetInteger("State", 2);
		}
	}
	
	/// <summary>
	/// Fires one hitscan shot from bulletCastPoint along the view. A collider named Head takes base
	/// damage plus BASE_HEADSHOT_DAMAGE, an enemy-tagged transform takes base damage, and a
	/// Barrel-tagged one explodes. These checks are independent ifs, so one hit can pass more than
	/// one.
	/// </summary>
	public void OnTap(){
		if(canFire){
			isDown = true;
			canFire = false;
			// Only moves the animators to State 1 if they are not already in State 2, so holding
			// fire keeps State 2.
			if(Left.GetInteger("State") != 2){
				if(Constants.IsFirstTime){
					Constants.IsFirstTime = false;
				}
			Left.SetInteger("State", 1);
			Right.SetInteger("State", 1);
			}
			// Started by name so each shot has its own delay; canFire stays false until it
			// completes.
			StartCoroutine("enableFire");
			if (Physics.Raycast (bulletCastPoint.position, transform.forward, out hit)){
				GameObject hitObject = hit.collider.gameObject;
				if(hitObject.name.Equals("Head")){
					enemy = hit.transform.GetComponent<EnemyScript>();
					showFireEffect();
					shotDamage = mBulletDamage + Constants.BASE_HEADSHOT_DAMAGE;
					// A kill shot needs the flag set, a shot that exceeds current health, and a
					// level number that is not a multiple of 5. For example, level 10 gives 10 % 5
					// == 0 and always takes normal damage.
					if(Constants.isKillShot && enemy.health < shotDamage && PreferenceManager.getLevelNumber() % 5 != 0 ){
						float distance = Vector3.Distance(enemy.gameObject.transform.position,transform.position);
						// Only targets over 5 units away get the slow-motion flight. The enemy's
						// health script is switched off and damage is deferred to
						// killShotAnimFinish.
						if(distance > 5){
							enemy.healthScript.enabled = false;
							PlayKillShot(hit);
							Methods.stopSound(enemy.stepsSound);
						}else{
							enemy.setDamage(shotDamage);
							// Head-shot notice is checked after setDamage, against the enemy's
							// health at that point.
							if(enemy.health < shotDamage && enemy.health > 0 && enemy.gameObject.name.Contains("Soldier")){
								hud.ShowHeadShot();
							}
							if(enemy.gameObject.name.Contains("Soldier") && !Constants.isKillShot){
								animateBloodSplat(hit.point);
							}
						}
					}else{
						enemy.setDamage(shotDamage);
						if(enemy.health < shotDamage && enemy.health > 0 && enemy.gameObject.name.Contains("Soldier")){
							hud.ShowHeadShot();
						}
						if(enemy.gameObject.name.Contains("Soldier") && !Constants.isKillShot){
							animateBloodSplat(hit.point);
						}
					}
				}
				if(hit.transform.tag.Equals("enemy")){
					enemy = hit.transform.GetComponent<EnemyScript>();
					showFireEffect();
					shotDamage= mBulletDamage;
					if(Constants.isKillShot && enemy.health < shotDamage && PreferenceManager.getLevelNumber() % 5 != 0){
						float distance = Vector3.Distance(enemy.gameObject.transform.position,transform.position);
						if(distance > 5){
							enemy.healthScript.enabled = false;
							PlayKillShot(hit);
							Methods.stopSound(enemy.stepsSound);
						}else{
							enemy.setDamage(shotDamage);
							if(enemy.gameObject.name.Contains("Soldier") && !Constants.isKillShot){
								animateBloodSplat(hit.point);
							}
						}
					}else{
						enemy.setDamage(shotDamage);
						if(enemy.gameObject.name.Contains("Soldier") && !Constants.isKillShot){
							animateBloodSplat(hit.point);
						}
					}
				}
				if(hit.transform.tag.Equals("Barrel")){
					BarrelScript barrel = hit.transform.GetComponent<BarrelScript>();
					barrel.playExplosion();
				}
			}
		}
	}
	Transform[] firePosition;
	/// <summary>
	/// Stop and start by name so a new hit restarts the four-burst effect rather than stacking it;
	/// name-based StopCoroutine only stops name-started routines.
	/// </summary>
	private void showFireEffect(){
		StopCoroutine("showFireEffectRoutine");
		StartCoroutine("showFireEffectRoutine");
	}
	
	private IEnumerator showFireEffectRoutine(){
		// Spawns four pooled fire effects 0.1 s apart, each aimed with the view's current euler
		// angles.
		for(int i = 0; i < 4; i ++){
			if(isSingleBarrel){
				// Index % 1 is always 0, so single-barrel guns only read slot 0, which updateGun
				// always fills.
				FireEffectParticleScript item = PoolHandler.Instance.getFireEffect(firePosition[firePtIndex++ % 1].position);
				item.fire(transform.eulerAngles, fireMaterialId);
			}else{
				FireEffectParticleScript item = PoolHandler.Instance.getFireEffect(firePosition[firePtIndex++ % 2].position);
				item.fire(transform.eulerAngles, fireMaterialId);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	public SpriteRenderer[] jsRend;
	/// <summary>
	/// Starts the kill-shot sequence. It hides the aim, disables every object tagged Rocket and
	/// locks movement until killShot restores it.
	/// </summary>
	public void PlayKillShot(RaycastHit pos){
		waiting = true;
		hud.aim.SetActive(false);
		GameObject[] rockets = GameObject.FindGameObjectsWithTag("Rocket");
		isMovementDisabled = true;
		for(int i = 0; i < rockets.Length; i++){
			rockets[i].SetActive(false);
		}
		StartCoroutine(killShot(pos));
	}
	/// <summary>
	/// Slows time to 0.01 and tweens the kill-shot bullet to the hit point. It waits for
	/// killShotAnimFinish, then ramps time back to 1.
	/// </summary>
	private IEnumerator killShot(RaycastHit hit){
		hud.hudItems.SetActive(false);
		jsVisible(false);
		Vector3 pos = hit.point;
		flare.gameObject.SetActive(true);
		origPos = killShotBullet.transform.position;
		killShotBullet.SetActive(true);
		Time.timeScale = 0.01f; 
		LeanTween.move(killShotBullet, pos, 0.07f).setOnComplete(killShotAnimFinish);
		Invoke("settflareOff", 0.01f);
		Invoke("settBlurOff", 0.04f);
		// killShotAnimFinish clears this flag from the tween's completion callback.
		while(waiting){
			yield return null;
		}
		while(Time.timeScale < 1.0f){
			// Time.deltaTime is scaled by timeScale, so the ramp starts slowly from 0.01 and
			// speeds up as time scale grows.
			Time.timeScale += Time.deltaTime * 5;
			yield return null;
		}
		Time.timeScale = 1.0f;
		isMovementDisabled = false;
	}
	/// <summary>
	/// Applies the damage deferred from OnTap and resets the bullet. Clearing isKillShot means
	/// later kills take the normal path until something sets it again.
	/// </summary>
	private void killShotAnimFinish(){
		if(enemy != null){
			enemy.setDamage(shotDamage);
			if(enemy.gameObject.name.Contains("Soldier")){
				// Uses the hit field, which holds the point of the most recent OnTap raycast.
				animateBloodSplat(hit.point);
			}
		}
		waiting = false;
		killShotBullet.transform.position = origPos;
		killShotBullet.SetActive(false);
		Constants.isKillShot = false;
	}
	
	private void settflareOff(){
		flare.gameObject.SetActive(false);
	
	}
	private void settBlurOff(){
		if(blur == null){
			return;
		}
		blur.enabled = false;
	}
	/// <summary>
	/// Alternates flashes: a true SwitchMuzzle lights the right flash with g1Sound, otherwise the
	/// left with g2Sound. Each flash is reset to the gun's cached size and shrinks to zero over
	/// ZOOM_TIME.
	/// </summary>
	private void animateMuzzle(){
		Methods.playSound(shellSound);
		Constants.totalFires ++;
		if(SwitchMuzzle){
			MuzzleFlashRight.SetActive(true);
			MuzzleFlashRight.transform.localScale = MuzzleScale;
			LeanTween.scale(MuzzleFlashRight, Vector3.zero, ZOOM_TIME).setOnComplete(onMuzzleComplete);
			SwitchMuzzle = false;
			Methods.playSound(g1Sound);
		}else{
			MuzzleFlashLeft.SetActive(true);
			MuzzleFlashLeft.transform.localScale = MuzzleScale;
			LeanTween.scale(MuzzleFlashLeft, Vector3.zero, ZOOM_TIME).setOnComplete(onMuzzleComplete);
			SwitchMuzzle = true;
			Methods.playSound(g2Sound);
		}
	}

	/// <summary>
	/// Chooses which flash to hide from SwitchMuzzle's value when the tween ends. That is the flash
	/// just lit unless another shot flipped the flag in the meantime.
	/// </summary>
	private void onMuzzleComplete(){
		if(SwitchMuzzle){
			MuzzleFlashLeft.SetActive(false);
			MuzzleFlashLeft.transform.localScale = Vector3.zero;
		}else{
			MuzzleFlashRight.SetActive(false);
			MuzzleFlashRight.transform.localScale = Vector3.zero;
		}
	}
	
	/// <summary>
	/// One shared splat object is moved to each hit, so a new hit relocates any splat still
	/// showing.
	/// </summary>
	private void animateBloodSplat(Vector3 pos){
		BloodSplat.transform.position = pos;
		BloodSplat.SetActive(true);
		StartCoroutine("disableBloodSplat");
	}
	
	private IEnumerator disableBloodSplat(){
		yield return new WaitForSeconds(BLOODSPLAT_DISABLE_TIME);
		BloodSplat.SetActive(false);
	}
	
	// Set while a release's SlowBarrel/StopBarrel run, so they start once and not every frame.
	private bool isBarrelStopping = false;
	/// <summary>
	/// Returns both animators to State 0 and clears isBarrelStopping so a later release can start
	/// the wind-down again.
	/// </summary>
	private IEnumerator StopBarrel(){
		yield return new WaitForSeconds(0.8f);
		Left.SetInteger("State", 0);
		Right.SetInteger("State", 0);
		isBarrelStopping = false;
	}
	
	private IEnumerator SlowBarrel(){
		yield return new WaitForSeconds(0.2f);
		Left.SetInteger("State", 1);
		Right.SetInteger("State", 1);
	}
	public AudioSource reloadSound;
	/// <summary>
	/// After 0.1 s it plays the reload sound and sets State -1. Update's release branch only reacts
	/// to States 1 and 2, so it does not interrupt this.
	/// </summary>
	private IEnumerator reloadGun(){
		yield return new WaitForSeconds(0.1f);
		Methods.playSound(reloadSound);
		Left.SetInteger("State", -1);
		Right.SetInteger("State", -1);
	}
	
	/// <summary>
	/// Ends the reload after 2 s, re-allowing OnTap and returning the animators to State 0.
	/// </summary>
	private IEnumerator reloadOver(){
		yield return new WaitForSeconds(2f);
		isReloading = false;
		Left.SetInteger("State", 0);
		Right.SetInteger("State", 0);
	}

	/// <summary>
	/// Adds touchpad deltas to yaw and pitch, clamps them and writes local euler angles. Pitch is
	/// negated, so positive Y tilts upward. For example, rotationY 50 plus pY 20 clamps to 60 and
	/// gives an X angle of -60. Only MouseXAndY mode moves the view.
	/// </summary>
	private void OnTouchPadMove(float pX, float pY) {
		if(Methods.isPaused()){
			return;
		}
		if(isMovementDisabled){
			return;
		}
		isTouchOver = false;
		if (axes == RotationAxes.MouseXAndY)
		{
			tempX = pX;
			tempY = pY;
			
			rotationX += tempX;
			rotationY += tempY;
			
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
			
			Vector3 rot = new Vector3(-rotationY, rotationX, 0);
			
			transform.localEulerAngles = rot;
		}
	}

	private void OnDrag(DragGesture gesture) {
		
		if(Methods.isPaused()){
			return;
		}
		if(isMovementDisabled){
			return;
		}
		isTouchOver = false;
		if (axes == RotationAxes.MouseXAndY)
		{
			// Pixel deltas become degrees via frame time and sensitivity. For example, 10 px at
			// 1/60 s times 250 is about 41.7 degrees.
			tempX = gesture.DeltaMove.x * (Time.deltaTime * sensitivity);
			tempY = gesture.DeltaMove.y * (Time.deltaTime * sensitivity);
			
			rotationX += tempX;
			rotationY += tempY;

			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
			
			Vector3 rot = new Vector3(-rotationY, rotationX, 0);

			transform.localEulerAngles = rot;
		}
	}

	/// <summary>
	/// Blocks shots only; turning stays as it was.
	/// </summary>
	public void disableFireControl(){
		canFire = false;
	}
	
	/// <summary>
	/// Re-arms firing, unlocks movement and shows the joystick renderers hidden by killShot.
	/// </summary>
	public void enableFireControl(){
		canFire = true;
		isMovementDisabled = false;
		jsVisible(true);
	}
	
	/// <summary>
	/// Maps a gun id 1 to 11 to its saved rate; any other id returns -1.
	/// </summary>
	public int getAirgunRate(int id){
		if(id == 1){
			return PreferenceManager.getAirGunRate1();
		}else if(id == 2){
			return PreferenceManager.getAirGunRate2();
		}else if(id == 3){
			return PreferenceManager.getAirGunRate3();
		}else if(id == 4){
			return PreferenceManager.getAirGunRate4();
		}else if(id == 5){
			return PreferenceManager.getAirGunRate5();
		}else if(id == 6){
			return PreferenceManager.getAirGunRate6();
		}else if(id == 7){
			return PreferenceManager.getAirGunRate7();
		}else if(id == 8){
			return PreferenceManager.getAirGunRate8();
		}else if(id == 9){
			return PreferenceManager.getAirGunRate9();
		}else if(id == 10){
			return PreferenceManager.getAirGunRate10();
		}else if(id == 11){
			return PreferenceManager.getAirGunRate11();
		}
		return -1;
	}


	#region ZoomAnimaitons

	public UnityEngine.Camera _cam;
	public ZoomState currentZoomState = ZoomState.ZoomOut;
	protected bool isZooming = false;
	
	private void zoomIn(){
		
	}
	
	private void zoomOut(){
		
	}
	
	/// <summary>
	/// Toggles between zoom states; calls made while a zoom is running are ignored.
	/// </summary>
	public void ZoomAim(){
		if(isZooming)
			return;
		ZoomState state =  currentZoomState == ZoomState.ZoomOut? ZoomState.ZoomIn : ZoomState.ZoomOut;
		StartCoroutine(ZoomRoutine(state, ZOOM_TIME));
	}
	
	/// <summary>
	/// Moves GunParent to the per-gun zoom position or the fixed unzoomed one, and lerps field of
	/// view between 60 and 33 over pTime. For example, at 0.15 of 0.3 s the view is 46.5. The state
	/// is recorded at the start.
	/// </summary>
	public IEnumerator ZoomRoutine(ZoomState state, float pTime){
		float timer = 0;
		float from = 0, to = 0, current = 0;
		float percentElapsed = 0f;
		currentZoomState = state;
		if(state == ZoomState.ZoomIn){
			from = ZOOM_OUT;
			to = ZOOM_IN;
			LeanTween.moveLocal(GunParent, Constants.GunZoomPositions[PreferenceManager.getSelectedGun() - 1], pTime);

		}else if(state == ZoomState.ZoomOut){
			from = ZOOM_IN;
			to = ZOOM_OUT;
			LeanTween.moveLocal(GunParent, new Vector3(0.06f, -0.3f, -0.03f), pTime);
		}
		isZooming = true;
		
		while(timer <= pTime){
			timer += Time.deltaTime;
			percentElapsed = timer / pTime;
			
			// The last step can overshoot pTime, so the fraction is capped to land exactly on the
			// target.
			if(percentElapsed > 1f){
				percentElapsed = 1f;
			}
			
			current = Mathf.Lerp(from, to, percentElapsed);
			
			_cam.fieldOfView = current;
			yield return null;
		}
		
		isZooming = false;
	}

	#endregion

	/// <summary>
	/// Enables or disables every renderer in jsRend.
	/// </summary>
	public void jsVisible(bool flag){
		for(int i = 0; i < jsRend.Length; i ++){
			jsRend[i].enabled = flag;
		}
	}
	public AudioSource[] gunLeftSound;
	public AudioSource[] gunRightSound;
	public GameObject GunParent;
	/// <summary>
	/// Bullet start position saved by killShot and restored when the flight ends.
	/// </summary>
	private Vector3 origPos;
	private float rotAverageX = 0f;
	private float rotAverageY = 0f;
	private List <float> rotArrayX = new List <float>();
	private List <float> rotArrayY = new List <float>();
	private Quaternion originalRotation;
}
