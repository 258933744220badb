using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OBRONEX.BundleManager;
using COTK.Helpers;

namespace ui
{
	/// <summary>
	/// Opens the game's windows by name. Each name is an asset bundle whose main asset is the
	/// window prefab (or, without such a bundle, the prefab of that name in Resources); the window is instantiated under the anchor (or taken from the windows
	/// cacheUI prepared), handed to its OnInstantiateOver, then opened through its UIComponent.
	/// When every window of one call has opened, the call's OnOpenComplete gets the first window,
	/// and the listeners added with AddOnUIOpenComplete get each window.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		/// <summary>
		/// Tag of the UI camera; windows cached without a parent wait under it.
		/// </summary>
		public static string CAMERA_TAG;

		private static GameObject uiManager;

		private bool loaded = false;
		private Transform cacheRoot;
		private Dictionary<string, Queue<GameObject>> cachedWindows = new Dictionary<string, Queue<GameObject>>();
		private Dictionary<GameObject, string> cacheNames = new Dictionary<GameObject, string>();
		private List<OnOpenComplete> openCompleteListeners = new List<OnOpenComplete>();

		private UIManager ()
		{
		}

		public static UIManager getInstance ()
		{
			if (uiManager == null) {
				uiManager = new GameObject ("UIManager");
				uiManager.AddComponent<UIManager> ();
				DontDestroyOnLoad (uiManager);
			}
			return uiManager.GetComponent<UIManager> ();
		}

		/// <summary>
		/// True once Initialize has found the scene's UI camera.
		/// </summary>
		public bool isLoaded {
			get { return loaded; }
		}

		/// <summary>
		/// Called for each scene: looks up the scene's UI camera, under which cached windows wait.
		/// </summary>
		public void Initialize ()
		{
			loaded = false;
			cacheRoot = null;
			GameObject uiCamera = CAMERA_TAG != null ? GameObject.FindWithTag (CAMERA_TAG) : null;
			if (uiCamera != null) {
				cacheRoot = uiCamera.transform;
			}
			loaded = true;
		}

		public void openUI (string name, OnOpenComplete onOpenComplete, OnInstantiateOver onInstantiated, Transform anchor)
		{
			openUI (new string[] { name }, onOpenComplete, new OnInstantiateOver[] { onInstantiated }, anchor);
		}

		/// <summary>
		/// onInstantiated[i] gets the window of names[i]; isCache keeps the windows' bundles loaded
		/// across scene switches.
		/// </summary>
		public void openUI (string[] names, OnOpenComplete onOpenComplete, OnInstantiateOver[] onInstantiated, Transform anchor, bool isCache = false)
		{
			GameObject[] windows = new GameObject[names.Length];
			int opened = 0;
			OnOpenComplete onWindowOpened = (GameObject window) => {
				opened++;
				if (window != null) {
					foreach (OnOpenComplete listener in openCompleteListeners.ToArray()) {
						listener (window);
					}
				}
				if (opened == names.Length && onOpenComplete != null) {
					onOpenComplete (windows [0]);
				}
			};
			// The windows are made and handed over in the order of names once every bundle has loaded, so an
			// opener's later window finds the earlier ones.
			Object[] prefabs = new Object[names.Length];
			int loaded = 0;
			for (int i = 0; i < names.Length; i++) {
				int idx = i;
				loadWindow (names [idx], isCache, (Object prefab) => {
					prefabs [idx] = prefab;
					if (++loaded < names.Length) {
						return;
					}
					for (int j = 0; j < names.Length; j++) {
						openWindow (names [j], prefabs [j], j, windows, onInstantiated, anchor, onWindowOpened);
					}
				});
			}
		}

		private void openWindow (string name, Object prefab, int idx, GameObject[] windows, OnInstantiateOver[] onInstantiated, Transform anchor, OnOpenComplete onWindowOpened)
		{
			GameObject window = takeCachedWindow (name);
			if (window == null && prefab != null) {
				window = Instantiate (prefab) as GameObject;
			}
			windows [idx] = window;
			if (window == null) {
				Debug.LogWarning ("openUI failed: " + name);
			} else {
				window.transform.parent = anchor;
				window.transform.localPosition = Vector3.zero;
				window.transform.localScale = Vector3.one;
				window.SetActive (true);
			}
			if (onInstantiated != null && idx < onInstantiated.Length && onInstantiated [idx] != null) {
				onInstantiated [idx] (window);
			}
			UIComponent component = window != null ? window.GetComponent<UIComponent> () : null;
			if (component != null) {
				component.setOpenComplete (onWindowOpened);
				component.open ();
			} else {
				onWindowOpened (window);
			}
		}

		/// <summary>
		/// After delay frames, makes one window of name, inactive under parent (or the UI camera),
		/// for a later openUI of that name to take instead of instantiating.
		/// </summary>
		public void cacheUI (string name, Transform parent, OnInstantiateOver onInstantiated, int delay = 0)
		{
			StartCoroutine (cacheWindow (name, parent, onInstantiated, delay));
		}

		private IEnumerator cacheWindow (string name, Transform parent, OnInstantiateOver onInstantiated, int delay)
		{
			for (int i = 0; i < delay; i++) {
				yield return null;
			}
			loadWindow (name, false, (Object prefab) => {
				GameObject window = prefab != null ? Instantiate (prefab) as GameObject : null;
				if (window != null) {
					window.transform.parent = parent != null ? parent : getCacheRoot ();
					window.transform.localPosition = Vector3.zero;
					window.transform.localScale = Vector3.one;
					window.SetActive (false);
					cacheNames [window] = name;
					getCachedQueue (name).Enqueue (window);
				}
				if (onInstantiated != null) {
					onInstantiated (window);
				}
			});
		}

		/// <summary>
		/// Forgets cached windows destroyed with the last scene; force destroys every cached window.
		/// </summary>
		public void clearCache (bool force)
		{
			List<GameObject> windows = new List<GameObject> (cacheNames.Keys);
			foreach (GameObject window in windows) {
				if (window == null || force) {
					cacheNames.Remove (window);
					if (window != null) {
						Destroy (window);
					}
				}
			}
			foreach (string name in new List<string>(cachedWindows.Keys)) {
				Queue<GameObject> left = new Queue<GameObject> ();
				foreach (GameObject window in cachedWindows[name]) {
					if (window != null && cacheNames.ContainsKey (window)) {
						left.Enqueue (window);
					}
				}
				cachedWindows [name] = left;
			}
		}

		public void AddOnUIOpenComplete (OnOpenComplete onOpenComplete)
		{
			openCompleteListeners.Add (onOpenComplete);
		}

		public void RemoveOnUIOpenComplete (OnOpenComplete onOpenComplete)
		{
			openCompleteListeners.Remove (onOpenComplete);
		}

		/// <summary>
		/// Gives the widgets under root their own material copies, so they no longer hold the
		/// materials of the bundle they came from.
		/// </summary>
		public void ReleaseUIMaterials (Transform root)
		{
			root.ReAssignMaterial ();
		}

		/// <summary>
		/// Called by UIComponent when a window has closed: a cached window goes back inactive to
		/// the cache, any other is destroyed.
		/// </summary>
		internal void recycleUI (GameObject window)
		{
			string name;
			if (cacheNames.TryGetValue (window, out name)) {
				window.SetActive (false);
				window.transform.parent = getCacheRoot ();
				getCachedQueue (name).Enqueue (window);
			} else {
				Destroy (window);
			}
		}

		private void loadWindow (string name, bool isCache, System.Action<Object> onLoaded)
		{
			AssetBundleLoader.getInstance ().loadAssetBundle (name, (AssetBundle bundle) => {
				// A view packed with the game rather than in a bundle is loaded from Resources.
				onLoaded (bundle != null ? bundle.mainAsset : Resources.Load (name));
			}, isCache);
		}

		private GameObject takeCachedWindow (string name)
		{
			Queue<GameObject> queue;
			if (cachedWindows.TryGetValue (name, out queue)) {
				while (queue.Count > 0) {
					GameObject window = queue.Dequeue ();
					if (window != null) {
						return window;
					}
				}
			}
			return null;
		}

		private Queue<GameObject> getCachedQueue (string name)
		{
			Queue<GameObject> queue;
			if (!cachedWindows.TryGetValue (name, out queue)) {
				queue = new Queue<GameObject> ();
				cachedWindows.Add (name, queue);
			}
			return queue;
		}

		private Transform getCacheRoot ()
		{
			if (cacheRoot == null) {
				cacheRoot = new GameObject ("UICache").transform;
			}
			return cacheRoot;
		}
	}
}
