using UnityEngine;

//Script used on the player attack
public class PlayerAttack : MonoBehaviour, AttackInt {

    //Cooldowns in use, copied from the public values on awake
    private float _attack1Cooldown = 4000;
    private float _attack2Cooldown = 4000;
    //Gets the PhotonView for this script which facilitates the RPC synchronous calls
    PhotonView m_PhotonView;
    //The objects that behave the attack. This may be dynamically instantiated on the future when we introduce different characters with different weapons.
    public GameObject[] attack1Object;
    //Keepts track of the attack
    float attack1CooldownTimer;

    public GameObject[] attack2Object;
    float attack2CooldownTimer;
    //Sounds!
    public AudioClip playerAttack;
    public AudioClip shieldUp;
    public float attack1Cooldown;
    public float attack2Cooldown;

    public float Attack1Cooldown
    {
        get { return _attack1Cooldown; }
        set
        {
            _attack1Cooldown = value;
        }
    }

    public float Attack2Cooldown
    {
        get { return _attack2Cooldown; }
        set
        {
            _attack2Cooldown = value;
        }
    }

    //Gets the Photon View and the cooldowns
    void Awake ()
    {
        m_PhotonView = GetComponent<PhotonView>();
        Attack1Cooldown = attack1Cooldown;
        Attack2Cooldown = attack2Cooldown;
    }

    //Iterates all the cooldowns and if there is a press then handles the attack. With a remote procedure call separate from the continuous checking
    public void Attack(int whichAttack) {
        // The timers advance on every client, so remote copies can track cooldowns.
        attack1CooldownTimer += Time.deltaTime;
        attack2CooldownTimer += Time.deltaTime;
        if (!m_PhotonView.isMine)
        {
            return;
        }

        if(Input.GetKey(KeyCode.Mouse0) && attack1CooldownTimer >= Attack1Cooldown)
        {
            Attack1(whichAttack);
            m_PhotonView.RPC("Attack1", PhotonTargets.Others, whichAttack);
        }

        if (Input.GetKey(KeyCode.Mouse1) && attack2CooldownTimer >= Attack2Cooldown)
        {
            Attack2(whichAttack);
            m_PhotonView.RPC("Attack2", PhotonTargets.Others, whichAttack);
        }
    }

    //Handles attack 1
    [RPC]
    public void Attack1(int whichAttack)
    {
        //Only initiates attack if you dont have a defence up
        if (!gameObject.GetComponent<Player>().Defence)
        {
            attack1CooldownTimer = 0;
            attack1Object[whichAttack].GetComponentInChildren<Collider2D>().enabled = true;
            AudioSource audioSource = gameObject.GetComponent<AudioSource>();
            audioSource.PlayOneShot(playerAttack);
            attack1Object[whichAttack].GetComponentInChildren<Animator>().SetBool("Attacking", true);
        }
    }

    //Handles attack 2
    [RPC]
    public void Attack2(int whichAttack)
    {
        attack2CooldownTimer = 0;

        //Gives you the defence
        if (gameObject.GetComponent<Player>() != null)
        {
            gameObject.GetComponent<Player>().Defence = true;
        }
        
        //Sets the object which handles defence activ
        if (!attack2Object[whichAttack].activeInHierarchy)
        {
            AudioSource audioSource = gameObject.GetComponent<AudioSource>();
            audioSource.PlayOneShot(shieldUp);
            attack2Object[whichAttack].SetActive(true);
        }
    }
}
