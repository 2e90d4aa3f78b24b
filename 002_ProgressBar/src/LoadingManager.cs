/*
 * Runs the title and menu screen. A logo tween and InvokeRepeating sprite cycles play the intro,
 * buttons are routed by GameObject name to one switch, and the saved level of two slots is read
 * for their labels. Starting a game stores map and difficulty on SanGuoManager.instance, then
 * either pages through a typewriter intro with a fading picture or opens the story. The field
 * count is shared by every sprite cycle, and the no-argument CancelInvoke stops whatever cycle is
 * running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class LoadingManager : MonoBehaviour
{

	public Image StartIcon;
	public Image YunIcon;
	public Image LoadingIdleIcon;
	public Image LogoIcon;
	public Image GameNameIcon;
	public GameObject[] btns;
	public GameObject[] Panels;
	public Sprite[] Starts;
	public Sprite[] Yuns;
	public Sprite[] LoadingIdle;
	public GameObject[] TipPanels;
	public RectTransform SelectBG;
	public Sprite[] Introduce;
	public Image IntroduceIcon;
	public GameObject GameIntroduce;
    public SanGuoGameStoryInfo sanGuoGameStoryInfo;
    public SanGuoGameProgess sanGuoGameProgess;
    public SanGuoEndLessManager sanGuoEndLessManager;
    public GroupSelectManager groupSelectManager;
    public MainUIPlayerInfo mainUIPlayerInfo;
	public Text GameStarText;
	public Text Introducestart;
	public Text Introducetext;
	public Text[] Loadingtext;

	/// <summary>
	/// Each {0} receives a save slot's level number in Init and Restart.
	/// </summary>
	private string[] introduce = { "进度一 第{0}关", "进度二 第{0}关" };
	private int map1;
	private int map2;
	private int count = 0;  //播放了几张图片咯
	private int index = 0;
	private float alpha;

    static Dictionary<string, int> at;

	public void Init()
	{
		ClosePanel();
		Panels[0].SetActive(true);
		LogoShow();

        string someString = string.Empty;
		foreach (var item in btns)
		{

            string formatter = "case \"{0}\":	\n\n\t\t\tbreak;\n";
            someString += string.Format(formatter, item.name);
			// Every button in btns routes to OnButtonClick and replaces any onClick set earlier.
			EventTriggerListener.Get(item.gameObject).onClick = OnButtonClick;
		}
		// A stored 0 is shown and loaded as level 1, so a slot with no progress starts at the
		// first level.
		map1 = SanGuoManager.instance.PlayerPrefsGetInt("Save1");
		if (map1 == 0)
		{
			map1 = 1;
		}
		map2 = SanGuoManager.instance.PlayerPrefsGetInt("Save2");
		if (map2 == 0)
		{
			map2 = 1;
		}
		Loadingtext[0].text = string.Format(introduce[0], map1 + string.Empty);
		Loadingtext[1].text = string.Format(introduce[1], map2 + string.Empty);
        // These sub-managers are set up only here; Restart does not repeat this.
        sanGuoGameProgess.Init();
        sanGuoGameStoryInfo.Init();
        groupSelectManager.Init();
        mainUIPlayerInfo.Init();
    }

	/// <summary>
	/// Replays the logo intro and refreshes both slot labels, without rewiring the buttons or
	/// setting up the sub-managers again.
	/// </summary>
	public void Restart()
	{
		ClosePanel();
		Panels[0].SetActive(true);
		LogoShow();
		map1 = SanGuoManager.instance.PlayerPrefsGetInt("Save1");
		if (map1 == 0)
		{
			map1 = 1;
		}
		map2 = SanGuoManager.instance.PlayerPrefsGetInt("Save2");
		if (map2 == 0)
		{
			map2 = 1;
		}
		Loadingtext[0].text = string.Format(introduce[0], map1 + string.Empty);
		Loadingtext[1].text = string.Format(introduce[1], map2 + string.Empty);
	}


	void LogoShow()
	{
		// Slides the logo to local Y -480 over 5 seconds; HideGameName puts it back at 424 so the
		// slide can play again.
		Tweener tweener = LogoIcon.transform.DOLocalMoveY(-480, 5);
		tweener.SetEase(Ease.Linear);
		tweener.onComplete = () =>
		{
			// Resetting the shared count makes the start-button frames begin at their first sprite
			// rather than where the cloud cycle stopped.
			count = 0;
			ShowGameName();
		};
		// Cloud frames start after 0.5 s and change every 0.2 s until ShowGameName cancels them.
		InvokeRepeating("ChangeYun", 0.5f, 0.2f);
	}

	void ChangeYun()
	{
		YunIcon.gameObject.SetActive(true);
		// Wrapping before indexing keeps count in range: with 4 sprites it reads 0, 1, 2, 3, 0. An
		// empty array makes the modulo throw.
		count = count % Yuns.Length;
		YunIcon.sprite = Yuns[count];
		count++;
	}

	void ShowGameName()
	{
		YunIcon.gameObject.SetActive(false);
		// With no name given, every pending invoke on this component stops, ChangeYun included,
		// before the start-button frames begin.
		CancelInvoke();
		GameNameIcon.gameObject.SetActive(true);
		StartIcon.gameObject.SetActive(true);
		InvokeRepeating("ChangeStart", 0.0f, 0.2f);
	}

	void HideGameName()
	{
		YunIcon.gameObject.SetActive(false);
		CancelInvoke();
		LogoIcon.transform.localPosition = new Vector3(0, 424, 0);
		GameNameIcon.gameObject.SetActive(false);
		StartIcon.gameObject.SetActive(false);
		CancelInvoke("ChangeStart");
	}

	void ChangeStart()
	{
		count = count % Starts.Length;
		StartIcon.sprite = Starts[count];
		count++;
	}

	void ChangeLoading()
	{
		count = count % LoadingIdle.Length;
		LoadingIdleIcon.sprite = LoadingIdle[count];
		count++;
	}

	void OnButtonClick(GameObject go)
	{
        Debug.Log(go.name);
		// There is no default case, so a name with no case does nothing; renaming a button in the
		// scene disables it without any error.
		switch (go.name)
		{
			// The three difficulty buttons always load map 1, with hard type 0, 1 or 2.
			case "hard1":
				LoadingGame(1, 0);
				break;
            case "hard2":
                LoadingGame(1, 1);
                break;
            case "hard3":
                LoadingGame(1, 2);
                break;
            case "Start":
				CancelInvoke();
				ClosePanel();
				Panels[2].SetActive(true);
				break;
			case "StartGame":
				ClosePanel();
				// ClosePanel has just hidden btns[8], so it has to be re-enabled after that call.
				btns[8].SetActive(true);
				Panels[1].SetActive(true);
				HideGameName();
				break;
			case "ForeverGame":
                // Hides the activity button and shrinks the selection background before endless
                // mode opens.
                CloseActivity();
				ClosePanel();
				sanGuoEndLessManager.Show();
				break;
			case "MainCity":
				ClosePanel();
				SanGuoManager.instance.mainCityManager.Open();
				break;
			case "Thanks":
				TipPanels[1].SetActive(true);
				// CloseThanks hides the tip again after 2 s.
				Invoke("CloseThanks", 2.0f);
				break;
			case "Loading1":
                // Loads that slot's player list before the level, then resumes at the slot's saved
                // level.
                SanGuoManager.instance.playermanager.PlayerListLoad(1);
                LoadingGame(map1, 0);
				break;
			case "Loading2":
				SanGuoManager.instance.playermanager.PlayerListLoad(2);
				LoadingGame(map2, 0);
				break;
			case "Close":
				ClosePanel();
				Panels[2].SetActive(true);
				break;
			case "open":
				ClosePanel();
                SanGuoManager.instance.professionIntroduceManager.Show();
				break;
			case "Skip":
                ClosePanel();
                TypeWriter typeWriter = Introducetext.gameObject.GetComponent<TypeWriter>();
                // Stops the intro typewriter before skipping straight to the story.
                typeWriter.OnClose();
                sanGuoGameStoryInfo.ShowStory(false);
				break;
                case "Activity":
                SanGuoManager.instance.ShowActivity();
                break;
                case "taplogin_btn":
                SanGuoManager.instance.jo.Call("TapLogin");
                break;
		}
	}

	public void ClickStartGame()
	{
		CancelInvoke();
		ClosePanel();
		Panels[2].SetActive(true);
	}


	public void OpenActivity()
	{
		// The activity button and the selection background height change together: 120 when shown,
		// 95 when hidden.
		btns[13].SetActive(true);
		SelectBG.sizeDelta = new Vector2(SelectBG.sizeDelta.x, 120);
	}

	public void CloseActivity()
	{
		btns[13].SetActive(false);
		SelectBG.sizeDelta = new Vector2(SelectBG.sizeDelta.x, 95);
	}

	void CloseForver()
	{
		TipPanels[0].SetActive(false);
	}

	void CloseThanks()
	{
		TipPanels[1].SetActive(false);
	}

	/// <summary>
	/// Stores map, difficulty and Normal mode on SanGuoManager.instance. Map 1 plays the intro
	/// pages first; any other map goes straight to the story.
	/// </summary>
	void LoadingGame(int mapid,int hard= 0)
	{
		ClosePanel();
        Panels[4].SetActive(true);
        SanGuoManager.instance.mapid = mapid;
        SanGuoManager.instance.hardtype = hard;
        SanGuoManager.instance.gameType = SanGuoManager.GameType.Normal;
		if (mapid == 1)
		{
			PlayerGameAnimator();
		}
		else
		{
            ClosePanel();
            sanGuoGameStoryInfo.ShowStory(false);
		}
	}

	/// <summary>
	/// Hides every panel and btns[8]; callers then show what they need.
	/// </summary>
	public void ClosePanel()
	{
		foreach (var go in Panels)
		{
			go.gameObject.SetActive(false);
		}
		btns[8].SetActive(false);
	}

	public void OpenPanel()
	{
		this.gameObject.SetActive(true);
		Panels[2].SetActive(true);

		// Music plays only when the setting is on, and it always uses audioClips[3].
		if (SanGuoGameSettingInfo.music)
		{
			SanGuoManager.instance.audio.clip = SanGuoManager.instance.audioClips[3];
			SanGuoManager.instance.audio.Play();
		}
	}

	public void PlayerGameAnimator()
	{
		// Each new intro starts again from its first page.
		index = 0;
		GameIntroduce.gameObject.SetActive(true);
		GameStarText.gameObject.SetActive(true);
		TypeWriter typeWriter = GameStarText.GetComponent<TypeWriter>();
		typeWriter.OnStart();
	}

	public void PlayerGameAnimator2()
	{
		GameStarText.gameObject.SetActive(false);
		Introducestart.gameObject.SetActive(true);
		TypeWriter typeWriter = Introducestart.gameObject.GetComponent<TypeWriter>();
		typeWriter.OnStart();
	}

	public void PlayerGameAnimator3()
	{
		// Once every page of LanguageConfig.GameIntroduce has shown, the intro closes and the
		// story opens. Introduce needs at least as many sprites as there are pages, because both
		// are read by the same index.
		if (index >= LanguageConfig.GameIntroduce.Length)
		{
			GameIntroduce.gameObject.SetActive(false);

            sanGuoGameStoryInfo.ShowStory(false);
			return;
		}
		IntroduceIcon.gameObject.SetActive(true);
		Introducestart.gameObject.SetActive(false);
		Introducetext.gameObject.SetActive(true);
		TypeWriter typeWriter = Introducetext.gameObject.GetComponent<TypeWriter>();
		typeWriter.ReloadText();
		typeWriter.mText.text = LanguageConfig.GameIntroduce[index];
		IntroduceIcon.sprite = Introduce[index];
		typeWriter.OnStart();
		index++;
	}

	public void PlayerGameAnimator4()
	{
		alpha = 0;
		IntroduceIcon.color = new Color(IntroduceIcon.color.r, IntroduceIcon.color.g, IntroduceIcon.color.b, 0);
		// Starts the fade-in: ShowIntroduce raises alpha by 0.1 every 0.05 s, so it takes about
		// ten ticks, or half a second, to reach full opacity.
		InvokeRepeating("ShowIntroduce", 0, 0.05f);
	}

	public void ShowIntroduce()
	{
		alpha += 0.1f;
		IntroduceIcon.color = new Color(IntroduceIcon.color.r, IntroduceIcon.color.g, IntroduceIcon.color.b, alpha);
		if (alpha >= 1.0f)
		{
			alpha = 1;
			IntroduceIcon.color = new Color(IntroduceIcon.color.r, IntroduceIcon.color.g, IntroduceIcon.color.b, alpha);
			// Cancels every invoke on the component, not only ShowIntroduce.
			CancelInvoke();
		}
	}

	public void HideIntroduce()
	{
		// Each call lowers alpha by 0.1; at zero or below it clamps and stops all invokes.
		alpha -= 0.1f;
		IntroduceIcon.color = new Color(IntroduceIcon.color.r, IntroduceIcon.color.g, IntroduceIcon.color.b, alpha);
		if (alpha <= 0.0f)
		{
			alpha = 0;
			IntroduceIcon.color = new Color(IntroduceIcon.color.r, IntroduceIcon.color.g, IntroduceIcon.color.b, alpha);
			CancelInvoke();

		}
	}


	/// <summary>
	/// Swaps SanGuoManager's first panel for its second, then passes restart on to
	/// CheckPlayerCount.
	/// </summary>
	public void GameStart(bool restart = false)
	{
		SanGuoManager.instance.Panels[0].SetActive(false);
		SanGuoManager.instance.Panels[1].SetActive(true);
        SanGuoManager.instance.CheckPlayerCount(restart);
    }
}
