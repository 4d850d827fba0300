using UnityEngine;

//Script used on a sprite to assind a random color based on the view ID. This allows players to each have a unique color without using RPC calls
public class ColorByID : MonoBehaviour
{
	public Gradient gradient;

	void Awake()
	{
        PhotonView photonView = GetComponent<PhotonView>();
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

		// The view ID modulo 1000 gives 0 to 999, divided by 20 gives up to about 50;
		// Gradient.Evaluate clamps to 0..1, so IDs 20 and above share the end colour.
		sprite.color = gradient.Evaluate((photonView.viewID % 1000f) / 20f);
	}
}
