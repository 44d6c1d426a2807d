using System;
using UnityEngine;

[Serializable]
public class WorldUpdater : MonoBehaviour
{
	public string tutorial;

	public int minClicks;

	public int numTNT;

	public int targetMoney;

	private bool has_tnt;

	[HideInInspector]
	public static int num_clicks;

	[HideInInspector]
	public static int num_tnt_restantes;

	public static float time_last_bomb;

	[HideInInspector]
	public static float gold_earned;

	private float moveSpeed;

	[HideInInspector]
	public bool finish;

	[HideInInspector]
	public int finish_result;

	private GameObject[] respawns;

	private GameObject txt;

	private GUIStyle textstyle;

	private GUIStyle butstyle;

	public GUIStyle tutstyle;

	private bool finished;

	private int end;

	private Rect rect_title;

	private Rect rect_tut;

	private Rect rect_tutplay;

	private Rect rect_button_levels;

	private Rect rect_button_restart;

	private Rect rect_button_next;

	private Rect rect_button_pause;

	private Texture tex_levels;

	private Texture tex_restart;

	private Texture tex_next;

	private Texture tex_play;

	private Texture tex_pause;

	private Texture tex_star;

	private Texture tex_bomb;

	private Texture tex_gold;

	private Texture tex_bg;

	private float time_to_start;

	private float start_time;

	private int state;

	private AudioClip click_clip;

	private AudioClip ding_clip;

	private AudioClip yahoo_clip;

	private AudioClip try_again_clip;

	private bool is_yahoo;

	private GUIStyle buttonstyle;

	private float time_finish;

	private Rect rect_bg;

	private bool finish_done;

	/// <summary>
	/// The level starts with a 5-second start delay; OnGUI overwrites it with a 2-second countdown
	/// once the tutorial is gone.
	/// </summary>
	public WorldUpdater()
	{
		moveSpeed = (float)3;
		time_to_start = 5f;
	}

	static WorldUpdater()
	{
	}

	public virtual void Start()
	{
		float num = (float)0 + (float)Screen.width;
		float height = (float)Screen.height;
		float num2 = num / height;
		float num3 = num2;
		// Field of view follows the aspect ratio: 16:9 (1.7777) gives 14, and 4:3 (1.333) gives t
		// = 1.0, so 18. Lerp clamps wider screens to 14.
		float num4 = -2.25f * (num3 - 1.7777f);
		GetComponent<Camera>().fieldOfView = Mathf.Lerp((float)14, (float)18, num4);
		float num5 = 0.05f;
		// A 5% margin on every side, so on a 1280x720 screen the backdrop is 1152x648 at (64, 36).
		rect_bg = new Rect((float)Screen.width * num5, (float)Screen.height * num5, (float)Screen.width * (1f - 2f * num5), (float)Screen.height * (1f - 2f * num5));
		// These counters are static and shared with other scripts, so they must be reset for each
		// level load.
		num_clicks = 0;
		num_tnt_restantes = numTNT;
		gold_earned = 0f;
		click_clip = (AudioClip)Resources.Load("Audio/click", typeof(AudioClip));
		ding_clip = (AudioClip)Resources.Load("Audio/Rails/Start", typeof(AudioClip));
		yahoo_clip = (AudioClip)Resources.Load("Audio/WinLoose/Level complete con yahoo", typeof(AudioClip));
		// Odd and even scene indices load "Try again1" and "Try again2" by turns.
		try_again_clip = (AudioClip)Resources.Load("Audio/WinLoose/Try again" + (Application.loadedLevel % 2 + 1), typeof(AudioClip));
		int @int = PlayerPrefs.GetInt("GameAudio", 1);
		if (@int == 0)
		{
			AudioListener.volume = (float)0;
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.volume = 1f;
			AudioListener.pause = false;
		}
		start_time = Time.realtimeSinceStartup;
		// Time is frozen until the countdown ends. Timers on the start screen therefore use
		// realtimeSinceStartup, not Time.time.
		Time.timeScale = (float)0;
		rect_title = new Rect((float)Screen.width * 0.1f, (float)Screen.height * 0.2f, (float)Screen.width * 0.8f, (float)Screen.height * 0.4f);
		rect_button_levels = new Rect((float)Screen.width * 0.25f, (float)Screen.height * 0.6f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		rect_button_restart = new Rect((float)Screen.width * 0.45f, (float)Screen.height * 0.6f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		rect_button_next = new Rect((float)Screen.width * 0.65f, (float)Screen.height * 0.6f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		// The pause button's x offset is a fraction of height, while its size is a fraction of
		// width.
		rect_button_pause = new Rect((float)Screen.height * 0.05f, (float)Screen.height * 0.05f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		rect_tutplay = new Rect((float)Screen.width * 0.45f, (float)Screen.height * 0.7f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		rect_tut = new Rect((float)Screen.width * 0.1f, (float)Screen.height * 0.1f, (float)Screen.width * 0.8f, (float)Screen.height * 0.8f);
		tex_levels = (Texture)Resources.Load("Buttons/backlevels");
		tex_restart = (Texture)Resources.Load("Buttons/reload");
		tex_next = (Texture)Resources.Load("Buttons/next");
		tex_play = (Texture)Resources.Load("Buttons/play");
		tex_pause = (Texture)Resources.Load("Buttons/pause");
		tex_star = (Texture)Resources.Load("Buttons/star");
		tex_bomb = (Texture)Resources.Load("Buttons/bomb");
		tex_gold = (Texture)Resources.Load("Buttons/gold");
		tex_bg = (Texture)Resources.Load("Buttons/playbg");
		respawns = GameObject.FindGameObjectsWithTag("Player");
		txt = GameObject.Find("wintext");
		if (txt != null)
		{
			txt.active = false;
		}
		textstyle = new GUIStyle();
		textstyle.font = (Font)Resources.Load("Fonts/GLAWB");
		textstyle.normal.textColor = Color.white;
		textstyle.alignment = TextAnchor.MiddleCenter;
		butstyle = new GUIStyle();
		buttonstyle = new GUIStyle();
		buttonstyle.normal.textColor = Color.white;
		buttonstyle.alignment = TextAnchor.MiddleCenter;
		// An empty tutorial string from the inspector is turned into null, because OnGUI tests for
		// null to choose the countdown path.
		if (tutorial == string.Empty)
		{
			tutorial = null;
		}
		if (numTNT > 0)
		{
			has_tnt = true;
		}
		else
		{
			has_tnt = false;
		}
		// This does nothing until mobileIntegration.inicializar has created the tracker.
		mobileIntegration.trackPageView(Application.loadedLevelName);
	}

	public virtual void Update()
	{
		// Hardware Menu, Home or Back pauses the game. GetKey repeats every frame while the key is
		// held, which only re-sets the same values.
		if (Application.platform == RuntimePlatform.Android && (Input.GetKey(KeyCode.Menu) || Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)))
		{
			Time.timeScale = (float)0;
			state = 2;
		}
		RaycastHit raycastHit = default(RaycastHit);
		int i = 0;
		int touchCount = Input.touchCount;
		checked
		{
			// Touches are ignored before play, while paused and after the result. Only the Began
			// phase counts, so a held finger taps once.
			for (; i < touchCount; i++)
			{
				if (state == 0 || state == 2 || finished)
				{
					continue;
				}
				if (Input.GetTouch(i).phase != TouchPhase.Began)
				{
					continue;
				}
				Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(i).position);
				int num = 512;
				if (Physics.Raycast(ray, out raycastHit, (float)num))
				{
					// The raycast reaches 512 units. The object hit is sent OnMouseUp, so the same
					// handlers work for touch and mouse.
					raycastHit.transform.SendMessage("OnMouseUp");
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 while the level is in progress, 1 for a loss and 2 for a win. A loss outranks
	/// everything: a non-wagon that finished in the wrong place, or any train derailed for at least
	/// 3 seconds. A win needs every colored non-wagon finished and gold at or above targetMoney. If
	/// every train is done but the gold is short, it is also a loss.
	/// </summary>
	public virtual int checkFinal()
	{
		bool flag = true;
		bool flag2 = false;
		checked
		{
			int i = 0;
			int num = respawns.Length;
			for (; i < num; i++)
			{
				GameObject obj = respawns[i];
				TrainMovement component = obj.GetComponent(typeof(TrainMovement)) as TrainMovement;
				if (component.color > 0 && !component.is_wagon && !component.finalizado)
				{
					flag = false;
				}
				if (!component.is_wagon && component.finalizado && !component.finalizado_ok)
				{
					flag2 = true;
				}
				if (component.descarrilado == 1 && component.tiempo_descarrilado >= (float)3)
				{
					flag2 = true;
				}
			}
			return (!flag2) ? ((!flag) ? 0 : ((!(gold_earned >= (float)targetMoney)) ? 1 : 2)) : 1;
		}
	}

	public virtual void OnGUI()
	{
		Rect position = default(Rect);
		if (state == 0)
		{
			// Without a tutorial, this is a 2-second real-time countdown. "Ready?" shows while
			// more than 1 second remains, then "Go!". The play button skips the wait.
			if (tutorial == null)
			{
				time_to_start = 2f - (Time.realtimeSinceStartup - start_time);
				showBG();
				MainMenu.showLabel(0, 0, Screen.width, (float)Screen.height * 0.7f, 100, (!(time_to_start > (float)1)) ? "Go!" : "Ready?");
				if (time_to_start <= (float)0 || GUI.Button(rect_button_restart, tex_play, butstyle))
				{
					AudioSource.PlayClipAtPoint(ding_clip, base.transform.position);
					Time.timeScale = (float)1;
					state = 1;
				}
			}
			else
			{
				showBG();
				MainMenu.showLabel(rect_tut.left + rect_tut.width * 0.1f, rect_tut.top, rect_tut.width * 0.8f, rect_tut.height * 0.8f, 30, tutorial);
				if (GUI.Button(rect_tutplay, tex_play, butstyle))
				{
					AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
					tutorial = null;
					// The countdown restarts from the moment the tutorial is dismissed.
					start_time = Time.realtimeSinceStartup;
				}
			}
			return;
		}
		if (state == 2)
		{
			showBG();
			MainMenu.showLabel(0, 0, Screen.width, (float)Screen.height * 0.7f, 100, "Paused");
			if (GUI.Button(rect_button_next, tex_play, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
				Time.timeScale = (float)1;
				state = 1;
			}
			if (GUI.Button(rect_button_levels, tex_levels, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
				Application.LoadLevel(0);
			}
			if (GUI.Button(rect_button_restart, tex_restart, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
				MainMenu.loadLevel();
			}
			return;
		}
		// The result is checked on every GUI event until the first non-zero value. After that, end
		// stays fixed.
		if (!finished)
		{
			end = checkFinal();
			if (end > 0)
			{
				finished = true;
			}
			if (end == 2)
			{
				// is_yahoo makes each win or loss sound play only once. time_finish is set only on
				// a win, where the star animation uses it.
				if (!is_yahoo)
				{
					AudioSource.PlayClipAtPoint(yahoo_clip, base.transform.position);
					is_yahoo = true;
					time_finish = Time.realtimeSinceStartup;
				}
			}
			else if (end > 0 && !is_yahoo)
			{
				AudioSource.PlayClipAtPoint(try_again_clip, base.transform.position);
				is_yahoo = true;
			}
			if (GUI.Button(rect_button_pause, tex_pause, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
				Time.timeScale = (float)0;
				state = 2;
			}
		}
		if (targetMoney > 0)
		{
			// Changes MainMenu's shared anchor for later labels.
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel((float)Screen.width * 0.84f, 0, (float)Screen.width * 0.19f, (float)Screen.height * 0.2f, 30, gold_earned + "/" + targetMoney);
			position = new Rect((float)Screen.width * 0.785f, (float)Screen.width * (float)0, (float)Screen.width * 0.05f, (float)Screen.width * 0.05f);
			buttonstyle.normal.background = (Texture2D)tex_gold;
			// GUI.Button is used here only to draw the icon; its click result is ignored.
			GUI.Button(position, string.Empty, buttonstyle);
		}
		if (has_tnt)
		{
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel((float)Screen.width * 0.75f, 0, (float)Screen.width * 0.1f, (float)Screen.height * 0.2f, 30, num_tnt_restantes.ToString());
			position = new Rect((float)Screen.width * 0.685f, 0f - (float)Screen.width * 0.01f, (float)Screen.width * 0.06f, (float)Screen.width * 0.06f);
			buttonstyle.normal.background = (Texture2D)tex_bomb;
			GUI.Button(position, string.Empty, buttonstyle);
		}
		if (!finished)
		{
			return;
		}
		showBG();
		if (end == 2)
		{
			MainMenu.showLabel(0, 0, Screen.width, (float)Screen.height * 0.55f, 90, "Level complete!");
			if (GUI.Button(rect_button_next, tex_next, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
				MainMenu.loadNextLevel();
			}
			// Stars are 3 minus the clicks over minClicks, floored at 0, plus 1 for each full 100
			// gold, capped at 3. For example, minClicks 4, 6 clicks and 150 gold gives 1 + 1 = 2.
			int num = checked(3 - (num_clicks - minClicks));
			if (num < 0)
			{
				num = 0;
			}
			num = checked((int)((float)num + Mathf.Floor(gold_earned / 100f)));
			if (num > 3)
			{
				num = 3;
			}
			float num2 = (float)Screen.width * 0.1f;
			buttonstyle.normal.background = (Texture2D)tex_star;
			float num3 = 0.5f;
			float num4 = 0f;
			int num5 = 0;
			for (; num5 < num; num5 = checked(num5 + 1))
			{
				// Each star appears 0.5 s after the one before it and grows from its center to
				// full size over 0.5 s. Stars are 1.5 widths apart, within a 4-width span centered
				// on the screen.
				if (!(Time.realtimeSinceStartup - time_finish < num3 * (float)num5))
				{
					num4 = (Time.realtimeSinceStartup - time_finish - num3 * (float)num5) / num3;
					if (!(num4 <= 1f))
					{
						num4 = 1f;
					}
					position = new Rect(((float)Screen.width - 4f * num2) / 2f + (float)num5 * (num2 * 1.5f) + num2 * (1f - num4) / 2f, (float)Screen.height * 0.4f + num2 * (1f - num4) / 2f, num2 * num4, num2 * num4);
					GUI.Button(position, string.Empty, buttonstyle);
				}
			}
			// Progress is saved once per result. The stored value is stars + 1, so 1 means
			// completed with no stars.
			if (!finish_done)
			{
				PlayerPrefs.SetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel, checked(1 + num));
				PlayerPrefs.Save();
				finish_done = true;
			}
		}
		else if (end == 1)
		{
			MainMenu.showLabel(0, 0, Screen.width, (float)Screen.height * 0.65f, 90, "Try again!");
		}
		if (GUI.Button(rect_button_levels, tex_levels, butstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
			Application.LoadLevel(0);
		}
		if (GUI.Button(rect_button_restart, tex_restart, butstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip, base.transform.position);
			MainMenu.loadLevel();
		}
	}

	public virtual void showBG()
	{
		// Tint drawn at 65% black, then reset to white so later controls are not darkened.
		GUI.color = new Color((float)0, (float)0, (float)0, 0.65f);
		buttonstyle.normal.background = (Texture2D)tex_bg;
		GUI.Box(rect_bg, string.Empty, buttonstyle);
		GUI.color = new Color((float)1, (float)1, (float)1, (float)1);
	}

	public virtual void Main()
	{
	}
}
