/*
 * Drives one racer, either a player or a bot, back and forth between two waypoints, branching on
 * the phase field every frame. Start turns upgrade levels into tempo, speed, stamina and dash
 * values and spawns a model. Update moves the racer forward at dash plus tempo, switches to
 * AwaitForReverse near a waypoint, and switches to Reversing once the turn is made. Each turn adds
 * one to reverses, and each segment counts as 50 against GameManager's selected race distance to
 * decide the finish. Within this class, only the bots' BotSpeed coroutine raises tempo.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// The phases run ToStart → Attention → March, then cycle March → AwaitForReverse → Reversing →
	/// March. Reversing is also the phase left in place after the finish.
	/// </summary>
	public enum RunPhase
	{
		ToStart,
		Attention,
		March,
		AwaitForReverse,
		Reversing
	}
    
	[Header("Character Setup")]
	public bool isBot;

	public int idRunner;

	[Header("Parameters")]
	public RunPhase phase = RunPhase.ToStart;

	public float dash;

	public float tempoCurrent;

	public float tempoMax;

	public float tempoMin;

	public float staminaCurrent;

	/// <summary>
	/// For bots this is the chunk added per refill and spent per stroke; for the player it is the
	/// regeneration rate per second.
	/// </summary>
	public float staminaspend;

	public int staminaMax;

	public float speed;

	public float jumpSpeed;

	/// <summary>
	/// Bot-only countdown. Each time it drops below zero while stamina is short, one staminaspend
	/// is added and the timer restarts from initResetTimer.
	/// </summary>
	public float ResetTimer;

	public float initResetTimer;

	public AudioClip[] splashSounds;

	public AudioSource audioSource;

	public int dashLevel;

	public int staminaLevel;

	public int speedLevel;

	public float skillLevel = 1f;

	public int startspeedlevel;

	public int jumpSpeedLevel;

	[Header("Disply")]
	public int modelId;

	public GameObject[] models;

	public GameObject wModel;

	public Animator anim;

	[Header("Race Info")]
	public int idWayPoint;

	public Transform[] wayPoints;

	public float distanceTravelled;

	private Vector3 lastPosition;

	private float attentionDelay;

	[HideInInspector]
	public bool attention;

	private float marchDelay;

	[HideInInspector]
	public bool march;

	public bool reverse;

	public int reverses;

	private Vector3 relativePos;

	private Quaternion rotation;

	public bool dontClick;

	/// <summary>
	/// Latches at the finish so EndRace is reported once and so that BotSpeed and ReverseCoroutine
	/// stop resuming the march.
	/// </summary>
	private bool once;

	private RotateAnimationFix animationRotationFix;

	private BuoyancyForce[] waterSplashes;

    private void Awake()
	{
		this.audioSource = base.GetComponent<AudioSource>();
		this.audioSource.clip = this.splashSounds.RandomItem();
		this.dontClick = true;
		// The random delays stagger the bots: up to 0.75 s before Attention and up to 0.5 s before
		// March.
		this.attentionDelay = UnityEngine.Random.Range(0f, 0.75f);
		this.marchDelay = UnityEngine.Random.Range(0f, 0.5f);
    }

	private void Start()
	{
		// The first leg heads for waypoint 1; ReverseCoroutine later alternates the target between
		// 0 and 1.
		this.idWayPoint = 1;
		this.lastPosition = base.transform.position;
		if (this.isBot)
		{
			FindObjectOfType<BotBorderChecker>().pc = this;
			this.modelId = UnityEngine.Random.Range(0, this.models.Length);
		}
		else
		{
			this.modelId = PlayerPrefs.GetInt("modelId");
		}
		this.wModel = Instantiate(this.models[this.modelId], base.transform.position, base.transform.rotation);
		// The model is parented under the BotBorderChecker found among this racer's children and
		// reset to its origin, so it follows that object's transform.
		this.wModel.transform.SetParent(base.GetComponentInChildren<BotBorderChecker>().transform);
		this.wModel.transform.localPosition = Vector3.zero;
		this.wModel.transform.localRotation = Quaternion.identity;
		this.anim = this.wModel.GetComponent<Animator>();
		this.dash = 2f;
		// Worked example with skillLevel 1: startspeedlevel 2 gives tempoMin 1.4; speedLevel 3
		// gives speed 1.3 and tempoMax 2.7; staminaLevel 4 gives staminaspend 9; dashLevel 5 gives
		// a 4 s refill timer.
		this.tempoMin = (1f + 0.2f * this.startspeedlevel) * this.skillLevel;
		this.tempoCurrent = this.tempoMin;
		this.speed = (1f + 0.1f * this.speedLevel) * this.skillLevel;
		this.tempoMax = this.tempoMin + this.speed;
		this.staminaMax = 100;
		this.staminaspend = (11f - 0.5f * this.staminaLevel) * this.skillLevel;
		this.jumpSpeed = 1f - 0.1f * this.jumpSpeedLevel;
		this.initResetTimer = 5f - 0.2f * this.dashLevel;
		this.ResetTimer = this.initResetTimer;
		this.staminaCurrent = this.staminaMax;
		this.animationRotationFix = base.GetComponentInChildren<RotateAnimationFix>();
		this.waterSplashes = base.GetComponentsInChildren<BuoyancyForce>();
		// This runs after every child's Awake, so each ShopRendererHelper already has its renderer
		// cached.
		this.InitializeShopItems();
	}
    
	private void Update()
	{
		if (this.isBot)
		{
			if (this.ResetTimer > 0f)
			{
				this.ResetTimer -= Time.deltaTime;
			}
			if (this.attention)
			{
				this.attentionDelay -= Time.deltaTime;
				if (this.attentionDelay <= 0f)
				{
					this.attention = false;
					this.phase = RunPhase.Attention;
				}
			}
			if (this.march)
			{
				this.marchDelay -= Time.deltaTime;
				if (this.marchDelay <= 0f)
				{
					this.march = false;
					this.phase = RunPhase.March;
					base.StartCoroutine(this.Dash());
					base.StartCoroutine(this.BotSpeed());
				}
			}
			// Starting from 2, dash falls by 1 every 1.5 s, so it reaches zero about 3 s into the
			// March.
			if (this.dash > 0f && this.phase == RunPhase.March)
			{
				this.dash -= Time.deltaTime / 1.5f;
			}
			// Bots refill in chunks, so stamina can overshoot staminaMax by less than one
			// staminaspend.
			if (this.staminaCurrent < this.staminaMax && this.ResetTimer < 0f)
			{
				this.ResetTimer = this.initResetTimer;
				this.staminaCurrent += this.staminaspend;
			}
		}
		else
		{
			if (this.dash > 0f && this.phase == RunPhase.March)
			{
				this.dash -= Time.deltaTime / 1.5f;
			}
			// The player refills smoothly at staminaspend per second, but only while dontClick is
			// true.
			if (this.staminaCurrent < this.staminaMax && this.dontClick)
			{
				this.staminaCurrent += this.staminaspend * Time.deltaTime;
			}
		}
		switch (this.phase)
		{
		case RunPhase.ToStart:
			break;
		case RunPhase.Attention:
			this.anim.SetInteger("runPhase", 1);
			break;
		case RunPhase.March:
			this.UpdateTempo();
			// Aims at the current waypoint. Lerp with t = 1 snaps straight to that facing.
			this.relativePos = this.wayPoints[this.idWayPoint].position - base.transform.position;
			this.rotation = Quaternion.LookRotation(this.relativePos);
			base.transform.position += base.transform.forward * Time.deltaTime * (this.dash + this.tempoCurrent);
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, this.rotation, 1f);
			// This is true when the current segment is the last one. With a race value of 100 and
			// reverses = 1, (1+1)*50 = 100, so reaching the waypoint ends the race instead of
			// starting a turn.
			if ((this.reverses + 1) * 50 >= GameManager.Instance.disRaces[GameManager.Instance.idDistance])
			{
				if (Vector3.Distance(base.transform.position, this.wayPoints[this.idWayPoint].position) < 1.2f && !this.once)
				{
					this.phase = RunPhase.Reversing;
					GameManager.Instance.EndRace(this);
					this.once = true;
					this.anim.SetTrigger("endRace");
					base.StartCoroutine(this.RaceEndCoroutine());
				}
			}
			else if (Vector3.Distance(base.transform.position, this.wayPoints[this.idWayPoint].position) < 3f)
			{
				// Within 3 units of a waypoint that is not the finish, the racer waits for a turn;
				// only the non-bot racer calls QueryReverse.
				if (!this.isBot)
				{
					GameManager.Instance.QueryReverse();
				}
				this.phase = RunPhase.AwaitForReverse;
			}
			// lastPosition is updated only here, so the first March frame after a turn adds the
			// straight-line gap covered in the meantime.
			this.distanceTravelled += Vector3.Distance(base.transform.position, this.lastPosition);
			this.lastPosition = base.transform.position;
			this.anim.SetInteger("runPhase", 2);
			break;
		case RunPhase.AwaitForReverse:
			// While waiting, tempo drains at 4 per second toward tempoMin, and the racer keeps
			// moving.
			if (this.tempoCurrent > this.tempoMin)
			{
				this.tempoCurrent -= Time.deltaTime * 4f;
			}
			base.transform.position += base.transform.forward * Time.deltaTime * (this.dash + this.tempoCurrent);
			// Both GameManager trigger flags are read for bots as well; when both are set, the
			// turn happens at once.
			if (GameManager.Instance.rightTrigger && GameManager.Instance.leftTrigger)
			{
				this.Reverse();
				GameManager.Instance.ApplyReverse();
			}
			else
			{
				float distance = Vector3.Distance(base.transform.position, this.wayPoints[this.idWayPoint].position);
				// Otherwise the turn is forced within 1.2 units. Bots may turn earlier, up to 2.0
				// units away, with the margin re-rolled every frame.
				if (distance < 1.2f || (this.isBot && distance < 1.2f + UnityEngine.Random.Range(0f, 0.8f)))
				{
					this.Reverse();
					GameManager.Instance.ApplyReverse();
				}
			}
			break;
		}
		// The animator's tempo value is tempoCurrent as a fraction of tempoMax.
		this.anim.SetFloat("tempo", this.tempoCurrent / this.tempoMax);
		// While a bot's march is pending, the splash clip is re-rolled every frame, so Dash plays
		// a random clip.
		if (this.march)
		{
			this.audioSource.clip = this.splashSounds.RandomItem();
		}
	}

	/// <summary>
	/// Decay is proportional to tempo: at tempoMax it falls by 1 per second, at half of tempoMax by
	/// 0.5 per second. It stops once tempo reaches tempoMin.
	/// </summary>
	private void UpdateTempo()
	{
		if (this.tempoCurrent > this.tempoMin)
		{
			this.tempoCurrent -= Time.deltaTime * this.tempoCurrent / this.tempoMax;
		}
	}

	/// <summary>
	/// Bot stroke loop. After a 1 s warm-up, each stroke made with at least 10 stamina sets tempo
	/// to maximum and spends staminaspend, then waits for a time that shortens as tempo rises.
	/// </summary>
	private IEnumerator BotSpeed()
	{
		yield return new WaitForSeconds(1f);
		while (!this.once)
		{
			if (this.staminaCurrent >= 10f)
			{
				this.tempoCurrent = this.tempoMax;
				if (this.tempoCurrent > this.tempoMax)
				{
					this.tempoCurrent = this.tempoMax;
				}
				this.staminaCurrent -= this.staminaspend;
			}
			// At full tempo the wait is 0.55–0.65 minus 0.5, giving 0.05–0.15 s; at tempo 0 it is
			// the full 0.55–0.65 s.
			float time = UnityEngine.Random.Range(0.55f, 0.65f) - this.tempoCurrent / (this.tempoMax * 2f);
			yield return new WaitForSeconds(time);
		}
	}

	/// <summary>
	/// Entry point for the non-bot racer. Unlike the bot path in Update, it starts only Dash, not
	/// BotSpeed.
	/// </summary>
	public void March()
	{
		this.phase = RunPhase.March;
		base.StartCoroutine(this.Dash());
	}

	/// <summary>
	/// Flips direction and counts the turn. If the completed segments reach the race distance the
	/// race ends here, but ReverseCoroutine still glides the racer to the waypoint.
	/// </summary>
	private void Reverse()
	{
		this.reverse = !this.reverse;
		this.anim.SetTrigger("reverse");
		this.reverses++;
		if (this.reverses * 50 >= GameManager.Instance.disRaces[GameManager.Instance.idDistance] && !this.once)
		{
			GameManager.Instance.EndRace(this);
			this.once = true;
			this.anim.SetTrigger("endRace");
		}
		this.phase = RunPhase.Reversing;
		base.StartCoroutine(this.ReverseCoroutine());
	}

	/// <summary>
	/// Plays the splash, then eases the racer down toward the height of waypoint 0, closing a
	/// 6×deltaTime share of the gap each frame while it stays above that height.
	/// </summary>
	private IEnumerator Dash()
	{
		this.audioSource.Play();
		Vector3 targetPosition = this.wayPoints[0].position;
		float targetY = targetPosition.y;
		while (base.transform.position.y > targetY)
		{
			Vector3 currPos = base.transform.position;
			currPos.y = Mathf.Lerp(currPos.y, targetY, Time.deltaTime * 6f);
			base.transform.position = currPos;
			yield return 0;
		}
	}

	/// <summary>
	/// Glides from the turn point to the current waypoint over one second, since the Lerp factor is
	/// the seconds elapsed. Distance is measured before each move, so the loop ends the frame after
	/// the racer comes within 1 unit.
	/// </summary>
	private IEnumerator ReverseCoroutine()
	{
		this.anim.SetTrigger("reverse");
		Vector3 origPos = base.transform.position;
		float time = Time.time;
		float distance = float.PositiveInfinity;
		do
		{
			distance = Vector3.Distance(base.transform.position, this.wayPoints[this.idWayPoint].position);
			base.transform.position = Vector3.Lerp(origPos, this.wayPoints[this.idWayPoint].position, Time.time - time);
			yield return 0;
		}
		while (distance > 1f);
		if (!this.once)
		{
			// After the turn the target flips: reverse true heads for waypoint 0, and false heads
			// for waypoint 1.
			this.idWayPoint = (this.reverse ? 0 : 1);
			this.animationRotationFix.FixModelRotation();
			this.phase = RunPhase.March;
			// The restart boost comes from the tempo carried into the turn: a tempo ratio of 0.5
			// with speedLevel 3 and skill 1 gives dash 0.65.
			this.dash = (this.tempoCurrent / this.tempoMax + 0.05f * this.speedLevel) * this.skillLevel;
		}
	}

	/// <summary>
	/// Stops buoyancy on every child and turns the racer's local yaw toward a random 60–120°,
	/// closing a deltaTime share of the gap each frame.
	/// </summary>
	private IEnumerator RaceEndCoroutine()
	{
		foreach (BuoyancyForce waterSplash in this.waterSplashes)
		{
			waterSplash.enabled = false;
		}
        float random = UnityEngine.Random.Range(60f, 120f);
		Vector3 rot = base.transform.localEulerAngles;
        while (rot.y != random)
		{
			rot.y = Mathf.Lerp(rot.y, random, Time.deltaTime);
			base.transform.localEulerAngles = rot;
			yield return 0;
		}
	}

	/// <summary>
	/// Bots get a random material per slot. The player gets the saved index for that shop type,
	/// which GetInt returns as 0 when nothing is stored.
	/// </summary>
	public void InitializeShopItems()
	{
		foreach (ShopRendererHelper shopRendererHelper in base.GetComponentsInChildren<ShopRendererHelper>())
		{
			int itemIndex = UnityEngine.Random.Range(0, shopRendererHelper.availableMaterials.Length);
			if (!this.isBot)
			{
				itemIndex = PlayerPrefs.GetInt("materialsShop" + shopRendererHelper.shopType + "_selectedItem");
			}
			shopRendererHelper.SetMaterial(shopRendererHelper.availableMaterials[itemIndex]);
		}
	}
}
