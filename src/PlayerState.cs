using UnityEngine;
using System.IO;

[System.Serializable]
public class PlayerState : MonoBehaviour
{
	//Authorize use of GUI
	public bool guiState = false ;
	//Is this a kiosk?
	public bool isKiosk = false ;
	//Is player moving in opposite direction, like a choose your own adventure
	public bool isSelecting = false ; 
	//If true, bird was found, if false, bird wasn't
	public int finishState ; 
	//Used for uploads
	public float playtime ;
	public float playFinish = 60.0f ;
	public int menuState ;
	public string user = "user";
	public Texture2D[] GUITips ;
	public bool uploadData ;

	public virtual void  Start (){
		//Generate a username by concatenating a random string of eight characters
		user = user + Path.GetRandomFileName();
		// Drops the last four characters of the random name (its dot and extension), leaving
		// "user" plus eight characters.
		user = user.Substring(0, (user.Length-4));
		//Pass username to player log control
		((PlayerLogControl)GetComponent(typeof(PlayerLogControl))).user = user ;
		//Set playfinish time to 12 minutes
		playFinish = 720.0f ;
	}

	public virtual float  GetPlayerType (){
		return 1 ;
	}
}
