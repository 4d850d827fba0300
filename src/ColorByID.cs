using UnityEngine;

//Script used on a sprite to assind a random color based on the view ID. This allows players to each have a unique color without using RPC calls
public class ColorByID : MonoBehaviour
{
	public Gradient gradient;

	void Awake()
	{
        PhotonView photonView = GetComponent<PhotonView>();
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

		// The view ID divided by 1000 gives the owner's player ID, divided by 20 gives a step of 0.05 each;
		// Gradient.Evaluate clamps to 0..1, so player IDs 20 and above share the end colour.
		sprite.color = gradient.Evaluate((photonView.viewID / 1000f) / 20f);
	}
}
