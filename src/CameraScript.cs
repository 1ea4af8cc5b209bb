using UnityEngine;

/// <summary>
/// A security camera. The photo gadget puts a photo in front of it and its view goes off; a
/// rewind takes the photo away again.
/// </summary>
public class CameraScript : MonoBehaviour {

	//обзор камеры
	public GameObject cameraView;
	//подстановщик - фото перед камерой
	public GameObject cameraPhoto;

	public void cameraOffline() {
		cameraView.SetActive(false);
		cameraPhoto.SetActive(true);
	}

	public void cameraOnline() {
		cameraView.SetActive(true);
		cameraPhoto.SetActive(false);
	}
}
