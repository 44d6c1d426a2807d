/*
 * Bridges to an Android Java tracker through JNI. Start chooses the lite or full store link, then
 * inicializar creates the tracker once per process in static fields and sends it the rating-prompt
 * texts. trackPageView and trackStop do nothing until the tracker exists.
 */
using System;
using UnityEngine;

[Serializable]
public class mobileIntegration : MonoBehaviour
{
	public static AndroidJavaObject androidTracker;

	public static AndroidJavaObject currentActivity;

	public static bool initialized;

	public const string PREFS_NAME = "TrainCrisisPrefs";

	public const string ANALYTICS_KEY = "UA-XXXXXXX-X";

	public static string MARKET_URL = "market://details?id=com.melrotia.traincrisis";

	public virtual void Start()
	{
		if (LevelSelection.isLite)
		{
			MARKET_URL = LevelSelection.market_url_lite;
		}
		else
		{
			MARKET_URL = LevelSelection.market_url_full;
		}
		inicializar();
	}

	public static void inicializar()
	{
		if (!initialized)
		{
			// Attaches this thread to the JVM before any Java calls.
			AndroidJNI.AttachCurrentThread();
			currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			androidTracker = new AndroidJavaObject("com.melrotia.androidtracker.Alerts", currentActivity, PREFS_NAME, ANALYTICS_KEY);
			// initGame reads MARKET_URL, so the link must be chosen before inicializar runs.
			initGame();
			// Set only after creation succeeds; an exception leaves it false.
			initialized = true;
		}
	}

	public static void initGame()
	{
		androidTracker.Call("initialize", "Do you like this game?", "If you like this game, please help to support it by rating it in the Android Market. 5 stars will do it :)", "Rate it now", "Maybe later", MARKET_URL, "Changelog v.", string.Empty);
	}

	public static void trackPageView(string page)
	{
		if (androidTracker != null)
		{
			androidTracker.Call("trackPageView", page);
		}
	}

	public static void trackStop()
	{
		if (androidTracker != null)
		{
			androidTracker.Call("trackStop");
		}
	}

	public virtual void Update()
	{
	}
}
