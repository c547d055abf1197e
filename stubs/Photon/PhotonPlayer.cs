// Stand-in for PUN's PhotonPlayer, RoomInfo and Room (with the team and score extensions as
// methods), kept by the in-process cloud (PhotonCloud).
using System;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name { get; set; }
	public readonly bool isLocal;
	public Hashtable customProperties { get; internal set; }
	// The project's own field: the texture number picked in the garage.
	public string SelectedTextureOfTheCar;

	internal PhotonPlayer (bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		this.name = name;
		customProperties = new Hashtable ();
	}

	public static PhotonPlayer Find (int ID)
	{
		Room room = PhotonNetwork.room;
		if (room == null)
		{
			return ID == PhotonNetwork.player.ID ? PhotonNetwork.player : null;
		}
		return room.players.Find (p => p.ID == ID);
	}

	/// <summary>
	/// Merges the table into the player's properties (a null value removes the key).
	/// </summary>
	public void SetCustomProperties (Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		Merge (customProperties, propertiesToSet);
	}

	internal static void Merge (Hashtable target, Hashtable props)
	{
		if (props == null)
		{
			return;
		}
		foreach (KeyValuePair<object, object> e in props)
		{
			if (!(e.Key is string))
			{
				continue;
			}
			if (e.Value == null)
			{
				target.Remove (e.Key);
			}
			else
			{
				target [e.Key] = e.Value;
			}
		}
	}

	/// <summary>
	/// The team from property "team" (a byte, an int or the enum); none when absent.
	/// </summary>
	public PunTeams.Team GetTeam ()
	{
		object team = customProperties ["team"];
		return team == null ? PunTeams.Team.none : (PunTeams.Team)Convert.ToByte (team);
	}

	public void AddScore (int scoreToAddToCurrent)
	{
		object score = customProperties ["score"];
		Hashtable props = new Hashtable ();
		props.Add ("score", (score == null ? 0 : Convert.ToInt32 (score)) + scoreToAddToCurrent);
		SetCustomProperties (props);
	}
}

public class RoomInfo
{
	int count;

	public string name { get; private set; }
	public virtual int playerCount { get { return count; } }
	public Hashtable customProperties { get; private set; }

	internal RoomInfo (string name, int playerCount)
	{
		this.name = name;
		count = playerCount;
		customProperties = new Hashtable ();
	}
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer> ();
	internal int masterClientId;
	internal int lastId;

	internal Room (string name) : base (name, 0)
	{
	}

	public override int playerCount { get { return players.Count; } }

	public void SetCustomProperties (Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		PhotonPlayer.Merge (customProperties, propertiesToSet);
	}
}
