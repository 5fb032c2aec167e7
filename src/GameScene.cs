/*
 * Runs as a single persistent object that carries game state across scene loads. The first
 * instance creates the player slots, applies the language, loads saved data, sets the frame rate,
 * creates the audio manager and starts the social and multiplayer systems. Any later copy is
 * destroyed and makes the surviving instance run Init again. Init is the per-scene step: it
 * resolves the current hole and course from the active scene's name through GameData, records the
 * ball's starting pose, counts a hole attempt and switches the background audio. Static fields
 * hold match state that other code reads, such as players, strokes and the current hole. Delegates
 * let listeners react to score, scene and reset changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;


// This contains the game data, and is persistent over all levels
// this needs to be a singleton because an instance is defined in code!
public class GameScene : MonoBehaviour
{
    private static GameScene _instance;
    public GameData GameData;
    private static bool _gameStarted = false;
    public static bool GameActive = false;// bit of a hack, but don't save scores unless on a proper scene, not for tests or intro!

    public static GameScene Instance
    {
        get
        {
            return _instance;
        }
    }

    public static bool GameStarted
    {
        get { return _gameStarted; }
    }

    /// <summary>
    /// Stroke count for the current hole: one stroke is added per ball launch, and it is reset to 0
    /// in Awake and ResetGame.
    /// </summary>
    static int _currentScore = 0;
    public static int CurrentScore
    {
        get { return _currentScore; }
    }

    public static void SetCurrentScore( int newScore )
    {
        _currentScore = newScore;
    }

    public static int CurrentTotalScore = 0;
    /// <summary>
    /// Awake adds this many PlayerInfo entries to Players once, whatever NumPlayers is.
    /// </summary>
    public static int MAX_PLAYERS = 4;
    public static List<PlayerInfo> Players = new List<PlayerInfo>();
    /// <summary>
    /// Init sets LastHole to the previous CurrentHole on every scene change, even a null one.
    /// LastCourse only changes when there was a previous course.
    /// </summary>
    public static HoleData LastHole;
    public static CourseData LastCourse;
    public static HoleData CurrentHole;
    public static CourseData CurrentCourse;
    public static int HoleIndex = 0;
    public static int CourseIndex = 0;
    public static int NumPlayers = 2;
    public static int CurrentPlayerIdx = 0;
    public static float CurrentHoleTime = 0;
    public static bool InPassAndPlay = false;
    public static bool InOnlineGame = false;

    /// <summary>
    /// When true, ResetGame leaves the players' state alone.
    /// </summary>
    public static bool InMultiplayerGame
    {
        get { return InPassAndPlay || InOnlineGame; }
    }

    public static bool WatchingReplay = false;


    /// <summary>
    /// Raised by OnLaunchBall and ResetGame with the current stroke count.
    /// </summary>
    public delegate void OnScoreChangedDelegate( int newScore );
    public static OnScoreChangedDelegate OnScoreChanged;

    public delegate void OnCompletedCourseDelegate();
    public static OnCompletedCourseDelegate OnCompletedCourse;

    public delegate void OnHoleWonDelegate( GolfHole hole );
    public static OnHoleWonDelegate OnHoleWon;
    public static OnHoleWonDelegate OnHolePostWon;

    /// <summary>
    /// Raised by Init after the current hole and course have been resolved for the new scene.
    /// </summary>
    public delegate void OnSceneChangedDelegate();
    public static OnSceneChangedDelegate OnSceneChanged;

    public delegate void OnResetMapDelegate();
    public static OnResetMapDelegate OnResetMap;

    /// <summary>
    /// Captured in Init from the scene's ball and restored by ResetGame.
    /// </summary>
    private Vector3 _startBallPos;
    private Quaternion _startBallRot;

    public MasterAudio MasterAudioPrefab;

    /// <summary>
    /// GameData.FinishHole reads this and InTimedMode to leave those modes out of TotalScoreDiff.
    /// </summary>
    public bool InChampionshipMode = false;

    public bool InTimedMode = false;

    public static TimeIndex GameTimeOrRealTime
    {
        get
        {
            return TimeHelper.GameTime;
        }
    }

    /// <summary>
    /// A duplicate arriving with a new scene is destroyed, and the surviving instance then
    /// refreshes hole and course state through Init; the duplicate's own OnEnable leaves it at that.
    /// </summary>
    void Awake()
    {
        if ( _instance != null )
        {
            Destroy( gameObject );

            _instance.Init();
        }
        else
        {
            for (int i = 0; i < MAX_PLAYERS; i++ )
            {
                Players.Add(new PlayerInfo());
                Players[i].Index = i;
                Players[i].Reset();                
            }

            // Read straight from PlayerPrefs, so the "Chinese" mapping that GameData.Language
            // applies is not used here.
            Localization.language = PlayerPrefs.GetString("Language", Localization.GetDeviceLocale());

            // The object and, below, the audio manager both survive scene loads, so the setup in
            // this branch runs only once.
            DontDestroyOnLoad( this );

            _instance = this;

            PlayerData.Load();

            SetTargetFramerate();

            // The subscription happens only for the first instance, so each launch adds exactly
            // one stroke.
            GolfBall.OnLaunched += OnLaunchBall;

            var audio = Instantiate(MasterAudioPrefab);
            // Applies the saved audio setting to the newly created audio manager.
            UpdateAudioVolume();

            DontDestroyOnLoad(audio.gameObject);

            GameData.Social.Init();

            Multiplayer.Init();
        }

        // Runs in both branches, so the arrival of a new scene's duplicate also zeroes the stroke
        // count.
        _currentScore = 0;
    }

    /// <summary>
    /// Unity calls Awake before OnEnable, so the first instance is already registered here and runs
    /// Init for its opening scene. A duplicate fails this check.
    /// </summary>
    void OnEnable()
    {
        if (_instance == this)
            Init();
    }

    /// <summary>
    /// 60 fps only on devices with at least 2 processors and the High setting; otherwise 30. For
    /// example, a single-core device on High gets 30.
    /// </summary>
    public static void SetTargetFramerate()
    {
        int processors = SystemInfo.processorCount;

        if (processors >= 2)
        {
            if (global::GameData.QualityType == QualitySettingData.Setting.High)
                Application.targetFrameRate = 60;
            else
                Application.targetFrameRate = 30;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
    }

    /// <summary>
    /// One ambient sound slot: Data holds the weighted entries and TotalWeighting their sum.
    /// CanPlay stays false while a sound plays. OnFinished is attached to the sound's end; it
    /// reopens the slot and starts a random wait between the last sound's MinDelay and MaxDelay.
    /// </summary>
    public class AudioChannel
    {
        public GameRealTimer Timer;
        public AudioData CurrentAudio;
        public List<BackgroundAudioData.AudioDataEntry> Data = new List<BackgroundAudioData.AudioDataEntry>();
        public int TotalWeighting;
        public bool CanPlay = true;

        public void OnFinished()
        {
            CanPlay = true;
            if (CurrentAudio != null)
                Timer = new GameRealTimer(Random.Range(CurrentAudio.MinDelay, CurrentAudio.MaxDelay));
        }
    }

    /// <summary>
    /// Keyed by the ChannelId of each entry's audio asset, so entries that share an id compete for
    /// one slot.
    /// </summary>
    Dictionary<int, AudioChannel> _channels = new Dictionary<int, AudioChannel>();

    /// <summary>
    /// While true, Update starts no new ambient sounds; Init clears it for each scene.
    /// </summary>
    public static bool IsFadingOutScene = false;

    void Init()
    {
        IsFadingOutScene = false;
        var activeScene = SceneManager.GetActiveScene();
        var sceneName = activeScene.name;

        // Setup the current hole
        LastHole = CurrentHole;
        if (CurrentCourse != null)
            LastCourse = CurrentCourse;

        // The hole lookup runs first; on a miss it also sets CurrentCourse to null, so the course
        // lookup below decides it.
        CurrentHole = GameData.GetHoleFromSceneName( sceneName, out CurrentCourse, out HoleIndex, out CourseIndex );

        // A scene whose name matches a course but no hole, such as a course menu, still sets
        // CurrentCourse.
        if (CurrentHole == null)
            CurrentCourse = GameData.GetCourseFromSceneName(sceneName, out CourseIndex);

        CurrentHoleTime = 0;

        if (OnSceneChanged != null)
            OnSceneChanged();

        var ball = FindObjectOfType<GolfBall>();

        if (ball != null )
        {
            _startBallPos = ball.transform.position;
            _startBallRot = ball.transform.rotation;

            // Only scenes that contain a ball count as a hole attempt.
            GameData.StartHole();
        }

        GA.Reset();

        // Scenes without a hole pass null, which fades out and removes every channel.
        StartSoundsForHole(CurrentHole != null ? CurrentHole.BackgroundAudio : null);
    }

    /// <summary>
    /// Switches ambient audio to a new asset. Channels whose playing sound also appears in the new
    /// asset keep their sound, timer and CanPlay state. All other channels fade out over half a
    /// second and are dropped, including channels that have not played yet. Passing the current
    /// asset again, or null twice, changes nothing.
    /// </summary>
    public void StartSoundsForHole( BackgroundAudioData audioEntries )
    {
        // Only if there is a change in the background audio scriptable object
        if ( audioEntries == _backgroundAudio )
            return;

        // Remove any sounds that are not in the hole audio entries
        List<int> channelsToRemove = new List<int>();
        foreach (var entry in _channels)
        {
            var audioChannel = entry.Value;
            bool remove = true;
            if( audioChannel != null && audioChannel.CurrentAudio != null )
            {
                if( audioEntries != null )
                {
                    for (int i = 0; i < audioEntries.Entries.Length; i++)
                    {
                        if (audioEntries.Entries[i].Audio == audioChannel.CurrentAudio)
                        {
                            remove = false;
                            break;
                        }
                    }
                }
            }

            if (remove)
            {
                if( audioChannel != null && audioChannel.CurrentAudio != null )
                    MasterAudio.FadeOutAllOfSound(audioChannel.CurrentAudio.Sound, 0.5f);
                channelsToRemove.Add(entry.Key);
            }
        }

        for( int i=0; i < channelsToRemove.Count; i++ )
        {
            _channels.Remove(channelsToRemove[i]);
        }

        // Setup the sound channels
        if (audioEntries != null)
        {
            // A kept channel is emptied first, so it holds only the new asset's entries.
            foreach (var entry in _channels)
                entry.Value.Data.Clear();

            for (int i = 0; i < audioEntries.Entries.Length; i++)
            {
                AudioChannel channel;
                // Only the first entry for a new channel id sets that channel's timer; later
                // entries with the same id are just added to Data.
                if (!_channels.TryGetValue(audioEntries.Entries[i].Audio.ChannelId, out channel))
                {
                    channel = new AudioChannel();
                    _channels[audioEntries.Entries[i].Audio.ChannelId] = channel;

                    if (!audioEntries.Entries[i].Audio.StartImmediately)
                    {
                        // Without StartImmediately, the first sound waits a random time in that
                        // entry's MinDelay to MaxDelay range.
                        channel.Timer = new GameRealTimer(UnityEngine.Random.Range(audioEntries.Entries[i].Audio.MinDelay, audioEntries.Entries[i].Audio.MaxDelay));
                    }
                    else
                    {
                        channel.Timer = new GameRealTimer(0.01f);
                    }
                }
                channel.Data.Add(audioEntries.Entries[i]);
            }

            // Recalculate the total weighting
            foreach (var entry in _channels)
            {
                var channel = entry.Value;

                int totalWeighting = 0;
                for (int i = 0; i < channel.Data.Count; i++)
                {
                    totalWeighting += channel.Data[i].Weighting;
                }
                channel.TotalWeighting = totalWeighting;
            }
        }

        // Stored last so that the early return compares against the asset that was actually
        // applied.
        _backgroundAudio = audioEntries;
    }

    BackgroundAudioData _backgroundAudio = null;

    void Update()
    {
        // Update input
        InputHelper.Update();

        // Gives shaders a shared clock each frame.
        Shader.SetGlobalFloat("_GAME_TIME", Time.time);

        // Ambient audio runs only while an asset is set, the scene is not fading out and audio is
        // on.
        if (_backgroundAudio != null && !IsFadingOutScene && global::GameData.AudioOn)
        {
            // Update the audio channels
            foreach (KeyValuePair<int, AudioChannel> entry in _channels)
            {
                var channel = entry.Value;

                // A channel starts a new sound when nothing of its own is playing and its wait has
                // run out.
                if (channel.CanPlay && channel.Timer.Expired)
                {
                    // Draws a value from 1 to TotalWeighting and picks the entry whose band of the
                    // running total holds it. With weights 2 and 3 (total 5), draws 1..2 pick entry 0
                    // and 3..5 pick entry 1; an entry of weight 0 holds no band.
                    int weighting = UnityEngine.Random.Range(0, channel.TotalWeighting) + 1;
                    int tempWeighting = 0;
                    int index = 0;

                    // Select Audio
                    for (int i = 0; i < channel.Data.Count; i++)
                    {
                        tempWeighting += channel.Data[i].Weighting;
                        if (weighting <= tempWeighting)
                        {
                            index = i;
                            break;
                        }
                    }

                    PlaySoundResult result = MasterAudio.PlaySound(channel.Data[index].Audio.Sound);

                    // When playback fails, all instances of that sound are stopped and playback is
                    // tried once more.
                    if (result == null)
                    {
                        MasterAudio.StopAllOfSound(channel.Data[index].Audio.Sound);
                        result = MasterAudio.PlaySound(channel.Data[index].Audio.Sound);
                    }

                    // If the retry also fails, CanPlay stays true and the expired timer makes the
                    // channel try again next frame.
                    if (result != null)
                    {
                        channel.CanPlay = false;
                        channel.CurrentAudio = channel.Data[index].Audio;

                        // The channel stays closed until this event calls OnFinished.
                        result.ActingVariation.SoundFinished += channel.OnFinished;
                    }
                }
            }
        }
    }

    void OnLaunchBall()
    {
        _currentScore++;

        if (OnScoreChanged != null)
            OnScoreChanged(_currentScore);
    }

    /// <summary>
    /// Puts the ball back at the pose captured in Init, counts a new hole attempt, then resets the
    /// ball and notifies OnResetMap listeners. Strokes and hole time return to 0. Players are reset
    /// only outside multiplayer, so multiplayer totals carry over.
    /// </summary>
    public void ResetGame()
    {
        GA.Reset();
        var ball = FindObjectOfType<GolfBall>();

        if (ball != null )
        {
            ball.transform.position = _startBallPos;
            ball.transform.rotation = _startBallRot;

            GameData.StartHole();
        }

        if (ball != null)
            ball.Reset();

        if (OnResetMap != null)
            OnResetMap();

        _currentScore = 0;

        if (OnScoreChanged != null)
            OnScoreChanged( _currentScore );

        CurrentHoleTime = 0.0f;

        if (!InMultiplayerGame)
        {
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].Reset();
            }
        }
    }

    /// <summary>
    /// Only holes whose flag pole differs from the requested state are toggled. Shadows are redrawn
    /// once, and only if at least one flag changed.
    /// </summary>
    public void SetFlagActive( bool active )
    {
        var holes = FindObjectsOfType<GolfHole>();
        var dirty = false;

        for (int i = 0; i < holes.Length; i++)
        {
            if( holes[ i ].FlagPole != null && holes[ i ].FlagPole.activeSelf != active )
            {
                dirty = true;
                holes[ i ].SetFlagActive( active );
            }
        }

        if( dirty )
            StartCoroutine( UpdateShadows() );
    }

    /// <summary>
    /// Marks each shadow draw target dirty and enables it and its renderer for one frame, so the
    /// shadows are redrawn with the new flag state. It then disables them again.
    /// </summary>
    IEnumerator UpdateShadows()
    {
        var drawTargets = FindObjectsOfType<DynamicShadowProjector.DrawTargetObject>();

        for (int j = 0; j < drawTargets.Length; j++)
        {
            drawTargets[j].SetCommandBufferDirty();

            drawTargets[j].enabled = true;
            drawTargets[j].ShadowRenderer.enabled = true;
        }

        yield return null;

        for (int j = 0; j < drawTargets.Length; j++)
        {
            drawTargets[j].enabled = false;
            drawTargets[j].ShadowRenderer.enabled = false;
        }
    }

    public static void UpdateAudioVolume()
    {
        // Audio on maps to full master volume; off maps to silence.
        MasterAudio.MasterVolumeLevel = global::GameData.AudioOn ? 1 : 0;
    }
}
