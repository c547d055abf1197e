// Stand-in for the Photon Cloud (the regions' servers, rooms and remote players) and for PUN's
// network loop (the "PhotonMono" object): one local client, in process.
// Host-facing members:
//   Reset()                                   everything back to disconnected, nothing seeded
//   SeedRegion(CloudRegionCode region, int playersOnline, params (string name, int players)[] rooms)
//                                             playersOnline: the others connected to the region
//                                             (those in its rooms included); this client adds itself
//   JoinRoom(roomName, roomProps, playerName, playerProps) -> Room   connected and in the room at
//                                             once, as master client with player ID 1
//   AddRemotePlayer(name, props) -> PhotonPlayer   IDs 2, 3, ... in the room
//   MasterId                                  the room's master client ID (set 2 to make this client not master)
//   RegisterPrefab(name, template)            what PhotonNetwork.Instantiate* and InstantiateRemote build
//   InstantiateRemote(prefabName, owner, pos, rot) -> GameObject   a remote player's object here
//   ReceiveRpc(view, sender, method, args)    an RPC from a remote player
//   ReceiveStream(view, sender, values)       a remote owner's OnPhotonSerializeView data
//   Ping                                      ms, behind PhotonNetwork.GetPing (default 50)
//   SentToOthers                              RPCs that went to remote clients (every target but
//                                             MasterClient on the master), in order
//   LastWritten                               the last stream each owned view wrote (sent 10/s)
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonCloud
{
	public static int Ping;
	public static readonly List<(PhotonView view, string method, PhotonTargets target, object[] args)> SentToOthers = new List<(PhotonView, string, PhotonTargets, object[])> ();
	public static readonly Dictionary<PhotonView, object[]> LastWritten = new Dictionary<PhotonView, object[]> ();

	internal static readonly List<PhotonView> views = new List<PhotonView> ();
	internal static ConnectionState state;
	internal static PhotonPlayer local;
	internal static Room room;
	internal static double clock;

	static readonly Dictionary<CloudRegionCode, (int players, List<RoomInfo> rooms)> regions = new Dictionary<CloudRegionCode, (int, List<RoomInfo>)> ();
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
	static CloudRegionCode region;
	static double readyAt;
	static float sendTimer;
	static int lastViewId;
	static PhotonHandler handler;

	static PhotonCloud ()
	{
		Reset ();
	}

	public static void Reset ()
	{
		Ping = 50;
		SentToOthers.Clear ();
		LastWritten.Clear ();
		views.Clear ();
		regions.Clear ();
		prefabs.Clear ();
		state = ConnectionState.Disconnected;
		local = new PhotonPlayer (true, -1, string.Empty);
		room = null;
		clock = readyAt = 0;
		region = CloudRegionCode.none;
		sendTimer = 0f;
		lastViewId = 0;
		PhotonNetwork.offlineMode = false;
		PhotonNetwork.sendRateOnSerialize = 10;
		if (handler != null)
		{
			UnityEngine.Object.Destroy (handler.gameObject);
		}
		handler = null;
	}

	public static void SeedRegion (CloudRegionCode region, int playersOnline, params (string name, int players)[] rooms)
	{
		List<RoomInfo> list = new List<RoomInfo> ();
		foreach ((string name, int players) r in rooms)
		{
			list.Add (new RoomInfo (r.name, r.players));
		}
		regions [region] = (playersOnline, list);
	}

	internal static (int players, List<RoomInfo> rooms) Region
	{
		get
		{
			(int, List<RoomInfo>) r;
			return regions.TryGetValue (region, out r) ? r : (0, new List<RoomInfo> ());
		}
	}

	public static Room JoinRoom (string roomName, Hashtable roomProps, string playerName, Hashtable playerProps)
	{
		Handler ();
		state = ConnectionState.Connected;
		room = new Room (roomName);
		PhotonPlayer.Merge (room.customProperties, roomProps);
		local.ID = room.masterClientId = room.lastId = 1;
		local.name = playerName;
		local.customProperties = new Hashtable ();
		PhotonPlayer.Merge (local.customProperties, playerProps);
		room.players.Add (local);
		return room;
	}

	public static PhotonPlayer AddRemotePlayer (string name, Hashtable props)
	{
		PhotonPlayer p = new PhotonPlayer (false, ++room.lastId, name);
		PhotonPlayer.Merge (p.customProperties, props);
		room.players.Add (p);
		return p;
	}

	public static int MasterId
	{
		get { return room == null ? 0 : room.masterClientId; }
		set { room.masterClientId = value; }
	}

	public static void RegisterPrefab (string name, GameObject template)
	{
		prefabs [name] = template;
	}

	public static GameObject InstantiateRemote (string prefabName, PhotonPlayer owner, Vector3 pos, Quaternion rot)
	{
		return Spawn (prefabName, pos, rot, owner.ID);
	}

	public static void ReceiveRpc (PhotonView view, PhotonPlayer sender, string method, params object[] args)
	{
		Execute (view, method, args, sender);
	}

	public static void ReceiveStream (PhotonView view, PhotonPlayer sender, params object[] values)
	{
		Call (view.gameObject, "OnPhotonSerializeView", new object[] { new PhotonStream (false, values) }, new PhotonMessageInfo (sender, view), false);
	}

	internal static void Connect (CloudRegionCode code)
	{
		Handler ();
		region = code;
		state = ConnectionState.Connecting;
		readyAt = clock + 0.2;
	}

	internal static void Disconnect ()
	{
		Handler ();
		if (state != ConnectionState.Disconnected)
		{
			state = ConnectionState.Disconnecting;
		}
	}

	static void Leave ()
	{
		room = null;
		local.ID = -1;
	}

	// The copy's view gets its ID and owner before Awake runs.
	internal static GameObject Spawn (string prefabName, Vector3 pos, Quaternion rot, int ownerId)
	{
		GameObject template;
		if (!prefabs.TryGetValue (prefabName, out template) || template.GetComponent<PhotonView> () == null)
		{
			Debug.LogError ("Failed to Instantiate prefab: " + prefabName + ". Verify the prefab is registered and has a PhotonView.");
			return null;
		}
		int id = ownerId * 1000 + ++lastViewId;
		return UnityEngine.Object.Instantiate (template, pos, rot, go => {
			PhotonView view = go.GetComponent<PhotonView> ();
			view.viewID = id;
			view.ownerId = ownerId;
		});
	}

	internal static void Execute (PhotonView view, string method, object[] args, PhotonPlayer sender)
	{
		if (Call (view.gameObject, method, args ?? new object[0], new PhotonMessageInfo (sender, view), true) == 0)
		{
			Debug.LogError ("PhotonView with ID " + view.viewID + " has no method \"" + method + "\" marked with the [PunRPC] property! Args: " + (args == null ? 0 : args.Length));
		}
	}

	// Calls the method on every component of the object that has it with this many arguments (a
	// trailing PhotonMessageInfo parameter is filled in); exceptions go to the caller.
	static int Call (GameObject go, string method, object[] args, PhotonMessageInfo info, bool rpc)
	{
		int n = 0;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour> ())
		{
			foreach (MethodInfo m in mb.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != method || (rpc && !m.IsDefined (typeof(PunRPC), true)))
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters ();
				object[] a = args;
				if (ps.Length == args.Length + 1 && ps [args.Length].ParameterType == typeof(PhotonMessageInfo))
				{
					a = new object[ps.Length];
					args.CopyTo (a, 0);
					a [args.Length] = info;
				}
				else if (ps.Length != args.Length)
				{
					continue;
				}
				m.Invoke (mb, BindingFlags.DoNotWrapExceptions, null, a, null);
				n++;
			}
		}
		return n;
	}

	static void Handler ()
	{
		if (handler == null)
		{
			GameObject go = new GameObject ("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad (go);
			handler = go.AddComponent<PhotonHandler> ();
		}
	}

	// One network tick per frame: connection timing, a pending disconnect, and the owned views'
	// OnPhotonSerializeView at sendRateOnSerialize.
	internal static void Tick (float dt)
	{
		clock += dt;
		if (state == ConnectionState.Disconnecting)
		{
			Leave ();
			state = ConnectionState.Disconnected;
		}
		if (state == ConnectionState.Connecting && clock >= readyAt)
		{
			state = ConnectionState.Connected;
		}
		sendTimer += dt;
		if (sendTimer + 0.001f < 1f / PhotonNetwork.sendRateOnSerialize || room == null || PhotonNetwork.offlineMode)
		{
			return;
		}
		sendTimer = 0f;
		foreach (PhotonView view in views.ToArray ())
		{
			if (view == null || !view.isMine || !view.gameObject.activeInHierarchy)
			{
				continue;
			}
			PhotonStream stream = new PhotonStream (true, null);
			try
			{
				Call (view.gameObject, "OnPhotonSerializeView", new object[] { stream }, new PhotonMessageInfo (local, view), false);
			}
			catch (Exception e)
			{
				Debug.Log ("Exception: " + e);
			}
			if (stream.Count > 0)
			{
				LastWritten [view] = stream.ToArray ();
			}
		}
	}
}

class PhotonHandler : MonoBehaviour
{
	void Update ()
	{
		PhotonCloud.Tick (Time.unscaledDeltaTime);
	}
}
