/*
 * Runs one round of play. It starts a round in normal or infinity mode, counts waves and the play
 * clock, and drives the boss progress bar and its wave/HP texts. It also handles pause, game over
 * and camera shakes, and keeps a list of objects to destroy together. Other scripts reach it
 * through the static Instance, and it calls the UIManager, EnemySpawnManager and PlayerInfo
 * singletons directly, so those must exist before its OnEnable and game-start methods run. The bar
 * and texts show wave progress until a unique boss spawns, then show that boss's HP each
 * LateUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set only in Awake, so the last GameManager to wake becomes the Instance; the property's
	/// setter does nothing.
	/// </summary>
	private static GameManager sInstance = null;

	public static GameManager Instance
	{
		get
		{
			return GameManager.sInstance;
		}
		private set
		{
		}
	}

	public ObscuredInt WaveNum { get; private set; }

	public EGAMEMODE gameMode { get; set; }

	private void Awake()
	{
		GameManager.sInstance = this;
	}

	public void DestroyObjDestroy()
	{
		// Entries destroyed elsewhere compare equal to null under Unity's overloaded comparison
		// and are skipped; the list is emptied afterward either way.
		for (int i = 0; i < this.destroyObjList.Count; i++)
		{
			if (!(this.destroyObjList[i] == null))
			{
				UnityEngine.Object.Destroy(this.destroyObjList[i]);
			}
		}
		this.destroyObjList.Clear();
	}

	public void AddDestroyObj(GameObject obj)
	{
		if (!(obj == null))
		{
			this.destroyObjList.Add(obj);
		}
	}

	public void RemoveDestroyObj(GameObject obj)
	{
		if (!(obj == null) && this.destroyObjList.Contains(obj))
		{
			this.destroyObjList.Remove(obj);
		}
	}

	private void OnEnable()
	{
		this.WaveNum = 1;
		UIManager.Instance.SetWaveText(this.WaveNum);
	}

	private void Start()
	{
		this.wallBox.Off();
	}

	public void AddDamageText(Vector3 pos, Quaternion rot, float damage)
	{
		GameObject damageTextObj;
		// The pooled text is offset by a random x in [-0.25, 0.25] and y in [0, 0.25] so stacked
		// hits do not overlap; if the "DamageText" pool is missing or gives no object, nothing is
		// shown.
		if (ObjectPoolManager.TryGetNextObject("DamageText", pos + new Vector3(UnityEngine.Random.Range(-0.25f, 0.25f), UnityEngine.Random.Range(0f, 0.25f), 0f), rot, out damageTextObj))
		{
			damageTextObj.transform.localScale = Vector3.one;
			damageTextObj.GetComponent<DamageText>().SetText(damage);
		}
	}

	public void AddCoinEffect(Vector3 pos)
	{
		UnityEngine.Object.Instantiate<GameObject>(this.coinEffectSrc, pos, Quaternion.identity);
	}

	public void BossEnd()
	{
		Camera.main.transform.DOMoveY(0f, 0.8f, false);
		if (this.isGameStart)
		{
			this.WaveStart();
		}
	}

	public void WaveEnd()
	{
	}

	public void WaveStart()
	{
		this.WaveNum++;
		UIManager.Instance.SetWaveText(this.WaveNum);
		if (!EnemySpawnManager.Instance.isSpawnUniqueBoss)
		{
			// With an interval of 5, wave 3 fills 3 % 5 / 5 = 0.6, and wave 5 gives a remainder of
			// 0, so it fills the bar to 1 instead of emptying it.
			if (this.WaveNum % EnemySpawnManager.Instance.UniqueBossIntervalCount == 0 && this.WaveNum != 0)
			{
				this.bossFollowBar.SetFillAmount(1f);
			}
			else
			{
				this.bossFollowBar.SetFillAmount((float)(this.WaveNum % EnemySpawnManager.Instance.UniqueBossIntervalCount) / EnemySpawnManager.Instance.UniqueBossIntervalCount);
			}
			this.waveText.text = "WAVE";
			this.waveNumText.text = this.WaveNum.ToString();
		}
	}

	private void LateUpdate()
	{
		if (EnemySpawnManager.Instance.isSpawnUniqueBoss && this.isGameStart)
		{
			EnemyHealth uniqueBossEnemyHealth = EnemySpawnManager.Instance.uniqueBossEnemyHealth;
			if (uniqueBossEnemyHealth != null)
			{
				this.bossFollowBar.HpBottomOn();
				if (this.bossFollowBar)
				{
					this.bossFollowBar.SetFillAmount(uniqueBossEnemyHealth.hp / uniqueBossEnemyHealth.maxHp);
					this.waveText.text = "HP";
					this.waveNumText.text = ((int)uniqueBossEnemyHealth.hp).ToString();
				}
				if (this.firstHpColor)
				{
					this.firstHpColor = false;
					this.waveText.color = myColor.GetColor(178, 0, 0, byte.MaxValue);
				}
			}
		}
		// Worked example: nowGameTime 75.37 gives minutes 1, f 15.37, seconds 15, then f 0.37 and
		// hundredths 37, shown as "01:15.37". Time.deltaTime follows timeScale, so the clock also
		// runs four times faster under AutoGameOn.
		if (this.isGameStart && !this.isPaused)
		{
			this.nowGameTime += Time.deltaTime;
			this.sb.Length = 0;
			float f = this.nowGameTime;
			int minutes = (int)(f / 60f);
			f %= 60f;
			int seconds = (int)f;
			f -= (int)(f % 60f);
			int hundredths = (int)(f * 100f);
			this.sb.Append(minutes.ToString("D2"));
			this.sb.Append(":");
			this.sb.Append(seconds.ToString("D2"));
			this.sb.Append(".");
			this.sb.Append(hundredths.ToString("D2"));
			UIManager.Instance.SetMainGameTextTime(this.sb.ToString());
		}
	}

	public void GameStart()
	{
		this.gameMode = EGAMEMODE.NORMALMODE;
		this.GameStartBeforeReset();
	}

	public void GameStartInfinity()
	{
		this.gameMode = EGAMEMODE.INFINITYMODE;
		this.GameStartBeforeReset();
	}

	/// <summary>
	/// Waits one frame before setting the boss bar from the current wave, then does nothing if a
	/// unique boss is already active.
	/// </summary>
	private IEnumerator GameStartNextFrame()
	{
		yield return null;
		if (!EnemySpawnManager.Instance.isSpawnUniqueBoss && this.bossFollowBar)
		{
			this.bossFollowBar.SetFillAmount((float)(int)this.WaveNum / EnemySpawnManager.Instance.UniqueBossIntervalCount);
		}
		yield break;
	}

	/// <summary>
	/// Resets round state (wave 1, score, coins, clock, boss flag, blue "WAVE" label) and marks the
	/// game started; firstHpColor is re-armed so the label turns red once a boss's HP is first
	/// shown.
	/// </summary>
	private void GameStartBeforeReset()
	{
		this.AutoRotateOn();
		this.WaveNum = 1;
		PlayerInfo.Instance.score = 0;
		UIManager.Instance.SetWaveText(this.WaveNum);
		this.isGameStart = true;
		PlayerInfo.Instance.roundGetCoin = 0;
		this.firstHpColor = true;
		base.StartCoroutine(this.GameStartNextFrame());
		this.nowGameTime = 0f;
		EnemySpawnManager.Instance.isSpawnUniqueBoss = false;
		this.waveText.text = "WAVE";
		this.waveText.color = myColor.GetColor(0, 85, byte.MaxValue, byte.MaxValue);
		this.waveNumText.text = this.WaveNum.ToString();
		this.bossFollowBar.HpBottomOff();
		Debug.Log("StartGame Mode: " + this.gameMode);
	}

	public void GameOver()
	{
		this.AutoRotateOff();
		UIManager.Instance.TouchBlockOn();
		UIManager.Instance.SwipeUp();
		this.isGameStart = false;
		EnemySpawnManager.Instance.SpawnStop();
		// Unity's overloaded bool check skips the call when no planet is assigned or it has been
		// destroyed.
		if (this.myPlanet)
		{
			this.myPlanet.GameOver();
		}
		// Restores timeScale to 1 in case the round was running under AutoGameOn's 4x speed.
		this.AutoGameOff();
		if (EnemySpawnManager.Instance.isSpawnUniqueBoss)
		{
			this.bossFollowBar.SetFillAmount(0f);
			this.waveText.text = "HP";
			this.waveNumText.text = "0";
		}
	}

	public void GamePause()
	{
		// Toggles between a frozen timeScale of 0 and normal speed 1; resuming always returns to
		// 1, whatever speed was set before the pause.
		if (!this.isPaused)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
		this.isPaused = !this.isPaused;
	}

	public void ShakeHitCamera()
	{
		if (this.mainCameraTrans)
		{
			// Killing running tweens first keeps shakes from stacking; OnComplete snaps the
			// rotation back to identity so no leftover tilt remains.
			this.mainCameraTrans.DOKill(false);
			this.mainCameraTrans.DOShakeRotation(0.3f, 0.6f, 100, 90f, true).OnComplete(delegate()
			{
				this.mainCameraTrans.rotation = Quaternion.identity;
			});
		}
	}

	public void ShakeCamera()
	{
		if (this.mainCameraTrans)
		{
			this.mainCameraTrans.DOKill(false);
			this.mainCameraTrans.DOShakeRotation(1.6f, 1.5f, 100, 90f, false).OnComplete(delegate()
			{
				this.mainCameraTrans.rotation = Quaternion.identity;
			});
		}
	}

	[SerializeField]
	private Transform mainCameraTrans;

	public GameObject damageTextSrc;

	public GameObject coinEffectSrc;

	public Planet myPlanet;

	public bool isGameStart;

	public bool isPaused;

	[SerializeField]
	private Transform planetWeaponTrans;

	public WallBoxPosition wallBox;

	[HideInInspector]
	public float nowGameTime;

	public BossFollowBar bossFollowBar;

	public Text waveText;

	public Text waveNumText;

	private List<GameObject> destroyObjList = new List<GameObject>();

	private StringBuilder sb = new StringBuilder();

	private bool firstHpColor = true;

	public float autoRotatePerSec = -60f;
	
	public void AutoRotateOn()
	{
		// Started by name so that AutoRotateOff can stop it by the same string.
		base.StartCoroutine("AutoRotateCoroutine");
	}

	public void AutoRotateOff()
	{
		base.StopCoroutine("AutoRotateCoroutine");
	}

	public void AutoGameOn()
	{
		Time.timeScale = 4f;
	}

	public void AutoGameOff()
	{
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Turns the weapon transform about z by autoRotatePerSec degrees per second of scaled time, so
	/// it stops while paused; if no transform is assigned the coroutine ends at once.
	/// </summary>
	private IEnumerator AutoRotateCoroutine()
	{
		if (this.planetWeaponTrans)
		{
			for (;;)
			{
				this.planetWeaponTrans.Rotate(0f, 0f, this.autoRotatePerSec * Time.deltaTime);
				yield return null;
			}
		}
		yield break;
	}
}
