/*
 * Plays background music and sound effects from one scene object that exposes itself through a
 * static Instance. Awake sets Instance and adds one BGM AudioSource plus eight SE AudioSources to
 * the same GameObject, so Awake must run before any other call. PlayBGM picks a clip from the
 * per-world clip sets and swaps it in after a short fade, while PlaySE hands each effect to the
 * first idle SE source. SetVolume stores a volume that PlayBGM reuses after every swap, whereas
 * FadeVolume tweens the sources' volume without storing it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Main.Game
{
    /// <summary>
    /// BGMやSEを管理する
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// シングルトン
        /// </summary>
        public static SoundManager Instance { get; private set; }

        /// <summary>
        /// Indexed by the worldNumber passed to PlayBGM as a list position, not by each set's
        /// WorldNubmer field.
        /// </summary>
        [SerializeField]
        private List<AudioClipSet> audioClipSetList;

        [SerializeField]
        private AudioClip selectSE;

        [SerializeField]
        private AudioClip connectOneSE;

        [SerializeField]
        private AudioClip connectAllSE;

        [SerializeField]
        private AudioClip hintSE;

        /// <summary>
        /// BGM再生用AudioSource
        /// </summary>
        private AudioSource bgmAudioSource;

        /// <summary>
        /// SE再生用AudioSource
        /// </summary>
        private readonly AudioSource[] seAudioSources = new AudioSource[8];

        /// <summary>
        /// 現在のサウンドボリューム
        /// </summary>
        private float currentVolume;

        /// <summary>
        /// ワールドごとのオーディオクリップ
        /// </summary>
        [System.Serializable]
        public class AudioClipSet
        {
            /// <summary>ワールド番号</summary>
            public int WorldNubmer;

            /// <summary>メインから再生するBGMのAudioClip</summary>
            public AudioClip MainBgmAudioClip;

            /// <summary>試合から再生するBGMのAudioClipリスト</summary>
            public List<AudioClip> GameBgmAudioClipList;

            /// <summary>
            /// 試合中に再生するBGMをランダムに取得する
            /// </summary>
            /// <returns></returns>
            public AudioClip GetRandomGameBgm()
            {
                return this.GameBgmAudioClipList.Random();
            }
        }

        /// <summary>
        /// BGM種別
        /// </summary>
        public enum BGMType
        {
            /// <summary>メインから再生するBGM</summary>
            Main,
            /// <summary>試合中に再生するBGM</summary>
            Game,
            /// <summary>クリア時に再生するBGM</summary>
            Clear,
        }

        /// <summary>
        /// SE種別
        /// </summary>
        public enum SEType
        {
            /// <summary>点選択SE</summary>
            Select,
            /// <summary>点結合SE</summary>
            ConnectOne,
            /// <summary>ステージクリアSE</summary>
            ConnectAll,
            /// <summary>ヒントSE</summary>
            Hint,
        }

        #region MonoBehaviour Functions

        private void Awake()
        {
            // Instance points to whichever SoundManager ran Awake last.
            Instance = this;

            this.bgmAudioSource = this.gameObject.AddComponent<AudioSource>();

            // The eight SE sources let up to eight effects overlap; the array length sets that
            // limit.
            for (var i = 0; i < this.seAudioSources.Length; i++)
            {
                this.seAudioSources[i] = this.gameObject.AddComponent<AudioSource>();
            }
        }

        #endregion

        /// <summary>
        /// BGMを流す
        /// </summary>
        /// <param name="type"></param>
        /// <param name="worldNumber"></param>
        public void PlayBGM(BGMType type, int worldNumber)
        {
            AudioClip bgm = null;
            // worldNumber must be a valid index into audioClipSetList, or the list indexer throws
            // before any case is handled.
            var audioSet = this.audioClipSetList[worldNumber];

            switch (type)
            {
                case BGMType.Main:
                    bgm = audioSet.MainBgmAudioClip;
                    break;
                case BGMType.Game:
                    bgm = audioSet.GetRandomGameBgm();
                    break;
                // Clear stops the current music and leaves bgm null, so the steps below carry on
                // with no clip to assign.
                case BGMType.Clear:
                    this.StopBGM();
                    break;
            }

            // 同じBGMが再生されている場合は再生しない
            if (this.bgmAudioSource.clip == bgm && this.bgmAudioSource.isPlaying)
            {
                return;
            }

            // Fades the current music to silence over 0.1 seconds, then swaps the clip, loops it
            // and restores currentVolume, which is 0 until SetVolume has been called.
            this.bgmAudioSource.DOFade(0.0f, 0.1f).OnComplete(() =>
            {
                this.bgmAudioSource.clip = bgm;
                this.bgmAudioSource.loop = true;
                this.bgmAudioSource.volume = this.currentVolume;
                this.bgmAudioSource.Play();
            });
        }

        /// <summary>
        /// BGMを停止
        /// </summary>
        public void StopBGM()
        {
            this.bgmAudioSource.Stop();
        }

        /// <summary>
        /// SEを再生
        /// </summary>
        /// <param name="type"></param>
        public void PlaySE(SEType type)
        {
            AudioClip clip = null;

            // 再生クリップを取得
            switch (type)
            {
                case SEType.Select:
                    clip = this.selectSE;
                    break;
                case SEType.ConnectOne:
                    clip = this.connectOneSE;
                    break;
                case SEType.ConnectAll:
                    clip = this.connectAllSE;
                    break;
                case SEType.Hint:
                    clip = this.hintSE;
                    break;
            }

            // 再生されていないAudioSourceを探して再生
            foreach (var source in this.seAudioSources)
            {
                if (!source.isPlaying)
                {
                    source.PlayOneShot(clip);
                    break;
                }
            }
        }

        /// <summary>
        /// 音量設定
        /// </summary>
        /// <param name="volume"></param>
        public void SetVolume(float volume)
        {
            // Stored so that PlayBGM can restore this volume after its fade-out, which ends at 0.
            this.currentVolume = volume;
            this.bgmAudioSource.volume = volume;

            foreach (var source in this.seAudioSources)
            {
                source.volume = volume;
            }
        }

        /// <summary>
        /// 音量フェード
        /// </summary>
        /// <param name="volume"></param>
        public void FadeVolume(float volume, float duration = 1f)
        {
            // Tweens every source toward volume over duration seconds without changing
            // currentVolume, so the next PlayBGM swap sets the music back to the last SetVolume
            // value.
            this.bgmAudioSource.DOFade(volume, duration);

            foreach (var source in this.seAudioSources)
            {
                source.DOFade(volume, duration);
            }
        }
    }
}
