using UnityEngine;

/// <summary>
/// Signalprotector.
/// 信号强度监控器	
/// 记录下最后的信号值，每隔5秒恢复一次信号
/// </summary>
public class SigProtector : MonoBehaviour
{
	private const float TIME_INTERVAL = 5;
	
	private float lastUpdateTime = 0.0f;
	
	private bool inited = false;
	
	/// <summary>
	/// The flag only guards this instance; each new instance stores the signal and survives loads.
	/// </summary>
	void Awake()
	{
		if(!inited){
			inited = true;
			DontDestroyOnLoad(this.gameObject);
			AppDelegate.StoreSignal();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Every five seconds restores the signal value stored in Awake.
		if (Time.time - lastUpdateTime > TIME_INTERVAL)
        {
            lastUpdateTime = Time.time;
			AppDelegate.RestoreSignal();
		}	
		
	}
}
