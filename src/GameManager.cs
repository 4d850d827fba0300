using System;
using UnityEngine;

public class GameManager : MonoBehaviour {

    // After how much time to change player roles
    public float changeRoleAfter = 10;
    public float changeRoleTimer;

    [SerializeField] private float killStateFrequency;
    [SerializeField] private float dieStateFrequency;

    /// <summary>
    /// Runs after every Update so the round timer advances once per frame on the master only.
    /// </summary>
    void LateUpdate()
    {
        // Change roles only on the master, because it will then determine who
        // is which role.
        if(!PhotonNetwork.player.isMasterClient)
        {
            return;
        }

        changeRoleTimer += Time.deltaTime;

        if (changeRoleTimer >= changeRoleAfter)
        {
            // All players are given new roles in the same frame, and the State setter sends each
            // change to the other clients.
            changeRoleTimer = 0;
            Player[] players = FindObjectsOfType<Player>();
            foreach (Player player in players)
            {
                // One draw per player: below killStateFrequency means Kill, the next
                // dieStateFrequency slice means Die, and the rest Survive. With 0.3 and 0.2, that
                // is 30%, 20% and 50%.
                float r = UnityEngine.Random.value;
                if (r < killStateFrequency)
                {
                    player.State = PlayerState.Kill;
                }
                else if (r - killStateFrequency < dieStateFrequency)
                {
                    player.State = PlayerState.Die;
                }
                else {
                    player.State = PlayerState.Survive;
                }
            }
        }
    }

    // Returns the player objects that is owned by this client
    public static Player GetLocalPlayer()
    {
        // Returns the first view whose owner is local, or null while none has spawned.
        foreach(PhotonView view in FindObjectsOfType<PhotonView>())
        {
            if(view.owner.isLocal)
            {
                return view.GetComponent<Player>();
            }
        }
        return null;
    }

}
