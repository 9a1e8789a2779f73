/*
 * Roots the pinyin-egg shooting scene. Awake publishes the static ins, builds two AudioSources for
 * cue and shoot sounds, and adds and initialises BornPrefabs. It also finds scene objects by name
 * and loads the pinyin sprites into dictPyImg. Update mirrors the score into the end text and the
 * shared score UI every frame. Audio requests go through audioBattery, and delayed plays are
 * tracked so StopAudio can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PinyinEggs
{ 
    public class GameRoot : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake before Init runs. PinYin and RotateBattery reach the scene's objects
        /// through it.
        /// </summary>
        public static GameRoot ins;

        /// <summary>
        /// Asset paths passed to BundleUnit.LoadBundle or to the audioBattery helpers.
        /// </summary>
        public static string bn_AudioBoom = "Assets/Res/Audio/hit.mp3";
        public static string bn_AudiGuoguan = "Assets/Res/Audio/guoguan.mp3";
        public static string bn_AudioHit = "Assets/Res/Audio/hit.mp3";
        public static string bn_Audiolevel1 = "Assets/Res/Audio/level1.mp3";
        public static string bn_Audiolevel2 = "Assets/Res/Audio/level2.mp3";
        public static string bn_Audiolevel3 = "Assets/Res/Audio/level3.mp3";
        public static string bn_Zhengque = "Assets/Res/Audio/zhengque.wav";
        public static string bn_Cuowu = "Assets/Res/Audio/cuowu.wav";

        public  static string bn_bullet = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/bullet.prefab";
        public  static string bn_egg = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/egg.prefab";
        public  static string bn_boom = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/boom.prefab";
        public  static string bn_clock = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/clock.prefab";
        public  static string bn_pinyin = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/pinyin.prefab";

        public  static string bn_levelSpeek1 = "Assets/Res/Images/Scenes/sjcj_pinyincaidan/levelSpeek1.jpg";
        public  static string bn_levelSpeek2 = "Assets/Res/Images/Scenes/sjcj_pinyincaidan/levelSpeek2.jpg";
        public  static string bn_levelSpeek3 = "Assets/Res/Images/Scenes/sjcj_pinyincaidan/levelSpeek3.jpg";

        public BornPrefabs bornPrefabs;
        public Dictionary<string, Sprite> dictPyImg = new Dictionary<string, Sprite>();
        public RotateBattery rotateBattery;

        public Image imgBlackBG;
        public Transform bornParent;
        public AudioBattery audioBattery;
        public int Score_;
        int score;
        public Text scoreEndText;
        /// <summary>
        /// The setter ignores 0, so the score cannot be cleared through it. Init clears the field
        /// directly instead.
        /// </summary>
        public int Score
        {
            get { return score; }
            set
            {
                if (value != 0)
                {
                    score = value;
                }
            }
        }
        void InitSound()
        {
            // Both sources take their volume from the Sound_Sound setting parsed as a float.
            as_Ctrl = gameObject.AddComponent<AudioSource>();
            as_Ctrl.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            as_Ctrl.clip = ac_Good;


            as_Shoot = gameObject.AddComponent<AudioSource>();
            as_Shoot.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            as_Shoot.clip = ac_Shoot;
            
        }

        AudioSource as_Ctrl;
        AudioSource as_Shoot;
        public AudioClip ac_Good;
        public AudioClip ac_Bad;
        public AudioClip ac_Shoot;
        /// <summary>
        /// Good and bad cues share one source, so a new cue cuts off the previous one. Stop then
        /// Play restarts the clip from its beginning.
        /// </summary>
        public void PlaySound(bool isgood)
        {
            if (isgood)
            {
                as_Ctrl.clip = ac_Good;
            }
            else
            {
                as_Ctrl.clip = ac_Bad;
            }
            as_Ctrl.Stop();
            as_Ctrl.Play();
        }
        public void PlayShoot()
        {
            as_Shoot.Stop();
            as_Shoot.Play();
        }
        public void Awake()
        {
        	// The UI is set up and ins published before Init. Init finds children by path and
        	// UIAudio by global name, so those objects must exist, and UIAudio must be active.
        	BVController.SwitchToOld();
			BVController.InitUI();
            ins = this;
            InitSound();
            Init();
        }
        private void Update()
        {
            scoreEndText.text = score.ToString();
            BVController.UI.SetScoreText(score.ToString());
        }
        void Init()
        {
			rotateBattery = transform.Find("GameObject").transform.Find("paotai").GetComponent<RotateBattery>();
            // BornPrefabs is added at runtime and initialised here, so its Init runs during this
            // Awake.
            this.gameObject.AddComponent<BornPrefabs>();
            bornPrefabs = this.GetComponent<BornPrefabs>();
            bornPrefabs.Init();

            imgBlackBG = transform.Find("BlackBG").GetComponent<Image>();
            bornParent = transform.Find("bornParent");
            audioBattery = GameObject.Find("UIAudio").GetComponent<AudioBattery>();
            AddDictImg();

            score = 0;
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
        }

        void AddDictImg()
        {
            // Sprites are keyed by name, so a later sprite with the same name replaces the earlier
            // one.
            Sprite[] array_sp = LoadAll<Sprite>("Images/Pinyin/");
            for (int i = 0; i < array_sp.Length; i++)
            {
                dictPyImg[array_sp[i].name] = array_sp[i];
            }
        }

        public T[] LoadAll<T>(string path) where T : Object
        {
            return Resources.LoadAll<T>(path);
        }
        public void UIClickAudio(string path)
        {
            StopAudio();
            audioBattery.UIClickAudio(path);
        }
        public void SurroundAudio(string path)
        {
            StopAudio();
            audioBattery.SurroundAudio(path);
        }
        /// <summary>
        /// This also stops pending WaitPlayAudio calls. IEBlackBG is left running.
        /// </summary>
        public void StopAudio()
        {
            audioBattery.StopAudio();
            foreach (Coroutine c in audioRoutines)
            {
                if (c != null) StopCoroutine(c);
            }
            // Cleared so the list holds only routines started after this stop.
            audioRoutines.Clear();
        }

        List<Coroutine> audioRoutines = new List<Coroutine>();
        public void WaitPlayAudio(AudioSource audio, string path, float s)
        {
            // The delayed play runs on audioBattery.uiClickAudio. Its handle is kept so StopAudio
            // can cancel it before the delay ends.
            audioRoutines.Add(StartCoroutine(IEPlayerAudio(audioBattery.uiClickAudio, path, s)));
        }

        IEnumerator IEPlayerAudio(AudioSource audio, string path, float s)
        {
            yield return new WaitForSeconds(s);
            // Stops current audio and cancels other pending delayed plays before loading and
            // playing this clip.
            StopAudio();
            audio.clip = BundleUnit.LoadBundle<AudioClip>(path);
            audio.Play();
        }

        public IEnumerator IEBlackBG(float s)
        {
            // The wait uses real time, so it still ends while Time.timeScale is 0. The black
            // background is then made fully transparent.
            yield return new WaitForSecondsRealtime(s);
            ins.imgBlackBG.color = new Color(0, 0, 0, 0);
        }

    }
}
