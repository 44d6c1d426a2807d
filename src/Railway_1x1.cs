/*
 * Straight track piece that tells each wheel collider tagged trainpoint which kind of track it is
 * on (type 1 on entry, 0 on exit), along with the piece's direction, position, yaw and braking
 * state. It remembers the lead wheel (tipo_rueda 0) while that wheel is over the piece, so
 * setFrenando can brake or release a train already on it and getTrain can find that train.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Railway_1x1 : MonoBehaviour
{
    public bool frenando;
    public float velocidadFrenado;
	
	public int color;
	
	private TrainWheelsMove currentTrainWheel;
	
	private Semaforo semaf;
	private bool is_semaforo;

    public Railway_1x1()
    {
        velocidadFrenado = 1.0f;
    }

	public GameObject bola;
	
	
	
	public virtual void  Start (){
		currentTrainWheel=null;
	}
	
	public virtual void setSemaforo(Semaforo s)
	{
		semaf = s;
		// Set even when null is passed, as Rocks does, so wheels are still flagged as held by a
		// signal while OnMouseUp finds no signal to toggle.
		is_semaforo=true;
	}
	
	public virtual void  Update (){
	

	}
	

 
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			wheels.setTipoVia(1, transform.rigidbody.rotation*Vector3.right, transform.position.x, transform.position.z, transform.rotation.ToEulerAngles().y, frenando);
			wheels.setFrenadoVelocidad(velocidadFrenado);
			wheels.color_via = color;
			
			
			if(is_semaforo){
				wheels.is_semaf=true;
				if(transform.parent.name=="Railway_rocks")
				{
					wheels.is_rocks=true;
				}
			}
				
			if (wheels.tipo_rueda==0)
			{
				currentTrainWheel=wheels;
			}
		}
	}
	
	

	public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			wheels.setTipoVia(0, transform.rigidbody.rotation*Vector3.right, transform.position.x, transform.position.z, transform.rotation.ToEulerAngles().y, frenando);
			wheels.color_via=0;
			
			if(wheels.tipo_rueda==0)
			{
				currentTrainWheel=null;
			}
		}
		
	}
	
	
	public virtual void  OnMouseUp (){
			if(semaf != null)
				semaf.changeSemaforo();
			
	}		
	
	public virtual void setFrenando( bool fr ){
	

		frenando=fr;
		// Pushes the change onto the lead wheel at once; wheels that enter later read frenando
		// through setTipoVia.
		if (currentTrainWheel!= null)
		{
			currentTrainWheel.frenando=fr;
			currentTrainWheel.setFrenadoVelocidad(velocidadFrenado);
		}
	}

    public virtual TrainMovement getTrain()
    {
        if (currentTrainWheel != null)
        {

            TrainMovement tm = currentTrainWheel.transform.parent.GetComponent<TrainMovement>();
            return tm;
        }
        else
            return null;
    }
}
