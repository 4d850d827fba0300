// Stand-in for Photon Unity Networking and its server: one room inside this process. No other
// client runs in it; a remote player is what the host adds through AddRemotePlayer.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

public enum PhotonTargets { All, Others }

// Named by IPunObservable's signature; nothing here serializes views.
public class PhotonStream { }
public class PhotonMessageInfo { }

public class PhotonPlayer
{
    public readonly bool isLocal;
    public int ID { get; internal set; }
    public string name;
    public readonly Hashtable customProperties = new Hashtable();
    // Each client numbers its own views from 1.
    internal int lastViewID;

    internal PhotonPlayer(bool isLocal) { this.isLocal = isLocal; }

    public bool isMasterClient { get { return PhotonNetwork.playerList.FirstOrDefault() == this; } }

    // Merges the keys given into the player's properties.
    public void SetCustomProperties(Hashtable properties)
    {
        foreach (KeyValuePair<object, object> pair in properties) customProperties[pair.Key] = pair.Value;
    }
}

public static class PhotonPlayerScores
{
    public static int GetScore(this PhotonPlayer player)
    {
        object score;
        return player.customProperties.TryGetValue("score", out score) ? (int)score : 0;
    }

    public static void SetScore(this PhotonPlayer player, int score)
    {
        player.SetCustomProperties(new Hashtable { { "score", score } });
    }
}

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner;
    public int ownerId { get { return owner.ID; } }
    public bool isMine { get { return owner.isLocal; } }

    // All runs the [RPC] method here; the other clients' copies are not in this process, so Others
    // reaches nobody.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.All) Engine.Send(gameObject, methodName, parameters, true);
    }
}

public static class PhotonNetwork
{
    public static readonly PhotonPlayer player = new PhotonPlayer(true);
    static List<PhotonPlayer> room;

    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.ToArray(); } }
    public static bool isMasterClient { get { return player.isMasterClient; } }

    // A new connection: any room of the last one is gone.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        room = null;
        Tell("OnJoinedLobby");
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (room == null)
        {
            Tell("OnPhotonRandomJoinFailed");
            return false;
        }
        Join(player);
        Tell("OnJoinedRoom");
        return true;
    }

    public static bool CreateRoom(string roomName)
    {
        room = new List<PhotonPlayer>();
        player.lastViewID = 0;
        Join(player);
        Tell("OnJoinedRoom");
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Spawn(player, prefabName, position, rotation);
    }

    // Host only: what another client would send. A player joins with its name and colour, and its
    // player object is made from the prefab at position, owned by it.
    public static GameObject AddRemotePlayer(string name, Color color, string prefabName, Vector3 position)
    {
        PhotonPlayer remote = new PhotonPlayer(false) { name = name };
        remote.SetCustomProperties(new Hashtable { { "ColorR", color.r }, { "ColorG", color.g }, { "ColorB", color.b } });
        Join(remote);
        return Spawn(remote, prefabName, position, Quaternion.identity);
    }

    static void Join(PhotonPlayer joining)
    {
        joining.ID = room.Count == 0 ? 1 : room.Max(p => p.ID) + 1;
        room.Add(joining);
    }

    // Owner and view ID are in place before the clone wakes.
    static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        return (GameObject)GameObject.Clone(Resources.Load(prefabName), go =>
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
            PhotonView view = go.GetComponent<PhotonView>();
            view.owner = owner;
            view.viewID = owner.ID * 1000 + ++owner.lastViewID;
        });
    }

    // PUN's messages go to every script in the scene.
    static void Tell(string message)
    {
        foreach (GameObject go in Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct().ToList())
        {
            Engine.Send(go, message, null, false);
        }
    }
}
