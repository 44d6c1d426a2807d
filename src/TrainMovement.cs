using UnityEngine;

/// <summary>
/// A train (tag "Player"). An engine runs at its speed and follows the braking of its leading
/// wheel; it stops for good at the first piece of a colour, its station. A wagon does not move by
/// itself.
/// </summary>
[System.Serializable]
public class TrainMovement : MonoBehaviour
{
    public int color;
    public bool is_wagon;
    public float velocidad;

    [HideInInspector]
    public float velocidad_actual;

    [HideInInspector]
    public bool finalizado;

    [HideInInspector]
    public bool finalizado_ok;

    [HideInInspector]
    public int descarrilado;

    [HideInInspector]
    public float tiempo_descarrilado;

    private TrainWheelsMove rueda;

    public TrainMovement()
    {
        velocidad = 3.0f;
    }

    public virtual void Start()
    {
        foreach (Transform t in transform)
        {
            TrainWheelsMove wheels = t.GetComponent<TrainWheelsMove>();
            if (wheels != null && wheels.tipo_rueda == 0)
                rueda = wheels;
        }
    }

    public virtual void FixedUpdate()
    {
        if (!finalizado && rueda.color_via > 0)
        {
            finalizado = true;
            finalizado_ok = rueda.color_via == color;
        }

        if (finalizado || is_wagon)
            velocidad_actual = 0;
        else
            velocidad_actual = Mathf.MoveTowards(velocidad_actual, rueda.frenando ? 0 : velocidad, velocidad * rueda.frenadoVelocidad * Time.fixedDeltaTime);

        if (rueda.tipo_via == 0)
        {
            descarrilado = 1;
            tiempo_descarrilado += Time.fixedDeltaTime;
        }
        else
        {
            descarrilado = 0;
            tiempo_descarrilado = 0;
        }

        // The body stands between its wheels.
        Vector3 centro = new Vector3();
        int n = 0;
        foreach (Transform t in transform)
        {
            centro = centro + t.position;
            n++;
        }
        transform.position = centro * (1.0f / n);
    }
}
