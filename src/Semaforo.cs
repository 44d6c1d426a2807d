/*
 * Traffic signal that turns red for five seconds on a click and brakes the Railway_1x1 pieces
 * under tramo1 and tramo2, then turns green again and releases them. Start registers the signal
 * with those pieces, so a click on the track also reaches it. The red state is shown either by
 * swapping the texture and moving a light flare or, when there is no light_flare child, by an
 * animation. Meanwhile the highlight blinks faster as the timer runs out.
 */
using UnityEngine;
using System;

[Serializable]
public class Semaforo : MonoBehaviour
{
    bool SEMAFORO_VERDE;
    bool SEMAFORO_ROJO;

    public GameObject tramo1;
    public GameObject tramo2;
    public Texture textRojo;
    public Texture textGreen;

    bool estado;

    float time_remaining;

    float light_start_pos;
    Transform light_flare;

    HighlightPlane high;

    public AudioClip greenlight_clip;

    public Semaforo()
    {
        // SEMAFORO_VERDE stays false and SEMAFORO_ROJO is true, so estado is a plain flag that
        // starts green.
        SEMAFORO_ROJO = true;
        estado = SEMAFORO_VERDE;
    }

    public virtual void Start()
    {
        Railway_1x1 tramo = null;
        if (tramo1 != null)
        {
            tramo = tramo1.GetComponentInChildren<Railway_1x1>();
            tramo.setSemaforo(this);
        }
        if (tramo2 != null)
        {
            tramo = tramo2.GetComponentInChildren<Railway_1x1>();
            tramo.setSemaforo(this);
        }

        light_flare = transform.parent.Find("Traffic_light_01/light_flare");
        if (light_flare != null)
            light_start_pos = light_flare.transform.position.y;

        high = transform.parent.Find("hilight_plane").GetComponent<HighlightPlane>();
        high.setEnabled();

    }

    public virtual void FixedUpdate()
    {
        if (estado == SEMAFORO_ROJO)
        {
            int effect = 0;
            // From 5 down to 3 seconds, effect stays 0 and the highlight is off. Below 3 it
            // toggles every 0.2 s: for example, 2.7 gives 13.5 % 2 = 1.5, which is on, and 2.9
            // gives 0.5, which is off. Below 2 it toggles every 0.1 s.
            if (time_remaining < 2)
            {
                effect = (int)(time_remaining * 10 % 2);
            }
            else if (time_remaining < 3)
            {
                effect = (int)(time_remaining * 5 % 2);
            }
            if (effect == 0)
                high.setDisabled();
            else
                high.setEnabled();

            time_remaining -= Time.fixedDeltaTime;
            if (time_remaining <= 0)
            {
                AudioSource.PlayClipAtPoint(greenlight_clip, transform.position);

                estado = SEMAFORO_VERDE;
                time_remaining = 0;
                // Unlike Start, this path and changeSemaforo need tramo1 to be set; tramo2 stays
                // optional.
                Railway_1x1 tramo = tramo1.GetComponentInChildren<Railway_1x1>();
                tramo.setFrenando(false);
                if (tramo2 != null)
                {
                    tramo = tramo2.GetComponentInChildren<Railway_1x1>();
                    tramo.setFrenando(false);
                }
                if (light_flare != null)
                {
                    renderer.material.SetTexture("_MainTex", textGreen);
                    Vector3 flarePos = light_flare.transform.position;
                    // Restores the height saved in Start, undoing the 2.4 lift applied when the
                    // signal turned red.
                    flarePos.y = light_start_pos;
                    light_flare.transform.position = flarePos;
                    light_flare.renderer.material.SetColor("_TintColor", Color.green);
                }
                else
                {
                    animation.Play("idle0");
                }
                high.setEnabled();
            }
        }

    }

    public virtual void OnMouseUp()
    {
        changeSemaforo();
    }

    public virtual void changeSemaforo()
    {
        // Clicks are only accepted while the signal is green; a click during the red countdown
        // shows an error and does not restart the timer.
        if (estado == SEMAFORO_VERDE)
        {
            WorldUpdater.num_clicks++;
            high.setClick();
            estado = SEMAFORO_ROJO;
            time_remaining = 5;
            Railway_1x1 tramo = tramo1.GetComponentInChildren<Railway_1x1>();
            tramo.setFrenando(true);
            if (tramo2 != null)
            {
                tramo = tramo2.GetComponentInChildren<Railway_1x1>();
                tramo.setFrenando(true);
            }
            if (light_flare != null)
            {
                renderer.material.SetTexture("_MainTex", textRojo);
                Vector3 flarePos = light_flare.transform.position;
                flarePos.y = light_start_pos + 2.4f;
                light_flare.transform.position = flarePos;
                light_flare.renderer.material.SetColor("_TintColor", Color.red);
            }
            else
            {
                animation.Play("idle");
            }

        }
        else
        {
            high.setError();
        }
    }
}
