/*
 * Forwards a click on this object to the Semaforo on its Traffic_light_01 child.
 */
using System;
using UnityEngine;

[Serializable]
public class SemaforoClicker : MonoBehaviour
{
    public virtual void OnMouseUp()
    {
        Semaforo semaforo = transform.Find("Traffic_light_01").GetComponent<Semaforo>();
        semaforo.OnMouseUp();
    }
}
