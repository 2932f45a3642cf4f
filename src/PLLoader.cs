using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading screen. It fades the view to black, runs the queued load requests one at a time
/// while the screen is black, and fades back in once the queue is empty and nothing waits on the
/// network. It stays black while IsWaitingOnNetwork is set (joining, hosting, warping between
/// scenes). Lives across scene loads.
/// </summary>
public class PLLoader : MonoBehaviour
{
	public static PLLoader Instance;

	/// <summary>
	/// Set by the join, host and warp sequences while they wait for the server; keeps the screen
	/// black and IsLoaded false.
	/// </summary>
	public bool IsWaitingOnNetwork;

	/// <summary>
	/// True when no request is queued or running and nothing waits on the network. Callers start a
	/// new request only then, so one transition never overlaps another.
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			return !this.IsWaitingOnNetwork && this.CurrentRequest == null && this.RequestQueue.Count == 0;
		}
	}

	/// <summary>
	/// Seconds for a full fade in either direction.
	/// </summary>
	private const float FadeTime = 0.5f;

	private float FadeAmt;

	private Queue<PLLoadRequest> RequestQueue = new Queue<PLLoadRequest>();

	private PLLoadRequest CurrentRequest;

	private bool CurrentRequestStarted;

	private AsyncOperation CurrentOperation;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		PLLoader.Instance = this;
	}

	public void LoadThis(PLLoadRequest inRequest)
	{
		this.RequestQueue.Enqueue(inRequest);
	}

	/// <summary>
	/// 0 when the view is clear, 1 when fully black.
	/// </summary>
	public float GetFadeAmt()
	{
		return this.FadeAmt;
	}

	private void Update()
	{
		if (this.CurrentRequest == null && this.RequestQueue.Count > 0)
		{
			this.CurrentRequest = this.RequestQueue.Dequeue();
			this.CurrentRequestStarted = false;
			this.CurrentOperation = null;
		}
		bool showScreen = this.CurrentRequest != null || this.IsWaitingOnNetwork;
		float fadeStep = Time.deltaTime / FadeTime;
		this.FadeAmt = Mathf.Clamp01(this.FadeAmt + (showScreen ? fadeStep : -fadeStep));
		// A request runs only once the screen is fully black, and a scene load counts as done
		// only when its operation has finished.
		if (this.CurrentRequest != null && this.FadeAmt >= 1f)
		{
			if (!this.CurrentRequestStarted)
			{
				this.CurrentRequestStarted = true;
				this.CurrentOperation = this.CurrentRequest.Execute();
			}
			if (this.CurrentOperation == null || this.CurrentOperation.isDone)
			{
				this.CurrentRequest = null;
				this.CurrentOperation = null;
			}
		}
	}

	private void OnGUI()
	{
		if (this.FadeAmt <= 0f)
		{
			return;
		}
		GUI.depth = -10;
		GUI.color = new Color(0f, 0f, 0f, this.FadeAmt);
		GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, PLGlobal.Instance.guiStyleMenuBG);
		if (this.FadeAmt >= 1f)
		{
			GUI.color = Color.white;
			GUI.Label(new Rect(0f, Screen.height * 0.5f - 25f, Screen.width, 50f), "Loading...", PLGlobal.Instance.guiStyleMenuHeader);
		}
		GUI.color = Color.white;
	}
}
