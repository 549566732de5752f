/*
 * Runs marker-based AR over a webcam feed. When the webcam helper reports it is ready, the inited
 * callback builds a pinhole camera matrix from the frame size, fits the frame to the screen and
 * the AR camera, and creates the marker detector. Each frame with new webcam data, Update detects
 * markers, places the AR object of every matched marker, and copies the frame into the screen
 * texture. AutoFindCam polls for connected cameras every half second and starts or tears down the
 * helper. It also shows one camera button per device, up to four.
 */
using UnityEngine;
using OpenCVForUnity;
using System.Collections.Generic;
using OpenCVMarkerBasedAR;

/// <summary>
/// AR marker.
/// </summary>
public class AR_Marker : MonoBehaviour {

	/// <summary>
	/// The webcam texture to mat helper.
	/// </summary>
	public WebCamTextureToMatHelper webCamTextureToMatHelper;

	public Control_AR		control_AR;
	
	/// <summary>
	/// Frame texture shown through _matCamScreen. It is recreated at the webcam frame size in the
	/// inited callback and refilled in Update.
	/// </summary>
	Texture2D texture;

	/// <summary>
	/// The AR camera.
	/// </summary>
	public Camera ARCamera;

	/// <summary>
	/// The cam matrix.
	/// </summary>
	Mat camMatrix;
	/// <summary>
	/// The distortion coeffs.
	/// </summary>
	MatOfDouble distCoeffs;

	/// <summary>
	/// The marker detector.
	/// </summary>
	MarkerDetector markerDetector;

	/// <summary>
	/// The inv yM.
	/// </summary>
	Matrix4x4 invertYM;
	/// <summary>
	/// The transformation m.
	/// </summary>
	Matrix4x4 transformationM;
	/// <summary>
	/// The inv zM matrix.
	/// </summary>
	Matrix4x4 invertZM;
	
	/// <summary>
	/// The AR matrix.
	/// </summary>
	Matrix4x4 ARM;

	/// <summary>
	/// The marker settings.
	/// </summary>
	public MarkerSettings[] markerSettings;

	public Transform		_trUIRoot;
	public Camera			_camScreen;
	public Transform		_trCamScreen;
	public Material			_matCamScreen;
	public Texture			_texBlack;
	public UISprite			_sprCam;

	/// <summary>
	/// AutoFindCam activates the first N entries when N devices (2 to 4) are connected, and none
	/// when at most one is connected.
	/// </summary>
	public GameObject[]		_goBtnCam = new GameObject[ 4 ];


	/// <summary>
	/// Creates markerDetector and texture, which Update relies on, so it must run before frames are
	/// processed; it runs again on every re-initialization.
	/// </summary>
	public void OnWebCamTextureToMatHelperInited ()
	{
		Debug.Log ("OnWebCamTextureToMatHelperInited");
		
		Mat webCamTextureMat = webCamTextureToMatHelper.GetMat ();

		// Releases the texture from any earlier initialization before a new one is made at the
		// current frame size.
		Destroy (texture);
		texture = new Texture2D (webCamTextureMat.cols (), webCamTextureMat.rows (), TextureFormat.RGBA32, false);
		_matCamScreen.mainTexture = texture;

		// Sizes the screen quad to the frame's pixel dimensions, divided by the UI root's scale so
		// that it matches pixels inside that root.
		_trCamScreen.localScale 	= new Vector3 (webCamTextureMat.cols (), webCamTextureMat.rows (), 1) / _trUIRoot.localScale.x;

		// make the WebCamTexture to fit in the screen map
		float	width 		= webCamTextureMat.width ();
		float	height 		= webCamTextureMat.height ();
		float 	widthScale 	= Screen.width / width;
		float 	heightScale = Screen.height / height;
		float	fRate		= 1f;
		// Picks the axis that limits the fit. A 640x480 frame on a 1920x1080 screen gives
		// widthScale 3 and heightScale 2.25, so the else branch sets the size to 240. On a
		// 1080x1920 screen the scales are 1.6875 and 4, giving a size of about 568.9 and an fRate
		// of about 1.778.
		if (widthScale < heightScale) {
			_camScreen.orthographicSize = (width * Screen.height / Screen.width) / 2f;
			fRate						= (float)Screen.height / Screen.width;
		} else {
			_camScreen.orthographicSize = height / 2;
		}
		
		// Approximates the focal length by the larger frame side and puts the principal point at
		// the centre: 640x480 gives fx = fy = 640, cx = 320, cy = 240.
		int imageSizeScale = (int)Mathf.Max (width, height);
		double fx = imageSizeScale;
		double fy = imageSizeScale;
		double cx = width / 2.0f;
		double cy = height / 2.0f;
		
		camMatrix = new Mat (3, 3, CvType.CV_64FC1);		
		camMatrix.put (0, 0, fx);
		camMatrix.put (0, 1, 0);
		camMatrix.put (0, 2, cx);
		camMatrix.put (1, 0, 0);
		camMatrix.put (1, 1, fy);
		camMatrix.put (1, 2, cy);
		camMatrix.put (2, 0, 0);
		camMatrix.put (2, 1, 0);
		camMatrix.put (2, 2, 1.0f);
		
		
		// Zero distortion coefficients, so the lens is treated as undistorted.
		distCoeffs = new MatOfDouble (0, 0, 0, 0);


		// calibration camera
		Size imageSize = new Size (width * fRate, height * fRate);
		double apertureWidth = 0;
		double apertureHeight = 0;
		double[] fovx = new double[1];
		double[] fovy = new double[1];
		double[] focalLength = new double[1];
		Point principalPoint = new Point (0, 0);
		double[] aspectratio = new double[1];
		
		// With zero aperture, this fills fovx and fovy in degrees from camMatrix. imageSize is
		// scaled by fRate, so in the width-limited case the vertical span covers the taller
		// screen.
		Calib3d.calibrationMatrixValues (camMatrix, imageSize, apertureWidth, apertureHeight, fovx, fovy, focalLength, principalPoint, aspectratio);
		
		
		//To convert fovx and fovy to Unity Camera.fieldOfView, do the following.
		double unityFOV = 2 * Mathf.Atan ((float)(imageSize.width / (2 * fx)))  / ((Mathf.Atan2 ((float)cx, (float)fx) + Mathf.Atan2 ((float)(imageSize.width - cx), (float)fx)));
		double verticalUnityFOV = 2 * Mathf.Atan ((float)(imageSize.height / (2 * fy))) / ((Mathf.Atan2 ((float)cy, (float)fy) + Mathf.Atan2 ((float)(imageSize.height - cy), (float)fy)));		
		// Uses the same width-limited test as the orthographic size: in that case fovx times its
		// correction ratio is used, otherwise fovy times the vertical ratio.
		if (widthScale < heightScale) {
			ARCamera.fieldOfView = (float)(fovx [0] * unityFOV);
		} else {
			ARCamera.fieldOfView = (float)(fovy [0] * verticalUnityFOV);
		}

		// set marker datas
		MarkerDesign[] markerDesigns = new MarkerDesign[ markerSettings.Length ];
		// The detector receives the designs in markerSettings order.
		for (int i = 0; i < markerDesigns.Length; ++i) {
			markerDesigns[ i ]		= markerSettings[ i ].markerDesign;
		}

		// create MarkerDetector
		markerDetector 			= new MarkerDetector (camMatrix, distCoeffs, markerDesigns);

		// for ARGameObject
		invertYM 				= Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1, -1, 1));		
		// These two mirror matrices sandwich each marker's pose in Update: the Y flip on the left,
		// the Z flip on the right.
		invertZM 				= Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1, 1, -1));

		// Set again on every init because the active camera may have changed; front cameras are
		// mirrored horizontally.
		if (webCamTextureToMatHelper.GetWebCamDevice ().isFrontFacing) {
			webCamTextureToMatHelper.flipHorizontal = true;
		} else {
			webCamTextureToMatHelper.flipHorizontal = false;
		}
	}
	
	public void OnWebCamTextureToMatHelperDisposed ()
	{
		Debug.Log ("OnWebCamTextureToMatHelperDisposed");
		// Stops the polling loop. When AutoFindCam disposes the helper itself, it reschedules
		// afterwards, so polling continues on that path.
		CancelInvoke ("AutoFindCam");
	}

	// Update is called once per frame
	void Update ()
	{		
		// Detection runs only on frames that carry new camera data.
		if (webCamTextureToMatHelper.isPlaying () && webCamTextureToMatHelper.didUpdateThisFrame ()) {			

			Mat rgbaMat = webCamTextureToMatHelper.GetMat ();

			//marker detect
			markerDetector.processFrame (rgbaMat, 1); 

			// marker draw
			for (int i = 0; i < markerSettings.Length; ++i) {
				// Every AR object is hidden first, so objects whose markers are no longer seen
				// stay hidden; matched ones are re-enabled below.
				markerSettings[ i ].setAllARGameObjectsDisable ();
			}

			List<Marker>	li_markerFind = markerDetector.getFindMarkers ();
			for (int i = 0; i < li_markerFind.Count; i++) {
				Marker		marker = li_markerFind [i];
				for (int j = 0; j < markerSettings.Length; ++j) {
					// Each settings entry whose id matches gets the pose, so duplicate ids place
					// every one of their objects.
					if (marker.id == markerSettings[ j ].getMarkerId ()) {
						transformationM 		= marker.transformation;

						// Converts the camera-relative marker pose into world space through the AR
						// camera's transform.
						ARM 					= ARCamera.transform.localToWorldMatrix * invertYM * transformationM * invertZM;

						GameObject	goARGameObject	= markerSettings[ j ].getARGameObject ();
						if (goARGameObject != null) {
							ARUtils.SetTransformFromMatrix (goARGameObject.transform, ref ARM);
							goARGameObject.SetActive (true);
						}						
					}
				}
			}

			Utils.matToTexture2D (rgbaMat, texture, webCamTextureToMatHelper.GetBufferColors ());
		}		
	}

	void OnDisable ()
	{
		webCamTextureToMatHelper.Dispose ();
	}
	
	/// <summary>
	/// Raises the play button event.
	/// </summary>
	public void OnPlayButton ()
	{
		webCamTextureToMatHelper.Play ();
	}
	
	/// <summary>
	/// Raises the pause button event.
	/// </summary>
	public void OnPauseButton ()
	{
		webCamTextureToMatHelper.Pause ();
	}
	
	/// <summary>
	/// Raises the stop button event.
	/// </summary>
	public void OnStopButton ()
	{
		webCamTextureToMatHelper.Stop ();
	}
	
	/// <summary>
	/// Raises the change camera button event.
	/// </summary>
	public void OnChangeCameraButton ()
	{
		// Re-initializes at the same requested resolution with the front/back preference flipped.
		webCamTextureToMatHelper.Init (null, webCamTextureToMatHelper.requestWidth, webCamTextureToMatHelper.requestHeight, !webCamTextureToMatHelper.requestIsFrontFacing);
	}

	/// <summary>
	/// Polls devices and reschedules itself every 0.5 s. The CancelInvoke before Invoke keeps a
	/// single pending call, even when ChangeCam or GameReset call it directly.
	/// </summary>
	void		AutoFindCam ()
	{
		// 연결된 카메라가 하나라도 있다면.
		if (WebCamTexture.devices.Length > 0) {
			// Initializes only while initDone is false, then hides the no-camera sprite.
			if( !webCamTextureToMatHelper.initDone) {
				webCamTextureToMatHelper.Init ();
				_sprCam.enabled	= false;
			}
		} else {
			// With no device, it shows the black texture, disposes the helper and clears initDone,
			// so a later poll that finds a device initializes again.
			_matCamScreen.mainTexture = _texBlack;
			webCamTextureToMatHelper.Dispose ();
			webCamTextureToMatHelper.initDone	= false;
			_sprCam.enabled	= true;
		}

		if (WebCamTexture.devices.Length <= 1) {
			_goBtnCam [ 0 ].SetActive (false);
			_goBtnCam [ 1 ].SetActive (false);
			_goBtnCam [ 2 ].SetActive (false);
			_goBtnCam [ 3 ].SetActive (false);
		} else if (WebCamTexture.devices.Length == 2) {
			_goBtnCam [ 0 ].SetActive (true);
			_goBtnCam [ 1 ].SetActive (true);
			_goBtnCam [ 2 ].SetActive (false);
			_goBtnCam [ 3 ].SetActive (false);
		} else if (WebCamTexture.devices.Length == 3) {
			_goBtnCam [ 0 ].SetActive (true);
			_goBtnCam [ 1 ].SetActive (true);
			_goBtnCam [ 2 ].SetActive (true);
			_goBtnCam [ 3 ].SetActive (false);
		} else if (WebCamTexture.devices.Length >= 4) {
			_goBtnCam [ 0 ].SetActive (true);
			_goBtnCam [ 1 ].SetActive (true);
			_goBtnCam [ 2 ].SetActive (true);
			_goBtnCam [ 3 ].SetActive (true);
		}


		CancelInvoke ("AutoFindCam");
		Invoke ("AutoFindCam", 0.5f);
	}

	public void	Invert_X ()
	{
		webCamTextureToMatHelper.flipHorizontal	= !webCamTextureToMatHelper.flipHorizontal;
	}

	public void	Invert_Y ()
	{
		webCamTextureToMatHelper.flipVertical	= !webCamTextureToMatHelper.flipVertical;
	}

	public void	ChangeCam1 ()
	{
		// Does nothing when this index is already selected. Otherwise it disposes the helper,
		// stops the timer, sets the index, and polls at once so AutoFindCam can start the helper
		// on the new camera.
		if (webCamTextureToMatHelper._nCamNum == 0) {
			return;
		}
		webCamTextureToMatHelper.Dispose ();
		CancelInvoke ("AutoFindCam");
		webCamTextureToMatHelper._nCamNum	= 0;
		AutoFindCam ();
	}
	public void	ChangeCam2 ()
	{
		if (webCamTextureToMatHelper._nCamNum == 1) {
			return;
		}
		webCamTextureToMatHelper.Dispose ();
		CancelInvoke ("AutoFindCam");
		webCamTextureToMatHelper._nCamNum	= 1;
		AutoFindCam ();
	}
	public void	ChangeCam3 ()
	{
		if (webCamTextureToMatHelper._nCamNum == 2) {
			return;
		}
		webCamTextureToMatHelper.Dispose ();
		CancelInvoke ("AutoFindCam");
		webCamTextureToMatHelper._nCamNum	= 2;
		AutoFindCam ();
	}
	public void	ChangeCam4 ()
	{
		if (webCamTextureToMatHelper._nCamNum == 3) {
			return;
		}
		webCamTextureToMatHelper.Dispose ();
		CancelInvoke ("AutoFindCam");
		webCamTextureToMatHelper._nCamNum	= 3;
		AutoFindCam ();
	}


	public void	GameReset ()
	{
		// Clears the requested device and texture, then polls so the camera setup starts over.
		webCamTextureToMatHelper.requestDeviceName		= null;
		webCamTextureToMatHelper.webCamTexture			= null;
		AutoFindCam ();
	}
}
