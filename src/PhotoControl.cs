/*
 * Drives the in-game camera: a reticule over the view, a raycast that checks for a bird-tagged
 * object under it, screen captures stored with that bird's data, and a scrollable reel where shots
 * can be discarded or sent through the PhotoUploader component. CheckReticule fills currDistance,
 * currIsLooking and currAction, and TakePicture copies them into each reel entry. The upload
 * dialog steps through showUploadDialog, waitForUpload and hasUploaded. PhotoUploader sets
 * hasUploaded, and OnGUI clears all three once the player presses OK.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PhotoControl : MonoBehaviour
{
	/// <summary>
	/// Each entry is an object array of shot texture, name, distance, looking flag and action;
	/// OnGUI and UploadToGallery read index 0 as the image and index 1 as the name.
	/// </summary>
	public UnityScript.Lang.Array photoReel = new UnityScript.Lang.Array() ;
	public bool canShoot = true ;
	public bool hasCaptured = false ;
	public bool isObject = false ;
	public Texture2D[] reticules ;
	public Rect reticuleRect ;
	public GUIStyle distanceStyle ;
	public GUIStyle throwOutStyle ;
	public GUIStyle uploadStyle ;
	/// <summary>
	/// When true, OnGUI draws the aiming reticule and returns before any reel drawing.
	/// </summary>
	public bool cameraEquip = false ;
	public bool reelView = false ;
	public Vector2 scrollposition = Vector2.zero ;
	public Texture2D reelBackground ;
	public Rect reelRect ;
	public float currDistance = 0 ;
	public bool currIsLooking = false ;
	public int currAction ;
	public bool showUploadDialog ;
	/// <summary>
	/// Index into photoReel, set by UploadDialog and read later by UploadToGallery.
	/// </summary>
	public int photoToUpload ;
	public bool waitForUpload = false ;
	public bool hasUploaded = false ;
	/// <summary>
	/// Seconds accumulated toward the next step of the upload animation; ellipsesCount cycles from
	/// 0 to 3.
	/// </summary>
	public float deltaEllipses = 0 ;
	public int ellipsesCount = 0 ;
	public PlayerState playerStateController ;

	public virtual void  Start (){
		playerStateController = (PlayerState)GetComponent(typeof(PlayerState));
		Screen.lockCursor = true ;
		//Define Reticule
		reticuleRect.width = 10 ;
		reticuleRect.height = reticuleRect.width ;
		reticuleRect.x = Mathf.FloorToInt((Screen.width /2) - (reticuleRect.width/2));
		// ReticuleSize(false) on the next line recomputes all four fields and centres the rect on
		// screen.
		reticuleRect.y = (Screen.height - Input.mousePosition.y) - (reticuleRect.width/2);
		ReticuleSize(false);
		//Reel size
		reelRect = new Rect(Screen.width * 0.15f, Screen.height * 0.15f, Screen.width * 0.75f, Screen.height * 0.7f) ;
	}

	/// <summary>
	/// True zooms the camera to a 40 degree field of view and stretches the reticule over the whole
	/// screen. False restores 60 degrees and a 10 pixel square whose corner is found with integer
	/// halving: at width 1920 that is 960 - 5 = 955.
	/// </summary>
	public virtual void  ReticuleSize ( bool  b  ){
		if (b){
			((Camera)GetComponent(typeof(Camera))).fieldOfView = 40 ;
			reticuleRect.x = 0;
			reticuleRect.y = 0 ;
			reticuleRect.width = Screen.width ;
			reticuleRect.height = Screen.height ;
		}
		else{
			((Camera)GetComponent(typeof(Camera))).fieldOfView = 60 ;
			reticuleRect.width = 10 ;
			reticuleRect.height = reticuleRect.width ;
			reticuleRect.x = Mathf.FloorToInt((Screen.width /2) - (reticuleRect.width/2));
			reticuleRect.y = Mathf.FloorToInt((Screen.height /2) - (reticuleRect.height/2));
		}
	}

	public virtual void  OnGUI (){
		// Kiosk mode, an open menu and an unfinished capture each suppress all drawing, in that
		// order.
		if (((PlayerState)GetComponent(typeof(PlayerState))).isKiosk) return;
		//don't show GUI if any menus are active
		if (((PlayerState)gameObject.GetComponent(typeof(PlayerState))).guiState) return ;
		//don't show anything if equipping camera
		if (!canShoot){
			return ;
		}
		if (!reelView){
			if (cameraEquip){
				// Index 1 is shown while CheckReticule reports a bird under the reticule, index 0
				// otherwise; index 2 is used when the camera is not equipped.
				GUI.DrawTexture(reticuleRect, reticules[(!isObject ? 0 : 1)]) ;
			}
			else{
				GUI.DrawTexture(reticuleRect, reticules[2]) ;
			}
		}
		if (cameraEquip) return ;

		if (reelView) {
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), reelBackground);
			if (!showUploadDialog){
			// Each photo takes a slot 1.25 reel heights wide; with a reel height of 756 the stride
			// is 945 and the image is 907.2 by 680.4, so three photos need 2835 pixels of content.
			scrollposition = GUI.BeginScrollView(reelRect, scrollposition, new Rect(0,0, photoReel.length * reelRect.height*1.25f, reelRect.height*0.9f)) ;
			for (int z = 0; z < photoReel.length; z++){
				Rect mainRect = new Rect(reelRect.height*1.25f*z, 0, reelRect.height*1.2f, reelRect.height*0.9f) ;
				// The discard button is a square one tenth of the image width at its bottom-right
				// corner; the upload button uses the same size, 5% in from the left edge.
				Rect close = new Rect(mainRect.xMax - mainRect.width*0.1f, mainRect.yMax- mainRect.width*0.1f, mainRect.width*0.1f, mainRect.width*0.1f) ;
				Rect upload = new Rect(mainRect.xMax - mainRect.width*0.95f, mainRect.yMax- mainRect.width*0.1f, mainRect.width*0.1f, mainRect.width*0.1f) ;
				GUI.DrawTexture(mainRect, ((object[])photoReel[z])[0] as Texture2D);
				if (GUI.Button(close, "", throwOutStyle)) photoReel.RemoveAt(z);
				if (GUI.Button(upload, "", uploadStyle)) UploadDialog(z);
				
			}
			GUI.EndScrollView();
			}
			else {
				if (!waitForUpload){
				GUI.Box(reelRect, "Would you like to upload this image to the online gallery?") ;
				// Yes starts the upload coroutine and sets waitForUpload, which switches this box
				// to the animated waiting text.
				if (GUI.Button(new Rect(reelRect.x + reelRect.width*0.11f, reelRect.yMax-reelRect.width*0.11f, reelRect.width*0.1f, reelRect.width*0.1f), "Yes")) UploadToGallery();
				if (GUI.Button(new Rect(reelRect.xMax - reelRect.width*0.21f, reelRect.yMax-reelRect.width*0.11f, reelRect.width*0.1f, reelRect.width*0.1f), "No")) {
					waitForUpload = false;
					showUploadDialog = false;
				}
				}
				else{
					if (!hasUploaded){
					// Ellipses advances its own timer on each call, so the animation only runs
					// while this box is drawn.
					GUI.Box(reelRect, Ellipses()) ;
					}
					else{
						GUI.Box(reelRect, "Congratulations, your photo has uploaded!") ;
						if (GUI.Button(new Rect(reelRect.x + reelRect.width*0.11f, reelRect.yMax-reelRect.width*0.11f, reelRect.width*0.1f, reelRect.width*0.1f), "OK")) {
							waitForUpload = false;
							showUploadDialog = false;
							hasUploaded = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Every 0.33 seconds ellipsesCount steps 0, 1, 2, 3, 0. That many dots are appended and that
	/// many spaces prepended, so at count 2 the result is two spaces, "Uploading" and two dots.
	/// </summary>
	public virtual string  Ellipses (){
		string text = "Uploading" ;
		string ellipses = "..." ;
		string space = "   " ;
		deltaEllipses += Time.deltaTime ;
		if (!(deltaEllipses < 0.33f)){
			//Parse text
			if (ellipsesCount < 3){
				ellipsesCount = (ellipsesCount + 1) ;
			}
			else{
				ellipsesCount = 0 ;
			}
			//Reset Counter
			deltaEllipses = 0 ;
		}
		text = text + ellipses.Substring(0, ellipsesCount) ;
		text = space.Substring(0, ellipsesCount) + text ;
		return text ;
	}

	public virtual void  UploadDialog ( int  photoNumberInReel  ){
		photoToUpload = photoNumberInReel ;
		showUploadDialog = true ;
	}

	public virtual void  UploadToGallery (){
		PhotoUploader upload = (PhotoUploader)GetComponent(typeof(PhotoUploader)) ;
		// Uses the entry chosen in UploadDialog; its name at index 1 is sent as the bird field.
		Texture2D img = ((object[])photoReel[photoToUpload])[0] as Texture2D ;
		string myUser = ((PlayerState)GetComponent(typeof(PlayerState))).user ;
		StartCoroutine(upload.UploadPNG(img, myUser, ((object[])photoReel[photoToUpload])[1] as string));
		waitForUpload = true ;
	}
	//Take a shot of the current context
	public virtual IEnumerator  TakePicture ( string  name  )
	{
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen; Apply
		// then pushes the pixels to the texture.
		yield return new WaitForEndOfFrame();
		Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		shot.Apply();
		// The stored distance, looking flag and action are whatever the last CheckReticule call
		// left in the curr fields.
		photoReel.push (new object[]{shot, name, currDistance, currIsLooking, currAction}) ;
		yield return new WaitForEndOfFrame();
		// canShoot comes back one frame after the capture, so the GUI stays hidden for the
		// captured frame and the next one.
		canShoot = true;
	}
	//Simple raycast from player into the direction of the camera. Used to deteremine if object in view is a bird.
	public virtual string  CheckReticule (){
		RaycastHit hit = new RaycastHit() ;
		// The ray starts at the MainCamera-tagged object but points along this object's forward
		// axis, reaching 50 units.
		Ray mRay = new Ray(GameObject.FindGameObjectWithTag("MainCamera").transform.position, transform.forward) ;
		string tag = "null" ;
		string birdRef = "null" ;
		if (Physics.Raycast(mRay, out hit, 50)){
			GameObject targetRef = hit.collider.gameObject ;
			try{
				tag = targetRef.tag ;
			}
			catch(System.Exception) {
				tag = "null" ;
			}
			if (tag != "Bird"){
				isObject = false ;
				birdRef = "noBird" ;
				currDistance = 0 ;
			}
			else{
				BirdControl BC_ref = (BirdControl)targetRef.GetComponent(typeof(BirdControl)) ;
				birdRef = BC_ref.GetName() ;
				isObject = true ;
				Debug.Log("Hit Object that is a bird!");
				// Rounds the hit distance to two decimals through text: 12.3456 becomes "12.35",
				// then 12.35.
				currDistance = float.Parse(hit.distance.ToString("F2")) ;
				currIsLooking = BC_ref.GetIsLooking();
				currAction = BC_ref.GetAction();
			}
		}
		else{
			isObject = false ;
		}
		// Returns "null" on a miss, "noBird" for any other object, otherwise the bird's name. A
		// miss clears isObject but keeps the curr values from the last bird hit.
		return birdRef ;
	}
}
