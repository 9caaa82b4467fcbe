// The start: one scene with one of each class, run for a few seconds of frames; each line printed is
// read from the objects.
using UnityEngine;
using static Scene;

static class Program
{
    static void Main()
    {
        // The car sits at the origin and is tagged Player. Scene.Car places the parts it adds
        // relative to this point.
        GameObject car = Make("PlayerCar", 0, 0, 0, null, "Player");
        GameManager manager = Manager(car, 3);
        car.AddComponent<BoxCollider>();
        CarController guns = Car(car);
        // Index 1 of fireBtns is MissileButton.
        guns.UI.currentWeaponInDialog = 1;
        car.AddComponent<CamStats>();
        AudioSource engine = car.AddComponent<AudioSource>();
        CarSound sound = car.AddComponent<CarSound>();
        // The same Rigidbody is given to CarSound and kept here. The run moves the car only by
        // setting this velocity, which Engine.Step adds each frame.
        Rigidbody body = sound.rb = car.AddComponent<Rigidbody>();
        sound.idleAudio = Make("IdleSound", 0, 0, 0, car.transform);
        Transform cam = guns.mainCam;
        cam.gameObject.AddComponent<CameraSmoothFollow>().target = car.transform;
        EnemyFireGrounded enemy = Enemy("EnemyGun", 20);
        enemy.maxRange = 900;
        // This is the gun's grandparent, GunPost, because Scene.Enemy nests GunPost, then GunBase,
        // then the gun.
        Transform post = enemy.transform.parent.parent;

        WayPoints truck = Make("EnemyTruck", 20, 0, 0).AddComponent<WayPoints>();
        // The truck starts on Point2's position and heads for Point1 first. At WayPoints' default
        // speed of 5 it takes 2 s to reach each point, so one round trip takes 4 s.
        truck.points = new[] { Make("Point1", 20, 0, 10).transform, Make("Point2", 20, 0, 0).transform };
        GameObject containers = Make("Containers", -20, 0, 20);
        GameObject container = Make("Container", -20, 0, 20, containers.transform, "Container");
        container.AddComponent<BoxCollider>();
        GameObject tank = Make("EnemyTank", -20, 0, 22);
        tank.AddComponent<BoxCollider>();
        tank.AddComponent<bl_MiniMapItem>();
        GameObject nuke = Template("NuclearBlast");
        nuke.transform.position = new Vector3(-20, 0, 21);
        // A 6-unit box centred at (-20, 0, 21) touches any unit box whose centre is closer than
        // 3.5 on each axis. Both the container at z 20 and the tank at z 22 fall inside.
        nuke.AddComponent<BoxCollider>().size = new Vector3(6, 6, 6);
        DestroyNuclearObject nuclearBlast = nuke.AddComponent<DestroyNuclearObject>();
        nuclearBlast.blast = guns.blast;

        EnemyMissileMover missile = Missile(30, 6);
        // A yaw of 270 degrees turns its forward (z) to (-1, 0, 0), so it points from x 30 toward
        // the car's line at x 0.
        missile.transform.eulerAngles = new Vector3(0, 270, 0);
        PlaneScript plane = Plane(10, 30);
        CarDamage enemyCar = Make("EnemyCar", 10, 0, 30).AddComponent<CarDamage>();
        enemyCar.gameObject.AddComponent<Animation>();
        enemyCar.blast = guns.blast;

        GameObject zone = Make("MissionZone", 0, 0, 3);
        zone.AddComponent<BoxCollider>();
        StartMission start = zone.AddComponent<StartMission>();
        start.missionNumb = 1;
        start.missionText = "Destroy the gun post, the plane and the tank";
        GameObject wall = Make("Wall", -3, 0, 6);
        wall.AddComponent<BoxCollider>();
        wall.AddComponent<DestroyPlayer>();
        // Each pair is delivered once, to its first object, in the frame its boxes first overlap
        // while both objects are active. The nuke pairs therefore wait until the nuke is activated
        // below.
        contacts.AddRange(new[] { (zone, car, true), (missile.gameObject, car, false), (wall, car, false), (nuke, container, true), (nuke, tank, true) });

        body.velocity = new Vector3(0, 0, 5);
        // The run is 60 frames of 0.1 units each, taking the car to z 6. The car enters the 1-unit
        // zone at z 3 once it passes z 2, about 0.42 s in.
        Run(1.2f);
        Say($"car at {car.transform.position}, pitch {engine.pitch:F2}, camera at {cam.position}, button {System.Array.Find(guns.fireBtns, b => b.activeSelf).name}");
        Say($"mission {manager.currentMission} dialog {manager.missionDialog.activeSelf}: {manager.missionDialogText.text}");
        body.velocity = Vector3.zero;
        Run(0.1f);
        Say($"car stopped: muted {engine.mute}, idle sound {sound.idleAudio.activeSelf}; shot: player health {manager.playerHealth}, slider {manager.playerHealthSlider.value}");
        // The button counts as newly pressed only in the first of these 75 frames, and as held for
        // all of them.
        Run(1.5f, "FireBullets");
        Say($"guns: bullets {guns.bullets.isPlaying}; gun post health {enemy.enemyHealth}, slider {enemy.healthSlider.value}, post tag {post.tag}, gone {!enemy}, targets down {manager.targetsDown}");
        Run(0.1f, "FireMissile");
        // The tracer is BulletSpawn's first child. It was made at world z 1 under BulletSpawn at z
        // 0.4, so it started at local z 0.6.
        Say($"guns released: bullets {guns.bullets.isPlaying}, tracer at {guns.bulletSpawnPosition.GetChild(0).localPosition}; missile at {GameObject.Find("Missile").transform.position}, camera at {cam.position}");
        // The player's missile script is not part of this project: its hits are delivered here.
        plane.ReduceEnemyHealth(40);
        enemyCar.ReduceCarHealth(20);
        Say($"plane hit: canvas {plane.mainCanvas.activeSelf}, collider {plane.GetComponent<BoxCollider>().enabled}, targets down {manager.targetsDown}; car animation {enemyCar.GetComponent<Animation>().isPlaying}");
        Run(4.5f);
        Say($"player health {manager.playerHealth}, enemy missile gone {!missile}, plane gone {!plane}, enemy car gone {!enemyCar}");
        Run(0.1f, "FireNuclear");
        // Activating the nuke lets its two contact pairs be delivered in the following frames.
        nuke.SetActive(true);
        Run(1.1f);
        Say($"nuclear missile: {GameObject.Find("NuclearMissile") != null}; containers gone {!containers}, tank gone {!tank}, targets down {manager.targetsDown}, mission complete {manager.missionCompletePanel.activeSelf}");
        // The blast's animation event at its end.
        nuclearBlast.DestroyObject();
        Run(0.3f, "FireLaser");
        Say($"blast shown {nuke.activeSelf}; laser beam {guns.laserBeam != null}");
        Run(0.1f);
        // The runs add up to 9 s by now. With a 4 s round trip, that puts the truck about 1 s into
        // a new trip from Point2, near z 5.
        Say($"laser released: beam {guns.laserBeam != null}; truck at {truck.transform.position}");
        // Moving along x at -5 per second, the car's box meets the wall at x -3 once it passes x
        // -2. That happens about 0.42 s into this 0.6 s run.
        body.velocity = new Vector3(-5, 0, 0);
        Run(0.6f);
        Say($"game over {manager.gameOver}, panel {manager.gameOverPanel.activeSelf}, player health {manager.playerHealth}");
    }
}
