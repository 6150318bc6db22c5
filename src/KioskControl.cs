/*
 * Runs a photo kiosk: it lays out screen areas for a photo reel strip and a judging panel, and
 * turns kiosk markers from red to green. Start caches the player's PlayerState and PhotoControl
 * and all objects tagged Kiosk, then sizes every rectangle from the screen size once. OnGUI shows
 * the add-photo view only when the player has no GUI open, menu state 0, no camera equipped and no
 * reel view. It shows the judging view while isSubmitting is set. Child KioskImageControl and
 * KioskButtonControl objects set hover and buttonHover.
 */
using UnityEngine;

[System.SerializableAttribute]
public partial class KioskControl : MonoBehaviour
{
    public bool hover;
    public bool buttonHover;
    public bool loadReel;
    public GameObject imageObject;
    public GameObject buttonObject;
    public GameObject playerObject;
    public Texture2D scrollerTexture;
    public Texture2D tempPhoto;
    public UnityScript.Lang.Array tempPhotoData = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array kioskPhotoReel = new UnityScript.Lang.Array();
    public bool isAdding;
    public bool isSubmitting;
    public bool hasJudged;
    public System.String judgeString = string.Empty;
    public GUIStyle closeStyle;
    public GUIStyle addStyle;
    public Vector2 addPosition = Vector2.zero;
    private Rect currPhotoReelRect;

    //test variables
    public int submitPhoto;
    /// <summary>
    /// Bird name this kiosk expects; HighScoreControl loads that bird's table at start.
    /// </summary>
    public System.String kioskGoal = "Eastern Bluebird";
    public int kioskNum;
    public bool kioskSuccess;
    public GameObject[] kioskMarkers;
    public GameObject[] kioskObjectSet;

    //judge Screen
    public GUIStyle judgeStyle;
    public GUIStyle judgeTitleStyle;
    private Rect judgeRect;
    private Rect judgeTitleRect;
    private Rect judgeScoreRect;
    private Rect judgeContentRect;
    /// <summary>
    /// Each default label begins with its own index and names what that slot is meant to hold.
    /// </summary>
    public System.String[] judgeArray = new System.String[] { "0name", "1submitName", "2match (0 or 1)", "3distance", "4score", "5isLooking", "6isLookingMultiplier", "7isMatchString", "8distanceMultipler", "9currentActionInt" };
    public GUIStyle judgeConfirmStyle;

    private PhotoControl photoController;
    private PlayerState playerStateController;

    public virtual void Start()
    {
        playerStateController = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerState>();
        photoController = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PhotoControl>();
        // Found once here, so kiosks added later are not reached by SetKioskMarker.
        kioskObjectSet = GameObject.FindGameObjectsWithTag("Kiosk");
        foreach (var kioskMarker in this.kioskMarkers)
        {
            kioskMarker.renderer.material.color = Color.red;
        }

        // Throws if no child carries KioskImageControl or KioskButtonControl.
        this.imageObject = GetComponentInChildren<KioskImageControl>().gameObject;
        this.buttonObject = GetComponentInChildren<KioskButtonControl>().gameObject;
        this.playerObject = GameObject.FindGameObjectWithTag("Player");
        this.scrollerTexture = Resources.Load("addphoto_scrollerV2") as Texture2D;

        // Starts as the bottom 30% of the screen; x and y must change before width and height
        // shrink, because they use the full values. At 1920 × 1080 the result is x 384, width
        // 1152, y 837, height 210.6.
        this.currPhotoReelRect = new Rect(0, Screen.height - Screen.height * 0.3f, Screen.width, Screen.height * 0.3f);
        this.currPhotoReelRect.x = this.currPhotoReelRect.width * 0.2f;
        this.currPhotoReelRect.width = this.currPhotoReelRect.width * 0.6f;
        this.currPhotoReelRect.y = this.currPhotoReelRect.y + this.currPhotoReelRect.height * 0.25f;
        this.currPhotoReelRect.height = this.currPhotoReelRect.height * 0.65f;

        //judge
        this.judgeRect = new Rect(0, 0, Screen.height * 0.8f * 0.9f, Screen.height * 0.9f);
        // The panel is 90% of screen height tall and 0.72 of screen height wide, centred; at 1080
        // tall it is 699.84 × 972 at (610.08, 54).
        this.judgeRect.x = Screen.width / 2 - this.judgeRect.width * 0.5f;
        this.judgeRect.y = Screen.height / 2 - this.judgeRect.height * 0.5f;

        this.judgeTitleRect = this.judgeRect;
        // Title band: 16% of the panel's height and 90% of its width, inset 5% from the side and
        // 10% from the top.
        this.judgeTitleRect.height = this.judgeTitleRect.height * 0.16f;
        this.judgeTitleRect.width = this.judgeTitleRect.width * 0.9f;
        this.judgeTitleRect.x = this.judgeTitleRect.x + this.judgeRect.width * 0.05f;
        this.judgeTitleRect.y = this.judgeTitleRect.y + this.judgeRect.height * 0.1f;

        this.judgeScoreRect = this.judgeTitleRect;
        // The score band copies the title band and sits 5% of panel height above the panel's
        // bottom, at y 821.88 for a 1080 screen.
        this.judgeScoreRect.y = this.judgeRect.yMax - this.judgeRect.height * 0.05f - this.judgeScoreRect.height;

        this.judgeContentRect.x = this.judgeTitleRect.x;
        this.judgeContentRect.y = this.judgeTitleRect.yMax + this.judgeRect.height * 0.05f;
        // Content fills the space between the title and score bands, leaving 5% of panel height
        // above and below: height 417.96 at 1080.
        this.judgeContentRect.height = this.judgeScoreRect.y - this.judgeTitleRect.yMax - this.judgeRect.height * 0.05f - this.judgeRect.height * 0.05f;
        this.judgeContentRect.width = this.judgeTitleRect.width;

    }

    public virtual void OnGUI()
    {
        if (!playerObject.GetComponentInChildren<PlayerState>().guiState)
        {
            if (playerObject.GetComponentInChildren<PlayerState>().menuState == 0)
            {
                if (!playerObject.GetComponentInChildren<PhotoControl>().cameraEquip)
                {
                    if (!playerObject.GetComponentInChildren<PhotoControl>().reelView)
                    {
                        AddPhotoGUI();
                    }
                }
            }
        }

        if (isSubmitting)
        {

            JudgeGUI();
        }

    }

    public virtual void LoadReel()
    {
        // Takes the reel from the player's PhotoControl and flags it as loaded.
        kioskPhotoReel = playerObject.GetComponentInChildren<PhotoControl>().photoReel;
        this.loadReel = true;
    }

    public virtual void SetKioskMarker(int i, bool b)
    {

        foreach (var kiosk in this.kioskObjectSet)
        {
            // A kiosk without KioskControl, or with fewer than i + 1 markers, throws here and is
            // skipped, while the other kiosks still turn green.
            try
            {
                kiosk.GetComponent<KioskControl>().kioskMarkers[i].renderer.material.color = Color.green;
            }
            catch (System.Exception)
            {
            }
        }
    }

    public virtual System.Boolean CountKioskSubmissions()
    {
        return false;
    }

}
