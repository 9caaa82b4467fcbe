// The engine's part, shared by the start and the tests: makes objects and sets their fields as the
// scene and the inspector would, runs frames, presses fire buttons and delivers contacts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Scene
{
    /// <summary>
    /// Pending contacts are stored as (from, other, trigger), where from is the object told of the
    /// touch. Both objects need a Collider, since Touching reads their sizes. Run removes each pair
    /// once it is delivered, so a pair reports only one contact.
    /// </summary>
    public static readonly List<(GameObject from, GameObject other, bool trigger)> contacts = new();

    /// <summary>
    /// The parent is set before the position, so x, y and z are world coordinates and the local
    /// offset follows from them. For example, a child made at world z 1 under a parent at z 0.4
    /// gets local z 0.6.
    /// </summary>
    public static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// An inactive object used as a prefab. GameObject.Find does not see it, and no contact
    /// involving it is delivered until it is activated. Instantiate copies of it come out active.
    /// </summary>
    public static GameObject Template(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    public static void Say(string line) => System.Console.WriteLine($"{Time.time:F2}s  {line}");

    /// <summary>
    /// Two boxes touch when their centres are closer than half their summed sizes on every axis,
    /// using strict comparisons. So two unit boxes touch when each coordinate differs by less than
    /// 1, and boxes that only meet face to face do not.
    /// </summary>
    static bool Touching(GameObject a, GameObject b)
    {
        Vector3 d = a.transform.position - b.transform.position;
        Vector3 reach = (a.GetComponent<Collider>().size + b.GetComponent<Collider>().size) / 2;
        return System.Math.Abs(d.x) < reach.x && System.Math.Abs(d.y) < reach.y && System.Math.Abs(d.z) < reach.z;
    }

    // Runs frames of 0.02 s with the button held, delivering each listed contact once, in the frame
    // its colliders first touch.
    public static void Run(float seconds, string button = null)
    {
        // The press is stamped with the next frame number, which is the first Step below.
        // GetButtonDown is therefore true in that frame only.
        if (button != null)
            CrossPlatformInputManager.SetButtonDown(button);
        // The end is trimmed by 0.001 so that float drift in the summed clock cannot add a frame.
        // This way 1.2 s gives exactly 60 frames, even if the clock lands slightly under 1.2 after
        // them.
        for (float end = Time.time + seconds - 0.001f; Time.time < end;)
        {
            Engine.Step(0.02f);
            // The loop walks a copy because delivered pairs are removed from the list inside it.
            foreach (var c in contacts.ToArray())
                if (c.from.activeInHierarchy && c.other.activeInHierarchy && Touching(c.from, c.other))
                {
                    contacts.Remove(c);
                    Say($"{c.other.name} touches {c.from.name}");
                    if (c.trigger)
                        c.from.SendMessage("OnTriggerEnter", c.other.GetComponent<Collider>());
                    else
                        c.from.SendMessage("OnCollisionEnter", new Collision { transform = c.other.transform });
                }
        }
        if (button != null)
            CrossPlatformInputManager.SetButtonUp(button);
    }

    /// <summary>
    /// missionTargets holds one entry, so only mission 1 has a target count. The panels and the
    /// dialog start as inactive templates.
    /// </summary>
    public static GameManager Manager(GameObject player, int targets)
    {
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.player = player.transform;
        manager.playerHealthSlider = Make("HealthBar").AddComponent<Slider>();
        manager.gameOverPanel = Template("GameOverPanel");
        manager.missionDialog = Template("MissionDialog");
        manager.missionDialogText = manager.missionDialog.AddComponent<Text>();
        manager.missionCompletePanel = Template("MissionCompletePanel");
        manager.missionTargets = new[] { targets };
        return manager;
    }

    public static CarController Car(GameObject car)
    {
        CarController guns = car.AddComponent<CarController>();
        guns.UI = car.AddComponent<UIManager1>();
        // Positions are world ones with the car at the origin: the spawn points sit 0.4 ahead
        // along z and the effects 0.5 ahead.
        guns.missileSpawnPosition = Make("MissileSpawn", 0, 0, 0.4f, car.transform).transform;
        guns.bulletSpawnPosition = Make("BulletSpawn", 0, 0, 0.4f, car.transform).transform;
        Make("Tracer", 0, 0, 1, guns.bulletSpawnPosition);
        guns.muzzle = Make("Muzzle", 0, 0, 0.5f, car.transform).AddComponent<ParticleSystem>();
        guns.bullets = Make("Bullets", 0, 0, 0.5f, car.transform).AddComponent<ParticleSystem>();
        guns.bullets.gameObject.AddComponent<AudioSource>();
        guns.missile = Template("Missile");
        guns.nuclearMissile = Template("NuclearMissile");
        guns.laser = Template("LaserBeam");
        guns.blast = Template("Blast");
        guns.bulletDamageValue = 10;
        guns.laserDamageValue = 25;
        // The fire buttons are in this order: bullets 0, missile 1, nuclear 2, laser 3.
        guns.fireBtns = new[] { Make("BulletsButton"), Make("MissileButton"), Make("NuclearButton"), Make("LaserButton") };
        guns.mainCam = Make("MainCamera", 0, 3, -3).transform;
        guns.mainCam.gameObject.AddComponent<Camera>();
        guns.mainCam.gameObject.AddComponent<ShakeObject>();
        return guns;
    }

    // A gun post whose gun sits two levels below the post, as EnemyFireGrounded expects.
    public static EnemyFireGrounded Enemy(string name, float z)
    {
        // The nesting is built inside out: GunPost, then GunBase under it, then the gun under
        // GunBase. All three sit at the same place, and only the gun is tagged Enemy.
        GameObject gun = Make(name, 0, 0, z, Make("GunBase", 0, 0, z, Make("GunPost", 0, 0, z).transform).transform, "Enemy");
        gun.AddComponent<BoxCollider>();
        gun.AddComponent<AudioSource>();
        gun.AddComponent<bl_MiniMapItem>();
        EnemyFireGrounded enemy = gun.AddComponent<EnemyFireGrounded>();
        enemy.mainCanvas = Make("GunCanvas", 0, 1, z, gun.transform);
        enemy.healthSlider = enemy.mainCanvas.AddComponent<Slider>();
        enemy.enemyHealth = enemy.healthSlider.value = 30;
        enemy.bullet = Template("EnemyBullet");
        enemy.bulletSpawnLocation = Make("GunMuzzle", 0, 0, z, gun.transform).transform;
        enemy.gunSound = new AudioClip();
        enemy.blast = Template("Blast");
        enemy.fireRate = enemy.fireRateSound = 0.25f;
        return enemy;
    }

    public static EnemyMissileMover Missile(float x, float z)
    {
        EnemyMissileMover missile = Make("EnemyMissile", x, 0, z).AddComponent<EnemyMissileMover>();
        missile.gameObject.AddComponent<BoxCollider>();
        missile.gameObject.AddComponent<Rigidbody>();
        missile.Lifetime = 10;
        missile.Speed = 8;
        missile.damage = 20;
        missile.collisionEffect = Template("MissileBlast");
        return missile;
    }

    public static PlaneScript Plane(float y, float z)
    {
        PlaneScript plane = Make("EnemyPlane", 0, y, z).AddComponent<PlaneScript>();
        plane.gameObject.AddComponent<BoxCollider>();
        // The canvas is a child placed one unit above the plane.
        plane.mainCanvas = Make("PlaneCanvas", 0, y + 1, z, plane.transform);
        plane.healthSlider = plane.mainCanvas.AddComponent<Slider>();
        plane.enemyHealth = 40;
        plane.blast = Template("Blast");
        return plane;
    }
}
