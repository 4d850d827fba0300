/*
 * Shows the status text and map particle material that match the local player's state. Start waits
 * three seconds, caches the local player, shows its state and then sets initialized. Update
 * redraws only when the state differs from the last one shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionUpdater : MonoBehaviour
{
	public Text missionInfo;
	public GameManager manager;
	PlayerState previousState;
	private int localID;
	private Player player;
	private bool initialized;
    public GameObject[] texts;
    public ParticleSystem mapParticles;
    public Material[] particleMats;

    IEnumerator Start()
    {
        // Wait a few seconds so players have time to register
        yield return new WaitForSeconds(3);

        localID = PhotonNetwork.player.ID;
        player = GameManager.GetLocalPlayer();
        previousState = player.State;
        UpdateInfo();
        initialized = true;
    }

    void DisplayStatus(PlayerState state)
    {
        // i is compared with the state as an int, so texts and particleMats follow the enum order.
        // A state outside 0 to 2 hides every text.
        for(int i = 0; i < 3; i++)
        {
            if(i == (int)state)
            {
                texts[i].SetActive(true);
                mapParticles.renderer.material = particleMats[i];
            }
            else
            {
                texts[i].SetActive(false);
            }
        }
    }

	void UpdateInfo()
	{
		previousState = player.State;
        DisplayStatus(player.State);
    }

	void Update()
	{
		if (initialized && (previousState != player.State))
		{
			UpdateInfo();
		}
	}
}
