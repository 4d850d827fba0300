/*
 * Each frame writes the assigned player's name and the score from an IScore on the same object
 * into a sibling Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScoreUI : MonoBehaviour  {

    public Player player;
    IScore score;
    Text text;

    private void Awake()
    {
        score = GetComponent(typeof(IScore)) as IScore;
        text = GetComponent<Text>();
    }

    void Update()
    {
        text.text = string.Format("{0} {1}", player.name, score.Score);
        }

}
