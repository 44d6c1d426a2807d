/*
 * Crossing piece that gives a wheel collider tagged trainpoint track type 3 on entry and type 0 on
 * exit, passing the piece's right direction, position and yaw, and never braking.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Railway_1x1_cross : MonoBehaviour
{
    private TrainMovement mov;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			// The piece's own position is the reference point here, not a computed center.
			wheels.setTipoVia(3, transform.rigidbody.rotation*Vector3.right, transform.position.x, transform.position.z, transform.rotation.ToEulerAngles().y, false);
			
		}
	}

    public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.tag=="trainpoint"){
			
			TrainWheelsMove wheels= other.GetComponent<TrainWheelsMove>(); 
			wheels.setTipoVia(0, transform.rigidbody.rotation*Vector3.right, transform.position.x, transform.position.z, transform.rotation.ToEulerAngles().y, false);
			
		}
	}
}
