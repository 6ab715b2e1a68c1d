/*
 * Spawns enemies on a timer at one of five spawn points, never at the same point twice in a row,
 * while PlayerCollision.currentBlueNumber stays under maxBlueEnemy. Start chooses per-rank tables
 * from MapSelect.currentRank: pawnFa holds three spawn intervals and three totalScore thresholds,
 * and pro holds nine selection weights, one per enemyKind entry. On each spawn tick, adventure
 * mode steps the interval by totalScore through ChangePawnRate, while the other mode advances
 * waves through ChangeProRate. Both methods set isCoolDown, which suppresses kind choice and
 * spawning for a few seconds. ChangeEnemyKind draws a kind from pro and adds that kind's weight to
 * totalScore and currentBlueNumber, which the thresholds and cap are then checked against.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class enemyPawner : MonoBehaviour
{
	public enemyPawner() {
		// isShowDebug flips at each interval tier so each change is logged once, and
		// switchCoolDown makes the third-tier pause a one-off.
		isShowDebug = true;
		switchCoolDown = true;
		rNum = 0.1f;
		rateDown = 0.1f;
		waveScoreDif = 15;
		difFactor = 25;
		proNum = 1;
	}
	
		public Transform[] pawnPoint;

		public Transform[] enemyKind;

		public int maxBlueEnemy;

		public int targetScore;

		private float pawnRate;

		private float nextPawnTime;

		private Transform currentPawnPoint;

		private int totalRedEnemy;

		private int onceNumber;

		private int lastPawnNumber;

		private int currentEnemyID;

		private int lastEnemyID;

		private bool isTowerActive;
		private PlayerCollision playerCol;

		private TowerLauncher towerLau;

		private EZGUIControler GUIControler;

		private bool isShowDebug;

		private bool isCoolDown;

		private bool switchCoolDown;

		private float coolTimeStart;

		private float rNum;

		/// <summary>
		/// Indices 0 to 2 are spawn intervals in seconds, and indices 3 to 5 are the totalScore
		/// upper bounds of the three tiers.
		/// </summary>
		private float[] pawnFa;

		private float[] pawnFactorA;

		private float[] pawnFactorB;

		private float[] pawnFactorC;

		private float[] pawnFactorD;

		private float[] pawnFactorE;

		private float[] pawnFactorF;

		private float[] pawnFactorG;

		private float[] pawnFactorH;

		private float[] pawnFactorI;

		/// <summary>
		/// Selection weights for enemyKind indices 0 to 8, summed cumulatively in ChangeEnemyKind.
		/// </summary>
		private float[] pro;

		private float[] proA;

		private float[] proB;

		private float[] proC;

		private float[] proD;

		private float[] proE;

		private float[] proF;

		private float[] proG;

		private float[] proH;

		private float[] proI;

		private float[] proX;

		private float[] proO;

		/// <summary>
		/// Intervals used in turn by ChangeProRate, each reduced by rateDown after use while it is
		/// above 0.2.
		/// </summary>
		private float[] pawnRateThree;

		private int rateNum;

		public float rateDown;

		/// <summary>
		/// Starts at 0, so the first ChangeProRate call always opens a wave.
		/// </summary>
		private int waveScore;

		private int waveScoreDif;

		public int difFactor;

		private int proNum;

		private float[] bestRankTime;

		private int[] rankBasicGold;
			public virtual void Start()
	{
		nextPawnTime = 0;
		pawnRate = 0.9f;
		maxBlueEnemy = 24;
		onceNumber = 3;
		currentEnemyID = 0;
		isTowerActive = false;
		playerCol = (PlayerCollision) GameObject.FindWithTag("Player").GetComponent(typeof( PlayerCollision ));
		towerLau = (TowerLauncher) GameObject.Find( "Towers" ).GetComponent( typeof( TowerLauncher ) );
		GUIControler = (EZGUIControler) GameObject.Find( "/PanelController/EZguiController" ).GetComponent( typeof( EZGUIControler ) );
		pawnFactorA = new float[] {3, 2, 1, 5, 25, 45};
		pawnFactorB = new float[] {2, 1.5f, 0.8f, 10, 30, 50};
		pawnFactorC = new float[] {1.8f, 1.2f, 0.7f, 10, 50, 80};
		pawnFactorD = new float[] {2, 1, 0.6f, 15, 50, 90};
		pawnFactorE = new float[] {1.8f, 1, 0.7f, 20, 60, 90};
		pawnFactorF = new float[] {1.5f, 0.8f, 0.5f, 20, 80, 110};
		pawnFactorG = new float[] {2, 1, 0.6f, 30, 80, 160};
		pawnFactorH = new float[] {1.5f, 0.9f, 0.5f, 30, 120, 200};
		pawnFactorI = new float[] {1.0f, 0.6f, 0.4f, 50, 140, 300};
		proA = new float[] {0.8f, 0.0f, 0.0f, 0.2f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
		proB = new float[] {0.7f, 0.2f, 0.1f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
		proC = new float[] {0.6f, 0.2f, 0.1f, 0.0f, 0.1f, 0.0f, 0.0f, 0.0f, 0.0f};
		proD = new float[] {0.7f, 0.2f, 0.0f, 0.1f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
		proE = new float[] {0.5f, 0.3f, 0.1f, 0.1f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
		proF = new float[] {0.55f, 0.2f, 0.05f, 0.15f, 0.0f, 0.0f, 0.0f, 0.0f, 0.05f};
		proG = new float[] {0.2f, 0.4f, 0.1f, 0.1f, 0.05f, 0.1f, 0.0f, 0.0f, 0.05f};
		proH = new float[] {0.3f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.02f, 0.0f, 0.08f};
		proI = new float[] {0.2f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.0f, 0.1f, 0.1f};
		proX = new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.15f, 0.15f, 0.1f, 0.1f};
		proO = new float[] {1.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
		pawnRateThree = new float[] {1.5f, 1.0f, 0.6f};
		bestRankTime = new float[] {75, 70, 88, 90, 85, 95, 89, 85, 100};
		// Both tables are indexed by currentRank - 1, so the rank must be 1 to 9.
		GUIControler.thisBestTime = bestRankTime[MapSelect.currentRank - 1];
		rankBasicGold = new int[] {50, 80, 100, 150, 180, 250, 350, 400, 600};
		GUIControler.thisBasicGold = rankBasicGold[MapSelect.currentRank - 1];
		// Any other rank leaves pro and pawnFa unassigned.
		switch (MapSelect.currentRank)
		{
			case 1:
			pro = proA;
			pawnFa = pawnFactorA;
			break;
			case 2:
			pro = proB;
			pawnFa = pawnFactorB;
			break;
			case 3:
			pro = proC;
			pawnFa = pawnFactorC;
			break;
			case 4:
			pro = proD;
			pawnFa = pawnFactorD;
			break;
			case 5:
			pro = proE;
			pawnFa = pawnFactorE;
			break;
			case 6:
			pro = proF;
			pawnFa = pawnFactorF;
			break;
			case 7:
			pro = proG;
			pawnFa = pawnFactorG;
			break;
			case 8:
			pro = proH;
			pawnFa = pawnFactorH;
			break;
			case 9:
			pro = proI;
			pawnFa = pawnFactorI;
			break;
		}
	}
	
	public virtual void ChangeProRate()
	{
		if ( playerCol.totalScore >= waveScore )
		{
			Debug.Log( "waveScore  " + waveScore );
			GUIControler.thisWave = GUIControler.thisWave + 1;
			// With waveScoreDif 15 and difFactor 25, waves open at totalScore 0, 15, 55 and 120,
			// because the gap grows by 25 each time.
			waveScore = waveScore + waveScoreDif;
			waveScoreDif = waveScoreDif + difFactor;
			pawnRate = pawnRateThree[rateNum];
			Debug.Log( "pawnRate  " + pawnRate );
			// The value is used before it is reduced, so 1.5 becomes 1.4 for the next cycle.
			if ( pawnRateThree[rateNum] > 0.2f ) pawnRateThree[rateNum] = pawnRateThree[rateNum] - rateDown;
			rateNum = rateNum + 1;
			// After the increment, rateNum values 1 and 2 announce a normal wave (the first only
			// within 90 seconds), and 3 resets the cycle with a huge wave; each wave sets a
			// 5-second cooldown.
			if ( (rateNum == 1) && !(Time.timeSinceLevelLoad > 90) )
			{
				coolTimeStart = Time.timeSinceLevelLoad + 5f;
				StartCoroutine(SetWave());
			}
			if ( rateNum == 2 )
			{
				coolTimeStart = Time.timeSinceLevelLoad + 5f;
				StartCoroutine(SetWave());
			}
			if ( rateNum > 2 )
			{
				rateNum = 0;
				coolTimeStart = Time.timeSinceLevelLoad + 5f;
				StartCoroutine(SetHugeWave());
			}
			// proNum walks through A, E, F, G, H and I, then loops G, H, X; every pass through
			// case 7 reactivates the towers and adds 70 to totalScore.
			switch (proNum)
			{
				case 1:
				pro = proA;
				proNum = proNum + 1;
				break;
				case 2:
				pro = proE;
				proNum = proNum + 1;
				break;
				case 3:
				pro = proF;
				proNum = proNum + 1;
				break;
				case 4:
				pro = proG;
				proNum = proNum + 1;
				break;
				case 5:
				pro = proH;
				proNum = proNum + 1;
				break;
				case 6:
				pro = proI;
				proNum = proNum + 1;
				break;
				case 7:
				pro = proG;
				proNum = proNum + 1;
				towerLau.setTowerActive( 75, 50.0f );
				playerCol.totalScore = playerCol.totalScore + 70;
				break;
				case 8:
				pro = proH;
				proNum = proNum + 1;
				break;
				case 9:
				pro = proX;
				proNum = 7;
				break;
			}
		}
		if ( !(Time.timeSinceLevelLoad > coolTimeStart) )
		{
			isCoolDown = true;
		}
		else
		{
			isCoolDown = false;
		}
	}
	
	public virtual void Update()
	{
		// Spawning pauses while currentBlueNumber is at maxBlueEnemy. nextPawnTime is set from the
		// clock, so after a stall spawning resumes at pawnRate instead of catching up.
		if ( ((Time.timeSinceLevelLoad >= nextPawnTime) && (playerCol.currentBlueNumber < maxBlueEnemy)) )
		{
			// In adventure mode the kind is chosen before ChangePawnRate refreshes isCoolDown, so
			// a newly started pause takes effect on the next tick; the other mode refreshes it
			// first.
			ChoosePawnPoint();
			if ( MenuControl.isAdventure )
			{
				if ( !isCoolDown ) ChangeEnemyKind();
				ChangePawnRate();
			}
			 else
			{
				ChangeProRate();
				if ( !isCoolDown ) ChangeEnemyKind();
			}
			if ( !isCoolDown ) Instantiate(enemyKind[currentEnemyID],currentPawnPoint.position,currentPawnPoint.rotation);
			nextPawnTime = Time.timeSinceLevelLoad + pawnRate;
		}
		// In adventure mode, the target is reached once score has passed the last tier bound and
		// equals totalScore.
		if ( ( ( playerCol.score >= ( pawnFa[5] + 1 ) ) && (playerCol.score == playerCol.totalScore ) ) && !playerCol.isToTarget && MenuControl.isAdventure )
		{
			playerCol.isToTarget = true;
		}
	}
	
	public virtual void ChoosePawnPoint()
	{
		int num;
		while (true)
		{
			// Random.Range with floats can return 5, which the modulo folds to 0; repeats of the
			// last point are redrawn, so pawnPoint needs at least five entries.
			num = Mathf.FloorToInt( UnityEngine.Random.Range( 0f, 5f ) ) % 5;
			if ( lastPawnNumber != num )
			{
				break;
			}
		}
		lastPawnNumber = num;
		currentPawnPoint = pawnPoint[num];
	}
	
	public virtual void ChangePawnRate()
	{
		// With rank 1 tables, totalScore up to 5 gives 3 s, up to 25 gives 2 s, up to 45 gives 1
		// s, and beyond that gives 100 s with proO, which allows kind 0 only.
		if ( playerCol.totalScore <= pawnFa[3] )
		{
			pawnRate = pawnFa[0];
			if ( isShowDebug )
			{
				Debug.Log( "pawnRate      " + pawnRate );
				isShowDebug = false;
			}
		}
		 else if ( playerCol.totalScore > pawnFa[3] && playerCol.totalScore <= pawnFa[4] )
		{
			pawnRate = pawnFa[1];
			if ( !isShowDebug )
			{
				Debug.Log( "pawnRate      " + pawnRate );
				isShowDebug = true;
			}
		}
		 else if ( playerCol.totalScore > pawnFa[4] && playerCol.totalScore <= pawnFa[5] )
		{
			if ( switchCoolDown )
			{
				coolTimeStart = Time.timeSinceLevelLoad + 7f;
				switchCoolDown = false;
			}
			pawnRate = pawnFa[2];
			// On rank 9, the towers activate once, and totalScore is raised by 70.
			if ( (MapSelect.currentRank == 9) && !isTowerActive )
			{
				towerLau.setTowerActive( 100, 1000.0f );
				isTowerActive = true;
				playerCol.totalScore = playerCol.totalScore + 70;
			}
			Debug.Log( playerCol.totalScore );
			// isShowDebug is true here only after the second tier ran, so SetFinalWave starts once
			// on first entry into the third tier.
			if ( isShowDebug )
			{
				Debug.Log( "pawnRate      " + pawnRate );
				isShowDebug = false;
				StartCoroutine(SetFinalWave());
			}
		}
		 else
		{
			pawnRate = 100;
			pro = proO;
		}
		if ( !(Time.timeSinceLevelLoad > coolTimeStart) )
		{
			isCoolDown = true;
		}
		else
		{
			isCoolDown = false;
		}
	}
	
	public virtual IEnumerator SetFinalWave()
	{
		yield return new WaitForSeconds( 8 );
		GUIControler.isFinalActive = true;
	}
	
	public virtual IEnumerator SetWave()
	{
		yield return new WaitForSeconds( 7 );
		GUIControler.isWaveActive = true;
	}
	
	public virtual IEnumerator SetHugeWave()
	{
		yield return new WaitForSeconds( 7 );
		GUIControler.isHugeActive = true;
	}
	
	public virtual void ChangeEnemyKind()
	{
		// Gives 0.00 to 1.00 in steps of 0.01; with proA, 0.5 picks kind 0 and 0.85 falls in the
		// (0.8, 1.0] band of kind 3.
		rNum = Mathf.FloorToInt( UnityEngine.Random.value * 100 ) * 0.01f;
		if ( rNum <= pro[0] )
		{
			currentEnemyID = 0;
		}
		 else if ( rNum > pro[0] && rNum <= pro[0] + pro[1] )
		{
			currentEnemyID = 1;
		}
		 else if ( rNum > pro[0] + pro[1] && rNum <= pro[0] + pro[1] + pro[2] )
		{
			currentEnemyID = 2;
		}
		 else if ( rNum > pro[0] + pro[1] + pro[2] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] )
		{
			currentEnemyID = 3;
		}
		 else if ( rNum > pro[0] + pro[1] + pro[2] + pro[3] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] )
		{
			currentEnemyID = 4;
		}
		 else if ( rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] )
		{
			currentEnemyID = 5;
		}
		 else if ( rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] )
		{
			currentEnemyID = 6;
		}
		 else if ( rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] + pro[7] )
		{
			currentEnemyID = 7;
		}
		 else if ( rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] + pro[7] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] + pro[7] + pro[8] )
		{
			// In adventure mode, kind 8 is allowed only past the second tier bound and fewer than
			// three times; otherwise kind 1 is used.
			if ( MenuControl.isAdventure )
			{
				if ( playerCol.totalScore > pawnFa[4] && totalRedEnemy < 3 ) currentEnemyID = 8;
				 else currentEnemyID = 1;
			}
			 else currentEnemyID = 8;
		}
		 else currentEnemyID = 0;
		// A repeat of the previous kind becomes kind 0.
		if ( currentEnemyID == lastEnemyID ) currentEnemyID = 0;
		// Kinds 2, 3 and 8 add to totalScore but not to currentBlueNumber, so they do not count
		// toward maxBlueEnemy.
		switch (currentEnemyID)
		{
			case 0:
			playerCol.currentBlueNumber = playerCol.currentBlueNumber + 1;
			playerCol.totalScore = playerCol.totalScore + 1;
			break;
			case 1:
			playerCol.currentBlueNumber = playerCol.currentBlueNumber + 3;
			playerCol.totalScore = playerCol.totalScore + 3;
			break;
			case 2:
			playerCol.totalScore = playerCol.totalScore + 5;
			break;
			case 3:
			playerCol.totalScore = playerCol.totalScore + 5;
			break;
			case 4:
			playerCol.currentBlueNumber = playerCol.currentBlueNumber + 5;
			playerCol.totalScore = playerCol.totalScore + 5;
			break;
			case 5:
			playerCol.currentBlueNumber = playerCol.currentBlueNumber + 3;
			playerCol.totalScore = playerCol.totalScore + 8;
			break;
			case 6:
			playerCol.currentBlueNumber = playerCol.currentBlueNumber + 3;
			playerCol.totalScore = playerCol.totalScore + 8;
			break;
			case 7:
			playerCol.currentBlueNumber = playerCol.currentBlueNumber + 7;
			playerCol.totalScore = playerCol.totalScore + 7;
			break;
			case 8:
			playerCol.totalScore = playerCol.totalScore + 20;
			totalRedEnemy = totalRedEnemy + 1;
			break;
		}
		lastEnemyID = currentEnemyID;
	}
	
}
