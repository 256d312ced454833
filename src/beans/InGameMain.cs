/*
 * Runs one stage of a touch game as a per-frame state machine. A caller starts it with SetInit,
 * Update dispatches on state, and each Update_ handler advances stateStep or calls setState to
 * hand over to the next phase. During play a press spawns a player circle that grows while held
 * and dragged; releasing it freezes it into the Circle container, where it counts toward area
 * coverage and chain score. Enemies move by circle casts and bounce off or damage circles, and
 * wind entries from the stage data change Physics2D.gravity on a timer. UI windows and network
 * callbacks report back only by setting flags or stateStep, which the active handler polls on a
 * later frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Sound;
using Item;
using Utility;

namespace beans
{
	/// <summary>
	/// Holds all stage state in fields; most counters are reset in step 0 of Update_init, so a
	/// second run needs SetInit to pass through init again.
	/// </summary>
	public class InGameMain :
		MonoBehaviour
	{
		/// <summary>
		/// Prefabs assigned in the Inspector; the create methods instantiate them and parent the
		/// copies under the containers found by setupObjTop or under this object.
		/// </summary>
		[SerializeField]private UnityEngine.GameObject			prefabBGSprite1;
		[SerializeField]private UnityEngine.GameObject			prefabFrameObj1;
		[SerializeField]private UnityEngine.GameObject			prefabFrameObj2;
		[SerializeField]private UnityEngine.GameObject			prefabMessageTimeup;
		[SerializeField]private UnityEngine.GameObject			prefabMessageReady;
		[SerializeField]private UnityEngine.GameObject			prefabMessageStart;
		[SerializeField]private UnityEngine.GameObject			prefabMyCircle;
		[SerializeField]private UnityEngine.GameObject			prefabCircle;
		[SerializeField]private UnityEngine.GameObject			prefabEnemy;
		[SerializeField]private UnityEngine.GameObject			prefabBlock;
		[SerializeField]private UnityEngine.GameObject			prefabTree;
		[SerializeField]private UnityEngine.GameObject			prefabClearEffect;
		[SerializeField]private UnityEngine.GameObject			prefabUIHead;
		[SerializeField]private UnityEngine.GameObject			prefabResultClear;
		[SerializeField]private UnityEngine.GameObject			prefabResultFaild;
		/// <summary>
		/// createGrass picks one of these eight grass prefabs at random for each grass tile.
		/// </summary>
		[SerializeField]private UnityEngine.GameObject			prefabGrass01;
		[SerializeField]private UnityEngine.GameObject			prefabGrass02;
		[SerializeField]private UnityEngine.GameObject			prefabGrass03;
		[SerializeField]private UnityEngine.GameObject			prefabGrass04;
		[SerializeField]private UnityEngine.GameObject			prefabGrass05;
		[SerializeField]private UnityEngine.GameObject			prefabGrass06;
		[SerializeField]private UnityEngine.GameObject			prefabGrass07;
		[SerializeField]private UnityEngine.GameObject			prefabGrass08;
		[SerializeField]private UnityEngine.GameObject			prefabBuyGoldWindow;
		[SerializeField]private UnityEngine.GameObject			prefabProductBuyResultWindow;
		[SerializeField]private UnityEngine.GameObject			prefabContinueWindow;
		[SerializeField]private UnityEngine.GameObject			prefabInGameOptionWindow;
		[SerializeField]private UnityEngine.GameObject			prefabInGameItemUseWindow;
		[SerializeField]private UnityEngine.GameObject			prefabWebView;
		[SerializeField]private UnityEngine.GameObject			prefabBaseTilt;
		[SerializeField]private UnityEngine.GameObject			prefabBarierEffect;
		[SerializeField]private UnityEngine.GameObject			prefabHurryEffect;
		[SerializeField]private UnityEngine.GameObject			prefabWindEffect;
		[SerializeField]private UnityEngine.GameObject			prefabInGameBeginTitle;
		[SerializeField]private UnityEngine.GameObject			prefabBirthWindow;
		[SerializeField]private UnityEngine.GameObject			prefabClearTreeScore;
		[SerializeField]private UnityEngine.GameObject			prefabTutorial;
		[SerializeField]private UnityEngine.GameObject			prefabCalcCircle;

		/// <summary>
		/// Top-level phases dispatched by Update; within a phase stateStep picks the sub-step, and
		/// setState resets it to 0 so every handler starts at its first step.
		/// </summary>
		private enum enumState
		{
			non,
			init,
			game,
			pause,
			pause_end,
			item_pause,
			item_pause_end,
			result_clear,
			result_continue,
			result_failed,
			tutorial,
			end,
			max
		}

		/// <summary>
		/// Set by SetInit; used to load stage data, as the key into ConnectionData.Instance.Stages,
		/// and passed to the windows.
		/// </summary>
		private int selectStageNum = 1;
		private enumState state = enumState.non;
		/// <summary>
		/// stateTime is reused as a timer by several phases: a countdown before removing the begin
		/// title, the clear grass growth clock, and result delays.
		/// </summary>
		private int stateStep = 0;
		private float stateTime = 0;

		/// <summary>
		/// World-space pointer positions from this frame and the previous one; their difference
		/// moves the held circle by exactly the distance the finger travelled.
		/// </summary>
		private Vector3 mouseWorldVec = new Vector3();
		private Vector3 mouseWorldVecOld = new Vector3();

		/// <summary>
		/// Containers located by name in setupObjTop; every per-type loop walks the direct children
		/// of one of these.
		/// </summary>
		private GameObject		circleTop;
		private GameObject		enemyTop;
		private GameObject		blockTop;
		private GameObject		treeTop;
		private GameObject		effectTop;
		private GameObject		frameTop;
		private GameObject		bgTop;
		private GameObject		grassTop;
		private GameObject		uiTop;
		/// <summary>
		/// Created in createUIHead under the UI canvas to hold the tree score labels made by
		/// CreateTreeScore.
		/// </summary>
		private GameObject		uiTreeScoreTop = null;

		private GameObject		inGameCamera;

		/// <summary>
		/// objBeginCount is non-null while the begin title is on screen; Update_game and
		/// Update_tutorial count stateTime down and destroy it.
		/// </summary>
		private GameObject		objWindEffect = null;
		private GameObject		objBeginCount = null;
		private GameObject		objBirthWindow = null;
		private GameObject		objTutorial = null;

		private UI_header		uiHead = null;
		private GameResult_Clear_Window	uiClearWin;
		private GameResult_Faild_Window	uiFaildWin;
		/// <summary>
		/// The circle the player is holding, or null. It is parented to this object rather than
		/// circleTop, so loops over frozen circles never include it.
		/// </summary>
		private GameObject		myCircle = null;
		
		private GameObject		mesReadyObj;
		private GameObject		mesStartObj;
		private GameObject		mesTimeupObj;
		
		private GameObject		objBuyGoldWindow;
		private GameObject		objProductBuyWindow;
		private GameObject		objProductBuyResultWindow;
		private GameObject		objContinueWindow;
		
		private Gold.BuyGoldWindow			uiBuyGoldWindow;
		private ItemBuyCompleteWindow		uiItemBuyResultWindow; 
		private ContinueWindow				uiContinueWindow;
		private InGameOptionWindow			uiOptionWindow;
		private InGameItemUseWindow			uiItemUseWindow; 
		private InGameBeginTitle			uiInGameBeginTitle;

		private GameObject		objWebView;

		/// <summary>
		/// Last position passed to DestroyEnemy.
		/// </summary>
		private Vector3 lastEnemyPoint;
		/// <summary>
		/// True while the gold purchase window is open; item buying at step 11 waits for it to drop
		/// back to false.
		/// </summary>
		private bool flagOpenGoldWindow = false;

		/// <summary>
		/// Flags set by window callbacks and polled by the state handlers on later frames.
		/// </summary>
		private bool flagCloseItemWindow = false;
		private bool flagCloseContinueWindow = false;
		private bool flagCloseContinueAns = false;
		private bool flagCloseBirthWindow = false;
		private bool flagGiveup = false;

		enum closeItemState
		{
			non,
			NotBuy,
			Buy,
			max
		};

		/// <summary>
		/// Outcome of the item purchase flow; stays non until a network or window callback sets
		/// NotBuy or Buy.
		/// </summary>
		private closeItemState itemState = closeItemState.non;

		/// <summary>
		/// Set by SetInit only for stage 1; it routes init into the tutorial phase and blocks pause
		/// and item buttons.
		/// </summary>
		private bool tutorialFlag = false;

		/// <summary>
		/// Time.deltaTime cached at the top of Update so every handler in the frame sees the same
		/// step.
		/// </summary>
		private float deltaTime = 0;
		/// <summary>
		/// Seconds of play so far. timeLimit is the deadline for the time rule; under the count
		/// rule it becomes a short grace deadline once placements run out.
		/// </summary>
		private float mainTime = 0;
		private float timeLimit = 0;
		private int enemyCount = 0;
		private int enemyCountNotStun = 0;
		/// <summary>
		/// Denominator of the enemy gauge; starts at the stage's enemy count and grows each time an
		/// enemy splits off a child.
		/// </summary>
		private int enemyStartCount = 0;
		/// <summary>
		/// Number of circles frozen in a row; reset to 0 when the chain window in chainTimeTbl runs
		/// out or an enemy breaks the held circle.
		/// </summary>
		private int chainCount = 0;
		private float chainTime = 0;
		/// <summary>
		/// comboCount counts releases made while a chain of two or more is running; maxChainCount
		/// keeps the longest chain.
		/// </summary>
		private int comboCount = 0;
		private int maxChainCount = 0;
		/// <summary>
		/// breakCount counts held circles broken by enemies; attackCount counts enemy hits dealt by
		/// DestroyCircle.
		/// </summary>
		private int breakCount = 0;
		private int attackCount = 0;
		private int continueCount = 0;
		/// <summary>
		/// Set at clear only if no enemy object remains under enemyTop at that moment.
		/// </summary>
		private bool allEnemyDestroy = false;
		/// <summary>
		/// Trees that earned bonus score at clear; CreateTreeScore decrements it, and the clear
		/// result waits until it is back to 0 or below.
		/// </summary>
		private int bonusTreeCount = 0;
		private int stageScore = 0;
		private int stageRank = 0;

		/// <summary>
		/// Seconds allowed between releases before the chain resets, indexed by chainCount-1 capped
		/// at 4: after the first circle the next must follow within 15 s, after five or more within
		/// 2 s.
		/// </summary>
		private float[] chainTimeTbl = {15.0f,10.0f,8.0f,5.0f,2.0f};
		/// <summary>
		/// Extra score fraction indexed by chainCount-2 capped at 4: the second circle of a chain
		/// earns +20%, the sixth and later +50%.
		/// </summary>
		private float[] chainBonus = {0.2f,0.25f,0.3f,0.4f,0.5f};

		/// <summary>
		/// Per-type enemy death counts (types 0 to 12); the next two arrays count frozen and burst
		/// circles by the integer part of their size, with sizes 5 and up in the last slot.
		/// </summary>
		private int[] enemyDeathCountTbl = new int[13];
		private int[] makeCircleCountTbl = new int[6];
		private int[] burstCircleCountTbl = new int[6];

		/// <summary>
		/// Inner edges of the frame in world units, read from the frame pieces in createFrame;
		/// placement, clamping and grass layout all rely on them.
		/// </summary>
		private float frame_left;
		private float frame_top;
		private float frame_right;
		private float frame_bottom;
		
		/// <summary>
		/// Set whenever circle area may have changed; the game loop recomputes coverage only on
		/// frames where it is true, then clears it.
		/// </summary>
		private bool calcRateFlag = false;

		/// <summary>
		/// Index of the active entry in igsd.wind.
		/// </summary>
		private int gravIndex = 0;
		
		/// <summary>
		/// Growth of the held circle's diameter per 1/60 s; the next field is the diameter a new
		/// circle starts at.
		/// </summary>
		private float sizeUpSpeed = 0.04f;
		private float initCircleSize = 0.86f;
		/// <summary>
		/// Seconds until the next wind entry; a value of zero or less stops wind changes for the
		/// rest of the stage.
		/// </summary>
		private float gravTime = 1.0f;

		/// <summary>
		/// Placements left; decremented for every new circle, but only enforced and displayed under
		/// the count end rule.
		/// </summary>
		private int createLimit = 10;
		
		private int startNormalEnemy = 1;
		private int startBrakeEnemy = 1;
		private float breakMiniSize = 0.0f;

		/// <summary>
		/// nowRate is frozen-circle area divided by areaMax; the stage clears under the area rule
		/// once it reaches clearRate.
		/// </summary>
		private float nowRate = 0;
		private float clearRate = 0.66f;
		private float areaMax = 0;

		/// <summary>
		/// Position and diameter captured at clear; update_result_clear_Grass grows grass outward
		/// from these points.
		/// </summary>
		struct ClearPoint
		{
			public Vector3 pos;
			public float size;
		}
		private List<ClearPoint> clearList = new List<ClearPoint>();

		/// <summary>
		/// Why the stage ended; set just before moving to result_clear or result_continue.
		/// </summary>
		private enum enumClearFlag
		{
			non,
			clear,
			failed_timeup,
			failed_createover,
			max
		}
		private enumClearFlag clearFlag = enumClearFlag.non;

		/// <summary>
		/// Read by the caller through GetEndType after CheckGameEnd returns true.
		/// </summary>
		public enum enumInGameEndType
		{
			non,
			clear,
			clear_close,
			failed,
			failed_retry,
			max
		}
		private enumInGameEndType endType = enumInGameEndType.non;

		/// <summary>
		/// Stage definition loaded in setupStageData; almost every method reads its setting, map,
		/// enemy, block, tree or wind data.
		/// </summary>
		[SerializeField]private InGameStageData.StageData igsd = null;

		/// <summary>
		/// Active item effect; PushItemButton only accepts a new item while this is non, so at most
		/// one runs at a time.
		/// </summary>
		private enum enumSpecialType
		{
			non,
			slow,
			hurry,
			barrier,
			max
		}
		private enumSpecialType specialType = enumSpecialType.non;
		/// <summary>
		/// Remaining seconds of the active effect; specialTimeMax is the full length used for the
		/// UI ratio.
		/// </summary>
		private float specialTime = 0;
		private float specialTimeMax = 5.0f;
		private float specialTimeInit = 5.0f;

		/// <summary>
		/// One visible item: its master data ID and the owned count from ConnectionData.
		/// </summary>
		struct ItemBox
		{
			public int itemID;
			public int count;
		}
		private ItemBox[] itemBox;
		/// <summary>
		/// Index into itemBox chosen by PushItemButton; -1 until the first item button press.
		/// </summary>
		private int useItemIndex = -1;

		private Sound.SoundManager sm;

		/// <summary>
		/// Every phase change goes through here so the new handler starts from step 0.
		/// </summary>
		void setState(enumState s){ state = s; stateStep = 0;}
		/// <summary>
		/// Containers must be found before SetInit moves the state to init, since init parents
		/// everything under them.
		/// </summary>
		void Start()
		{
			setupObjTop();
		}
		/// <summary>
		/// Nothing runs while state is non; SetInit is what starts a stage.
		/// </summary>
		void Update()
		{
			deltaTime = Time.deltaTime;
			
			switch(state)
			{
			case enumState.non: break;
			case enumState.init: Update_init(); break;
			case enumState.game: Update_game(); break;
			case enumState.pause: Update_pause(); break;
			case enumState.pause_end: Update_pauseend(); break;
			case enumState.item_pause: Update_itempause(); break;
			case enumState.item_pause_end: Update_itempauseend(); break;
			case enumState.result_clear: Update_result_clear(); break;
			case enumState.result_continue: Update_result_continue(); break;
			case enumState.result_failed: Update_result_failed(); break;
			case enumState.tutorial: Update_tutorial(); break;
			case enumState.end: Update_end(); break;
			}
		}
		/// <summary>
		/// Step 0 builds the whole stage in one frame, step 1 idles until an outside call such as
		/// CountDown(0) advances stateStep, and any later step spawns enemies and starts play or
		/// the tutorial.
		/// </summary>
		void Update_init()
		{
			if(stateStep == 0)
			{
				// Must run first; every step below reads igsd.
				setupStageData();
				setupItemBox();
				
				mainTime = 0.0f;
				
				nowRate = 0.0f;
				stageScore = 0;
				stageRank = 0;
				specialType = enumSpecialType.non;
				specialTime = 0;
				allEnemyDestroy = false;
				flagGiveup = false;
				
				clearList.Clear();
				
				chainCount = 0;
				chainTime = 0;

				comboCount = 0;
				maxChainCount = 0;
				breakCount = 0;
				attackCount = 0;
				continueCount = 0;

				enemyCountNotStun = 0;
				bonusTreeCount = 0;

				for(int i=0;i<enemyDeathCountTbl.Length;i++){enemyDeathCountTbl[i] = 0;}
				for(int i=0;i<makeCircleCountTbl.Length;i++){makeCircleCountTbl[i] = 0;}
				for(int i=0;i<burstCircleCountTbl.Length;i++){burstCircleCountTbl[i] = 0;}

				// Placement budget and time limit come straight from the stage settings.
				createLimit = igsd.setting.count;
				timeLimit = igsd.setting.time;
				
				// A stage without an enemy list starts with zero enemies rather than failing.
				if(igsd.enemy == null) enemyStartCount = enemyCount = 0;
				else enemyStartCount = enemyCount = igsd.enemy.Length;
				
				clearFlag = enumClearFlag.non;

				init_Gravity();
				
				createSoundManager();
				
				createBG();
				createBlocks();
				createTrees();
				// createFrame sets the frame bounds, so it must precede createGrasses,
				// setCamera-independent layout and calcAreaMax, which all read them.
				createFrame();
				createGrasses();
				setCamera();
				
				calcAreaMax();
				
				// createUIHead also creates the windows and begin title; the display calls below
				// need uiHead, and several of them use it without a null check.
				createUIHead();
				
				if(tutorialFlag)CreateTutorialObj();
						
				setupScoreGage();

				// The web view is created after the other UI and moved last among its siblings so
				// it draws over them.
				createWebView();
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.time)
					dispUITime();
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.count)
					dispUICreateLimit();
				if(uiHead)uiHead.SetRule(igsd.setting.endRule,igsd.setting.clearRule);
				if(igsd.setting.clearRule == InGameStageData.enumIgsdClearRule.area)
					dispUIRate();
				if(igsd.setting.clearRule == InGameStageData.enumIgsdClearRule.enemy)
					dispUIEnemyCount();
					
				dispUIItemCount();
				initUIItemTime();
				dispUIScore();
				dispUIWindDir();
				dispChain();
				createWindEffect();
				
				setWebViewSibling();
				
				stateStep++;
			}else if(stateStep == 1){
				
			}else{
				// Enemies appear only after the countdown step, so they cannot move or collide
				// during it.
				createEnemys();
				
				// Gives Update_game or Update_tutorial one more second before the begin title is
				// removed.
				stateTime = 1.0f;
				sm.Play(Sound.SoundType.PUZZLE_BGM);

				if(tutorialFlag)setState(enumState.tutorial);
				else setState(enumState.game);
			}
		}

		/// <summary>
		/// Order matters: timers first, then clear checks, then failure checks, then object
		/// updates, so a clear and a failure detected in the same frame resolve as a clear.
		/// </summary>
		void Update_game()
		{
			mainTime += deltaTime;
			
			// The platform back key opens the pause menu instead of playing this frame.
			if(Utility.SingletonMonobehaviour<Platform>.Instance.IsBackKey())
			{
				SetPause();
				return;
			}

			// The chain clock runs only while no circle is held; with chainCount 3 the index is 2,
			// so the next release must come within 8 s of the last.
			if(myCircle == null)
			{
				if(chainCount >= 1)
				{
					chainTime += deltaTime;
					int chaintmp = chainCount-1;
					if(chaintmp > 4)chaintmp = 4;
					if(chainTime > chainTimeTbl[chaintmp])
					{
						chainCount = 0;
					}
				}
			}
			
			if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.time)
				dispUITime();
			
			// When the effect runs out, its visual is removed and specialType returns to non,
			// which reopens the item buttons.
			if(specialType != enumSpecialType.non)
			{
				specialTime -= deltaTime;
				if(specialTime <= 0)
				{
					if(specialType == enumSpecialType.barrier)
					{
						if(myCircle != null)
						{
							destroyBarrierEffect();
						}
					}

					if(specialType == enumSpecialType.hurry)
					{
						if(myCircle != null)
						{
							destroyHurryEffect();
						}
					}
					
					if(specialType == enumSpecialType.slow)
					{
						destroyStopEffect();
					}

					specialTime = 0;
					specialType = enumSpecialType.non;
				}
				
				dispUIItemTime();
			}
			
			// Removes the begin title once stateTime, set to 1 by the phase that showed it, has
			// counted down.
			if(objBeginCount != null)
			{
				stateTime -= deltaTime;
				if(stateTime <= 0.0f)
				{
					GameObject.Destroy(objBeginCount);
					objBeginCount = null;
					uiInGameBeginTitle = null;
					stateTime = 0.0f;
				}
			}
			
			// Coverage is recomputed only when some circle changed.
			if(igsd.setting.clearRule == InGameStageData.enumIgsdClearRule.area && calcRateFlag == true)
			{
				calcRateFlag = false;

				calcRate();
				dispUIRate();
				if(nowRate >= clearRate)
				{
					clearFlag = enumClearFlag.clear;
					
					// Order matters: clearExScore reads nowRate and tree states, and
					// setClearList_Circle must capture the circles before clearAllCircle changes
					// them.
					clearExScore();
					
					setClearList_Circle();
					
					clearAllCircle();

					destroyAllEnemy();

					setState(enumState.result_clear);
					return;
				}
			}
			
			// Under the enemy rule, the UI and the clear check only run when the count of live,
			// non-stunned enemies changes.
			if(igsd.setting.clearRule == InGameStageData.enumIgsdClearRule.enemy)
			{
				int count = calcNotStunEnemys();
				if(enemyCountNotStun != count)
				{
					enemyCountNotStun = count;
					dispUIEnemyCount();
					
					if(enemyCountNotStun <= 0)
					{
						clearFlag = enumClearFlag.clear;
							
						clearExScore();
						
						setClearList_Circle();
						
						clearAllCircle();
						
						setClearList_Enemy();
						
						destroyAllEnemy();
						
						setState(enumState.result_clear);
						return;
					}
				}
			}
			
			// Time-rule failure clamps mainTime to the limit so the remaining time never shows
			// negative, then offers a continue.
			if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.time && mainTime >= timeLimit)
			{
				mainTime = timeLimit;
				clearFlag = enumClearFlag.failed_timeup;
				setState(enumState.result_continue);
				return;
			}
			
			// Out of placements: while a circle is still held the deadline keeps moving to one
			// second ahead, so after the last release the player has one more second before
			// failure.
			if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.count && createLimit <= 0)
			{
				if(myCircle != null)
				{
					timeLimit = mainTime+1.0f;
				}else{
					if(mainTime >= timeLimit)
					{
						mainTime = timeLimit;
						clearFlag = enumClearFlag.failed_createover;
						setState(enumState.result_continue);
						return;
					}
				}
			}

			update_game_MyCircle();
			update_game_Enemy();
			update_game_Circle();
			update_game_Gravity();
			update_game_Grass();
			update_game_Tree();
		}
		/// <summary>
		/// Reads touches only, and only finger 0; true just on the frame that finger goes down,
		/// false when there are no touches.
		/// </summary>
		bool GetInputDown()
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.fingerId == 0)
				{
					if(touch.phase == TouchPhase.Began)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		/// <summary>
		/// Screen position of finger 0, or the screen origin when no touch is present.
		/// </summary>
		Vector2 GetInputPosition()
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.fingerId == 0)
				{
					return touch.position;
				}
			}
			
			return new Vector2(0,0);
		}
		/// <summary>
		/// True while finger 0 is down in any phase short of Ended or Canceled.
		/// </summary>
		bool GetInput()
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.fingerId == 0)
				{
					if(touch.phase == TouchPhase.Began)return true;
					if(touch.phase == TouchPhase.Moved)return true;
					if(touch.phase == TouchPhase.Stationary)return true;
					if(touch.phase == TouchPhase.Ended)return false;
					if(touch.phase == TouchPhase.Canceled)return false;
				}
			}
			
			return false;
		}
		/// <summary>
		/// With no circle held, a press either bursts a frozen circle, is blocked, or spawns a new
		/// one; with a circle held, dragging moves and grows it, and letting go freezes it and
		/// scores it.
		/// </summary>
		void update_game_MyCircle()
		{
			if(myCircle == null)
			{
				bool canCreateMyCircle = true;
				// Under the count rule no new circle can start once placements reach 0.
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.count && createLimit <= 0)
				{
					canCreateMyCircle = false;
				}

				if(GetInputDown() == true && canCreateMyCircle == true)
				{
					// z is zeroed so distance checks stay in the 2D plane.
					Vector3 v = Camera.main.ScreenToWorldPoint(GetInputPosition());
					v.z = 0;
					float size = initCircleSize;
					bool cancel = true;
					// A press close to a frozen circle, probed with a small 0.2 diameter, bursts
					// that circle instead of spawning one.
					if(checkCircleHit(v,0.2f) == true)
					{
						//circle touch return
						touchCircle(v,size);
						
						calcRateFlag = true; 

						cancel = false;
					}else if(checkFrameHit(v,0.2f)){
						cancel = false;
					}else{

						// Tries to push the spawn point out of overlaps by 1.4 times each overlap;
						// v only changes when the pushed spot fits, and the checks below still
						// decide whether to spawn.
						checkMyCircleExtension(ref v, size, 1.4f);

						// Pressing directly on a block only plays a touch sound.
						if(touchBlock(v) == true)
						{
							//block touch cancel
							cancel = false;
							
							sm.Play(Sound.SoundType.OBJ_TOUCH);
						}else if(checkEnemyHit(v,size)){
							//nothing
							cancel = false;
						}else if(checkBlockHit(v,size)){
							cancel = false;
							sm.Play(Sound.SoundType.OBJ_TOUCH);
						}else if(checkFrameHit(v,size)){
							cancel = false;
						}else if(checkCircleHit(v,size)){
							touchCircle(v,size);

							calcRateFlag = true;

							cancel = false;
						}
					}

					// cancel stays true only when none of the checks above claimed the press, and
					// only then is a new circle made.
					if(cancel == true)
					{
						//new circle create
						if(specialType == enumSpecialType.barrier)
						{
							sm.Play(Sound.SoundType.ITEM_BARRIRER);
						}else if(specialType == enumSpecialType.hurry)
						{
							sm.Play(Sound.SoundType.ITEM_HURRY);
						}else{
							sm.Play(Sound.SoundType.BALL_GROW);
						}


						createMyCircle(v,size);
						// Decremented in every rule, but shown only under the count rule.
						createLimit--;
						
						if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.count)
							dispUICreateLimit();
							
						//first mouse vector
						mouseWorldVec = Camera.main.ScreenToWorldPoint(GetInputPosition());
						
						//Enemy tracking to MyCircle
						if(checkTrackingEnemy())
						{
							sm.Play(Sound.SoundType.ENEMY_NOTICE);
						}
					}
				}
			}else{
				
				// Holding: move by the finger delta, clamp to the frame, refuse the move on
				// contact, then grow if there is room.
				if(GetInput() == true)
				{
					//update MyCircle
					float size = myCircle.transform.localScale.x;
					
					mouseWorldVecOld = mouseWorldVec;
					mouseWorldVec = Camera.main.ScreenToWorldPoint(GetInputPosition());
					
					// Delta between this frame's and last frame's pointer world positions.
					Vector3 dis = mouseWorldVec-mouseWorldVecOld;
					
					Vector3 tmpV = myCircle.transform.position + dis;
					tmpV.z = 0;

					bool hitFlag = false;

					// Keeps the whole circle inside the frame: with frame_left -4 and size 2 the
					// centre cannot go below x = -3.
					float limitL = frame_left+size/2.0f;
					float limitR = frame_right-size/2.0f;
					float limitD = frame_bottom+size/2.0f;
					float limitU = frame_top-size/2.0f;
					if(tmpV.x < limitL)tmpV.x = limitL;
					if(tmpV.x > limitR)tmpV.x = limitR;
					if(tmpV.y < limitD)tmpV.y = limitD;
					if(tmpV.y > limitU)tmpV.y = limitU;

					
					// Any contact with an enemy, block or frozen circle cancels this frame's move
					// and keeps the old position.
					if(checkEnemyHit(tmpV , size) == true)
					{
						tmpV = myCircle.transform.position;
					}else if(checkBlockHit(tmpV , size) == true)
					{
						tmpV = myCircle.transform.position;
					}else if(checkCircleHit(tmpV , size) == true)
					{
						tmpV = myCircle.transform.position;
					}

					

					
					if(hitFlag == false)
					{
						myCircle.transform.position = tmpV;

						// At 60 fps deltaTime*60 is 1, so the diameter grows 0.04 per frame, or
						// 0.12 with the hurry item.
						float sizeUp = size + sizeUpSpeed*deltaTime*60.0f;
						if(specialType == enumSpecialType.hurry)
						{
							sizeUp = size + sizeUpSpeed*deltaTime*60.0f*3.0f;
						}
						// Raising the centre by half the growth keeps the bottom edge fixed while
						// the circle grows upward.
						tmpV.y = tmpV.y + (sizeUp-size)/2;

						// Growth is skipped this frame if the larger circle cannot be pushed into
						// a free spot or would touch an enemy; otherwise tmpV is the pushed
						// centre.
						if(checkMyCircleExtension(ref tmpV , sizeUp , 1.1f) == true)
						{
						}else{
							if(checkEnemyHit(tmpV,sizeUp) == true)
							{
							}else{
								myCircle.transform.position = tmpV;
								GameCircle gc = myCircle.GetComponent<GameCircle>();
								gc.SetSize(sizeUp);
							}
						}
					}
					
				}else{
					
					// change circle
					Vector3 vBreak = myCircle.transform.position;
					// Release: the held circle is destroyed and a frozen copy of the same position
					// and size is created in circleTop.
					float sizeBreak = myCircle.transform.localScale.x;
					destroyMyCircle();
					createCircle(vBreak,sizeBreak);

					sm.Play(Sound.SoundType.BALL_CREATE);
					
					//chain count
					chainCount++;
					// Restarts the chain clock used while no circle is held.
					chainTime = 0;
					dispChain();
					
					//combo count
					if(chainCount >= 2)
					{
						comboCount++;
					}

					//max chain count
					if(chainCount >= maxChainCount)
					{
						maxChainCount = chainCount;
					}

					//calc score
					float xx = sizeBreak/8.41f;
					if(xx > 1.0f)xx = 1.0f;
					// Score grows with the square of size relative to 8.41, capped at 5000: size
					// 4.205 gives 0.5 squared times 5000 = 1250, and as the second circle of a
					// chain +20% makes 1500.
					float scoreBase = xx*xx*100.0f*50.0f;
					//score chain
					if(chainCount >= 2)
					{
						int chaintmp = chainCount-2;
						if(chaintmp > 4)chaintmp = 4;
						//chain bonus
						float ratio = chainBonus[chaintmp];
						scoreBase = scoreBase + (scoreBase*ratio);

						sm.Play(Sound.SoundType.CHAIN);
					}

					// Truncated down to a multiple of 10, so 1257 becomes 1250.
					int sc = (int)scoreBase;
					sc = sc/10;
					sc = sc*10;

					stageScore += sc;
					dispUIScore();
				}
			}
		}
		/// <summary>
		/// Clamps each frozen circle's centre, not its edge, back inside the frame rectangle.
		/// </summary>
		void update_game_Circle()
		{
			foreach(Transform t in circleTop.transform) 
			{
				if(t.position.x < frame_left)t.position = new Vector3(frame_left,t.position.y,0);
				if(t.position.x > frame_right)t.position = new Vector3(frame_right,t.position.y,0);
				if(t.position.y < frame_bottom)t.position = new Vector3(t.position.x,frame_bottom,0);
				if(t.position.y > frame_top)t.position = new Vector3(t.position.x,frame_top,0);
			}
		}
		/// <summary>
		/// Moves each active enemy one step. Dead, attacking, splitting, stunned and damaged
		/// enemies are skipped, and the slow item stops every enemy.
		/// </summary>
		void update_game_Enemy()
		{
			foreach(Transform t in enemyTop.transform) 
			{
				GameEnemy e = t.GetComponent<GameEnemy>();

				float size = t.localScale.x;
				Vector3 v = t.position;
				Vector3 v3 = v;
				float speed = e.speed;
				
				if(e.GetState() == GameEnemy.enemyState.death)continue;
				if(e.GetState() == GameEnemy.enemyState.paraattack)continue;
				if(e.GetState() == GameEnemy.enemyState.split)continue;
				if(e.GetState() == GameEnemy.enemyState.stun)continue;
				if(e.GetState() == GameEnemy.enemyState.damage)continue;
				if(specialType == enumSpecialType.slow)continue;
				
				// A dividing enemy whose timer ran out spawns a child at 0.6 size and 1.25 speed
				// in a random direction, skips moving this frame, and waits another 10 s; with 10
				// children it only resets the timer.
				if(e.IsDivision() == true && e.GetDivTime() <= 0.0f)
				{
					if(e.GetDivChildCount() >= 10)
					{
						e.SetDivTime(10.0f);
					}else{
						float mode = -1.0f;
						float tmpsize = size*0.6f;
						float tmpspeed = e.speed*1.25f;
						GameObject tmpobj = createEnemy(e.GetDivType(),tmpsize,tmpspeed,1.0f,v,(int)mode,e.retTime,false);
						e.SetDivChild(tmpobj);
						
						enemyStartCount++;
						
						e.SetSplit();
						e.SetDivTime(10.0f);
						continue;
					}
				}
				
				// Trackers steer at the held circle at double speed unless the barrier item is
				// active.
				if(e.IsTracking() && myCircle)
				{
					if(specialType != enumSpecialType.barrier)
					{
						Vector3 tracking = myCircle.transform.position;
						Vector3 vectracking = tracking - v;
						e.SetDir(vectracking.normalized);
						speed *= 2.0f;
					}
				}
				
				// Speed is per 1/60 s, so the step is frame-rate independent.
				v3 += e.dir * speed * deltaTime * 60.0f ;
				v3.z = 0;
				
				Vector2 o2 = new Vector2(v.x,v.y);
				Vector2 t2 = new Vector2(v3.x,v3.y);
				Vector2 dir2 = t2 - o2;
				// Layer 12 is left out of the cast; the rest are tested along the path plus 0.3
				// extra so a bounce happens before overlap.
				int layerMask = ~(1<<12);
				float extSize = 0.3f;
				// Sweeps the enemy's full radius from its old to its new position; the first hit
				// that enemyHitAction handles ends the loop.
				RaycastHit2D[] hits = Physics2D.CircleCastAll(o2,size/2.0f,dir2,dir2.magnitude+extSize,layerMask);
				
				foreach(RaycastHit2D hit in hits)
				{
					if(hit.collider != null)
					{
						if(hit.transform)
						{
							if(enemyHitAction(hit,e,ref v3, v, o2, size, speed,dir2) == true)
							{
								break;
							}
						}
					}
				}
				
				t.position = v3;
			}
		}
		/// <summary>
		/// Decides what a cast hit does to enemy e. Returns true when v has been reset to the old
		/// position o and the direction possibly changed; false leaves the planned move in place.
		/// </summary>
		bool enemyHitAction(RaycastHit2D hit,GameEnemy e,ref Vector3 v, Vector3 o, Vector2 o2, float size, float es, Vector2 dir2)
		{
			bool action = false;
			bool paraFlag = false;
			bool trackcancel = false;
			
			// Without the barrier the held circle is destroyed, the chain is reset and breakCount
			// rises, but the enemy keeps moving; with the barrier the enemy bounces.
			if(hit.transform.gameObject.layer == LayerMask.NameToLayer("MyCircle"))
			{
				if(specialType == enumSpecialType.barrier)
				{
					action = true;
				}else{
					//MyCircle
					destroyMyCircle();
					sm.Play(Sound.SoundType.BALL_SCRAPE);
					
					//chain cancel
					chainCount = 0;
					dispChain();
					
					breakCount++;
				}
			}
			
			// Attacking enemies damage the frozen circle and bounce; parasites damage it and turn
			// to face its centre; a tracker chasing a held circle stops for this frame; other
			// enemies bounce.
			if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Circle"))
			{
				action = true;
				
				if(e.IsAttack())
				{
					//damage to circle
					GameCircle gc = hit.transform.gameObject.GetComponent<GameCircle>();
					gc.Damage(0.1f);
					sm.Play(Sound.SoundType.BALL_SCRAPE);
					calcRateFlag = true;
				}else if(e.IsParasite())
				{
					action = false;
					paraFlag = true;
					
					//damage to circle
					GameCircle gc = hit.transform.gameObject.GetComponent<GameCircle>();
					gc.Damage(0.1f);
					sm.Play(Sound.SoundType.BALL_SCRAPE);
					calcRateFlag = true;
					
					e.SetParaAttack();
				}else if(e.IsTracking() && myCircle){
					action = false;
					trackcancel = true;
				}
			}
			
			// Frames and blocks bounce enemies, except trackers chasing a held circle, which stop
			// for the frame instead.
			if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Frame"))
			{
				action = true;
				if(e.IsTracking() && myCircle)
				{
					action = false;
					trackcancel = true;
				}
			}
			
			if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Block"))
			{
				action = true;
				if(e.IsTracking() && myCircle)
				{
					action = false;
					trackcancel = true;
				}
			}
			
			// Parasite hits take priority over every other outcome.
			if(paraFlag)
			{
				v = o;
				Vector2 temp = hit.transform.position;
				Vector2 dir = temp - o2;
				e.SetDir(dir.normalized);
				return true;
			}
			
			// Bounces off a frozen circle point away from its centre and are then turned to a free
			// direction; other bounces mirror the path across the hit normal.
			if(action)
			{
				v = o;
				if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Circle"))
				{
					Vector2 temp = hit.transform.position;
					Vector2 temp2 = o2 - temp;
					temp2 = temp2.normalized;
					// The step length is speed*deltaTime*60, the same distance the enemy moves per
					// frame.
					checkEnemyReflex(ref temp2,v,size,es*deltaTime*60.0f);
					
					e.SetDir(temp2);
				}else{
					Vector2 ref2 = Vector2.Reflect(dir2,hit.normal);
					e.SetDir(ref2.normalized);
				}
				return true;
			}
			
			// Trackers hold position when their path is blocked rather than bouncing away from the
			// player.
			if(trackcancel)
			{
				v = o;
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Applies the first wind entry, or zero gravity with gravTime -1 when the stage has no
		/// wind, so the wind never changes.
		/// </summary>
		void init_Gravity()
		{
			gravIndex = 0;
			
			float grav_x = 0;
			float grav_y = 0;
			float grav_t = -1.0f;
			// Both null and empty wind lists fall back to no wind.
			if(igsd.wind != null && igsd.wind.Length > 0)
			{
				grav_x = igsd.wind[gravIndex].grav_x;
				grav_y = igsd.wind[gravIndex].grav_y;
				grav_t = igsd.wind[gravIndex].time;
			}
			Physics2D.gravity = new Vector2(grav_x,grav_y);
			gravTime = grav_t;
		}
		/// <summary>
		/// Cycles through the wind entries when each entry's time runs out, wrapping from the last
		/// back to the first; an entry whose time is zero or less stops further changes.
		/// </summary>
		void update_game_Gravity()
		{
			if(gravTime > 0.0f)
			{
				gravTime -= deltaTime;
				if(gravTime <= 0)
				{
					gravIndex++;
					if(igsd.wind != null)
					{
						if(gravIndex >= igsd.wind.Length)
						{
							gravIndex = 0; 
						}
						
						float grav_x = igsd.wind[gravIndex].grav_x;
						float grav_y = igsd.wind[gravIndex].grav_y;
						float grav_t = igsd.wind[gravIndex].time;
						Physics2D.gravity = new Vector2(grav_x,grav_y);
						gravTime = grav_t;
						dispUIWindDir();
						updateWindEffect();
					}
				}
			}
		}

		/// <summary>
		/// Marks each grass tile grown if it touches a frozen circle or the held circle; sizeOffset
		/// enlarges the tiles. Returns true only if every tile is grown.
		/// </summary>
		bool update_game_Grass(float sizeOffset = 0.0f)
		{
			bool allGrowFlag = true;
			foreach(Transform t in grassTop.transform) 
			{
				Vector3 v = t.position;
				float size = t.localScale.x+sizeOffset;
				bool growFlag = false;
				// Passing size/2 into a diameter check makes the reach the circle's radius plus a
				// quarter of the tile scale: 0.25 for a scale-1 tile.
				if(checkCircleHit(v,size/2)==true)
				{
					growFlag = true;
				}
				if(growFlag == false)
				{
					if(checkMyCircleHit(v,size/2)==true)
					{
						growFlag = true;
					}else{
						allGrowFlag = false;
					}
				}
				
				GrassObj01 g1 = t.gameObject.GetComponent<GrassObj01>();
				g1.SetGrow(growFlag);
			}
			
			return allGrowFlag;
		}
		/// <summary>
		/// Same coverage test as the grass, applied to trees.
		/// </summary>
		bool update_game_Tree(float sizeOffset = 0.0f)
		{
			bool allGrowFlag = true;
			foreach(Transform t in treeTop.transform) 
			{
				Vector3 v = t.position;
				float size = t.localScale.x+sizeOffset;
				bool growFlag = false;
				if(checkCircleHit(v,size/2)==true)
				{
					growFlag = true;
				}
				if(growFlag == false)
				{
					if(checkMyCircleHit(v,size/2)==true)
					{
						growFlag = true;
					}else{
						allGrowFlag = false;
					}
				}
				
				GameTree t1 = t.gameObject.GetComponent<GameTree>();
				t1.SetGrow(growFlag);
			}
			
			return allGrowFlag;
		}
		
		/// <summary>
		/// Opens the option window once on entry, then idles; PushInGameOptionButton leaves through
		/// pause_end.
		/// </summary>
		void Update_pause()
		{
			if(stateStep == 0)
			{
				allObjPause();
				sm.Play(Sound.SoundType.WINDOW_OPEN);
				uiOptionWindow.Show(selectStageNum);
				stateStep++;
			}else if(stateStep == 1){
			
			}
		}
		/// <summary>
		/// Resumes objects and returns to play in one frame.
		/// </summary>
		void Update_pauseend()
		{
			if(stateStep == 0)
			{
				allObjResume();
				setState(enumState.game);
			}
		}
		/// <summary>
		/// Item flow: step 1 waits on the item window; 10 to 13 buy the item, through birth
		/// registration when needed; 20 to 25 send the use request and wait for its window; 30
		/// applies the effect; 40 leaves.
		/// </summary>
		void Update_itempause()
		{
			if(stateStep == 0)
			{
				allObjPause();
				openItemUseWindow();
				stateStep = 1;
			}
			// The blocks are separate ifs, so a block that moves to a later step lets that step
			// run in the same frame, for example 20 to 21 and 22 to 25.
			if(stateStep == 1){
				
			}
			// No code in view sets step 9.
			if(stateStep == 9)
			{
				if(itemBox[useItemIndex].count >= 1)
				{
					stateStep = 20;
				}else{
					stateStep = 10;
				}
			}
			// Resets the purchase flags before the request so step 11 waits for fresh callbacks.
			if(stateStep == 10){
				flagOpenGoldWindow = false;
				flagCloseItemWindow = false;
				itemState = closeItemState.non;
				openItemWindow();
				stateStep++;
			}
			// Continues only once the purchase outcome is known and any gold window has closed: a
			// purchase goes on to use the item, anything else returns to the item window.
			if(stateStep == 11){
				if(itemState != closeItemState.non)
				{
					if(flagOpenGoldWindow == false)
					{
						if(itemState == closeItemState.Buy)
						{
							stateStep = 20;
						}else{
							stateStep = 1;
						}
					}
				}
			}
			// Step 12 shows birth registration first; the window's ShowGoldWindow callback can
			// restart the purchase and jump to step 11.
			if(stateStep == 12){
				flagCloseBirthWindow = false;
				setBirthWindowAndOpenItemWindow();
				openBirthWindow();
				stateStep++;
			}
			if(stateStep == 13){
				if(flagCloseBirthWindow)
				{
					stateStep = 1;
				}
			}
			// Step 21 waits while netItemUsed's callback sets 22 or 23.
			if(stateStep == 20)
			{
				stateStep = 21;
				netItemUsed();
			}
			if(stateStep == 21)
			{
				
			}
			// Steps 22 and 23 tell the window the outcome, then step 25 waits for
			// PushInGameItemUseWindow to send 2 or 3.
			if(stateStep == 22)
			{
				uiItemUseWindow.Close(2);
				stateStep = 25;
			}
			if(stateStep == 23)
			{
				uiItemUseWindow.Close(3);
				stateStep = 25;
			}
			if(stateStep == 25){
				
			}
			// Counts are reloaded from ConnectionData so the UI reflects the server's view after
			// the use request.
			if(stateStep == 30)
			{
				int itemNumMax = itemBox.Length;
				for(int i=0 ; i<itemNumMax ; i++)
				{
					itemBox[i].count = ConnectionData.Instance.ItemCount(itemBox[i].itemID);
				}
				dispUIItemCount();
				
				int itemID = itemBox[useItemIndex].itemID;
				// Item IDs 1, 2 and 3 map to barrier, hurry and slow; only slow takes effect on
				// every enemy at once.
				if(itemID == 1)specialType = enumSpecialType.barrier;
				if(itemID == 2)specialType = enumSpecialType.hurry;
				if(itemID == 3)
				{
					specialType = enumSpecialType.slow;
					sm.Play(Sound.SoundType.ITEM_SLOW);
					SetStopEffect();
				}
				// Every item effect lasts the same specialTimeInit seconds.
				specialTime = specialTimeInit;
				specialTimeMax = specialTimeInit;
				setState(enumState.item_pause_end);
			}
			if(stateStep == 40)
			{
				setState(enumState.item_pause_end);
			}
		}
		void Update_itempauseend()
		{
			if(stateStep == 0)
			{
				allObjResume();
				setState(enumState.game);
			}
		}
		
		/// <summary>
		/// Clear sequence: grow grass outward from the clear points, start tree animations, show
		/// the effect and compute rank, wait for tree score labels and a short delay, then show the
		/// result window; its buttons set step 3 or 4.
		/// </summary>
		void Update_result_clear()
		{
			if(stateStep == 0)
			{
				stateStep = 1;
				stateTime = 0;
			}
			
			if(stateStep == 1)
			{
				stateTime += deltaTime*1.0f;
				// The grass offset is stateTime squared, so growth speeds up: after 2 s the tiles
				// count as 4 units larger.
				if(update_result_clear_Grass(stateTime*stateTime) == true)
				{
					stateStep = 10;
					
					setClearFlag_Tree();
				}
			}
			
			if(stateStep == 10)
			{
				// Counts enemy objects still present; only zero sets allEnemyDestroy.
				enemyCount = enemyTop.transform.childCount;
				if(enemyCount == 0)
				{
					allEnemyDestroy = true;
				}
				
				createClearEffect();
				sm.Play(Sound.SoundType.JINGLE_CLEAR);
				sm.Play(Sound.SoundType.CLEAR_SHINE);
				
				stateStep = 11;
				stateTime = 2.0f;
				// With bonus trees the final delay is 1 s instead of 2 s, but it only starts once
				// every tree score label has been made.
				if(bonusTreeCount > 0) stateTime = 1.0f;
					
				stageRank = checkRank();
			}

			// Step 11 waits here until CreateTreeScore has brought bonusTreeCount to 0 or below.
			if(stateStep == 11 && bonusTreeCount <= 0)
			{
				stateTime -= deltaTime;
				if(stateTime < 0.0f)
				{
					stateTime = 0.0f;
					stateStep = 2;
					createResultClear();
				}
			}

			if(stateStep == 2)
			{
				
			}
			
			// Steps 3 and 4 come from PushResultClearButton.
			if(stateStep == 3)
			{
				setState(enumState.end);
				endType = enumInGameEndType.clear;
			}
			
			if(stateStep == 4)
			{
				setState(enumState.end);
				endType = enumInGameEndType.clear_close;
			}
		}
		

		
		/// <summary>
		/// Like update_game_Grass, but measures each tile against the clear points saved in
		/// clearList, which outlive the cleared circles.
		/// </summary>
		bool update_result_clear_Grass(float sizeOffset = 0.0f)
		{
			bool allGrowFlag = true;
			foreach(Transform t in grassTop.transform) 
			{
				Vector3 v = t.position;
				float size = t.localScale.x+sizeOffset;
				bool growFlag = false;
				
				foreach(ClearPoint cp in clearList)
				{
					// A tile grows when its centre is closer than the sum of both radii; with a
					// point of size 2 and a tile of size 1 the reach is 1.5.
					float L = cp.size/2.0f + size/2.0f;
					float d = Vector2.Distance(cp.pos,v);
					if(d < L)
					{
						growFlag = true;
						break;
					}
				}

				if(growFlag == false)
				{
					allGrowFlag = false;
				}
				
				GrassObj01 g1 = t.gameObject.GetComponent<GrassObj01>();
				g1.SetGrow(growFlag);
			}
			
			return allGrowFlag;
		}
		
		/// <summary>
		/// Offers a continue after time-up or running out of placements. Accepting adds time or
		/// placements and replays the countdown; declining or giving up leads to the failure
		/// result.
		/// </summary>
		void Update_result_continue()
		{
			if(stateStep == 0)
			{
				allObjPause();
				
				// A give-up from the option menu skips the continue offer.
				if(flagGiveup)
				{
					setState(enumState.result_failed);
					return;
				}

				flagCloseContinueWindow = false;
				flagCloseContinueAns = false;
				createContinueWindow();
				stateStep = 1;
			}else if(stateStep == 1)
			{
				// The continue window callback sets both flags; the answer is read only after the
				// close flag is set.
				if(flagCloseContinueWindow)
				{
					if(flagCloseContinueAns)
					  	stateStep = 10;
					else 
						stateStep = 20;
				}
			}else if(stateStep == 10)
			{
				// A continue adds 15 s under the time rule and 5 placements under the count rule.
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.time)
				{
					timeLimit += 15.0f;
					dispUITime();
				}
				
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.count)
				{
					createLimit += 5;
					dispUICreateLimit();
				}
				continueCount++;
				sm.Play(Sound.SoundType.ITEM_HEAL);
				stateStep = 30;
			}else if(stateStep == 20)
			{
				setState(enumState.result_failed);
			}else if(stateStep == 30)
			{
				// The title is only recreated if Update_game already cleared uiInGameBeginTitle;
				// step 31 then waits for CountDown(0) to advance to 32.
				createInGameBeginTitle();
				stateStep++;
			}else if(stateStep == 31)
			{
				
			}else if(stateStep == 32)
			{
				// Gives Update_game one second before it removes the title again.
				stateTime = 1.0f;
				allObjResume();
				setState(enumState.game);
			}
		}
		/// <summary>
		/// Shows the failure window, waits 1 s before accepting buttons at step 2, then ends with
		/// the retry or quit end type chosen by PushResultFaildButton.
		/// </summary>
		void Update_result_failed()
		{
			if(stateStep == 0)
			{
				createResultFaild();
				sm.Play(Sound.SoundType.JINGLE_GAMEOVER);
				stateStep = 1;
				stateTime = 1.0f;
			}
			if(stateStep == 1)
			{
				stateTime -= deltaTime;
				if(stateTime < 0.0f)
				{
					stateTime = 0.0f;
					stateStep = 2;
				}
			}
			if(stateStep == 2)
			{
				
			}
			if(stateStep == 3)
			{
				setState(enumState.end);
				endType = enumInGameEndType.failed_retry;
			}
			if(stateStep == 4)
			{
				setState(enumState.end);
				endType = enumInGameEndType.failed;
			}
		}

		/// <summary>
		/// Scripted stage-1 flow: wait for the countdown, show panels in order, let the player
		/// freeze one circle, burst one, then play until the area target is met, and clear exactly
		/// as Update_game does.
		/// </summary>
		void Update_tutorial()
		{
			// Coverage is kept current in every tutorial step, not only while playing.
			if(calcRateFlag == true)
			{
				calcRateFlag = false;
				calcRate();
				dispUIRate();
			}
			
			if(stateStep == 0)
			{
				if(objBeginCount != null)
				{
					stateTime -= deltaTime;
					if(stateTime <= 0.0f)
					{
						GameObject.Destroy(objBeginCount);
						objBeginCount = null;
						uiInGameBeginTitle = null;
						stateTime = 0.0f;
						
						stateStep = 1;
					}
				}
			}else if(stateStep == 1){
				tutorialPhase(1);
				stateStep = 2;
				stateTime = 1.0f;
			}else if(stateStep == 2){
				stateTime -= deltaTime;
				if(stateTime <= 0.0f)
				{
					stateTime = 5.0f;
					stateStep = 3;
					
					// One grass pass shows grass growing around the circles already on the field.
					update_game_Grass();
				}
			}else if(stateStep == 3){
				stateTime -= deltaTime;
				if(stateTime <= 0.0f)
				{
					stateTime = 0.0f;
					
					tutorialPhase(2);
					
					stateStep = 4;
				}
			}else if(stateStep == 4){
				if(GetInputDown() == true)
				{
					tutorialPhase(3);
					
					stateStep = 5;
				}
			}else if(stateStep == 5){
				if(GetInputDown() == true)
				{
					tutorialPhase(4);
					
					stateStep = 6;
				}
			}else if(stateStep == 6){
				if(GetInputDown() == true)
				{
					tutorialPhase(5);
					
					stateStep = 7;
				}
			}else if(stateStep == 7){
				
				// Step 7 only lets the player move and freeze a circle; enemies stay still and the
				// step ends once the first circle is frozen.
				update_game_MyCircle();
				
				update_game_Circle();
				update_game_Grass();

				if(chainCount >= 1)
				{
					stateStep = 8;
					tutorialPhase(6);
				}
			}else if(stateStep == 8){
				if(GetInputDown() == true)
				{
					tutorialPhase(7);
					stateStep = 9;
					
					// enemy create tutorial 
					createTutorialEnemy();
				}
			}else if(stateStep == 9){
				if(GetInputDown() == true)
				{
					tutorialPhase(8);
					stateStep = 10;
				}
			}else if(stateStep == 10){
				if(GetInputDown() == true)
				{
					tutorialPhase(9);
					stateStep = 11;
				}
			}else if(stateStep == 11){
				
				// Step 11 waits for a tap on a frozen circle; taps elsewhere do nothing, while the
				// tutorial enemy now moves.
				if(GetInputDown() == true)
				{
					//destroy circle
					Vector3 v = Camera.main.ScreenToWorldPoint(GetInputPosition());
					v.z = 0;
					float size = initCircleSize;

					// Uses the full initial circle size as the probe, a looser test than the 0.2
					// used in normal play.
					if(checkCircleHit(v,size) == true)
					{
						//circle touch return
						touchCircle(v,size);
						calcRateFlag = true; 
						tutorialPhase(10);
						stateStep = 12;
					}
				}

				update_game_Circle();
				update_game_Grass();
				update_game_Enemy();
				
			}else if(stateStep == 12){
				update_game_Grass();
				if(GetInputDown() == true)
				{
					tutorialPhase(11);
					stateStep = 13;
				}
			}else if(stateStep == 13){
				update_game_Grass();
				if(GetInputDown() == true)
				{
					tutorialPhase(12);
					stateStep = 14;
				}
			}else if(stateStep == 14){
				update_game_MyCircle();
				
				update_game_Circle();
				update_game_Grass();
				update_game_Enemy();
				

				// Step 14 is normal play without timers or fail checks, until the area target is
				// met.
				if(nowRate >= clearRate)
				{
					tutorialPhase(13);
					
					stateStep = 15;
				}
			}else if(stateStep == 15){
				// Same clear order as in Update_game.
				clearFlag = enumClearFlag.clear;
				
				clearExScore();
				
				setClearList_Circle();
				
				clearAllCircle();
				
				setClearList_Enemy();
				
				destroyAllEnemy();
				
				setState(enumState.result_clear);
				return;
			}
		}


		/// <summary>
		/// Stops the music and returns to non, which makes CheckGameEnd report true; endType was
		/// set by the step that led here.
		/// </summary>
		void Update_end()
		{
			sm.Stop(Sound.SoundType.PUZZLE_BGM);
			setState(enumState.non);
		}


		/// <summary>
		/// Pauses frozen circles, enemies and the wind particles; the held circle is not in
		/// circleTop and is not paused.
		/// </summary>
		void allObjPause()
		{
			foreach(Transform t in circleTop.transform) 
			{
				GameCircle gc = t.GetComponent<GameCircle>();
				gc.Pause();
			}
			foreach(Transform t in enemyTop.transform) 
			{
				GameEnemy e = t.GetComponent<GameEnemy>();
				e.Pause();
			}
			
			pauseWindEffect(true);
		}
		void allObjResume()
		{
			foreach(Transform t in circleTop.transform) 
			{
				GameCircle gc = t.GetComponent<GameCircle>();
				gc.Resume();
			}
			foreach(Transform t in enemyTop.transform) 
			{
				GameEnemy e = t.GetComponent<GameEnemy>();
				e.Resume();
			}
			
			pauseWindEffect(false);
		}
		void OnGUI()
		{
		}
		/// <summary>
		/// Counts enemies neither dead nor stunned; this is the number the enemy clear rule drives
		/// to 0.
		/// </summary>
		int calcNotStunEnemys()
		{
			int count = 0;
			foreach(Transform t in enemyTop.transform) 
			{
				GameEnemy e = t.GetComponent<GameEnemy>();
				
				if(e.GetState() == GameEnemy.enemyState.death)continue;
				if(e.GetState() == GameEnemy.enemyState.stun)continue;
				
				count++;
			}
			
			return count;
		}
		/// <summary>
		/// Uses the stage's area when positive; otherwise takes the frame rectangle minus each
		/// block's disc, treating a block's x scale as its diameter. A frame from -4 to 4 by -6 to
		/// 6 with one block of scale 2 gives 96 - π ≈ 92.86.
		/// </summary>
		float calcAreaMax()
		{
			clearRate = igsd.setting.area;
			areaMax = igsd.map.area;
			if(igsd.map.area <= 0)
			{
				// Width is right minus left written as left*-1 + right; likewise for height.
				float areaW = frame_left*-1+frame_right;
				float areaH = frame_bottom*-1+frame_top;
				areaMax = areaW*areaH;
				float size = 0;
				float areasum = 0;
				foreach(Transform t in blockTop.transform) 
				{
					size = t.localScale.x/2.0f;
					areasum += (size*size*Mathf.PI);
				}
				areaMax -= areasum;
			}
			return areaMax;
		}
		/// <summary>
		/// Sums the disc area of every frozen circle and divides by areaMax; overlaps with blocks
		/// or the frame are not subtracted.
		/// </summary>
		void calcRate()
		{
			float size = 0;
			float areasum = 0;
			foreach(Transform t in circleTop.transform) 
			{
				size = t.localScale.x/2.0f;
				areasum += (size*size*Mathf.PI);
			}
			nowRate = areasum/areaMax;
		}
		/// <summary>
		/// True if any enemy is a tracker; used only to play the notice sound when a circle is
		/// spawned.
		/// </summary>
		bool checkTrackingEnemy()
		{
			foreach(Transform t in enemyTop.transform) 
			{
				GameEnemy e = t.GetComponent<GameEnemy>();
				if(e.IsTracking())
				{
					return true;
				}
				
			}
			
			return false;
		}
		/// <summary>
		/// Thresholds are checked in rising order so the highest one reached wins; rank types other
		/// than score always give 0.
		/// </summary>
		int checkRank()
		{
			int rank = 0;
			if(igsd.setting.rankType == InGameStageData.enumIgsdRankType.score)
			{
				rank = 0;
				if(stageScore >= igsd.setting.rank1)rank = 1;
				if(stageScore >= igsd.setting.rank2)rank = 2;
				if(stageScore >= igsd.setting.rank3)rank = 3;
			}
			return rank;
		}
		/// <summary>
		/// Searches all descendants, including this object, by exact name; if two share a name the
		/// last one found wins.
		/// </summary>
		void setupObjTop()
		{
			Transform[] trs = GetComponentsInChildren<Transform>();
			foreach(Transform tr in trs)
			{
				if(tr.name == "Circle"){circleTop = tr.gameObject;}
				if(tr.name == "Enemy"){enemyTop = tr.gameObject;}
				if(tr.name == "Block"){blockTop = tr.gameObject;}
				if(tr.name == "Tree"){treeTop = tr.gameObject;}
				if(tr.name == "Effect"){effectTop = tr.gameObject;}
				if(tr.name == "BG"){bgTop = tr.gameObject;}
				if(tr.name == "Grass"){grassTop = tr.gameObject;}
				if(tr.name == "Frame"){frameTop = tr.gameObject;}
				if(tr.name == "UICanvas"){uiTop = tr.gameObject;}
				if(tr.name == "InGameCamera"){inGameCamera = tr.gameObject;}
			}
		}
		/// <summary>
		/// Loads the definition for selectStageNum from the InGameStageData component on this
		/// object.
		/// </summary>
		void setupStageData()
		{
			InGameStageData igSD = GetComponent<InGameStageData>();
			igsd = igSD.GetStageData2MasterData(selectStageNum);
		}
		
		/// <summary>
		/// Builds itemBox from visible master items in two passes: count them, then fill in key
		/// order with the owned counts. Does nothing when ItemData is null.
		/// </summary>
		void setupItemBox()
		{
			if (MasterDataManager.Instance.ItemData != null)
			{
				int itemNumMax = MasterDataManager.Instance.ItemData.Count;
				int[] keys = new int[itemNumMax];
				MasterDataManager.Instance.ItemData.Keys.CopyTo(keys,0);

				bool[] visibles = new bool[itemNumMax];
				int visibleCount = 0;
				for (int i=0 ; i < itemNumMax ; ++i)
				{
					visibles[i] = MasterDataManager.Instance.ItemData[keys[i]].Visible;
					if(visibles[i])
					{
						visibleCount++;
					}
				}

				// Sized to the visible items only, so itemBox indices are not item IDs.
				itemBox = new ItemBox[visibleCount];
				int count = 0;
				for (int i=0 ; i<itemNumMax ; i++)
				{
					if(visibles[i])
					{
						itemBox[count].itemID = keys[i];
						itemBox[count].count = ConnectionData.Instance.ItemCount(keys[i]);
						count++;
					}
				}
			}
		}
		
		/// <summary>
		/// True if a disc of diameter size at vec touches the frame, a live enemy, a block or a
		/// frozen circle.
		/// </summary>
		bool checkHitAll(Vector3 vec, float size)
		{
			if(checkFrameHit(vec,size) == true)
				return true;
			if(checkEnemyHit(vec,size) == true)
				return true;
			if(checkBlockHit(vec,size) == true)
				return true;
			if(checkCircleHit(vec,size) == true)
				return true;
			return false;
		}
		/// <summary>
		/// size is a diameter: the disc hits when its centre is closer than size/2 to any frame
		/// edge.
		/// </summary>
		bool checkFrameHit(Vector3 vec, float size)
		{
			if(vec.x < frame_left+size/2) return true;
			if(vec.x > frame_right-size/2) return true;
			if(vec.y < frame_bottom+size/2) return true;
			if(vec.y > frame_top-size/2) return true;
			return false;
		}
		/// <summary>
		/// Physics overlap of radius size/2; only colliders on the Block layer count.
		/// </summary>
		bool checkBlockHit(Vector3 vec, float size)
		{
			Vector2 vTmp = vec;
			Collider2D[] col = Physics2D.OverlapCircleAll(vTmp,size/2);
			foreach(Collider2D c in col)
			{
				if(c.transform != null && c.transform.gameObject.layer == LayerMask.NameToLayer("Block"))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// True if oe is a direct child of the enemy container.
		/// </summary>
		public bool CheckEnemy(GameObject oe)
		{
			foreach(Transform e in enemyTop.transform)
			{
				if(e.gameObject == oe) 
				{ 
					return true; 
				}
			}
			
			return false;
		}
		/// <summary>
		/// Distance test against every enemy not dead, using x scale as the diameter; touching
		/// exactly at the sum of radii is not a hit.
		/// </summary>
		bool checkEnemyHit(Vector3 vec, float size)
		{
			float r = 0;
			foreach(Transform enemy in enemyTop.transform) 
			{
				GameEnemy ge = enemy.GetComponent<GameEnemy>();
				if(ge.GetState() == GameEnemy.enemyState.death)
					continue;
				
				r = enemy.localScale.x/2 + size/2;
				if(Vector2.Distance(enemy.position, vec) < r)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Same distance test against the held circle; false when none is held.
		/// </summary>
		bool checkMyCircleHit(Vector3 vec, float size)
		{
			if(myCircle != null)
			{
				float r = 0;
				r = myCircle.transform.localScale.x/2 + size/2;
				if(Vector2.Distance(myCircle.transform.position, vec) < r)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Distance test against each frozen circle, using x scale as its diameter.
		/// </summary>
		bool checkCircleHit(Vector3 vec, float size)
		{
			float r = 0;
			foreach(Transform t in circleTop.transform) 
			{
				r = t.localScale.x/2 + size/2;
				if(Vector2.Distance(t.position, vec) < r)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Starting from d2, tries up to 72 directions 5 degrees apart, rotating counterclockwise,
		/// and stops at the first where one step of length s lands clear of frame, frozen circles
		/// and blocks. After a full failed turn d2 is back where it started and false is returned.
		/// </summary>
		bool checkEnemyReflex(ref Vector2 d2, Vector2 v2, float size, float s)
		{
			Quaternion qt = new Quaternion();
			
			for(int tmp = 0 ; tmp < 72 ; tmp++)
			{
				
				Vector2 tmpV2 = v2 + d2*s;
				
				if(checkFrameHit(tmpV2,size) == false && checkCircleHit(tmpV2,size) == false && checkBlockHit(tmpV2,size) == false)
				{
					return true;
				}
				
				// 72 steps of 5 degrees make one full turn.
				float cb = 5.0f;//360/72
				qt = Quaternion.AngleAxis(cb,Vector3.forward);
				d2 = qt * d2;
			}
			return false;
		}
		/// <summary>
		/// Sums push-out vectors for frame overflow and for every overlapping frozen circle, enemy
		/// and block, each scaled by margin, then tests the moved disc. vec is updated and false
		/// returned only when the moved disc is clear; true means it still collides.
		/// </summary>
		bool checkMyCircleExtension(ref Vector3 vec, float size, float margin)
		{
			vec.z = 0;
			float x = 0;
			float y = 0;
			// Frame overflow pushes back by margin times the overflow: size 1 at x -3.7 with
			// frame_left -4 overflows the -3.5 limit by 0.2, so with margin 1.4 it moves 0.28 to
			// -3.42.
			if(vec.x < frame_left+size/2) x += (frame_left+size/2 - vec.x)*margin;
			if(vec.x > frame_right-size/2) x -= (vec.x - (frame_right-size/2))*margin;
			if(vec.y < frame_bottom+size/2) y += (frame_bottom+size/2 - vec.y)*margin;
			if(vec.y > frame_top-size/2) y -= (vec.y - (frame_top-size/2))*margin;
			
			// Each overlap pushes along the line between centres by margin times the overlap
			// depth; a centre exactly on another object's centre normalises to zero and adds no
			// push.
			foreach(Transform t in circleTop.transform)
			{
				if(t != myCircle)
				{
					float L = t.localScale.x/2 + size/2;
					float dis = Vector2.Distance(t.position, vec);
					if(dis < L)
					{
						Vector3 ext = (vec - t.position);
						ext.Normalize();
						ext = ext*(L-dis)*margin;
						
						x += ext.x;
						y += ext.y;
					}
				}
			}
			
			foreach(Transform t in enemyTop.transform)
			{
				if(t != myCircle)
				{
					float L = t.localScale.x/2 + size/2;
					float dis = Vector2.Distance(t.position, vec);
					if(dis < L)
					{
						Vector3 ext = (vec - t.position);
						ext.Normalize();
						ext = ext*(L-dis)*margin;
						
						x += ext.x;
						y += ext.y;
					}
				}
			}
			
			// Blocks are treated as discs with x scale as the diameter, like circles and enemies.
			foreach(Transform t in blockTop.transform)
			{
				if(t != myCircle)
				{
					float L = t.localScale.x/2 + size/2;
					float dis = Vector2.Distance(t.position, vec);
					if(dis < L)
					{
						Vector3 ext = (vec - t.position);
						ext.Normalize();
						ext = ext*(L-dis)*margin;
						
						x += ext.x;
						y += ext.y;
					}
				}
			}
			
			Vector3 tmp = vec;
			if(x != 0 || y != 0)
			{
				tmp = new Vector3(vec.x + x , vec.y + y , vec.z);
			}
			
			// The moved disc must clear every kind of obstacle at once; one push can cause a new
			// overlap, which counts as failure.
			if(checkFrameHit(tmp,size) == true)
			{
				return true;
			}else if(checkCircleHit(tmp,size) == true){
				return true;
			}else if(checkBlockHit(tmp,size) == true){
				return true;
			}else if(checkEnemyHit(tmp,size) == true){
				return true;
			}else{
				vec = tmp;
				return false;
			}
		}
		/// <summary>
		/// Creates the held circle under this object, outside circleTop, and attaches the barrier
		/// or hurry particle as a child so it follows the circle.
		/// </summary>
		void createMyCircle(Vector3 v, float size)
		{
			GameObject obj = Instantiate(prefabMyCircle) as GameObject;
			obj.transform.position = v;
			obj.transform.parent = this.transform;
			GameCircle gc = obj.GetComponent<GameCircle>();
			gc.SetGameMain(this.gameObject);
			gc.SetSize(size);
			
			//barrier effect
			if(specialType == enumSpecialType.barrier)
			{
				// Parenting the effect to the circle means destroying the circle also destroys the
				// effect.
				GameObject objParticle = Instantiate(prefabBarierEffect) as GameObject;
				objParticle.transform.position = v;
				objParticle.transform.parent = obj.transform;
			}
			//hurry effect
			if(specialType == enumSpecialType.hurry)
			{
				GameObject objParticle = Instantiate(prefabHurryEffect) as GameObject;
				objParticle.transform.position = v;
				objParticle.transform.parent = obj.transform;
			}
			
			myCircle = obj;
		}
		/// <summary>
		/// Finds the effect by the name Unity gives an instantiated copy, the prefab name plus
		/// "(Clone)".
		/// </summary>
		void destroyBarrierEffect()
		{
			if(myCircle)
			{
				Transform t = myCircle.transform.FindChild("BarierEffect(Clone)");
				if(t != null)
				{
					Destroy(t.gameObject);
				}
			}
		}
		void destroyHurryEffect()
		{
			if(myCircle)
			{
				Transform t = myCircle.transform.FindChild("HurryEffect(Clone)");
				if(t != null)
				{
					Destroy(t.gameObject);
				}
			}
		}
		/// <summary>
		/// Safe to call when nothing is held; it always leaves myCircle null.
		/// </summary>
		void destroyMyCircle()
		{
			if(myCircle)
			{
				Destroy(myCircle);
				myCircle = null;
			}
		}
		/// <summary>
		/// Frozen circles go under circleTop, which is what coverage, grass, trees and collisions
		/// scan, and they flag coverage for recalculation.
		/// </summary>
		void createCircle(Vector3 v, float size)
		{
			GameObject obj = Instantiate(prefabCircle) as GameObject;
			obj.transform.parent = circleTop.transform;
			obj.transform.position = v;
			GameCircle gc = obj.GetComponent<GameCircle>();
			gc.SetGameMain(this.gameObject);
			gc.SetSize(size);
			gc.SetStay();
			calcRateFlag = true;
			// Buckets by truncated size: 2.7 counts in slot 2, and 5 or more in slot 5.
			int tmp = (int)size;
			if(tmp >= makeCircleCountTbl.Length)tmp = makeCircleCountTbl.Length-1;
			makeCircleCountTbl[tmp]++;
		}
		void createCalcCircle(Vector3 v,float size)
		{
			GameObject obj = Instantiate(prefabCalcCircle) as GameObject;
			obj.transform.position = v;
			obj.transform.SetParent(circleTop.transform,false);
			obj.transform.localScale = new Vector3(size,size,1.0f);
		}
		/// <summary>
		/// A raycast with zero direction tests only the point itself; true if the first collider
		/// there is on the Block layer.
		/// </summary>
		bool touchBlock(Vector3 vec3)
		{
			bool r = false;
			
			Vector2 tmp = vec3;
			// Only the single hit Raycast returns is examined.
			RaycastHit2D hit = Physics2D.Raycast(tmp, Vector2.zero);
			if(hit.collider != null)
			{
				if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Block"))
				{
					r = true;
				}
			}
			return r;
		}
		/// <summary>
		/// Bursts the first frozen circle that overlaps the probe disc, counts it by truncated size
		/// and returns true; false if none overlaps.
		/// </summary>
		bool touchCircle(Vector3 vec,float size)
		{
			float r = 0;
			foreach(Transform t in circleTop.transform) 
			{
				r = t.localScale.x/2 + size/2;
				if(Vector2.Distance(t.position, vec) < r)
				{
					GameCircle gc = t.gameObject.GetComponent<GameCircle>();
					
					if(gc != null)
					{
						gc.TouchDestroyCircle();
						sm.Play(Sound.SoundType.BALL_BRAKE);

						int tmp = (int)gc.size;
						if(tmp >= burstCircleCountTbl.Length)tmp = burstCircleCountTbl.Length-1;
						burstCircleCountTbl[tmp]++;
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Clear bonus: each live, non-stunned enemy adds 1500, or 500 for types 1 and 9; each tree
		/// at state 2, 3 or 4 adds 1000, 1500 or 3000. Under the area rule the total is then scaled
		/// by how far coverage passed the target.
		/// </summary>
		void clearExScore()
		{
			int addscore = 0;
			bonusTreeCount = 0;
			foreach(Transform t in enemyTop.transform)
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				if(ge.GetState() == GameEnemy.enemyState.death)
					continue;
				
				if(ge.GetState() == GameEnemy.enemyState.stun)
					continue;
				
				int plus = 1500;
				if(ge.type == 1||ge.type == 9)plus = 500;

				addscore += plus;
			}
			
			foreach(Transform t in treeTop.transform)
			{
				GameTree t2 = t.gameObject.GetComponent<GameTree>();
				// The tree's state is saved as its clear state before growth stops;
				// setClearFlag_Tree reads it later.
				int state = t2.GetState();
				
				t2.SetClearState(state);
				
				t2.SetGrowStop();

				if(state >= 2)
				{
					int plus = 1000;
					if(state == 2)plus = 1000;
					if(state == 3)plus = 1500;
					if(state == 4)plus = 3000;
					t2.SetScore(plus);
					
					addscore += plus;					
					bonusTreeCount++;
				}
			}
			
			stageScore += addscore;
			
			// Ratio above 1 multiplies the score: 20000 with coverage 0.792 against a target of
			// 0.66 gives 1.2, so 24000, truncated to tens.
			if(igsd.setting.clearRule == InGameStageData.enumIgsdClearRule.area)
			{
				float ratio = nowRate/clearRate;
				if(ratio > 1.0f)
				{
					float tmpscore2 = stageScore;
					int tmpscore3 = (int)(tmpscore2 * ratio);
					tmpscore3 = tmpscore3/10;
					tmpscore3 = tmpscore3*10;
					stageScore = tmpscore3;
				}
			}
			
			dispUIScore();
		}
		public void CreateTutorialObj()
		{
			GameObject obj = Instantiate(prefabTutorial) as GameObject;
			obj.transform.SetParent(uiTop.transform,false);
			objTutorial = obj;
		}
		/// <summary>
		/// Called for each bonus tree during the clear; it places the score label at pos2d, and
		/// each call lowers bonusTreeCount toward the 0 the clear result waits for.
		/// </summary>
		public void CreateTreeScore(Vector2 pos2d, int sc)
		{
			GameObject obj = Instantiate(prefabClearTreeScore) as GameObject;
			obj.transform.SetParent(uiTreeScoreTop.transform,false);
			
			obj.transform.position = pos2d;
			GameObject obj2 = obj.transform.FindChild("ClearTreeScore").gameObject;
			string strtmp = "" + sc;
			obj2.GetComponent<UnityEngine.UI.Text>().text = strtmp;
			bonusTreeCount--;
		}
		/// <summary>
		/// Calls ClearCircle on every frozen circle.
		/// </summary>
		void clearAllCircle()
		{
			foreach(Transform t in circleTop.transform)
			{
				GameCircle gc = t.gameObject.GetComponent<GameCircle>();
				gc.ClearCircle();
			}
		}
		/// <summary>
		/// Stuns every enemy that is neither dead nor already stunned.
		/// </summary>
		void stunAllEnemy()
		{
			foreach(Transform t in enemyTop.transform)
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				
				if(ge.GetState() == GameEnemy.enemyState.death)
					continue;
				
				if(ge.GetState() == GameEnemy.enemyState.stun)
					continue;
				
				ge.SetStun();
			}
		}
		/// <summary>
		/// Sets the death state on every enemy not already dead.
		/// </summary>
		void destroyAllEnemy()
		{
			foreach(Transform t in enemyTop.transform)
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				
				if(ge.GetState() == GameEnemy.enemyState.death)
					continue;
				
				ge.SetDeath();
			}
		}
		/// <summary>
		/// Records the last destroyed enemy's position.
		/// </summary>
		public void DestroyEnemy(GameObject obj)
		{
			lastEnemyPoint = obj.transform.position;
		}
		/// <summary>
		/// Called with a burst circle; every live enemy not stunned, splitting or damaged within
		/// reach takes 1 damage and gives 300 points, or 100 for types 1 and 9. Deaths are counted
		/// per type when Damage returns true.
		/// </summary>
		public void DestroyCircle(GameObject obj, float size)
		{
			Vector3 v = obj.transform.position;
			
			// size*1.5 is used as a diameter, so the reach is the enemy's radius plus 0.75 of the
			// burst size: size 2 against an enemy of scale 1 gives 0.5 + 1.5 = 2.
			float radious = size*1.5f;//(size/2)*3;
			float r = 0;
			foreach(Transform t in enemyTop.transform) 
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				
				if(ge.GetState() == GameEnemy.enemyState.death)
					continue;
				
				if(ge.GetState() == GameEnemy.enemyState.stun)
					continue;
				
				if(ge.GetState() == GameEnemy.enemyState.split)
					continue;
				
				if(ge.GetState() == GameEnemy.enemyState.damage)
					continue;
				
				r = t.localScale.x/2+radious/2;
				if(Vector2.Distance(t.position, v) < r)
				{
					if(ge.Damage(1.0f,obj.transform.position) == true)
					{
						enemyDeathCountTbl[ge.type]++;
					}
					
					//damage
					int plus = 300;
					if(ge.type == 1||ge.type == 9)plus = 100;
					
					stageScore += plus;
					dispUIScore();
					sm.Play(Sound.SoundType.ENEMY_DAMAGE);
					attackCount++;
				}
			}
		}
		/// <summary>
		/// Ignored during the tutorial and outside the game phase.
		/// </summary>
		public void SetPause()
		{
			if(tutorialFlag)return;

			if(state == enumState.game)
			{
				sm.Play(Sound.SoundType.ITEM_SELECT);
				setState(enumState.pause);
			}
		}
		/// <summary>
		/// type is an index into itemBox; ignored during the tutorial, outside play, or while an
		/// item effect is running.
		/// </summary>
		public void PushItemButton(int type)
		{
			if(tutorialFlag)return;

			if(state == enumState.game && specialType == enumSpecialType.non)
			{
				useItemIndex = type;
				sm.Play(Sound.SoundType.ITEM_SELECT);
				setState(enumState.item_pause);
			}
		}
		/// <summary>
		/// Accepted only at step 2, when the result window is up: 1 means next, 2 means close.
		/// </summary>
		public void PushResultClearButton(int num)
		{
			if(stateStep == 2)
			{
				if(num == 1)
				{
					stateStep = 3;
					sm.Play(Sound.SoundType.NEXT_BUTTON);
				}
				if(num == 2)
				{
					stateStep = 4;
					sm.Play(Sound.SoundType.WINDOW_CLOSE);
				}
			}
		}
		/// <summary>
		/// Same step check and codes as the clear buttons, for the failure window.
		/// </summary>
		public void PushResultFaildButton(int num)
		{
			if(stateStep == 2)
			{
				if(num == 1)
				{
					stateStep = 3;
					sm.Play(Sound.SoundType.NEXT_BUTTON);
				}
				if(num == 2)
				{
					stateStep = 4;
					sm.Play(Sound.SoundType.WINDOW_CLOSE);
				}
			}
		}
		/// <summary>
		/// Code 4 gives up by exhausting the time or the placements and setting flagGiveup, so
		/// Update_game's failure checks fire after resume and the continue phase goes straight to
		/// failure; 5 and 6 just resume.
		/// </summary>
		public void PushInGameOptionButton(int num)
		{
			if(num == 4)
			{
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.time)
				{
					mainTime = timeLimit;
				}
				
				if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.count)
				{
					createLimit = 0;
					timeLimit = mainTime;
				}
				
				flagGiveup = true;
				setState(enumState.pause_end);
			}else if(num == 5 || num == 6){
				setState(enumState.pause_end);
			}
		}
		/// <summary>
		/// Exposes stateStep so windows can tell which sub-step is waiting.
		/// </summary>
		public int checkGameMainStateStep()
		{
			return stateStep;
		}
		/// <summary>
		/// At step 1: 1 cancels, 11, 21 or 31 send a use request, and 12, 22 or 32 start a
		/// purchase, through birth registration when not registered. At step 25: 2 applies the
		/// effect and 3 leaves.
		/// </summary>
		public void PushInGameItemUseWindow(int num)
		{
			if(stateStep == 1)
			{
				if(num == 1)
				{
					stateStep = 40;
				}
				if(num == 11 || num == 21 || num == 31)
				{
					stateStep = 20;
				}
				if(num == 12 || num == 22 || num == 32)
				{
					stateStep = 10;
					// Unregistered players are sent to step 12 instead of buying directly.
					if(ConnectionData.Instance.IsBirthRegisted == false)
					{
						stateStep = 12;
					}
				}
			}
			
			// Checked after the step-1 block, but none of the step-1 codes leads to 25, so one
			// call cannot pass through both.
			if(stateStep == 25)
			{
				if(num == 2)
				{
					stateStep = 30;
				}
				if(num == 3)
				{
					stateStep = 40;
				}
			}
		}
		/// <summary>
		/// Plays the countdown sounds; 0 also advances stateStep, releasing init step 1 or continue
		/// step 31.
		/// </summary>
		public void CountDown(int num)
		{
			switch(num)
			{
			case 3:sm.Play(Sound.SoundType.COUNTDOWN_3);break;
			case 2:sm.Play(Sound.SoundType.COUNTDOWN_2);break;
			case 1:sm.Play(Sound.SoundType.COUNTDOWN_1);break;
			case 0:sm.Play(Sound.SoundType.COUNTDOWN_GO);stateStep++;break;
			default:break;
			}
		}
			
		/// <summary>
		/// Sends the use request with a fresh GUID token; the callback stores the response and
		/// moves to step 22 on code 0 and to step 23 on any other code, 111 included.
		/// </summary>
		void netItemUsed()
		{
			System.Guid requestToken = System.Guid.NewGuid();
			int itemID = itemBox[useItemIndex].itemID;
			ItemUse.Request request = new ItemUse.Request();
			request.SetItemId_(itemID);
			request.SetRequestToken_(requestToken.ToString());
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunItemUse( request, (ItemUse.Response response) =>
			{
				ConnectionData.Instance.SetItemUse(response);

				if(response.GetStatus_().GetCode_() == 0) //Success
				{
					stateStep = 22;
				}else if(response.GetStatus_().GetCode_() == 111){
					stateStep = 23;
				}else{
					stateStep = 23;
				}
			});
		}
		
		/// <summary>
		/// The wind particle lives under the effect container and is oriented at once from the
		/// current gravity.
		/// </summary>
		void createWindEffect()
		{
			objWindEffect = Instantiate(prefabWindEffect) as GameObject;
			objWindEffect.transform.parent = effectTop.transform;
			updateWindEffect();
		}
		/// <summary>
		/// Points the particles along the gravity vector and places them 9 units upwind, with
		/// particle speed equal to the gravity's magnitude. Gravity (1,0) gives a 90 degree angle,
		/// rotation 270, position (-9,0).
		/// </summary>
		void updateWindEffect()
		{
			if(objWindEffect)
			{
				float halfMap = -9.0f;
				Vector2 v = Physics2D.gravity;
				Vector2 vN = v.normalized;
				float vM = v.magnitude;
				if(vM <= 0)
				{
					vM = 0;
				}else{
					// Vector2.Angle is unsigned, so the x sign turns it into a clockwise angle
					// from up between 0 and 360.
					float angle = Vector2.Angle(vN,new Vector2(0,1));
					if(vN.x < 0)angle = 360-angle;

					objWindEffect.transform.eulerAngles = new Vector3(0,0,360-angle);
					objWindEffect.transform.position = new Vector3(vN.x * halfMap , vN.y * halfMap , 0);

				}
				// Zero gravity keeps the last orientation and sets the speed to 0.
				objWindEffect.GetComponent<ParticleSystem>().startSpeed = vM;
			}
		}
		/// <summary>
		/// Passes true so child particle systems pause and resume together.
		/// </summary>
		void pauseWindEffect(bool flag)
		{
			if(flag == false)
			{
				objWindEffect.GetComponent<ParticleSystem>().Play(true);
			}else{
				objWindEffect.GetComponent<ParticleSystem>().Pause(true);
			}
		}
		/// <summary>
		/// Lays grass on a 0.5-unit grid from the frame's lower-left corner, both edges included:
		/// an 8 by 12 frame gives 17 by 25 = 425 tiles.
		/// </summary>
		void createGrasses()
		{
			for(float x = frame_left ; x <= frame_right ; x += 0.5f)
			{
				for(float y = frame_bottom ; y <= frame_top ; y += 0.5f)
				{
					createGrass(new Vector3(x,y,0),1.0f);
				}
			}
		}
		/// <summary>
		/// Each tile starts ungrown; in the tutorial SetTutorialGrow is applied as well.
		/// </summary>
		void createGrass(Vector3 pos , float size)
		{
			GameObject tmpG = prefabGrass01;
			// The integer Random.Range excludes its upper bound, so 0 to 7 select the eight
			// prefabs.
			int ran = UnityEngine.Random.Range(0,8);
			switch(ran)
			{
			case 0:tmpG = prefabGrass01;break;
			case 1:tmpG = prefabGrass02;break;
			case 2:tmpG = prefabGrass03;break;
			case 3:tmpG = prefabGrass04;break;
			case 4:tmpG = prefabGrass05;break;
			case 5:tmpG = prefabGrass06;break;
			case 6:tmpG = prefabGrass07;break;
			case 7:tmpG = prefabGrass08;break;
			default:break;
			}
			GameObject obj = Instantiate(tmpG) as GameObject;
			obj.transform.parent = grassTop.transform;
			obj.transform.position = pos;
			obj.transform.localScale = new Vector3(size,size,1.0f);
			GrassObj01 gras = obj.GetComponent<GrassObj01>();
			gras.SetGrow(false);
			if(tutorialFlag)gras.SetTutorialGrow();
		}
		/// <summary>
		/// Spawns each enemy entry, either at its stage position and direction or at a random free
		/// spot when rand is set.
		/// </summary>
		void createEnemys()
		{
			if(igsd.enemy == null)return;
			
			for(int i = 0 ; i < igsd.enemy.Length ; i ++)
			{
				int type = igsd.enemy[i].type;
				float posx = igsd.enemy[i].pos_x;
				float posy = igsd.enemy[i].pos_y;
				float size = igsd.enemy[i].size;
				float speed = igsd.enemy[i].speed;
				float hp = igsd.enemy[i].hp;
				int dir = igsd.enemy[i].dir;
				float ret = igsd.enemy[i].ret;
				bool rand = igsd.enemy[i].rand;
				
				if(rand)
				{
					createEnemyRandomPos(type,size,speed,hp,ret,rand);
				}else{
					createEnemy(type,size,speed,hp,new Vector3(posx,posy,0),dir,ret,rand);
				}
			}
		}
		/// <summary>
		/// Puts a motionless type-1 enemy facing down next to the last frozen circle, offset by its
		/// radius plus 0.5 toward y = 0; with no circles it goes to the origin.
		/// </summary>
		void createTutorialEnemy()
		{
			float x = 0;
			float y = 0;
			foreach(Transform t in circleTop.transform) 
			{
				GameCircle gc = t.gameObject.GetComponent<GameCircle>();
				
				x = t.position.x;
				y = t.position.y;
				float s = gc.size;
				
				// A circle at y 2 with size 1 puts the enemy at y 1.
				if(y >= 0) y = y - (s/2.0f + 0.5f);
				else y = y + (s/2.0f + 0.5f);
			}
			
			int type = 1;
			float size = 1.0f;
			float speed = 0.0f;
			float hp = 1.0f;
			int dir = 180;
			float ret = 5;
			bool rand = false;
			
			createEnemy(type, size, speed, hp, new Vector3(x,y,0), dir, ret, rand);
		}
		/// <summary>
		/// Tries 30 random spots, then a grid scan, for a position clear of frame, blocks and
		/// enemies; if both fail the enemy is placed at the origin. The direction is always random.
		/// </summary>
		void createEnemyRandomPos(int type, float size, float speed, float hp, float ret, bool rand)
		{
			Vector3 pos = new Vector3(0,0,0);
			bool success = false;
			
			for(int tryCnt = 0 ; tryCnt < 30 ; tryCnt++)
			{
				// The inset is the full size, twice the radius needed, so spots are kept well away
				// from the edges.
				float x = UnityEngine.Random.Range(frame_left+size,frame_right-size);
				float y = UnityEngine.Random.Range(frame_bottom+size,frame_top-size);
				Vector3 tmp = new Vector3(x,y,0);
				if(checkFrameHit(tmp,size)==false && checkBlockHit(tmp,size)==false && checkEnemyHit(tmp,size)==false)
				{
					pos = tmp;
					success = true;
					break;
				}
			}
			
			if(!success)
			{
				// The grid steps by size from the lower-left inset corner.
				for(float x = frame_left+size ; x < frame_right-size ; x += size)
				{
					for(float y = frame_bottom+size ; y < frame_top-size ; y += size)
					{
						Vector3 tmp = new Vector3(x,y,0);
						if(checkFrameHit(tmp,size)==false && checkBlockHit(tmp,size)==false && checkEnemyHit(tmp,size)==false)
						{
							pos = tmp;
							success = true;
							break;
						}
					}
					if(success)break;
				}
			}
			
			int dir = -1;
			createEnemy(type, size, speed, hp, pos, dir, ret, rand);
		}
		/// <summary>
		/// dir is in degrees counterclockwise from straight up; -1 or less picks a random angle.
		/// For example dir 90 rotates (0,1) to (-1,0), moving left.
		/// </summary>
		GameObject createEnemy(int type, float size, float speed, float hp, Vector3 pos, int dir = -1, float ret = 5.0f, bool rand = false)
		{
			GameObject obj = Instantiate(prefabEnemy) as GameObject;
			obj.transform.parent = enemyTop.transform;
			obj.transform.position = pos;
			obj.transform.localScale = new Vector3(size,size,1.0f);
			
			GameEnemy enemy = obj.GetComponent<GameEnemy>();
			enemy.SetTilt(prefabBaseTilt);
			enemy.speed = speed;
			enemy.SetType(type);
			enemy.mhp = hp;
			enemy.hp = hp;
			enemy.retTime = ret;
			enemy.SetGameMain(this.gameObject);
			enemy.iniDir = dir;
			enemy.rand = rand;
			
			int tmpdir = dir;
			
			// Integer Random.Range gives whole degrees from 0 to 359.
			if(dir <= -1)tmpdir = UnityEngine.Random.Range(0,360);
			
			Vector3 tmp = new Vector3(0.0f,1.0f,0.0f);
			Quaternion qt = Quaternion.AngleAxis(tmpdir,Vector3.forward);
			
			enemy.SetDir(qt * tmp);
			
			// Enemies spawned while slow is active, such as split children, get the stop visual
			// too.
			if(specialType == enumSpecialType.slow)
			{
				enemy.StopEffect(true);
			}
			
			return obj;
		}
		/// <summary>
		/// Turns the stop visual on for every enemy; destroyStopEffect turns it off for all.
		/// </summary>
		void SetStopEffect()
		{
			foreach(Transform t in enemyTop.transform)
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				ge.StopEffect(true);
			}
		}
		void destroyStopEffect()
		{
			foreach(Transform t in enemyTop.transform)
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				ge.StopEffect(false);
			}
		}
		/// <summary>
		/// Each block entry becomes a block of its type, at its position, uniform scale and z
		/// rotation.
		/// </summary>
		void createBlocks()
		{
			if(igsd.block == null)return;
			
			for(int i = 0 ; i < igsd.block.Length ; i ++)
			{
				int type = igsd.block[i].type;
				float posx = igsd.block[i].pos_x;
				float posy = igsd.block[i].pos_y;
				float size = igsd.block[i].size;
				float rot = igsd.block[i].rot;
				createBlock(type,new Vector2(posx,posy),size,rot);
			}
		}
		/// <summary>
		/// Blocks sit at z 0, the plane all the 2D checks use.
		/// </summary>
		void createBlock(int type,Vector2 pos2d,float size2d,float rot2d)
		{
			GameObject obj = Instantiate(prefabBlock) as GameObject;
			obj.transform.parent = blockTop.transform;
			GameBlock blkGmm = obj.GetComponent<GameBlock>();
			blkGmm.SetType(type);
			
			obj.transform.position = new Vector3(pos2d.x,pos2d.y,0);
			obj.transform.localScale = new Vector3(size2d,size2d,1);
			obj.transform.eulerAngles = new Vector3(0,0,rot2d);
		}
		void createTrees()
		{
			if(igsd.tree == null)return;
			for(int i = 0 ; i < igsd.tree.Length ; i ++)
			{
				int type = igsd.tree[i].type;
				float posx = igsd.tree[i].pos_x;
				float posy = igsd.tree[i].pos_y;
				float size = igsd.tree[i].size;
				float rot = igsd.tree[i].rot;
				createTree(type,new Vector2(posx,posy),size,rot);
			}
		}
		/// <summary>
		/// Trees get a back reference to this object so they can report their bonus score.
		/// </summary>
		void createTree(int type,Vector2 pos2d,float size2d,float rot2d)
		{
			GameObject obj = Instantiate(prefabTree) as GameObject;
			obj.transform.parent = treeTop.transform;
			GameTree treeGm = obj.GetComponent<GameTree>();
			treeGm.SetType(type);
			treeGm.SetGameMain(this.gameObject);
			
			// Trees use a fixed z of -1.05, unlike the other objects at 0.
			obj.transform.position = new Vector3(pos2d.x,pos2d.y,-1.05f);
			obj.transform.localScale = new Vector3(size2d,size2d,1);
			obj.transform.eulerAngles = new Vector3(0,0,rot2d);
		}
		/// <summary>
		/// Adds the clear effect under the UI canvas.
		/// </summary>
		void createClearEffect()
		{
			GameObject tmp = Instantiate(prefabClearEffect) as GameObject;
			tmp.transform.SetParent(uiTop.transform,false);
			
			
		}
		/// <summary>
		/// Creates the tree-score holder first, so later UI siblings draw over it, then the header
		/// and every in-game window.
		/// </summary>
		void createUIHead()
		{
			uiTreeScoreTop = new GameObject("TreeScoreTop");
			uiTreeScoreTop.transform.SetParent(uiTop.transform,false);
			uiTreeScoreTop.transform.localPosition = Vector3.zero;
			uiTreeScoreTop.transform.localScale = Vector3.one;
			
			GameObject tmp = Instantiate(prefabUIHead) as GameObject;
			tmp.transform.SetParent(uiTop.transform,false);
			
			uiHead = tmp.GetComponent<UI_header>();
			uiHead.SetGameMain(this.gameObject);
			
			if(tutorialFlag == true)uiHead.SetTutorial();
			
			createItemUseWindow();
			createItemWindow();
			createBirthWindow();
			createOptionWindow();
			createInGameBeginTitle();
		}
		/// <summary>
		/// Hands the UI canvas to the web view component.
		/// </summary>
		void createWebView()
		{
			GameObject obj = Instantiate(prefabWebView) as GameObject;
			obj.transform.SetParent(uiTop.transform,false);
			objWebView = obj;
			Utility.WebView webView = objWebView.GetComponent<Utility.WebView>();
			webView.SetCanvas(this.GetUICanvas());
		}
		/// <summary>
		/// Moves the web view to the end of the canvas children so it draws on top.
		/// </summary>
		void setWebViewSibling()
		{
			objWebView.transform.SetAsLastSibling();
		}
		
		/// <summary>
		/// Window close callbacks; they only set flags or refresh counts for the polling handlers.
		/// </summary>
		void closeBirthWindow(Home.WindowBase closeWindow)
		{
			flagCloseBirthWindow = true;
		}
		void closeGoldWindow(Home.WindowBase closeWindow)
		{
			flagOpenGoldWindow = false;
		}
		void closeItemWindow(Home.WindowBase closeWindow)
		{
			flagCloseItemWindow = true;
			int itemNumMax = itemBox.Length;
			for(int i=0 ; i < itemNumMax ; ++i)
			{
				itemBox[i].count = ConnectionData.Instance.ItemCount(itemBox[i].itemID);
			}
		}
		void createBirthWindow()
		{
			GameObject obj = Instantiate(prefabBirthWindow) as GameObject;
			obj.SetActive(false);
			obj.transform.SetParent(uiTop.transform,false);
			objBirthWindow = obj;
		}
		/// <summary>
		/// After registration, the birth window's gold button starts the item purchase and sends
		/// the item flow to step 11 to wait for it.
		/// </summary>
		void setBirthWindowAndOpenItemWindow()
		{
			Gold.BirthWindow birthWindow = objBirthWindow.GetComponent<Gold.BirthWindow>();
			birthWindow.ShowGoldWindow = () =>
			{
				openItemWindow();
				stateStep = 11;
			};
		}
		/// <summary>
		/// In the continue flow the birth window's gold button opens the gold purchase window
		/// instead.
		/// </summary>
		void setBirthWindowAndContinueWindow()
		{
			Gold.BirthWindow birthWindow = objBirthWindow.GetComponent<Gold.BirthWindow>();
			birthWindow.ShowGoldWindow = () =>
			{
				flagOpenGoldWindow = true;
				uiBuyGoldWindow.Show(closeGoldWindow);
				return;
			};
		}
				
		/// <summary>
		/// The purchase result and gold purchase windows are created hidden and reused.
		/// </summary>
		void createItemWindow()
		{
			GameObject obj = Instantiate(prefabProductBuyResultWindow) as GameObject;
			obj.SetActive(false);
			obj.transform.SetParent(uiTop.transform,false);
			objProductBuyResultWindow = obj;
			uiItemBuyResultWindow = obj.GetComponent<ItemBuyCompleteWindow>();
			

			//buygold window
			obj = Instantiate(prefabBuyGoldWindow) as GameObject;
			obj.SetActive(false);
			obj.transform.SetParent(uiTop.transform,false);
			objBuyGoldWindow = obj;
			uiBuyGoldWindow = obj.GetComponent<Gold.BuyGoldWindow>();

		}
		/// <summary>
		/// Shows the birth window in front of the other UI.
		/// </summary>
		void openBirthWindow()
		{
			Gold.BirthWindow birthWindow = objBirthWindow.GetComponent<Gold.BirthWindow>();

			objBirthWindow.SetActive(true);
			birthWindow.Show(closeBirthWindow);
			objBirthWindow.transform.SetAsLastSibling();
		}
		/// <summary>
		/// Fills the item window with the chosen item's data before showing it.
		/// </summary>
		void openItemUseWindow()
		{
			setupItemUseWindow();
			uiItemUseWindow.Show();
			sm.Play(Sound.SoundType.WINDOW_OPEN);
		}
		/// <summary>
		/// Sends a purchase request for the chosen item. Code 111 sets NotBuy and opens the gold
		/// window; any other code is stored as a purchase, gold is reloaded, and closing the result
		/// window sets Buy and refreshes counts.
		/// </summary>
		void openItemWindow()
		{
			ItemBuy.Request request = new ItemBuy.Request();
			request.SetItemId_(itemBox[useItemIndex].itemID);
			request.SetRequestToken_(System.Guid.NewGuid().ToString());
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunItemBuy(request , (ItemBuy.Response response) => 
			                                                           {
				if(response.GetStatus_().GetCode_() == 111) //Error - NotEnoughGold
				{
					itemState = closeItemState.NotBuy;
					flagOpenGoldWindow = true;

					uiBuyGoldWindow.Show(
						(Home.WindowBase closeWindow)=>{
							flagOpenGoldWindow = false;
						});
				}else{
					// The gold request waits for this purchase, so the result window shows after
					// the gold has been refreshed.
					ConnectionData.Instance.SetItemBuy(response);
					Gold.Request goldRequest = new Gold.Request();
					Utility.SingletonMonobehaviour<NetAPI>.Instance.RunUserGold(goldRequest, (Gold.Response goldResponse) =>{ //user gold GET/SET

						ConnectionData.Instance.SetUserGoldResponse(goldResponse);
						uiItemBuyResultWindow.Setup(itemBox[useItemIndex].itemID);
						uiItemBuyResultWindow.Show(
							(Home.WindowBase closeWindow)=>{
								itemState = closeItemState.Buy;
								closeItemWindow(closeWindow);
								
							});
						
					},true, true);
				}
			} );
		}
		/// <summary>
		/// Creates a new continue window on each offer; its callback sets the answer, false only
		/// for NotBuy, and then the close flag.
		/// </summary>
		void createContinueWindow()
		{
			GameObject obj = Instantiate(prefabContinueWindow) as GameObject;
			obj.SetActive(false);
			obj.transform.SetParent(uiTop.transform,false);
			objContinueWindow = obj;
			uiContinueWindow = obj.GetComponent<ContinueWindow>();
			uiContinueWindow.Setup(selectStageNum,
				(ContinueWindow.BuyState buyState)=>{
					flagCloseContinueAns = true;
					if(buyState == ContinueWindow.BuyState.NotBuy)
						flagCloseContinueAns = false;
					flagCloseContinueWindow = true;
				});
			uiContinueWindow.ShowGoldWindow = () =>
			{
				if (!ConnectionData.Instance.IsBirthRegisted)
				{
					setBirthWindowAndContinueWindow();
					openBirthWindow();
				}
				else
				{
					flagOpenGoldWindow = true;
					uiBuyGoldWindow.Show(closeGoldWindow);
				}
				return;
			};
			uiContinueWindow.Show((Home.WindowBase closeWindow)=>{});
			
			// Moves the gold window, then the web view, to the end so both can draw over the new
			// continue window.
			int childMax = objBuyGoldWindow.transform.parent.childCount;
			objBuyGoldWindow.transform.SetSiblingIndex(childMax-1);

			setWebViewSibling();
		}
		/// <summary>
		/// Created once; later calls keep the first window.
		/// </summary>
		void createOptionWindow()
		{
			if(uiOptionWindow == null)
			{
				GameObject obj = Instantiate(prefabInGameOptionWindow) as GameObject;
				obj.SetActive(false);
				obj.transform.SetParent(uiTop.transform,false);
				uiOptionWindow = obj.GetComponent<InGameOptionWindow>();
				uiOptionWindow.SetGameMain(this.gameObject);
				uiOptionWindow.SetClearRule(igsd.setting.clearRule);
			}
		}
		/// <summary>
		/// Created only while no title is active; Update_game clears the reference once the title
		/// is removed, which allows a later continue to show it again.
		/// </summary>
		void createInGameBeginTitle()
		{
			if(uiInGameBeginTitle == null)
			{
				GameObject obj = Instantiate(prefabInGameBeginTitle) as GameObject;
				obj.transform.SetParent(uiTop.transform,false);
				objBeginCount = obj;
				uiInGameBeginTitle = obj.GetComponent<InGameBeginTitle>();
				uiInGameBeginTitle.SetGameMain(this.gameObject);
				uiInGameBeginTitle.SetClearRule(igsd.setting.clearRule);
				uiInGameBeginTitle.Show(selectStageNum);
			}
		}
		/// <summary>
		/// Created once and kept hidden until an item button is pressed.
		/// </summary>
		void createItemUseWindow()
		{
			if(uiItemUseWindow == null)
			{
				GameObject obj = Instantiate(prefabInGameItemUseWindow) as GameObject;
				obj.SetActive(false);
				obj.transform.SetParent(uiTop.transform,false);
				uiItemUseWindow = obj.GetComponent<InGameItemUseWindow>();
				uiItemUseWindow.SetGameMain(this.gameObject);
			}
		}
		/// <summary>
		/// Master data is looked up by item ID, while useItemIndex indexes itemBox.
		/// </summary>
		void setupItemUseWindow()
		{
			if(uiItemUseWindow != null)
			{
				string name = MasterDataManager.Instance.ItemData [itemBox [useItemIndex].itemID].Name;
				string text = MasterDataManager.Instance.ItemData [itemBox [useItemIndex].itemID].Ditail;
				int gold = MasterDataManager.Instance.ItemData [itemBox [useItemIndex].itemID].Gold;
				uiItemUseWindow.SetItemData(useItemIndex,name,text,itemBox[useItemIndex].count,gold);
				uiItemUseWindow.SetGold(ConnectionData.Instance.GoldCount);
			}
		}
		/// <summary>
		/// The best score shown is the larger of the stored score and this run's score.
		/// </summary>
		void createResultClear()
		{
			GameObject tmp = Instantiate(prefabResultClear) as GameObject;
			tmp.transform.SetParent(uiTop.transform,false);
			uiClearWin = tmp.GetComponent<GameResult_Clear_Window>();
			uiClearWin.SetGameMain(this.gameObject);
			
			int bestScore = 0;
			bestScore = ConnectionData.Instance.Stages[selectStageNum].GetScore_();
			if(stageScore > bestScore)
			{
				bestScore = stageScore;
			}
			uiClearWin.SetScore(stageScore,stageRank,selectStageNum,igsd.setting.clearRule,bestScore);
		}
		/// <summary>
		/// Shows the stored best score for the stage, since a failed run sets none.
		/// </summary>
		void createResultFaild()
		{
			GameObject tmp = Instantiate(prefabResultFaild) as GameObject;
			tmp.transform.SetParent(uiTop.transform,false);
			uiFaildWin = tmp.GetComponent<GameResult_Faild_Window>();
			uiFaildWin.SetGameMain(this.gameObject);
			uiFaildWin.SetScore(selectStageNum,ConnectionData.Instance.Stages[selectStageNum].GetScore_());
		}
		/// <summary>
		/// Caches the sound manager instance used for every sound call.
		/// </summary>
		void createSoundManager()
		{
			sm = Sound.SoundManager.Instance;
		}
		/// <summary>
		/// Saves each frozen circle as a grow point; with none it saves one point of size 1 at the
		/// origin so the clear grass animation still has a seed.
		/// </summary>
		void setClearList_Circle()
		{
			if(circleTop.transform.childCount == 0)
			{
				ClearPoint cp;
				cp.pos = new Vector3(0,0,0);
				cp.size = 1.0f;
				clearList.Add(cp);
				return;
			}
			foreach(Transform t in circleTop.transform)
			{
				GameCircle gc = t.gameObject.GetComponent<GameCircle>();
				ClearPoint cp;
				
				cp.pos = gc.transform.position;
				cp.size = gc.size;
				
				clearList.Add(cp);
			}
		}
		/// <summary>
		/// Starts clear animations for trees saved at state 2 or more, staggered 0.3 s apart: 0.3,
		/// 0.6, 0.9.
		/// </summary>
		void setClearFlag_Tree()
		{
			float delay = 0.3f;
			foreach(Transform t in treeTop.transform)
			{
				GameTree gc = t.gameObject.GetComponent<GameTree>();
				int state = gc.GetClearState();
				
				if(state >= 2)
				{
					gc.SetClear(delay);
					delay += 0.3f;
				}
			}
		}
		/// <summary>
		/// Saves every enemy's position and x scale, dead or not, as extra grow points.
		/// </summary>
		void setClearList_Enemy()
		{
			foreach(Transform t in enemyTop.transform)
			{
				GameEnemy ge = t.gameObject.GetComponent<GameEnemy>();
				ClearPoint cp;
				
				cp.pos = t.position;
				cp.size = t.localScale.x;
				
				clearList.Add(cp);
			}
		}
		/// <summary>
		/// Copies the children into an array first and then destroys them, so the loop never walks
		/// a hierarchy being changed.
		/// </summary>
		void destroyAllChild(GameObject top)
		{
			int childMax = top.transform.childCount;
			Transform[] trs = new Transform[childMax];
			int index = 0;
			foreach(Transform tr in top.transform)
			{
				trs[index] = tr;
				index++;
			}
			for(index=0 ; index < childMax ; ++index)
			{
				GameObject obj = trs[index].gameObject;
				Destroy(obj);
			}
		}
		/// <summary>
		/// Every bg value creates the first background prefab.
		/// </summary>
		void createBG()
		{
			destroyAllChild(bgTop);

			int tmp = this.igsd.map.bg;

			GameObject obj = null;
			switch(tmp)
			{
			default: 
			case 1:
				obj = Instantiate(prefabBGSprite1) as GameObject;
				break;
			}
			obj.transform.parent = bgTop.transform;
		}
		/// <summary>
		/// Frame 2 uses the second prefab; any other value uses the first. The bounds come from the
		/// inner edges of the four pieces.
		/// </summary>
		void createFrame()
		{
			destroyAllChild(frameTop);

			int tmp = this.igsd.map.frame;

			GameObject obj = null;
			switch(tmp)
			{
			default: 
			case 1:
				obj = Instantiate(prefabFrameObj1) as GameObject;
				break;
			case 2:
				obj = Instantiate(prefabFrameObj2) as GameObject;
				break;
			}
			obj.transform.parent = frameTop.transform;
			//get frame size
			foreach(Transform t in obj.transform)
			{
				// For example a FrameR piece at x 4.5 with x scale 1 puts frame_right at 4.0.
				if(t.name == "FrameR")frame_right = t.position.x - t.localScale.x/2;
				if(t.name == "FrameL")frame_left  = t.position.x + t.localScale.x/2;
				if(t.name == "FrameU")frame_top   = t.position.y - t.localScale.y/2;
				if(t.name == "FrameD")frame_bottom= t.position.y + t.localScale.y/2;
			}
		}
		/// <summary>
		/// The stage's map size sets the orthographic size of the in-game camera.
		/// </summary>
		void setCamera()
		{
			Camera cm = inGameCamera.GetComponent<Camera>();
			cm.orthographicSize = igsd.map.size;
		}
		/// <summary>
		/// Lets other components parent their effects under the effect container.
		/// </summary>
		public GameObject GetEffectTop()
		{
			return effectTop;
		}
		/// <summary>
		/// Create and destroy helpers for the message prefabs; each destroy clears its reference.
		/// </summary>
		void createReadyMessageObj()
		{
			mesReadyObj = Instantiate(prefabMessageReady) as GameObject;
			mesReadyObj.transform.parent = this.transform;
		}
		void createStartMessageObj()
		{
			mesStartObj = Instantiate(prefabMessageStart) as GameObject;
			mesStartObj.transform.parent = this.transform;
		}
		void createTimeupMessageObj()
		{
			mesTimeupObj = Instantiate(prefabMessageTimeup) as GameObject;
			mesTimeupObj.transform.parent = this.transform;
		}
		void destroyReadyMessageObj()
		{
			if(mesReadyObj != null)
			{
				GameObject.Destroy(mesReadyObj);
				mesReadyObj = null;
			}
		}
		void destroyStartMessageObj()
		{
			if(mesStartObj != null)
			{
				GameObject.Destroy(mesStartObj);
				mesStartObj = null;
			}
		}
		void destroyTimeupMessageObj()
		{
			if(mesTimeupObj != null)
			{
				GameObject.Destroy(mesTimeupObj);
				mesTimeupObj = null;
			}
		}
		
		/// <summary>
		/// Only starts from the idle state, returning false otherwise; stage 1 always runs as the
		/// tutorial.
		/// </summary>
		public bool SetInit(int stageNum)
		{
			if(state != enumState.non){return false;}
			setState(enumState.init);
			
			tutorialFlag = false;
			if(stageNum == 1)tutorialFlag = true;

			selectStageNum = stageNum;
			endType = enumInGameEndType.non;
			
			return true;
		}
		/// <summary>
		/// Removes everything built for the stage, UI windows included, plus the held circle.
		/// </summary>
		public void AllDestroy()
		{
			destroyAllChild(bgTop);
			destroyAllChild(frameTop);
			destroyAllChild(circleTop);
			destroyAllChild(enemyTop);
			destroyAllChild(effectTop);
			destroyAllChild(blockTop);
			destroyAllChild(treeTop);
			destroyAllChild(uiTop);
			destroyAllChild(grassTop);
			
			destroyMyCircle();
		}
		/// <summary>
		/// Also true before the first SetInit, since the initial state is non.
		/// </summary>
		public bool CheckGameEnd()
		{
			if(state == enumState.non)
			{
				return true;
			}
			
			return false;
		}
		/// <summary>
		/// Meaningful once CheckGameEnd is true; it is non until a result button is pressed.
		/// </summary>
		public enumInGameEndType GetEndType()
		{
			return endType;
		}
		public int GetStageScore()
		{
			return stageScore;
		}
		public int GetStageRank()
		{
			return stageRank;
		}
		public int GetComboCount()
		{
			return comboCount;
		}
		public int GetMaxChainCount()
		{
			return maxChainCount;
		}
		public int GetContinueCount()
		{
			return continueCount;
		}
		public int GetBreakCount()
		{
			return breakCount;
		}
		public int GetAttackCount()
		{
			return attackCount;
		}
		public bool CheckAllEnemyDestroy()
		{
			return allEnemyDestroy;
		}
		/// <summary>
		/// Remaining seconds of the current limit.
		/// </summary>
		public float GetLeftTime()
		{
			float time = timeLimit - mainTime;
			return time;
		}
		/// <summary>
		/// Remaining placements, also decremented under the time rule.
		/// </summary>
		public int GetLeftCount()
		{
			return createLimit;
		}
		public bool CheckEndRule_Time()
		{
			if(igsd.setting.endRule == InGameStageData.enumIgsdEndRule.time)
			{
				return true;
			}
			
			return false;
		}
		/// <summary>
		/// type indexes the 13 per-type slots, and the circle counters below have 6 slots.
		/// </summary>
		public int GetEnemyDeathCount(int type)
		{
			return enemyDeathCountTbl[type];
		}
		public int GetMakeCircleCount(int type)
		{
			return makeCircleCountTbl[type];
		}
		public int GetBurstCircleCount(int type)
		{
			return burstCircleCountTbl[type];
		}
		public bool CheckSpecialTypeSlow()
		{
			return (specialType==enumSpecialType.slow);
		}
		/// <summary>
		/// Shows progress toward the target: coverage 0.33 against 0.66 shows 0.5.
		/// </summary>
		void dispUIRate()
		{
			if(uiHead)
			{
				float par = nowRate/clearRate;uiHead.SetRate(par);
			}
		}
		/// <summary>
		/// Shows the live, non-stunned count and its fraction of enemyStartCount.
		/// </summary>
		void dispUIEnemyCount()
		{
			if(uiHead)
			{
				float par = (float)enemyCountNotStun/(float)enemyStartCount;
				uiHead.SetEnemyCount(enemyCountNotStun,par);
			}
		}
		void dispUITime()
		{
			if(uiHead)
			{
				float timeleft = timeLimit - mainTime;
				uiHead.SetTime(timeleft);
			}
		}
		void dispUICreateLimit()
		{
			if(uiHead)
			{
				uiHead.SetCreateLimit(createLimit);
			}
		}
		void dispUIScore()
		{
			if(uiHead)
			{
				uiHead.SetScore(stageScore);
			}
		}
		void dispUIWindDir()
		{
			if(uiHead)
			{
				uiHead.SetWind(Physics2D.gravity);
			}
		}
		void dispUIItemCount()
		{
			if(uiHead)
			{
				int itemNumMax = itemBox.Length;
				for(int i=0 ; i < itemNumMax ; ++i)
				{
					uiHead.SetItemCount(itemBox[i].itemID,itemBox[i].count);
				}
			}
		}
		/// <summary>
		/// Elapsed fraction of the active effect: 2 s left of 5 shows 0.6.
		/// </summary>
		void dispUIItemTime()
		{
			int itemID = itemBox[useItemIndex].itemID;
			float ratio = 1.0f-(specialTime/specialTimeMax);
			uiHead.SetItemTime(itemID,ratio);
		}
		/// <summary>
		/// Sends chainCount-1, which is -1 with no chain, along with the window the next release
		/// must meet.
		/// </summary>
		void dispChain()
		{
			int chain = chainCount-1;
			if(chain < 0)chain = 0;
			if(chain > 4)chain = 4;
			float time = chainTimeTbl[chain];
			uiHead.SetChain(chainCount-1,time);
		}
		/// <summary>
		/// Passes the rank type and its three thresholds to the header's score gauge.
		/// </summary>
		void setupScoreGage()
		{
			int rankType = (int)(igsd.setting.rankType);
			uiHead.SetScoreGage(rankType,igsd.setting.rank1,igsd.setting.rank2,igsd.setting.rank3);
		}
		/// <summary>
		/// A value of 1.0 marks every item gauge as idle.
		/// </summary>
		void initUIItemTime()
		{
			int itemNumMax = itemBox.Length;
			for(int i=0 ; i < itemNumMax ; ++i)
			{
				uiHead.SetItemTime(itemBox[i].itemID,1.0f);
			}
		}

		/// <summary>
		/// Dispatches to the panel for tutorial phase num; other numbers do nothing.
		/// </summary>
		void tutorialPhase(int num)
		{
			switch(num)
			{
			case 1: tutorialPhase1(); break;
			case 2: tutorialPhase2(); break;
			case 3: tutorialPhase3(); break;
			case 4: tutorialPhase4(); break;
			case 5: tutorialPhase5(); break;
			case 6: tutorialPhase6(); break;
			case 7: tutorialPhase7(); break;
			case 8: tutorialPhase8(); break;
			case 9: tutorialPhase9(); break;
			case 10: tutorialPhase10(); break;
			case 11: tutorialPhase11(); break;
			case 12: tutorialPhase12(); break;
			case 13: tutorialPhase13(); break;
			default: break;
			}
		}
		/// <summary>
		/// Each phase hides the previous panel and shows its own, finding both by child name under
		/// the tutorial object.
		/// </summary>
		void tutorialPhase1()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase1").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase2()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase1").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase2").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase3()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase2").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase3").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase4()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase3").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase4").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase5()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase4").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase5").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase6()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase5").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase6").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase7()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase6").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase7").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase8()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase7").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase8").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase9()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase8").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase9").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase10()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase9").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase10").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase11()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase10").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase11").gameObject;
			obj.SetActive(true);
		}
		void tutorialPhase12()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase11").gameObject;
			obj.SetActive(false);
			obj = objTutorial.transform.FindChild("Phase12").gameObject;
			obj.SetActive(true);
		}
		/// <summary>
		/// The last phase only hides panel 12, leaving no panel shown.
		/// </summary>
		void tutorialPhase13()
		{
			GameObject obj = objTutorial.transform.FindChild("Phase12").gameObject;
			obj.SetActive(false);
		}


		/// <summary>
		/// The canvas on the UI container, also handed to the web view.
		/// </summary>
		public Canvas GetUICanvas()
		{
			return uiTop.GetComponent<Canvas>();
		}
		
		public bool CheckTutorial()
		{
			return tutorialFlag;
		}
	}

}
