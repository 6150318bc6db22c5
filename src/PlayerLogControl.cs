/*
 * Logs the player's position, rotation and open guide menu to a remote script every half second,
 * and offers UploadLog for posting a camera event by name. Update adds frame time to playTime and
 * uploadTime. When uploadTime reaches 0.5 it refreshes section and subsection, starts an
 * UploadPosition coroutine and resets the timer. Both uploads exit before building a form if
 * PlayerState.uploadData on the main camera was false at Start; user is assigned by
 * PlayerState.Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerLogControl : MonoBehaviour 
{
	public string user ;
	public float playTime ;
	public float uploadTime ;
	public GameObject player ;
	public string phpURL = "http://www.uploads.example/Avian/PositionUpload.php" ;
	public Vector3 previousPos = new Vector3(0,0,0);
	public string section = "None" ;
	public string subsection = "None" ;
	private bool shouldUpload ;
	
	
	public virtual void  Start (){
		player = GameObject.FindGameObjectWithTag("Player");
		shouldUpload = ((PlayerState)Camera.main.GetComponent(typeof(PlayerState))).uploadData ;
	}
	
	public virtual void  Update (){
		playTime += Time.deltaTime ;
		uploadTime += Time.deltaTime ;
		// New coroutines don't wait for earlier ones, so requests overlap whenever a response
		// takes longer than half a second.
		if (!(uploadTime < 0.5f)){
			GetMenuState() ;
			StartCoroutine(UploadPosition(player.transform.position.x, player.transform.position.y, 
					player.transform.position.z, player.transform.eulerAngles.x, player.transform.eulerAngles.y,
					player.transform.eulerAngles.z));
			uploadTime = 0 ;
		}
	}
	
	/// <summary>
	/// True when the points are less than 0.09 units apart: 0.05 gives true, exactly 0.09 gives
	/// false.
	/// </summary>
	public virtual bool  CompareLoc ( Vector3  oldLoc , Vector3  newLoc  ){
		bool returnVal = false ;
		if (!(Vector3.Distance(oldLoc, newLoc) >= 0.09f)){
			returnVal = true ;
		}
		return returnVal ;
	}

	public virtual IEnumerator  UploadPosition ( float  x , float  y , float  z , float  rotX , float  rotY , float  rotZ  ){
		if (!shouldUpload)	yield break;
		// Records the last sent position, even if the request then fails.
		previousPos = new Vector3(x, y, z);
		WWWForm form = new WWWForm();
		form.AddField("action", "position upload");
		form.AddField("user", user);
		form.AddField("time", playTime.ToString());
		// Three decimals: 1.23456 is sent as "1.235".
		form.AddField("x", string.Format("{0:F3}", x));
		form.AddField("y", string.Format("{0:F3}", y));
		form.AddField("z", string.Format("{0:F3}", z));
		form.AddField("rotX", string.Format("{0:F3}", rotX));
		form.AddField("rotY", string.Format("{0:F3}", rotY));
		form.AddField("rotZ", string.Format("{0:F3}", rotZ));
		form.AddField("section", section);
		form.AddField("subsection", subsection);
		WWW w = new WWW(phpURL, form);
		yield return w;
		if (w.error!= null){
			Debug.Log(w.error);
		}
	}
	
	/// <summary>
	/// subsection is reset first, so it carries a bird name only while menuState 1, the bird page,
	/// is open.
	/// </summary>
	public virtual void  GetMenuState (){
		subsection = "None" ;
		if (((PlayerState)GetComponent(typeof(PlayerState))).guiState){
			int menuState = ((GuideGUI)GetComponent(typeof(GuideGUI))).menuState ;
			if (menuState == 0){
				section = "Index" ;
			}
			else if (menuState == 1){
				section = "Bird" ;
				subsection = ((GuideGUI)GetComponent(typeof(GuideGUI))).currName ;
			}
			else if (menuState == 2){
				section = "Help" ;
			}
			else {
				section = "None" ;
			}
		}
		else{
			section = "None" ;
		}
	}
	
	public virtual IEnumerator  UploadLog ( string  @object  ){
		if (!shouldUpload)
			yield break ;
		WWWForm form = new WWWForm();
		form.AddField("action", "cameralog upload");
		form.AddField("user", user);
		form.AddField("time", playTime.ToString());
		form.AddField("object", @object.ToString());
		WWW w = new WWW("http://www.uploads.example/Avian/CameraLog.php", form);
		yield return w;
		if (w.error != null){
			Debug.Log(w.error);
		}
	}
}
