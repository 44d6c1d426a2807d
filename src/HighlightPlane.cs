using UnityEngine;

/// <summary>
/// The highlight under a light, switch or rock blockade. A click or an error flashes it green or red
/// for half a second, then it is back as the last setEnabled or setDisabled left it.
/// </summary>
[System.Serializable]
public class HighlightPlane : MonoBehaviour
{
    private bool habilitado;
    private float tiempo_flash;

    public HighlightPlane()
    {
        habilitado = true;
    }

    public virtual void Update()
    {
        if (tiempo_flash > 0)
        {
            tiempo_flash -= Time.deltaTime;
            if (tiempo_flash <= 0)
                mostrar();
        }
    }

    public virtual void setEnabled()
    {
        habilitado = true;
        if (tiempo_flash <= 0)
            mostrar();
    }

    public virtual void setDisabled()
    {
        habilitado = false;
        if (tiempo_flash <= 0)
            mostrar();
    }

    public virtual void setClick()
    {
        flash(Color.green);
    }

    public virtual void setError()
    {
        flash(Color.red);
    }

    private void flash(Color c)
    {
        tiempo_flash = 0.5f;
        renderer.enabled = true;
        renderer.material.color = c;
    }

    private void mostrar()
    {
        renderer.enabled = habilitado;
        renderer.material.color = Color.white;
    }
}
