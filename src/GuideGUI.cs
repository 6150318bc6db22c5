/*
 * Draws an in-game field guide with three tabs: a map with a player marker (state 0), one bird
 * page per guide entry (state 1) and a help page (state 2). Nothing is drawn unless the
 * PlayerState on this object has guiState set and isKiosk clear. Pages come from LoadGuidePages.
 * Each page change goes through LoadTempPhoto, which refreshes tempPhotoData and tempPhoto from
 * GoalControl for the current bird. Picking a picture from PhotoControl's reel overwrites parts of
 * tempPhotoData, and JudgePhoto scores that picture, fills judgeArray for the popup and, on a
 * match, hands the photo to GoalControl.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GuideGUI : MonoBehaviour
{
	/// <summary>
	/// Guide pages, one entry per bird, each holding {name, value[0], value[1], value[2]} from
	/// LoadGuidePages; OnGUI reads index 2 as the description string and index 3 as the bird's
	/// Texture2D.
	/// </summary>
	public Array bookArray = new Array();
	public int currPage;
	private int maxPage;
	public Array currReel = new Array();
	public Texture2D tempPhoto;
	/// <summary>
	/// Holds one entry: {name, distance at 2, attached flag at 4, facing at 5}; picking a reel
	/// photo overwrites the name, distance and facing, and JudgePhoto reads those slots.
	/// </summary>
	public Array tempPhotoData = new Array();
	/// <summary>
	/// 0 is the map, 1 the bird pages, 2 help; the page-turn buttons move through these in order.
	/// </summary>
	public int menuState;
	public bool isAdding;
	public Vector2 addPosition = Vector2.zero;
	/// <summary>
	/// Set when a reel photo is picked and not yet judged; it shows the confirm button and the
	/// framed photo, and LoadTempPhoto or a matching judgement clears it.
	/// </summary>
	public bool hasAdded;
	public bool judgePopUp;
	public string judgeString = "";
	/// <summary>
	/// Before the first judgement these are only labels; JudgePhoto replaces the array with
	/// {pageName, photoName, match, distance, score, description, isFacing, direcBonus,
	/// facingString}, which the popup reads by index.
	/// </summary>
	public string[] judgeArray = new string[]{"name", "submitName", "match (0 or 1)", "distance", "score", "isLooking", "isLookingMultiplier", "isMatchString", "distanceMultipler"};
	public Texture2D binding;
	
	Rect bindingRect, turnRightRect , turnLeftRect, pageHeaderRect, descriptionRect, birdRect, currPhotoRect, currPhotoReelRect, judgeRect, judgeTitleRect, judgeScoreRect, judgeContentRect, helpRect;
	
	public Texture2D openPages, firstPage, rightPageTurn, leftPageTurn, currPhotoBackground, scrollerTexture, reportCard, rightPageHint, mapTexture, pointer; 
	public GUIStyle menuStyle, headerStyle, descriptionStyle, currPhotoStyle, closeStyle,  okayButtonStyle, addStyle, judgeStyle, judgeTitleStyle, tagStyle, helpStyle, tabStyle;
	
	public string currName = "test";
	public PlayerState playerStateController;
	private string helpString = "If you need help, check out some hints below!";
	
	/// <summary>
	/// All layout rects are computed once from the screen size at startup, so later resolution
	/// changes do not move them.
	/// </summary>
	public virtual void Start()
	{
		playerStateController = (PlayerState)GetComponent(typeof(PlayerState));

		scrollerTexture = Resources.Load("addphoto_scrollerV2") as Texture2D;
		currPhotoBackground = Resources.Load("addphoto_back") as Texture2D;

		// The reel starts as the bottom 30% strip of the screen and is then narrowed; at 1920x1080
		// the strip is y 756, height 324, and ends up x 384, width 1152, y 837, height about
		// 210.6.
		currPhotoReelRect = new Rect(
			0, 
			Screen.height-(Screen.height*0.3f),
			Screen.width, Screen.height*0.3f);
		currPhotoReelRect.x = currPhotoReelRect.width*0.2f;
		currPhotoReelRect.width = currPhotoReelRect.width*0.6f;
		currPhotoReelRect.y = currPhotoReelRect.y + (currPhotoReelRect.height*0.25f);
		currPhotoReelRect.height = currPhotoReelRect.height*0.65f;
		
		bindingRect = new Rect(
			Screen.width*0.03f, Screen.height*0.03f,
			Screen.width*0.94f, Screen.height*0.94f);
		
		turnRightRect = new Rect(
			bindingRect.xMax - Screen.width*0.2f, bindingRect.yMax-Screen.height*0.3f,
			Screen.width*0.1f, Screen.width*0.15f);
		
		turnLeftRect = new Rect(
			bindingRect.x + Screen.width*0.1f, bindingRect.yMax-Screen.height*0.3f,
			Screen.width*0.1f, Screen.width*0.15f);
		
		pageHeaderRect = new Rect(
			bindingRect.x + (bindingRect.width*0.15f), bindingRect.y + (bindingRect.height*0.2f), 
			bindingRect.width*0.1f, bindingRect.height*0.1f);
		
		birdRect = new Rect(
			pageHeaderRect.xMax*1.05f, pageHeaderRect.y,
			bindingRect.width*0.15f, bindingRect.width*0.15f);
		
		descriptionRect = new Rect(
			pageHeaderRect.x, birdRect.yMax+bindingRect.height*0.02f,
			bindingRect.width*0.3f, bindingRect.height*0.8f);
		
		currPhotoRect = new Rect(
			pageHeaderRect.x +(bindingRect.width*0.4f), pageHeaderRect.y,
			descriptionRect.width, descriptionRect.width);
		
		// The popup is 90% of the screen height tall and 0.8 times that wide, then centred.
		judgeRect = new Rect(
			0,0,
			Screen.height*0.8f*0.9f, Screen.height*0.9f);
		judgeRect.x = ((Screen.width/2) - (judgeRect.width*0.5f));
		judgeRect.y = ((Screen.height/2) - (judgeRect.height*0.5f));
		
		// The title band takes the top 16% of the popup, inset by 5% on each side and from the
		// top.
		judgeTitleRect = judgeRect;
		judgeTitleRect.height = judgeTitleRect.height*0.16f;
		judgeTitleRect.width = judgeTitleRect.width*0.9f;
		judgeTitleRect.x = judgeTitleRect.x+(judgeRect.width*0.05f);
		judgeTitleRect.y = judgeTitleRect.y+(judgeRect.height*0.05f);
		
		// The score band has the title's size but sits 5% above the popup's bottom edge.
		judgeScoreRect = judgeTitleRect;
		judgeScoreRect.y = judgeRect.yMax-(judgeRect.height*0.05f)-judgeScoreRect.height;
		
		// judgeContentRect starts as an all-zero struct, so every field is set; its height
		// subtracts 10% of the popup height, leaving a 5% gap above the score band to match the
		// gap below the title.
		judgeContentRect.x = judgeTitleRect.x;
		judgeContentRect.y = judgeTitleRect.yMax + (judgeRect.height*0.05f);
		judgeContentRect.height = judgeScoreRect.y-judgeTitleRect.yMax-(judgeRect.height*0.1f);
		judgeContentRect.width = judgeTitleRect.width;
	
		helpRect = descriptionRect;
		helpRect.y = pageHeaderRect.y;
	}
	
	/// <summary>
	/// Each GUI pass draws the tab buttons and then the page for menuState, then the page-turn
	/// arrows. Tabs and arrows are hidden while the judge popup is open, and arrows are also hidden
	/// while the reel is open.
	/// </summary>
	public virtual void OnGUI(){
		if(playerStateController.isKiosk)
			return;
		if(playerStateController.guiState){
			if(!judgePopUp){
			GUI.DrawTexture(bindingRect, binding);
			if(GUI.Button(new Rect(Screen.width*0.88f, Screen.height*0.2f, 80, Screen.height*0.08f), "Map",tabStyle)){
				menuState=0;
			}
			
			if(GUI.Button(new Rect(Screen.width*0.88f, Screen.height*0.3f, 80, Screen.height*0.08f), "Birds",tabStyle)){
				menuState=1;
				// The Birds tab reloads the stored photo and data for currPage so the page never
				// shows values left from another bird.
				tempPhoto = LoadTempPhoto(((IList)bookArray[currPage])[0] as string);
			}
			
			if(GUI.Button(new Rect(Screen.width*0.88f, Screen.height*0.4f, 80, Screen.height*0.08f), "Help",tabStyle)){
				menuState=2;
			}
			}
			switch(menuState){
				//first page
				case 0:	
					GUI.DrawTexture(new Rect(10,10, Screen.width-20,Screen.height-20), firstPage);
					
					 GUI.Box(new Rect(
								bindingRect.x+(bindingRect.width*0.18f),
								(bindingRect.y*0.1f)+(bindingRect.height*0.32f), 
								binding.width*0.1f, 
								binding.height*0.1f), "Name:\n"+PlayerPrefs.GetString("Player Name"), tagStyle);
						
					GUI.Box(new Rect(0,0,250,40 ), "Tag:"+((PlayerState)GetComponent(typeof(PlayerState))).user, tagStyle);
					
					// The map's height is derived from its width, and it is placed just right of
					// screen centre and vertically centred.
					float mapWidth = Screen.width*0.25f*1.0733752f;
					float mapHeight = mapWidth* 0.9316406f;
					
					// The player's world z and x are offset and scaled into fractions of the map.
					// z drives the vertical position and x the horizontal one.
					float [] pos = new float[2] {(this.transform.position.z-286)/914, (this.transform.position.x-280)/1070};
					// GUI y grows downward, so pos[0] is subtracted from the map's bottom edge: 0
					// puts the marker at the bottom of the map and 1 at the top.
					float displayY = Screen.height*0.5f + mapHeight*0.5f-pos[0]*mapHeight;
					float displayX = Screen.width*0.55f+pos[1]*mapWidth;
					Rect mapRect = new Rect((Screen.width*0.55f), ((Screen.height-mapHeight)*0.5f),mapWidth, mapHeight );
					GUI.DrawTexture(mapRect, mapTexture);
					
					// The pointer is 20 by 20 pixels, shifted by 10 so its centre lands on the
					// computed position.
					GUI.DrawTexture(new Rect(displayX-10,displayY-10, 20, 20), pointer);
					
				break;
				case 1:	
					if(judgePopUp){
						GUI.Box(judgeRect, "", judgeStyle);
	                		// The score band shows judgeArray[5], the description text, and the
	                		// content band shows the distance and the Yes/No facing string.
	                		GUI.Box(judgeTitleRect, judgeArray[0], judgeTitleStyle);
	                		GUI.Box(judgeScoreRect, judgeArray[5], judgeTitleStyle);
	                		GUI.Box(judgeContentRect, "\n" + "Distance: "+judgeArray[3]+"\n"+"Bird facing camera: " +judgeArray[8], judgeTitleStyle);
	                	if(GUI.Button(new Rect(judgeScoreRect.xMax-(judgeScoreRect.width*0.11f),judgeScoreRect.yMax-(judgeScoreRect.width*0.11f),judgeScoreRect.width*0.1f, judgeScoreRect.width*0.1f), "", okayButtonStyle)){
						// On a match, JudgePhoto has already passed the photo to GoalControl, so
						// reloading shows it as the page's stored photo.
						if(judgeArray[2] == "1") tempPhoto = LoadTempPhoto(((IList)bookArray[currPage])[0] as string);

						judgePopUp=false;
					}
					}else{
					GUI.DrawTexture(new Rect(10,10, Screen.width-20,Screen.height-20), openPages);
					
					currName = ((IList)bookArray[currPage])[0] as string;
					GUI.Box(pageHeaderRect, currName, headerStyle);
					GUI.Box(descriptionRect, ((IList)bookArray[currPage])[2] as string, descriptionStyle);
					Texture2D birdPhoto = ((IList)bookArray[currPage])[3] as Texture2D;
					GUI.DrawTexture(birdRect, birdPhoto);
					
					// A framed, inset picture is drawn when a reel photo is picked or the stored
					// data flags a photo already attached to this bird; otherwise the plain stored
					// photo is drawn.
					if(hasAdded || Boo.Lang.Runtime.RuntimeServices.ToBool(((IList)tempPhotoData[0])[4])){
						GUI.DrawTexture(new Rect(currPhotoRect.x + (currPhotoRect.width*0.14f), 
							currPhotoRect.y + (currPhotoRect.height*0.11f),
							currPhotoRect.width*0.76f, currPhotoRect.height*0.76f), 
							tempPhoto, ScaleMode.ScaleToFit);
						GUI.DrawTexture(currPhotoRect, (Texture)Resources.Load("addphoto_with"), ScaleMode.ScaleAndCrop);
						}else
					GUI.DrawTexture(currPhotoRect, tempPhoto, ScaleMode.ScaleToFit);
					
					// Clicking the photo area opens or closes the reel.
					if(GUI.Button(currPhotoRect, "", currPhotoStyle)){
						isAdding=!isAdding;
					}
					if(hasAdded && GUI.Button(new Rect(currPhotoRect.xMax, currPhotoRect.y- (Screen.height*0.01f), Screen.height*0.1f, Screen.height*0.1f), "", okayButtonStyle)){
						if(object.Equals(((IList)tempPhotoData[0])[0], ((IList)bookArray[currPage])[0])){
							Debug.Log("you're good!");
						}
						else{ 
							Debug.Log("You're bad!");
							}
						// The picture's name, distance and facing come from the reel entry copied
						// into tempPhotoData; the page name is the current bird's.
						JudgePhoto(((IList)tempPhotoData[0])[0] as string, ((IList)bookArray[currPage])[0] as string, System.Convert.ToSingle(((IList)tempPhotoData[0])[2]), System.Convert.ToBoolean(((IList)tempPhotoData[0])[5]));
					}
					
					if(isAdding){
					GUI.DrawTexture(new Rect(0, Screen.height-(Screen.height*0.3f), 
						Screen.width, Screen.height*0.3f), scrollerTexture);
	            	// Content width is reel count times 0.25*1.25 of the screen height, while
	            	// items are spaced 1.25 times the reel rect height, so each item's slot
	            	// depends on both sizes.
	            	addPosition = GUI.BeginScrollView(currPhotoReelRect, addPosition, new Rect(currPhotoReelRect.height*0.1f, 0, ((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel.length*Screen.height*0.25f*1.25f, currPhotoReelRect.height*0.8f));
		            for(int i = 0; i < ((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel.length; i ++){
		            	Rect scrollerRect =  new Rect(currPhotoReelRect.height*1.25f*i, 0, currPhotoReelRect.height*1.2f, currPhotoReelRect.height*0.7f);
						// The add button is a square of 20% of the thumbnail width in the
						// thumbnail's bottom-right corner.
						Rect currButtonRect = new Rect(scrollerRect.xMax-(scrollerRect.width*0.2f), scrollerRect.yMax-(scrollerRect.width*0.2f), scrollerRect.width*0.2f, scrollerRect.width*0.2f);
						GUI.DrawTexture(scrollerRect, ((IList)((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel[i])[0] as Texture2D);
						if(GUI.Button(currButtonRect, "", addStyle)){
							isAdding=false;
							// Reel entries hold the texture at 0, bird name at 1, distance at 2
							// and facing flag at 3; these go into tempPhotoData slots 0, 2 and 5.
							tempPhoto = ((IList)((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel[i])[0] as Texture2D;
							hasAdded=true;
							((IList)tempPhotoData[0])[0] =  ((IList)((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel[i])[1];
							((IList)tempPhotoData[0])[2]  = ((IList)((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel[i])[2];
							((IList)tempPhotoData[0])[5] =  ((IList)((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel[i])[3];
						}
					}
					GUI.EndScrollView();
					if(GUI.Button(new Rect(currPhotoReelRect.xMax, currPhotoReelRect.y, 60, 60), "", closeStyle))
						isAdding=false;

					}
					}
				break; 
				//help page
				case 2: 
					GUI.DrawTexture(new Rect(10,10, Screen.width-20,Screen.height-20), openPages);
					
					GUI.Box(helpRect, helpString, helpStyle);
				break;
				
			}
			
			// The right arrow is offered on the map and bird pages only. Hovering swaps the hint
			// overlay for the turning-page overlay.
			if(menuState < 2 && !isAdding && !judgePopUp){
				if(turnRightRect.Contains(Event.current.mousePosition))
					GUI.DrawTexture(new Rect(10,10, Screen.width-20,Screen.height-20), rightPageTurn);
				else 
					GUI.DrawTexture(new Rect(10,10, Screen.width-20,Screen.height-20), rightPageHint);
				if(GUI.Button(turnRightRect, "", menuStyle)){
					
					// Past the last bird the guide moves on to help; leaving the map loads the
					// photo for currPage.
					if(menuState==1){
						if(currPage+1 < bookArray.length){
							currPage++;
							tempPhoto = LoadTempPhoto(((IList)bookArray[currPage])[0] as string);
						}else{ 
							menuState++;
						}
					}
					else{
					 	menuState++;
						if(menuState==1)
							tempPhoto = LoadTempPhoto(((IList)bookArray[currPage])[0] as string);
					}
				}
			}
			
			// On the first bird the left arrow returns to the map, and going back from help
			// reloads the photo for the bird at currPage.
			if(menuState > 0 && !isAdding && !judgePopUp){
				if(turnLeftRect.Contains(Event.current.mousePosition) && menuState!= 0)
					GUI.DrawTexture(new Rect(10,10, Screen.width-20,Screen.height-20), leftPageTurn);
				if(GUI.Button(turnLeftRect, "",  menuStyle)){
					
					if(menuState==1){
						if(currPage-1 >= 0){
							currPage--;
							tempPhoto = LoadTempPhoto(((IList)bookArray[currPage])[0] as string);
						}else{ 
							menuState--;
							}
						}
					else{
						 menuState--;
						if(menuState==1)
							tempPhoto = LoadTempPhoto(((IList)bookArray[currPage])[0] as string);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Scores a picked photo against the page it is being attached to and opens the result popup. A
	/// wrong bird gets score 0 and is not stored; a match is passed to GoalControl with its score
	/// and clears hasAdded.
	/// </summary>
	public virtual void JudgePhoto(string photoName, string pageName, float distance, bool isFacing)
	{
		judgePopUp = true;
		judgeString = "asdf";
        float direcBonus = 0;
		if(isFacing == true)
			direcBonus = 200;
		else
			direcBonus = 0;
		// The distance bonus falls as distance grows: at distance 25 it is 100*(50/25)=200, so a
		// facing bird scores 100+200+200=500 and one not facing scores 300.
		float distBonus = 100 * (50/distance);
		float score = 100 + distBonus + direcBonus; 
		int match = 0; 
		string description = "You correctly identified this bird!";
		string facingString = "No";
		if(isFacing == true)
			facingString = "Yes";
		else
			facingString = "No";
		if(photoName!=pageName){
			description = "Sorry! You've misidentified the bird.";
            score = 0;
            match = 0;
		}else{
			match = 1;
			((GoalControl)GetComponent(typeof(GoalControl))).SetPhoto(pageName, tempPhoto, distance, score);
            hasAdded = false;
		}
		// The order here must match the indexes read by the popup in OnGUI.
		judgeArray = new string[]{pageName, photoName, match.ToString(), distance.ToString(), score.ToString(), description, isFacing.ToString(), direcBonus.ToString(), facingString};		
	}
	/// <summary>
	/// Refreshes tempPhotoData for the named bird and drops any unconfirmed pick, then returns the
	/// photo GoalControl holds for that name.
	/// </summary>
	public virtual Texture2D LoadTempPhoto(string name)
	{
		tempPhotoData = LoadTempPhotoData(name);
		hasAdded = false;
		Debug.Log("Load temp data");
		return ((GoalControl)GetComponent(typeof(GoalControl))).GetPhoto(name);
	}
	/// <summary>
	/// Copies the named bird's stored values from GoalControl.scoreBirdSet into the single-entry
	/// layout used by tempPhotoData. Element 4 of the source is skipped, so the copied indexes 0,
	/// 1, 2, 3 and 5 land in slots 1 to 5.
	/// </summary>
	public virtual Array LoadTempPhotoData(string name)
	{
		Array temp = new Array();
        GoalControl g = (GoalControl)GetComponent(typeof(GoalControl));
        temp.push(new object[] {name,
            g.scoreBirdSet[name][0],
            g.scoreBirdSet[name][1],
            g.scoreBirdSet[name][2],
            g.scoreBirdSet[name][3],
            g.scoreBirdSet[name][5]});
        foreach(object varHold in temp)Debug.Log(((IList)varHold)[0]+"" +
                                          ((IList)varHold)[1]+"" +
                                          ((IList)varHold)[2]+"" +
                                          ((IList)varHold)[3]+"" +
                                          ((IList)varHold)[4]+" " +
                                          ((IList)varHold)[5]);
		return temp;
	}
	
	/// <summary>
	/// Appends one page per dictionary entry, in the dictionary's enumeration order; calling it
	/// again appends duplicate pages rather than replacing them.
	/// </summary>
	public virtual void LoadGuidePages(Dictionary<string, Array> keyValues)
	{
		foreach(KeyValuePair<string, Array> temp in keyValues){
			bookArray.push(new object[] {temp.Key, temp.Value[0], temp.Value[1], temp.Value[2]});
		}
		// maxPage is the last valid page index, -1 when no pages were loaded.
		maxPage = bookArray.Count-1;
	}
	/// <summary>
	/// Stores the PhotoControl reel in currReel.
	/// </summary>
	public virtual void LoadTempReel()
	{
		currReel = ((PhotoControl)GetComponent(typeof(PhotoControl))).photoReel;
	}
	
	/// <summary>
	/// Appends five numbered hints to helpString, which the help tab displays. Each call appends
	/// them again, so calling it more than once repeats the hints.
	/// </summary>
	public virtual void Main()
	{
		helpString = helpString + "\n(1) This guide will help you identify birds. You can also <b>attach pictures to the pages of the field guide</b> and see if you can fill up the book!";
		helpString = helpString + "\n\n(2) Lots of birders <b>use the sounds birds make instead of what they look like</b>. This can help find a bird before you see it!";
		helpString = helpString + "\n\n(3) There are <b>four kiosks on Avian Isle</b> that need pictures submitted. We need birders like you to make submissions and fill our collection!";
		helpString = helpString + "\n\n(4) If you ever need help orienting yourself, press the '<b>Map' tab</b> on your Field Guide to see where you are!";
		helpString = helpString + "\n\n(5) Press the '4' key to see pictures others have taken in the <b>online gallery</b>! Press '3' and the upload button on an image to add your own!";
	}
}
