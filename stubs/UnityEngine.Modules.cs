// Stand-in for Unity's UI, AI, Events and SceneManagement modules, which can't run here: only the
// members that src/, the example and the tests call. There is no nav mesh and no scene file.
using System;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Toggle : Component
	{
		public bool isOn;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.AI
{
	// The straight line to the destination stands for the path.
	public class NavMeshAgent : Component
	{
		Vector3? destination;
		public bool updateRotation = true;
		public bool updatePosition = true;
		public float speed = 3.5f;
		public float stoppingDistance;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public float remainingDistance => destination.HasValue ? (destination.Value - transform.position).magnitude : 0f;
		public Vector3 desiredVelocity => destination.HasValue ? (destination.Value - transform.position).normalized * speed : Vector3.zero;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene active;

		public static Scene GetActiveScene() => active;

		// The scenes are not part of this project: loading one makes its name the active scene.
		public static void LoadScene(string sceneName)
		{
			active = new Scene { name = sceneName };
			Debug.Log("LoadScene: " + sceneName);
		}
	}
}
