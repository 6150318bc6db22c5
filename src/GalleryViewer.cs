/*
 * Shows an online photo gallery in an on-screen window. A coroutine fetches a comma-separated list
 * of name;file pairs, and each pair starts its own download coroutine that appends the finished
 * image and uploader name to the shared textureArray. While showGallery is set, OnGUI draws that
 * array as a scrolling column, with a title that reflects isLoading or returnString. The reload
 * button reruns the fetch, which empties the array first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GalleryViewer : MonoBehaviour
{
	public string imageURLString = string.Empty;
	/// <summary>
	/// Holds object[] pairs of uploader name and Texture2D, in the order downloads finish rather
	/// than list order.
	/// </summary>
	UnityScript.Lang.Array textureArray = new UnityScript.Lang.Array();
	
	Vector2 scrollPosition = Vector2.zero;
	public GUIStyle labelStyle;
	
	public bool showGallery;
	public GUIStyle galleryTitleStyle;
	public GUIStyle galleryExitStyle;
	public bool isLoading;
	public string returnString = string.Empty;
	
	public GUIStyle galleryReloadStyle;
	public Rect galleryPhotoRect;
	Rect galleryRect;
	Rect galleryExit;
	
	bool shouldUpload;
	string galleryURL = "http://avian-gallery.example/Avian/GetGallery.php";
	
	public virtual void  Start (){
		
	
		StartCoroutine(GetImageList(galleryURL));
		
		

			// Both insets use screen width, so on a 1000×600 screen the window spans x=50, y=50,
			// 900×480, and the exit button is a 90-pixel square at its top right.
			galleryRect = new Rect(Screen.width*.05f,Screen.width*.05f,Screen.width*.9f,Screen.height*.8f);
			galleryExit = new Rect(galleryRect.xMax-galleryRect.width*.1f,galleryRect.y,galleryRect.width*.1f,galleryRect.width*.1f);

			galleryPhotoRect = galleryRect;
			galleryPhotoRect.height = galleryPhotoRect.height*.9f;
		// With those numbers, the photo area is 432 high and 1.6 times that, 691.2, wide.
		galleryPhotoRect.width = galleryPhotoRect.height*1.6f;
		
		Debug.Log( "X:"+galleryPhotoRect.x+" Y:"+galleryPhotoRect.y+" WIDTH:"+galleryPhotoRect.width+" HEIGHT:"+galleryPhotoRect.height);
		
		shouldUpload = (Camera.main.GetComponent(typeof(PlayerState)) as PlayerState).uploadData;
	}
	
	public virtual IEnumerator  GetImageList ( string url  ){
		isLoading = true;
		textureArray = new UnityScript.Lang.Array();
		Debug.Log("getting it");
		var www = new WWW(url);
		yield return www;
		if(!String.IsNullOrEmpty(www.error)){
			
			Debug.Log("Error is " +www.error);
			returnString = www.error;
		}else{
			imageURLString = www.text;
			returnString = string.Empty;
			
		}
		
		DownloadImages(imageURLString);
				
		
	}
	
	public virtual void  DownloadImages ( String str   ){
		 
		// Strings of length 0 or 1 hold no entry and only clear isLoading; the error branch
		// leaves the previous imageURLString, so an old list may be downloaded again.
		if(str.Length>1)	{
		var urlArray = str.Split(',');
		
		// Each entry must be name;file, because one without a semicolon throws at myString[1].
		for(var i = 0;i<urlArray.Length;i++){
			
			var myString = urlArray[i].Split(';');
			
			var name = myString[0];
			var file = myString[1];
			
			
		StartCoroutine(GetImageFromURL(file,name) );
		}
		
		}
		// Cleared once downloads are started rather than finished, so images keep arriving after
		// the title stops showing Loading.
		isLoading = false;
	}
	
	public virtual IEnumerator  GetImageFromURL ( String file, String usr  ){
		string url = "http://avian-gallery.example/Avian/GetImageBytes.php";
		Debug.Log(url);
		var form = new WWWForm();
		form.AddField( "action", "gallery download" );
		form.AddField( "file", file);
	var www = new WWW(url,form);
            yield return www;
		if(!String.IsNullOrEmpty(www.error)){
			returnString = www.error;
			// A failed image puts its error in the title and is left out of the gallery.
			yield break;
		}
            
		try{
            textureArray.push(new object[]{usr,www.texture});
                 
        }catch( Exception){
        		
        }
		
	}
	
	public virtual void  OnGUI (){
		if(!showGallery) return;
		string title = "Online Gallery";
		// Loading outranks an error message, which outranks the fixed title.
		if(isLoading) title = "Loading...";
		else if(!String.IsNullOrEmpty(returnString)) title = returnString;
		GUI.Box(galleryRect, title, galleryTitleStyle);
		// Each photo takes a row half the view's height, its uploader's name along its bottom.
		scrollPosition = GUI.BeginScrollView(galleryPhotoRect, scrollPosition, new Rect(0, 0, galleryPhotoRect.width*.9f, textureArray.length*galleryPhotoRect.height*.5f));
		for(var i = 0;i<textureArray.length;i++){
			var entry = (object[])textureArray[i];
			// With a 432-high view, row 2 starts at y=432, its photo is 194.4 high, and the name
			// strip covers its bottom 21.6.
			Rect photoRect = new Rect(galleryPhotoRect.width*.05f, i*galleryPhotoRect.height*.5f, galleryPhotoRect.width*.8f, galleryPhotoRect.height*.45f);
			GUI.DrawTexture(photoRect, entry[1] as Texture2D, ScaleMode.ScaleToFit);
			GUI.Box(new Rect(photoRect.x, photoRect.yMax-galleryPhotoRect.height*.05f, photoRect.width, galleryPhotoRect.height*.05f), entry[0] as string, labelStyle);
		}
		GUI.EndScrollView();
		if(GUI.Button(galleryExit, "", galleryExitStyle)) showGallery = false;
		if(GUI.Button(new Rect(galleryExit.x-galleryExit.width, galleryExit.y, galleryExit.width, galleryExit.height), "", galleryReloadStyle)){
			StartCoroutine(GetImageList(galleryURL));
		}
	}
	
	public virtual void  Main (){}
}
