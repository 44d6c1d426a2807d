/*
 * Runs one level from the camera object. Start fits the field of view to the screen shape, resets
 * the shared static counters, loads sounds, textures and styles, and freezes game time. OnGUI
 * drives a state machine held in state: 0 is the tutorial or countdown, 1 is play and 2 is pause.
 * During play it polls checkFinal each GUI pass. Once finished latches, it draws the win or lose
 * panel, scores stars and saves them to PlayerPrefs. Update turns touch taps into OnMouseUp
 * messages, but only in state 1 before the end.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldUpdater : MonoBehaviour
{
	public string tutorial;

	public int minClicks;

	public int numTNT;

	public int targetMoney;

	/// <summary>
	/// Set in Start from numTNT &gt; 0; it decides whether the TNT counter is drawn.
	/// </summary>
	private bool has_tnt;

	/// <summary>
	/// Static, so it is shared by every instance; Start resets it to 0 and the star formula reads
	/// it.
	/// </summary>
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

	private GameObject[] trains;

	private GameObject txt;

	private GUIStyle textstyle;

	private GUIStyle butstyle;

	public GUIStyle tutstyle;

	/// <summary>
	/// Latches true once checkFinal returns nonzero. After that the pause button and checkFinal
	/// stop running, and the end panel is drawn on every pass.
	/// </summary>
	private bool finished;

	/// <summary>
	/// Last checkFinal result: 0 still playing, 1 lost, 2 won.
	/// </summary>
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

	/// <summary>
	/// The constructor gives 5, but in state 0 OnGUI overwrites it each pass with 2 seconds minus
	/// the real time elapsed.
	/// </summary>
	private float time_to_start;

	private float start_time;

	/// <summary>
	/// 0 = intro or tutorial, 1 = running, 2 = paused; it starts at 0.
	/// </summary>
	private int state;

	private AudioClip click_clip;

	private AudioClip ding_clip;

	private AudioClip yahoo_clip;

	private AudioClip try_again_clip;

	/// <summary>
	/// Guards the end sound so that only one win or lose clip plays.
	/// </summary>
	private bool is_yahoo;

	private GUIStyle buttonstyle;

	/// <summary>
	/// Real time of the win, used as the base for the star animation.
	/// </summary>
	private float time_finish;

	private Rect rect_bg;

	/// <summary>
	/// Makes the PlayerPrefs score write happen only once per win.
	/// </summary>
	private bool finish_done;

	public WorldUpdater()
	{
		moveSpeed = 3f;
		time_to_start = 5f;
	}

	public virtual void Start()
	{
		float aspect = (float)Screen.width / Screen.height;
		// At 16:9 t is about 0, giving a FOV of 14; at 4:3 t = 2.25 × 0.444, about 1, giving 18.
		// Lerp clamps t, so wider screens stay at 14 and narrower ones at 18.
		float t = -2.25f * (aspect - 1.7777f);
		GetComponent<Camera>().fieldOfView = Mathf.Lerp(14, 18, t);
		float margin = 0.05f;
		// Dimming panel inset 5% on each side.
		rect_bg = new Rect((float)Screen.width * margin, (float)Screen.height * margin, (float)Screen.width * (1f - 2f * margin), (float)Screen.height * (1f - 2f * margin));
		num_clicks = 0;
		num_tnt_restantes = numTNT;
		gold_earned = 0f;
		click_clip = (AudioClip)Resources.Load("Audio/click", typeof(AudioClip));
		ding_clip = (AudioClip)Resources.Load("Audio/Rails/Start", typeof(AudioClip));
		yahoo_clip = (AudioClip)Resources.Load("Audio/WinLoose/Level complete con yahoo", typeof(AudioClip));
		// Alternates between two clips by level parity, e.g. level 3 gives 3 % 2 + 1 = 2.
		try_again_clip = (AudioClip)Resources.Load("Audio/WinLoose/Try again" + (Application.loadedLevel % 2 + 1), typeof(AudioClip));
		// Audio defaults to on (1); 0 mutes the listener and pauses it.
		if (PlayerPrefs.GetInt("GameAudio", 1) == 0)
		{
			AudioListener.volume = 0f;
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.volume = 1f;
			AudioListener.pause = false;
		}
		// The countdown uses real time because timeScale 0 on the next line freezes scaled time.
		start_time = Time.realtimeSinceStartup;
		Time.timeScale = 0f;
		rect_title = new Rect((float)Screen.width * 0.1f, (float)Screen.height * 0.2f, (float)Screen.width * 0.8f, (float)Screen.height * 0.4f);
		// Button heights use screen width so the buttons stay square; the pause button's x uses
		// height.
		rect_button_levels = new Rect((float)Screen.width * 0.25f, (float)Screen.height * 0.6f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		rect_button_restart = new Rect((float)Screen.width * 0.45f, (float)Screen.height * 0.6f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
		rect_button_next = new Rect((float)Screen.width * 0.65f, (float)Screen.height * 0.6f, (float)Screen.width * 0.1f, (float)Screen.width * 0.1f);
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
		// Collected once, so objects tagged later are never checked by checkFinal.
		trains = GameObject.FindGameObjectsWithTag("Player");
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
		// An empty tutorial is normalized to null so that OnGUI only tests for null.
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
		// Does nothing if the tracker was never created.
		mobileIntegration.trackPageView(Application.loadedLevelName);
	}

	public virtual void Update()
	{
		// These keys pause at once; holding them keeps forcing the pause each frame.
		if (Application.platform == RuntimePlatform.Android && (Input.GetKey(KeyCode.Menu) || Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)))
		{
			Time.timeScale = 0f;
			state = 2;
		}
		RaycastHit raycastHit;
		for (int i = 0; i < Input.touchCount; i++)
		{
			// Taps are ignored during the intro, the pause and after the end.
			if (state == 0 || state == 2 || finished)
			{
				continue;
			}
			if (Input.GetTouch(i).phase != TouchPhase.Began)
			{
				continue;
			}
			Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(i).position);
			if (Physics.Raycast(ray, out raycastHit, 512))
			{
				raycastHit.transform.SendMessage("OnMouseUp");
			}
		}
	}

	/// <summary>
	/// Loss is tested first and wins over everything else. An engine with a color that is still
	/// running keeps the result at 0. An engine that finished but not ok, or any object derailed
	/// for 3 or more, means loss (1). Otherwise it is 2 only if gold_earned reaches targetMoney, so
	/// with all engines in but gold short the result is 1. With targetMoney 0, finishing always
	/// wins.
	/// </summary>
	public virtual int checkFinal()
	{
		bool all_finished = true;
		bool lost = false;
		foreach (GameObject obj in trains)
		{
			TrainMovement train = obj.GetComponent<TrainMovement>();
			if (train.color > 0 && !train.is_wagon && !train.finalizado)
			{
				all_finished = false;
			}
			if (!train.is_wagon && train.finalizado && !train.finalizado_ok)
			{
				lost = true;
			}
			if (train.descarrilado == 1 && train.tiempo_descarrilado >= 3)
			{
				lost = true;
			}
		}
		return lost ? 1 : (!all_finished ? 0 : (gold_earned >= targetMoney ? 2 : 1));
	}

	public virtual void OnGUI()
	{
		Rect position = default(Rect);
		if (state == 0)
		{
			if (tutorial == null)
			{
				// Shows "Ready?" while more than 1 s remains, then "Go!"; at 0 or a play press the
				// game starts.
				time_to_start = 2f - (Time.realtimeSinceStartup - start_time);
				showBG();
				MainMenu.showLabel(0, 0, Screen.width, (float)Screen.height * 0.7f, 100, time_to_start > 1 ? "Ready?" : "Go!");
				if (time_to_start <= 0 || GUI.Button(rect_button_restart, tex_play, butstyle))
				{
					AudioSource.PlayClipAtPoint(ding_clip, transform.position);
					Time.timeScale = 1f;
					state = 1;
				}
			}
			else
			{
				showBG();
				MainMenu.showLabel(rect_tut.left + rect_tut.width * 0.1f, rect_tut.top, rect_tut.width * 0.8f, rect_tut.height * 0.8f, 30, tutorial);
				if (GUI.Button(rect_tutplay, tex_play, butstyle))
				{
					AudioSource.PlayClipAtPoint(click_clip, transform.position);
					// Clearing tutorial switches the next pass to the countdown branch, and
					// resetting start_time makes the 2 s count run from this press.
					tutorial = null;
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
				AudioSource.PlayClipAtPoint(click_clip, transform.position);
				Time.timeScale = 1f;
				state = 1;
			}
			if (GUI.Button(rect_button_levels, tex_levels, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, transform.position);
				// Scene 0 is loaded as the level list.
				Application.LoadLevel(0);
			}
			if (GUI.Button(rect_button_restart, tex_restart, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, transform.position);
				MainMenu.loadLevel();
			}
			return;
		}
		if (!finished)
		{
			// Runs on every GUI pass while unfinished; end stays at its last value once finished.
			end = checkFinal();
			if (end > 0)
			{
				finished = true;
			}
			if (end == 2)
			{
				if (!is_yahoo)
				{
					AudioSource.PlayClipAtPoint(yahoo_clip, transform.position);
					is_yahoo = true;
					time_finish = Time.realtimeSinceStartup;
				}
			}
			else if (end > 0 && !is_yahoo)
			{
				AudioSource.PlayClipAtPoint(try_again_clip, transform.position);
				is_yahoo = true;
			}
			// Pausing sets timeScale to 0, so scaled-time gameplay stops while OnGUI keeps
			// drawing.
			if (GUI.Button(rect_button_pause, tex_pause, butstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip, transform.position);
				Time.timeScale = 0f;
				state = 2;
			}
		}
		// The gold counter appears only when the level has a target; the icon is an empty-text
		// button whose click is ignored.
		if (targetMoney > 0)
		{
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel((float)Screen.width * 0.84f, 0, (float)Screen.width * 0.19f, (float)Screen.height * 0.2f, 30, gold_earned + "/" + targetMoney);
			position = new Rect((float)Screen.width * 0.785f, 0, (float)Screen.width * 0.05f, (float)Screen.width * 0.05f);
			// buttonstyle is shared, so each draw sets its background first.
			buttonstyle.normal.background = (Texture2D)tex_gold;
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
		// While playing, only the HUD is drawn.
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
				AudioSource.PlayClipAtPoint(click_clip, transform.position);
				MainMenu.loadNextLevel();
			}
			// Three minus clicks over minClicks, floored at 0, plus one per 100 gold, capped at 3.
			// E.g. minClicks 4 with 6 clicks gives 1, and 250 gold adds 2, giving 3.
			int stars = 3 - (num_clicks - minClicks);
			if (stars < 0)
			{
				stars = 0;
			}
			stars = (int)(stars + Mathf.Floor(gold_earned / 100f));
			if (stars > 3)
			{
				stars = 3;
			}
			float star_size = (float)Screen.width * 0.1f;
			buttonstyle.normal.background = (Texture2D)tex_star;
			float star_delay = 0.5f;
			float grow = 0f;
			for (int i = 0; i < stars; i++)
			{
				// Star i appears 0.5 × i s after the win and grows to full size over 0.5 s.
				if (Time.realtimeSinceStartup - time_finish >= star_delay * i)
				{
					grow = (Time.realtimeSinceStartup - time_finish - star_delay * i) / star_delay;
					if (grow > 1f)
					{
						grow = 1f;
					}
					// Row starts at (width − 4 × size) / 2 with a pitch of 1.5 × size; the (1 −
					// grow) / 2 offsets keep each star centred while it grows.
					position = new Rect(((float)Screen.width - 4f * star_size) / 2f + i * (star_size * 1.5f) + star_size * (1f - grow) / 2f, (float)Screen.height * 0.4f + star_size * (1f - grow) / 2f, star_size * grow, star_size * grow);
					GUI.Button(position, string.Empty, buttonstyle);
				}
			}
			if (!finish_done)
			{
				// Stores 1 + stars (1 to 4), so a win with 0 stars still reads as nonzero; a later
				// win overwrites the value, even with fewer stars.
				PlayerPrefs.SetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel, 1 + stars);
				PlayerPrefs.Save();
				finish_done = true;
			}
		}
		else if (end == 1)
		{
			MainMenu.showLabel(0, 0, Screen.width, (float)Screen.height * 0.65f, 90, "Try again!");
		}
		// The level-list and restart buttons show for both outcomes.
		if (GUI.Button(rect_button_levels, tex_levels, butstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip, transform.position);
			Application.LoadLevel(0);
		}
		if (GUI.Button(rect_button_restart, tex_restart, butstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip, transform.position);
			MainMenu.loadLevel();
		}
	}

	public virtual void showBG()
	{
		// Tints the box 65% black, then restores white so later GUI calls are not tinted.
		GUI.color = new Color(0, 0, 0, 0.65f);
		buttonstyle.normal.background = (Texture2D)tex_bg;
		GUI.Box(rect_bg, string.Empty, buttonstyle);
		GUI.color = new Color(1, 1, 1, 1);
	}

}
