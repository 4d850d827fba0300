using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour, IPlayerHealth, IPlayerState, IScore
{
    //Private variables
    PlayerState _state;
    int _health;
    bool _defence;

    //Sounds and sparkles
    [SerializeField]
    ParticleSystem deathSplatterPrefab;
    ParticleSystem deathSplatter;
    public AudioClip deathClip;
    public AudioClip spawnClip;
    public AudioClip damageDealth;
    
    //Photon RPC stuff used to keep track of states in the multiplayer
    private PhotonView m_PhotonView;

    //Movement interfaces
    public GameObject movementPhysicalObject;
    private MovementInt movement;
    //Mouse position and direction for attack interfaces
    public GameObject mousePhysicalObject;
    private MouseInt mouse;
    //Attacks interfaces
    public GameObject attackPhysicalObject;
    private AttackInt attacks;
    //Scores
    public GameObject scorePhysicalObject;
    private IScore score;

    public float respawnTime = 3;
    private Vector3 previousGood = Vector3.zero;
    private Vector3 dir = Vector3.zero;
    public bool diedThisRound = false;
    public GameObject maskObj;
    private int whichAttack;
    
    //State changed over RPC
    public PlayerState State
    {
        get { return _state; }
        set {
            _state = value;
            // Only Others is targeted, since this client has already stored the value; a set
            // before Start has assigned the view would throw.
            m_PhotonView.RPC("ChangeState", PhotonTargets.Others, new object[]{ m_PhotonView.ownerId, (int)_state });
        }
    }

    //A players dies if its health is negative
    int Health
    {
        get { return _health; }
        set
        {
            _health = value;
            // Death happens only below zero; it is sent to every client, including this one.
            if(_health < 0)
            {
                // Dead
                m_PhotonView.RPC("Die", PhotonTargets.All);
            }
        }
    }

    //A player has a defence if it used an attack or is called over RPC
    public bool Defence
    {
        get { return _defence; }
        set {
            _defence = value;
            Debug.Log(_defence);
        }
    }

    //Called over RPC when the player dies
    [RPC]
    public void Die ()
    {
        //Sets death spartkes and disables them
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.PlayOneShot(deathClip);
        ScoreByDeath();
        diedThisRound = true;
        Camera.main.GetComponent<DecayingShake>().enabled = true;       
        //Blood
        ParticleSystem deadPool = ParticleManager.Instance.deadPoolParticles;
        deadPool.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z+7);
        //Emit correct number of particles. Emit includes a time window
        deadPool.Emit((int)deadPool.emissionRate);

        ParticleSystem blood = ParticleManager.Instance.bloodParticles;
        blood.transform.position = this.transform.position;
        //Emit correct number of particles. Emit includes a time window
        blood.Emit((int)blood.emissionRate);

        //Sparks
        ParticleSystem sparkles = ParticleManager.Instance.sparkParticles;
        sparkles.transform.position = this.transform.position;
        //Emit correct number of particles. Emit includes a time window
        sparkles.Emit((int)sparkles.emissionRate);
        //The sparkle components
        foreach(ParticleSystem sub in sparkles.GetComponentsInChildren<ParticleSystem>())
        {
            sub.Emit((int)sub.emissionRate);
        }
        // Hide player object
        ParticleSystem footsteps = this.gameObject.GetComponent<ParticleSystem>();
        footsteps.enableEmission = false;
        // The player is hidden by moving it far away rather than disabling it, so its scripts and
        // coroutines keep running.
        this.gameObject.transform.position = new Vector3(100,100, this.gameObject.transform.position.z );

        // Wait before respawning
        StartCoroutine(RespawnIn(respawnTime));
    }

    // Recreate player object
    IEnumerator RespawnIn(float time)
    {
        // Wait
        yield return new WaitForSeconds(time);

        // Check if we're the dead player
        if(m_PhotonView.isMine && OnJoinInstantiate.instance != null)
        {
            //Sets the new position using the provider
            Vector3 pos = OnJoinInstantiate.instance.playerSpawnPositionProvider.GetPosition();
            this.gameObject.transform.position = pos;
        }

        //Sparkles and blood are initiated
        ParticleSystem fire = ParticleManager.Instance.blueFlameParticles;
        
        yield return new WaitForSeconds(0.1f);
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.PlayOneShot(spawnClip);
        fire.transform.position = this.transform.position;
        fire.Emit((int)fire.emissionRate);
        ParticleSystem footsteps = this.gameObject.GetComponent<ParticleSystem>();
        footsteps.enableEmission = true;
        
        yield return null;
    }

    //Deals damage and useless sound
    public void DealDamage(int amount)
    {
        Health -= amount;
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.PlayOneShot(damageDealth);
    }

    //At the start of the game gets the necesary stuff, sets the color from the owner's custom properties and hides the mask for players of other clients
    void Start ()
    {
        m_PhotonView = GetComponent<PhotonView>();
        movement = movementPhysicalObject.GetComponent(typeof(MovementInt)) as MovementInt;
        mouse = mousePhysicalObject.GetComponent(typeof(MouseInt)) as MouseInt;
        attacks = attackPhysicalObject.GetComponent(typeof(AttackInt)) as AttackInt;
        score = this;

        object colorRed;
        // A missing key leaves a null here, and the float cast below would then throw, so the
        // owner must set all three colour properties first.
        m_PhotonView.owner.customProperties.TryGetValue("ColorR", out colorRed);
        object colorGreen;
        m_PhotonView.owner.customProperties.TryGetValue("ColorG", out colorGreen);
        object colorBlue;
        m_PhotonView.owner.customProperties.TryGetValue("ColorB", out colorBlue);
        gameObject.GetComponent<SpriteRenderer>().color = new Color((float)colorRed, (float)colorGreen, (float)colorBlue, 1);
        if (!m_PhotonView.isMine)
        {
            // The mask is rendered only for the local player's own object.
            maskObj.renderer.enabled = false;
        }
    }

    //Calls the movement interface on the physcical object holding the code
    void FixedUpdate()
    {
        if(!m_PhotonView.isMine)
        {
            return;
        }

        
        movement.Move(gameObject);
    }
    
    //Retrieves the mouse direction and lets the local player attack
    void Update()
    {
        if(!m_PhotonView.isMine)
        {
            return;
        }
        // Retrieve the direction and pass it to the attack
        mouse.GetMouseDirection(this.gameObject);
        // Attack slot 1 is always used; whichAttack in PlayerAttack indexes the attack object
        // arrays.
        attacks.Attack(1);
        Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position+ Vector3.left * 0.75f, Color.red);
    }

    //Handles being hit by an attack
    void OnTriggerEnter2D(Collider2D other)
    {
        //Checks if there is a spadk triggered by an attack and not by the player thats on
        if (other.gameObject.layer == LayerMask.NameToLayer("Attack1Object") && other.gameObject != this.gameObject)
        {
            //Only handles the collision code on the host machine
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }
            //Direction from the player to the attack
            Vector3 dir = other.gameObject.transform.position - this.gameObject.transform.position;
            //Raycast from the the player to the attack
            RaycastHit2D[] hits = Physics2D.RaycastAll(this.gameObject.transform.position, dir, 0.75f);
            //Bool to determine if there is something in the way
            bool run = true;
            //Checks for a wall and if the there is a wall sets the bool to block the attack
            foreach(RaycastHit2D hit in hits)
            {
                if(hit.collider != null && hit.collider.gameObject.layer == LayerMask.NameToLayer("Map"))
                {
                    run = false;
                }
            }
            //Draws the ray for the attack
            Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + dir * 100, Color.red);
            //If there is not wall deals damage and gives a point
            if (run)
            {
                if(Defence)
                {
                    Debug.Log("Ultimate Defence");
                }
                else
                {
                    //Different scores based on states
                    if(State != PlayerState.Die)
                    {
                        other.GetComponentInParent<Player>().ScoreByKill();
                    }
                    // Three damage per hit; death needs health below zero.
                    DealDamage(3);
                }
            }
        }
    }

    //Adds points by timeout depending on state
    public void ScoreByTimeout()
    {
        // Survive earns 2 and Die loses 1 at round end, and only if the player did not die that
        // round; Kill earns nothing here.
        switch (State)
        {
            case PlayerState.Survive:
                if (!diedThisRound)
                {
                    Score = Score + 2;
                }
                break;
            case PlayerState.Die:
                if (!diedThisRound)
                {
                    Score = Score - 1;
                }
                break;
            default:
                break;
        }
    }

    //Adds points on kill depending on state
    public void ScoreByKill()
    {
        switch (State)
        {
            case PlayerState.Kill:
                Score = Score + 1;
                break;
            default:
                break;
        }
    }

    //Adds points on death depending on state
    public void ScoreByDeath()
    {
        switch (State)
        {
            case PlayerState.Die:
                Score = Score + 1;
                break;
            case PlayerState.Survive:
                Score = Score - 1;
                break;
        }
    }

    //Score getter and setter
    public int Score
    {
        get { return m_PhotonView.owner.GetScore(); }
        // Scores below zero are stored as zero.
        set { if (value < 0) m_PhotonView.owner.SetScore(0); else m_PhotonView.owner.SetScore(value); }
    }

    //Called over RPC to set the player state
    [RPC]
    public void ChangeState(int id, int state)
    {
        Debug.Log("Changin state of " + id + " to " + state);
        // Scores the round that is ending with the old role, before the new one is stored.
        ScoreByTimeout();
        diedThisRound = false;
        switch (state)
        {
            case (int)PlayerState.Die:
                _state = PlayerState.Die;
                break;
            case (int)PlayerState.Kill:
                _state = PlayerState.Kill;
                break;
            case (int)PlayerState.Survive:
                _state = PlayerState.Survive;
                break;
            default:
                break;
        }
    }
}
