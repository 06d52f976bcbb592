/*
 * A scene MonoBehaviour that acts as a static hub for the game screens. Awake migrates any legacy
 * SaveData into the newer persistence classes, registers this object as Instance and collects both
 * worlds' data. The static accessors then resolve the current area and stage from WorldNumber,
 * AreaNumber and StageNumber. ChangeGameState is the single path between screens. It sets the ad
 * and purchase-error flags, shows the matching root controller, starts or resumes a game and picks
 * the BGM. Every static member dereferences Instance, so none may be used before Awake has run.
 */
using Main.Data;
using UnityEngine;

namespace Main.Game
{
    public class SceneData : MonoBehaviour
    {
        public enum GameState
        {
            /// <summary>
            /// None is the default of currentGameState, so the first ChangeGameState(Home) in Start
            /// is not skipped as a repeat.
            /// </summary>
            None,
            Home,
            Recommend,
            LevelSelect,
            StageSelect,
            Game,
            Result,
            Shop,
        }

        /// <summary>
        /// IsHintStage searches this array by value.
        /// </summary>
        private static readonly int[] HintStage = Constants.HintStage;

        // Inspectorで設定
        [SerializeField] GameData gameDataWorld1;
        [SerializeField] GameData gameDataWorld2;
        [SerializeField] HomeRootController homeRootController;
        [SerializeField] RecommendRootController recommendRootController;
        [SerializeField] ShopRootController shopRootController;
        [SerializeField] LevelSelectRootController levelSelectRootController;
        [SerializeField] StageSelectRootController stageSelectRootController;
        [SerializeField] GameRootController gameRootController;
        [SerializeField] GameObject shieldObject;
        [SerializeField] DialogManager dialogManager;
        //ポイントエフェクト
        [SerializeField] GameObject PointEffectPrefab;

        private ColorData colorData;
        /// <summary>
        /// Index 0 is world 1 and index 1 is world 2, added in that order in Awake. WorldNumber
        /// selects an entry through worldInfo.
        /// </summary>
        readonly System.Collections.Generic.List<WorldInfo> worldInfoList = new System.Collections.Generic.List<WorldInfo>(2);
        public int WorldNumber { get; set; }
        /// <summary>
        /// Assigned in Awake, and every static accessor depends on it.
        /// </summary>
        public static SceneData Instance { get; private set; }

        public static DialogManager DialogManager => Instance.dialogManager;

        public static GameRootController GameRootController => Instance.gameRootController;

        public static ColorData ColorData => Instance.colorData;

        public static WorldInfo WorldInfo => Instance.gameDataWorld1.worldInfo;

        public static WorldInfo World2Info => Instance.gameDataWorld2.worldInfo;


        // 現在プレイ中のエリアとステージの情報
        public static AreaInfo AreaInfo => Instance.worldInfo.areas[AreaNumber];

        /// <summary>
        /// Indexes the current world's areas by AreaNumber, then its stages by StageNumber. An
        /// index out of range throws.
        /// </summary>
        public static StageInfo StageInfo => Instance.worldInfo.areas[AreaNumber].stages[StageNumber];


        int areaNumber; // 現在プレイ中のエリアのインデックス
        int stageNumber; // 現在プレイ中のステージのインデックス

        public static int AreaNumber
        {
            get { return Instance.areaNumber; }
            set { Instance.areaNumber = value; }
        }

        public static int StageNumber
        {
            get { return Instance.stageNumber; }
            set { Instance.stageNumber = value; }
        }

        /// <summary>
        /// ログ送信する際のレベルの番号
        /// ワールド2の場合は10を加算する
        /// </summary>
        public int LogLevelNumber => areaNumber + 1 + (WorldNumber == 1 ? 10 : 0);

        /// <summary>
        /// ログ送信する際のステージの番号
        /// </summary>
        public int LogStageNumber => stageNumber + 1;

        /// <summary>
        /// プレイ中のエリア
        /// </summary>
        /// <value>The current area.</value>
        public static AreaInfo CurrentArea
        {
            get { return Instance.worldInfo.areas[AreaNumber]; }
        }

        /// <summary>
        /// プレイ中のエリアのステージ数
        /// </summary>
        /// <value>The total stage count.</value>
        public static int TotalStageCount
        {
            // Used as the wrap-around bound in NextStage and PrevStage.
            get { return CurrentArea.stages.Count; }
        }

        /// <summary>
        /// マルチラインの開始となるステージの情報
        /// </summary>
        /// <value>The first stage of multi line.</value>
        public static StageInfo FirstStageOfMultiLine { get; private set; }

        /// <summary>
        /// ワンウェイの開始となるステージの情報
        /// </summary>
        /// <value>The first stage of one way.</value>
        public static StageInfo FirstStageOfOneWay { get; private set; }

        /// <summary>
        /// 一番最初のステージかどうか
        /// </summary>
        /// <value><c>true</c> if this instance is first stage of all; otherwise, <c>false</c>.</value>
        public static bool IsFirstStageOfAll =>
            StageInfo.areaNumber == 0 &&
            StageInfo.stageNumber == 0;

        /// <summary>
        /// MuitiLineのスタートとなるステージかどうか
        /// </summary>
        /// <value><c>true</c> if this instance is first stage of mulit line; otherwise, <c>false</c>.</value>
        public static bool IsFirstStageOfMultiLine => StageInfo == FirstStageOfMultiLine;

        /// <summary>
        /// OneWayのスタートとなるステージかどうか
        /// </summary>
        /// <value><c>true</c> if this instance is first stage of one way; otherwise, <c>false</c>.</value>
        public static bool IsFirstStageOfOneWay => StageInfo == FirstStageOfOneWay;

        public static bool EnableIncentiveReview { get; set; }

        /// <summary>
        /// With two entries, only WorldNumber values 0 and 1 are valid.
        /// </summary>
        WorldInfo worldInfo => worldInfoList[WorldNumber];

        void Awake()
        {
            // 旧バージョンのセーブデータが残っていたら一度だけ移行する
            if (PlayerPrefs.HasKey(SaveData.SaveKeySaveData))
            {
                // The key is deleted only after Execute has read the old data and saved the new
                // classes. Migration therefore runs once per device, and later launches skip it.
                SaveDataMigrateCommand.Execute();
                PlayerPrefs.DeleteKey(SaveData.SaveKeySaveData);
                PlayerPrefs.Save();
            }

            // Set after migration, so the migration code must not use SceneData's statics.
            Instance = this;
            colorData = new ColorData();
            // This order fixes WorldNumber 0 as world 1 and 1 as world 2.
            worldInfoList.Add(gameDataWorld1.worldInfo);
            worldInfoList.Add(gameDataWorld2.worldInfo);

            // Needs a Canvas on this GameObject and points it at the main camera.
            Canvas canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;
            // Read from worldInfo while WorldNumber still holds its initial 0, so both markers are
            // world-1 stages. IsFirstStageOfOneWay and IsFirstStageOfMultiLine compare by
            // reference against these.
            FirstStageOfOneWay = worldInfo.FirstStageOfOneWay();
            FirstStageOfMultiLine = worldInfo.FirstStageOfMulitiLine();
        }

        ApplicationPersistanceInfo applicationPersistanceInfo;

        void Start()
        {
            // The volume comes from the newer persistence class: 1 when sound is enabled, 0
            // otherwise.
            applicationPersistanceInfo = ApplicationPersistanceInfo.Instance;
            if (applicationPersistanceInfo.SoundEnable)
            {
                SoundManager.Instance.SetVolume(1.0f);
            }
            else
            {
                SoundManager.Instance.SetVolume(0.0f);
            }

            levelSelectRootController.Initialize();
            // The first transition, from None to Home.
            ChangeGameState(GameState.Home);
        }

        GameState currentGameState;

        public static void ChangeGameState(GameState gameState)
        {
            Instance.ChangeGameStateInternal(gameState);
        }

        void ChangeGameStateInternal(GameState nextState)
        {
            // A request for the current state does nothing. This is why NextStage and PrevStage
            // pass through Result to reload Game.
            if (currentGameState == nextState) return;

            switch (nextState)
            {
                // Interstitial ads are off during play, shop and result, and on for every other
                // state.
                case GameState.Game:
                case GameState.Shop:
                case GameState.Result:
                    AdSwitcher.EnableInterstitial = false;
                    break;
                default:
                    AdSwitcher.EnableInterstitial = true;
                    break;
            }

            // ショップ・レベル選択・リザルト画面では、AppStoreのアイテムチェックでエラー出たらダイアログ表示するようにする
            if (nextState == GameState.Shop || nextState == GameState.LevelSelect ||
                nextState == GameState.Result)
            {
                IAPInitializer.EnebleErrorDialog = true;
            }
            else
            {
                IAPInitializer.EnebleErrorDialog = false;
            }

            if (nextState == GameState.Home)
            {
                // Going Home always resets to the first world before the BGM is chosen.
                WorldNumber = 0;
            }

            GAWrapper.LogState(nextState);
            homeRootController.Show(nextState == GameState.Home);
            recommendRootController.Show(nextState == GameState.Recommend);
            levelSelectRootController.Show(nextState == GameState.LevelSelect);
            stageSelectRootController.Show(nextState == GameState.StageSelect);

            shopRootController.Show(nextState == GameState.Shop);
            // Set on every transition, so it holds the state being left, even when the shop is not
            // the target.
            shopRootController.PrevState = currentGameState;

            if (nextState == GameState.Game || nextState == GameState.Result)
            {
                gameRootController.Show();
                if (nextState == GameState.Game)
                {
                    // Coming back from Shop to Game only lowers the shield, keeping the running
                    // stage. Any other entry into Game, such as from Result, calls NextGame to
                    // start the stage.
                    if (currentGameState == GameState.Shop)
                    {
                        HideShield();
                    }
                    else
                    {
                        gameRootController.NextGame();
                    }
                }
            }
            else
            {
                gameRootController.Hide();
            }

            if (nextState == GameState.Home)
            {
                WorldNumber = 0;
            }

            ChangeBGM(nextState);

            // Updated last, so every check above compares against the state being left.
            currentGameState = nextState;
        }

        void ChangeBGM(GameState nextState)
        {
            SoundManager soundManager = SoundManager.Instance;
            if (nextState == GameState.Game)
            {
                // Game music depends on the world, Result stops the music, and every other state
                // plays the Main track for the world.
                soundManager.PlayBGM(SoundManager.BGMType.Game, SceneData.Instance.WorldNumber);
            }
            else if (nextState == GameState.Result)
            {
                soundManager.StopBGM();
            }
            else
            {
                soundManager.PlayBGM(SoundManager.BGMType.Main, SceneData.Instance.WorldNumber);
            }
        }

        public static void ShowShield()
        {
            Instance.shieldObject.SetActive(true);
        }

        public static void HideShield()
        {
            Instance.shieldObject.SetActive(false);
        }

        public static GameObject PointEffect()
        {
            // Each call creates a new instance, which the caller must place and destroy.
            return Instantiate(Instance.PointEffectPrefab);
        }

        public static bool IsHintStage(int stageNum)
        {
            // True only when the number appears in Constants.HintStage.
            return System.Array.Exists(HintStage, e => e == stageNum);
        }

        public static bool IsGameState(GameState state)
        {
            return Instance.currentGameState == state;
        }


        /// <summary>
        /// 次のステージへ行く
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        public static void NextStage()
        {
            // Passes through Result, which hides nothing needed here and makes the next Game
            // transition call NextGame. StageNumber wraps, so stage 4 of 5 goes to 0.
            ChangeGameState(GameState.Result);
            StageNumber = (StageNumber + 1) % TotalStageCount;
            ChangeGameState(GameState.Game);
        }

        /// <summary>
        /// 前のステージへ行く
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        public static void PrevStage()
        {
            ChangeGameState(GameState.Result);
            // Wraps backwards, so from stage 0 it goes to the last stage of the area.
            StageNumber = StageNumber - 1 >= 0 ? StageNumber - 1 : TotalStageCount - 1;
            ChangeGameState(GameState.Game);
        }
    }
}
