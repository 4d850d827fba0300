using UnityEngine;

//Spawns the local player once the room is joined and gives the spawn positions to respawns
public class OnJoinInstantiate : MonoBehaviour
{
    //The player prefab, found by name by PhotonNetwork.Instantiate
    public string playerPrefabName = "Player";
    //The scene's spawn points
    public PlayerRandomSpawnPositionProvider playerSpawnPositionProvider;

    //The one in the loaded scene
    public static OnJoinInstantiate instance = null;

    void Awake()
    {
        instance = this;
    }

    //Called by Photon when this client is in the room
    void OnJoinedRoom()
    {
        PhotonNetwork.Instantiate(playerPrefabName, playerSpawnPositionProvider.GetPosition(), Quaternion.identity, 0);
    }
}
