/*
 * Drives one self-destructing enemy that turns toward the object tagged Player each frame and
 * walks at enemySpeed. Once it comes within rushDistance it moves at double speed and arms a
 * timer. When its life drops below 1 or the armed timer runs out, it explodes once, guarded by
 * enemyIsDie: it removes its marker icon, awards score, damages a nearby target through bombHit,
 * and destroys itself after destroyTime. While alive, it checks an overlap sphere for bullets and
 * contact. Every second frame it also pins a marker icon to the screen edge in its direction when
 * it is off screen. Start caches the player, the cameras and the spawned icon, which Update relies
 * on.
 */
using System;
using UnityEngine;

[Serializable]
public class enemyControllerYellow : enemyController
{
	/// <summary>
	/// These values are only initial field values; serialized Inspector values replace them on
	/// load, and Update recomputes headFactor and iconOffset for each icon refresh.
	/// </summary>
	public enemyControllerYellow() {
		enemyLife = 1;
		enemySpeed = 1;
		iconOffset = 15;
		headIconMaxScale = 0.7f;
		headFactor = 8;
	}
	
		public float enemySpeed;

		
		private Animation animationTarget;

		private Transform _transform;

		private bool enemyIsDie;

		private PlayerCollision playerCol;

		private GameObject objPlayer;

		private Vector3 distanceToPlayer;

		private Vector3 delta;

		private Vector3 tempVector;

		/// <summary>
		/// Level time at which the armed enemy explodes; it is meaningful only while isBombReady is
		/// true.
		/// </summary>
		private float bombReadyTime;

		/// <summary>
		/// Set on the first entry into rush range and never cleared, so leaving the range does not
		/// disarm the explosion.
		/// </summary>
		private bool isBombReady;

		/// <summary>
		/// Shared by both target kinds in bombHit, so its calls damage at most one player or one
		/// enemy in total.
		/// </summary>
		private bool isHitPlayer;

		public int enemyLife;

		public Transform dieParticleYellow;

		public Transform yellowHitParticle;

		public float rushDistance;

		public float bombReady;

		public float destroyTime;

		public float bombHitRidus;

		public LayerMask ignoreLayers;

		/// <summary>
		/// Radius of the contact sphere, centred 0.45 units above the enemy's position.
		/// </summary>
		public float radius;

		public AudioClip bombSound;

		private Camera mainCamera;

		private Camera GuiCamera;

		private Vector3 enemySPosition;

		private float borderHeadX;

		private float borderHeadY;

		/// <summary>
		/// Screen height divided by width, which is the slope of the screen diagonal through the
		/// centre; it is compared with Krelative to pick the edge the icon sits on.
		/// </summary>
		private float Kcamera;

		private float Krelative;

		public float headOffset;

		public float iconOffset;

		public GameObject headIcon;

		public float headIconMaxScale;

		private int headFactor;

		private GameObject headIconInstance;

		private Transform headIconInstanceTr;

		private MeshRenderer headRender;

		private Transform headIconTr;

		private float sqrScreenDistance;
			public virtual void Start()
	{
		animationTarget = (Animation) gameObject.GetComponentInChildren(typeof( Animation ));
		// PingPong keeps run and rush looping, and ClampForever holds the last frame of bomb until
		// the object is destroyed.
		animationTarget["run"].wrapMode = WrapMode.PingPong;
		animationTarget["rush"].wrapMode = WrapMode.PingPong;
		animationTarget["bomb"].wrapMode = WrapMode.ClampForever;
		animationTarget.Stop();
		objPlayer = GameObject.FindWithTag("Player");
		playerCol = (PlayerCollision) objPlayer.GetComponent(typeof( PlayerCollision ));
		mainCamera = (Camera) GameObject.FindWithTag( "MainCamera" ).GetComponent( typeof( Camera ) );
		GuiCamera = (Camera) GameObject.FindWithTag( "GUICamera" ).GetComponent( typeof( Camera ) );
		_transform = transform;
		enemySPosition = mainCamera.WorldToScreenPoint( _transform.position );
		sqrScreenDistance = new Vector2( enemySPosition.x - mainCamera.pixelWidth / 2, enemySPosition.y - mainCamera.pixelHeight / 2 ).sqrMagnitude;
		Kcamera = (float) mainCamera.pixelHeight / mainCamera.pixelWidth;
		headIconTr = (Transform) headIcon.GetComponent(typeof( Transform ));
		headIconInstance = Spawner.Spawn(headIcon,headIconTr.position,headIconTr.rotation);
		headRender = (MeshRenderer) headIconInstance.GetComponent(typeof( MeshRenderer ));
		headIconInstanceTr = (Transform) headIconInstance.GetComponent(typeof( Transform ));
		distanceToPlayer = Vector3.zero;
		// This overwrites any Inspector value, so the rush range is always 2.5 units.
		rushDistance = 2.5f;
		enemyIsDie = false;
		bombReadyTime = 0;
		isBombReady = false;
		isHitPlayer = false;
	}
	
	public virtual void Update()
	{
		if ( !enemyIsDie )
		{
			distanceToPlayer = objPlayer.transform.position - _transform.position;
			if ( distanceToPlayer.sqrMagnitude <= ( rushDistance * rushDistance ) )
			{
				if ( !isBombReady )
				{
					// The timer starts only on first entry; with bombReady 3 and entry at level
					// time 10, the explosion is due after time 13.
					bombReadyTime = Time.timeSinceLevelLoad + bombReady;
					isBombReady = true;
				}
				_transform.rotation = Quaternion.LookRotation( distanceToPlayer );
				delta = (distanceToPlayer.normalized * (2 * enemySpeed)) * Time.deltaTime;
				animationTarget.CrossFade("rush");
			}
			 else
			{
				_transform.rotation = Quaternion.LookRotation( distanceToPlayer );
				delta = (distanceToPlayer.normalized * enemySpeed) * Time.deltaTime;
				animationTarget.CrossFade("run");
			}
		}
		// Because the enemyIsDie guard is set inside this block, the explosion, score and bombHit
		// happen only once.
		if ( ( ( enemyLife < 1 ) || ( isBombReady && (Time.timeSinceLevelLoad > bombReadyTime) ) ) && !enemyIsDie )
		{
			Spawner.Destroy(headIconInstance);
			enemyIsDie = true;
			animationTarget.CrossFade("bomb");
			// A dead enemy no longer recomputes delta, so zeroing it here keeps the body in place
			// while the bomb animation plays.
			delta = Vector3.zero;
			playerCol.addScore( 5 );
			if (bombSound) AudioSource.PlayClipAtPoint( bombSound, _transform.position, 0.6f );
			bombHit();
			Destroy( gameObject, destroyTime );
		}
		// Movement stays on the ground plane even when the player is higher or lower.
		delta.y = 0;
		_transform.Translate(delta, Space.World);
		// Leaving the square of ±12 on x and z removes the enemy at once and still awards 5 score.
		if ( ( ( (_transform.position.x > 12) || (_transform.position.x < -12) ) || (_transform.position.z > 12) ) || (_transform.position.z < -12) )
		{
			Destroy( gameObject );
			Spawner.Destroy(headIconInstance);
			playerCol.addScore( 5 );
		}
		if ( enemyIsDie ) return;
		// Inverting the mask includes every layer except those in ignoreLayers.
		Collider[] colliders = Physics.OverlapSphere( _transform.position + new Vector3( 0, 0.45f, 0 ), radius, ~ignoreLayers.value );
		Transform particleTransform;
		foreach (Collider hit in colliders)
		{
				if ( hit.gameObject.tag == "bullet" )
				{
					// Each bullet costs 10 life and is despawned, so the same bullet cannot count
					// again next frame.
					paodanHarm();
					particleTransform = (Transform) hit.gameObject.GetComponent(typeof( Transform ));
					Instantiate(yellowHitParticle,particleTransform.position,particleTransform.rotation);
					Spawner.Destroy(hit.gameObject);
				}
				 else if ( hit.gameObject.tag == "Player" )
				{
					// Contact costs 10 life, so with a starting life of 1 the enemy explodes on
					// the next Update, because the death check ran earlier in this frame.
					playerHarm();
				}
				 else if ( hit.gameObject.tag == "tankBox" )
				{
					playerHarm();
				}
		}
		// The icon is refreshed on even frames only, halving the cost of the screen projection.
		if ( headIconInstance != null && ((Time.frameCount % 2) == 0) )
		{
			enemySPosition = mainCamera.WorldToScreenPoint( _transform.position );
			sqrScreenDistance = new Vector2( enemySPosition.x - mainCamera.pixelWidth / 2, enemySPosition.y - mainCamera.pixelHeight / 2 ).sqrMagnitude;
			// For a squared distance from the screen centre of 300000 pixels, headFactor is 5,
			// giving a scale of 0.55 and an iconOffset of 22.5; the cap of 12 gives 0.34 and 12.
			headFactor = Mathf.FloorToInt( sqrScreenDistance / 60000 );
			if ( headFactor > 12 )
			{
				headFactor = 12;
			}
			headIconInstanceTr.localScale = (-headFactor * new Vector3( 0.03f, 0.03f, 0.03f )) + new Vector3( 0.7f, 0.7f, 0.7f );
			iconOffset = (-headFactor * 1.5f) + 30;
			// This is the slope of the line from the screen centre to the enemy; it is used with
			// Kcamera to decide whether that line leaves through the top or bottom edge or through
			// a side edge.
			Krelative = (enemySPosition.y - (mainCamera.pixelHeight / 2)) / (enemySPosition.x - mainCamera.pixelWidth / 2);
			// A vertical line has no usable slope, so the icon is centred on the top or bottom
			// edge instead.
			if ( enemySPosition.x == (mainCamera.pixelWidth / 2) )
			{
				headRender.enabled = ( enemySPosition.y > (mainCamera.pixelHeight + headOffset) ) || ( enemySPosition.y < (0 - headOffset) );
				if ( enemySPosition.y > (mainCamera.pixelHeight + headOffset) )
				{
					borderHeadY = mainCamera.pixelHeight - iconOffset;
				}
				if ( enemySPosition.y < (0 - headOffset) )
				{
					borderHeadY = iconOffset;
				}
				borderHeadX = mainCamera.pixelWidth / 2;
			}
			else
			{
				if ( ( Krelative >= Kcamera || Krelative <= -Kcamera ) && enemySPosition.y > (mainCamera.pixelHeight + headOffset) )
				{
					headRender.enabled = true;
					// On an 800×600 screen, Kcamera is 0.75; for an enemy at (500, 900), Krelative
					// is 6, so the icon sits at x = 400 + 300/6 = 450, just inside the top edge.
					borderHeadX = (mainCamera.pixelWidth * 0.5f) + (mainCamera.pixelHeight * 0.5f) / Krelative;
					borderHeadY = mainCamera.pixelHeight - iconOffset;
				}
				 else if ( ( Krelative >= Kcamera || Krelative <= -Kcamera ) && enemySPosition.y < (0 - headOffset) )
				{
					headRender.enabled = true;
					borderHeadX = (mainCamera.pixelWidth * 0.5f) - (mainCamera.pixelHeight * 0.5f) / Krelative;
					borderHeadY = iconOffset;
				}
				 else if ( Krelative < Kcamera && Krelative > -Kcamera && enemySPosition.x > (mainCamera.pixelWidth + headOffset) )
				{
					headRender.enabled = true;
					borderHeadX = mainCamera.pixelWidth - iconOffset;
					borderHeadY = (mainCamera.pixelHeight * 0.5f) + ((mainCamera.pixelWidth * 0.5f) * Krelative);
				}
				 else if ( Krelative < Kcamera && Krelative > -Kcamera && enemySPosition.x < (0 - headOffset) )
				{
					headRender.enabled = true;
					borderHeadX = iconOffset;
					borderHeadY = (mainCamera.pixelHeight * 0.5f) - ((mainCamera.pixelWidth * 0.5f) * Krelative);
				}
				 else
				{
					// The enemy is within the screen plus the headOffset margin, so no edge icon
					// is shown.
					headRender.enabled = false;
				}
			}
			borderHeadX = Mathf.FloorToInt( borderHeadX );
			borderHeadY = Mathf.FloorToInt( borderHeadY );
			// The snapped pixel point is placed 10 units beyond the GUI camera's near plane.
			headIconInstanceTr.position = GuiCamera.ScreenToWorldPoint( new Vector3( borderHeadX, borderHeadY, GuiCamera.nearClipPlane + 10 ) );
		}
	}
	
	/// <summary>
	/// Skips the explosion branch, so no score, sound, bombHit or scheduled destroy follows; Update
	/// keeps applying the last delta.
	/// </summary>
	public virtual void EnemyDie()
	{
		enemyIsDie = true;
	}
	
	/// <summary>
	/// Also called by other enemies' bombHit on this enemy.
	/// </summary>
	public override void playerHarm()
	{
		enemyLife = enemyLife - 10;
	}
	
	public virtual void bulletHarm( int harmDeg )
	{
		enemyLife = enemyLife - harmDeg;
	}
	
	public virtual void paodanHarm()
	{
		enemyLife = enemyLife - 10;
	}
	
	/// <summary>
	/// Spawns the death particle offset by (0,1,1), then damages the first Player or enemys
	/// collider found within bombHitRidus.
	/// </summary>
	public virtual void bombHit()
	{
		Instantiate(dieParticleYellow,_transform.position + new Vector3( 0, 1, 1 ),Quaternion.identity);
		Collider[] colliders = Physics.OverlapSphere( _transform.position, bombHitRidus, ~ignoreLayers.value );
		PlayerCollision player;
		enemyController enemy;
		foreach (Collider hit in colliders)
		{
				if ( hit.gameObject.tag == "Player" )
				{
					player = (PlayerCollision) hit.GetComponent(typeof (PlayerCollision));
					if ( (player != null) && !isHitPlayer )
					{
						isHitPlayer = true;
						player.harmFromEnemy();
					}
				}
				 else if ( hit.gameObject.tag == "enemys" )
				{
					enemy = (enemyController) hit.GetComponent(typeof (enemyController));
					if ( (enemy != null) && !isHitPlayer )
					{
						isHitPlayer = true;
						enemy.playerHarm();
					}
				}
		}
	}
}
