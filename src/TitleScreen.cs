/*
 * Runs the title sequence: a splash image with a button, then a wide scroll texture scaled to
 * screen height that slides between length panels of equal width. Start computes scaleRatio and,
 * through CalculateScale, the panel width offset, then sizes the splash rects from the scaled
 * height. OnGUI buttons change currItem and scrollDirection and clear canScroll. Update then moves
 * scrollingRect.x to offset*(1-currItem), plays that panel's clip and sets canScroll again. The
 * scroll is drawn only while startScroll is set, and on the last panel a name field and button
 * save the name to PlayerPrefs and load scene 1.
 */
using UnityEngine;

[System.Serializable]
public class TitleScreen : MonoBehaviour 
{
	public bool startScroll;
	public bool canScroll = true;
	public bool hasStarted = false;
	public Texture2D scrollTexture;
	public Texture2D titleScreen;
	private float scaleRatio = 1.0f;
	/// <summary>
	/// Width of one panel in screen pixels, computed by CalculateOffset.
	/// </summary>
	private float offset;
	private int length = 4;
	private int currItem = 1;
	/// <summary>
	/// 0 slides the scroll in from the right at 800 pixels a second; 1 moves to the next panel and
	/// -1 to the previous one at 300.
	/// </summary>
	private int scrollDirection = 1;
	private float scrollPosition;
	private Rect scrollingRect;
	public AudioClip[] audioSet;
	private Rect SplashButtonRect;
	private Rect SplashImageRect;
	public GUIStyle SplashButtonStyle; 
	public GUIStyle StartButtonStyle;
	public string userName = "Guest";
	
	// Use this for initialization
	public virtual void  Start (){
		Debug.Log(scrollTexture.height);
		// CalculateScale also sets offset, so it must run before anything reads offset. A 4000x500
		// texture on a 1000 pixel high screen gives scale 2 and offset 2000.
		scaleRatio = CalculateScale(scrollTexture.height, Screen.height);
		Debug.Log(((scrollTexture.width * scaleRatio) + "x, " + (scrollTexture.height * scaleRatio)+ "y with scale "+scaleRatio)) ;
		scrollingRect = new Rect(0, 0, (scrollTexture.width * scaleRatio), (scrollTexture.height * scaleRatio)) ;
		SplashImageRect.height = scrollingRect.height * 0.9f ;
		SplashImageRect.width = SplashImageRect.height ;
		SplashImageRect.x = Mathf.FloorToInt((Screen.width /2) - (SplashImageRect.width/2));
		SplashImageRect.y = scrollingRect.y ;
		// The button overlaps the bottom tenth of the splash image and is four times as wide as it
		// is high.
		SplashButtonRect.y = SplashImageRect.yMax - (SplashImageRect.height * 0.1f);
		SplashButtonRect.height = scrollingRect.height * 0.1f ;
		SplashButtonRect.width = SplashButtonRect.height * 4 ;
		SplashButtonRect.x = Mathf.FloorToInt((Screen.width /2) - (SplashButtonRect.width/2));
	}

	// Event handler for Unity render "tick".
	public virtual void  Update (){
		if (!canScroll){
			switch(scrollDirection){
				case 0:
					// The target x for panel n is offset - offset*n: 0 for panel 1 and -4000 for
					// panel 3 when offset is 2000.
					if (scrollingRect.x <= (offset-(offset * currItem))){
						canScroll = true ;
						// audioSet needs at least length clips, since panel n plays clip n-1.
						audio.clip = audioSet[(currItem-1)] ;
						audio.Play() ;
					}
					else{
						scrollingRect.x -= 800*Time.deltaTime ;
					}
					break ;
				case 1:
					//Scroll right
					if (scrollingRect.x <= (offset-(offset * currItem))){
						canScroll = true ;
						audio.clip = audioSet[(currItem-1)] ;
						audio.Play() ;
					}
					else{
						scrollingRect.x -= 300*Time.deltaTime ;
					}
					break ;
				case -1:
					//Scroll left
					if (!(scrollingRect.x > (offset-(offset * currItem)))){
						scrollingRect.x  += 300*Time.deltaTime ;
						Debug.Log(scrollingRect.x + " is more than " + (offset * currItem));
	
					}
					else{
						canScroll = true ;
						audio.clip = audioSet[(currItem-1)] ;
						audio.Play() ;
					}
					break ;
				default:
					break ;
			}
		}
	}
	//New GUI Event system for Unity Rendering
	public virtual void  OnGUI (){
		if (currItem == length){
			// With x at -3*offset on the last panel, xMax equals offset, so these controls sit
			// just right of the visible panel.
			if (GUI.Button(new Rect(scrollingRect.xMax, scrollingRect.yMax-(scrollingRect.height*0.3f), scrollingRect.height*0.3f, scrollingRect.height*0.3f), "", StartButtonStyle)){
				Screen.lockCursor = true ;
				PlayerPrefs.SetString("Player Name", userName);
				Application.LoadLevel(1);
			}
			// Limited to 25 characters; the value is saved only when the start button is pressed.
			userName = GUI.TextField(new Rect(scrollingRect.xMax, scrollingRect.yMax-(scrollingRect.height*0.4f), scrollingRect.height*0.3f, scrollingRect.height*0.1f), userName, 25);
		}
		if (!hasStarted){
			GUI.DrawTexture(SplashImageRect, titleScreen);
			if (GUI.Button(SplashButtonRect, "", SplashButtonStyle)){
				// The scroll is placed just off the right edge; direction 0 slides it left until x
				// reaches 0, the target for panel 1.
				scrollingRect.x = Screen.width ;
				scrollDirection = 0 ;
				canScroll = false ;
				hasStarted = true ;
			}
		}
		else if (startScroll){
			//If the scroll's started, show it, even if it's transitioning
			GUI.DrawTexture(scrollingRect, scrollTexture, ScaleMode.ScaleAndCrop);
			// No navigation buttons appear while canScroll is false, so clicks can't be queued
			// during a slide.
			if (!canScroll){
				//Don't show any buttons while the screen's transitioning
			}
			else{
				if (currItem < length){
					if (GUI.Button(new Rect(Screen.width - (Screen.width * 0.1f), Screen.height - (Screen.width * 0.1f), Screen.width*0.09f, Screen.width*0.09f), "Next")){
						currItem += 1;
						scrollDirection = 1 ;
						canScroll = false ;//Prevent button spamming - set to false while transition
					}
				}
				if (currItem > 1){
					if (GUI.Button(new Rect((Screen.width * 0.01f), Screen.height - (Screen.width * 0.1f), Screen.width*0.09f, Screen.width*0.09f), "Back")){
						currItem -= 1;
						scrollDirection = -1 ;
						canScroll = false ;//Prevent button spamming - set to false while transition
					}
				}
			}
		}
	}
	//Calculates the scale of the scroll image relative to the screen height
	public virtual float  CalculateScale ( float  imageHeight , float  screenHeight  ){
		// The scroll is scaled so its height fills the screen.
		float scale = screenHeight / imageHeight;
		offset = CalculateOffset(scale);
		return scale;
	}
	//Method used in conjunction with CalculateScale
	public virtual float  CalculateOffset ( float  scale  ){
		float offset = 0 ;
		// Multiplying by 1f/length keeps the division in floating point, so the texture width
		// splits into length equal panels.
		offset = scale * scrollTexture.width * 1f/length;
		return offset;
	}
}
