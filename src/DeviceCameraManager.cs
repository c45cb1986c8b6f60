using UnityEngine;

public class DeviceCameraManager : MonoBehaviour {

    //member vars
    WebCamDevice FrontCamera;
    WebCamTexture CamTexture;

	// Use this for initialization
	void Start ()
    {
      
	}

    /// <summary>
    /// Launches the device camera and produces an image texture from it.
    /// </summary>
    /// <returns></returns>
    public Texture2D GetPhoto()
    {
       
        // Requests 112x94 at 15 fps; the device may pick a different size, so the snapshot uses
        // the reported width and height.
        CamTexture = new WebCamTexture(FrontCamera.name, 112, 94, 15);

        CamTexture.Play();

        Texture2D snap = new Texture2D(CamTexture.width, CamTexture.height);

        snap.SetPixels(CamTexture.GetPixels());

        snap.Apply();

        CamTexture.Stop();
        Destroy(CamTexture);

        return snap;
    }
   
	
}
