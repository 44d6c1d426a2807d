/*
 * Track switch that routes wheels onto a curve or onto a straight branch depending on state, and
 * is thrown by a click. Start derives the curve center from the piece's pose; trigger events count
 * the wheels on the switch and give each one the track type and reference point of the current
 * branch. A click is refused while a train is on it or the switch or lever animation plays;
 * otherwise it plays both, flips state and swaps the two track meshes, and FixedUpdate re-enables
 * the highlight once all is idle. setPalanca must run before the first wheel or click.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Railway_2x2_bifurc : MonoBehaviour
{
    public int tipo_bifurcacion;

    private float ang;
    private float cx;
    private float cz;
    private GameObject palanca;

    private int MODO_RECTA;
    private int MODO_CURVA;
    private int state;

    private bool hay_tren;
    // Wheels on the switch: a train is on it until the last one has left.
    private int ruedas;
    private bool animacion;

    HighlightPlane high;

    /// <summary>
    /// MODO_RECTA keeps its default 0, so the switch starts straight, matching the meshes shown in
    /// Start.
    /// </summary>
    public Railway_2x2_bifurc()
    {
        tipo_bifurcacion = 1;
        MODO_CURVA = 1;
        state = MODO_RECTA;
    }

    public virtual void Start()
    {
        high = transform.parent.parent.Find("hilight_plane").GetComponent<HighlightPlane>();

        ang = transform.rotation.ToEulerAngles().y;
        if (tipo_bifurcacion == 1)
        {
            // Curve center 7.5 units from the piece's position; with ang 0 and type 1, cos and sin
            // of 5π/4 are both about -0.707, giving cx = x + 5.30 and cz = z + 5.30, the same
            // point Railway_2x2_curve uses.
            cx = transform.position.x - 7.5f * Mathf.Cos(Mathf.PI / 4 - ang + Mathf.PI);
            cz = transform.position.z - 7.5f * Mathf.Sin(Mathf.PI / 4 - ang + Mathf.PI);
        }
        else
        {
            cx = transform.position.x - 7.5f * Mathf.Cos(Mathf.PI / 4 - ang - Mathf.PI / 2);
            cz = transform.position.z - 7.5f * Mathf.Sin(Mathf.PI / 4 - ang - Mathf.PI / 2);
        }

        transform.Find("railways_bifurc_a_01").renderer.active = false;
        transform.Find("railways_bifurc_b_01").renderer.active = true;

    }

    public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			ruedas++;
			hay_tren=true;
			animacion=true;
			high.setDisabled();
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			if (state == MODO_CURVA)
			{
				int viaorig = 2;
				if (tipo_bifurcacion == 2)
					viaorig = 6;
				wheels.setTipoVia(viaorig, transform.rigidbody.rotation*Vector3.right,  cx, cz, ang, false);
			}
			else
			{
				
				float cx2 = 0;
				float cz2 = 0;
				
				if (tipo_bifurcacion == 1)
				{
					// Reference point for the straight branch, offset from the curve center; with
					// ang 0 this is cx - 5, cz - 7.85 for type 1 and cx + 5, cz - 7.85 for type 2.
					cx2 = cx - Mathf.Cos(-ang) * 5 - 7.850f * Mathf.Sin(ang);
					cz2 = cz - Mathf.Sin(-ang) * 5 - 7.850f * Mathf.Cos(ang);
				}
				else
				{
					cx2 = cx - Mathf.Cos(Mathf.PI - ang) * 5 - 7.850f * Mathf.Sin(ang);
					cz2 = cz - Mathf.Sin(Mathf.PI -  ang) * 5 - 7.850f * Mathf.Cos(ang);	
				}
				wheels.setTipoVia(4, transform.rigidbody.rotation*Vector3.right, cx2, cz2, ang, false);
			}
		}
	}
	
	

	public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			ruedas--;
			hay_tren=ruedas>0;
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			wheels.setTipoVia(0, transform.rigidbody.rotation*Vector3.right ,cx, cz, ang, false);
		}
		
	}
	
	public virtual void  FixedUpdate (){
		
		if (animacion)
		{
			if( (!transform.parent.animation.isPlaying) && (!palanca.animation.isPlaying) && (!hay_tren))
			{
				high.setEnabled();
				animacion =false;
			}
		}
		
		
	}
	
	public virtual void  OnMouseUp (){
		
		changeState();
		
	}		
	
	public virtual void  changeState (){
		if ((transform.parent.animation.isPlaying)||(palanca.animation.isPlaying)||(hay_tren))
			high.setError();
		else
		{
			WorldUpdater.num_clicks++;
			high.setClick();
			animacion=true;
			int numT = 1;
			if (state==MODO_RECTA)
				numT = 1;
			else
				numT = 2;
			
			transform.parent.animation.Play(tipo_bifurcacion+"direccio"+numT);
			palanca.animation.Play("lever_0"+numT);
			
			if (state == MODO_RECTA)
			{
				state = MODO_CURVA;
				transform.Find("railways_bifurc_a_01").renderer.active = true;
				transform.Find("railways_bifurc_b_01").renderer.active = false;
			}
			else
			{
				state = MODO_RECTA;
				transform.Find("railways_bifurc_a_01").renderer.active = false;
				transform.Find("railways_bifurc_b_01").renderer.active = true;
				
			}
		}
	}

    public virtual void setPalanca(GameObject pal)
    {
        palanca = pal;
    }
}
