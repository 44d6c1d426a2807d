// Stand-in for the iTween tweening plug-in, which no registry serves: FadeTo only. Each tween runs
// on an object of its own, so that it goes on even when its target is inactive.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Material material;
    float from, to, duration, elapsed;

    /// <summary>Fades the object's material alpha to alpha over time seconds, frame by frame.</summary>
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        var tween = new GameObject("iTween").AddComponent<iTween>();
        tween.material = target.GetComponent<Renderer>().material;
        tween.from = tween.material.color.a;
        tween.to = alpha;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        material.color = new Color(material.color.r, material.color.g, material.color.b, Mathf.Lerp(from, to, elapsed / duration));
        if (elapsed >= duration) gameObject.active = false;
    }
}
