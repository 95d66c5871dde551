/*
 * Spawns and tracks enemies for each wave: a steady trickle of ordinary enemies, formations
 * launched on a timer, and a boss once enough kills pile up. Awake precomputes 120 spawn points on
 * a ring at the edge of the camera view and three sets of unit directions, and most spawners index
 * into that ring. Each spawned enemy comes from ObjectPoolManager, gets hit points from the wave
 * and game mode, and is tracked in enemyHealthSet. Formation enemies (TYPE_04) are also counted in
 * patternEnemySpawnCount so they do not use up the ordinary spawn cap. Kills reported through
 * RemoveSpawnEnemy advance dieEnemyCount, and the seventieth kill starts the boss coroutine, which
 * tidies up and calls GameManager.BossEnd when the boss dies. SpawnStart begins a run; SpawnStop
 * or AllEnemyDisppear halt it and clear the field.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawnManager : MonoBehaviour
{
	/// <summary>
	/// Set by the most recent Awake; other scripts reach the spawner through it, so it is null
	/// until this component has woken.
	/// </summary>
	public static EnemySpawnManager Instance { get; private set; }

	/// <summary>
	/// Builds every direction and position table once. Angles are measured counterclockwise from +x
	/// and offset by 90 degrees, so entry 0 of each table points straight up. angle6Dir gets 6
	/// directions 60 degrees apart and angle12Dir gets 12 directions 30 degrees apart; all three
	/// lists are appended to rather than replaced.
	/// </summary>
	private void Awake()
	{
		// Default boss interval, kept for any game mode that SpawnBossCorou does not set
		// explicitly.
		this.UniqueBossIntervalCount = 20;
		EnemySpawnManager.Instance = this;
		this.randomPos = new List<Vector3>();
		for (int i = 0; i < 360; i += 60)
		{
			Vector3 dir = new Vector3(Mathf.Cos((i + 90) * Mathf.Deg2Rad), Mathf.Sin((i + 90) * Mathf.Deg2Rad), 0f);
			this.angle6Dir.Add(dir);
		}
		for (int j = 0; j < 360; j += 30)
		{
			Vector3 dir = new Vector3(Mathf.Cos((j + 90) * Mathf.Deg2Rad), Mathf.Sin((j + 90) * Mathf.Deg2Rad), 0f);
			this.angle12Dir.Add(dir);
		}
		// Three directions at 80, 90 and 100 degrees: straight up in a local frame with a 10
		// degree spread on each side. SpawnPatternDirection3Corou uses them after turning that
		// frame toward myPlanet.
		for (int k = 0; k < 3; k++)
		{
			Vector3 dir = new Vector3(Mathf.Cos((k * 10 + 80) * Mathf.Deg2Rad), Mathf.Sin((k * 10 + 80) * Mathf.Deg2Rad), 0f);
			this.angleInterval10.Add(dir);
		}
		Camera main = Camera.main;
		// 120 points at 3 degree steps on a circle of radius 18. Index n sits at 90 + 3n degrees,
		// so 0 is the top, 30 the left, 60 the bottom and 90 the right. The spawners' index ranges
		// rely on this layout; for example, 13..47 is the left edge and 72..106 is the right edge.
		for (int l = 0; l < 360; l += 3)
		{
			Vector3 worldPos = new Vector3(Mathf.Cos((l + 90) * Mathf.Deg2Rad), Mathf.Sin((l + 90) * Mathf.Deg2Rad), 0f);
			worldPos *= 18f;
			// A point already on screen keeps its position. A point beyond an edge is pulled to
			// 100 pixels past the left or right edge, or 80 pixels past the bottom or top edge, so
			// the ring hugs the visible area whatever the aspect ratio. The depth from
			// WorldToScreenPoint is kept, so the converted point stays at the original point's
			// depth.
			Vector3 screenPos = main.WorldToScreenPoint(worldPos);
			if (screenPos.x < 0f)
			{
				screenPos.x = -100f;
			}
			else if (screenPos.x > main.pixelWidth)
			{
				screenPos.x = main.pixelWidth + 100;
			}
			if (screenPos.y < 0f)
			{
				screenPos.y = -80f;
			}
			else if (screenPos.y > main.pixelHeight)
			{
				screenPos.y = main.pixelHeight + 80;
			}
			this.randomPos.Add(main.ScreenToWorldPoint(screenPos));
		}
	}

	/// <summary>
	/// Picks one of four screen edges with equal odds, a random point on it, and a random spin
	/// direction, then runs the burst. The move direction points inward: left-edge indices move
	/// right, right-edge indices move left, bottom indices (51..69) move up, and top indices (0..8
	/// or 112..119, either side of index 0) move down. Int Random.Range excludes its upper bound,
	/// so 13..48 yields 13 to 47. Top and bottom edges get a waitTime of 1.5 to 2.5 s; the sides
	/// get 1 to 2 s.
	/// </summary>
	private void SpawnPatternRotateRandom()
	{
		// Drawn separately from the spin roll below, so the edge choice and the spin direction are
		// independent.
		float sideRoll = UnityEngine.Random.value;
		int posIndex = 0;
		bool isCW = true;
		float waitTime = 0f;
		Vector3 moveDir = Vector3.zero;
		if (UnityEngine.Random.value <= 0.5f)
		{
			isCW = false;
		}
		if (sideRoll <= 0.25f)
		{
			posIndex = UnityEngine.Random.Range(13, 48);
			waitTime = UnityEngine.Random.Range(1f, 2f);
			moveDir = Vector3.right;
		}
		else if (sideRoll <= 0.5f)
		{
			posIndex = UnityEngine.Random.Range(72, 107);
			waitTime = UnityEngine.Random.Range(1f, 2f);
			moveDir = Vector3.left;
		}
		else if (sideRoll <= 0.75f)
		{
			posIndex = UnityEngine.Random.Range(51, 70);
			waitTime = UnityEngine.Random.Range(1.5f, 2.5f);
			moveDir = Vector3.up;
		}
		else
		{
			waitTime = UnityEngine.Random.Range(1.5f, 2.5f);
			if (UnityEngine.Random.value <= 0.5f)
			{
				posIndex = UnityEngine.Random.Range(0, 9);
			}
			else
			{
				posIndex = UnityEngine.Random.Range(112, 120);
			}
			moveDir = Vector3.down;
		}
		base.StartCoroutine(this.SpawnPatternRotateRandomCorou(posIndex, moveDir, isCW, waitTime));
	}

	/// <summary>
	/// Shows one warning marker, waits until it goes inactive, then emits 8 enemies from the same
	/// ring point 0.2 s apart. The marker is moved 2.5 units inward from a side edge or the top
	/// edge. On the bottom edge it is raised 3 units when isRemoveAds is set and 5 otherwise. If
	/// the pool yields no marker, the enemies spawn at once with no wait.
	/// </summary>
	private IEnumerator SpawnPatternRotateRandomCorou(int posIndex, Vector3 moveDir, bool isCW, float waitTime)
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		float interval = 2.5f;
		Vector3 warningPos = this.randomPos[posIndex];
		if (moveDir.x == 0f)
		{
			if (warningPos.y > 0f)
			{
				warningPos.y -= interval;
			}
			else if (PlayerInfo.Instance.myData.isRemoveAds)
			{
				warningPos.y += 3f;
			}
			else
			{
				warningPos.y += 5f;
			}
		}
		else if (warningPos.x > 0f)
		{
			warningPos.x -= interval;
		}
		else
		{
			warningPos.x += interval;
		}
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		// Rolled once, so all 8 enemies of the burst share one rotation speed.
		float rotPerSec = UnityEngine.Random.Range(150f, 210f);
		int i = 0;
		while (i < 8)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[posIndex], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				// Movement starts first, then the enemy becomes TYPE_04 and its speed is doubled.
				// RemoveSpawnEnemy and both clear-out methods decrement patternEnemySpawnCount by
				// testing for TYPE_04, so every formation enemy needs that type to keep the count
				// balanced.
				enemy.StartMoveRotate(moveDir, isCW, waitTime, rotPerSec);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				// Raises the ordinary-spawn cap in StartSpawnCorou by one for as long as this
				// enemy stays tracked.
				this.patternEnemySpawnCount++;
			}
			yield return wait;
			i++;
		}
		yield break;
	}

	/// <summary>
	/// Chooses the left edge (moving right) or the right edge (moving left) with equal odds; both
	/// branches assign isRight, so its initial value never reaches the coroutine.
	/// </summary>
	private void SpawnPatternHorizontalStraightLineRandom()
	{
		bool isRight = true;
		int posIndex = 0;
		if (UnityEngine.Random.value < 0.5f)
		{
			isRight = true;
			posIndex = UnityEngine.Random.Range(13, 48);
		}
		else
		{
			isRight = false;
			posIndex = UnityEngine.Random.Range(72, 107);
		}
		base.StartCoroutine(this.SpawnPatternHorizontalStraightLineCorou(posIndex, isRight));
	}

	/// <summary>
	/// Follows the same warning-then-burst flow as the rotating burst: one marker 2.5 units inward,
	/// then 8 double-speed enemies from one point, 0.2 s apart, flying straight across the screen.
	/// </summary>
	private IEnumerator SpawnPatternHorizontalStraightLineCorou(int posIndex, bool isRight)
	{
		float interval = 2.5f;
		Vector3 warningPos = this.randomPos[posIndex];
		if (warningPos.x > 0f)
		{
			warningPos.x -= interval;
		}
		else
		{
			warningPos.x += interval;
		}
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		int i = 0;
		while (i < 8)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[posIndex], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				if (isRight)
				{
					enemy.StartMoveStraight(Vector3.right);
				}
				else
				{
					enemy.StartMoveStraight(Vector3.left);
				}
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
			yield return wait;
			i++;
		}
		yield break;
	}

	private void SpawnPatternHorizontalStraightTriangle()
	{
		base.StartCoroutine(this.SpawnPatternHorizontalStraightTriangleCorou());
	}

	/// <summary>
	/// Builds a widening wedge on a side edge. rand is 18..40 on the left or 77..104 on the right,
	/// so rand-2..rand+2 always stays inside the same edge's range. Five markers span that range.
	/// Then three volleys 0.4 s apart spawn 1, 3 and 5 enemies centred on rand. For example, rand
	/// 30 gives 30, then 29..31, then 28..32: 9 enemies at normal speed.
	/// </summary>
	private IEnumerator SpawnPatternHorizontalStraightTriangleCorou()
	{
		float interval = 2.5f;
		int rand;
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			rand = UnityEngine.Random.Range(18, 41);
		}
		else
		{
			rand = UnityEngine.Random.Range(77, 105);
		}
		GameObject warnObj = null;
		for (int j = rand - 2; j < rand + 3; j++)
		{
			Vector3 warningPos = this.randomPos[j];
			if (warningPos.x > 0f)
			{
				warningPos.x -= interval;
			}
			else
			{
				warningPos.x += interval;
			}
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		// warnObj holds the result of the final TryGetNextObject, so the wait follows only the
		// last of the five markers.
		if (warnObj)
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		int i = 0;
		while (i < 3)
		{
			for (int k = rand - i; k <= rand + i; k++)
			{
				GameObject newobj;
				if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[k], Quaternion.identity, out newobj))
				{
					newobj.transform.localScale = Vector3.one;
					Enemy enemy = newobj.GetComponent<Enemy>();
					// The sign of x decides the side: ring points right of centre move left and
					// the rest move right, so every enemy heads across the screen.
					if (this.randomPos[k].x > 0f)
					{
						enemy.StartMoveStraight(Vector3.left);
					}
					else
					{
						enemy.StartMoveStraight(Vector3.right);
					}
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
			yield return new WaitForSeconds(0.4f);
			i++;
		}
		yield break;
	}

	private void SpawnPatternHorizontalStraight()
	{
		base.StartCoroutine(this.SpawnPatternHorizontalStraightCorou());
	}

	/// <summary>
	/// Fires two columns at once: 10 left-edge points (odd indices 21..39, every 6 degrees) moving
	/// right and 10 right-edge points (even indices 80..98) moving left. All 20 enemies move at
	/// normal speed after one shared warning phase, which waits only on the last marker placed.
	/// </summary>
	private IEnumerator SpawnPatternHorizontalStraightCorou()
	{
		float interval = 2.5f;
		GameObject warnObj = null;
		for (int i = 21; i <= 39; i += 2)
		{
			Vector3 warningPos = this.randomPos[i];
			if (warningPos.x > 0f)
			{
				warningPos.x -= interval;
			}
			else
			{
				warningPos.x += interval;
			}
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		for (int j = 80; j <= 98; j += 2)
		{
			Vector3 warningPos = this.randomPos[j];
			if (warningPos.x > 0f)
			{
				warningPos.x -= interval;
			}
			else
			{
				warningPos.x += interval;
			}
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		if (warnObj)
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		for (int k = 21; k <= 39; k += 2)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[k], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				enemy.StartMoveStraight(Vector3.right);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
		}
		for (int l = 80; l <= 98; l += 2)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[l], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				enemy.StartMoveStraight(Vector3.left);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
		}
		yield break;
	}

	/// <summary>
	/// Chooses the bottom edge (51..69, moving up) or the top edge (moving down) with equal odds.
	/// The top choice is split evenly between indices 0..8 and 112..119, the two stretches either
	/// side of the topmost point.
	/// </summary>
	private void SpawnPatternVerticalStraightLineRandom()
	{
		bool isDown = true;
		int posIndex = 0;
		if (UnityEngine.Random.value < 0.5f)
		{
			isDown = false;
			posIndex = UnityEngine.Random.Range(51, 70);
		}
		else
		{
			isDown = true;
			if (UnityEngine.Random.value <= 0.5f)
			{
				posIndex = UnityEngine.Random.Range(0, 9);
			}
			else
			{
				posIndex = UnityEngine.Random.Range(112, 120);
			}
		}
		base.StartCoroutine(this.SpawnPatternVerticalStraightLineCorou(posIndex, isDown));
	}

	/// <summary>
	/// Places one marker 2.5 units below a top point, or 3 or 5 units above a bottom point
	/// depending on isRemoveAds. Then 8 double-speed enemies leave one point 0.2 s apart, moving
	/// vertically.
	/// </summary>
	private IEnumerator SpawnPatternVerticalStraightLineCorou(int posIndex, bool isDown)
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		float interval = 2.5f;
		Vector3 warningPos = this.randomPos[posIndex];
		if (warningPos.y > 0f)
		{
			warningPos.y -= interval;
		}
		else if (PlayerInfo.Instance.myData.isRemoveAds)
		{
			warningPos.y += 3f;
		}
		else
		{
			warningPos.y += 5f;
		}
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		int i = 0;
		while (i < 8)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[posIndex], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				if (isDown)
				{
					enemy.StartMoveStraight(Vector3.down);
				}
				else
				{
					enemy.StartMoveStraight(Vector3.up);
				}
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
			yield return wait;
			i++;
		}
		yield break;
	}

	private void SpawnPatternHurricane12()
	{
		base.StartCoroutine(this.SpawnPatternHurricane12Corou());
	}

	/// <summary>
	/// Picks a random centre with x in -6..6 and y in -10..10 and creates a temporary GameObject
	/// there to serve as a rotating frame. After the warning, 5 rings of 12 enemies fire 0.2 s
	/// apart. The frame turns 10 degrees after each ring, and TransformDirection applies that turn
	/// to the 30-degree fan, so the rings spiral: 60 enemies in all. The frame object is destroyed
	/// at the end.
	/// </summary>
	private IEnumerator SpawnPatternHurricane12Corou()
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		Vector3 spawnPos = new Vector3(UnityEngine.Random.Range(-6f, 6f), UnityEngine.Random.Range(-10f, 10f), 0f);
		Transform spawnPosTrans = new GameObject("spawnPos").transform;
		spawnPosTrans.position = spawnPos;
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", spawnPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		int i = 0;
		while (i < 5)
		{
			for (int j = 0; j < this.angle12Dir.Count; j++)
			{
				GameObject newEnemy;
				if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
				{
					newEnemy.transform.localScale = Vector3.one;
					Enemy enemy = newEnemy.GetComponent<Enemy>();
					enemy.StartMoveStraight(spawnPosTrans.TransformDirection(this.angle12Dir[j]));
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					enemy.moveSpeed *= 2f;
					EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
			spawnPosTrans.Rotate(0f, 0f, 10f);
			yield return wait;
			i++;
		}
		UnityEngine.Object.Destroy(spawnPosTrans.gameObject);
		yield break;
	}

	private void SpawnPatternHurricane6()
	{
		base.StartCoroutine(this.SpawnPatternHurricane6Corou());
	}

	/// <summary>
	/// Runs the same spiral as the 12-way version but with the 60-degree table: 6 rings of 6, 36
	/// enemies, each ring turned 10 degrees from the one before.
	/// </summary>
	private IEnumerator SpawnPatternHurricane6Corou()
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		Vector3 spawnPos = new Vector3(UnityEngine.Random.Range(-6f, 6f), UnityEngine.Random.Range(-10f, 10f), 0f);
		Transform spawnPosTrans = new GameObject("spawnPos").transform;
		spawnPosTrans.position = spawnPos;
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", spawnPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		int i = 0;
		while (i < 6)
		{
			for (int j = 0; j < this.angle6Dir.Count; j++)
			{
				GameObject newEnemy;
				if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
				{
					newEnemy.transform.localScale = Vector3.one;
					Enemy enemy = newEnemy.GetComponent<Enemy>();
					enemy.StartMoveStraight(spawnPosTrans.TransformDirection(this.angle6Dir[j]));
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					enemy.moveSpeed *= 2f;
					EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
			spawnPosTrans.Rotate(0f, 0f, 10f);
			yield return wait;
			i++;
		}
		UnityEngine.Object.Destroy(spawnPosTrans.gameObject);
		yield break;
	}

	private void SpawnPatternHurricane4()
	{
		base.StartCoroutine(this.SpawnPatternHurricane4Corou());
	}

	/// <summary>
	/// Four-way spiral. Each of 10 steps fires along the frame's up, down, right and left axes,
	/// then turns the frame 10 degrees. The volleys go out at 0, 10, ..., 90 degrees, so the four
	/// arms sweep a quarter turn: 40 enemies.
	/// </summary>
	private IEnumerator SpawnPatternHurricane4Corou()
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		Vector3 spawnPos = new Vector3(UnityEngine.Random.Range(-6f, 6f), UnityEngine.Random.Range(-10f, 10f), 0f);
		Transform spawnPosTrans = new GameObject("spawnPos").transform;
		spawnPosTrans.position = spawnPos;
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", spawnPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		int i = 0;
		while (i < 10)
		{
			GameObject newEnemy;
			if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
			{
				newEnemy.transform.localScale = Vector3.one;
				Enemy enemy = newEnemy.GetComponent<Enemy>();
				enemy.StartMoveStraight(spawnPosTrans.up);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
			if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
			{
				newEnemy.transform.localScale = Vector3.one;
				Enemy enemy = newEnemy.GetComponent<Enemy>();
				enemy.StartMoveStraight(-spawnPosTrans.up);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
			if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
			{
				newEnemy.transform.localScale = Vector3.one;
				Enemy enemy = newEnemy.GetComponent<Enemy>();
				enemy.StartMoveStraight(spawnPosTrans.right);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
			if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
			{
				newEnemy.transform.localScale = Vector3.one;
				Enemy enemy = newEnemy.GetComponent<Enemy>();
				enemy.StartMoveStraight(-spawnPosTrans.right);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				enemy.moveSpeed *= 2f;
				EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
			spawnPosTrans.Rotate(0f, 0f, 10f);
			yield return wait;
			i++;
		}
		UnityEngine.Object.Destroy(spawnPosTrans.gameObject);
		yield break;
	}

	private void SpawnPatternDirection3()
	{
		base.StartCoroutine(this.SpawnPatternDirection3Corou());
	}

	/// <summary>
	/// Aimed shot. angleInterval10 produces three directions: straight at myPlanet and 10 degrees
	/// either side. Five volleys fire 0.2 s apart, 15 enemies in all. The frame is not rotated
	/// between volleys, so all volleys follow the same three lines even if the planet moves.
	/// </summary>
	private IEnumerator SpawnPatternDirection3Corou()
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		Vector3 spawnPos = new Vector3(UnityEngine.Random.Range(-6f, 6f), UnityEngine.Random.Range(-10f, 10f), 0f);
		Transform spawnPosTrans = new GameObject("spawnPos").transform;
		spawnPosTrans.position = spawnPos;
		GameObject warnObj;
		if (ObjectPoolManager.TryGetNextObject("Warning", spawnPos, Quaternion.identity, out warnObj))
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		// Aiming happens after the warning wait, so it uses the planet's position at firing time
		// rather than when the warning appeared.
		spawnPosTrans.up = GameManager.Instance.myPlanet.transform.position - spawnPosTrans.position;
		int i = 0;
		while (i < 5)
		{
			for (int j = 0; j < this.angleInterval10.Count; j++)
			{
				GameObject newEnemy;
				if (ObjectPoolManager.TryGetNextObject("Enemy", spawnPos, Quaternion.identity, out newEnemy))
				{
					newEnemy.transform.localScale = Vector3.one;
					Enemy enemy = newEnemy.GetComponent<Enemy>();
					enemy.StartMoveStraight(spawnPosTrans.TransformDirection(this.angleInterval10[j]));
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					enemy.moveSpeed *= 2f;
					EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
			yield return wait;
			i++;
		}
		UnityEngine.Object.Destroy(spawnPosTrans.gameObject);
		yield break;
	}

	private void SpawnPatternVerticalStraightTriangle()
	{
		base.StartCoroutine(this.SpawnPatternVerticalStraightTriangleCorou());
	}

	/// <summary>
	/// Vertical counterpart of the side wedge, centred on the bottom edge (57..63) or near the top.
	/// Indices are wrapped into 0..119 by hand, so -1 becomes 119 and 120 becomes 0. This keeps the
	/// five-wide span contiguous where the top of the ring straddles index 0. It uses the same
	/// 5-marker, 1-3-5 volley layout as the horizontal wedge, 0.4 s apart.
	/// </summary>
	private IEnumerator SpawnPatternVerticalStraightTriangleCorou()
	{
		int rand;
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			rand = UnityEngine.Random.Range(57, 64);
		}
		else if (UnityEngine.Random.Range(0, 2) == 0)
		{
			rand = UnityEngine.Random.Range(5, 8);
		}
		else
		{
			rand = UnityEngine.Random.Range(119, 117);
		}
		GameObject warnObj = null;
		for (int j = rand - 2; j < rand + 3; j++)
		{
			int posIndex = j;
			if (j < 0)
			{
				posIndex = 120 + j;
			}
			else if (j > 119)
			{
				posIndex = j - 120;
			}
			Vector3 warningPos = this.randomPos[posIndex];
			if (warningPos.y > 0f)
			{
				warningPos.y -= 2.5f;
			}
			else if (PlayerInfo.Instance.myData.isRemoveAds)
			{
				warningPos.y += 3f;
			}
			else
			{
				warningPos.y += 5f;
			}
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		if (warnObj)
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		int i = 0;
		while (i < 3)
		{
			for (int k = rand - i; k <= rand + i; k++)
			{
				int posIndex = k;
				if (k < 0)
				{
					posIndex = 120 + k;
				}
				else if (k > 119)
				{
					posIndex = k - 120;
				}
				GameObject newobj;
				if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[posIndex], Quaternion.identity, out newobj))
				{
					newobj.transform.localScale = Vector3.one;
					Enemy enemy = newobj.GetComponent<Enemy>();
					// Points above centre move down and points below move up, so every enemy
					// crosses the screen vertically.
					if (this.randomPos[posIndex].y > 0f)
					{
						enemy.StartMoveStraight(Vector3.down);
					}
					else
					{
						enemy.StartMoveStraight(Vector3.up);
					}
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
			yield return new WaitForSeconds(0.4f);
			i++;
		}
		yield break;
	}

	private void SpawnPatternVerticalStraight()
	{
		base.StartCoroutine(this.SpawnPatternVerticalStraightCorou());
	}

	/// <summary>
	/// Fires 15 enemies at once: 8 from the bottom edge (odd indices 53..67) moving up, and 7 from
	/// the top (0, 2, 4, 6 and 114, 116, 118) moving down. Bottom markers are raised 3 or 5 units
	/// depending on isRemoveAds, and top markers are lowered 2.5. Only the last marker placed, a
	/// top one, is waited on.
	/// </summary>
	private IEnumerator SpawnPatternVerticalStraightCorou()
	{
		float interval = 2.5f;
		GameObject warnObj = null;
		for (int i = 53; i <= 67; i += 2)
		{
			Vector3 warningPos = this.randomPos[i];
			if (PlayerInfo.Instance.myData.isRemoveAds)
			{
				warningPos.y += 3f;
			}
			else
			{
				warningPos.y += 5f;
			}
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		for (int j = 0; j <= 6; j += 2)
		{
			Vector3 warningPos = this.randomPos[j];
			warningPos.y -= interval;
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		for (int k = 114; k <= 119; k += 2)
		{
			Vector3 warningPos = this.randomPos[k];
			warningPos.y -= interval;
			ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
		}
		if (warnObj)
		{
			yield return new WaitUntil(() => !warnObj.activeSelf);
		}
		for (int l = 53; l <= 67; l += 2)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[l], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				enemy.StartMoveStraight(Vector3.up);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
		}
		for (int m = 0; m <= 6; m += 2)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[m], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				enemy.StartMoveStraight(Vector3.down);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
		}
		for (int n = 114; n <= 119; n += 2)
		{
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[n], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				enemy.StartMoveStraight(Vector3.down);
				enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
				this.patternEnemySpawnCount++;
			}
		}
		yield break;
	}

	private void SpawnPatternVerticalZigZag(bool isDown)
	{
		base.StartCoroutine(this.SpawnPatternVerticalZigZagCorou(isDown));
	}

	/// <summary>
	/// With isDown false, 5 enemies zigzag up from bottom indices 55, 58, 61, 64 and 67. With
	/// isDown true, 5 zigzag down from top indices 1, 4, 7, 115 and 118. All are TYPE_04 at double
	/// speed; Enemy.StartMoveZigZagVertical produces the zigzag motion.
	/// </summary>
	private IEnumerator SpawnPatternVerticalZigZagCorou(bool isDown)
	{
		if (!isDown)
		{
			GameObject warnObj = null;
			for (int j = 55; j <= 69; j += 3)
			{
				Vector3 warningPos = this.randomPos[j];
				if (PlayerInfo.Instance.myData.isRemoveAds)
				{
					warningPos.y += 3f;
				}
				else
				{
					warningPos.y += 5f;
				}
				ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
			}
			if (warnObj)
			{
				yield return new WaitUntil(() => !warnObj.activeSelf);
			}
			for (int k = 55; k <= 69; k += 3)
			{
				GameObject newobj;
				if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[k], Quaternion.identity, out newobj))
				{
					newobj.transform.localScale = Vector3.one;
					Enemy enemy = newobj.GetComponent<Enemy>();
					enemy.StartMoveZigZagVertical(isDown);
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					enemy.moveSpeed *= 2f;
					EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
		}
		else
		{
			GameObject warnObj = null;
			for (int l = 1; l <= 8; l += 3)
			{
				Vector3 warningPos = this.randomPos[l];
				warningPos.y -= 2.5f;
				ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
			}
			for (int m = 115; m <= 119; m += 3)
			{
				Vector3 warningPos = this.randomPos[m];
				warningPos.y -= 2.5f;
				ObjectPoolManager.TryGetNextObject("Warning", warningPos, Quaternion.identity, out warnObj);
			}
			if (warnObj)
			{
				yield return new WaitUntil(() => !warnObj.activeSelf);
			}
			for (int n = 1; n <= 8; n += 3)
			{
				GameObject newobj;
				if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[n], Quaternion.identity, out newobj))
				{
					newobj.transform.localScale = Vector3.one;
					Enemy enemy = newobj.GetComponent<Enemy>();
					enemy.StartMoveZigZagVertical(isDown);
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					enemy.moveSpeed *= 2f;
					EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
			for (int i = 115; i <= 119; i += 3)
			{
				GameObject newobj;
				if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[i], Quaternion.identity, out newobj))
				{
					newobj.transform.localScale = Vector3.one;
					Enemy enemy = newobj.GetComponent<Enemy>();
					enemy.StartMoveZigZagVertical(isDown);
					enemy.ChangeEnemyType(EENEMYTYPE.TYPE_04);
					enemy.moveSpeed *= 2f;
					EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
					this.SetHpZZolEnemy(enemyHealth);
					this.AddSpawnEnemy(enemyHealth);
					this.patternEnemySpawnCount++;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Hard stop. StopAllCoroutines ends both spawn loops, every running formation and any boss
	/// coroutine, so a boss fight in progress never reaches its BossEnd call. Every tracked enemy
	/// is frozen, and after 0.7 s EnemyAllDisappear removes them. Invoke finds that method by its
	/// name string, so renaming it breaks the delayed call without a compile error.
	/// </summary>
	public void SpawnStop()
	{
		base.StopAllCoroutines();
		foreach (EnemyHealth enemyHealth in this.enemyHealthSet)
		{
			enemyHealth.enemy.StopMove();
		}
		base.Invoke("EnemyAllDisappear", 0.7f);
	}

	/// <summary>
	/// Calls Disappear on every tracked enemy, takes formation enemies back off
	/// patternEnemySpawnCount, and then empties the set in one step.
	/// </summary>
	private void EnemyAllDisappear()
	{
		foreach (EnemyHealth enemyHealth in this.enemyHealthSet)
		{
			enemyHealth.Disappear();
			if (enemyHealth.enemy.myEnemyType == EENEMYTYPE.TYPE_04)
			{
				this.patternEnemySpawnCount--;
			}
		}
		this.enemyHealthSet.Clear();
	}

	/// <summary>
	/// Removes every tracked enemy with JustDisppear(false). With stopAll false, only the ordinary
	/// spawn loop stops; the pattern timer, running formations and the boss coroutine keep going.
	/// StopCoroutine with a string only matches coroutines started with the same string. SpawnStart
	/// and SpawnBossCorou start StartSpawnCorou by name, which is what lets this call find it.
	/// </summary>
	public void AllEnemyDisppear(bool stopAll = false)
	{
		if (stopAll)
		{
			base.StopAllCoroutines();
		}
		else
		{
			base.StopCoroutine("StartSpawnCorou");
		}
		foreach (EnemyHealth enemyHealth in this.enemyHealthSet)
		{
			enemyHealth.JustDisppear(false);
			if (enemyHealth.enemy.myEnemyType == EENEMYTYPE.TYPE_04)
			{
				this.patternEnemySpawnCount--;
			}
		}
		this.enemyHealthSet.Clear();
	}

	/// <summary>
	/// Begins a run: clears the kill and formation counts, then starts the ordinary loop and the
	/// pattern timer by name. Loops already running are not stopped first, so a second call without
	/// a stop in between runs two of each.
	/// </summary>
	public void SpawnStart()
	{
		this.dieEnemyCount = 0;
		this.patternEnemySpawnCount = 0;
		base.StartCoroutine("StartSpawnCorou");
		base.StartCoroutine("StartEnemyPattern");
		this.isWaving = true;
	}

	public void WaveEnd()
	{
	}

	/// <summary>
	/// Requests one pause of sec seconds in the ordinary spawn loop. The flag is consumed after
	/// that loop's next spawn; a second request before then only replaces the duration.
	/// </summary>
	public void EnemySpawnPause(float sec)
	{
		this.spawnPause = true;
		this.pauseStop = new WaitForSeconds(sec);
	}

	/// <summary>
	/// Every 10 s of accumulated fixed time, launches a formation chosen by the current wave. Wave
	/// 1 gets none, other waves up to 3 get four choices, waves 4 to 8 get six, and wave 9 onward
	/// gets ten. Subtracting the interval instead of zeroing it keeps any overshoot, so the rhythm
	/// does not drift. Cases that call a launcher twice get two independent random picks, such as
	/// two separate edge bursts.
	/// </summary>
	private IEnumerator StartEnemyPattern()
	{
		float totalTime = 0f;
		float intervalTime = 10f;
		WaitForFixedUpdate wait = new WaitForFixedUpdate();
		for (;;)
		{
			totalTime += Time.fixedDeltaTime;
			if (totalTime >= intervalTime)
			{
				// Read at each firing, so the formation mix follows wave changes without
				// restarting this loop.
				int waveNum = GameManager.Instance.WaveNum;
				totalTime -= intervalTime;
				int patternIndex = UnityEngine.Random.Range(0, 13);
				if (waveNum == 1)
				{
					patternIndex = -1;
				}
				else if (waveNum <= 3)
				{
					patternIndex = UnityEngine.Random.Range(0, 4);
					switch (patternIndex)
					{
					case 0:
						this.SpawnPatternVerticalZigZag(true);
						break;
					case 1:
						this.SpawnPatternVerticalZigZag(false);
						break;
					case 2:
						this.SpawnPatternHorizontalStraightLineRandom();
						this.SpawnPatternHorizontalStraightLineRandom();
						break;
					case 3:
						this.SpawnPatternVerticalStraightLineRandom();
						this.SpawnPatternVerticalStraightLineRandom();
						break;
					}
				}
				else if (waveNum <= 8)
				{
					patternIndex = UnityEngine.Random.Range(0, 6);
					switch (patternIndex)
					{
					case 0:
						this.SpawnPatternHorizontalStraight();
						break;
					case 1:
						this.SpawnPatternVerticalStraight();
						break;
					case 2:
						this.SpawnPatternRotateRandom();
						this.SpawnPatternRotateRandom();
						break;
					case 3:
						this.SpawnPatternHurricane4();
						break;
					case 4:
						this.SpawnPatternHurricane6();
						break;
					case 5:
						this.SpawnPatternDirection3();
						break;
					}
				}
				else
				{
					patternIndex = UnityEngine.Random.Range(0, 10);
					switch (patternIndex)
					{
					case 0:
						this.SpawnPatternHorizontalStraight();
						break;
					case 1:
						this.SpawnPatternVerticalStraight();
						break;
					case 2:
						this.SpawnPatternHorizontalStraightLineRandom();
						this.SpawnPatternHorizontalStraightLineRandom();
						break;
					case 3:
						this.SpawnPatternVerticalStraightLineRandom();
						this.SpawnPatternVerticalStraightLineRandom();
						break;
					case 4:
						this.SpawnPatternRotateRandom();
						this.SpawnPatternRotateRandom();
						break;
					case 5:
						this.SpawnPatternHorizontalStraightTriangle();
						this.SpawnPatternVerticalStraightTriangle();
						break;
					case 6:
						this.SpawnPatternHurricane4();
						break;
					case 7:
						this.SpawnPatternHurricane6();
						break;
					case 8:
						this.SpawnPatternHurricane12();
						break;
					case 9:
						this.SpawnPatternDirection3();
						break;
					}
				}
			}
			yield return wait;
		}
		yield break;
	}

	/// <summary>
	/// Ordinary spawner. It does nothing unless the game has started, then reads the wave once to
	/// pick a cap and an interval. For example, normal mode wave 3 allows up to 100 enemies at one
	/// per 0.1 s, and wave 6 onward allows 150 at 0.08 s. Each pass waits, spawns one enemy at a
	/// random ring point, honours a pending pause, then blocks while too many enemies are tracked.
	/// The restart in SpawnBossCorou is what picks up a later wave's values.
	/// </summary>
	private IEnumerator StartSpawnCorou()
	{
		if (!GameManager.Instance.isGameStart)
		{
			yield break;
		}
		int waveNum = GameManager.Instance.WaveNum;
		int maxEnemyCount = 150;
		WaitForSeconds wait;
		switch (GameManager.Instance.gameMode)
		{
		case EGAMEMODE.NORMALMODE:
			if (waveNum == 1)
			{
				maxEnemyCount = 80;
				wait = new WaitForSeconds(0.15f);
			}
			else if (waveNum == 2)
			{
				maxEnemyCount = 90;
				wait = new WaitForSeconds(0.12f);
			}
			else if (waveNum == 3)
			{
				maxEnemyCount = 100;
				wait = new WaitForSeconds(0.1f);
			}
			else if (waveNum == 4)
			{
				maxEnemyCount = 120;
				wait = new WaitForSeconds(0.09f);
			}
			else if (waveNum == 5)
			{
				maxEnemyCount = 135;
				wait = new WaitForSeconds(0.08f);
			}
			else
			{
				maxEnemyCount = 150;
				wait = new WaitForSeconds(0.08f);
			}
			break;
		case EGAMEMODE.INFINITYMODE:
			maxEnemyCount = 150;
			wait = new WaitForSeconds(0.08f);
			break;
		default:
			wait = new WaitForSeconds(0.08f);
			break;
		}
		UnityEngine.Debug.Log("StartSpawn Restart");
		for (;;)
		{
			yield return wait;
			// The int upper bound is excluded, so every index from 0 to 119 is possible.
			int posIndex = UnityEngine.Random.Range(0, this.randomPos.Count);
			GameObject newobj;
			if (ObjectPoolManager.TryGetNextObject("Enemy", this.randomPos[posIndex], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;
				Enemy enemy = newobj.GetComponent<Enemy>();
				enemy.StartMove();
				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				this.SetHpZZolEnemy(enemyHealth);
				this.AddSpawnEnemy(enemyHealth);
			}
			if (this.spawnPause)
			{
				this.spawnPause = false;
				yield return this.pauseStop;
			}
			// Formation enemies sit in the same set, so adding patternEnemySpawnCount applies the
			// cap to ordinary enemies alone. With a cap of 100 and 20 formation enemies alive,
			// spawning resumes once the set holds 120 or fewer. The check runs after a spawn, so
			// the set can go one past that limit before the loop waits.
			yield return new WaitUntil(() => this.enemyHealthSet.Count <= maxEnemyCount + this.patternEnemySpawnCount);
		}
		yield break;
	}

	/// <summary>
	/// Hit points for ordinary and formation enemies. Normal mode gives 10 per wave, so wave 4
	/// gives 40. Infinity mode raises the per-wave amount by 20 every 10 waves through integer
	/// division, then adds a flat 200. For example, wave 15 gives tier 2, so 40 per wave: 15 * 40 +
	/// 200 = 800. Other modes leave the enemy's HP untouched.
	/// </summary>
	private void SetHpZZolEnemy(EnemyHealth enemyHealth)
	{
		switch (GameManager.Instance.gameMode)
		{
		case EGAMEMODE.NORMALMODE:
			enemyHealth.SetHp(GameManager.Instance.WaveNum * 10);
			break;
		case EGAMEMODE.INFINITYMODE:
		{
			int tier = GameManager.Instance.WaveNum / 10 + 1;
			int hpPerWave = tier * 20;
			enemyHealth.SetHp(GameManager.Instance.WaveNum * hpPerWave + 200);
			break;
		}
		}
	}

	/// <summary>
	/// Starts the boss sequence; EnemyDieCountADD calls it when a wave reaches 70 kills.
	/// </summary>
	public void SpawnBoss()
	{
		base.StartCoroutine(this.SpawnBossCorou());
	}

	/// <summary>
	/// Waves that are a multiple of this value get a unique boss: 20 in normal mode, 5 in infinity
	/// mode.
	/// </summary>
	public int UniqueBossIntervalCount { get; private set; }

	/// <summary>
	/// Chooses and runs a boss for the current wave, waits for it to die, then tidies up and
	/// reports through GameManager.BossEnd. waveNum is captured at the start, so the unique-boss
	/// test at the end uses the boss's own wave. If the pool returns no boss object, the coroutine
	/// ends without calling BossEnd.
	/// </summary>
	private IEnumerator SpawnBossCorou()
	{
		int waveNum = GameManager.Instance.WaveNum;
		switch (GameManager.Instance.gameMode)
		{
		case EGAMEMODE.NORMALMODE:
			this.UniqueBossIntervalCount = 20;
			break;
		case EGAMEMODE.INFINITYMODE:
			this.UniqueBossIntervalCount = 5;
			break;
		}
		string poolName = string.Empty;
		// For example, in normal mode wave 40 gives 40 % 20 == 0, a unique boss, while wave 41
		// gets a regular EnemyBoss.
		if (waveNum % this.UniqueBossIntervalCount == 0)
		{
			switch (GameManager.Instance.gameMode)
			{
			case EGAMEMODE.NORMALMODE:
				poolName = "UniqueBoss";
				break;
			case EGAMEMODE.INFINITYMODE:
			{
				// The float range can return 100 and the tests use <=, so the split is about 30%
				// UniqueBoss, 35% UniqueSnake and 35% UniqueCharger.
				float roll = UnityEngine.Random.Range(0f, 100f);
				if (roll <= 30f)
				{
					poolName = "UniqueBoss";
				}
				else if (roll <= 65f)
				{
					poolName = "UniqueSnake";
				}
				else
				{
					poolName = "UniqueCharger";
				}
				break;
			}
			}
			this.isSpawnUniqueBoss = true;
		}
		else
		{
			this.isSpawnUniqueBoss = false;
			poolName = "EnemyBoss";
		}
		GameObject newobj;
		// Every boss appears 3 units above ring index 0, the topmost ring point.
		if (ObjectPoolManager.TryGetNextObject(poolName, this.randomPos[0] + new Vector3(0f, 3f, 0f), Quaternion.identity, out newobj))
		{
			newobj.transform.localScale = Vector3.one;
			Enemy enemy = newobj.GetComponent<Enemy>();
			EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
			if (this.isSpawnUniqueBoss)
			{
				// Clears the field and stops only the ordinary spawn loop; formations, the pattern
				// timer and this coroutine continue.
				this.AllEnemyDisppear(false);
				UIManager.Instance.WARNINGOn();
				if (GameManager.Instance.gameMode == EGAMEMODE.INFINITYMODE)
				{
					// Only infinity mode tracks the unique boss in enemyHealthSet. In normal mode
					// it stays out of the set, so the clear-out methods do not touch it.
					this.AddSpawnEnemy(enemyHealth);
				}
				yield return new WaitForSeconds(2f);
				if (PlayerInfo.Instance.myData.isMusicOn)
				{
					BGMManager.Instance.CrossFadeBGM("chaos", 0.5f);
					BGMManager.Instance.masterVolume = 1f;
				}
				if (poolName == "UniqueSnake")
				{
					enemy.moveSpeed = 3f;
				}
				else
				{
					enemy.moveSpeed = 1.3f;
				}
				// A normal-mode unique boss gets 2000 HP per wave, for example 40000 on wave 20.
				// Infinity mode multiplies the ordinary-enemy formula by 200: wave 5 gives (5 * 20
				// + 200) * 200 = 60000.
				switch (GameManager.Instance.gameMode)
				{
				case EGAMEMODE.NORMALMODE:
					enemyHealth.SetHp(GameManager.Instance.WaveNum * 250 * 8);
					break;
				case EGAMEMODE.INFINITYMODE:
				{
					int tier = GameManager.Instance.WaveNum / 10 + 1;
					int hpPerWave = tier * 20;
					enemyHealth.SetHp((GameManager.Instance.WaveNum * hpPerWave + 200) * 25 * 8);
					break;
				}
				}
				this.uniqueBossEnemyHealth = enemyHealth;
				// Moves the boss to y = 7.45 over 3 s on a linear curve. The 5.5 s wait covers the
				// tween plus a pause before the boss starts normal movement and ordinary spawning
				// resumes.
				enemy.transform.DOMoveY(7.45f, 3f, false).SetEase(Ease.Linear);
				AudioManager.Instance.PlaySFX("boss_spawn");
				yield return new WaitForSeconds(5.5f);
				enemy.StartMove();
				// Restarted by name so AllEnemyDisppear(false) can stop it again later; the new
				// run reads the current wave's cap and interval.
				base.StartCoroutine("StartSpawnCorou");
			}
			else
			{
				this.AddSpawnEnemy(enemyHealth);
				// Regular boss speed starts at 1.1, rises 0.1 per wave and is capped at 1.8: 1.4
				// on wave 3, 1.8 from wave 7 on. HP is 250 per wave in normal mode, or 25 times
				// the ordinary infinity formula.
				enemy.moveSpeed = Mathf.Min(1.1f + (int)GameManager.Instance.WaveNum * 0.1f, 1.8f);
				switch (GameManager.Instance.gameMode)
				{
				case EGAMEMODE.NORMALMODE:
					enemyHealth.SetHp(GameManager.Instance.WaveNum * 250);
					break;
				case EGAMEMODE.INFINITYMODE:
				{
					int tier = GameManager.Instance.WaveNum / 10 + 1;
					int hpPerWave = tier * 20;
					enemyHealth.SetHp((GameManager.Instance.WaveNum * hpPerWave + 200) * 25);
					break;
				}
				}
				enemy.StartMove();
			}
			// Polled every frame until the boss reports death. If this coroutine is stopped first,
			// by SpawnStop or AllEnemyDisppear(true), none of the clean-up below runs.
			yield return new WaitUntil(() => enemy.isDie == true);
			GameManager.Instance.myPlanet.isTriggerStay = false;
			if (this.uniqueBossEnemyHealth)
			{
				this.uniqueBossEnemyHealth = null;
			}
			// In normal mode, a unique boss ends the run: every coroutine stops and isGameStart is
			// cleared. After a regular boss, or any boss in infinity mode, the field is cleared
			// and waving resumes. dieEnemyCount returns to 0 either way, so the next 70 kills
			// trigger the next boss.
			if (GameManager.Instance.isGameStart)
			{
				switch (GameManager.Instance.gameMode)
				{
				case EGAMEMODE.NORMALMODE:
					if (waveNum % this.UniqueBossIntervalCount == 0)
					{
						this.AllEnemyDisppear(true);
						GameManager.Instance.isGameStart = false;
					}
					else
					{
						this.EnemyAllDisappear();
						this.isWaving = true;
					}
					this.dieEnemyCount = 0;
					break;
				case EGAMEMODE.INFINITYMODE:
					this.EnemyAllDisappear();
					this.isWaving = true;
					this.dieEnemyCount = 0;
					break;
				}
				GameManager.Instance.BossEnd();
			}
		}
		yield break;
	}

	/// <summary>
	/// Kill counter and boss trigger. Each kill adds one. When waving and the count reaches 70,
	/// isWaving is cleared first, so SpawnBoss runs only once. While the boss is up, the count is
	/// held at 70. With isKill false, the increment is skipped but both checks still run.
	/// </summary>
	private void EnemyDieCountADD(bool isKill = true)
	{
		if (isKill)
		{
			this.dieEnemyCount++;
		}
		if (this.isWaving && this.dieEnemyCount >= 70)
		{
			this.isWaving = false;
			this.SpawnBoss();
		}
		if (!this.isWaving && this.dieEnemyCount >= 70)
		{
			this.dieEnemyCount = 70;
		}
	}

	/// <summary>
	/// Each enemy is tracked at most once, so a repeat call for an object already in the set
	/// changes nothing.
	/// </summary>
	private void AddSpawnEnemy(EnemyHealth eh)
	{
		if (!this.enemyHealthSet.Contains(eh))
		{
			this.enemyHealthSet.Add(eh);
		}
	}

	/// <summary>
	/// Counterpart to AddSpawnEnemy. The formation count drops for any TYPE_04 enemy, even one no
	/// longer in the set. The kill is counted before removal, so this enemy can still be listed
	/// when the boss starts.
	/// </summary>
	public void RemoveSpawnEnemy(EnemyHealth eh, bool isKill = true)
	{
		if (eh.enemy.myEnemyType == EENEMYTYPE.TYPE_04)
		{
			this.patternEnemySpawnCount--;
		}
		this.EnemyDieCountADD(isKill);
		if (this.enemyHealthSet.Contains(eh))
		{
			this.enemyHealthSet.Remove(eh);
		}
	}

	/// <summary>
	/// The 120 ring spawn points built in Awake, indexed by angle as described there.
	/// </summary>
	private List<Vector3> randomPos;

	private WaitForSeconds wait;

	/// <summary>
	/// Kills this wave, compared against 70 in EnemyDieCountADD; reset by SpawnStart and after each
	/// boss.
	/// </summary>
	public int dieEnemyCount;

	/// <summary>
	/// Live TYPE_04 formation enemies: raised on every formation spawn, lowered on removal or
	/// clear-out, and added to the ordinary cap in StartSpawnCorou.
	/// </summary>
	public int patternEnemySpawnCount;

	/// <summary>
	/// Length of the next one-off pause in StartSpawnCorou, set by EnemySpawnPause.
	/// </summary>
	private WaitForSeconds pauseStop;

	/// <summary>
	/// Set by EnemySpawnPause and cleared by StartSpawnCorou when it takes the pause.
	/// </summary>
	private bool spawnPause;

	/// <summary>
	/// Every enemy the spawner currently tracks, ordinary and formation alike; its size drives the
	/// spawn cap.
	/// </summary>
	private HashSet<EnemyHealth> enemyHealthSet = new HashSet<EnemyHealth>();

	private int spanwlimitCount = 10;

	/// <summary>
	/// True while kills count toward the next boss; false from the seventieth kill until the boss
	/// dies.
	/// </summary>
	private bool isWaving = true;

	/// <summary>
	/// Whether the most recent boss chosen by SpawnBossCorou is a unique one.
	/// </summary>
	[HideInInspector]
	public bool isSpawnUniqueBoss;

	/// <summary>
	/// Health of the unique boss from the moment its HP is set until it dies; null otherwise.
	/// </summary>
	[HideInInspector]
	public EnemyHealth uniqueBossEnemyHealth;

	/// <summary>
	/// Filled by Awake with six unit directions 60 degrees apart, starting straight up; used by the
	/// six-way spiral.
	/// </summary>
	[SerializeField]
	private List<Vector3> angle6Dir = new List<Vector3>();

	/// <summary>
	/// Filled by Awake with twelve unit directions 30 degrees apart, starting straight up; used by
	/// the twelve-way spiral.
	/// </summary>
	[SerializeField]
	private List<Vector3> angle12Dir = new List<Vector3>();

	/// <summary>
	/// Filled by Awake with the three aimed directions at 80, 90 and 100 degrees.
	/// </summary>
	[SerializeField]
	private List<Vector3> angleInterval10 = new List<Vector3>();
}
