/*
 * Drives voice chat through the ts3client native library. A coroutine started from Update checks
 * the options and the region's voice server once per frame. It starts or tears down the client
 * library, the connection handler, the capture and playback devices and the connection, and once
 * fully started it runs TeamSpeakUpdate every frame. TeamSpeakUpdate sets the talk and
 * voice-activation state, finds or (as master client) creates a channel named after the region,
 * version string and Photon room, moves the local client into it, and mutes channel members not
 * matched to a known player. Lists returned by the library are zero-terminated native arrays, read
 * with Marshal and released with ts3client_freeMemory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class PLVoiceChatManager : MonoBehaviour
{
	/// <summary>
	/// Each import binds a function of the ts3client_win32 native library and returns a uint result
	/// code; the code below treats 0 as success wherever it checks one.
	/// </summary>
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_initClientLib(IntPtr functionPointers, IntPtr functionRarePointers, int usedLogTypes, IntPtr logFileFolder, IntPtr resourcesFolder);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getClientLibVersion(out IntPtr result);

    [DllImport("ts3client_win32")]
	private static extern uint ts3client_createIdentity(out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_spawnNewServerConnectionHandler(int port, out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_openCaptureDevice(ulong serverConnectionHandlerID, IntPtr modeID, IntPtr captureDevice);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_openPlaybackDevice(ulong serverConnectionHandlerID, IntPtr modeID, IntPtr playbackDevice);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_startConnection(ulong serverConnectionHandlerID, IntPtr identity, IntPtr ip, uint port, IntPtr nickname, IntPtr defaultChannelArray, IntPtr defaultChannelPassword, IntPtr serverPassword);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getDefaultPlayBackMode(out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getDefaultCaptureMode(out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getDefaultPlaybackDevice(IntPtr mode, out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getDefaultCaptureDevice(IntPtr mode, out IntPtr result);
	
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getCaptureModeList(out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_closeCaptureDevice(ulong serverConnectionHandlerID);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getPlaybackModeList(out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getPlaybackDeviceList(IntPtr mode, out IntPtr result);
	
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getCaptureDeviceList(IntPtr mode, out IntPtr result);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setLogVerbosity(int logVerbosity);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setClientSelfVariableAsInt(ulong serverConnectionHandlerID, uint flag, int value);
	
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_flushClientSelfUpdates(ulong serverConnectionHandlerID, IntPtr returnCode);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setLocalTestMode(ulong serverConnectionHandlerID, int status);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setClientVolumeModifier(ulong serverConnectionHandlerID, ushort clientID, float value);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setPlaybackConfigValue(ulong serverConnectionHandlerID, IntPtr ident, IntPtr value);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getPlaybackConfigValueAsFloat(ulong serverConnectionHandlerID, IntPtr ident, ref float result);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setPreProcessorConfigValue(ulong serverConnectionHandlerID, IntPtr ident, IntPtr value);

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getChannelList(ulong serverConnectionHandlerID, out IntPtr result);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getChannelClientList(ulong serverConnectionHandlerID, ulong channelID, out IntPtr result);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getChannelVariableAsString(ulong serverConnectionHandlerID, ulong channelID, ushort flag, out IntPtr result);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setChannelVariableAsString(ulong serverConnectionHandlerID, ulong channelID, ushort flag, IntPtr value);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setChannelVariableAsInt(ulong serverConnectionHandlerID, ulong channelID, ushort flag, int value);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_setChannelVariableAsUInt64(ulong serverConnectionHandlerID, ulong channelID, ushort flag, ulong value);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_flushChannelCreation(ulong serverConnectionHandlerID, ulong channelParentID, IntPtr returnCode);
	

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_destroyClientLib();

	[DllImport("ts3client_win32")]
	private static extern uint ts3client_destroyServerConnectionHandler(ulong serverConnectionHandlerID);
	
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_requestClientMove(ulong serverConnectionHandlerID, ushort clientID, ulong newChannelID, IntPtr password, IntPtr returnCode);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getClientID(ulong serverConnectionHandlerID, ref ushort result);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_requestChannelSubscribeAll(ulong serverConnectionHandlerID, IntPtr returnCode);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_requestMuteClients(ulong serverConnectionHandlerID, IntPtr clientIDArray, IntPtr returnCode);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_requestUnmuteClients(ulong serverConnectionHandlerID, IntPtr clientIDArray, IntPtr returnCode);

	/// <summary>
	/// Releases lists and strings the library hands back, such as device lists, channel lists,
	/// client lists and channel names.
	/// </summary>
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_freeMemory(IntPtr pointer);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_getClientVariableAsInt(ulong serverConnectionHandlerID, ushort clientID, ushort flag, ref int result);
	[DllImport("ts3client_win32")]
	private static extern uint ts3client_stopConnection(ulong serverConnectionHandlerID, IntPtr quitMessage);


	/// <summary>
	/// Holds only the result of the last self-variable update made in TeamSpeakUpdate; nothing
	/// reads it here.
	/// </summary>
	private uint error;
	/// <summary>
	/// Recomputed every TeamSpeakUpdate from ForceTalk, the push-to-talk button and the options.
	/// </summary>
	private bool shouldTalk;
	/// <summary>
	/// Handle returned by ts3client_spawnNewServerConnectionHandler, passed to every per-connection
	/// call until teardown destroys it.
	/// </summary>
	private ulong connectionHandlerID;
	/// <summary>
	/// Local client ID on the voice server, filled by ts3client_getClientID once hasSetupClientID
	/// becomes true.
	/// </summary>
	public ushort clientID;
	/// <summary>
	/// False after start, channel creation or a channel move, so the next TeamSpeakUpdate re-reads
	/// clientID before doing any channel work.
	/// </summary>
	private bool hasSetupClientID;
	/// <summary>
	/// Ensures the first-time voice chat setup check in Update runs once, after the options file
	/// has loaded.
	/// </summary>
	private bool checkedIfVoiceChatFirstTimeSetupCompleted;
	/// <summary>
	/// Known channels keyed by ID; refreshed every 5 seconds only while MyChannel is null, and
	/// searched by name to find the room's channel.
	/// </summary>
	private List<ChannelInfo> AllChannels = new List<ChannelInfo>();
	/// <summary>
	/// Clients seen in MyChannel's client list, each with a Lifetime used for the mute grace
	/// period.
	/// </summary>
	private List<ClientInfo> AllVisibleClients = new List<ClientInfo>();
	/// <summary>
	/// The three timers below throttle refreshes in TeamSpeakUpdate to once every 5 seconds each.
	/// </summary>
	private float LastChannelListGetTime;
	/// <summary>
	/// Shared by TeamSpeakNotStartedUpdate and the channel creation in TeamSpeakUpdate, so both
	/// respect one 20-second throttle.
	/// </summary>
	private float LastChannelCreateTime;
	private float LastMyChannelUpdateTime;
	private float LastDeviceUpdateTime;
	/// <summary>
	/// ANSI empty string allocated at startup and passed where the library takes an empty mode or
	/// password string.
	/// </summary>
	private IntPtr blankString;
	/// <summary>
	/// Channel the local client was successfully moved into; null means not in the room's channel
	/// yet, which silences talk and drops playback volume.
	/// </summary>
	private ChannelInfo MyChannel;
	public List<CaptureDeviceInfo> AllCaptureDevices = new List<CaptureDeviceInfo>();
	/// <summary>
	/// Empty means no capture device is open, "DEFAULT" means the default device was opened, and
	/// any other value is the ID of the selected device.
	/// </summary>
	private string currentCaptureDeviceID = string.Empty;


	/// <summary>
	/// Identity string sent with ts3client_startConnection; loaded from, or created and saved to,
	/// an option keyed by the server IP.
	/// </summary>
	public string IdentityString = string.Empty;

	public PLVoiceChatManager()
	{
	}

	/// <summary>
	/// Reports true only after startConnection has been attempted; before that, and after teardown,
	/// callers such as MuteClient do nothing.
	/// </summary>
	public bool GetIsFullyStarted()
	{
		return TS_IsFullyStarted;
	}

	/// <summary>
	/// Publishes this component as the static Instance; if several are awakened, the last one wins.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	private void Client_onConnectStatusChangeEvent(ulong serverConnectionHandlerID, int newStatus, uint errorNumber)
	{
	}

	/// <summary>
	/// Callback registered with the library at init: marks every player whose TS_ClientID matches
	/// as talking when status is 1, and not talking for any other status.
	/// </summary>
	private void Client_onTalkStatusChangeEvent(ulong serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID)
	{
		if (PLServer.Instance != null)
		{
			foreach (PLPlayer a in PLServer.Instance.AllPlayers)
			{
				if (a != null && a.TS_ClientID == clientID)
				{
					a.TS_IsTalking = (status == 1);
				}
			}
		}
	}

	/// <summary>
	/// Asks the server to mute one client. The native call takes a zero-terminated array of 16-bit
	/// client IDs, so a 4-byte buffer holds the ID followed by a zero terminator.
	/// </summary>
	public void MuteClient(ushort clientID)
	{
		if (TS_IsFullyStarted)
		{
			// Bytes 0 and 1 are the ID in machine byte order; for ID 5 on a little-endian machine
			// the buffer becomes 05 00 00 00.
			IntPtr clientIDArray = Marshal.AllocHGlobal(4);
			Marshal.WriteByte(clientIDArray, BitConverter.GetBytes(clientID)[0]);
			Marshal.WriteByte(clientIDArray, 1, BitConverter.GetBytes(clientID)[1]);
			// The zero 16-bit value ends the list, so exactly one client is affected.
			Marshal.WriteInt16(clientIDArray, 2, 0);
			uint result = PLVoiceChatManager.ts3client_requestMuteClients(connectionHandlerID, clientIDArray, IntPtr.Zero);
			Debug.Log("ts3client_requestMuteClients: " + result);
		}
	}

	/// <summary>
	/// Same one-entry zero-terminated ID array as MuteClient, sent to the unmute request instead.
	/// </summary>
	public void UnmuteClient(ushort clientID)
	{
		if (TS_IsFullyStarted)
		{
			IntPtr clientIDArray = Marshal.AllocHGlobal(4);
			Marshal.WriteByte(clientIDArray, BitConverter.GetBytes(clientID)[0]);
			Marshal.WriteByte(clientIDArray, 1, BitConverter.GetBytes(clientID)[1]);
			Marshal.WriteInt16(clientIDArray, 2, 0);
			uint result = PLVoiceChatManager.ts3client_requestUnmuteClients(connectionHandlerID, clientIDArray, IntPtr.Zero);
			Debug.Log("ts3client_requestUnmuteClients: " + result);
		}
	}

	/// <summary>
	/// Runs for the whole play session, one pass per frame, and owns every start and stop of the
	/// voice connection. Starting yields several times before TS_IsFullyStarted is set, so other
	/// methods see a partly started client during that time.
	/// </summary>
	private IEnumerator ControlledTeamSpeakStart()
	{
		// The initial second delays the first check after the coroutine is launched.
		yield return new WaitForSeconds(1f);
		string currentVCSIP = string.Empty;
		while (UnityEngine.Application.isPlaying)
		{
			// Desired state comes from the VoiceChatEnabled option, and the server from the
			// current PhotonRegion; if no server is found for the region, the frame passes with no
			// change.
			bool shouldBeStarted = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VoiceChatEnabled") == 1;
			VoiceChatServer vcs = PLNetworkManager.Instance.GetVCSForRegion(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PhotonRegion"));
			if (vcs != null)
			{
				// A transition happens when running differs from desired, or when running but the
				// server IP changed or a restart was flagged.
				if (TS_IsStarted != shouldBeStarted || (TS_IsStarted && (vcs.IP != currentVCSIP || vcs.NeedsRestart)))
				{
					if (TS_IsStarted)
					{
						// A server change is handled as a stop this frame. On the next frame
						// TS_IsStarted is false while the option still says enabled, so the start
						// branch connects to the new IP.
						if (vcs.IP != currentVCSIP || vcs.NeedsRestart)
						{
							Debug.Log("VCS Restart");
							vcs.NeedsRestart = false;
							shouldBeStarted = false;
						}
					}
					// Set before any yield, so TS_IsStarted reflects the target state even while
					// startup is still waiting.
					TS_IsStarted = shouldBeStarted;
					if (shouldBeStarted)
					{
						// During this wait and the two below, TS_IsFullyStarted is still false, so
						// TeamSpeakUpdate, MuteClient and UnmuteClient stay inactive.
						yield return new WaitForSeconds(0.5f);
						IntPtr libVersionPtr;
						PLVoiceChatManager.ts3client_getClientLibVersion(out libVersionPtr);
						string libVersion = Marshal.PtrToStringAnsi(libVersionPtr);
						ClientUIFunctions clientUIFunctions;
						clientUIFunctions = default(ClientUIFunctions);
						clientUIFunctions.m_onConnectStatusChangeEvent = new onConnectStatusChangeEvent(this.Client_onConnectStatusChangeEvent);
						clientUIFunctions.m_onTalkStatusChangeEvent = new onTalkStatusChangeEvent(this.Client_onTalkStatusChangeEvent);
						PLVoiceChatManager.ts3client_setLogVerbosity(4);
						// The callback struct is copied into unmanaged memory so that
						// initClientLib can read the two delegates as function pointers.
						IntPtr functionsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(clientUIFunctions));
						string resourcesFolder = string.Empty;
						// The resources folder is the game's data folder under the current working
						// directory.
						resourcesFolder = Directory.GetCurrentDirectory() + "\\PULSAR_LostColony_Data\\";
						Debug.Log("resourcesFolder: " + resourcesFolder);
						IntPtr resourcesString = Marshal.StringToHGlobalAnsi(resourcesFolder);
						blankString = Marshal.StringToHGlobalAnsi(string.Empty);
						Marshal.StructureToPtr(clientUIFunctions, functionsPtr, false);
						uint result = PLVoiceChatManager.ts3client_initClientLib(functionsPtr, IntPtr.Zero, 1, IntPtr.Zero, resourcesString);
						IntPtr connectionHandler;
						// Port 0 is passed to the spawn call, and the returned pointer value
						// becomes the connection handler ID used everywhere else.
						result = PLVoiceChatManager.ts3client_spawnNewServerConnectionHandler(0, out connectionHandler);
						connectionHandlerID = (ulong)connectionHandler.ToInt64();
						// Capture devices are listed and opened only after this wait, once the
						// handler exists, because opening needs connectionHandlerID.
						yield return new WaitForSeconds(1f);
						UpdateCaptureDeviceList();
						OpenCorrectCaptureDevice();
						IntPtr defaultPlaybackMode;
						result = PLVoiceChatManager.ts3client_getDefaultPlayBackMode(out defaultPlaybackMode);
						string defaultPlaybackModeName = Marshal.PtrToStringAnsi(defaultPlaybackMode);
						IntPtr defaultPlaybackDevice;
						result = PLVoiceChatManager.ts3client_getDefaultPlaybackDevice(defaultPlaybackMode, out defaultPlaybackDevice);
						// Playback is opened with the empty mode string and a null device pointer.
						result = PLVoiceChatManager.ts3client_openPlaybackDevice(connectionHandlerID, blankString, IntPtr.Zero);
						string targetServerIP = vcs.IP;
						// The option key is TS_Identity_ followed by the server IP, so each voice
						// server gets its own identity, created once and reused on later starts.
						string identityOptionName = "TS_Identity_" + targetServerIP;
						if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue(identityOptionName) == string.Empty)
						{
							IntPtr identity;
							result = PLVoiceChatManager.ts3client_createIdentity(out identity);
							Debug.Log("ts3client_createIdentity: " + result);
							IdentityString = Marshal.PtrToStringAnsi(identity);
							PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue(identityOptionName, IdentityString);
						}
						else
						{
							IdentityString = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue(identityOptionName);
						}
						// The connection uses the fixed port 9987 and a random numeric nickname
						// from 0 to 99,999,999.
						yield return new WaitForSeconds(1f);
						try
						{
							// An exception thrown by this call is only logged; startup still
							// continues and marks itself fully started.
							result = PLVoiceChatManager.ts3client_startConnection(connectionHandlerID, Marshal.StringToHGlobalAnsi(IdentityString), Marshal.StringToHGlobalAnsi(targetServerIP), 9987u, Marshal.StringToHGlobalAnsi(UnityEngine.Random.Range(0, 100000000).ToString()), IntPtr.Zero, blankString, Marshal.StringToHGlobalAnsi("secret"));
							Debug.Log("ts3client_startConnection: " + result);
						}
						catch
						{ 
							Debug.Log("ts3client_startConnection Exception");
						}
						// Remembering the IP lets the transition check detect a later change of
						// server for the region.
						currentVCSIP = targetServerIP;
						TS_IsFullyStarted = true;
						// Clearing these makes TeamSpeakUpdate fetch the new client ID and search
						// for the room's channel from scratch.
						hasSetupClientID = false;
						MyChannel = null;
					}
					// Teardown runs for a disabled option and for the restart case. The order is
					// close capture, stop connection, destroy the handler, then destroy the
					// library.
					if (!shouldBeStarted)
					{
						TS_IsFullyStarted = false;
						ClosePreviousCaptureDevice();
						currentCaptureDeviceID = string.Empty;
						PLVoiceChatManager.ts3client_stopConnection(connectionHandlerID, Marshal.StringToHGlobalAnsi("leaving"));
						PLVoiceChatManager.ts3client_destroyServerConnectionHandler(connectionHandlerID);
						PLVoiceChatManager.ts3client_destroyClientLib();
						Debug.Log("ts3client_stopConnection");
					}
				}
				else if (TS_IsFullyStarted)
				{
					// Only reached on frames with no transition, so TeamSpeakUpdate never runs
					// during the frame that starts or stops the client.
					TeamSpeakUpdate();
				}
				// Also runs on the frame teardown happened, since TS_IsStarted is already false by
				// then.
				if (!TS_IsStarted)
				{
					TeamSpeakNotStartedUpdate();
				}
			}
			// Waiting for end of frame makes each loop pass one frame long.
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	/// <summary>
	/// While local voice chat is off, a master client in an online room sends the CreateTSRoom RPC
	/// at most every 20 seconds. It goes to the first other player whose TS client ID is valid.
	/// </summary>
	private void TeamSpeakNotStartedUpdate()
	{
		if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null && !PhotonNetwork.offlineMode && PLNetworkManager.Instance.LocalPlayer != null)
		{
			if (Time.time - LastChannelCreateTime > 20f)
			{
				// The loop breaks after the first qualifying player, so each 20-second window
				// sends one RPC at most.
				foreach (PLPlayer a in PLServer.Instance.AllPlayers)
				{
					if (a != null && a.GetPhotonPlayer() != null && a.TS_ValidClientID && a != PLNetworkManager.Instance.LocalPlayer)
					{
						LastChannelCreateTime = Time.time;
						Debug.Log("RPC(CreateTSRoom)");
						PLServer.Instance.photonView.RPC("CreateTSRoom", a.GetPhotonPlayer(), new object[0]);
						break;
					}
				}
			}
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Region "eu" gives "eu - ", which starts the channel name built in GetVoiceChatChannelName.
	/// </summary>
	private string GetCurrentRegionPrefix()
	{
		return PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PhotonRegion") + " - ";
	}

	/// <summary>
	/// Advances the manager's and every visible client's Lifetime, runs the first-time setup check
	/// once, and launches the control coroutine once Lifetime passes 0.1 seconds.
	/// </summary>
	private void Update()
	{
		this.Lifetime += Time.deltaTime;
		// Per-client Lifetime counts seconds since that client was added to AllVisibleClients; it
		// drives the 6-second mute grace in TeamSpeakUpdate.
		foreach (PLVoiceChatManager.ClientInfo clientInfo in this.AllVisibleClients)
		{
			if (clientInfo != null)
			{
				clientInfo.Lifetime += Time.deltaTime;
			}
		}
		// Waits until the options have loaded from file, so a saved completion flag is not
		// mistaken for a missing one.
		if (!this.checkedIfVoiceChatFirstTimeSetupCompleted && PLXMLOptionsIO.Instance != null && PLXMLOptionsIO.Instance.HasLoadedFromFile)
		{
			bool setupCompleted = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("VoiceChatFirstTimeSetupCompleted") == 1;
			if (!setupCompleted)
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLVoiceChatActivationMenu());
			}
			// Writing 1 unconditionally means the activation menu is only added when the loaded
			// options did not already hold 1.
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("VoiceChatFirstTimeSetupCompleted", "1");
			this.checkedIfVoiceChatFirstTimeSetupCompleted = true;
		}
		// startedTS guards the launch, so only one control coroutine ever runs.
		if (!this.startedTS && this.Lifetime > 0.1f)
		{
			this.startedTS = true;
			base.StartCoroutine(this.ControlledTeamSpeakStart());
		}
	}

	/// <summary>
	/// Rebuilds AllCaptureDevices from the library's list for the default capture mode; on any
	/// failure the list stays empty.
	/// </summary>
	private void UpdateCaptureDeviceList()
	{
		this.AllCaptureDevices.Clear();
		IntPtr deviceList;
		// The fetched mode pointer is stored in defaultCaptureMode and reused by
		// OpenCorrectCaptureDevice.
		uint result = PLVoiceChatManager.ts3client_getDefaultCaptureMode(out this.defaultCaptureMode);
		if (result != 0u)
		{
			return;
		}
		result = PLVoiceChatManager.ts3client_getCaptureDeviceList(this.defaultCaptureMode, out deviceList);
		if (result == 0u)
		{
			int index = 0;
			IntPtr deviceEntry;
			// The list is an array of pointers ending at a zero pointer. Each entry points to two
			// pointers, the device name followed by its ID.
			do
			{
				// Entries sit IntPtr.Size apart, so with 8-byte pointers entry 2 is read at offset
				// 16.
				deviceEntry = Marshal.ReadIntPtr(deviceList, index * IntPtr.Size);
				if (deviceEntry != IntPtr.Zero)
				{
					// The name is at offset 0 and the ID at one pointer size in; both strings are
					// copied into managed strings before their native memory is freed.
					IntPtr namePtr = Marshal.ReadIntPtr(deviceEntry, 0);
					IntPtr idPtr = Marshal.ReadIntPtr(deviceEntry, IntPtr.Size);
					string name = Marshal.PtrToStringAnsi(namePtr);
					string id = Marshal.PtrToStringAnsi(idPtr);
					PLVoiceChatManager.CaptureDeviceInfo captureDeviceInfo = new PLVoiceChatManager.CaptureDeviceInfo();
					captureDeviceInfo.Name = name;
					captureDeviceInfo.ID = id;
					this.AllCaptureDevices.Add(captureDeviceInfo);
					PLVoiceChatManager.ts3client_freeMemory(namePtr);
					PLVoiceChatManager.ts3client_freeMemory(idPtr);
					PLVoiceChatManager.ts3client_freeMemory(deviceEntry);
				}
				index++;
			}
			while (deviceEntry != IntPtr.Zero);
			// The outer array is freed last, after all of its entries have been read and freed.
			PLVoiceChatManager.ts3client_freeMemory(deviceList);
		}
	}

	/// <summary>
	/// Closes capture only when currentCaptureDeviceID shows something was opened; the caller
	/// resets or replaces the ID afterwards.
	/// </summary>
	private void ClosePreviousCaptureDevice()
	{
		if (this.currentCaptureDeviceID != string.Empty)
		{
			PLVoiceChatManager.ts3client_closeCaptureDevice(this.connectionHandlerID);
		}
	}

	/// <summary>
	/// Opens the capture device chosen by the CaptureDeviceIndex option and reopens only when the
	/// choice differs from currentCaptureDeviceID. This lets the 5-second refresh call it
	/// repeatedly without restarting capture.
	/// </summary>
	private void OpenCorrectCaptureDevice()
	{
		int deviceIndex = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("CaptureDeviceIndex");
		uint result = 0u;
		// Index 0 selects the library default. Any other value is one-based into
		// AllCaptureDevices, so index 2 opens AllCaptureDevices[1].
		if (deviceIndex == 0)
		{
			// The "DEFAULT" marker keeps the default device from being reopened on every refresh.
			if (this.currentCaptureDeviceID != "DEFAULT")
			{
				this.ClosePreviousCaptureDevice();
				this.currentCaptureDeviceID = "DEFAULT";
				result = PLVoiceChatManager.ts3client_getDefaultCaptureMode(out this.defaultCaptureMode);
				string modeName = Marshal.PtrToStringAnsi(this.defaultCaptureMode);
				Debug.Log("ts3client_getDefaultCaptureMode: " + result + "    defaultCaptureMode: " + modeName);
				IntPtr defaultDevice;
				result = PLVoiceChatManager.ts3client_getDefaultCaptureDevice(this.defaultCaptureMode, out defaultDevice);
				Debug.Log("ts3client_getDefaultCaptureDevice: " + result);
				result = PLVoiceChatManager.ts3client_openCaptureDevice(this.connectionHandlerID, this.blankString, IntPtr.Zero);
				Debug.Log("ts3client_openCaptureDevice: " + result);
			}
		}
		else if (this.AllCaptureDevices.Count > deviceIndex - 1)
		{
			// With 3 devices, index 3 passes the count check (3 > 2) and picks entry 2, while
			// index 4 fails it (3 > 3) and nothing changes.
			PLVoiceChatManager.CaptureDeviceInfo captureDeviceInfo = this.AllCaptureDevices[deviceIndex - 1];
			if (captureDeviceInfo != null && this.currentCaptureDeviceID != captureDeviceInfo.ID)
			{
				this.ClosePreviousCaptureDevice();
				this.currentCaptureDeviceID = captureDeviceInfo.ID;
				result = PLVoiceChatManager.ts3client_getDefaultCaptureMode(out this.defaultCaptureMode);
				if (result == 0u)
				{
					result = PLVoiceChatManager.ts3client_openCaptureDevice(this.connectionHandlerID, this.defaultCaptureMode, Marshal.StringToHGlobalAnsi(this.AllCaptureDevices[deviceIndex - 1].ID));
					Debug.Log("ts3client_openCaptureDevice: " + result);
				}
			}
		}
	}

	/// <summary>
	/// Queues a new top-level channel named for the current room, but only while the local client
	/// has no channel. If setting the name fails, the other variables and the flush are skipped.
	/// </summary>
	public void CreateTSRoom()
	{
		if (this.MyChannel == null)
		{
			IntPtr channelName = Marshal.StringToHGlobalAnsi(this.GetVoiceChatChannelName());
			// Channel ID 0 addresses the channel being built; every variable is set on it before
			// flushChannelCreation sends it with parent 0.
			uint num = PLVoiceChatManager.ts3client_setChannelVariableAsString(this.connectionHandlerID, 0uL, 0, channelName);
			if (num == 0u)
			{
				uint result = PLVoiceChatManager.ts3client_setChannelVariableAsString(this.connectionHandlerID, 0uL, 1, Marshal.StringToHGlobalAnsi("topic"));
				this.HandleError(result, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 1");
				uint result2 = PLVoiceChatManager.ts3client_setChannelVariableAsString(this.connectionHandlerID, 0uL, 2, Marshal.StringToHGlobalAnsi("desc"));
				this.HandleError(result2, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 2");
				uint result3 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 4, 4);
				this.HandleError(result3, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 4");
				uint result4 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 5, 7);
				this.HandleError(result4, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 5");
				uint result5 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 6, 5);
				this.HandleError(result5, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 6");
				uint result6 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 7, 5);
				this.HandleError(result6, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 7");
				uint result7 = PLVoiceChatManager.ts3client_setChannelVariableAsUInt64(this.connectionHandlerID, 0uL, 8, 0uL);
				this.HandleError(result7, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 8");
				uint result8 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 9, 0);
				this.HandleError(result8, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 9");
				uint result9 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 10, 0);
				this.HandleError(result9, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 10");
				uint result10 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 11, 0);
				this.HandleError(result10, "CreateTSRoom.setChannelVariableAsString(connectionHandlerID, 0, 11");
				num = PLVoiceChatManager.ts3client_flushChannelCreation(this.connectionHandlerID, 0uL, IntPtr.Zero);
				Debug.Log("ts3client_flushChannelCreation: " + num);
				// Forces a fresh client ID read, so the next TeamSpeakUpdate waits a frame before
				// searching for the new channel.
				this.hasSetupClientID = false;
			}
			else
			{
				Debug.Log("CreateTSRoom.ts3client_setChannelVariableAsString(connectionHandlerID, 0, 0" + num);
			}
		}
	}

	/// <summary>
	/// Logs non-zero results only, with a month-day-hour-minute-second stamp, the caller's label
	/// and the code.
	/// </summary>
	private void HandleError(uint result, string id = "")
	{
		if (result != 0u)
		{
			Debug.Log("TSError: " + DateTime.Now.ToString("MMddHHmmss") + "        " + id + "     " + result);
		}
	}

	/// <summary>
	/// Both strings are copied to unmanaged ANSI memory for the call and freed right after; the
	/// library's result code is returned.
	/// </summary>
	private uint SetPreProcessorConfigString(string ident, string value)
	{
		IntPtr identPtr = Marshal.StringToHGlobalAnsi(ident);
		IntPtr valuePtr = Marshal.StringToHGlobalAnsi(value);
		uint result = PLVoiceChatManager.ts3client_setPreProcessorConfigValue(this.connectionHandlerID, identPtr, valuePtr);
		Marshal.FreeHGlobal(identPtr);
		Marshal.FreeHGlobal(valuePtr);
		return result;
	}

	private uint SetPlaybackConfigString(string ident, string value)
	{
		IntPtr identPtr = Marshal.StringToHGlobalAnsi(ident);
		IntPtr valuePtr = Marshal.StringToHGlobalAnsi(value);
		uint result = PLVoiceChatManager.ts3client_setPlaybackConfigValue(this.connectionHandlerID, identPtr, valuePtr);
		Marshal.FreeHGlobal(identPtr);
		Marshal.FreeHGlobal(valuePtr);
		return result;
	}

	/// <summary>
	/// Region "eu", version string "v" and room "R" give "[eu - vR]"; every client in the same room
	/// and region builds the same name, so they meet in one channel.
	/// </summary>
	private string GetVoiceChatChannelName()
	{
		return ("[" + GetCurrentRegionPrefix() + PLNetworkManager.Instance.VersionString + PhotonNetwork.room.name + "]").Normalize();
	}

	/// <summary>
	/// Runs every frame once the client is fully started. It pushes talk, voice-activation and
	/// volume settings, fetches the client ID, joins or creates the room's channel, and refreshes
	/// devices, channel members and channels every 5 seconds.
	/// </summary>
	private void TeamSpeakUpdate()
	{
		// ForceTalk turns off voice activation and overrides a disabled microphone.
		bool voiceActivation = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PushToTalkEnabled") != 1 && !this.ForceTalk;
		bool microphoneDisabled = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("MicrophoneEnabled") != 1 && !this.ForceTalk;
		// With push-to-talk enabled, the button up and the mic on, voiceActivation is false and
		// shouldTalk is false. With push-to-talk off, shouldTalk is true and voice activation
		// gates the sound.
		this.shouldTalk = (this.ForceTalk || PLInput.Instance.GetButton(PLInput.EInputActionName.push_to_talk) || voiceActivation);
		// No channel means no talking at all, whatever the input or options say.
		if (microphoneDisabled || this.MyChannel == null)
		{
			this.shouldTalk = false;
			voiceActivation = false;
		}
		// Self variable 10 is set to 1 when not talking and 0 when talking; the change is queued
		// and then flushed each frame.
		this.error = PLVoiceChatManager.ts3client_setClientSelfVariableAsInt(this.connectionHandlerID, 10u, (!this.shouldTalk) ? 1 : 0);
		PLVoiceChatManager.ts3client_flushClientSelfUpdates(this.connectionHandlerID, IntPtr.Zero);
		this.SetPreProcessorConfigString("vad", (!voiceActivation) ? "false" : "true");
		// VADLevel 0.75 gives (0.75 - 0.5) * 100 = 25, sent as "25"; 0.5 gives "0".
		string vadLevel = Mathf.RoundToInt((PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VADLevel") - 0.5f) * 100f).ToString();
		this.SetPreProcessorConfigString("voiceactivation_level", vadLevel);
		// VolumeVoice 0 gives -40.0, 0.8 gives 0.0 and 1 gives 10.0. It is held at -40 while
		// outside a channel.
		float playbackVolume = -40f + PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeVoice") * 50f;
		if (this.MyChannel == null)
		{
			playbackVolume = -40f;
		}
		uint result = this.SetPlaybackConfigString("volume_modifier", playbackVolume.ToString("0.0"));
		// Repeats every frame until the ID is read successfully; nothing below runs without a
		// valid clientID.
		if (!this.hasSetupClientID && this.GetIsFullyStarted())
		{
			result = PLVoiceChatManager.ts3client_getClientID(this.connectionHandlerID, ref this.clientID);
			if (result == 0u)
			{
				this.hasSetupClientID = true;
			}
		}
		if (this.hasSetupClientID)
		{
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
			{
				PLVoiceChatManager.ChannelInfo targetChannel = null;
				// Matches by exact name against AllChannels, which only refreshes while MyChannel
				// is null.
				string voiceChatChannelName = this.GetVoiceChatChannelName();
				foreach (PLVoiceChatManager.ChannelInfo channel in this.AllChannels)
				{
					if (channel != null && channel.Name == voiceChatChannelName)
					{
						targetChannel = channel;
						break;
					}
				}
				// Only the master client creates the channel, and at most once per 20 seconds,
				// sharing the throttle with TeamSpeakNotStartedUpdate.
				if (targetChannel == null && PhotonNetwork.isMasterClient && Time.time - this.LastChannelCreateTime > 20f)
				{
					this.LastChannelCreateTime = Time.time;
					uint result4 = PLVoiceChatManager.ts3client_setChannelVariableAsString(this.connectionHandlerID, 0uL, 0, Marshal.StringToHGlobalAnsi(voiceChatChannelName));
					this.HandleError(result4, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 0");
					uint result5 = PLVoiceChatManager.ts3client_setChannelVariableAsString(this.connectionHandlerID, 0uL, 1, Marshal.StringToHGlobalAnsi("topic"));
					this.HandleError(result5, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 1");
					uint result6 = PLVoiceChatManager.ts3client_setChannelVariableAsString(this.connectionHandlerID, 0uL, 2, Marshal.StringToHGlobalAnsi("desc"));
					this.HandleError(result6, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 2");
					uint result7 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 4, 4);
					this.HandleError(result7, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 4");
					uint result8 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 5, 7);
					this.HandleError(result8, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 5");
					uint result9 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 6, 5);
					this.HandleError(result9, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 6");
					uint result10 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 7, 5);
					this.HandleError(result10, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 7");
					uint result11 = PLVoiceChatManager.ts3client_setChannelVariableAsUInt64(this.connectionHandlerID, 0uL, 8, 0uL);
					this.HandleError(result11, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 8");
					uint result12 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 9, 0);
					this.HandleError(result12, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 9");
					uint result13 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 10, 0);
					this.HandleError(result13, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 10");
					uint result14 = PLVoiceChatManager.ts3client_setChannelVariableAsInt(this.connectionHandlerID, 0uL, 11, 0);
					this.HandleError(result14, "TeamSpeakUpdate (create room): setChannelVariableAsInt(connectionHandlerID, 0, 11");
					result = PLVoiceChatManager.ts3client_flushChannelCreation(this.connectionHandlerID, 0uL, IntPtr.Zero);
					// Clearing the flag delays the move until the client ID is read again on a
					// later frame.
					this.hasSetupClientID = false;
				}
				// A failed move leaves MyChannel unchanged, so the move is retried on the next
				// frame.
				if (targetChannel != this.MyChannel)
				{
					if (targetChannel != null)
					{
						result = PLVoiceChatManager.ts3client_requestClientMove(this.connectionHandlerID, this.clientID, targetChannel.ID, Marshal.StringToHGlobalAnsi(string.Empty), IntPtr.Zero);
						if (result == 0u)
						{
							this.MyChannel = targetChannel;
							this.hasSetupClientID = false;
						}
					}
					else
					{
						this.MyChannel = null;
					}
				}
			}
			else
			{
				// Outside an online Photon room the client counts as having no channel, which
				// silences talk and lowers volume.
				this.MyChannel = null;
			}
		}
		// Re-lists capture devices and reapplies the selected one every 5 seconds, picking up
		// devices that were plugged in or removed.
		if (Time.time - this.LastDeviceUpdateTime > 5f)
		{
			this.LastDeviceUpdateTime = Time.time;
			this.UpdateCaptureDeviceList();
			this.OpenCorrectCaptureDevice();
		}
		// Refreshes the members of MyChannel every 5 seconds, mutes unknown ones and copies mute
		// state onto players.
		if (Time.time - this.LastMyChannelUpdateTime > 5f && this.MyChannel != null)
		{
			this.LastMyChannelUpdateTime = Time.time;
			if (PLServer.Instance != null)
			{
				IntPtr clientList;
				result = PLVoiceChatManager.ts3client_getChannelClientList(this.connectionHandlerID, this.MyChannel.ID, out clientList);
				List<PLVoiceChatManager.ClientInfo> currentClients = new List<PLVoiceChatManager.ClientInfo>();
				List<PLVoiceChatManager.ClientInfo> removedClients = new List<PLVoiceChatManager.ClientInfo>();
				if (result == 0u)
				{
					// Client IDs are 16-bit values ending at a zero; memory holding 3, 7, 0 gives
					// two clients, IDs 3 and 7.
					int clientCount = PLVoiceChatManager.CountIntPtrArray16(clientList);
					for (int i = 0; i < clientCount; i++)
					{
						ushort id = (ushort)Marshal.ReadInt16(clientList, i * 2);
						PLVoiceChatManager.ClientInfo visibleClient = this.GetOrCreateClientInfoForID(id);
						currentClients.Add(visibleClient);
					}
					PLVoiceChatManager.ts3client_freeMemory(clientList);
				}
				// Removal is collected first and applied in a second loop because removing from a
				// List while enumerating it throws.
				foreach (PLVoiceChatManager.ClientInfo client in this.AllVisibleClients)
				{
					if (!currentClients.Contains(client))
					{
						removedClients.Add(client);
					}
				}
				foreach (PLVoiceChatManager.ClientInfo removedClient in removedClients)
				{
					this.AllVisibleClients.Remove(removedClient);
				}
				// A visible client matched to no player's TS_ClientID, and seen for more than 6
				// seconds, is muted unless it is the local client; the grace gives players time to
				// register their ID.
				foreach (PLVoiceChatManager.ClientInfo clientInfo in this.AllVisibleClients)
				{
					bool isKnownPlayer = false;
					foreach (PLPlayer player in PLServer.Instance.AllPlayers)
					{
						if (player != null && player.TS_ValidClientID && player.TS_ClientID == clientInfo.ID)
						{
							isKnownPlayer = true;
						}
					}
					if (!isKnownPlayer && clientInfo.Lifetime > 6f)
					{
						if (clientInfo.ID != this.clientID)
						{
							// Client variable 16 is read as the mute state: 0 triggers MuteClient,
							// and non-zero counts as muted.
							int isMuted = 0;
							result = PLVoiceChatManager.ts3client_getClientVariableAsInt(this.connectionHandlerID, clientInfo.ID, 16, ref isMuted);
							if (result == 0u && isMuted == 0)
							{
								this.MuteClient(clientInfo.ID);
							}
						}
					}
				}
				// Copies each known player's mute state from the library, updating only when the
				// read succeeds.
				foreach (PLPlayer player in PLServer.Instance.AllPlayers)
				{
					if (player != null && player.TS_ValidClientID)
					{
						int isMuted = 0;
						result = PLVoiceChatManager.ts3client_getClientVariableAsInt(this.connectionHandlerID, player.TS_ClientID, 16, ref isMuted);
						if (result == 0u)
						{
							player.TS_IsMuted = (isMuted != 0);
						}
					}
				}
			}
		}
		// Channel list refreshes only while the client has no channel, so AllChannels is frozen
		// once a channel has been joined.
		if (Time.time - this.LastChannelListGetTime > 5f && this.MyChannel == null)
		{
			this.LastChannelListGetTime = Time.time;
			IntPtr channelList;
			result = PLVoiceChatManager.ts3client_getChannelList(this.connectionHandlerID, out channelList);
			List<PLVoiceChatManager.ChannelInfo> currentChannels = new List<PLVoiceChatManager.ChannelInfo>();
			List<PLVoiceChatManager.ChannelInfo> removedChannels = new List<PLVoiceChatManager.ChannelInfo>();
			if (result == 0u)
			{
				// Channel IDs are 64-bit values ending at a zero entry, read 8 bytes apart.
				int channelCount = PLVoiceChatManager.CountIntPtrArray64(channelList);
				for (int j = 0; j < channelCount; j++)
				{
					ulong channelID = (ulong)Marshal.ReadInt64(channelList, j * 8);
					PLVoiceChatManager.ChannelInfo channelInfo = this.GetOrCreateChannelInfoForID(channelID);
					currentChannels.Add(channelInfo);
					// Names are fetched only for entries still holding an empty name, so each
					// channel ID is named once and then cached.
					if (channelInfo.Name == string.Empty)
					{
						IntPtr channelName;
						result = PLVoiceChatManager.ts3client_getChannelVariableAsString(this.connectionHandlerID, channelID, 0, out channelName);
						if (result == 0u)
						{
							channelInfo.Name = Marshal.PtrToStringAnsi(channelName);
							PLVoiceChatManager.ts3client_freeMemory(channelName);
						}
					}
				}
				PLVoiceChatManager.ts3client_freeMemory(channelList);
			}
			// Channels missing from the latest list are pruned in a second pass, as with clients.
			foreach (PLVoiceChatManager.ChannelInfo existingChannel in this.AllChannels)
			{
				if (!currentChannels.Contains(existingChannel))
				{
					removedChannels.Add(existingChannel);
				}
			}
			foreach (PLVoiceChatManager.ChannelInfo removedChannel in removedChannels)
			{
				this.AllChannels.Remove(removedChannel);
			}
		}
	}

	/// <summary>
	/// When quitting while fully started, the connection is stopped, then the handler is destroyed,
	/// then the library; this is the same order the coroutine uses.
	/// </summary>
	private void OnApplicationQuit()
	{
		if (TS_IsFullyStarted)
		{
			PLVoiceChatManager.ts3client_stopConnection(connectionHandlerID, Marshal.StringToHGlobalAnsi("leaving"));
			PLVoiceChatManager.ts3client_destroyServerConnectionHandler(connectionHandlerID);
			PLVoiceChatManager.ts3client_destroyClientLib();
		}
	}

	/// <summary>
	/// Linear search by ID. A new entry is added with an empty name, which makes the channel-list
	/// refresh fetch its name.
	/// </summary>
	private PLVoiceChatManager.ChannelInfo GetOrCreateChannelInfoForID(ulong ID)
	{
		foreach (PLVoiceChatManager.ChannelInfo channelInfo in this.AllChannels)
		{
			if (channelInfo != null && channelInfo.ID == ID)
			{
				return channelInfo;
			}
		}
		PLVoiceChatManager.ChannelInfo newChannel = new PLVoiceChatManager.ChannelInfo();
		newChannel.ID = ID;
		newChannel.Name = string.Empty;
		this.AllChannels.Add(newChannel);
		return newChannel;
	}
	/// <summary>
	/// Linear search by ID. A new client starts at Lifetime 0, so the 6-second mute grace counts
	/// from first sight.
	/// </summary>
	private PLVoiceChatManager.ClientInfo GetOrCreateClientInfoForID(ushort ID)
	{
		foreach (PLVoiceChatManager.ClientInfo clientInfo in this.AllVisibleClients)
		{
			if (clientInfo != null && clientInfo.ID == ID)
			{
				return clientInfo;
			}
		}
		PLVoiceChatManager.ClientInfo newClient = new PLVoiceChatManager.ClientInfo();
		newClient.ID = ID;
		newClient.Lifetime = 0f;
		this.AllVisibleClients.Add(newClient);
		return newClient;
	}

	/// <summary>
	/// Reads a zero-terminated array of ANSI string pointers; a null array gives an empty result.
	/// </summary>
	public static string[] PtrToStringArray(IntPtr stringArray)
	{
		if (stringArray == IntPtr.Zero)
		{
			return new string[0];
		}
		int count = PLVoiceChatManager.CountStrings(stringArray);
		return PtrToStringArray(count, stringArray);
	}

	/// <summary>
	/// Counts 16-bit values up to the first zero, and returns 0 for a null pointer.
	/// </summary>
	private static int CountIntPtrArray16(IntPtr stringArray)
	{
		int num = 0;
		if (stringArray != IntPtr.Zero)
		{
			num = 0;
			while (Marshal.ReadInt16(stringArray, num * 2) != 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Counts 64-bit values up to the first zero, and returns 0 for a null pointer.
	/// </summary>
	private static int CountIntPtrArray64(IntPtr stringArray)
	{
		int num = 0;
		if (stringArray != IntPtr.Zero)
		{
			num = 0;
			while (Marshal.ReadInt64(stringArray, num * 8) != 0L)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// No null check here; PtrToStringArray checks for a null array before calling.
	/// </summary>
	private static int CountStrings(IntPtr stringArray)
	{
		int num = 0;
		while (Marshal.ReadIntPtr(stringArray, num * IntPtr.Size) != IntPtr.Zero)
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// A negative count throws. A null array with count 2 returns {null, null}; otherwise each
	/// pointer becomes a string, or null where the pointer is zero.
	/// </summary>
	public static string[] PtrToStringArray(int count, IntPtr stringArray)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count", "< 0");
		}
		if (stringArray == IntPtr.Zero)
		{
			return new string[count];
		}
		string[] array = new string[count];
		for (int i = 0; i < count; i++)
		{
			IntPtr p = Marshal.ReadIntPtr(stringArray, i * IntPtr.Size);
			array[i] = PLVoiceChatManager.PtrToString(p);
		}
		return array;
	}

	public static string PtrToString(IntPtr p)
	{
		if (p == IntPtr.Zero)
		{
			return null;
		}
		return Marshal.PtrToStringAnsi(p);
	}

	/// <summary>
	/// Set in Awake.
	/// </summary>
	public static PLVoiceChatManager Instance;
	/// <summary>
	/// Mode pointer from ts3client_getDefaultCaptureMode, shared by device listing and device
	/// opening.
	/// </summary>
	private IntPtr defaultCaptureMode;
	/// <summary>
	/// Target state set at the start of each transition; TS_IsFullyStarted turns true only after
	/// the connection attempt.
	/// </summary>
	private bool TS_IsStarted;
	private bool TS_IsFullyStarted;
	/// <summary>
	/// Guards the single launch of ControlledTeamSpeakStart.
	/// </summary>
	private bool startedTS;
	private float Lifetime;
	/// <summary>
	/// Forces transmission regardless of push-to-talk, voice activation or the microphone option.
	/// </summary>
	[HideInInspector]
	public bool ForceTalk;

	/// <summary>
	/// Name stays empty until the channel-list refresh fetches it.
	/// </summary>
	private class ChannelInfo
	{
		public ulong ID;
		public string Name = string.Empty;
	}

	/// <summary>
	/// Lifetime is advanced in Update and read by the mute grace check.
	/// </summary>
	private class ClientInfo
	{
		public ushort ID;
		public float Lifetime;
	}

	/// <summary>
	/// Name and ID copied from the library's capture device list; ID is what opening a device uses.
	/// </summary>
	public class CaptureDeviceInfo
	{
		public string Name = string.Empty;
		public string ID = string.Empty;
	}
}
