// Stand-in for the rest of the Unity engine that the scripts call (a host program that can't be
// had here): time, input, screen, application, components, physics bodies and the webcam device.
// Contacts are not simulated: OnTriggerEnter/Stay/Exit reach a script when whoever plays the
// physics (the start's typed input, a test) delivers them. Rigidbodies have no gravity and no
// collisions; their velocities come from AddForce and AddTorque, integrated each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		internal static float frameTime, fixedTime;

		internal static void Reset() { deltaTime = 1f / 60f; time = frameTime = fixedTime = 0; }
	}

	public enum KeyCode { Space, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, F1, F12 }

	/// <summary>Input state that the host sets between frames; the down and up edges last one frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static readonly bool[] s_mouse = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool anyKeyDown { get { return s_down.Count > 0 || Array.IndexOf(s_mouseDown, true) >= 0; } }
		public static bool GetMouseButtonDown(int button) { return s_mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_mouseUp[button]; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && s_held.Add(key)) s_down.Add(key);
			if (!down && s_held.Remove(key)) s_up.Add(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (down && !s_mouse[button]) s_mouseDown[button] = true;
			if (!down && s_mouse[button]) s_mouseUp[button] = true;
			s_mouse[button] = down;
		}

		internal static void EndFrame()
		{
			s_down.Clear();
			s_up.Clear();
			for (int i = 0; i < 3; i++) s_mouseDown[i] = s_mouseUp[i] = false;
			mouseScrollDelta = new Vector2(0, 0);
		}

		internal static void Reset()
		{
			EndFrame();
			s_held.Clear();
			for (int i = 0; i < 3; i++) s_mouse[i] = false;
			mousePosition = Vector3.zero;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }
		/// <summary>The stand-in monitor.</summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }

		internal static void Reset() { SetResolution(1024, 600, false); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, OSXDashboardPlayer, LinuxPlayer }

	/// <summary>OpenURL and Quit leave a trace that the host reads back.</summary>
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string lastURL { get; private set; }
		public static int urlCount { get; private set; }
		public static bool quit { get; private set; }

		public static void OpenURL(string url) { lastURL = url; urlCount++; }
		public static void Quit() { quit = true; }

		internal static void Reset() { lastURL = null; urlCount = 0; quit = false; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float orthographicSize = 5;
		public Color backgroundColor;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }

	public class CharacterController : Collider
	{
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Radians per second about the world axes.</summary>
		public Vector3 angularVelocity;
		Vector3 m_force, m_torque;

		public void AddForce(Vector3 force) { m_force = m_force + force; }
		public void AddTorque(Vector3 torque) { m_torque = m_torque + torque; }

		// Mass 1 and unit inertia.
		internal void Step(float dt)
		{
			velocity = velocity + m_force * dt;
			angularVelocity = angularVelocity + m_torque * dt;
			m_force = m_torque = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			float a = angularVelocity.magnitude * dt;
			if (a > 0)
			{
				Vector3 axis = angularVelocity.normalized;
				float s = (float)Math.Sin(a / 2);
				transform.rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(a / 2)) * transform.rotation;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGBA32 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
	}

	public class AudioSource : Component
	{
		public int playCount;
		public void Play() { playCount++; }
	}

	/// <summary>What a stand-in camera sees: its frame size and the markers in view, by id and pose.</summary>
	public class WebCamFeed
	{
		public int width = 640, height = 480;
		public readonly Dictionary<int, Matrix4x4> markers = new Dictionary<int, Matrix4x4>();

		/// <summary>Shows marker id at a camera-space position, turned about the camera's view axis.</summary>
		public void ShowMarker(int id, float x, float y, float z, float angle)
		{
			markers[id] = Matrix4x4.TRS(new Vector3(x, y, z), Quaternion.Euler(0, 0, angle), Vector3.one);
		}
		public void HideMarker(int id) { markers.Remove(id); }
	}

	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
		public WebCamFeed feed;
	}

	/// <summary>The webcam device: no camera is listed until the host adds one.</summary>
	public class WebCamTexture : Texture
	{
		static readonly List<WebCamDevice> s_devices = new List<WebCamDevice>();
		public static WebCamDevice[] devices { get { return s_devices.ToArray(); } }

		public static WebCamFeed AddCamera(string name, bool isFrontFacing)
		{
			WebCamDevice d = new WebCamDevice { name = name, isFrontFacing = isFrontFacing, feed = new WebCamFeed() };
			s_devices.Add(d);
			return d.feed;
		}
		public static void RemoveCamera(string name) { s_devices.RemoveAll(d => d.name == name); }
		internal static void Reset() { s_devices.Clear(); }

		public string deviceName;
		public bool isPlaying { get; private set; }
		public WebCamFeed feed;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
		{
			this.deviceName = deviceName;
			WebCamDevice d = s_devices.Find(x => x.name == deviceName);
			feed = d.feed ?? new WebCamFeed();
			width = feed.width;
			height = feed.height;
		}

		public void Play() { isPlaying = s_devices.Exists(x => x.name == deviceName); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		/// <summary>A playing camera delivers a frame every frame.</summary>
		public bool didUpdateThisFrame { get { return isPlaying && s_devices.Exists(x => x.name == deviceName); } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in m_calls.ToArray()) a(); }
	}
}

// The scripts import these namespaces without using a type from them.
namespace UnityEngine.UI { class Namespace { } }
namespace UnityEngine.EventSystems { class Namespace { } }
