// Stand-in for Photon PUN classic (a game server, not rebuilt): an in-process server with rooms
// and a lobby. The local client connects, lists, creates, joins, leaves and disconnects; callbacks
// are queued and sent to every script on the next frame; LoadLevel (or any scene load asked for)
// holds the queue until the scene has loaded. Another player exists only as the server's record
// (PhotonServer), which a test or the example's `other` commands may add, join, remove and speak for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key] { get => TryGetValue(key, out var v) ? v : null; set => base[key] = value; }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}

public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joined, Disconnected }
public enum PhotonTargets { All, Others, MasterClient }
[AttributeUsage(AttributeTargets.Method)] public class PunRPC : Attribute { }
public class TypedLobby { }

public class PhotonPlayer
{
    public string NickName { get; }
    public bool IsLocal { get; }
    public PhotonPlayer(string name, bool local) { NickName = name; IsLocal = local; }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public string[] CustomRoomPropertiesForLobby;
    public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public ExitGames.Client.Photon.Hashtable CustomProperties { get; } = new ExitGames.Client.Photon.Hashtable();
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string scene, otherPrefab;
    public int MaxPlayers { get; internal set; }
    public int PlayerCount => players.Count;
    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;
    public PhotonPlayer Master => players.FirstOrDefault();
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props)
    {
        foreach (var p in props) CustomProperties[p.Key] = p.Value;
        PhotonServer.LastPublished = CustomProperties;
        PhotonNetwork.Queue("OnPhotonCustomRoomPropertiesChanged", props);
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public bool isMine = true;
    public PhotonPlayer owner;

    /// <summary>Runs here for All (and MasterClient on the master); what goes to the other phone is recorded.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.All || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient)) Host.Send(gameObject, methodName, parameters);
        if (target != PhotonTargets.MasterClient || !PhotonNetwork.isMasterClient) PhotonServer.Sent.Add((this, methodName, parameters));
    }
}

/// <summary>The in-process server's records: rooms, the other phone's players and the RPCs sent to them.</summary>
public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();
    /// <summary>RPCs sent to the other phone (it has no receiver in this process).</summary>
    public static readonly List<(PhotonView view, string method, object[] args)> Sent = new List<(PhotonView, string, object[])>();
    public static IReadOnlyList<Room> Rooms => rooms;
    /// <summary>The room properties a client of this server set last (a maze that another phone may hold).</summary>
    public static ExitGames.Client.Photon.Hashtable LastPublished { get; internal set; }

    /// <summary>Another phone opens a room with these properties (and has loaded this scene in it, with its networked player from this prefab).</summary>
    public static Room AddRoom(string name, ExitGames.Client.Photon.Hashtable props, string scene = null, int maxPlayers = 2, string playerPrefab = null)
    {
        var r = new Room { Name = name, MaxPlayers = maxPlayers, scene = scene, otherPrefab = playerPrefab };
        foreach (var p in props) r.CustomProperties[p.Key] = p.Value;
        r.players.Add(new PhotonPlayer("Other", false));
        rooms.Add(r);
        PhotonNetwork.Queue("OnReceivedRoomListUpdate");
        return r;
    }

    /// <summary>Another phone joins the room the local client is in.</summary>
    public static PhotonPlayer JoinOther(string name = "Other")
    {
        var p = new PhotonPlayer(name, false);
        PhotonNetwork.room.players.Add(p);
        PhotonNetwork.Queue("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Another phone leaves the local client's room; its networked objects go with it.</summary>
    public static void LeaveOther()
    {
        var p = PhotonNetwork.room.players.First(x => !x.IsLocal);
        PhotonNetwork.room.players.Remove(p);
        foreach (var g in Host.Objects)
            if (g.GetComponent<PhotonView>() is PhotonView v && v.owner == p) UnityEngine.Object.Destroy(g);
        PhotonNetwork.Queue("OnPhotonPlayerDisconnected", p);
    }

    /// <summary>The other phone's copy of a networked object: instantiated here, not mine.</summary>
    public static GameObject InstantiateRemote(string prefabName, Vector3 position)
    {
        var g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, Quaternion.identity);
        var view = g.GetComponent<PhotonView>();
        view.isMine = false;
        view.owner = PhotonNetwork.room?.players.FirstOrDefault(x => !x.IsLocal);
        return g;
    }

    /// <summary>An RPC the other phone sends to one of its objects here.</summary>
    public static void Deliver(PhotonView view, string method, params object[] args) => Host.Send(view.gameObject, method, args);

    public static void Reset() { rooms.Clear(); Sent.Clear(); LastPublished = null; PhotonNetwork.Reset(); }
}

public static class PhotonNetwork
{
    static readonly Queue<Action> queue = new Queue<Action>();
    static bool hooked;
    static int pausedAt = -1;
    static PhotonPlayer me;
    public static bool automaticallySyncScene { get; set; }
    public static ClientState connectionStateDetailed { get; private set; }
    public static string playerName { get; set; }
    public static string ServerAddress => connectionStateDetailed == ClientState.PeerCreated || connectionStateDetailed == ClientState.Disconnected ? "" : "in-process";
    public static bool connected => connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected && connectionStateDetailed != ClientState.ConnectingToMasterserver;
    public static bool connecting => connectionStateDetailed == ClientState.ConnectingToMasterserver;
    public static Room room { get; private set; }
    public static bool isMasterClient => room != null && room.Master == me;
    public static bool insideLobby => connectionStateDetailed == ClientState.JoinedLobby;

    internal static void Queue(string name, params object[] args) => Later(() => { foreach (var g in Host.Objects) Host.Send(g, name, args); });

    static void Later(Action a)
    {
        Hook();
        queue.Enqueue(a);
    }

    static void Hook()
    {
        if (hooked) return;
        hooked = true;
        Host.FrameStart += Dispatch;
    }

    /// <summary>Sends the queued callbacks; a scene load asked for meanwhile holds the rest until it is done (they come after it, as over the network).</summary>
    static void Dispatch()
    {
        while (queue.Count > 0 && pausedAt != Time.frameCount && !Host.LoadPending) queue.Dequeue()();
    }

    internal static void Reset() { queue.Clear(); pausedAt = -1; room = null; me = null; connectionStateDetailed = ClientState.PeerCreated; playerName = null; automaticallySyncScene = false; }

    /// <summary>Connecting until the next frame, when OnConnectedToMaster comes.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        connectionStateDetailed = ClientState.ConnectingToMasterserver;
        me = new PhotonPlayer(playerName, true);
        Reconnected();
        return true;
    }

    public static bool JoinLobby()
    {
        if (!connected) return false;
        connectionStateDetailed = ClientState.JoinedLobby;
        Queue("OnJoinedLobby");
        Queue("OnReceivedRoomListUpdate");
        return true;
    }

    public static RoomInfo[] GetRoomList() => insideLobby ? PhotonServer.rooms.Where(r => r.IsVisible && r.IsOpen && r.PlayerCount > 0).ToArray<RoomInfo>() : new RoomInfo[0];

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
    {
        if (!connected) return false;
        if (PhotonServer.rooms.Any(r => r.Name == roomName)) { Queue("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." }); return false; }
        var r = new Room { Name = roomName, MaxPlayers = options?.MaxPlayers ?? 0 };
        if (options?.CustomRoomProperties != null) foreach (var p in options.CustomRoomProperties) r.CustomProperties[p.Key] = p.Value;
        PhotonServer.rooms.Add(r);
        Enter(r);
        Queue("OnCreatedRoom");
        Queue("OnJoinedRoom");
        return true;
    }

    static void Enter(Room r)
    {
        me ??= new PhotonPlayer(playerName, true);
        r.players.Add(me);
        room = r;
        connectionStateDetailed = ClientState.Joined;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!connected) return false;
        var r = PhotonServer.rooms.FirstOrDefault(x => x.Name == roomName);
        if (r == null || !r.IsOpen || (r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers))
        {
            Queue("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)(r == null ? 32758 : 32765), r == null ? "Game does not exist" : "Game full" } });
            return false;
        }
        Join(r);
        return true;
    }

    static void Reconnected()
    {
        Later(() => connectionStateDetailed = ClientState.ConnectedToMaster);
        Queue("OnConnectedToMaster");
    }

    /// <summary>Joins; the other phone's networked player is then created here, as its cached instantiation.</summary>
    static void Join(Room r)
    {
        Enter(r);
        Queue("OnJoinedRoom");
        if (automaticallySyncScene && r.scene != null) LoadLevel(r.scene);
        if (r.otherPrefab != null) Later(() => PhotonServer.InstantiateRemote(r.otherPrefab, Vector3.zero));
    }

    public static bool JoinRandomRoom()
    {
        if (!connected) return false;
        var r = PhotonServer.rooms.FirstOrDefault(x => x.IsOpen && x.IsVisible && (x.MaxPlayers == 0 || x.PlayerCount < x.MaxPlayers));
        if (r == null) { Queue("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }); return false; }
        Join(r);
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null) return false;
        Leave();
        connectionStateDetailed = ClientState.ConnectingToMasterserver;
        Reconnected();
        return true;
    }

    /// <summary>Out of the room; an empty room is gone from the server.</summary>
    static void Leave()
    {
        room.players.Remove(me);
        if (room.PlayerCount == 0) PhotonServer.rooms.Remove(room);
        room = null;
        Queue("OnLeftRoom");
    }

    /// <summary>Leaves the server; the peer is then as new, and may connect again.</summary>
    public static void Disconnect()
    {
        if (room != null) Leave();
        connectionStateDetailed = ClientState.PeerCreated;
        Queue("OnDisconnectedFromPhoton");
    }

    /// <summary>Loads a scene and holds the callback queue until it has loaded; the master's scene is kept for joiners.</summary>
    public static void LoadLevel(string levelName)
    {
        if (room != null && isMasterClient && automaticallySyncScene) room.scene = levelName;
        Hook();
        pausedAt = Time.frameCount;
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        var prefab = Resources.Load(prefabName);
        if (prefab == null) { Debug.LogError("PhotonNetwork.Instantiate: no prefab " + prefabName); return null; }
        var g = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        var view = g.GetComponent<PhotonView>() ?? g.AddComponent<PhotonView>();
        view.isMine = true; view.owner = me;
        return g;
    }
}
