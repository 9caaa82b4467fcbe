/*
 * Runs a ground enemy that aims at and shoots the player, and holds the health that every player
 * weapon reduces. Update fetches the player from GameManager, checks range, turns the gun, and
 * fires on one cooldown while playing gun sound on another. It is skipped entirely for objects
 * named EnemyHeli, EnemyTruck or EnemyCarBunch. ReduceEnemyHealth updates the slider and, on first
 * death, plays effects, destroys the object or its grandparent, and advances the sub-objective.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyFireGrounded : MonoBehaviour {

    public GameObject bullet;
    public Transform bulletSpawnLocation;

    public float fireRate;
    public float fireRateSound;

    public AudioClip gunSound;
    public float maxRange;
    public int layerMask = 1 << 9; // Player Layer

    public Transform target;

    public float enemyHealth;
    
    public GameObject mainCanvas;
    public Slider healthSlider;
    

    bool startFire;
    public GameObject blast;
    float nextFireTime = 0;
    float nextFireTimeSound = 0;

    AudioSource audioSource;
    Animator anime;
    bool triggerAnime = true;

    Vector3 toPlayer;
    bool isInRange;
    bool dead;
    RaycastHit hit;
    public Transform explosivePosition;
    public GameObject fire;
    public Transform heliExplosivePos;
    GameObject fireInstance;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anime = GetComponent<Animator>();
        // After this inversion the mask selects every layer except layer 9 for the firing raycast.
        layerMask = ~layerMask;
    }

    // Update is called once per frame
    void Update () {

        // Objects with these three names never aim or fire from this script but still take damage
        // through ReduceEnemyHealth.
        if (gameObject.name != "EnemyHeli" && gameObject.name != "EnemyTruck" && gameObject.name != "EnemyCarBunch")
        {
            target = GameManager.instance.player;
            if (GameManager.instance.gameOver)
                return;

            mainCanvas.transform.LookAt(target);

            toPlayer = target.position - transform.position;

            // maxRange is compared with the squared distance, so a value of 2500 means a reach of
            // 50 units.
            if (toPlayer.sqrMagnitude < maxRange)
            {
                isInRange = true;
            }
            else
            {
                isInRange = false;
            }

            if (!isInRange || dead)
            {
                return;
            }

            if (gameObject.name == "EnemyTankGun")
            {
                transform.LookAt(target);
                // The tank gun turns only around Y; pitch and roll are cleared.
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

            }
            bulletSpawnLocation.LookAt(target);
            bullet.transform.LookAt(target);
            bulletSpawnLocation.eulerAngles = new Vector3(0, bulletSpawnLocation.eulerAngles.y, 0);


            // nextFireTime becomes now plus fireRate and the test adds fireRate again, so with
            // fireRate 1 a shot at t=10 allows the next one only after t=12; the sound timer below
            // works the same way.
            if (Time.time > nextFireTime + fireRate)
            {
                nextFireTime = Time.time;
                // The bullet spawns with the yaw-only rotation, but the next line re-aims the
                // spawn point fully at the target, so the damage ray follows the true 3D direction
                // including height.
                Instantiate(bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);
                bulletSpawnLocation.transform.LookAt(target);
                if (Physics.Raycast(bulletSpawnLocation.position, bulletSpawnLocation.forward, out hit, Mathf.Infinity,layerMask))
                {
                    if (hit.transform.CompareTag("Player"))
                    {
                        // Each shot whose ray reaches a Player-tagged object costs the player 1
                        // health, independent of the spawned bullet.
                        GameManager.instance.ReducePlayerHealth(1);

                    }

                }
                nextFireTime = nextFireTime + fireRate;
            }

            if (Time.time > nextFireTimeSound + fireRateSound)
            {
                nextFireTimeSound = Time.time;
                if (audioSource)
                {
                    audioSource.PlayOneShot(gunSound);
                }
                nextFireTimeSound = nextFireTimeSound + fireRateSound;
            }

            if (triggerAnime)
            {

                triggerAnime = false;
            }
        }
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Sphere")
        {
            // A Sphere-tagged trigger deals 1000, killing any enemy with 1000 health or less.
            ReduceEnemyHealth(1000);
        }
    }

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth = enemyHealth - damage;
        // The slider follows health on every hit, including hits that arrive after death.
        healthSlider.value = enemyHealth;
        if (enemyHealth <= 0 && !dead)
        {
            dead = true;
            // This needs a grandparent and must run before the unparenting below, which cuts that
            // link for animated enemies.
            gameObject.transform.parent.parent.tag = "Finish";
            if (anime)
            {
                anime.SetTrigger("Dead");
            }
            else if (gameObject.name == "EnemyTankGun")
            {
               
                if (fire)
                {
                    fireInstance = Instantiate(fire, explosivePosition.position, Quaternion.identity);
                }
                    
            }
            else
            {
                if (fire)
                {
                    fireInstance = Instantiate(fire, explosivePosition.position, Quaternion.identity);

                }
                
            }

            mainCanvas.SetActive(false);
            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }
            if (anime)
            {
                transform.parent = null;
            }
            if (gameObject.name == "EnemyHeli")
            {
                GameObject blast1 = Instantiate(blast, heliExplosivePos.transform.position, heliExplosivePos.transform.rotation);
                GetComponent<bl_MiniMapItem>().DestroyItem(true);
                Destroy(blast1, 2f);

            }
            else
            {
                GameObject blast1 = Instantiate(blast, transform.position, transform.rotation);
                // Only waypoint-driven enemies have their movement stopped and minimap marker
                // removed here.
                if (gameObject.GetComponent<WayPoints>())
                {
                    gameObject.GetComponent<WayPoints>().enabled = false;
                    GetComponent<bl_MiniMapItem>().DestroyItem(true);
                }
                Destroy(blast1, 2f);
            }
            // For the tank gun, the whole grandparent vehicle is removed after 0.5 s along with
            // its minimap marker; any other enemy removes only itself after 0.2 s.
            if (gameObject.name == "EnemyTankGun")
            {
                Destroy(gameObject.transform.parent.parent.gameObject, 0.5f);
                transform.parent.parent.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                Destroy(fireInstance, 0.3f);

            }
            else
            {
                Destroy(gameObject, 0.2f);
                GetComponent<bl_MiniMapItem>().DestroyItem(true);
                Destroy(fireInstance, 0.2f);
            }
            // Runs once per enemy, since the dead flag guards this whole block.
            GameManager.instance.updateSubObjective();
        }
    }
}
