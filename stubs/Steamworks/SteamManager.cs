// Stands in for the Steamworks.NET sample's SteamManager: the component that starts the Steam API and keeps it running.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	private static SteamManager s_instance;
	private bool m_bInitialized;

	public static bool Initialized { get { return s_instance != null && s_instance.m_bInitialized; } }

	private void Awake()
	{
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		m_bInitialized = SteamAPI.Init();
	}

	private void OnDestroy()
	{
		if (s_instance != this) return;
		s_instance = null;
		if (m_bInitialized) SteamAPI.Shutdown();
	}

	private void Update()
	{
		if (m_bInitialized) SteamAPI.RunCallbacks();
	}
}
