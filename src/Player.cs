/*
 * Runs a wall-jumping character that falls down a narrow vertical shaft. Each frame, Update
 * advances its timers and reads a tap or the Space key. While the state is Alive, it derives a
 * fall speed from depth and level, writes the Rigidbody2D velocity and pushes the body toward the
 * wall it faces. Attack flips the facing and pushes sideways. Trigger callbacks route hazards to
 * removeHealth, coins to addCurrency, powerups to activatePowerup and enemy hits to killingEnemy,
 * which grows a combo that grantCombo pays out once comboTimer runs out. Reset sets state to Dead,
 * which Update moves through Restarting to Alive; Death sets NoControll and reports the run to
 * GamePlayManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : Singleton<Player>, IPausable
{
	/// <summary>
	/// Set by OnPause and OnResume; while true, Update zeroes the velocity and stops the fall and
	/// slide sounds instead of simulating.
	/// </summary>
	private bool paused;

	/// <summary>
	/// Toggled between 0 and 1 by each Attack: 0 means the next attack goes right and sets scale x
	/// to -1, 1 means it goes left and sets scale x to 1.
	/// </summary>
	public int Turn;

	private Rigidbody2D rb;

	public BlockRayCast collisionDetector;

	public SpriteRenderer playerSprite;

	public Animator playerAnimator;

	private Sprite startSprite;

	public Sprite attackSprite;

	/// <summary>
	/// Cleared by every Attack and set by the first non-StandingGround collision after it, so the
	/// landing effects play once per jump.
	/// </summary>
	private bool hasShakenOnWallEntry;

	public float intensity;

	/// <summary>
	/// Fall speed that fallingSpeed ramps up to at 3 units per second each second; past it, the
	/// depth formula in Update takes over.
	/// </summary>
	public float fallSpeed;

	public float fallingSpeed;

	public bool isImmune = false;
	/// <summary>
	/// Seconds of immunity left after taking damage; isImmune is cleared only once this has dropped
	/// below zero.
	/// </summary>
	private float immuneCountdown;

	/// <summary>
	/// isAttacking stays true until this drops below zero; Attack sets 0.7 s, and a wall collision
	/// cuts it to 0.05 s.
	/// </summary>
	private float attackCountdown;

	/// <summary>
	/// Both countdowns stay frozen until the first Attack, hit or collision sets this.
	/// </summary>
	private bool canCountDown = false;

	private int currencyThisRound = 0;

	private int currencyTotal = 0;

	public playerState state;

	public Vector2 startPosition;

	public SpriteRenderer deathBG;

	public FlashingBg flashBG;

	public ParticleSystem slideSmoke;

	public float immuneBlink = 0f;

	public Bomb bomb;

	private int numberOfTurns = 0;

	private int health;

	/// <summary>
	/// Kills since the combo last paid out; each entry matches one of the last items in
	/// killedEnemies.
	/// </summary>
	private int combo;

	/// <summary>
	/// Seconds that comboTimer restarts at on each kill.
	/// </summary>
	public static float maxComboValue = 3f;

	private float comboTimer;

	private int highestCombo;

	/// <summary>
	/// Bonus score gathered from combos, double-score distance and double-score kills; truncated to
	/// int when the run ends.
	/// </summary>
	private float totalComboThisRound;

	public cameraShake camShake;

	public bool performAttack;

	public bool isAttacking;

	public bool isFalling = false;

	public bool isSliding = false;

	public bool isGrounded = false;

	private float goalTimeScale;

	[Header("Particles")]
	public ParticleSystem wallEnterSparkles;

	public ParticleSystem wallEnterSmoke;

	public ParticleSystem bloodBurst;

	public ParticleSystem bloodSmall;

	public ParticleSystem[] pausableParticles;

	private float respawnTimer;

	/// <summary>
	/// Y position at the end of the previous Update, used to measure distance fallen under double
	/// score.
	/// </summary>
	private float lastPosition;

	public int currentLvl;
	/// <summary>
	/// Shifts the depth at which the fall-speed curve reaches three quarters of its range; it grows
	/// with level as currentLvl^1.2 × 10.
	/// </summary>
	private float levelFallOffset;

	/// <summary>
	/// For 0.1 s after an EnviromentKill hit, manual attacks are ignored so the forced bounce is
	/// not overridden.
	/// </summary>
	private float latestDamageFromEnviromentTimer;

	public UnityEngine.UI.GraphicRaycaster GR;

	/// <summary>
	/// Derived every Alive frame from the matching timers by setPowerupCooldowns.
	/// </summary>
	private bool isInvincible = false, isDoubleScore = false, isDoubleCoins = false, isAutoAttacking = false, isElectrifying = false;

	private float invincibleTimer, doubleScoreTimer, doubleCoinsTimer, autoAttackTimer, electrifyingTimer;

	[Header("Powerup effects")]
	public GameObject powerupObjectInvincible;
	public GameObject powerupObjectDoubleScore, powerupObjectDoubleCoins, powerupObjectAutoAttack, powerupObjectElectrifying;

	public float maxFallSpeed = 5f;

	/// <summary>
	/// damage is passed to Enemy.attacked in full for attacks and halved to 50 otherwise.
	/// </summary>
	private int maxHealth = 1, damage = 100;

	/// <summary>
	/// Every kill this round in order; grantCombo slices off the last combo entries.
	/// </summary>
	private List<Enemy> killedEnemies = new List<Enemy>();

	public float slowDownTimeScale = 0.5f;

	private Vector2 savedVelocity = Vector2.zero;

	/// <summary>
	/// Set by Attack; OnCollisionEnter2D reads it to pick the side of the camera punch.
	/// </summary>
	private Vector2 direction = Vector2.right;

	public int getCurrency()
	{
		return currencyThisRound;
	}

	public float getComboTimer()
	{
		return comboTimer;
	}

	/// <summary>
	/// health uses extraHealth, which stays 0 until Reset loads the unlocks.
	/// </summary>
	private void Start()
	{
		rb = base.gameObject.GetComponent<Rigidbody2D>();
		fallingSpeed = 0f;
		startPosition = base.transform.position;
		deathBG.gameObject.SetActive(value: false);
		Singleton<PauseManager>.Instance.AddToPause(this);
		health = maxHealth + extraHealth;
		Debug.Log("Health is now: " + health);
		currencyTotal = 0;
		currencyThisRound = 0;
		startSprite = playerSprite.GetComponent<SpriteRenderer>().sprite;
		Singleton<UIManager>.Instance.scrInGame.setMaxHealth(health);
	}

	/// <summary>
	/// Stores the velocity so OnResume can restore it after the paused frames have zeroed it.
	/// </summary>
	public void OnPause()
	{
		paused = true;
		playerAnimator.enabled = false;
		foreach (ParticleSystem particleSystem in pausableParticles)
		{
			particleSystem.Pause();
		}
		savedVelocity = rb.velocity;
	}

	public void OnResume()
	{
		paused = false;
		playerAnimator.enabled = true;
		foreach (ParticleSystem particleSystem in pausableParticles)
		{
			particleSystem.Play();
		}
		rb.velocity = savedVelocity;
	}

	private void Update()
	{
		if (paused) {
			rb.velocity = Vector2.zero;
			Singleton<AudioManager>.Instance.StopSound(AudioManager.SoundType.Fall);
			Singleton<AudioManager>.Instance.StopSound(AudioManager.SoundType.Slide);
		}
		else
		{
			// Immunity ends only when the countdown is strictly negative and counting is enabled.
			if (immuneCountdown > 0f && canCountDown)
			{
				immuneCountdown -= Time.deltaTime;
			}
			else if (immuneCountdown < 0f && canCountDown)
			{
				isImmune = false;
			}

			if (latestDamageFromEnviromentTimer > 0f)
            {
				latestDamageFromEnviromentTimer -= Time.deltaTime;
            }

			if (attackCountdown > 0f && canCountDown)
			{
				attackCountdown -= Time.deltaTime;
			}
			else if (attackCountdown < 0f && canCountDown)
			{
				isAttacking = false;
			}
			if (comboTimer > 0f)
			{
				comboTimer -= Time.deltaTime;
			}
			else if (comboTimer <= 0f && combo > 0)
			{
				grantCombo();
			}
			if (immuneBlink > 0f)
			{
				immuneBlink -= Time.deltaTime;
				// The sine keeps the alpha between 0.05 and 0.95, so the sprite pulses without
				// vanishing.
				playerSprite.color = new Color(1f, 1f, 1f, Mathf.Sin(immuneBlink * 20f) * 0.45f + 0.5f);
			}
			else
			{
				playerSprite.color = Color.white;
			}
			TouchAction touchAction = GetTouchAction();
			// Frozen after Death: no motion, and the animator shows the dead pose.
			if (state == playerState.NoControll)
			{
				rb.velocity = Vector2.zero;
				isGrounded = false;
				isSliding = false;
				isFalling = false;
				setAnimationParameters();
				Singleton<AudioManager>.Instance.StopSound(AudioManager.SoundType.Slide);
			}
			else if (state == playerState.Dead)
			{
				state = playerState.Restarting;
				respawnTimer = 0f;
				isGrounded = false;
				isSliding = true;
				isFalling = false;
				setAnimationParameters();
			}
			else if (state == playerState.Restarting)
			{
				// For about 0.3 s the transform is moved directly, while fallingSpeed keeps
				// ramping, before control returns.
				if (fallingSpeed < fallSpeed)
				{
					fallingSpeed += Time.deltaTime * 3f;
				}
				if (respawnTimer > 0.3f)
				{
					state = playerState.Alive;
				}
				else
				{
					respawnTimer += Time.deltaTime;
				}
				base.transform.position = base.transform.position + new Vector3(0f, fallingSpeed * -1f, 0f) * Time.deltaTime;
				playerAnimator.SetBool("isDead", value: false);
			}
			else if (state == playerState.Alive)
			{
				BlockRayCast.RaycastHits raycastHits = collisionDetector.updateController(rb.velocity);
				isGrounded = raycastHits.bottom;
				// Sliding means touching a side wall while moving vertically at 0.1 or faster and
				// not grounded; falling is the same motion with no side wall.
				isSliding = (raycastHits.left || raycastHits.right) && Mathf.Abs(rb.velocity.y) >= 0.1f && !isGrounded;
				isFalling = !raycastHits.left && !raycastHits.right && Mathf.Abs(rb.velocity.y) >= 0.1f && !isGrounded;
				bool onIceWall = raycastHits.leftTag == "IceWall" || raycastHits.rightTag == "IceWall";
				bool onGooWall = raycastHits.leftTag == "GooWall" || raycastHits.rightTag == "GooWall";
				if (fallingSpeed < fallSpeed)
				{
					fallingSpeed += Time.deltaTime * 3f;
				}
				else
				{
					float depth = Mathf.Abs(base.transform.position.y);
					levelFallOffset = Mathf.Pow(currentLvl, 1.2f) * 10f;
					fallingSpeed = fallSpeed + 3f / (3f + Mathf.Exp(-0.015f * (depth - (200f - levelFallOffset)))) * (maxFallSpeed - fallSpeed);
				}
				if (fallingSpeed > maxFallSpeed)
				{
					fallingSpeed = maxFallSpeed;
				}
				// Horizontal speed is kept unless the player stands on ground without attacking.
				float x = ((isGrounded && !isAttacking) ? 0f : rb.velocity.x);
				// Vertical speed eases toward -fallingSpeed at 30 units per second each second. An
				// ice wall doubles the target at 12, and a goo wall halves it at 3; ice is checked
				// first, so it wins when both touch.
				float y = ((!isGrounded && !onIceWall && !onGooWall) ? Mathf.MoveTowards(rb.velocity.y, -1f * fallingSpeed, 30f * Time.deltaTime) : 0f);
				if (onIceWall)
				{
					y = Mathf.MoveTowards(rb.velocity.y, -1f * fallingSpeed * 2f, 12f * Time.deltaTime);
				}
				else if (onGooWall)
				{
					y = Mathf.MoveTowards(rb.velocity.y, -1f * fallingSpeed * 0.5f, 3f * Time.deltaTime);
				}
				rb.velocity = new Vector2(x, y);
				// Louder and higher as speed nears the cap: at maxFallSpeed the volume is 0.42 and
				// the pitch 2.5, at half of it 0.12 and 1.25.
				if (y != 0f)
				{
					Singleton<AudioManager>.Instance.PlaySoundUntilStop(
						type: AudioManager.SoundType.Fall, 
						volume: Mathf.Abs(fallingSpeed / maxFallSpeed) * 0.6f - 0.18f, 
						pitch: Mathf.Abs(fallingSpeed / maxFallSpeed) * 2.5f);
				}
				else
				{
					Singleton<AudioManager>.Instance.PlaySoundUntilStop(
						type: AudioManager.SoundType.Fall, 
						volume: 0.04f, 
						pitch: 1f);
				}
				// The force is -scale x × 10, so it points the same way as the last attack
				// direction. It is skipped only while attacking on the ground.
				if (!isAttacking || !isGrounded)
				{
					rb.AddForce(new Vector2((0f - base.transform.localScale.x) * 10f, 0f));
				}
				if (isSliding)
				{
					Singleton<AudioManager>.Instance.PlaySoundUntilStop(AudioManager.SoundType.Slide);
				}
				else
				{
					Singleton<AudioManager>.Instance.StopSound(AudioManager.SoundType.Slide);
				}
				// By operator precedence, Space bypasses the pointer-over-UI check, while taps and
				// performAttack require it.
				if (Input.GetKeyDown(KeyCode.Space) || (touchAction == TouchAction.Right || touchAction == TouchAction.Left || performAttack) && !EventSystem.current.IsPointerOverGameObject())
				{
					if (latestDamageFromEnviromentTimer <= 0f)
                    {
                    	Attack();
                    }
				}
				// y falls while descending, so each unit fallen adds 10 to the bonus.
				if (isDoubleScore)
				{
					totalComboThisRound += (base.transform.position.y - lastPosition) * -10f;
				}
				base.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
				setAnimationParameters();
				setPowerupCooldowns();
				setPowerupEffects();
			}
		}
		// Runs even while paused or not Alive, so the next distance delta starts from the current
		// position.
		lastPosition = base.transform.position.y;
	}

	/// <summary>
	/// Keeps the player in the shaft: beyond ±0.55 it snaps to ±0.45 and loses horizontal speed.
	/// </summary>
	private void LateUpdate()
	{
		if (base.transform.position.x > 0.55f)
		{
			base.transform.position = new Vector2(0.45f, base.transform.position.y);
			rb.velocity = new Vector2(0f, rb.velocity.y);
		}
		if (base.transform.position.x < -0.55f)
		{
			base.transform.position = new Vector2(-0.45f, base.transform.position.y);
			rb.velocity = new Vector2(0f, rb.velocity.y);
		}
	}

	/// <summary>
	/// extraCombo from unlocks counts toward the threshold but not the enemy slice; for example,
	/// combo 2 plus extraCombo 1 gives a total of 3, which scores using the last 2 kills. GetRange
	/// stays in bounds because every combo increment adds to killedEnemies.
	/// </summary>
	private void grantCombo()
	{
		Debug.Log("GOT COMBO OF: " + combo);
		int totalCombo = extraCombo + combo;
		int comboScore = 0;
		if (totalCombo > 2)
		{
			comboScore = Singleton<SpawnManager>.Instance.addComboScore(totalCombo, killedEnemies.GetRange(killedEnemies.Count - combo, combo));
			totalComboThisRound += comboScore;
		}
		if (totalCombo > highestCombo)
		{
			highestCombo = totalCombo;
		}
		if (upgradeRestoreHeart && totalCombo >= 12)
		{
			addHealth(1);
		}
		combo = 0;
		Singleton<UIManager>.Instance.scrInGame.disableCombo(comboScore);
	}

	/// <summary>
	/// The UI combo counter shows only once the total passes 2, the same threshold grantCombo
	/// scores at.
	/// </summary>
	private void resetComboTimer()
	{
		comboTimer = maxComboValue;
		if (combo + extraCombo > 2)
		{
			Singleton<UIManager>.Instance.scrInGame.setCombo(combo + extraCombo);
		}
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
	}

	private void OnCollisionExit2D(Collision2D collision)
	{
	}

	/// <summary>
	/// isDead is driven by NoControll; Restarting clears it separately.
	/// </summary>
	private void setAnimationParameters()
	{
		playerAnimator.SetBool("isFalling", isFalling);
		playerAnimator.SetBool("isGrounded", isGrounded);
		playerAnimator.SetBool("isSliding", isSliding);
		playerAnimator.SetBool("isDead", state == playerState.NoControll);
	}

	public void Attack()
	{
		Attack(1f);
	}

	/// <summary>
	/// Grounded attacks hop up with 200 force and use half the sideways force; airborne attacks
	/// keep the vertical speed but drop the horizontal one. mult is 1 normally and 0.55 from ice
	/// ramps.
	/// </summary>
	public void Attack(float mult)
	{
		performAttack = false;
		float groundedFactor = 1f;
		if (isGrounded)
		{
			rb.velocity = new Vector2(0f, 0f);
			rb.AddForce(new Vector2(0f, 200f));
			groundedFactor = 0.5f;
		}
		else
		{
			rb.velocity = new Vector2(0f, rb.velocity.y);
		}
		Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Attack);
		if (isSliding && upgradeBombs)
		{
			BombAway();
		}
		if (Turn == 0)
		{
			direction = Vector2.right;
			Turn = 1;
			setDirection(-1);
		}
		else
		{
			direction = Vector2.left;
			Turn = 0;
			setDirection(1);
		}
		float positionFactor = 1f;
		if (numberOfTurns != 0)
		{
			positionFactor = (0.3f + Mathf.Abs(base.transform.position.x) * 3f) / 1.2f;
		}
		positionFactor = 1f;
		// Once past fallSpeed, the push grows by 10% of intensity per unit of extra speed: with
		// intensity 100 and 2 units over, the sideways force is 120 before multipliers.
		if (fallingSpeed < fallSpeed)
		{
			rb.AddForce(direction * intensity * positionFactor * jumpIntensityMultiplier * groundedFactor * mult);
		}
		else
		{
			rb.AddForce((direction * intensity * positionFactor + direction * intensity * 0.1f * (fallingSpeed - fallSpeed)) * jumpIntensityMultiplier * groundedFactor * mult);
		}
		hasShakenOnWallEntry = false;
		numberOfTurns++;
		// Opens a 0.7 s window in which enemies touched through melee triggers are killed instead
		// of hurting the player.
		isAttacking = true;
		attackCountdown = 0.7f;
		canCountDown = true;
		playerAnimator.SetTrigger("Attack");
	}

	/// <summary>
	/// Unlocks load before health so extraHealth is current. currentLvl keeps its old value when
	/// there is no current level.
	/// </summary>
	public void Reset()
	{
		rb.velocity = Vector2.zero;
		rb.angularVelocity = 0f;
		updateStatsBasedOnUnlocks();
		base.transform.position = startPosition;
		base.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
		deathBG.gameObject.SetActive(value: false);
		fallingSpeed = 0f;
		Turn = 0;
		setDirection(1);
		currencyThisRound = 0;
		totalComboThisRound = 0f;
		combo = 0;
		highestCombo = 0;
		// Update turns this into Restarting on the next frame.
		state = playerState.Dead;
		health = maxHealth + extraHealth;
		killedEnemies = new List<Enemy>();
		resetPowerupTimers();
		setPowerupEffects();
		if (Singleton<SpawnManager>.Instance.currentLevel != null)
		{
			currentLvl = Singleton<SpawnManager>.Instance.currentLevel.id;
		}
		levelFallOffset = Mathf.Pow(currentLvl, 1.2f) * 10f;
		Singleton<UIManager>.Instance.scrInGame.setMaxHealth(health);
		Singleton<UIManager>.Instance.scrInGame.setHealth(health);
	}

	/// <summary>
	/// Ignored while invincible, outside Alive or at zero health. Immunity is checked by the
	/// callers, not here. A negative amount is treated as positive.
	/// </summary>
	public void removeHealth(int hpToRemove)
	{
		if (isInvincible || state != playerState.Alive)
		{
			return;
		}
		if (health <= 0)
        {
        	return;
        }
		health -= Mathf.Abs(hpToRemove);
		Singleton<UIManager>.Instance.scrInGame.setHealth(health);
		isImmune = true;
		immuneCountdown = 1.2f;
		canCountDown = true;
		camShake.Shake(0.1f, 0.18f);
		bloodBurst.Emit(1);
		bloodSmall.Emit(15);
		if (health <= 0)
		{
			Death();
		}
		else
		{
			immuneBlink = 1.1f;
			Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Damage);
		}
	}

	/// <summary>
	/// The cap check comes before adding; the callers pass 1, so health stays within maxHealth +
	/// extraHealth.
	/// </summary>
	private void addHealth(int hpToAdd) {
		if (health < maxHealth + extraHealth)
        {
        	health += Mathf.Abs(hpToAdd);
        }
		Singleton<UIManager>.Instance.scrInGame.setHealth(health);
	}

	public int getHealth()
	{
		return health;
	}

	/// <summary>
	/// Base value only; extraHealth from unlocks is not included.
	/// </summary>
	public int getMaxHealth()
	{
		return maxHealth;
	}

	private void setDirection(int turn)
	{
		base.transform.localScale = new Vector3(turn, 1f, 1f);
	}

	/// <summary>
	/// The NoControll guard makes repeat calls do nothing. Score is distance fallen × 10: from a
	/// start y of 0 to a y of -25.3, it reports 253.
	/// </summary>
	public void Death()
	{
		if (state != playerState.NoControll)
		{
			grantCombo();
			camShake.Shake(0.07f, 0.06f);
			Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Death);
			// Pow(-1, Turn) knocks the body back against the last attack direction.
			rb.AddForce(new Vector2(1f * Mathf.Pow(-1f, Turn), 1f) * 5f);
			rb.AddTorque(10f);
			currencyTotal += currencyThisRound;
			base.transform.eulerAngles = new Vector3(0f, 0f, 70f);
			state = playerState.NoControll;
			deathBG.gameObject.SetActive(value: true);
			deathBG.color = Color.black;
			wallEnterSmoke.Emit(4);
			disablePowerupEffects();
			StartCoroutine(fadeOutDeathBg(0.2f));
			Singleton<GamePlayManager>.Instance.GameOver((int)((base.transform.position.y - startPosition.y) * -10f), currencyThisRound, killedEnemies, highestCombo, (int)totalComboThisRound);
			Singleton<AudioManager>.Instance.StopSound(AudioManager.SoundType.Fall);
		}
	}

	/// <summary>
	/// Reports the same distance-based score as Death but leaves state unchanged and has no repeat
	/// guard.
	/// </summary>
	public void WinLevel()
	{
		grantCombo();
		camShake.Shake(0.02f, 0.06f);
		currencyTotal += currencyThisRound;
		wallEnterSmoke.Emit(4);
		Singleton<GamePlayManager>.Instance.WinLevel((int)((base.transform.position.y - startPosition.y) * -10f), currencyThisRound, killedEnemies);
	}

	private void BombAway()
	{
		UnityEngine.Object.Instantiate(bomb, base.transform.position, Quaternion.identity);
		Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Bomb);
	}

	private IEnumerator fadeOutDeathBg(float delay)
	{
		yield return new WaitForSeconds(delay);
		deathBG.DOColor(Color.clear, 1f);
	}

	/// <summary>
	/// Any contact not tagged StandingGround counts as a wall and shortens the attack window to
	/// 0.05 s.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.collider.tag != "StandingGround")
		{
			attackCountdown = 0.05f;
			canCountDown = true;
			if (!hasShakenOnWallEntry)
			{
				Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Land);
				wallEnterSparkles.Emit(UnityEngine.Random.Range(3, 6));
				wallEnterSmoke.Emit(UnityEngine.Random.Range(2, 4));
				// Stops earlier tweens first, so the squash from -0.68 back to -1 over 0.3 s
				// always starts fresh.
				playerSprite.transform.DOKill();
				playerSprite.transform.localScale = new Vector2(-0.68f, playerSprite.transform.localScale.y);
				playerSprite.transform.DOScaleX(-1f, 0.3f);
				Camera.main.transform.DOKill();
				if (this.direction.x == 1f)
				{
					Camera.main.transform.DOPunchPosition(Vector3.right * 0.095f, 0.2f, 5, 0.04f);

				}
				else
				{
					Camera.main.transform.DOPunchPosition(Vector3.left * 0.095f, 0.2f, 5, 0.04f);
				}
				hasShakenOnWallEntry = true;
			}
		}
		else
        {
        }
	}

	/// <summary>
	/// While a visible combo runs, each coin adds 0.2 s, capped below the maximum: with
	/// maxComboValue 3, 2.5 becomes 2.7 and 2.9 stays.
	/// </summary>
	public void addCurrency(int amount)
	{
		currencyThisRound += amount;
		if (comboTimer > 0f && comboTimer < maxComboValue - 0.2f && combo + extraCombo > 2)
		{
			comboTimer += 0.2f;
		}
		Singleton<UIManager>.Instance.scrInGame.setCurrency(currencyThisRound);
		Singleton<AudioManager>.Instance.PlaySoundNotManaged(AudioManager.SoundType.Collectable);
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.tag == "EnemyMelee")
		{
		}
	}

	/// <summary>
	/// Each branch returns, so a collider is handled by its first matching tag only.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "EnviromentKill")
		{
			if (!isImmune && !isInvincible)
			{
				rb.velocity = Vector2.zero;
				playerAnimator.SetTrigger("TakeDamage");
				latestDamageFromEnviromentTimer = 0.1f;
				// Forcing isGrounded makes the following Attack take the grounded path: an upward
				// hop with half the sideways push.
				isGrounded = true;
				removeHealth(1);
				Singleton<TimeManager>.Instance.setTimeScale(0.3f, unscaled: true, 0.1f, 3f);
				Attack();
			}
		}
		else
		{
			if (col.tag == "EnviromentDamage")
			{
				if (!isImmune && !isInvincible)
				{
					removeHealth(1);
				}
				return;
			}
			if (col.tag == "Coin")
			{
				CollectableCurrency coin = col.gameObject.GetComponent<CollectableCurrency>();
				// hasBeenPickedUp stops one coin from counting twice; both doubles stack, so a
				// coin worth 5 gives 20.
				if (!coin.hasBeenPickedUp)
				{
					coin.onPickup();
					int coinMultiplier = 1;
					coinMultiplier *= (isDoubleCoins ? 2 : 1);
					coinMultiplier *= (upgradeDoubleCoins ? 2 : 1);
					addCurrency(coin.value * coinMultiplier);
				}
				return;
			}
			if (col.tag == "Powerup")
			{
				activatePowerup(col);
				return;
			}
			if (col.tag == "EnemyMelee")
			{
				if (isAttacking || isAutoAttacking)
				{
					killingEnemy(col.GetComponentInParent<Enemy>(), fromAttack: true);
					performingAttack();
				}
				return;
			}
			if (col.tag == "EnemyTrigger")
			{
				// isInvincible is not checked here, but removeHealth ignores damage while it is
				// set; the enemy still plays its attack.
				if (!isImmune && !isAttacking && !isAutoAttacking)
				{
					col.GetComponentInParent<Enemy>().Attack();
					removeHealth(1);
				}
				return;
			}
			if (col.tag.Equals("IceRamp"))
			{
				Attack(0.55f);
			}
			else if (col.tag.Equals("WinLevelTrigger"))
			{
				col.GetComponent<winLevelTrigger>().WinLevel();
			}
		}
	}

	/// <summary>
	/// Catches standing on a kill zone after entry, but only when grounded, not attacking and not
	/// immune.
	/// </summary>
	private void OnTriggerStay2D(Collider2D col)
	{
		if (col.tag == "EnviromentKill" && !isAttacking && isGrounded && !isImmune && !isInvincible)
		{
			rb.velocity = Vector2.zero;
			isGrounded = true;
			removeHealth(1);
			Singleton<TimeManager>.Instance.setTimeScale(0.3f, unscaled: true, 0.1f, 3f);
			Attack();
		}
	}

	/// <summary>
	/// Non-attack hits deal half damage. The camera shakes whether or not the enemy dies. Each kill
	/// extends the combo, restarts its timer and is recorded.
	/// </summary>
	public void killingEnemy(Enemy enm, bool fromAttack)
	{
		float slowTimeScale = 1f;
		bool killed = ((!fromAttack) ? enm.attacked(damage / 2) : enm.attacked(damage));
		if (killed)
		{
			Singleton<SpawnManager>.Instance.addKill(enm.killValueLevel);
			if (isDoubleScore)
			{
				totalComboThisRound += Singleton<SpawnManager>.Instance.getScoreFromEnemyValueLevel(enm.killValueLevel);
				Singleton<SpawnManager>.Instance.addBonusKillScore(enm.killValueLevel);
			}
			// The object returned by enm.death() is destroyed after 0.5 s.
			UnityEngine.Object.Destroy(enm.death(), 0.5f);
			combo++;
			resetComboTimer();
			killedEnemies.Add(enm);
			// With the time slow-down upgrade, each kill asks TimeManager for a scale of 0.15.
			if (upgradeTimeSlowDown)
			{
				if (combo < 7)
				{
					slowTimeScale = 0.9f - combo * 0.1f;
				}
				else
				{
					slowTimeScale = 0.3f;
				}
				slowTimeScale = 0.15f;
				Singleton<TimeManager>.Instance.setTimeScale(slowTimeScale, unscaled: true, 0.1f, 3f);
			}
		}
		camShake.Shake(0.04f, 0.12f);
	}

	/// <summary>
	/// Avoids retriggering while the Attack state already plays on layer 0.
	/// </summary>
	public void performingAttack()
	{
		Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Hit);
		if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
		{
			playerAnimator.SetTrigger("AttackTrigger");
		}
	}

	/// <summary>
	/// Works only while the electrifying powerup is active and the enemy has not already been
	/// attacked, dealing full damage. With the slow-down upgrade the flash shortens from 0.15 s to
	/// 0.05 s.
	/// </summary>
	public void lightningAttackTriggered(Enemy enm)
    {
    	if (isElectrifying && !enm.hasBeenAttacked)
        {
	        killingEnemy(enm, true);
	        float flashTimer = 0.15f;
	        if (upgradeTimeSlowDown)
	        {
	        	flashTimer = 0.05f;
	        }
	        flashBG.setFlash(0.9f, flashTimer);
	        Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Lightning);
	        Debug.Log("Trying to electrify enemy " + enm.gameObject.name);
	    }
    }

	public Vector2 getVelocity()
	{
		return rb.velocity;
	}

	/// <summary>
	/// Only the first touch that began this frame counts; taps over UI or while a UI object is
	/// selected give None. A tap exactly at half the width reads as Left.
	/// </summary>
	private TouchAction GetTouchAction()
	{
		if (!EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject == null)
		{
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
			{
				Touch touch = touches[i];
				if (touch.phase == TouchPhase.Began)
				{
					if (touch.position.x > Screen.width / 2)
					{
						return TouchAction.Right;
					}
					return TouchAction.Left;
				}
			}
		}
		return TouchAction.None;
	}

	public enum TouchAction
	{
		None,
		Left,
		Right
	}

	/// <summary>
	/// Reset sets Dead, then Update moves it to Restarting and then Alive; Death sets NoControll.
	/// </summary>
	public enum playerState
	{
		Alive,
		Dead,
		Restarting,
		NoControll
	}

	public bool hasDoubleCoinsPowerup()
	{
		return isDoubleCoins;
	}
	
	public float playerScoreMultiplier()
	{
		float multiplier = 1;
		multiplier *= (isDoubleScore ? 2 : 1);
		return multiplier;
	}

	/// <summary>
	/// The object must also carry CollectableCurrency, whose hasBeenPickedUp flag blocks a second
	/// pickup. Timers are set, not added, so a repeat pickup restarts the full duration; the flags
	/// switch on in the next Alive frame.
	/// </summary>
	private void activatePowerup(Collider2D col)
	{
		if (col.gameObject.GetComponent<Powerup>() == null)
        {
        	return;
        }
        if (col.gameObject.GetComponent<CollectableCurrency>().hasBeenPickedUp)
        {
        	return;
        }
		Powerup powerup = col.gameObject.GetComponent<Powerup>();
		Debug.Log("Picked up powerup of type: " + powerup.type);
		float duration = 0f;
		switch (powerup.type)
        {
        	case Powerup.powerUpType.heart:
        		addHealth(1);
        		break;
        	case Powerup.powerUpType.invincible:
        		invincibleTimer = 8f;
        		duration = invincibleTimer;
        		break;
        	case Powerup.powerUpType.doubleCoins:
        		doubleCoinsTimer = 14f;
        		duration = doubleCoinsTimer;
        		break;
        	case Powerup.powerUpType.doubleScore:
        		doubleScoreTimer = 7f;
        		duration = doubleScoreTimer;
        		break;
        	case Powerup.powerUpType.autoAttack:
        		autoAttackTimer = 8f;
        		duration = autoAttackTimer;
        		break;
        	case Powerup.powerUpType.electrifying:
        		electrifyingTimer = 10f;
        		duration = electrifyingTimer;
        		break;
        }
		powerup.onPickup();
        playerAnimator.SetTrigger("Attack");
		Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Powerup);
		Singleton<TimeManager>.Instance.setTimeScale(0.1f, 12f, 0.3f, 0.8f);
		Singleton<UIManager>.Instance.scrInGame.setPowerup(powerup.type, (int) duration);
	}

	/// <summary>
	/// Runs only in Alive frames, so powerup time stands still while paused, dead or restarting.
	/// </summary>
	private void setPowerupCooldowns()
    {
    	setPowerupValues(ref invincibleTimer, ref isInvincible);
    	setPowerupValues(ref doubleScoreTimer, ref isDoubleScore);
    	setPowerupValues(ref doubleCoinsTimer, ref isDoubleCoins);
    	setPowerupValues(ref autoAttackTimer, ref isAutoAttacking);
    	setPowerupValues(ref electrifyingTimer, ref isElectrifying);
    }

	private void setPowerupEffects()
	{
		if (powerupObjectInvincible != null)
        {
	        powerupObjectInvincible.SetActive(isInvincible);
	    }
	    if (powerupObjectDoubleScore != null)
	    {
	        powerupObjectDoubleScore.SetActive(isDoubleScore);
	    }
	    if (powerupObjectDoubleCoins != null)
	    {
	        powerupObjectDoubleCoins.SetActive(isDoubleCoins);
	    }
	    if (powerupObjectAutoAttack != null)
	    {
	        powerupObjectAutoAttack.SetActive(isAutoAttacking);
	    }
	    if (powerupObjectElectrifying != null)
	    {
	        powerupObjectElectrifying.SetActive(isElectrifying);
	    }
	}

	private void disablePowerupEffects()
	{
		if (powerupObjectInvincible != null)
        {
	        powerupObjectInvincible.SetActive(false);
	    }
	    if (powerupObjectDoubleScore != null)
	    {
	        powerupObjectDoubleScore.SetActive(false);
	    }
	    if (powerupObjectDoubleCoins != null)
	    {
	        powerupObjectDoubleCoins.SetActive(false);
	    }
	    if (powerupObjectAutoAttack != null)
	    {
	        powerupObjectAutoAttack.SetActive(false);
	    }
	    if (powerupObjectElectrifying != null)
	    {
	        powerupObjectElectrifying.SetActive(false);
	    }
	}

	/// <summary>
	/// The flag stays true on the frame the timer crosses zero and turns false on the next call.
	/// </summary>
	private void setPowerupValues(ref float timer, ref bool isActive) {
		if (timer > 0) {
			timer -= Time.deltaTime;
			isActive = true;
		}
		else {
			timer = 0f;
			isActive = false;
		}
	}

	private void resetPowerupTimers()
	{
		invincibleTimer = 0;
		doubleScoreTimer = 0;
		doubleCoinsTimer = 0;
		autoAttackTimer = 0;
		electrifyingTimer = 0;

		isInvincible = false;
		isDoubleScore = false;
		isDoubleCoins = false;
		isAutoAttacking = false;
		isElectrifying = false;
	}

	/// <summary>
	/// Loaded from the used unlocks by updateStatsBasedOnUnlocks, which Reset calls.
	/// </summary>
	private int extraHealth, extraCombo;
	private bool upgradeTimeSlowDown, upgradeRestoreHeart, upgradeDoubleCoins, upgradeBombs;
	/// <summary>
	/// Slots 0 to 2 each add one health, 3 adds 0.2 to the jump multiplier, 4 is restore heart, 5
	/// bombs, 6 time slow-down and 7 one extra combo.
	/// </summary>
	private void updateStatsBasedOnUnlocks()
    {
    	extraHealth = 0;
    	bool[] usedUnlocks = Singleton<UnlockManager>.Instance.usedUnlocks;
    	extraHealth += usedUnlocks[0] ? 1 : 0;
        extraHealth += usedUnlocks[1] ? 1 : 0;
        extraHealth += usedUnlocks[2] ? 1 : 0;

        jumpIntensityMultiplier = 1f;
        jumpIntensityMultiplier += usedUnlocks[3] ? 0.2f : 0f;

        extraCombo = 0;
        extraCombo += usedUnlocks[7] ? 1 : 0;

        upgradeTimeSlowDown = false;
        upgradeTimeSlowDown = usedUnlocks[6];

        upgradeRestoreHeart = false;
        upgradeRestoreHeart = usedUnlocks[4];

        upgradeBombs = false;
        upgradeBombs = usedUnlocks[5];
    }

    /// <summary>
    /// Scales every Attack force; 1 unless unlock slot 3 is used.
    /// </summary>
    private float jumpIntensityMultiplier = 1f;
}
