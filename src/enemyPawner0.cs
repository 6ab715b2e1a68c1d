/*
 * Spawns enemies at timed intervals for a level, choosing a spawn point and a weighted random
 * enemy kind on each tick while the player's blue-enemy count is under its cap. Start picks
 * per-rank tables from MapSelect.currentRank: pawnFa holds three spawn intervals followed by three
 * totalScore thresholds, and pro holds one probability for each of nine enemy kinds. In adventure
 * mode ChangePawnRate steps the interval through those thresholds; otherwise ChangeProRate
 * advances numbered waves by score and swaps the probability table. Each chosen kind adds its
 * value to the shared PlayerCollision counters, and timed pauses stop spawning while coroutines
 * raise banner flags on the GUI controller.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class enemyPawner0 : MonoBehaviour
{
	/// <summary>
	/// Only the first five points are used, since ChoosePawnPoint picks an index from 0 to 4.
	/// </summary>
	public Transform[] pawnPoint;
	/// <summary>
	/// Indexed by the enemy kind chosen in ChangeEnemyKind, which can be 0 to 8.
	/// </summary>
	public Transform[] enemyKind;
	/// <summary>
	/// Spawning waits while PlayerCollision.currentBlueNumber is at or above this; Start overwrites
	/// any Inspector value with 24.
	/// </summary>
	public int maxBlueEnemy;
	public int targetScore;
	
	private float pawnRate;             //产生敌人周期
	private float nextPawnTime;         //下次产生敌人时间
	private Transform currentPawnPoint;
	/// <summary>
	/// Counts kind-8 enemies chosen; in adventure mode kind 8 is only allowed while this is below
	/// 5.
	/// </summary>
	private int totalRedEnemy;
	
	private int onceNumber;
	/// <summary>
	/// Index of the previous spawn point; it starts at 0, so the first pick is never point 0.
	/// </summary>
	private int lastPawnNumber;
	
	private int currentEnemyID;
	/// <summary>
	/// Kind chosen on the previous call; a repeat of it is replaced with kind 0.
	/// </summary>
	private int lastEnemyID;
	
	private bool isTowerActive;
	
	private PlayerCollision playerCol;
	private TowerLauncher towerLau;
	
	private EZGUIControler GUIControler;
	
	/// <summary>
	/// Toggled as ChangePawnRate moves between score bands, so each band logs its interval once; it
	/// also gates the final-wave banner.
	/// </summary>
	private bool isShowDebug = true;
	
	/// <summary>
	/// True while Time.timeSinceLevelLoad is at or before coolTimeStart; during that time Update
	/// neither chooses nor instantiates enemies.
	/// </summary>
	private bool isCoolDown;
	private bool switchCoolDown = true;
	private float coolTimeStart;
	
	private float rNum = 0.1f;
	
	/// <summary>
	/// Layout: entries 0 to 2 are spawn intervals in seconds for the low, middle and high bands,
	/// entries 3 to 5 the totalScore upper bounds of those bands.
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
	/// Probabilities for enemy kinds 0 to 8; ChangeEnemyKind sums them in order into cut-offs, and
	/// a roll above their total falls through to kind 0.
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
	/// Endless-mode intervals cycled by rateNum; each use lowers that entry by rateDown, so later
	/// cycles spawn faster.
	/// </summary>
	private float[] pawnRateThree;
	
	private int rateNum;
	public float rateDown = 0.1f;
	/// <summary>
	/// Score at which the next endless wave starts; it begins at 0, so the first ChangeProRate call
	/// opens wave 1.
	/// </summary>
	private int waveScore;
	private int waveScoreDif = 15;
	public int difFactor = 25;
	/// <summary>
	/// Which probability table the next endless wave uses; runs 1 to 12, then loops over 7 to 12.
	/// </summary>
	private int proNum = 1;
	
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
		
		playerCol = GameObject.FindWithTag("Player").GetComponent<PlayerCollision>();
		towerLau = GameObject.Find("Towers").GetComponent<TowerLauncher>();
		GUIControler = GameObject.Find("/PanelController/EZguiController").GetComponent<EZGUIControler>();
		
		pawnFactorA = new float[] { 3,
						2,
						1,
						5,
						25,
						50};
						
		pawnFactorB = new float[] { 2,
						1.5f,
						0.8f,
						10,
						30,
						60};
		 	
		 	
		pawnFactorC = new float[] { 1.8f,
						1.2f,
						0.7f,
						10,
						50,
						80};
		
		pawnFactorD = new float[] { 2,
						1,
						0.6f,
						15,
						50,
						90};
		
		pawnFactorE = new float[] { 1.8f,
						1,
						0.7f,
						20,
						80,
						120};
		
		pawnFactorF = new float[] { 1.5f,
						0.8f,
						0.5f,
						20,
						100,
						140};
		
		pawnFactorG = new float[] { 2,
						1,
						0.6f,
						30,
						120,
						220};
		
		pawnFactorH = new float[] { 1.5f,
						0.9f,
						0.5f,
						30,
						150,
						300};
		
		pawnFactorI = new float[] { 1,
						0.6f,
						0.4f,
						50,
						200,
						420};
						
		proA = new float[] {0.7f, 0.15f, 0.15f, 0, 0, 0, 0, 0, 0};
		
		proB = new float[] {0.7f, 0.2f, 0, 0.1f, 0, 0, 0, 0, 0};
		
		proC = new float[] {0.6f, 0.2f, 0.1f, 0, 0.1f, 0, 0, 0, 0};
		
		proD = new float[] {0.55f, 0.3f, 0.05f, 0.1f, 0, 0, 0, 0, 0};
		
		proE = new float[] {0.5f, 0.3f, 0.1f, 0.1f, 0, 0, 0, 0, 0};
		
		proF = new float[] {0.5f, 0.2f, 0.1f, 0.1f, 0, 0, 0, 0, 0.1f};
		
		proG = new float[] {0.3f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0, 0, 0.1f};
		
		proH = new float[] {0.2f, 0.2f, 0.15f, 0.1f, 0.1f, 0.1f, 0, 0, 0.15f};
		
		proI = new float[] {0.3f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0, 0, 0.1f};
		
		proX = new float[] {0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0.15f, 0.15f, 0, 0};
		
		proO = new float[] {1, 0, 0, 0, 0,0, 0, 0, 0};
		
		pawnRateThree = new float[] {1.6f, 1.2f, 0.9f};
		
		//过关时间
		bestRankTime = new float[] {75, 70, 88, 90, 85, 95, 89, 85, 100};
		
		// Both lookups index by currentRank minus 1, so the rank must be 1 to 9.
		GUIControler.thisBestTime = bestRankTime[MapSelect.currentRank-1];
		
		//过关金币
		rankBasicGold = new int[] {80, 100, 150, 250, 350, 500, 650, 800, 1500};
		
		GUIControler.thisBasicGold = rankBasicGold[MapSelect.currentRank-1];
		
		// In endless mode ChangeProRate replaces this pro with proA on its first call.
		switch (MapSelect.currentRank)
			{
				case 1:							//第一关设定
					pro = proA;
					pawnFa = pawnFactorA;
					break;
					
				case 2:							//第二关设定
					pro = proB;
					pawnFa = pawnFactorB;
					break;
				
				case 3:							//第三关设定
					pro = proC;
					pawnFa = pawnFactorC;
					break;
				
				case 4:							//第四关设定
					pro = proD;
					pawnFa = pawnFactorD;
					break;
				
				case 5:							//第五关设定
					pro = proE;
					pawnFa = pawnFactorE;
					break;
					
				case 6:							//第六关设定
					pro = proF;
					pawnFa = pawnFactorF;
					break;
					
				case 7:							//第七关设定
					pro = proG;
					pawnFa = pawnFactorG;
					break;
					
				case 8:							//第八关设定
					pro = proH;
					pawnFa = pawnFactorH;
					break;
					
				case 9:							//第九关设定
					pro = proI;
					pawnFa = pawnFactorI;
					break;
			}
	}

	public virtual void ChangeProRate()
	{
		// Thresholds grow by a widening step: waveScore goes 0, 15, 55, 120, 210 as waveScoreDif
		// goes 15, 40, 65, 90 with difFactor 25.
		if(playerCol.totalScore >= waveScore)										//进入下一波怪物设定
		{
			Debug.Log("waveScore  " + waveScore);
			GUIControler.thisWave ++;												//显示当前波
			waveScore += waveScoreDif;
			waveScoreDif += difFactor;
			
			// On the first cycle rateNum 0, 1, 2 give 1.6, 1.2 and 0.9 s; each entry is then
			// lowered, so the second cycle uses 1.5, 1.1 and 0.8 s.
			pawnRate = pawnRateThree[rateNum];										//生成速度设定
					
			Debug.Log("pawnRate  " + pawnRate);
			// The check comes before subtracting, so an entry just above 0.2 still drops by
			// rateDown once more.
			if(!(pawnRateThree[rateNum] <= 0.2f))
				pawnRateThree[rateNum] -= rateDown;									//生成速度因子变化
			
			rateNum ++;												
				
			// rateNum has already been advanced, so 1 and 2 mark the first two waves of a cycle
			// and 3 the third; each starts a 5 s spawn pause, and the first wave's banner is only
			// started within the first 90 s of the level.
			if(rateNum == 1 && Time.timeSinceLevelLoad <= 90)
			{
				coolTimeStart = Time.timeSinceLevelLoad + 5.0f;
				StartCoroutine(SetWave());
			}
			
			if(rateNum == 2)
			{
				coolTimeStart = Time.timeSinceLevelLoad + 5.0f;
				StartCoroutine(SetWave());
			}
			
			if (rateNum > 2)
			{
				rateNum = 0;
				coolTimeStart = Time.timeSinceLevelLoad + 5.0f;
				StartCoroutine(SetHugeWave());
			}	
			
			//设定哪一波出现哪些怪
			switch (proNum)															//第几波产生作为依据
			{
				case 1:
					pro = proA;
					proNum ++;
					break;
					
				case 2:
					pro = proB;
					proNum ++;
					break;
				
				case 3:
					pro = proC;
					proNum ++;
					break;
				
				case 4:
					pro = proE;
					proNum ++;
					break;
					
				case 5:
					pro = proF;
					proNum ++;
					break;
					
				case 6:
					pro = proI;
					proNum ++;
					break;
					
				case 7:
					pro = proG;
					proNum ++;
					break;
					
				case 8:
					pro = proH;
					proNum ++;
					break;
					
				case 9:
					pro = proX;
					proNum ++;
					// The loop from 12 goes back to 7, so case 9 comes round every sixth wave and
					// the towers are activated and the score bonus added each time.
					towerLau.setTowerActive(75, 50);
					// This raises totalScore, which also moves it toward the next waveScore.
					playerCol.totalScore += 70;
					break;
					
				case 10:
					pro = proG;
					proNum ++;
					break;
				
				case 11:
					pro = proI;
					proNum ++;
					break;

				case 12:
					pro = proX;
					proNum = 7;
					break;	
			}
		}
		
		// The flag is refreshed only when Update calls this on a spawn tick, so a pause ends at
		// the first tick after coolTimeStart.
		if(Time.timeSinceLevelLoad <= coolTimeStart)
			isCoolDown = true;
		else
			isCoolDown = false;
	}

	public virtual void Update()
	{
		// A tick runs only when the interval has passed and fewer blue enemies than maxBlueEnemy
		// are counted; the point is picked even during a pause.
		if (Time.timeSinceLevelLoad > nextPawnTime 			//满足下次产生时间
			&& playerCol.currentBlueNumber < maxBlueEnemy) 
		{
			ChoosePawnPoint();									//随机选择生成点
			
			// In adventure mode the flag tested here is the one left by the previous tick, since
			// ChangePawnRate runs afterwards; endless mode refreshes it first through
			// ChangeProRate.
			if(MenuControl.isAdventure)
			{		
				//生成敌人随机
				if(!isCoolDown)										//冷却时间判断
					ChangeEnemyKind();								//生成敌人类型
					
				//产生间隔时间调整
				ChangePawnRate();
			}
			else
			{
				//生成速度调整以及生成敌人类型调整
				ChangeProRate();
				
				if(!isCoolDown)
					ChangeEnemyKind();
			}

			//生成敌人
			if(!isCoolDown)										//冷却时间判断
				Instantiate(enemyKind[currentEnemyID], currentPawnPoint.position, currentPawnPoint.rotation); 		//current point
			
			// This adds to the current time, so spawns that were held back do not catch up in a burst.
			nextPawnTime = Time.timeSinceLevelLoad + pawnRate;							//添加下次生成时间
		}
		
		// Checked every frame: the adventure target is reached once score passes the last
		// threshold and equals totalScore, the value of every enemy chosen so far; rank 1 needs a
		// score of 51 or more.
		if(playerCol.score >= pawnFa[5] + 1 &&
		   playerCol.score == playerCol.totalScore &&
		   !playerCol.isToTarget &&
		   MenuControl.isAdventure)
			playerCol.isToTarget = true;
	}

	public virtual void ChoosePawnPoint()
	{			
		
		int num;
		
		while (true)
		{
			// Float Random.Range can return 5.0 itself, and % 5 folds that to 0; the loop redraws
			// until the point differs from the last one, so no point is used twice in a row.
			num = Mathf.FloorToInt(Random.Range(0.0f, 5.0f)) % 5;
			
			if(lastPawnNumber != num)
				break;
		}
		
		lastPawnNumber = num;
		
		currentPawnPoint = pawnPoint[num];
	}

	public virtual void ChangePawnRate()
	{
		// With rank 1 values, totalScore up to 5 spawns every 3 s, 6 to 25 every 2 s, 26 to 50
		// every 1 s, and above 50 every 100 s with only kind 0.
		if(playerCol.totalScore <= pawnFa[3])
		{
			pawnRate = pawnFa[0];		
			if(isShowDebug)
			{
				Debug.Log("pawnRate      " + pawnRate);
				isShowDebug = false;
			}
		}
		else if(playerCol.totalScore > pawnFa[3] && 
				playerCol.totalScore <= pawnFa[4])
		{
			pawnRate = pawnFa[1];		
			if(!isShowDebug)
			{
				Debug.Log("pawnRate      " + pawnRate);
				isShowDebug = true;
			}

		}
		else if(playerCol.totalScore > pawnFa[4] && 
				playerCol.totalScore <= pawnFa[5])
		{
			// switchCoolDown lets the 7 s pause start only on the first tick in this band.
			if(switchCoolDown)
			{
				coolTimeStart = Time.timeSinceLevelLoad + 7.0f;
				switchCoolDown = false;
			}
				
			pawnRate = pawnFa[2];		
			
			// Rank 9 turns the towers on once, and the 70 added moves totalScore toward pawnFa[5],
			// the end of this band.
			if(MapSelect.currentRank == 9 && !isTowerActive)			//tower enable
			{
				towerLau.setTowerActive(100, 1000);
				isTowerActive = true;
				playerCol.totalScore += 70;
			}
			
			Debug.Log(playerCol.totalScore);
			// The low band leaves this flag false and the middle band true, so this fires once
			// when the high band is entered from the middle, starting the final banner 8 s later.
			if(isShowDebug)
			{
				Debug.Log("pawnRate      " + pawnRate);
				isShowDebug = false;
				
				StartCoroutine(SetFinalWave());
			}	
		}
		else if(playerCol.totalScore > pawnFa[5])
		{
			pawnRate = 100;
			pro = proO;
		}
		
		if(Time.timeSinceLevelLoad <= coolTimeStart)
			isCoolDown = true;
		else
			isCoolDown = false;
	}
	
	public virtual IEnumerator SetFinalWave()
	{
		yield return new WaitForSeconds(8);
    	GUIControler.isFinalActive = true;
	}
	
	/// <summary>
	/// SetWave and SetHugeWave are started by ChangeProRate and raise their GUI flag 7 s later, two
	/// seconds after the 5 s spawn pause ends.
	/// </summary>
	public virtual IEnumerator SetWave()
	{
		yield return new WaitForSeconds(7);
		GUIControler.isWaveActive = true;
	}
	
	public virtual IEnumerator SetHugeWave()
	{
		yield return new WaitForSeconds(7);
		GUIControler.isHugeActive = true;
	}

	public virtual void ChangeEnemyKind()
	{
		// Rounds down to steps of 0.01, so rNum runs 0.00 to 0.99, or 1.00 when Random.value
		// returns 1.
		rNum = Mathf.FloorToInt(Random.value * 100) * 0.01f;
		
		// Each branch compares against running sums of pro; with proA, 0.00 to 0.70 gives kind 0,
		// up to 0.85 kind 1, and up to 1.00 kind 2.
		if(rNum <= pro[0])
			currentEnemyID = 0;
		else if(rNum > pro[0] && rNum <= pro[0] + pro[1])
			currentEnemyID = 1;
		else if(rNum > pro[0] + pro[1] && rNum <= pro[0] + pro[1] + pro[2])
			currentEnemyID = 2;
		else if(rNum > pro[0] + pro[1] + pro[2] && rNum <= pro[0] + pro[1] + pro[2] + pro[3])
			currentEnemyID = 3;
		else if(rNum > pro[0] + pro[1] + pro[2] + pro[3] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4])
			currentEnemyID = 4;
		else if(rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5])
			currentEnemyID = 5;
		else if(rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6])
			currentEnemyID = 6;
		else if(rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] + pro[7])
			currentEnemyID = 7;
		else if(rNum > pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] + pro[7] && rNum <= pro[0] + pro[1] + pro[2] + pro[3] + pro[4] + pro[5] + pro[6] + pro[7] + pro[8])
		{
			// In adventure mode kind 8 is allowed only past the middle band's upper bound and
			// while fewer than five have been chosen; otherwise kind 1 is used.
			if(MenuControl.isAdventure)
			{
				if(playerCol.totalScore > pawnFa[4] && totalRedEnemy < 5)
					currentEnemyID = 8;
				else
					currentEnemyID = 1;
			}
			else
				currentEnemyID = 8;
		}
		else
			currentEnemyID = 0;
		
		// Kind 0 is the only kind that can be chosen twice in a row.
		if(currentEnemyID == lastEnemyID)
			currentEnemyID = 0;
		
		// Counters are raised here at choice time, before Update instantiates the enemy; kinds 2,
		// 3 and 8 add score but no blue count.
		switch (currentEnemyID) 
		{
			case 0:
				playerCol.currentBlueNumber += 1;	
				playerCol.totalScore += 1;
				break;
			case 1:							
				playerCol.currentBlueNumber += 3;
				playerCol.totalScore += 3;
				break;
			case 2:							
				playerCol.totalScore += 10;
				break;
			case 3:							
				playerCol.totalScore += 15;
				break;
			case 4:							
				playerCol.currentBlueNumber += 5;
				playerCol.totalScore += 5;
				break;
			case 5:							
				playerCol.currentBlueNumber += 3;
				playerCol.totalScore += 13;
				break;
			case 6:							
				playerCol.currentBlueNumber += 3;
				playerCol.totalScore += 18;
				break;
			case 7:							
				playerCol.currentBlueNumber += 7;
				playerCol.totalScore += 7;
				break;			
			case 8:							
				playerCol.totalScore += 30;
				totalRedEnemy ++;
				break;
		}
		
		lastEnemyID = currentEnemyID;
	}
}
