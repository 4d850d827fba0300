/*
 * Creates one shared copy of each of four particle prefabs and exposes them through the static
 * Instance. Player uses these copies to move and emit its death and respawn effects.
 */
using UnityEngine;


//Holds one instance of each shared particle system
public class ParticleManager : MonoBehaviour
{
    [SerializeField]
    ParticleSystem bloodParticlePrefab;
    [SerializeField]
    ParticleSystem sparkParticlePrefab;
    [SerializeField]
    ParticleSystem blueFlameParticlePrefab;
    [SerializeField]
    ParticleSystem deadPoolParticlePrefab;

    [HideInInspector]
    public ParticleSystem bloodParticles;
    [HideInInspector]
    public ParticleSystem sparkParticles;
    [HideInInspector]
    public ParticleSystem blueFlameParticles;
    [HideInInspector]
    public ParticleSystem deadPoolParticles;
    
    //Singleton design pattern
    public static ParticleManager Instance { get { return instance; } }
    static ParticleManager instance = null; // THE singlton
    /// <summary>
    /// The first manager to wake claims instance. Any later one destroys its GameObject and returns
    /// before instantiating, so only one set of systems is created.
    /// </summary>
    void Awake()
    {
        // Make singlton unique
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        bloodParticles = Instantiate(bloodParticlePrefab) as ParticleSystem;
        // Each copy is parented here, so it goes with this object when that object is destroyed.
        bloodParticles.transform.parent = transform;
        sparkParticles = Instantiate(sparkParticlePrefab) as ParticleSystem;
        sparkParticles.transform.parent = transform;
        blueFlameParticles = Instantiate(blueFlameParticlePrefab) as ParticleSystem;
        blueFlameParticles.transform.parent = transform;
        deadPoolParticles = Instantiate(deadPoolParticlePrefab) as ParticleSystem;
        deadPoolParticles.transform.parent = transform;
    }
}
