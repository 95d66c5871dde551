/*
 * Drives one enemy. On enable it resets its pause, slow and death flags, then picks a sprite and
 * speed by type, and bosses get one of three random sprite-and-collider sets. A Start method picks
 * the movement coroutine: homing on the planet, straight, rotating or zig-zag. Every mover scales
 * its step by moveSpeed × slowRatio, and the gameplay movers idle while isMovePause is set. Shove
 * and Emp set that pause and clear it later through a delayed ReMove call. Preview methods loop
 * demo paths around fixed points, and an off-camera check hands far-off enemies to EnemyHealth.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// Cached in Awake and hides the inherited property; all movement here goes through it.
	/// </summary>
	[HideInInspector]	public Transform transform;
	[HideInInspector]	public Collider2D collider2D;
						public EnemyHealth enemyHealth;

	public bool isDie		{ get; set;	}
	public bool moveStart;
	[HideInInspector]	public Transform modelTrans;
	public bool		pushStiff;

	/// <summary>
	/// Set by Shove and Emp and cleared only by ReMove or OnEnable; while true, the pause-aware
	/// coroutines skip moving each frame.
	/// </summary>
	private bool	isMovePause;
	
	public bool 	isBoss;
	[SerializeField] SpriteRenderer spriteRenderer;

	[SerializeField] Sprite typeBossSprite01;
	[SerializeField] Sprite typeBossSprite02;
	[SerializeField] Sprite typeBossSprite03;

	[SerializeField] GameObject bossCollider01;
	[SerializeField] GameObject bossCollider02;
	[SerializeField] GameObject bossCollider03;

	[SerializeField] Sprite type01Sprite;
	[SerializeField] Sprite type02Sprite;
	[SerializeField] Sprite type03Sprite;
	[SerializeField] Sprite type04Sprite;
	[SerializeField] Sprite type05Sprite;

	public Transform targetTrans;
	public float moveSpeed = 2f;

	/// <summary>
	/// Any value except UNIQUEBOSS is overwritten in OnEnable to TYPE_01 or TYPE_BOSS by isBoss, so
	/// other types must be applied afterwards with ChangeEnemyType.
	/// </summary>
	public EENEMYTYPE myEnemyType = EENEMYTYPE.TYPE_01;

	void Awake()
	{
		transform 		= GetComponent<Transform>	() ;
		// May be null if there is no child named Model; most uses below check for that.
		modelTrans 		= transform.FindChild("Model");
		collider2D 		= GetComponentInChildren<Collider2D>	();

		enemyHealth 	= GetComponent<EnemyHealth>	();
	}

	void OnEnable()
	{
		moveStart = false;
		// Kills any DOTween tween left on this transform from a previous life, such as a shove
		// still running when the object was disabled.
		transform.DOKill();

		slowRatio 		= 1f;
		isDie 			= false;
		isMovePause 	= false;

		if (collider2D)
			collider2D.enabled = true;

		// UNIQUEBOSS keeps its type, sprite, speed and colliders as they are.
		if( myEnemyType != EENEMYTYPE.UNIQUEBOSS )
		{
			if( !isBoss )		
				myEnemyType = EENEMYTYPE.TYPE_01;
			else
				myEnemyType = EENEMYTYPE.TYPE_BOSS;
	
			// Only TYPE_01 or TYPE_BOSS can be reached here, since the type was just set.
			switch( myEnemyType )
			{
    			case EENEMYTYPE.TYPE_01:
    				spriteRenderer.sprite = type01Sprite;
    				// Speed grows by 0.1 per wave up to a cap: wave 3 gives 1.8 + 0.3 = 2.1, and
    				// wave 7 or later gives 2.5.
    				moveSpeed		= Mathf.Min( 1.8f + ((int)GameManager.Instance.WaveNum * 0.1f), 2.5f );
    				break;
    
    			case EENEMYTYPE.TYPE_02:
    				spriteRenderer.sprite = type02Sprite;
    				moveSpeed		= Mathf.Min( 1.5f + ((int)GameManager.Instance.WaveNum * 0.1f), 2.2f );
    				break;
    
    			case EENEMYTYPE.TYPE_03:
    				spriteRenderer.sprite = type03Sprite;
    				moveSpeed		= Mathf.Min( 2.5f + ((int)GameManager.Instance.WaveNum * 0.1f), 3.2f );
    				break;
    
    			case EENEMYTYPE.TYPE_04:
    				spriteRenderer.sprite = type04Sprite;
    				// The base already equals the cap, so this speed is 2.5 for any non-negative
    				// wave.
    				moveSpeed		= Mathf.Min( 2.5f + ((int)GameManager.Instance.WaveNum * 0.1f), 2.5f );
    				break;
    
    			case EENEMYTYPE.TYPE_BOSS:
    
    				// The int overload of Random.Range excludes the maximum, so 0, 1 and 2 are
    				// equally likely and exactly one boss collider ends up active.
    				switch( Random.Range( 0, 3 ) )
    				{
    					case 0:
    						spriteRenderer.sprite = typeBossSprite01;
    						bossCollider01.SetActive( true );
    						bossCollider02.SetActive( false );
    						bossCollider03.SetActive( false );
    						break;
    					
    					case 1:
    						spriteRenderer.sprite = typeBossSprite02;
    						bossCollider01.SetActive( false );
    						bossCollider02.SetActive( true );
    						bossCollider03.SetActive( false );
    						break;
    						
    					case 2:
    						spriteRenderer.sprite = typeBossSprite03;
    						bossCollider01.SetActive( false );
    						bossCollider02.SetActive( false );
    						bossCollider03.SetActive( true );
    						break;
    				}
    				
    				break;
    		}
		}
	}
	
	/// <summary>
	/// Same sprite and speed rules as OnEnable, used to set a type after enabling; TYPE_BOSS
	/// re-rolls the boss variant, and UNIQUEBOSS only stores the type.
	/// </summary>
	public void ChangeEnemyType( EENEMYTYPE enemyType )
	{
		myEnemyType = enemyType;

		switch( enemyType )
		{
			case EENEMYTYPE.TYPE_01:
				spriteRenderer.sprite = type01Sprite;
				moveSpeed = Mathf.Min( 1.8f + ((int)GameManager.Instance.WaveNum * 0.1f), 2.5f );
				break;

			case EENEMYTYPE.TYPE_02:
				spriteRenderer.sprite = type02Sprite;
				moveSpeed = Mathf.Min( 1.5f + ((int)GameManager.Instance.WaveNum * 0.1f), 2.2f );
				break;

			case EENEMYTYPE.TYPE_03:
				spriteRenderer.sprite = type03Sprite;
				moveSpeed = Mathf.Min( 2.5f + ((int)GameManager.Instance.WaveNum * 0.1f), 3.2f );
				break;

			case EENEMYTYPE.TYPE_04:
				spriteRenderer.sprite = type04Sprite;
				moveSpeed = Mathf.Min( 2.5f + ((int)GameManager.Instance.WaveNum * 0.1f), 2.5f );
				break;

			case EENEMYTYPE.TYPE_BOSS:

				switch( Random.Range( 0, 3 ) )
				{
					case 0:
						spriteRenderer.sprite = typeBossSprite01;
						bossCollider01.SetActive( true );
						bossCollider02.SetActive( false );
						bossCollider03.SetActive( false );
						break;
					
					case 1:
						spriteRenderer.sprite = typeBossSprite02;
						bossCollider01.SetActive( false );
						bossCollider02.SetActive( true );
						bossCollider03.SetActive( false );
						break;
						
					case 2:
						spriteRenderer.sprite = typeBossSprite03;
						bossCollider01.SetActive( false );
						bossCollider02.SetActive( false );
						bossCollider03.SetActive( true );
						break;
				}
				break;
		}
	}

	public void SetMoveSpeed( float movePerSec = 1f )
	{
		moveSpeed = movePerSec;
	}

	/// <summary>
	/// Aims toward the world origin and starts MoveCorou by name; unlike the other starters it
	/// neither stops running coroutines nor starts the off-camera check.
	/// </summary>
	public void StartMove()
	{
		Vector3 dir = -transform.position;
		dir.Normalize();
		moveDir = dir;

		if( modelTrans )		modelTrans.up = dir;

		moveStart = true;
		StartCoroutine( "MoveCorou" );
	}

	void Update()
	{
		// if test Code
		if( Input.GetKeyDown( KeyCode.N ) )
		{
			StartMove();
		}
	}

	/// <summary>
	/// Shared by the movers: the zig-zags flip its components, and the one-argument Shove pushes
	/// along its reverse.
	/// </summary>
	[SerializeField] Vector3 moveDir = Vector3.zero;

	public void StartMoveStraight( Vector3 dir )
	{
		StopAllCoroutines();

		moveDir = dir.normalized;

		if( modelTrans )		modelTrans.up = moveDir;

		// Coroutines cannot be started on an inactive object, so the direction is stored but no
		// movement starts.
		if( gameObject.activeSelf )
		{
			StartCoroutine( CheckOutSideCamera() );
			StartCoroutine( MoveStraightCorou() );
		}
	}

	public void StartMoveRotate( Vector3 dir, bool rotateCW, float waitDuration, float rotPerSec )
	{
		StopAllCoroutines();

		moveDir = dir.normalized;

		if( modelTrans )		modelTrans.up = moveDir;

		if( gameObject.activeSelf )
		{
			StartCoroutine( CheckOutSideCamera() );
			StartCoroutine( MoveRotateCorou( rotateCW, waitDuration, rotPerSec ) );
		}
	}


	public void StartMoveZigZagVertical( bool isDown )
	{
		StopAllCoroutines();

		// About (0.82, ±0.57). Its x flips every 0.8 s, so net travel is along y, downward when
		// isDown, while weaving sideways.
		if( isDown )	moveDir = new Vector3( 1f, -0.7f, 0f ).normalized;
		else			moveDir = new Vector3( 1f, 0.7f , 0f ).normalized;

		if( modelTrans )		modelTrans.up = moveDir;

		if( gameObject.activeSelf )
		{
			StartCoroutine( CheckOutSideCamera() );
			StartCoroutine( MoveZigZagVerticalCorou() );
		}
	}

	public void StartMoveZigZagHorizontal( bool isRight )
	{
		StopAllCoroutines();

		// Mirror of the vertical case: y flips every 0.8 s, so net travel is along x, rightward
		// when isRight.
		if( isRight ) 	moveDir = new Vector3( 0.7f, -1f, 0f ).normalized;
		else			moveDir = new Vector3( -0.7f, -1f , 0f ).normalized;

		if( modelTrans )		modelTrans.up = moveDir;

		if( gameObject.activeSelf )
		{
			StartCoroutine( CheckOutSideCamera() );
			StartCoroutine( MoveZigZagHorizontalCorou() );
		}
	}


	/// <summary>
	/// Moves along the model's up axis. After waitTime it spins the model at rotPerSec degrees per
	/// second for about 2 s, so the path curves by roughly 2 × rotPerSec degrees; 90 gives about a
	/// half turn.
	/// </summary>
	IEnumerator MoveRotateCorou( bool rotateCW, float waitTime, float rotPerSec )
	{
		float totalTime = 0f;

		float rotValue = 0f;

		if( rotateCW )		rotValue = Random.Range( -310f, -420f );
		else				rotValue = Random.Range(  310f,  420f );

		float startModelRotateZ = modelTrans.rotation.eulerAngles.z;
		float targetModelRotateZ = startModelRotateZ + rotValue;
		Quaternion targetRot = Quaternion.Euler( 0f, 0f, targetModelRotateZ );

		float rotTotalTime = 0f;
		float rotDuration = 2f;

		while( true )
		{
			// Paused frames add no time, so the wait and the spin both hold while paused.
			if( isMovePause )	{ yield return null; continue; }
			totalTime += Time.deltaTime;

			if( totalTime >= waitTime && rotTotalTime < rotDuration )
			{
				rotTotalTime += Time.deltaTime;
				if( rotateCW )		modelTrans.Rotate( 0f, 0f, -rotPerSec * Time.deltaTime );
				else				modelTrans.Rotate( 0f, 0f, rotPerSec * Time.deltaTime );
			}

			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;
			// Uses modelTrans.up, not moveDir, so the heading follows the spin.
			transform.Translate( modelTrans.up * nowMoveDelta, Space.World );
			yield return null;
		}
	}


	IEnumerator MoveStraightCorou()
	{
		while( true )
		{
			if( isMovePause )	{ yield return null; continue; }
			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;
			transform.Translate( moveDir * nowMoveDelta, Space.World );
			yield return null;
		}
	}


	IEnumerator MoveZigZagVerticalCorou()
	{
		float totalTime = 0f;
		float intervalTime = 0.8f;

		while( true )
		{
			if( isMovePause )	{ yield return null; continue; }
			totalTime += Time.deltaTime;

			if( totalTime >= intervalTime )
			{
				// Subtracting keeps the leftover time, so flips stay on a 0.8 s grid despite
				// uneven frames: 0.83 becomes 0.03.
				totalTime -= intervalTime;
				moveDir.x *= -1f;

				if( modelTrans )		modelTrans.up = moveDir;
			}

			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;
			transform.Translate( moveDir * nowMoveDelta, Space.World );
			yield return null;
		}
	}

	IEnumerator MoveZigZagHorizontalCorou()
	{
		float totalTime = 0f;
		float intervalTime = 0.8f;

		while( true )
		{
			if( isMovePause )	{ yield return null; continue; }
			totalTime += Time.deltaTime;

			if( totalTime >= intervalTime )
			{
				totalTime -= intervalTime;
				moveDir.y *= -1f;

				if( modelTrans )		modelTrans.up = moveDir;
			}

			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;
			transform.Translate( moveDir * nowMoveDelta, Space.World );
			yield return null;
		}
	}


	public void StopMove()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// In preview, pushes straight up by dist without setting the pause. In play, bosses are
	/// ignored and others are pushed back against moveDir. SetRelative makes the target an offset
	/// reached over 0.5 s, and ReMove runs stopTime seconds after the tween ends.
	/// </summary>
	public void Shove( float dist = 1f, float stopTime = 0f )
	{
		if( enemyHealth.isPreview )
		{
			transform.DOMove( Vector3.up * dist, 0.5f ).SetRelative().SetEase( Ease.OutCubic ).OnComplete( () => Invoke( "ReMove", stopTime ) );
		}
		else
		{
			if( isBoss )		return;

			isMovePause = true;
			transform.DOMove( -moveDir * dist, 0.5f ).SetRelative().SetEase( Ease.OutCubic ).OnComplete( () => Invoke( "ReMove", stopTime ) );
		}
	}
	/// <summary>
	/// The parameter shadows the field. The push covers 80–100% of dist, so dist 2 moves 1.6 to 2
	/// units; bosses are ignored and there is no preview branch.
	/// </summary>
	public void Shove( Vector3 moveDir, float dist = 1f, float stopTime = 0f )
	{
		if( isBoss )		return;

		isMovePause = true;
		transform.DOMove( moveDir * dist * Random.Range( 0.8f, 1f ), 0.5f ).SetRelative().SetEase( Ease.OutCubic ).OnComplete( () => Invoke( "ReMove", stopTime ) );
	}

	void ReMove()
	{
		isMovePause = false;
	}

	/// <summary>
	/// Cancels any pending ReMove before scheduling a new one, so the resume timer restarts at time
	/// seconds.
	/// </summary>
	public void Emp( float time )
	{
		isMovePause = true;
		if( IsInvoking( "ReMove" ) )	CancelInvoke( "ReMove" );
		Invoke( "ReMove", time );
	}

	/// <summary>
	/// Homes on the planet, recomputing direction and distance every frame.
	/// </summary>
	IEnumerator MoveCorou()
	{
		EnemyHead enemyHead = GetComponent<EnemyHead>();

		int count = 0;

		targetTrans = GameManager.Instance.myPlanet.transform;

		while( true )
		{
			// 멈춰야 합니다.
			if( isMovePause )
			{
				yield return null;
				continue;
			}

			yield return null;

			// Stores the pre-step position for EnemyHead before moving, and TailMove follows the
			// step.
			if( enemyHead != null )	enemyHead.prevPos = transform.position;

			moveDir = targetTrans.position - transform.position;
			float dist = moveDir.magnitude;

			moveDir.Normalize();

			if( isBoss )
			{
				// Bosses turn gradually, moving a deltaTime fraction of the way each frame, about
				// 1/60 at 60 fps.
				if( modelTrans )		modelTrans.up = Vector3.Lerp( modelTrans.up, moveDir, Time.deltaTime );
			}
			else
			{		
				count ++;
				// Non-bosses snap to face the target every second step.
				if( count % 2 == 0 )
				{
					count = 0;
					if( modelTrans )		modelTrans.up = moveDir;
				}
			}

			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;
			// Clamps the step so it never overshoots: 0.03 away with a 0.05 step moves only 0.03.
			if( dist < nowMoveDelta )
				transform.Translate( moveDir * dist, Space.World );
			else
				transform.Translate( moveDir * nowMoveDelta, Space.World );	

			if( enemyHead != null )	enemyHead.TailMove();

			// When pushStiff is set, movement holds 0.06 s after the step and the flag clears;
			// bosses skip this.
			if( pushStiff && !isBoss )
			{	
				yield return new WaitForSeconds( 0.06f );
				pushStiff = false;		
			}
		}
	}

	/// <summary>
	/// Multiplies every mover's step, so 0.5 halves the speed. Bosses ignore SlowOn and SlowOff,
	/// and OnEnable resets it to 1.
	/// </summary>
	float slowRatio = 1f;

	public void SlowOn( float slowRatio )
	{
		if( isBoss )	return;

		this.slowRatio = slowRatio;
	}

	public void SlowOff()
	{
		if( isBoss )	return;
			
		slowRatio = 1f;
	}


	/// <summary>
	/// Resets to the local origin facing down, then loops the horizontal demo path.
	/// </summary>
	public void StartPreviewMove()
	{
		StopAllCoroutines();

		transform.localPosition = Vector3.zero;
		if( modelTrans )		modelTrans.up = Vector3.down;

		StartCoroutine( "PreviewMoveCorou" );
	}

	public void StartPreviewMoveVertical()
	{
		StopAllCoroutines();

		transform.localPosition = Vector3.zero;
		if( modelTrans )		modelTrans.up = Vector3.down;

		StartCoroutine( "PreviewMoveCorouVertical" );
	}

	/// <summary>
	/// Returns to the local origin and starts PreviewStopMove, which walks the enemy back there if
	/// something, such as a preview Shove, displaces it.
	/// </summary>
	public void StopPreviewMove()
	{
		StopAllCoroutines();

		transform.localPosition = Vector3.zero;
		modelTrans.up = Vector3.down;

		StartCoroutine( "PreviewStopMove" );
	}


	/// <summary>
	/// Steps back toward the local origin at move speed while facing the way it goes. On the final
	/// short step it snaps to exactly zero and faces down.
	/// </summary>
	IEnumerator PreviewStopMove()
	{
		WaitForFixedUpdate wait = new WaitForFixedUpdate();

		while( true )
		{
			if( transform.localPosition != Vector3.zero )
			{
				float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;

				Vector3 dir = -transform.localPosition.normalized;
				if( transform.localPosition.magnitude < nowMoveDelta )
				{
					transform.Translate( dir * transform.localPosition.magnitude, Space.World );
					transform.localPosition = Vector3.zero;
					if( modelTrans )		modelTrans.up = Vector3.down;
				}
				else
				{
					transform.Translate( dir * nowMoveDelta, Space.World );
					if( modelTrans )		modelTrans.up = dir;
				}
			}
		
			yield return null;
		}
	}


	/// <summary>
	/// Bounces at world x 5 between y 1.07 and about -0.2, steering at the current target each
	/// frame. It turns only after passing the target's y, so it can overshoot by up to one step.
	/// Unlike the horizontal path, it does not check the pause.
	/// </summary>
	IEnumerator PreviewMoveCorouVertical()
	{
		bool moveUp = false;
		Vector3 targetUpPos = new Vector3( 5f, 1.07f, 0f );
		Vector3 targetDownPos = new Vector3( 5f, -0.19999993f, 0f );

		while( true )
		{
			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;

			if( moveUp )
			{
				Vector3 dir = targetUpPos - transform.position;
					dir.Normalize();
					
					if( modelTrans )		modelTrans.up = dir;

				transform.Translate( dir * nowMoveDelta, Space.World );

				if( transform.position.y > targetUpPos.y )
					moveUp = !moveUp;
			}
			else
			{
				Vector3 dir = targetDownPos - transform.position;
				dir.Normalize();

				if( modelTrans )		modelTrans.up = dir;

				transform.Translate( dir * nowMoveDelta, Space.World );

				if( transform.position.y < targetDownPos.y )
					moveUp = !moveUp;
			}
		
			yield return null;
		}
	}

	/// <summary>
	/// Bounces along y 1.07 between world x 3 and x 7, turning only after passing each end.
	/// </summary>
	IEnumerator PreviewMoveCorou()
	{
		bool moveRight = true;
		Vector3 targetRightPos = new Vector3( 7f, 1.07f, 0f );
		Vector3 targetLeftPos = new Vector3( 3f, 1.07f, 0f );

		while( true )
		{
			// 멈춰야 합니다.
			if( isMovePause )
			{
				yield return null;
				continue;
			}

			float nowMoveDelta = moveSpeed * slowRatio * Time.deltaTime;

			if( moveRight )
			{
				Vector3 dir = targetRightPos - transform.position;
					dir.Normalize();

					if( modelTrans )		modelTrans.up = dir;

				transform.Translate( dir * nowMoveDelta, Space.World );

				if( transform.position.x > targetRightPos.x )
					moveRight = !moveRight;
			}
			else
			{
				Vector3 dir = targetLeftPos - transform.position;
				dir.Normalize();

				if( modelTrans )		modelTrans.up = dir;

				transform.Translate( dir * nowMoveDelta, Space.World );

				if( transform.position.x < targetLeftPos.x )
					moveRight = !moveRight;
			}

			yield return null;
		}
	}


	/// <summary>
	/// Every 0.3 s it projects the position to screen pixels. Beyond 200 px past any screen edge,
	/// EnemyHealth.JustDisppear(true) is called and the check ends.
	/// </summary>
	IEnumerator CheckOutSideCamera()
	{
		WaitForSeconds wait = new WaitForSeconds( 0.3f );

		Camera mainCamera = Camera.main;

		while( true )
		{
			Vector3 screenPoint = mainCamera.WorldToScreenPoint( transform.position );

			// On a 1080-pixel-wide screen, x above 1280 or below -200 triggers.
			if( (screenPoint.x < -200f) || (screenPoint.y < -200f ) || (screenPoint.x > mainCamera.pixelWidth + 200) || (screenPoint.y > mainCamera.pixelHeight + 200) )
			{
				enemyHealth.JustDisppear( true );
				yield break;
			}
			
			yield return wait;
		}
	}
}
