// Stand-in for PUN's PhotonNetwork and its small types (PhotonTargets, PunRPC, PunTeams,
// PhotonStream, PhotonMessageInfo): one local client over the in-process cloud (PhotonCloud).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage (AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public static class PunTeams
{
	public enum Team : byte { none, red, blue }
}

public class PhotonStream
{
	readonly List<object> data;
	int next;

	internal PhotonStream (bool write, object[] incoming)
	{
		isWriting = write;
		data = new List<object> (incoming ?? new object[0]);
	}

	public bool isWriting { get; private set; }
	public int Count { get { return data.Count; } }

	public void SendNext (object obj)
	{
		if (!isWriting)
		{
			Debug.LogError ("Error: you cannot write/send to a stream that is in read mode!");
			return;
		}
		data.Add (obj);
	}

	public object ReceiveNext ()
	{
		if (isWriting)
		{
			Debug.LogError ("Error: you cannot read this stream that you are writing!");
			return null;
		}
		return data [next++];
	}

	internal object[] ToArray () { return data.ToArray (); }
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;

	internal PhotonMessageInfo (PhotonPlayer sender, PhotonView view)
	{
		this.sender = sender;
		photonView = view;
	}
}

public static class PhotonNetwork
{
	public static bool offlineMode;
	public static int sendRateOnSerialize = 10;

	public static PhotonPlayer player { get { return PhotonCloud.local; } }
	public static Room room { get { return PhotonCloud.room; } }
	public static bool inRoom { get { return room != null; } }

	// In ID order.
	public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray (); } }
	public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.FindAll (p => !p.isLocal).ToArray (); } }

	public static bool isMasterClient { get { return offlineMode || (room != null && room.masterClientId == player.ID); } }

	public static bool connected { get { return offlineMode || PhotonCloud.state == ConnectionState.Connected; } }
	public static bool connectedAndReady { get { return connected; } }
	public static ConnectionState connectionState { get { return PhotonCloud.state; } }

	public static int GetPing () { return PhotonCloud.Ping; }

	// Milliseconds on the stand-in's own clock.
	public static int ServerTimestamp { get { return (int)(PhotonCloud.clock * 1000); } }

	// This client, the others online in the region (seeded) and the others in its room.
	public static int countOfPlayers
	{
		get { return connectedAndReady && !offlineMode ? PhotonCloud.Region.players + (room == null ? 1 : room.playerCount) : 0; }
	}

	public static int countOfPlayersInRooms
	{
		get
		{
			int n = room == null ? 0 : room.playerCount;
			foreach (RoomInfo r in GetRoomList ())
			{
				n += r.playerCount;
			}
			return n;
		}
	}

	public static int countOfRooms { get { return GetRoomList ().Length + (room == null ? 0 : 1); } }

	// The rooms of the region this client is connected to.
	public static RoomInfo[] GetRoomList ()
	{
		return connectedAndReady && !offlineMode ? PhotonCloud.Region.rooms.ToArray () : new RoomInfo[0];
	}

	/// <summary>
	/// Anyone in the room may hand the master client role over (server-side master).
	/// </summary>
	public static bool SetMasterClient (PhotonPlayer masterClientPlayer)
	{
		if (room == null || offlineMode || masterClientPlayer == null)
		{
			return false;
		}
		room.masterClientId = masterClientPlayer.ID;
		return true;
	}

	/// <summary>
	/// Connecting at once, connected and ready about 0.2 s later; refused unless disconnected.
	/// </summary>
	public static bool ConnectToRegion (CloudRegionCode region, string gameVersion)
	{
		if (PhotonCloud.state != ConnectionState.Disconnected)
		{
			Debug.LogWarning ("ConnectToRegion() failed. Can only connect while in state 'Disconnected'. Current state: " + PhotonCloud.state);
			return false;
		}
		PhotonCloud.Connect (region);
		return true;
	}

	/// <summary>
	/// Takes effect on the next network tick.
	/// </summary>
	public static void Disconnect ()
	{
		PhotonCloud.Disconnect ();
	}

	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
	{
		if (room == null && !offlineMode)
		{
			Debug.LogError ("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		return PhotonCloud.Spawn (prefabName, position, rotation, player.ID);
	}

	public static GameObject InstantiateSceneObject (string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError ("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return PhotonCloud.Spawn (prefabName, position, rotation, 0);
	}

	// Destroyed here; the owner's or master's removal reaches the other clients.
	public static void Destroy (PhotonView targetView)
	{
		if (targetView != null)
		{
			UnityEngine.Object.Destroy (targetView.gameObject);
		}
	}
}
