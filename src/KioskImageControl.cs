/*
 * Turns a kiosk image grey under the mouse and sets hover on the parent's KioskControl, returning
 * it to white and clearing hover on exit.
 */
using UnityEngine;

[System.SerializableAttribute]
public class KioskImageControl : MonoBehaviour
{

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseOver()
    {
        this.transform.parent.GetComponent<KioskControl>().hover = true;
        renderer.material.color = Color.grey;
    }

    public virtual void OnMouseExit()
    {
        this.transform.parent.GetComponent<KioskControl>().hover = false;
        renderer.material.color = Color.white;
    }

}
