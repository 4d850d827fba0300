/*
 * Keeps the local player's display colour and name, saves them to PlayerPrefs and publishes them
 * to Photon. Each write to R, G, B or Name goes through a setter that also stores and sends the
 * value. Start restores the saved values, or white and a fixed name, through those same setters,
 * so restored values are also sent to the network. It then keeps the object alive across scene
 * loads.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System;

public interface IColor
{
  Color ObjectColor { get; set;}
}

public interface IName
{
    string Name { get; set;}
}

//Responsible of control of color and name
//Stores choices between matches

public class PlayerSettings : MonoBehaviour, IColor, IName {

    Color _color;
    /// <summary>
    /// Changing one channel rebuilds the whole colour with alpha 1 and assigns it through
    /// ObjectColor, so saving and network sync also happen for single-channel edits.
    /// </summary>
    public float R
    {
        get { return r; }
        set
        {
            r = value;
            ObjectColor = new Color(r, ObjectColor.g,ObjectColor.b,1f);
        }

    }
    public float G
    {
        get { return g; }
        set
        {
            g = value;
            ObjectColor = new Color(ObjectColor.r, g, ObjectColor.b,1f);
        }

    }
    public float B
    {
        get { return b; }
        set
        {
            b = value;
            ObjectColor = new Color(ObjectColor.r, ObjectColor.g, b,1f);
        }

    }

    float r, g, b;

    public Color ObjectColor
    {
        get { return _color; }
        set
        {
            _color = value;
            // Keeps the r, g and b fields in step, so the channel getters match a colour that was
            // set directly.
            r = _color.r; g = _color.g; b = _color.b;
            //new player's property
            //mesaj tuplu catre serverul photon
            ExitGames.Client.Photon.Hashtable color = new ExitGames.Client.Photon.Hashtable();
            // ScoreUIPanel reads these keys back to colour each player's score row.
            color.Add("ColorR", ObjectColor.r);
            color.Add("ColorG", ObjectColor.g);
            color.Add("ColorB", ObjectColor.b);

            PlayerPrefs.SetFloat("name_color_r", ObjectColor.r);
            PlayerPrefs.SetFloat("name_color_g", ObjectColor.g);
            PlayerPrefs.SetFloat("name_color_b", ObjectColor.b);

            PhotonNetwork.player.SetCustomProperties(color);
        }
    }

    string _name;
    public string Name
    {
        get { return _name; }

        set
        {
            string trimmed = value.Trim();
            // Caps the trimmed name at 16 characters: a 20-character name keeps its first 16, and
            // a shorter name is kept whole.
            _name = trimmed.Substring(0, trimmed.Length > 16 ? 16 : trimmed.Length);
            PhotonNetwork.player.name = _name;

            PlayerPrefs.SetString("name", _name);
        }
    }
    // Use this for initialization
    public void Start()
    {

        if (PlayerPrefs.HasKey("name_color_r") && PlayerPrefs.HasKey("name_color_r") && PlayerPrefs.HasKey("name_color_r"))
        {
            ObjectColor = new Color(PlayerPrefs.GetFloat("name_color_r"), PlayerPrefs.GetFloat("name_color_g"), PlayerPrefs.GetFloat("name_color_b"), 1f);
        }
        else
        {
            ObjectColor = Color.white;
        }
        if(PlayerPrefs.HasKey("name"))
        {
            Name = PlayerPrefs.GetString("name");
        }
        else
        {
            Name = "Shizzlah";
        }

        DontDestroyOnLoad(gameObject);

    }

}
