// Stand-in for OpenCV for Unity and its marker-based AR example (a vision library that can't be
// had here): called members only. There is no image analysis: a frame carries the markers its
// camera has in view (id and pose), and the detector reports those whose id matches a design.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace OpenCVForUnity
{
	public static class CvType
	{
		public const int CV_64FC1 = 6;
	}

	public class Mat
	{
		readonly int m_rows, m_cols;
		readonly double[] m_data;
		/// <summary>The markers in view when this frame was taken, by id and camera-space pose.</summary>
		public readonly Dictionary<int, Matrix4x4> markers = new Dictionary<int, Matrix4x4>();

		public Mat(int rows, int cols, int type) { m_rows = rows; m_cols = cols; m_data = new double[rows * cols]; }

		public int rows() { return m_rows; }
		public int cols() { return m_cols; }
		public int width() { return m_cols; }
		public int height() { return m_rows; }

		public int put(int row, int col, params double[] data)
		{
			Array.Copy(data, 0, m_data, row * m_cols + col, data.Length);
			return data.Length;
		}

		public double get(int row, int col) { return m_data[row * m_cols + col]; }
	}

	public class MatOfDouble : Mat
	{
		public MatOfDouble(params double[] values) : base(values.Length, 1, CvType.CV_64FC1) { put(0, 0, values); }
	}

	public class Size
	{
		public double width, height;
		public Size(double width, double height) { this.width = width; this.height = height; }
	}

	public class Point
	{
		public double x, y;
		public Point(double x, double y) { this.x = x; this.y = y; }
	}

	public static class Calib3d
	{
		/// <summary>
		/// Fields of view (degrees), focal length, principal point and aspect ratio from a camera
		/// matrix and image size. Without an aperture the results are in pixels.
		/// </summary>
		public static void calibrationMatrixValues(Mat cameraMatrix, Size imageSize, double apertureWidth, double apertureHeight, double[] fovx, double[] fovy, double[] focalLength, Point principalPoint, double[] aspectRatio)
		{
			double fx = cameraMatrix.get(0, 0), fy = cameraMatrix.get(1, 1), cx = cameraMatrix.get(0, 2), cy = cameraMatrix.get(1, 2);
			aspectRatio[0] = fy / fx;
			double mx = 1, my = aspectRatio[0];
			if (apertureWidth != 0 && apertureHeight != 0)
			{
				mx = imageSize.width / apertureWidth;
				my = imageSize.height / apertureHeight;
			}
			fovx[0] = (Math.Atan2(cx, fx) + Math.Atan2(imageSize.width - cx, fx)) * 180 / Math.PI;
			fovy[0] = (Math.Atan2(cy, fy) + Math.Atan2(imageSize.height - cy, fy)) * 180 / Math.PI;
			focalLength[0] = fx / mx;
			principalPoint.x = cx / mx;
			principalPoint.y = cy / my;
		}
	}

	public static class Utils
	{
		public static void matToTexture2D(Mat mat, Texture2D texture, Color32[] bufferColors)
		{
			texture.width = mat.cols();
			texture.height = mat.rows();
		}
	}

	/// <summary>Turns the chosen webcam into frames; _nCamNum chooses the device.</summary>
	public class WebCamTextureToMatHelper : MonoBehaviour
	{
		public string requestDeviceName;
		public int requestWidth = 640;
		public int requestHeight = 480;
		public bool requestIsFrontFacing;
		public bool flipVertical;
		public bool flipHorizontal;
		public int _nCamNum;
		public bool initDone;
		public WebCamTexture webCamTexture;
		public UnityEvent OnInitedEvent = new UnityEvent();
		public UnityEvent OnDisposedEvent = new UnityEvent();

		WebCamDevice m_device;
		Color32[] m_colors;

		public void Init() { Init(null, requestWidth, requestHeight, requestIsFrontFacing); }

		/// <summary>Starts the named camera, else the one of the requested facing, else number _nCamNum.</summary>
		public void Init(string deviceName, int width, int height, bool isFrontFacing)
		{
			Dispose();
			requestDeviceName = deviceName;
			requestWidth = width;
			requestHeight = height;
			requestIsFrontFacing = isFrontFacing;

			WebCamDevice[] devices = WebCamTexture.devices;
			if (devices.Length == 0) return;
			int n = Array.FindIndex(devices, d => d.name == deviceName);
			if (n < 0 && deviceName == null && isFrontFacing) n = Array.FindIndex(devices, d => d.isFrontFacing);
			if (n < 0) n = _nCamNum < devices.Length ? _nCamNum : 0;

			m_device = devices[n];
			webCamTexture = new WebCamTexture(m_device.name, width, height);
			webCamTexture.Play();
			m_colors = new Color32[webCamTexture.width * webCamTexture.height];
			initDone = true;
			OnInitedEvent.Invoke();
		}

		public bool isPlaying() { return initDone && webCamTexture != null && webCamTexture.isPlaying; }
		public bool didUpdateThisFrame() { return initDone && webCamTexture != null && webCamTexture.didUpdateThisFrame; }
		public void Play() { if (initDone) webCamTexture.Play(); }
		public void Pause() { if (initDone) webCamTexture.Pause(); }
		public void Stop() { if (initDone) webCamTexture.Stop(); }

		public WebCamDevice GetWebCamDevice() { return m_device; }
		public Color32[] GetBufferColors() { return m_colors; }

		/// <summary>The current frame; a flip mirrors what the camera sees.</summary>
		public Mat GetMat()
		{
			Mat mat = new Mat(webCamTexture.height, webCamTexture.width, CvType.CV_64FC1);
			Matrix4x4 flip = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(flipHorizontal ? -1 : 1, flipVertical ? -1 : 1, 1));
			foreach (KeyValuePair<int, Matrix4x4> m in webCamTexture.feed.markers)
				mat.markers[m.Key] = flip * m.Value * flip;
			return mat;
		}

		public void Dispose()
		{
			if (!initDone) return;
			webCamTexture.Stop();
			webCamTexture = null;
			initDone = false;
			OnDisposedEvent.Invoke();
		}
	}
}

namespace OpenCVMarkerBasedAR
{
	using OpenCVForUnity;

	public class MarkerDesign
	{
		public int id;
	}

	public class Marker
	{
		public int id;
		public Matrix4x4 transformation;
	}

	/// <summary>One marker design and the AR object shown on it.</summary>
	public class MarkerSettings : MonoBehaviour
	{
		public MarkerDesign markerDesign = new MarkerDesign();
		public GameObject ARGameObject;

		public int getMarkerId() { return markerDesign.id; }
		public GameObject getARGameObject() { return ARGameObject; }
		public void setAllARGameObjectsDisable() { if (ARGameObject != null) ARGameObject.SetActive(false); }
	}

	public class MarkerDetector
	{
		readonly MarkerDesign[] m_designs;
		readonly List<Marker> m_found = new List<Marker>();

		public MarkerDetector(Mat camMatrix, MatOfDouble distCoeffs, MarkerDesign[] markerDesigns) { m_designs = markerDesigns; }

		public void processFrame(Mat frame, int scale)
		{
			m_found.Clear();
			foreach (KeyValuePair<int, Matrix4x4> m in frame.markers)
				if (Array.Exists(m_designs, d => d.id == m.Key))
					m_found.Add(new Marker { id = m.Key, transformation = m.Value });
		}

		public List<Marker> getFindMarkers() { return m_found; }
	}

	public static class ARUtils
	{
		/// <summary>Sets position, rotation and scale from a transformation matrix.</summary>
		public static void SetTransformFromMatrix(Transform transform, ref Matrix4x4 matrix)
		{
			Vector3 x = matrix.GetColumn3(0), y = matrix.GetColumn3(1), z = matrix.GetColumn3(2);
			transform.position = matrix.GetColumn3(3);
			transform.rotation = Quaternion.LookRotation(z, y);
			transform.localScale = new Vector3(x.magnitude, y.magnitude, z.magnitude);
		}
	}
}
