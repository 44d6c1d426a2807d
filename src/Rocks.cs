/*
 * Rock obstacle that keeps its three child track pieces braking until it is blown up with dynamite
 * from a shared stock in WorldUpdater. A click spends one charge and starts a one second fuse.
 * Update then plays the explosion once, hides the dynamite and the highlight, and releases the
 * brakes on all three pieces. When the shared stock reaches zero, the highlight is disabled.
 */
using UnityEngine;

[System.Serializable]
public class Rocks : MonoBehaviour
{
    Transform dyn;
    Transform exp;
    Transform exp_pl;
    Transform rocks;

    HighlightPlane high;

    Transform[] vias;

    bool explotado;
    bool explotado_del_todo;
    bool deshabilitado;

    float time_remaining;

    private static AudioClip dinamita_exp_clip;
    private static AudioClip mecha_clip;

    public virtual void Start()
    {
        // The clips are static, so only the first Rocks instance loads them.
        if (dinamita_exp_clip == null)
        {
            dinamita_exp_clip = (AudioClip)Resources.Load("Audio/Dinamita/Dinamita explosion", typeof(AudioClip));
            mecha_clip = (AudioClip)Resources.Load("Audio/Dinamita/Dinamita mecha", typeof(AudioClip));
        }

        explotado = false;
        explotado_del_todo = false;
        deshabilitado = false;
        time_remaining = 0;

        // There are only three slots, so the object needs exactly three children tagged via, each
        // with a Railway_1x1, because every slot is read below and in setFrenando.
        vias = new Transform[3];
        int n = 0;
        foreach(Transform ua in transform)// Son 3 vías
        {
            if(ua.tag == "via")
            {
                vias[n] = ua;
                ++n;
            }
        }
        foreach(Transform ua in vias)
        {
            Railway_1x1 v = null;
                v = ua.GetComponent<Railway_1x1>();
                // A null signal still marks wheels as held by a signal, and Railway_1x1 adds
                // is_rocks when the piece's parent is named Railway_rocks.
                v.setSemaforo(null);
                v.setFrenando(true);
        }

        high = transform.Find("hilight_plane").GetComponent<HighlightPlane>();
        high.setEnabled();

        exp = transform.Find("explosion");
        exp.gameObject.SetActiveRecursively(false);

        exp_pl = transform.Find("explode_plane");
        exp_pl.gameObject.SetActiveRecursively(false);

        dyn = transform.Find("dynamite_01");
        dyn.gameObject.SetActiveRecursively(false);
        rocks = transform.Find("rocks");
    }

    public virtual void OnMouseUp()
    {
        kaboom();
    }

    public virtual void kaboom()
    {
        // The click is refused once the rock has been triggered or when no charges remain; the
        // error highlight covers both cases.
        if (WorldUpdater.num_tnt_restantes > 0 && !explotado)
        {
            explotado = true;

            dyn.gameObject.SetActiveRecursively(true);
            time_remaining = 1;

            --WorldUpdater.num_tnt_restantes;
            WorldUpdater.time_last_bomb = Time.realtimeSinceStartup;

            high.setClick();
            audio.clip = mecha_clip;
            audio.volume = 0.8f;
            audio.Play();
        }
        else
        {
            high.setError();
        }
    }

    public virtual void setFrenando(bool fr)
    {
        foreach (Transform ua in vias)
        {
            Railway_1x1 v = null;
            v = ua.GetComponent<Railway_1x1>();
            v.setFrenando(fr);
        }
    }

    public virtual void Update()
    {
        if (explotado)
        {
            if (time_remaining > 0)
            {
                time_remaining -= Time.deltaTime;
            }
            // explotado_del_todo makes this block run only once, on the first frame after the fuse
            // reaches zero.
            if (time_remaining <= 0 && !explotado_del_todo)
            {
                time_remaining = 0;
                exp.gameObject.SetActiveRecursively(true);
                exp_pl.gameObject.SetActiveRecursively(true);

                rocks.animation.Play("Take 001");
                dyn.gameObject.SetActiveRecursively(false);

                audio.clip = dinamita_exp_clip;
                audio.volume = 0.5f;
                audio.Play();

                transform.Find("hilight_plane").gameObject.SetActiveRecursively(false);
                iTween.FadeTo(dyn.gameObject, 0, 0.5f);
                setFrenando(false);
                explotado_del_todo = true;
            }
        }
        // This runs even before this rock explodes, so spending the last charge elsewhere disables
        // this rock's highlight.
        if (WorldUpdater.num_tnt_restantes == 0 && !deshabilitado)
        {
            high.setDisabled();
            deshabilitado = true;
        }
    }
}
