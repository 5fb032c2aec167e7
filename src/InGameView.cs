using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityStandardAssets.ImageEffects;
using UnityEngine.EventSystems;

/// <summary>
/// View for while a game is in progress. This view gets activated when a hole starts and deactivated when the hole is won.
/// It also contains a reference to the WinUI, which gets shown when the hole is won.
/// </summary>
public class InGameView : View {
	/// <summary>
	/// The par for the current hole
	/// </summary>
	public Text ParText;
	
	/// <summary>
	/// Current score for the hole
	/// </summary>
	public Text ScoreText;

	/// <summary>
	/// The seconds component of the total time block in timed mode.
	/// </summary>
	public Text SecondsText;

	/// <summary>
	/// The minutes component of the total time block in timed mode.
	/// </summary>
	public Text MinutesText;

	/// <summary>
	/// The total time block in timed mode.
	/// </summary>
	public GameObject TotalTimeBlock;

	/// <summary>
	/// The displayed title of the current hole
	/// </summary>
	public Text TitleText;

	/// <summary>
	/// The title's background image.
	/// </summary>
	public Image TitleTextBG;

	/// <summary>
	/// Root of the win UI content. This is used to disable/enable
	/// just the content since the outer win UI parent object get its
	/// position animated when it appears.
	/// </summary>
	public GameObject WinUIContent;

	/// <summary>
	/// The free play win UI.
	/// </summary>
	public GameObject WinUI;

	/// <summary>
	/// Restart button - restarts the game.
	/// </summary>
	public Button RestartButton;

	/// <summary>
	/// The holes name object - is enabled when the game gets paused.
	/// </summary>
	public Text HoleName;
	
	/// <summary>
	/// The win panel root - it animates when the win UI is displayed.
	/// </summary>
	public Image VertWinPanel;

	/// <summary>
	/// The vert win panel start y position - win UI moves from here...
	/// </summary>
	public float VertWinPanelStartY;

	/// <summary>
	/// The vert win panel end y position - ...to here when win UI animates.
	/// </summary>
	public float VertWinPanelEndY;

	/// <summary>
	/// The win UI header text - the "stars" text object.
	/// </summary>
	public Text WinUIHeaderText;

	/// <summary>
	/// The portrait win UI header text.
	/// </summary>
	public Text WinUIHeaderTextPortrait;

	/// <summary>
	/// The score header text - shows "final", "new best", etc.
	/// </summary>
	public Text ScoreHeaderText;

	/// <summary>
	/// The new best block.
	/// </summary>
	public GameObject NewBestBlock;

	/// <summary>
	/// The score diff text.
	/// </summary>
	public Text ScoreDiffText;

	/// <summary>
	/// The free play next button.
	/// </summary>
	public Button FreePlayNextButton;

	/// <summary>
	/// The championship win UI group.
	/// </summary>
	public GameObject ChampionshipWinUI;

	/// <summary>
	/// The championship next button.
	/// </summary>
	public Button ChampionshipNextButton;

	/// <summary>
	/// The championship par board.
	/// </summary>
	public ParBoard ChampionshipParBoard;

	/// <summary>
	/// The mulligan button...
	/// </summary>
	public Button MulliganButton;

	/// <summary>
	/// The championship buttons group.
	/// </summary>
	public GameObject ChampionshipButtonsGroup;
	public GameObject MultiplayerButtonsGroup;
	public Button MPNextButton;
	public GameObject FinishMPGroup;
	public Transform WinMultiplayerScoresHolder;
	public ParBoard WinMultiplayerScorePrefab;
	public Text WinPlayerTurnText;
	public GameObject PassDeviceGroup;
	public Text PassDeviceText;

	/// <summary>
	/// The timed win UI.
	/// </summary>
	public GameObject TimedWinUI;
	
	/// <summary>
	/// The timed current time text.
	/// </summary>
	public Text TimedCurrentTimeText;

	/// <summary>
	/// The timed target time text.
	/// </summary>
	public Text TimedTargetTimeText;

	/// <summary>
	/// The secret found UI.
	/// </summary>
	public GameObject SecretFoundUI;

	/// <summary>
	/// The secret next button.
	/// </summary>
	public Button SecretNextButton;

	/// <summary>
	/// The cheat unlocked UI.
	/// </summary>
	public GameObject CheatUnlockedUI;
	
	/// <summary>
	/// The cheat unlocked next button.
	/// </summary>
	public Button CheatUnlockedNextButton;

	/// <summary>
	/// The incomplete star source image.
	/// </summary>
	public Sprite IncompleteStarSource;

	/// <summary>
	/// The complete star source image.
	/// </summary>
	public Sprite CompleteStarSource;

	/// <summary>
	/// The previously complete star source image.
	/// </summary>
	public Sprite PreviouslyCompleteStarSource;

	/// <summary>
	/// The stars group.
	/// </summary>
	public GameObject StarsGroup;

	/// <summary>
	/// The stars.
	/// </summary>
	public Image[] Stars;

	/// <summary>
	/// The par boards shown in the pause menu, one per player.
	/// </summary>
	[System.NonSerialized]
	private System.Collections.Generic.List<ParBoard> _parBoards = new System.Collections.Generic.List<ParBoard>();

	/// <summary>
	/// The par boards shown on the win screen, one per player.
	/// </summary>
	private System.Collections.Generic.List<ParBoard> _winScreenParBoards = new System.Collections.Generic.List<ParBoard>();

	/// <summary>
	/// The start delay of the star animation.
	/// </summary>
	public float StarAnimStartDelay = 0.6F;

	/// <summary>
	/// The delay between each animated star.
	/// </summary>
	public float StarAnimDelay = 0.6F;

	/// <summary>
	/// Is the game currently paused?
	/// </summary>
	private bool _paused = false;

	/// <summary>
	/// Pause options -- slides in from the top of the screen when the game is paused.
	/// </summary>
	public RectTransform PauseOptions;

	/// <summary>
	/// The pause button.
	/// </summary>
	public Button PauseButton;

	/// <summary>
	/// The pause icon - rotates when clicked.
	/// </summary>
	public Image PauseIcon;

	/// <summary>
	/// Where is the pause options currently?
	/// </summary>
	private float _currentPauseOptionsY;

	/// <summary>
	/// The closed Y position of the pause menu.
	/// </summary>
	public float PauseOptionsClosedY = 95;
	
	/// <summary>
	/// The open y pause options.
	/// </summary>
	public float PauseOptionsOpenY = 21;

	/// <summary>
	/// The par of the current hole.
	/// </summary>
	private int _par;

	/// <summary>
	/// Reference to secret hole cached when it gets found.
	/// </summary>
	private GolfHole _secretHole;

	/// <summary>
	/// The star sound.
	/// </summary>
	[SoundGroupAttribute]
	public string StarSound;

	/// <summary>
	/// The new best sound.
	/// </summary>
	[SoundGroupAttribute]
	public string NewBestSound;

	/// <summary>
	/// The new course sound.
	/// </summary>
	[SoundGroupAttribute]
	public string NewCourseSound;

	/// <summary>
	/// The sound played when the hole title banner appears
	/// </summary>
	[SoundGroupAttribute]
	public string TitleBannerSound = "UI_HoleStart_Screen";

	/// <summary>
	/// The sound played when the win popup slides up
	/// </summary>
	[SoundGroupAttribute]
	public string SlidingPanelSound = "UI_HoleEnd_Screen";

	/// <summary>
	/// The ball-is-out-of-bounds sound
	/// </summary>
	[SoundGroupAttribute]
	public string BallOOBSound = "UI_BallOOB";

	/// <summary>
	/// The out of bounds title group.
	/// </summary>
	public CanvasGroup OOBGroup;

	/// <summary>
	/// The cancel shot prompt.
	/// </summary>
	public GameObject CancelShot;

	/// <summary>
	/// Win UI is active?
	/// </summary>
	private bool _winUIActive;

	/// <summary>
	/// Root of the course unlocked group - active when a course is unlocked.
	/// </summary>
	public GameObject CourseUnlockedGroup;

	/// <summary>
	/// The course unlocked name text.
	/// </summary>
	public Text CourseUnlockedNameText;

	/// <summary>
	/// The course unlocked image.
	/// </summary>
	public Image CourseUnlockedImage;

	/// <summary>
	/// Root of the championship unlocked group - active when the championship is unlocked.
	/// </summary>
	public GameObject ChampionshipUnlockedGroup;

	/// <summary>
	/// Total stars text.
	/// </summary>
	public Text TotalStars;

	/// <summary>
	/// Total stars group.
	/// </summary>
	public GameObject TotalStarsGroup;

	/// <summary>
	/// The player turn text.
	/// </summary>
	public Text PlayerTurnText;

	/// <summary>
	/// The paused player turn text.
	/// </summary>
	public Text PausedPlayerTurnText;

	/// <summary>
	/// The par board prefab.
	/// </summary>
	public ParBoard ParBoardPrefab;

	/// <summary>
	/// The MP paused group.
	/// </summary>
	public GameObject MPPausedGroup;

	/// <summary>
	/// The par boards holder.
	/// </summary>
	public Transform ParBoardsHolder;

	/// <summary>
	/// The color of the highlight for the player with the lowest score.
	/// </summary>
	public Color WinnerColor = Color.yellow;

	/// <summary>
	/// Cached score to make stat updating easier.
	/// </summary>
	private int _cachedScore;

	/// <summary>
	/// The replay controls.
	/// </summary>
	public GameObject ReplayControls;

	/// <summary>
	/// The skip replay.
	/// </summary>
	private bool _skipReplay;

	/// <summary>
	/// The finished win UI.
	/// </summary>
	private bool _finishedWinUI;

	/// <summary>
	/// The played mulligan.
	/// </summary>
	private bool _playedMulligan;

	private static bool _isTiming = false;

	protected override void OnEnable() {
		base.OnEnable();
		// Resets any freeze left by a previous win screen or pause.
		Time.timeScale = 1;
		TimeHelper.Paused = false;
		
		HoleData hole = GameScene.CurrentHole;
		if (hole != null) {
			_par = hole.Par;
			ParText.text = string.Format(Localization.Get("LOC_Game_Par"), hole.Par);
			if (string.IsNullOrEmpty(hole.Name)) {
				TitleText.text = string.Format(Localization.Get("LOC_Game_HoleTitle"), Localization.Get(GameScene.CurrentCourse.Name),
					GameScene.CurrentCourse.GetIndex(hole) + 1);
			} else {
				TitleText.text = Localization.Get(hole.Name);
			}

			if (HoleName != null) {
				HoleName.text = TitleText.text;
			}

			// fade up the title
			StartCoroutine(UpdateTitleText());
		}

		if (HoleName != null) {
			HoleName.gameObject.SetActive(false);
		}

		ScoreText.text = "0";
		// Every subscription here is removed in OnDisable.
		GameScene.OnScoreChanged += OnScoreChanged;
		GameScene.OnHoleWon += OnHoleWon;
		PlayerCamera.OnShowCancelShotPromptChanged += OnShowCancelShotPromptChanged;
		GolfBall.OnOutOfBounds += OnOutOfBounds;
		
		// position the pause options offscreen
		ObjectHelper.TransformSetY(PauseOptions, PauseOptionsClosedY);
		_currentPauseOptionsY = PauseOptionsClosedY;
		PauseOptions.gameObject.SetActive(false);
		MPPausedGroup.SetActive(false);

		// make sure win UI is hidden
		WinUI.SetActive(false);
		ChampionshipWinUI.SetActive(false);
		WinPlayerTurnText.gameObject.SetActive(false);
		PassDeviceGroup.SetActive(false);
		TimedWinUI.SetActive(false);
		WinUIContent.SetActive(false);
		VertWinPanel.gameObject.SetActive(false);
		MPPausedGroup.SetActive(false);
		
		// Spawn a par board for each player for the pause menu
		for (int i = 0; i < GameScene.NumPlayers; i++) {
			ParBoard pb = Instantiate(WinMultiplayerScorePrefab);
			pb.transform.SetParent(ParBoardsHolder, false);
			pb.transform.localPosition = Vector3.zero;
			pb.transform.localScale = Vector3.one;
			pb.gameObject.SetActive(false);
			_parBoards.Add(pb);
		}

		if (!GameScene.WatchingReplay) {
			ReplayControls.SetActive(false);
		}

		if (GameScene.InMultiplayerGame) {
			UpdatePlayerTurnInfo();
		} else {
			PlayerTurnText.gameObject.SetActive(false);
		}
		
		if (GameScene.Instance.InChampionshipMode || GameScene.Instance.InTimedMode) {
			RestartButton.gameObject.SetActive(false);
		}

		// setup multiplayer
		MulliganButton.gameObject.SetActive(false);

		// enable timed mode
		TotalTimeBlock.SetActive(GameScene.Instance.InTimedMode);
		if (GameScene.Instance.InTimedMode) {
			UpdateTime();
		}

		OOBGroup.gameObject.SetActive(false);
		CancelShot.SetActive(false);

		GA.StartHole();
	}

	void OnDisable() {
		GameScene.OnScoreChanged -= OnScoreChanged;
		GameScene.OnHoleWon -= OnHoleWon;
		GolfBall.OnOutOfBounds -= OnOutOfBounds;
		PlayerCamera.OnShowCancelShotPromptChanged -= OnShowCancelShotPromptChanged;
	}

	protected override void OnViewResolutionChanged(Vector2 resolution) {
		base.OnViewResolutionChanged(resolution);
		
		// set headers for landscape/portrait
		if (_winUIActive) {
			// The portrait/landscape header swap is only needed while the win UI is showing.
			bool isPortrait = Screen.width < Screen.height;

			// when the win UI is active, we swap headers.
			WinUIHeaderTextPortrait.gameObject.SetActive(isPortrait);
			WinUIHeaderText.gameObject.SetActive(!isPortrait);
		}
	}
	
	protected override void UpdateView() {
		base.UpdateView();
		
		// note: Must add delta time here. (See MonoBehaviour.Update doc) 
		// Also just increase relative to time scale because it's easier.
		if (PlayerCamera.IntroCameraFinished || _skipReplay) {
			// deltaTime is scaled, so nothing accrues while paused. The clock also stops once the
			// win UI appears.
			if (Time.timeScale > 0 && !_winUIActive) {
				GameScene.Players[GameScene.CurrentPlayerIdx].TotalCourseTime += Time.deltaTime;
				GameScene.CurrentHoleTime += Time.deltaTime;
				if (GameScene.Instance.InTimedMode || _isTiming) {
					UpdateTime();
				}
			}
		}

		if (!_winUIActive && InputHelper.PressedMenuButton()) {
			OnTogglePause();
		}

		if (InputHelper.PressedConfirmButton()) {
			View.PressCurrentButton();
		}
	}

	/// <summary>
	/// Updates the minutes/seconds for the current player's time.
	/// </summary>
	private void UpdateTime() {
		float secs = GameScene.Players[GameScene.CurrentPlayerIdx].TotalCourseTime;
		
		// Format Minutes
		int minutes = Mathf.FloorToInt(secs / 60F);
         
		// Format Seconds
		MinutesText.text = string.Format("{0}:", minutes);
		// For example, 125.7 s shows as "2:" and "05".
		int seconds = Mathf.FloorToInt(secs) - minutes * 60;
         
		// Set Seconds Text
		SecondsText.text = string.Format("{0:00}", seconds);
	}

	/// <summary>
	/// Fades the title out.
	/// </summary>
	private IEnumerator UpdateTitleText() {

		TitleTextBG.gameObject.SetActive(true);
		TitleText.gameObject.SetActive(true);
		MasterAudio.PlaySoundAndForget(TitleBannerSound);

		GameTimer timer = new GameTimer(0.5F);
		while (!timer.Expired) {
			yield return null;
			// The banner is hidden each frame while paused. GameTimer is assumed to pause with the
			// game.
			TitleTextBG.gameObject.SetActive(!_paused);
			TitleText.gameObject.SetActive(!_paused);
		}

		// move the text to the parent, so it doesn't scale weird
		ContentSizeFitter fitter = TitleTextBG.GetComponent<ContentSizeFitter>();
		if (fitter != null) {
			fitter.enabled = false;
		}

		// Detaching the text lets the background stretch without resizing the text.
		TitleText.transform.SetParent(TitleTextBG.transform.parent);
		float startWidth = TitleTextBG.rectTransform.sizeDelta.x;
		
		timer = new GameTimer(1);
		while (!timer.Expired) {
			yield return null;
			TitleTextBG.gameObject.SetActive(!_paused);
			TitleText.gameObject.SetActive(!_paused);

			float lerp = timer.ElapsedFraction;
			lerp = iTween.FloatInterp(0, 1, lerp, iTween.EaseType.easeInCubic);
	
			// The background widens toward full screen width while both fade to clear.
			float width = Mathf.Lerp(startWidth, Screen.currentResolution.width, lerp);
			TitleTextBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			TitleText.color = Color.Lerp(Color.white, Color.clear, lerp);
			TitleTextBG.color = Color.Lerp(Color.black, Color.clear, lerp);
		}
		
		TitleTextBG.gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-assigns score text to new value.
	/// </summary>
	/// <param name='newScore'>
	/// The new score value.
	/// </param>
	void OnScoreChanged(int newScore) {
		this.ScoreText.text = newScore.ToString();
		this._cachedScore = newScore;
		MulliganButton.gameObject.SetActive(GameScene.InMultiplayerGame 
											&& !_playedMulligan 
											&& !_winUIActive
											&& _cachedScore > 0
											&& !GameScene.WatchingReplay);
	}
	
	/// <summary>
	/// Starts the ShowWinUI coroutine
	/// </summary>
	void OnHoleWon(GolfHole hole) {
		// Guards against a second hole-won event starting the win sequence twice.
		if (!_winUIActive) {
			StartCoroutine(ShowWinUI(hole));
		}
	}
	
	/// <summary>
	/// Show/hide the cancel shot prompt.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	void OnShowCancelShotPromptChanged(bool show) {
		CancelShot.SetActive(show);
	}

	/// <summary>
	/// Shows the win UI.
	/// </summary>
	private IEnumerator ShowWinUI(GolfHole hole) {
		ReplayControls.SetActive(false);
		// A won hole that carries a SecretHole means the secret entrance was found, not the normal
		// cup.
		bool secretFound = hole != null && hole.SecretHole != null;	
		PlayerInfo player = GameScene.Players[GameScene.CurrentPlayerIdx];

		if (GameScene.Instance.InChampionshipMode && !GameScene.WatchingReplay) {
			// store the score
			for (int i = 0; i < GameScene.CurrentCourse.Holes.Length; i++) {
				if (!GameScene.CurrentCourse.Holes[i].IsSecret) {
					if (GameScene.CurrentCourse.Holes[i] == GameScene.CurrentHole) {
						// Championship scores are indexed by the hole's position in the course
						// array, secret holes included in the indexing.
						player.ChampionshipScores[i] = GameScene.CurrentScore;
					}
				}
			}			
		}

		if (GameScene.InOnlineGame && Multiplayer.CurrentMatch != null && !GameScene.WatchingReplay) {
			// An online turn is ended as soon as the hole is won, before any UI animation.
			Multiplayer.CurrentMatch.EndTurn();
		}
		
		this._winUIActive = true;
		this._finishedWinUI = false;
		MulliganButton.gameObject.SetActive(false);
		FinishMPGroup.SetActive(false);
		CourseUnlockedGroup.SetActive(false);

		VertWinPanel.gameObject.SetActive(true);
		VertWinPanel.rectTransform.localPosition = new Vector3(0, VertWinPanelStartY, 0);

		if (HoleName != null) {
			HoleName.gameObject.SetActive(false);
		}
		
		NewBestBlock.SetActive(false);
		bool hasNewBest = false;
		bool beatHoleScore = false;

		int totalStars = GameScene.Instance.GameData.GetNumStars();
		TotalStars.text = totalStars.ToString();
		int currentStars = 0;

		bool championshipModeWasUnlocked = false;

		ScoreDiffText.gameObject.SetActive(true);
		ScoreHeaderText.gameObject.SetActive(true);

		player.NumHolesPlayed++;
		PaperPlaneTools.RateBox.Instance.IncrementCustomCounter(1);
		PaperPlaneTools.RateBox.Instance.Show(
			Localization.Get("LOC_RateUs_Title"), 
			Localization.Get("LOC_RateUs_Message"), 
			Localization.Get("LOC_RateUs_RateButton"), 
			Localization.Get("LOC_RateUs_PostponeButton"), 
			Localization.Get("LOC_RateUs_RejectButton"));

		if (secretFound) {
			hole.SecretHole.SecretFound = true;
			_secretHole = hole;
			PlayerData.Save(); // save so that secret found gets saved
		} else if (GameScene.CurrentHole != null && !hole.UnlocksAllHolesCheat) {
			// A BestScore of 0 means the hole has never been finished, so any score becomes the
			// best.
			bool firstScore = GameScene.CurrentHole.BestScore == 0;
			if (!GameScene.InMultiplayerGame) {
				// Captured before FinishHole so the free-play branch can tell whether this hole
				// newly unlocked championship.
				championshipModeWasUnlocked = GameScene.CurrentCourse.IsChampionshipUnlocked();
				if (!GameScene.Instance.InTimedMode && !GameScene.Instance.InChampionshipMode) {
					currentStars = GameScene.CurrentHole.GetNumStars();
					if (firstScore) {
						GameScene.CurrentHole.BestScore = GameScene.CurrentScore;
						beatHoleScore = true;
					} else if (GameScene.CurrentScore < GameScene.CurrentHole.BestScore) {
						GameScene.CurrentHole.BestScore = GameScene.CurrentScore;
						beatHoleScore = true;
					}
				} else if (GameScene.Instance.InTimedMode) {
					currentStars = GameScene.CurrentCourse.GetNumTimedModeStars();
				} else if (GameScene.Instance.InChampionshipMode) {
					currentStars = GameScene.CurrentCourse.GetNumChampionshipStars();
				}
			}

			GameScene.CurrentHole.ScoreThisRound = GameScene.CurrentScore;

			if (GameScene.WatchingReplay) {
				// In a replay the total is rebuilt from the opponent's recorded turns, up to and
				// including the current hole, instead of adding the score again.
				player.TotalScore = 0;
				for (int i = 0; i < GameScene.CurrentCourse.Holes.Length; i++) {
					if (!GameScene.CurrentCourse.Holes[i].IsSecret) {
						MatchData md = Multiplayer.CurrentMatch;
						int score = md.PlayerData[md.OpponentPlayerIdx].Turns[i].Score;
						player.TotalScore += score;
						if (GameScene.HoleIndex == i) {
							break;
						}
					}
				}
			} else {
				player.TotalScore += GameScene.CurrentScore; // add to total score
				Debug.Log("added to score " + player.TotalScore);
			}

			// In multiplayer no hole bests or game progress are written.
			if (!GameScene.InMultiplayerGame) { // dont save hole best for mp
				GameScene.Instance.GameData.FinishHole();
				GA.FinishHole(beatHoleScore, firstScore, GameScene.CurrentHole.GetNumStars() - currentStars);
			}
		}

		// figure out if last hole
		bool isLastHole = true;
		if (GameScene.Instance.InChampionshipMode || GameScene.Instance.InTimedMode) {
			// The hole is last when no non-secret hole follows it.
			for (int i = GameScene.HoleIndex + 1; i < GameScene.CurrentCourse.Holes.Length; i++) {
				if (!GameScene.CurrentCourse.Holes[i].IsSecret) {
					isLastHole = false;
					break;
				}
			}
		}

		// do lots of initial setup
		GameRealTimer timer = new GameRealTimer(0.8F);
		BlurOptimized blur = FindObjectOfType<BlurOptimized>();
		float blurSize = 0;
		if (blur != null) {
			blurSize = blur.blurSize;
			blur.enabled = true;
		}
		
		while (!timer.Expired) {
			yield return null;
			if (blur != null) {
				// Blur ramps from its current size to 3 over 0.8 s.
				blur.blurSize = Mathf.Lerp(blurSize, 3f, timer.ElapsedFraction);
			}
		}

		MasterAudio.PlaySoundAndForget(SlidingPanelSound);
		
		// slide win panel up onscreen
		timer = new GameRealTimer(0.8F);
		while (!timer.Expired) {
			yield return null;
			VertWinPanel.rectTransform.localPosition = new Vector3(0, 
				Mathf.Lerp(VertWinPanelStartY, VertWinPanelEndY, timer.ElapsedFraction),
				0);
		}
		
		WinUIContent.SetActive(true);
		// The game is frozen only after the panel has slid in. The win UI timers are
		// GameRealTimer, so the star animation below keeps running at timeScale 0.
		Time.timeScale = 0;
		TimeHelper.Paused = true;

		if (HoleName != null) {
			HoleName.gameObject.SetActive(false);
		}
		PauseButton.gameObject.SetActive(false);
		PauseOptions.gameObject.SetActive(false);
		MPPausedGroup.SetActive(false);

		// This hides the pause-menu par boards if the hole was won while paused.
		if (_paused) {
			for (int i = 0; i < _parBoards.Count; i++) {
				_parBoards[i].gameObject.SetActive(false);
			}
		}

		int numStars = 0;
		if (GameScene.InMultiplayerGame) {
			ScoreHeaderText.gameObject.SetActive(false);
			ScoreDiffText.gameObject.SetActive(false);
			PlayerTurnText.gameObject.SetActive(false);
			FinishMPGroup.SetActive(true);

			for (int i = 0; i < GameScene.NumPlayers; i++) {
				ParBoard pb = null;
				if (i < _winScreenParBoards.Count) {
					pb = _winScreenParBoards[i];
				}

				if (pb == null) {
					pb = Instantiate(WinMultiplayerScorePrefab);
					pb.transform.parent = WinMultiplayerScoresHolder;
					pb.transform.localPosition = Vector3.zero;
					pb.transform.localScale = Vector3.one;
					_winScreenParBoards.Add(pb);
				}
				
				pb.ShowTotalScores = true;
				pb.HighlightPlayer(GameScene.CurrentPlayerIdx == i);
				pb.UpdateForPlayer(GameScene.Players[i]);
			}

			if (isLastHole) {
				// Analytics fire once per match: online, or in pass-and-play only on the last
				// player's turn.
				if (GameScene.InOnlineGame || GameScene.CurrentPlayerIdx >= GameScene.NumPlayers - 1) {
					GA.FinishMultiplayer();
				} 
			}

			bool shouldShowDone = false;
			if (isLastHole && !GameScene.WatchingReplay) {
				shouldShowDone = GameScene.InPassAndPlay && GameScene.CurrentPlayerIdx >= GameScene.NumPlayers - 1;
				// An online match is done when the opponent already has a score for this hole.
				if (GameScene.InOnlineGame && GameScene.Players[Multiplayer.CurrentMatch.OpponentPlayerIdx].ChampionshipScores[GameScene.HoleIndex] > 0) {
					shouldShowDone = true;
				}
			}

			// start showing done
			if (shouldShowDone) {
				PassDeviceGroup.SetActive(false);
				FinishMPGroup.SetActive(true);
				// find the winner
				PlayerInfo winner = null;
				// 9999 is a start value above any real total. Every player matching the lowest
				// total is highlighted below.
				int lowest = 9999;
				bool isTie = false;
				for (int i = 0; i < GameScene.NumPlayers; i++) {
					Debug.Log("total score for " + i + " = " + GameScene.Players[i].TotalScore);
					if (GameScene.Players[i].TotalScore < lowest) {
						lowest = GameScene.Players[i].TotalScore;
						winner = GameScene.Players[i];
						isTie = false;
					} else if (GameScene.Players[i].TotalScore == lowest) {
						isTie = true;
					}
				}

				// now highlight winner
				for (int i = 0; i < GameScene.NumPlayers; i++) {
					if (GameScene.Players[i].TotalScore == lowest) {
						_winScreenParBoards[i].SetColorHighlight(WinnerColor);
					}
				}
				WinPlayerTurnText.gameObject.SetActive(true);
				if (isTie) {
					WinPlayerTurnText.text = Localization.Get("LOC_MultiplayerWinTied");
				} else {
					WinPlayerTurnText.text = string.Format(Localization.Get("LOC_MultiplayerWinningPlayer"), winner.ActualPlayerName);
				}
			} else {
				PassDeviceGroup.SetActive(true);
				int next = GameScene.CurrentPlayerIdx + 1;
				if (next >= GameScene.NumPlayers) {
					next = 0;
				}

				if (GameScene.InOnlineGame) {
					// Online matches alternate between indices 0 and 1.
					next = Multiplayer.CurrentMatch.IsLocalPlayerTurn ? GameScene.CurrentPlayerIdx : 1 - GameScene.CurrentPlayerIdx;
					if (Multiplayer.CurrentMatch.IsLocalPlayerTurn) {
						PassDeviceGroup.SetActive(false);
					} else {
						PassDeviceText.text = Localization.Get("LOC_MultiplayerEndTurn");
					}
				} else {
					string nextPlayer = GameScene.Players[next].PlayerName;
					PassDeviceText.text = string.Format(Localization.Get("LOC_MultiplayerPassDevice"), nextPlayer);
				}
			}
		} 

		int currentTotalScore = player.TotalScore;
		if (GameScene.InMultiplayerGame) {
			TotalStarsGroup.SetActive(false);
			MultiplayerButtonsGroup.SetActive(true);
			ChampionshipButtonsGroup.SetActive(false);

			if (InputHelper.IsUsingGamepad) {
				MPNextButton.Select();
			}

			if (GameScene.WatchingReplay) {
				currentTotalScore = 0;
				int currentHoleIdx = -1;
				for (int i = 0; i < GameScene.CurrentCourse.Holes.Length; i++) {
					if (!GameScene.CurrentCourse.Holes[i].IsSecret) {
						if (GameScene.CurrentCourse.Holes[i] == GameScene.CurrentHole) {
							// found it
							currentHoleIdx = i;
							// Replay totals only count the first nine course slots.
							if (i < 9) {
								currentTotalScore += player.ChampionshipScores[i];
							}
						} else {
							if (currentHoleIdx == -1) { // havent found current yet
								if (i < 9) {
									currentTotalScore += player.ChampionshipScores[i];
								}
							}
						}
					}
				}
			}
		}
		
		if (GameScene.Instance.InChampionshipMode) {

			ChampionshipWinUI.SetActive(!GameScene.InMultiplayerGame);
			int coursePar = 0;
			int thisHoleIdx = -1;
			for (int i = 0; i < GameScene.CurrentCourse.Holes.Length; i++) {
				if (!GameScene.CurrentCourse.Holes[i].IsSecret) {
					// The course par covers holes up to and including this one, so the running
					// score is compared with the par played so far.
					if (thisHoleIdx == -1) { // havent found thisHole yet 
						coursePar += GameScene.CurrentCourse.Holes[i].Par;
					}
					if (GameScene.CurrentCourse.Holes[i] == GameScene.CurrentHole) {
						// found it
						thisHoleIdx = i;
						player.ChampionshipScores[i] = GameScene.CurrentScore;
					}
				}
			}

			ChampionshipParBoard.ShowTotalScores = GameScene.InMultiplayerGame;
			ChampionshipParBoard.UpdateForPlayer(player);

			if (!GameScene.InMultiplayerGame) {
				ChampionshipButtonsGroup.SetActive(true);
				if (InputHelper.IsUsingGamepad) {
					ChampionshipNextButton.Select();
				}
			}

			// Stars: under par gives 3, at par gives 2, over par gives 1. For example, 34 against
			// par 36 shows "(34)-2", and 40 shows "(40)+4".
			if (currentTotalScore < coursePar) {
				ScoreDiffText.text = string.Format("({0}){1}", currentTotalScore, currentTotalScore - coursePar);
				ScoreHeaderText.text = Localization.Get(isLastHole ? "LOC_Game_FinalUnderPar" : "LOC_Game_CurrentUnderPar");
				numStars = 3;
			} else {
				if (currentTotalScore == coursePar) {
					ScoreHeaderText.text = Localization.Get(isLastHole ? "LOC_Game_FinalPar" : "LOC_Game_CurrentPar");
					numStars = 2;
				} else {
					ScoreHeaderText.text = Localization.Get(isLastHole ? "LOC_Game_FinalOverPar" : "LOC_Game_CurrentOverPar");
					numStars = 1;
				}
				ScoreDiffText.text = string.Format("({0})+{1}", currentTotalScore, currentTotalScore - coursePar);
			}

			if (isLastHole && !GameScene.InMultiplayerGame) {
				bool beatCourseBest = false;
				bool firstRun = GameScene.CurrentCourse.BestScore == 0;
				// A BestScore of 0 counts as no previous run, so the first completion always
				// becomes the best.
				if (currentTotalScore <= GameScene.CurrentCourse.BestScore) {
					beatCourseBest = true;
					GameScene.CurrentCourse.BestScore = currentTotalScore;
					PlayerData.Save();
				} else if (firstRun) {
					beatCourseBest = true;
					GameScene.CurrentCourse.BestScore = currentTotalScore;
					PlayerData.Save();
				}

				hasNewBest = beatCourseBest;

				GameScene.Instance.GameData.FinishChampMode();
				GA.FinishChampionship(beatCourseBest, firstRun, coursePar,
					GameScene.CurrentCourse.GetNumChampionshipStars() - currentStars);
				SocialConfig.ReportScore(GameScene.CurrentCourse, currentTotalScore);
				if (GameScene.OnCompletedCourse != null) GameScene.OnCompletedCourse();
				
				WinUIHeaderText.text = Localization.Get("LOC_Game_CourseCompleted");
			} else {
				StarsGroup.SetActive(false);
				WinUIHeaderText.text = string.Format(Localization.Get("LOC_Game_HoleNumber"), 
					GameScene.CurrentCourse.GetIndex(GameScene.CurrentHole) + 1);
			}
		} else if (GameScene.Instance.InTimedMode) {
			ScoreDiffText.gameObject.SetActive(false);
			ScoreHeaderText.gameObject.SetActive(false);
			TimedWinUI.SetActive(true);

			if (!GameScene.InMultiplayerGame) {
				ChampionshipButtonsGroup.SetActive(true);
				if (InputHelper.IsUsingGamepad) {
					ChampionshipNextButton.Select();
				}
			}

			CourseData course = GameScene.CurrentCourse;
			
			if (isLastHole && !GameScene.InMultiplayerGame) {
				bool beatCourseBest = false;
				bool firstRun = course.BestTime == 0;
				// The best time is stored in whole seconds. For example, 125.7 s is saved as 125.
				int totalTimeSecs = Mathf.FloorToInt(player.TotalCourseTime);
				if (player.TotalCourseTime <= course.BestTime) {
					beatCourseBest = true;
					course.BestTime = totalTimeSecs;
					PlayerData.Save();
				} else if (firstRun) {
					beatCourseBest = true;
					course.BestTime = totalTimeSecs;
					PlayerData.Save();
				}

				hasNewBest = beatCourseBest;

				GameScene.Instance.GameData.FinishTimedMode();
				GA.FinishTimedMode(beatCourseBest, firstRun, GameScene.CurrentCourse.GetNumTimedModeStars() - currentStars);
				SocialConfig.ReportScore(GameScene.CurrentCourse, currentTotalScore);
				SocialConfig.ReportTime(GameScene.CurrentCourse, totalTimeSecs);
				if (GameScene.OnCompletedCourse != null) GameScene.OnCompletedCourse();

				WinUIHeaderText.text = Localization.Get("LOC_Game_CourseCompleted");
			} else {
				StarsGroup.SetActive(false);
				WinUIHeaderText.text = string.Format(Localization.Get("LOC_Game_HoleNumber"), 
					GameScene.CurrentCourse.GetIndex(GameScene.CurrentHole) + 1);
			}

			int minutes = Mathf.FloorToInt(player.TotalCourseTime / 60F);
			int seconds = Mathf.FloorToInt(player.TotalCourseTime) - minutes * 60;
	        
			// Set Seconds Text
			TimedCurrentTimeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
			// Stars: gold time gives 3, silver gives 2, bronze gives 1, and slower than bronze
			// gives 0. The shown target is the tier that was reached, or bronze.
			if (player.TotalCourseTime <= course.TargetTimeGold) {
				minutes = Mathf.FloorToInt(course.TargetTimeGold / 60F);
				seconds = Mathf.FloorToInt(course.TargetTimeGold) - minutes * 60;
				TimedTargetTimeText.text = string.Format(Localization.Get("LOC_TargetTimeGold") + 
														" {0:00}:{1:00}", minutes, seconds);
				numStars = 3;
			} else if (player.TotalCourseTime <= course.TargetTimeSilver) {
				minutes = Mathf.FloorToInt(course.TargetTimeSilver / 60F);
				seconds = Mathf.FloorToInt(course.TargetTimeSilver) - minutes * 60;
				TimedTargetTimeText.text = string.Format(Localization.Get("LOC_TargetTimeSilver") + 
														" {0:00}:{1:00}", minutes, seconds);
				numStars = 2;
			} else {
				minutes = Mathf.FloorToInt(course.TargetTimeBronze / 60F);
				seconds = Mathf.FloorToInt(course.TargetTimeBronze) - minutes * 60;
				TimedTargetTimeText.text = string.Format(Localization.Get("LOC_TargetTimeBronze") + 
														" {0:00}:{1:00}", minutes, seconds);
				if (player.TotalCourseTime <= course.TargetTimeBronze) {
					numStars = 1;
				}
			}
		} else if (secretFound) {
			ScoreHeaderText.gameObject.SetActive(false);
			WinUIHeaderText.gameObject.SetActive(false);
			ScoreDiffText.gameObject.SetActive(false);
			StarsGroup.SetActive(false);

			SecretFoundUI.SetActive(true);
			if (InputHelper.IsUsingGamepad) {
				SecretNextButton.Select();
			}
		} else if (hole.UnlocksAllHolesCheat) {
			GameScene.Instance.GameData.HasUnlockedAllByCheat = true;
			ScoreHeaderText.gameObject.SetActive(false);
			WinUIHeaderText.gameObject.SetActive(false);
			ScoreDiffText.gameObject.SetActive(false);
			StarsGroup.SetActive(false);

			CheatUnlockedUI.SetActive(true);
			if (InputHelper.IsUsingGamepad) {
				CheatUnlockedNextButton.Select();
			}
		} else { // only display win UI if we're in neither of these modes
			if (!GameScene.InMultiplayerGame) {
				PlayerData.Save();
			}

			WinUI.SetActive(true);
			if (InputHelper.IsUsingGamepad) {
				FreePlayNextButton.Select();
			}
			
			WinUIHeaderText.text = string.Format(Localization.Get("LOC_Game_HoleNumber"), 
			                                     GameScene.CurrentCourse.GetIndex(GameScene.CurrentHole) + 1);

			hasNewBest = beatHoleScore;

			if (!championshipModeWasUnlocked && GameScene.CurrentCourse.CanPlayChampionship) {
				// The unlock notice shows only if championship became unlocked by this hole.
				ChampionshipUnlockedGroup.SetActive(GameScene.CurrentCourse.IsChampionshipUnlocked());
			} else {
				ChampionshipUnlockedGroup.SetActive(false);
			}
											
			// find score text in game data
			GameData.ScoreTerms[] scoreText = GameScene.Instance.GameData.ScoreText;
			int diffFromPar = GameScene.CurrentScore - GameScene.CurrentHole.Par;
			bool isCustomTerm = false;
			// If several terms match the difference, the last one wins.
			for (int i = 0; i < scoreText.Length; i++) {
				if (scoreText[i].DiffFromPar == diffFromPar) {
					ScoreHeaderText.text = Localization.Get(scoreText[i].Text);
					isCustomTerm = true;
				}
			}

			// Free-play stars: under par gives 3, par gives 2, up to two over gives 1, and
			// anything worse gives 0.
			if (GameScene.CurrentHole.ScoreThisRound <= _par) {
				if (GameScene.CurrentHole.ScoreThisRound < _par) {
					if (!isCustomTerm) {
						ScoreHeaderText.text = Localization.Get("LOC_Game_GotUnderPar");
					}
					ScoreDiffText.text = string.Format("{0}", diffFromPar);
					numStars = 3;

				} else {
					ScoreDiffText.text = "+0";
					numStars = 2;
				}
			} else {
				if (!isCustomTerm) {
					ScoreHeaderText.text = Localization.Get("LOC_Game_GotOverPar");
				}
				ScoreDiffText.text = string.Format("+{0}", GameScene.CurrentScore - GameScene.CurrentHole.Par);
				if (GameScene.CurrentHole.ScoreThisRound <= _par + 2) {
					numStars = 1;
				}
			}
        }

		WinUIHeaderTextPortrait.text = WinUIHeaderText.text;

		// set headers for landscape/portrait
		bool isPortrait = Screen.width < Screen.height;

		// when the win UI is active, we swap headers.
		WinUIHeaderTextPortrait.gameObject.SetActive(isPortrait);
		WinUIHeaderText.gameObject.SetActive(!isPortrait);

		// Stars, new best and course unlock are only animated when the stars group stayed visible.
		// The non-final championship and timed holes, secret and cheat paths hide it.
		if (StarsGroup.activeSelf) {
			for (int i = 0; i < Stars.Length; i++) {
				// mark stars earned earlier as previously complete, the rest empty
				Stars[i].sprite = i < currentStars ? PreviouslyCompleteStarSource : IncompleteStarSource;
			}

			int newNumStars = GameScene.Instance.GameData.GetNumStars();
			int oldTotalStars = totalStars;
			int numStarsAdded = newNumStars - oldTotalStars;

			// animatedly reveal each star
			if (numStars > 0) {
				// The same real-time timer is reused for every star and reveal delay.
				timer.Start(StarAnimStartDelay);
				// Each wait ends early if the scene is fading out, so leaving the screen doesn't
				// stall on the animation.
				while (!timer.Expired && !GameScene.IsFadingOutScene) {
					yield return null;
				}

				int starsCounted = 0;
				while (starsCounted < numStars) {
					timer.Start(StarAnimDelay);
					while (!timer.Expired && !GameScene.IsFadingOutScene) {
						yield return null;
					}

					Stars[starsCounted].sprite = CompleteStarSource;
					starsCounted++;
					MasterAudio.PlaySoundAndForget(StarSound);
					// The running totals grow only for stars beyond those already earned. For
					// example, with 2 earlier and 3 now, only the third star adds to the total.
					if (starsCounted > currentStars) {
						currentStars++;
						totalStars++;
						TotalStars.text = totalStars.ToString();
					}
				}
			}
			
			// did we beat a hole best?
			if (hasNewBest) {
				timer.Start(StarAnimDelay);
				while (!timer.Expired && !GameScene.IsFadingOutScene) {
					yield return null;
				}

				NewBestBlock.SetActive(true);
				MasterAudio.PlaySoundAndForget(NewBestSound);
			}
			
			// did we unlock a new course?
			CourseData[] courses = GameScene.Instance.GameData.Courses;
			for (int i = 0; i < courses.Length; i++) {
				// A course counts as newly unlocked when its requirement lies in (old total, new
				// total]. For example, old 10 and new 12 catch requirements of 11 or 12 but not
				// 10.
				if (courses[i].StarsRequired > oldTotalStars && courses[i].StarsRequired <= newNumStars) {
					// it's new - show it
					if (!courses[i].IsHidden()) {
						timer.Start(StarAnimDelay);
						while (!timer.Expired && !GameScene.IsFadingOutScene) {
							yield return null;
						}

						CourseUnlockedGroup.SetActive(true);
						CourseUnlockedNameText.text = Localization.Get(courses[i].Name);
						CourseUnlockedImage.sprite = courses[i].IconSource;
							
						MasterAudio.PlaySoundAndForget(NewCourseSound);
						// Only the first newly unlocked visible course is shown.
						break;
					}
				}
			}
		}
		
		_finishedWinUI = true;
	}

	/// <summary>
	/// Request to quit game.
	/// </summary>
	public void OnQuit() {
		if (GameScene.InOnlineGame && !GameScene.WatchingReplay) {
			if (GameScene.CurrentScore > 0) {
				GameUI.Instance.ShowPopupUI(Localization.Get("LOC_MultiplayerRetireFromMatch"), "LOC_ButtonYes", "LOC_ButtonNo",
					OnRetire);
			} else {
				GameUI.Instance.ShowPopupUI(Localization.Get("LOC_MultiplayerQuitMatch"), "LOC_ButtonYes", 
					"LOC_ButtonNo", OnBackToMenu);
			}
		} else if (GameScene.InPassAndPlay) {
			GameUI.Instance.ShowPopupUI(Localization.Get("LOC_MultiplayerQuitMatch"), 
				"LOC_ButtonYes", "LOC_ButtonNo", OnBackToMenu);
		} else {
			OnBackToMenu();
		}
	}

	private void OnRetire() {
		// Quitting uses a different call depending on whose turn it is.
		if (Multiplayer.CurrentMatch.IsLocalPlayerTurn) {
			Multiplayer.CurrentMatch.Match.QuitInTurn(Multiplayer.CurrentMatch.Match.Competitor);
		} else {
			Multiplayer.CurrentMatch.Match.QuitOutOfTurn();
		}

		Multiplayer.CurrentMatch.Match.Remove();
		OnBackToMenu();
	}

	/// <summary>
	/// Callback for the menu button being clicked
	/// </summary>
	public void OnBackToMenu() {
		GameUI.PlayButtonSound();
		Time.timeScale = 1;
		TimeHelper.Paused = false;

		// go back to previous scene...
		if (GameScene.Instance.InChampionshipMode || GameScene.Instance.InTimedMode) {
			GameScene.Instance.InChampionshipMode = false;
			GameScene.Instance.InTimedMode = false;
			GameUI.Instance.LoadSceneWithFade(GameScene.Instance.GameData.CourseSelectorScene, GetFadeUpDelay());
		} else {
			CourseData course = GameScene.CurrentCourse;
			if (course != null) {
				GameUI.Instance.LoadSceneWithFade(course.Scene, GetFadeUpDelay());
			} else {
				// With no current course, this falls back to the first course's scene.
				GameUI.Instance.LoadSceneWithFade(GameScene.Instance.GameData.Courses[0].Scene, GetFadeUpDelay());
			}
		}
	}

	/// <summary>
	/// Callback for the restart button being pressed 
	/// </summary>
	public void OnReset() {
		GameUI.PlayButtonSound();
		GameUI.Instance.FadeUpAndDown(ResetHole, GetFadeUpDelay(), 0.3F);
	}

	/// <summary>
	/// Callback for the 'next hole' button 
	/// </summary>
	public void OnNextHole() {
		GameUI.PlayButtonSound();
		Time.timeScale = 1;

		if (GameScene.InPassAndPlay) {
			if (GameScene.CurrentPlayerIdx + 1 < GameScene.NumPlayers) {
				GameScene.CurrentPlayerIdx++;
				ResetHole();
				UpdatePlayerTurnInfo();
				return;
			} else {
				GameScene.CurrentPlayerIdx = 0;
			}
		} else if (GameScene.InOnlineGame) {
			// The last replayed hole hands control back to the local player for the same hole.
			if (GameScene.WatchingReplay && Multiplayer.CurrentMatch.NextHoleToPlay - 1 == GameScene.HoleIndex) {
				GameScene.CurrentPlayerIdx = Multiplayer.CurrentMatch.LocalPlayerIdx;
				GameScene.WatchingReplay = false;
				ResetHole();
				UpdatePlayerTurnInfo();
				PlayerTurnText.gameObject.SetActive(false);
				return;
			} else if (!Multiplayer.CurrentMatch.IsLocalPlayerTurn) {
				// When it isn't the local player's turn, online play returns to the course menu.
				OnBackToCourseMenu();
				return;
			}
		}
		TimeHelper.Paused = false;
		CourseData course = GameScene.CurrentCourse;
		if (course != null) {
			int currentIndex = -1;
			// find this hole in the course
			for (int i = 0; i < course.Holes.Length; i++) {
				// The next hole is the first existing non-secret hole after the current one in the
				// array.
				if (currentIndex > -1 && !course.Holes[i].IsSecret && course.Holes[i].Exists) {
					// assume next hole in the array is what we want.
					GameUI.Instance.LoadSceneWithFade(course.Holes[i].Scene, GetFadeUpDelay());
					return;
				} else {
					if (GameScene.CurrentHole == course.Holes[i]) {
						currentIndex = i;
					}
				}
			}

			// No later hole was found, so the course is finished.
			if (currentIndex != -1 && !GameScene.CurrentHole.IsSecret) { // last hole - go back to menu
				GameScene.Instance.InChampionshipMode = false;
				GameScene.Instance.InTimedMode = false;
				GameUI.Instance.LoadSceneWithFade(GameScene.Instance.GameData.CourseSelectorScene, GetFadeUpDelay());
				return;
			}
		}

		if (GameScene.CurrentCourse != null) {
			OnBackToMenu();
		}
	}

	/// <summary>
	/// Gets the delay factor in transitioning scenes depending on if the win UI is active.
	/// </summary>
	/// <returns>The fade up delay.</returns>
	private float GetFadeUpDelay() {
		// The scene load waits 0.5 s while the single-player win animation is still playing.
		if (_winUIActive && !_finishedWinUI && !GameScene.InMultiplayerGame) {
			return 0.5F;
		}

		return 0;
	}

	/// <summary>
	/// Callback for the 'course menu' button 
	/// </summary>
	public void OnBackToCourseMenu() {
		GameUI.PlayButtonSound();
		Time.timeScale = 1;
		TimeHelper.Paused = false;

		GameScene.Instance.InChampionshipMode = false;
		GameScene.Instance.InTimedMode = false;
		GameUI.Instance.LoadSceneWithFade(GameScene.Instance.GameData.CourseSelectorScene, GetFadeUpDelay());
	}

	/// <summary>
	/// Run the OOB text coroutine.
	/// </summary>
	private void OnOutOfBounds() {
		StartCoroutine(DoOutOfBounds());
	}

	/// <summary>
	/// Displays the out of bounds text instantly; fades it out.
	/// </summary>
	private IEnumerator DoOutOfBounds() {
		OOBGroup.gameObject.SetActive(true);
		OOBGroup.alpha = 1;
		
		MasterAudio.PlaySoundAndForget(BallOOBSound);
		
		yield return new WaitForSeconds(1);

		GameTimer timer = new GameTimer(0.5F);
		while (!timer.Expired) {
			OOBGroup.alpha = 1 - timer.ElapsedFraction;
			yield return null;
		}
		
		OOBGroup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Resets the hole.
	/// </summary>
	private void ResetHole() {
		_skipReplay = false;
		_playedMulligan = false;
		GA.RetryHole();
		VertWinPanel.gameObject.SetActive(false);
		WinUI.SetActive(false);
		WinUIContent.SetActive(false);

		Time.timeScale = 1;
		TimeHelper.Paused = false;

		PauseButton.gameObject.SetActive(true);
		PauseOptions.gameObject.SetActive(true);
		MPPausedGroup.SetActive(false);

		if (HoleName != null) {
			HoleName.gameObject.SetActive(false);
		}
		
		// Unpausing through TogglePause also closes the menu and clears the blur.
		if (_paused) { // toggle unpause
			TogglePause();
		} else {
			BlurOptimized blur = FindObjectOfType<BlurOptimized>();
			if (blur != null) {
				blur.blurSize = 0;
				blur.enabled = false;
			}
		}

		_winUIActive = false;
		_finishedWinUI = false;
		GameScene.Instance.ResetGame();
		
		// setup multiplayer
		MulliganButton.gameObject.SetActive(GameScene.InMultiplayerGame 
											&& !_playedMulligan 
											&& !_winUIActive
											&& _cachedScore > 0
											&& !GameScene.WatchingReplay);
	}

	/// <summary>
	/// Callback for clicking the 'secret hole' button on the win UI.
	/// </summary>
	public void GoToSecretHole() {
		GameUI.PlayButtonSound();
		GameUI.Instance.LoadSceneWithFade(_secretHole.SecretHole.Scene, 0);
	}
	
	/// <summary>
	/// Toggle the pause state and button images
	/// </summary>
	public void OnTogglePause() {
		GameUI.PlayButtonSound();
		TogglePause();
	}

	/// <summary>
	/// Toggle between paused and unpaused states.
	/// </summary>
	private void TogglePause() {
		// The target is read before _paused flips, so it is the position that matches the state
		// being left: open when unpausing, closed when pausing. If the menu already sits there, no
		// slide is running yet.
		float desiredSubOptionsY = _paused ? PauseOptionsOpenY : PauseOptionsClosedY;
		bool hasPauseOptionsYChanged = desiredSubOptionsY != _currentPauseOptionsY;

		_paused = !_paused;
		TimeHelper.Paused = _paused;

		Time.timeScale = _paused ? 0 : 1;
		PauseButton.image.color = new Color(1, 1, 1, 1);

		if (GameScene.InMultiplayerGame) {
			if (_paused) {
				for (int i = 0; i < _parBoards.Count; i++) {
					_parBoards[i].ShowTotalScores = true;
					_parBoards[i].gameObject.SetActive(true);
					
					_parBoards[i].HighlightPlayer(GameScene.CurrentPlayerIdx == i);
					_parBoards[i].UpdateForPlayer(GameScene.Players[i]);
				}
			} else {
				for (int i = 0; i < _parBoards.Count; i++) {
					_parBoards[i].gameObject.SetActive(false);
				}
			}
		}

		if (HoleName != null) {
			HoleName.gameObject.SetActive(_paused);
		}

		// setup multiplayer
		if (!_playedMulligan) {
			MulliganButton.gameObject.SetActive(GameScene.InMultiplayerGame 
			                                    && !_playedMulligan 
			                                    && !_winUIActive
			                                    && _cachedScore > 0
			                                    && !GameScene.WatchingReplay);
		}

		// A new slide starts only when the menu is at rest. Otherwise a running AnimateSubOptions
		// sees the changed _paused and retargets itself, so two coroutines never fight over the
		// position.
		if (!hasPauseOptionsYChanged) {
			StartCoroutine(AnimateSubOptions());
		}
	}

	/// <summary>
	/// Opens the leaderboards for current course.
	/// </summary>
	public void ViewLeaderboard() {
		if (GameScene.Instance.InTimedMode) {
			SocialConfig.ShowLeaderboardByName(GameScene.CurrentCourse.TimesLeaderboardID);
		} else if (GameScene.Instance.InChampionshipMode) {
			SocialConfig.ShowLeaderboardByName(GameScene.CurrentCourse.ScoresLeaderboardID);
		}
	}

	/// <summary>
	/// Slide the pause options into position.
	/// </summary>
	private IEnumerator AnimateSubOptions() {
		BlurOptimized blur = FindObjectOfType<BlurOptimized>();
		float origY = _currentPauseOptionsY;
		float targetSubOptionsY = PauseOptionsOpenY;

		float origRot = PauseIcon.rectTransform.localEulerAngles.z;
		// localEulerAngles reports 0..360, so a stored -45 comes back as 315. Folding it into
		// -180..180 keeps the lerp turning the short way back to 0.
		if (origRot > 180) {
			origRot -= 360;
		}
		float targetRot =  _paused ? -45 : 0;

		float lerp = 0;
		
		PauseOptions.gameObject.SetActive(true);
		MPPausedGroup.SetActive(GameScene.InMultiplayerGame);
		PlayerTurnText.gameObject.SetActive(false);

		do {
			// Re-evaluated every frame so a pause toggle mid-slide restarts the easing from the
			// current Y toward the new target.
			float desiredSubOptionsY = _paused ? PauseOptionsOpenY : PauseOptionsClosedY;
			if (targetSubOptionsY != desiredSubOptionsY) { // currently target y needs to change
				lerp = 0;
				origY = _currentPauseOptionsY;
				targetSubOptionsY = desiredSubOptionsY;
			}

			// This uses unscaled real time because Time.timeScale is 0 while paused. At 3 per
			// second the slide and icon turn take about a third of a second.
			lerp = Mathf.MoveTowards(lerp, 1, TimeHelper.RealTime.DeltaTime * 3);
			PauseIcon.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(origRot, targetRot, lerp));

			if (blur != null && _paused) {
				blur.enabled = true;
			}
			if (blur != null) {
				blur.blurSize = Mathf.MoveTowards(blur.blurSize, _paused ? 3 : 0, TimeHelper.RealTime.DeltaTime * 9);
			}
			
			// At lerp 1 the interpolation lands exactly on the target, which is what ends the loop
			// below.
			_currentPauseOptionsY = iTween.FloatInterp(origY, targetSubOptionsY, lerp, iTween.EaseType.easeInOutCubic);
			Vector2 pos = PauseOptions.anchoredPosition;
			pos.y = _currentPauseOptionsY;
			PauseOptions.anchoredPosition = pos;

			yield return null;
		} while (_currentPauseOptionsY != targetSubOptionsY);
		
		// Blur is only switched off after the slide so it can fade out while the menu closes.
		if (blur != null && !_paused) {
			blur.enabled = false;
		}
		PauseButton.image.color = new Color(1, 1, 1, _paused ? 1 : 0.5F);
		
		// The options stay active during the closing slide and are hidden only once it finishes.
		PauseOptions.gameObject.SetActive(_paused);
		MPPausedGroup.SetActive(GameScene.InMultiplayerGame && _paused);

		if (_paused) {
			if (InputHelper.IsUsingGamepad) {
				PauseButton.Select();
			}
		} else {
			if (GameScene.InPassAndPlay || GameScene.WatchingReplay) {
				PlayerTurnText.gameObject.SetActive(true);
			}
			// This clears the gamepad selection so the confirm button doesn't press a hidden pause
			// option after unpausing.
			GameObject currentEventSystem = GameObject.Find("EventSystem");
			currentEventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
		}
	}

	/// <summary>
	/// Updates the name of the player whose turn it is.
	/// </summary>
	private void UpdatePlayerTurnInfo() {
		PlayerTurnText.gameObject.SetActive(true);
		PlayerTurnText.text = GameScene.Players[GameScene.CurrentPlayerIdx].PlayerName;
		PausedPlayerTurnText.text = PlayerTurnText.text;
	}

	/// <summary>
	/// Callback for clicking the mulligan button.
	/// </summary>
	public void OnMulligan() {
		_playedMulligan = true;
		MulliganButton.gameObject.SetActive(false);
		GolfBall ball = FindObjectOfType<GolfBall>();
		if (ball != null) {
			ball.ResetBallToLaunchPos();
		}
		
		// The mulligan is taken from the pause menu, so the game is unpaused afterwards.
		TogglePause();
	}

	/// <summary>
	/// Callback for skipping the camera replay.
	/// </summary>
	public void OnSkipReplay() {
		PlayerCamera cam = FindObjectOfType<PlayerCamera>();
		// Skipping is only flagged while a replay is running. It also lets the clock start without
		// the intro camera.
		if (cam != null && cam.ReplayActive) {
			_skipReplay = true;
			cam.SkipReplay = true;
		}
	}

}
