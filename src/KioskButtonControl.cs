/*
 * Turns a kiosk button grey while the mouse is over it and sets buttonHover on the parent's
 * KioskControl, restoring the colour captured in Start on exit.
 */
using UnityEngine;

[System.SerializableAttribute]
public class KioskButtonControl : MonoBehaviour
{
    public Color defaultColor;

    public virtual void Start()
    {
        defaultColor = renderer.material.color;

    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseOver()
    {
        this.transform.parent.GetComponent<KioskControl>().buttonHover = true;
        renderer.material.color = Color.grey;
    }

    public virtual void OnMouseExit()
    {
        this.transform.parent.GetComponent<KioskControl>().buttonHover = false;
        renderer.material.color = defaultColor;
    }

}
