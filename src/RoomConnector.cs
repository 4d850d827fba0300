using UnityEngine;

//Connects when the game scene starts and joins a random room, creating one when none can be joined
public class RoomConnector : MonoBehaviour
{
    void Start()
    {
        PhotonNetwork.ConnectUsingSettings("1.0");
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }
}
