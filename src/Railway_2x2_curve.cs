/*
 * Curved track piece that computes its curve center 7.5 units from its position on Start. It gives
 * wheels tagged trainpoint track type 2 with that center and its yaw on entry, and resets them to
 * type 0 on exit.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Railway_2x2_curve : MonoBehaviour
{
    public float ang;
    public float cx;
    public float cz;

    public virtual void Start()
    {
        // Start overwrites these public fields, so values set in the inspector are replaced.
        ang = transform.rotation.ToEulerAngles().y;
        cx = transform.position.x - 7.5f * Mathf.Cos(Mathf.PI / 4 - ang + Mathf.PI);
        cz = transform.position.z - 7.5f * Mathf.Sin(Mathf.PI / 4 - ang + Mathf.PI);
    }

    public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			wheels.setTipoVia(2, transform.rigidbody.rotation*Vector3.right, cx, cz, ang, false);
			
		}
	}
	
	

	public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			wheels.setTipoVia(0, transform.rigidbody.rotation*Vector3.right, cx, cz, ang, false);
			
		}
		
	}	

	
	

}
