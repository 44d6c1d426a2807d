using UnityEngine;

/// <summary>
/// What the levels use of the main menu: the level being played, the shared label and the level
/// loads. The menu screen itself is not in this code.
/// </summary>
[System.Serializable]
public class MainMenu : MonoBehaviour
{
    public static int currentWorld = 1;
    public static int currentLevel = 1;
    public static TextAnchor default_anchor = TextAnchor.MiddleCenter;

    private static GUIStyle labelstyle;

    public static void showLabel(float x, float y, float width, float height, int size, string text)
    {
        if (labelstyle == null)
        {
            labelstyle = new GUIStyle();
            labelstyle.font = (Font)Resources.Load("Fonts/GLAWB");
            labelstyle.normal.textColor = Color.white;
        }
        labelstyle.fontSize = size;
        labelstyle.alignment = default_anchor;
        GUI.Label(new Rect(x, y, width, height), text, labelstyle);
    }

    public static void loadLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public static void loadNextLevel()
    {
        currentLevel++;
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
