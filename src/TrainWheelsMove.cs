using UnityEngine;

/// <summary>
/// A wheel point of a train (tag "trainpoint", a direct child of the train). The track piece under
/// it hands it its type and geometry, and each fixed step it moves by its train's current speed.
/// </summary>
[System.Serializable]
public class TrainWheelsMove : MonoBehaviour
{
    /// <summary>0 for the leading wheel, the one whose braking and colour the train follows.</summary>
    public int tipo_rueda;

    public bool frenando;
    public int color_via;
    public bool is_semaf;
    public bool is_rocks;

    /// <summary>0 no track, 1 straight, 2 curve, 3 crossing, 4 and 6 a switch's straight and curved routes.</summary>
    public int tipo_via;
    public float frenadoVelocidad;

    private Vector3 direccion;
    private float cx;
    private float cz;
    private float ang;

    private Vector3 rumbo;
    private TrainMovement tren;

    public TrainWheelsMove()
    {
        frenadoVelocidad = 1.0f;
    }

    public virtual void Start()
    {
        rumbo = transform.rotation * Vector3.right;
        tren = transform.parent.GetComponent<TrainMovement>();
    }

    public virtual void setTipoVia(int tipo, Vector3 dir, float x, float z, float angulo, bool fr)
    {
        tipo_via = tipo;
        direccion = dir;
        cx = x;
        cz = z;
        ang = angulo;
        frenando = fr;
    }

    public virtual void setFrenadoVelocidad(float v)
    {
        frenadoVelocidad = v;
    }

    public virtual void FixedUpdate()
    {
        float paso = tren.velocidad_actual * Time.fixedDeltaTime;
        Vector3 pos = transform.position;
        if (tipo_via == 1 || tipo_via == 4)
        {
            // A piece can be run either way: keep the sign that goes on the way the wheel heads.
            rumbo = direccion * Mathf.Sign(Vector3.Dot(rumbo, direccion));
            pos = pos + rumbo * paso;
        }
        else if (tipo_via == 2 || tipo_via == 6)
        {
            float rx = pos.x - cx;
            float rz = pos.z - cz;
            float radio = Mathf.Sqrt(rx * rx + rz * rz);
            // Clockwise or anticlockwise around the centre, whichever the heading goes.
            float sentido = Mathf.Sign(rx * rumbo.z - rz * rumbo.x);
            float angulo = Mathf.Atan2(rz, rx) + sentido * paso / radio;
            pos.x = cx + radio * Mathf.Cos(angulo);
            pos.z = cz + radio * Mathf.Sin(angulo);
            rumbo = new Vector3(-Mathf.Sin(angulo) * sentido, 0, Mathf.Cos(angulo) * sentido);
        }
        else
        {
            pos = pos + rumbo * paso;
        }
        transform.position = pos;
    }
}
