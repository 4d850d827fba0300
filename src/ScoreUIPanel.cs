using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class ScoreUIPanel : MonoBehaviour {

    [SerializeField]
    private Text textPrefab;
    public GameManager gameManager;

    /// <summary>
    /// This fixes the scoreboard at 20 rows. Players past the twentieth are not shown.
    /// </summary>
    private Text[] instantiatedUIs = new Text[20];

    void Start()
    {
        // no poolManager needed
        for (int i = 0; i < instantiatedUIs.Length; i++)
        {
            // All rows are created once up front and later shown or hidden instead of being
            // created again.
            instantiatedUIs[i] = Instantiate(textPrefab) as Text;
            instantiatedUIs[i].transform.SetParent(transform);
        }
    }

    void UpdateUI()
    {
        PhotonPlayer[] players = PhotonNetwork.playerList;
        for (int i = 0; i < instantiatedUIs.Length; i++)
        {
            if (i < players.Length)
            {
                //Pool logic 
                instantiatedUIs[i].gameObject.SetActive(true);
                // The master client gets a "*" prefix, for example "*Bob 3".
                instantiatedUIs[i].text = string.Format("{2}{0} {1}", players[i].name, players[i].GetScore(), (players[i].isMasterClient ? "*" : string.Empty));

                //Taking data out of custom properties and applying it to the new player
                object r, g, b;
                // The colour is applied only when all three keys exist. Otherwise the row takes
                // the prefab's colour.
                if (players[i].customProperties.TryGetValue("ColorR", out r) && players[i].customProperties.TryGetValue("ColorG", out g) && players[i].customProperties.TryGetValue("ColorB", out b))
                {
                    // The values must be boxed floats for these casts to succeed.
                    instantiatedUIs[i].color = new Color((float)r, (float)g, (float)b, 1f);
                }
                else
                {
                    instantiatedUIs[i].color = textPrefab.color;
                }

            }
            else
            {
                instantiatedUIs[i].gameObject.SetActive(false);            
            }
        }
    }

    void Update()
    {
        UpdateUI();
    }
}
