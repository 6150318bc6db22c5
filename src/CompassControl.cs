/*
 * Draws an eight-way compass in the lower right corner while the player is not at a kiosk, in a
 * GUI screen, unable to shoot or holding the camera. Each frame Update asks ShowCompass, which
 * reads PlayerState and PhotoControl on the same object and, when visible, picks the texture from
 * the player's yaw. OnGUI then draws the back plate and that texture.
 */
using UnityEngine;

[System.SerializableAttribute]
public class CompassControl : MonoBehaviour
{
    public Transform playerTransform;
    public Texture2D compassBack;
    public Texture2D[] compassSet;
    public Rect compassRect;
    public float rotY;
    public bool showCompass = true;
    public int currTexture;

    public virtual void Start()
    {
        this.playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        // A square 15% of screen height, 1% of screen height in from the right and bottom edges;
        // at 1080 pixels tall it is 162 pixels wide at y 907.2.
        this.compassRect = new Rect(Screen.width - Screen.height * 0.16f, Screen.height - Screen.height * 0.16f, Screen.height * 0.15f, Screen.height * 0.15f);
    }

    public virtual void Update()
    {
        showCompass = ShowCompass();
    }

    public virtual void OnGUI()
    {
        if (!showCompass) { return; }
        GUI.DrawTexture(compassRect, compassBack);
        GUI.DrawTexture(compassRect, compassSet[currTexture]);
    }

    public virtual System.Boolean ShowCompass()
    {
        bool b = true;

        if (this.GetComponent<PlayerState>().isKiosk) { b = false; }

        if (this.GetComponent<PlayerState>().guiState) { b = false; }

        if (!this.GetComponent<PhotoControl>().canShoot) { b = false; }

        if (this.GetComponent<PhotoControl>().cameraEquip) { b = false; }

        if (b)
        {
            UpdateCompass();
            this.rotY = this.playerTransform.eulerAngles.y;
            // Yaw in [0, 360) split into 45-degree sectors gives indexes 0–7, so 100 degrees
            // selects texture 2; compassSet needs eight textures.
            currTexture = (int)(this.rotY / 45);

        }

        return b;
    }

    public virtual void UpdateCompass()
    {
        this.rotY = this.playerTransform.eulerAngles.y;
        currTexture = (int)(this.rotY / 45);
    }

}
