/*
 * Mirrors the local Photon player's name into this Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class NamePreview : MonoBehaviour
{
	Text _text;

	void Start()
	{
		_text = GetComponent<Text>();
	}

	void Update()
	{
		_text.text = PhotonNetwork.player.name;
	}
}
