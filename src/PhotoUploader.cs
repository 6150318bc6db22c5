/*
 * Encodes a captured texture as PNG and posts it as a multipart form with the player's id, stored
 * name and bird name, then sets hasUploaded on the PhotoControl of the same GameObject. If
 * PlayerState.uploadData on the main camera was false at Start, no request is sent and hasUploaded
 * is set at once, so the dialog still reaches its confirmation.
 */
using UnityEngine;
using System.Collections;
using System.IO;//For Path
using System.Text.RegularExpressions;//For Regular Expressions
using System.Text;//For stringbuilder

[System.Serializable]
public class PhotoUploader : MonoBehaviour 
{
	private bool shouldUpload ;
	public virtual void  Start (){
		shouldUpload = ((PlayerState)Camera.main.GetComponent(typeof(PlayerState))).uploadData ;
	}

	public virtual IEnumerator  UploadPNG (Texture2D shot, string user, string bird)
	{
		//Encode Filename
		string fileName = Path.GetRandomFileName();
		// Keeps six characters of a random name, upper-cased, with a .png extension: a name
		// starting "ab12cd" gives "AB12CD.png".
		fileName = fileName.Substring(0, 6);
		fileName = fileName.ToUpper();
		fileName = fileName + ".png";
		yield return new WaitForEndOfFrame();
		Texture2D tex = shot;
		byte[] bytes = tex.EncodeToPNG();
		//Write data to a form
		WWWForm form = new WWWForm();
		form.AddField("action", "image upload");
		form.AddField("file", "file");
		form.AddField("user", user);
		form.AddField("username", PlayerPrefs.GetString("Player Name"));
		form.AddField("bird", bird);
		form.AddField("frameCount", Time.frameCount.ToString());
		form.AddBinaryData("file", bytes, fileName,"image/png");
		//Send upload
		if (shouldUpload){
			WWW w = new WWW("http://www.uploads.example/Avian/ImageUpload.php", form);
			yield return w;
			// On an error, hasUploaded stays false and the dialog keeps showing its waiting text.
			if (w.error!=null){
				print(w.error);
			}
			else{
				print("Finished Uploading Screenshot");
				((PhotoControl)GetComponent(typeof(PhotoControl))).hasUploaded = true ;
			}
		}
		else {
			((PhotoControl)GetComponent(typeof(PhotoControl))).hasUploaded = true ;
		}
	}
}
