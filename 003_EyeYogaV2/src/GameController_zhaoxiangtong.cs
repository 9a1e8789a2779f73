/*
 * Runs a timed matching round. Five sprite sets are registered, and one is drawn at random and
 * shuffled onto six animals and their buttons. One of those sprites is also copied to the centre.
 * Answers arrive through Correct and Wrong, which adjust the score, copy it into
 * TreatManager.LastGameScore, flash a result image for two seconds and redraw the board. Update
 * counts 180 seconds down and opens the game-over panel once time reaches zero. The static
 * instance is set in Awake so buttons and the shader controller can reach it from their Start.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏控制器
/// </summary>
public class GameController_zhaoxiangtong:MonoBehaviour
{

	public static GameController_zhaoxiangtong instance;

	public List<Sprite> spriteList1;
	public List<Sprite> spriteList2;
	public List<Sprite> spriteList3;
	public List<Sprite> spriteList4;
	public List<Sprite> spriteList6;
	public List<Sprite> spriteList7;
	public List<Sprite> spriteList8;
	public List<Sprite> spriteList9;
	public List<Sprite> spriteList11;
	public List<Sprite> spriteList12;

	public List<Sprite> animalList;
	public List<GameObject> animalObjList;
	public GameObject centerAnimal;
	/// <summary>
	/// Maps keys 0 to 4 to the sprite lists registered in InitGame; RefreshAnimal draws a key from
	/// 0 up to Count.
	/// </summary>
	public Dictionary<int,List<Sprite>> spriteDic;

	public GameObject centerBtn;
	public List<GameObject> btnList;

	int score = 0;
	public GameObject correctImg;
	public GameObject wrongImg;

	float timer;

	/// <summary>
	/// Remaining round time in seconds; Update lowers it and shows it rounded down.
	/// </summary>
	float time =180f;

	public bool isOver;

	public Text OverScoreText;

	/// <summary>
	/// Answer lock: a button sets it before scoring, and RefreshAnimal clears it.
	/// </summary>
	public bool isClick;

	public AudioClip btnClip;
	public AudioClip correctClip;
	public AudioClip wrongClip;
	public AudioClip overClip;

	public AudioSource audios_bgm;// 背景音乐播放器
	public AudioSource audios_sound;// 声音播放器

	float volume_bgm;
	float volume_sound;

	public ChoneBtn chone;

	public InValidClick inValidClick;

	void Awake()
	{
		
		instance = this;
		isClick = false;
		isOver = false;
	}

	// Use this for initialization
	void Start()
	{
		BVController.UI.SetAllEnables(true);
		BVController.UI.EnableGuanKaText = false;
		BVController.UI.EnableArrowPad = false;
		BVController.UI.EnableFusionPad = false;
		BVController.InitUI();

		SteroController.SetOrthographicSize(8);
		// 音量大小控制
		volume_bgm = float.Parse(Edata.GetData("Sound_BG", "0"));
		volume_sound = float.Parse(Edata.GetData("Sound_Sound", "0"));

		audios_bgm.volume = volume_bgm;
		audios_sound.volume = volume_sound;

		TreatManager.LastGameScore = 0;
		InitGame();
		BVController.UI.SetScoreText("0");
	}
	// Update is called once per frame
	void Update()
	{
		if (isOver)
		{
			return;
		}
		if (time > 0)
		{
			time -= Time.deltaTime;
			// Clamping keeps the display from going negative. For example, time 0.01 with a 0.02
			// frame becomes 0 and shows 0, and the next frame takes the else branch.
			if (time<0)
			{
				time = 0;
			}
			BVController.UI.SetTimeText(Math.Floor(time).ToString());
		}
		else
		{
			// isOver makes every later Update return at once, so the panel and the sound fire only
			// once.
			isOver = true;
			BVController.UI.OpenGameoverPanel("游戏结束");
			PlayAudioClip(audios_sound, overClip);
		}
	}

	/// <summary>
	/// 初始化场景动物
	/// </summary>
	public void InitGame()
	{
		int i = 0;
		// The dictionary is rebuilt on each call, so calling InitGame again does not add duplicate
		// keys.
		spriteDic = new Dictionary<int, List<Sprite>>();
		spriteDic.Add(i++, spriteList1);
		spriteDic.Add(i++, spriteList2);
		spriteDic.Add(i++, spriteList3);
		spriteDic.Add(i++, spriteList4);
		spriteDic.Add(i++, spriteList6);

		RefreshAnimal();
	}

	/// <summary>
	/// 刷新动物
	/// </summary>
	public void RefreshAnimal()
	{
		// Range with int bounds excludes the upper bound, so keys 0 to Count-1 are drawn.
		int spriteNum = UnityEngine.Random.Range(0, spriteDic.Count);
		animalList = new List<Sprite>();
		animalList = spriteDic[spriteNum];

		// A random order of 0 to 5. Each of these is read back as a sprite index, so the chosen
		// list needs six sprites, and animalObjList and btnList need as many entries as the list.
		List<int> _Index = CreateRandomList(6);
		for (int i = 0; i < animalList.Count; i++)
		{
			animalObjList[i].GetComponent<SpriteRenderer>().sprite = animalList[_Index[i]];
			animalObjList[i].GetComponent<Animal_zhaoxiangtong>().index = _Index[i];
			btnList[i].GetComponent<Btn_zhaoyuanjin>().index = _Index[i];
			animalObjList[i].GetComponent<Stero2D>().UpdateSprite();
		}

		// The centre copies the sprite at a random position, and the shuffled indices are
		// distinct, so exactly one button carries the matching index.
		int centerNum = UnityEngine.Random.Range(0, 6);
		int index = _Index[centerNum];
		centerAnimal.GetComponent<SpriteRenderer>().sprite = animalList[index];
		centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index = index;
		centerAnimal.GetComponent<Stero2D>().UpdateSprite();
		// Reopens answering for the new board.
		isClick = false;
	}

	/// <summary>
	/// Returns 0 to _Num-1 in random order by redrawing whenever a number is already taken (i--
	/// repeats the slot). For example, with 6, the draws 3, 3, 1 give [3, 1].
	/// </summary>
	List<int> CreateRandomList(int _Num)
	{
		List<int> _Index = new List<int>();
		for (int i = 0; i < _Num; i++)
		{
			int random = UnityEngine.Random.Range(0, _Num);
			if (!_Index.Contains(random))
			{
				_Index.Add(random);
			}
			else
			{
				i--;
			}
		}
		return _Index;
	}

	/// <summary>
	/// 正确
	/// </summary>
	public void Correct()
	{
		PlayAudioClip(audios_sound, correctClip);
		// Each match adds 5.
		score += 5;
		TreatManager.LastGameScore = score;
		BVController.UI.SetScoreText(score.ToString());
		StartCoroutine(WinOrWrong(correctImg));
		RefreshAnimal();
	}
	/// <summary>
	/// 错误
	/// </summary>
	public void Wrong()
	{
		PlayAudioClip(audios_sound, wrongClip);
		// A miss takes 1 but never goes below 0: from 0 the score drops to -1, is clamped back to
		// 0, and 0 is stored.
		score -= 1;
		TreatManager.LastGameScore = score;
		if (score < 0 )
		{
			score = 0;
			TreatManager.LastGameScore = score;
		}
		BVController.UI.SetScoreText(score.ToString());

		StartCoroutine(WinOrWrong(wrongImg));
		RefreshAnimal();
	}
	/// <summary>
	/// 正确/错误等待。
	/// </summary>
	/// <returns></returns>
	public IEnumerator WinOrWrong(GameObject ui)
	{
		ui.SetActive(true);
		// If a second call starts within two seconds, the first one hides the image early.
		yield return new WaitForSeconds(2f);
		ui.SetActive(false);
	}

	public void PlayAudioClip(AudioSource asrc,AudioClip ac)
	{
		// Assigning clip replaces whatever this source was playing, so a new sound cuts off the
		// previous one.
		asrc.clip = ac;
		asrc.Play();
	}

	/// <summary>
	/// 散开按钮
	/// </summary>
	public void BtnSanKaiDown()
	{
	}

	/// <summary>
	/// 集合按钮。
	/// </summary>
	public void BtnJiHeDown()
	{
	}

	public void OnRawImageClick()
	{
		// Reads the shader controller on this same GameObject, so both components have to sit on
		// it.
		if (!GetComponent<ShaderControoler_zhaoxiangotong>().isStart)
		{
			inValidClick.InValid();
		}
	}

	
}
