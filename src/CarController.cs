/*
 * Turns player input into the vehicle's weapons. Held FireBullets toggles the bullet and muzzle
 * particles and, on a throttled cadence, raycasts from the bullet spawn point to apply damage.
 * FireMissile and FireNuclear spawn projectiles on one shared cooldown, and held FireLaser spawns
 * short-lived beams and raycasts from the camera. Hits are sorted by tag: most reach an
 * EnemyFireGrounded, while containers are blown up directly.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CarController : MonoBehaviour {

    public Transform mainCam;
    public ParticleSystem muzzle;
    public Transform missileSpawnPosition;
    public Transform bulletSpawnPosition;
   
    public ParticleSystem bullets;
    public GameObject missile;
    public GameObject laser;
    public GameObject nuclearMissile;
    public float bulletDamageValue;
    public float laserDamageValue;
    public GameObject[] fireBtns;
    public GameObject blast;
    public UIManager1 UI;

    [HideInInspector]
    public GameObject laserBeam;

    bool shootingMode;
    bool groundShooting;
    RaycastHit hit;
    float nextFireTime = 0;
    float nextFireTimeSound = 0;
    public float fireRate = 5f;
    public float fireRateSound = 0.2f;
    public float missileRate = 2f;
    Camera camComponent;
    public float missileSpeedAdjustment=1;
    ParticleSystem.EmissionModule bulletFireRate;
    bool transforming;
    AudioSource myAudio;
    /// <summary>
    /// Bits 0 and 9 are set, so the aiming ray in FixedUpdate considers only those two layers.
    /// </summary>
    int layerMask = 0b_1000000001;  // bitmask for distance adjustement layer objects(ground and airplane)


    private void OnEnable()
    {
        transforming = false;

    }

    // Use this for initialization
    void Start () {
        myAudio = GetComponent<AudioSource>();
        bulletFireRate = bullets.emission;
        // The emission module writes through to the particle system, so this sets the visible
        // bullet particle rate; damage cadence is governed separately by fireRateSound.
        bulletFireRate.rate = fireRate;
        FireBtnActivation();
    }
    /// <summary>
    /// Shows only the fire button at index UI.currentWeaponInDialog, which must be a valid index
    /// into fireBtns.
    /// </summary>
    public void FireBtnActivation()
    {
        for (int i = 0; i < fireBtns.Length; i++)
        {
            fireBtns[i].SetActive(false);
        }

        fireBtns[UI.currentWeaponInDialog].SetActive(true);
    }

    // Update is called once per frame
    void Update () {
        
        if (CrossPlatformInputManager.GetButton("FireBullets"))
        {
            // groundShooting tracks the current state so Play and Stop run only when the button
            // changes, not every frame.
            if (!groundShooting)
            {
                groundShooting = true;
                bullets.Play();
                muzzle.Play();
            }
        }
        else if (groundShooting)
        {
            groundShooting = false;
            bullets.Stop();
            muzzle.Stop();
            // Returns the first child of the bullet spawn point to its local origin when firing
            // stops.
            bulletSpawnPosition.GetChild(0).localPosition = Vector3.zero;
        }
        // nextFireTimeSound is set to now plus fireRateSound, and the test adds fireRateSound
        // again, so with 0.2 a hit lands at most every 0.4 seconds.
        if (CrossPlatformInputManager.GetButton("FireBullets") && Time.time > nextFireTimeSound + fireRateSound)
        {
            nextFireTimeSound = Time.time;
            if (Physics.Raycast(bulletSpawnPosition.position, bulletSpawnPosition.forward, out hit, Mathf.Infinity))
            {
                // Enemy hits are damaged only if the hit object has an EnemyFireGrounded; car and
                // Heli hits read it without that check, and Tank hits go to the first child of its
                // first child.
                if (hit.transform.CompareTag("Enemy"))
                {
                    if (hit.transform.gameObject.GetComponent<EnemyFireGrounded>())
                    {
                        hit.transform.gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(bulletDamageValue);

                    }
                }
                else if (hit.transform.CompareTag("car"))
                {
                    hit.transform.gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(bulletDamageValue);
                }
                else if (hit.transform.CompareTag("Heli"))
                {
                    hit.transform.gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(bulletDamageValue);
                }
                else if (hit.transform.CompareTag("Tank"))
                {
                    hit.transform.GetChild(0).GetChild(0).gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(bulletDamageValue);
                }
                else if (hit.transform.CompareTag("Container"))
                {
                    // Containers bypass health: a one-second blast is spawned and the hit
                    // collider's parent is destroyed at once.
                    GameObject blast1 = Instantiate(blast, hit.transform.position, Quaternion.identity);
                    Destroy(blast1, 1);
                    Destroy(hit.transform.parent.gameObject);
                }
            }
            bullets.GetComponent<AudioSource>().Play();
            nextFireTimeSound = nextFireTimeSound + fireRateSound;
        }

        
      // Missile and nuclear share nextFireTime, so firing either delays both, and GetButtonDown
      // allows one shot per press. With missileRate 2 and a shot at t=5, nextFireTime becomes 7
      // and the next shot needs t above 9.
      if (CrossPlatformInputManager.GetButtonDown("FireMissile")  && Time.time > nextFireTime + missileRate)
        {
            nextFireTime = Time.time;
            mainCam.GetComponent<ShakeObject>().ShakeCamera(0.05f, 0.2f);
            Instantiate(missile, missileSpawnPosition.position, missileSpawnPosition.rotation);
            nextFireTime = nextFireTime + missileRate;
        }
        if (CrossPlatformInputManager.GetButtonDown("FireNuclear")  && Time.time > nextFireTime + missileRate)
        {
            nextFireTime = Time.time;
            mainCam.GetComponent<ShakeObject>().ShakeCamera(0.05f, 0.2f);
            Instantiate(nuclearMissile, missileSpawnPosition.position, missileSpawnPosition.rotation);
            nextFireTime = nextFireTime + missileRate;
        }
        if (CrossPlatformInputManager.GetButton("FireLaser"))
        {
            if (Time.time > nextFireTimeSound + fireRateSound)
            {
                nextFireTimeSound = Time.time;
                mainCam.GetComponent<ShakeObject>().ShakeCamera(0.025f, 0.1f);
                // Each beam lasts half a second unless the button is released first, when the else
                // branch destroys the most recent one.
                laserBeam = Instantiate(laser, bulletSpawnPosition.position, bulletSpawnPosition.rotation);
                Destroy(laserBeam, 0.5f);

                // Laser hits follow the camera's forward ray rather than the spawn point. The
                // laser also shares nextFireTimeSound with bullets, so when both buttons are held
                // the bullet block runs first and takes the slot.
                if (Physics.Raycast(mainCam.position, mainCam.forward, out hit, Mathf.Infinity))
                {
                    if (hit.transform.CompareTag("Enemy"))
                    {
                        if (hit.transform.gameObject.GetComponent<EnemyFireGrounded>())
                        {
                            hit.transform.gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(laserDamageValue);

                        }
                    }
                    else if (hit.transform.CompareTag("car"))
                    {
                        hit.transform.gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(laserDamageValue);
                    }
                    else if (hit.transform.CompareTag("Heli"))
                    {
                        hit.transform.gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(laserDamageValue);
                    }
                    else if (hit.transform.CompareTag("Tank"))
                    {
                        hit.transform.GetChild(0).GetChild(0).gameObject.GetComponent<EnemyFireGrounded>().ReduceEnemyHealth(laserDamageValue);
                    }
                    else if (hit.transform.CompareTag("Container"))
                    {
                        GameObject blast1 = Instantiate(blast, hit.transform.position, Quaternion.identity);
                        Destroy(blast1, 1);
                        Destroy(hit.transform.parent.gameObject);
                    }
                }
                bullets.GetComponent<AudioSource>().Play();
                nextFireTimeSound = nextFireTimeSound + fireRateSound;
            }
        }
        else
        {
            Destroy(laserBeam);
        }
    }



    void FixedUpdate()
    {
        // Only while shootingMode is set are both spawn points turned toward whatever the camera's
        // centre ray hits within 10000 units; otherwise they keep their aim.
        if (shootingMode && Physics.Raycast(mainCam.position, mainCam.forward, out hit, 10000f, layerMask)) 
        {
        
        
            bulletSpawnPosition.transform.LookAt(hit.point);     
            missileSpawnPosition.transform.LookAt(hit.point);
        }

    }
}
