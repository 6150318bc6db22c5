using UnityEngine;

[System.Serializable]
public class InputControl : MonoBehaviour
{
	// Keys: 1 field guide, 2 camera, 3 photo reel, 4 online gallery; the left button shoots while
	// the camera is equipped.
	public virtual void  Update (){
		PlayerState playerState = (PlayerState)GetComponent(typeof(PlayerState)) ;
		PhotoControl photoController = (PhotoControl)GetComponent(typeof(PhotoControl)) ;
		if (Input.GetKeyDown("1")){
			playerState.guiState = !playerState.guiState ;
			// The cursor is only free while the guide is open.
			Screen.lockCursor = !playerState.guiState ;
		}
		if (Input.GetKeyDown("2")){
			photoController.cameraEquip = !photoController.cameraEquip ;
			photoController.ReticuleSize(photoController.cameraEquip) ;
		}
		if (Input.GetKeyDown("3")) photoController.reelView = !photoController.reelView ;
		if (Input.GetKeyDown("4")){
			GalleryViewer gallery = (GalleryViewer)GetComponent(typeof(GalleryViewer)) ;
			gallery.showGallery = !gallery.showGallery ;
		}
		if (photoController.cameraEquip){
			string birdName = photoController.CheckReticule() ;
			if (photoController.canShoot && Input.GetMouseButtonDown(0)){
				photoController.canShoot = false ;
				photoController.StartCoroutine(photoController.TakePicture(birdName)) ;
				StartCoroutine(((PlayerLogControl)GetComponent(typeof(PlayerLogControl))).UploadLog(birdName)) ;
			}
		}
	}
}
