// One test a job, on scenes built as the example builds them, run with Engine.Step.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Scene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene through the Scene helpers, advances time with Run and then checks the
/// state the components leave behind. Checks such as Assert.False(stack) rely on Unity's bool
/// conversion, which is false once an object is destroyed.
/// </summary>
public class JobTests
{
    readonly GameObject player;
    readonly GameManager manager;

    /// <summary>
    /// xUnit creates a fresh instance for every test, so this runs before each one. Engine.Clear
    /// wipes the shared static scene, which is why parallel test runs are disabled for the
    /// assembly.
    /// </summary>
    public JobTests()
    {
        Engine.Clear();
        // The player gets a collider so the mission-zone test can pass
        // player.GetComponent<Collider>() to the zone.
        player = Make("PlayerCar", 0, 0, 0, null, "Player");
        player.AddComponent<BoxCollider>();
        // MissionCompletesWhenItsTargetsAreDown runs against this manager: the first
        // updateSubObjective call leaves the panel hidden and the second shows it.
        manager = Manager(player, 2);
        manager.currentMission = 1;
    }

    [Fact]
    public void GunsHitTheEnemyAheadWhileHeldAndStopOnReleaseThroughTankHullsAndContainers()
    {
        CarController guns = Car(player);
        EnemyFireGrounded enemy = Enemy("EnemyTankGun", 10);
        CrossPlatformInputManager.SetButtonDown("FireBullets");
        // Holding the button for 0.7 s must keep both effects playing while the enemy's health
        // stays at 10. The enemy loses health only further down, once it sits under a Tank object.
        Run(0.7f);
        Assert.True(guns.bullets.isPlaying && guns.muzzle.isPlaying);
        Assert.Equal(10, enemy.enemyHealth);
        CrossPlatformInputManager.SetButtonUp("FireBullets");
        Run(0.1f);
        Assert.False(guns.bullets.isPlaying || guns.muzzle.isPlaying);
        // After release, the first child of the bullet spawn point is expected back at the local
        // origin.
        Assert.Equal(Vector3.zero, guns.bulletSpawnPosition.GetChild(0).localPosition);

        GameObject tank = Make("Tank", 0, 0, 5, null, "Tank");
        tank.AddComponent<BoxCollider>();
        tank.AddComponent<bl_MiniMapItem>();
        // Moving the enemy's grandparent under the tank is what lets the next burst take its
        // health to 0.
        enemy.transform.parent.parent = tank.transform;
        Run(0.5f, "FireBullets");
        Assert.Equal(0, enemy.enemyHealth);
        Object.Destroy(tank);
        // The burst is expected to destroy the Container's parent along with it, so stack tests
        // false.
        GameObject stack = Make("Containers");
        Make("Container", 0, 0, 5, stack.transform, "Container").AddComponent<BoxCollider>();
        Run(0.5f, "FireBullets");
        Assert.False(stack);
    }

    [Fact]
    public void MissileKindsFireACopyAndShakeTheCameraWithinASharedCooldown()
    {
        CarController guns = Car(player);
        // 2.1 s pass before any missile is fired, so the opening shot is not blocked. The missile
        // must then appear at the spawn point and move the camera off (0, 3, -3).
        Run(2.1f);
        Run(0.1f, "FireMissile");
        Assert.Equal(guns.missileSpawnPosition.position, GameObject.Find("Missile").transform.position);
        Assert.NotEqual(new Vector3(0, 3, -3), guns.mainCam.position);
        // Firing the nuclear kind 0.1 s after the missile produces nothing, so both kinds share
        // one cooldown. After 4 more seconds it fires.
        Run(0.1f, "FireNuclear");
        Assert.Null(GameObject.Find("NuclearMissile"));
        Run(4);
        Run(0.1f, "FireNuclear");
        Assert.NotNull(GameObject.Find("NuclearMissile"));
    }

    [Fact]
    public void LaserHitsTheEnemyInTheCameraLineAndGoesOnRelease()
    {
        CarController guns = Car(player);
        // The camera is at the origin and the player at x 5, and the beam still has to hit the
        // enemy. 0.3 s of fire takes the enemy from 10 to 5, and one step without the button
        // removes the beam.
        player.transform.position = new Vector3(5, 0, 0);
        guns.mainCam.position = Vector3.zero;
        EnemyFireGrounded enemy = Enemy("EnemyGun", 10);
        Run(0.3f, "FireLaser");
        Assert.True(guns.laserBeam);
        Assert.Equal(5, enemy.enemyHealth);
        Run(0.1f);
        Assert.False(guns.laserBeam);
    }

    [Fact]
    public void OnlyTheChosenWeaponsFireButtonIsShown()
    {
        CarController guns = Car(player);
        // Index 2 picks the third of the four buttons, so only fireBtns[2] stays active after a
        // step.
        guns.UI.currentWeaponInDialog = 2;
        Run(0.02f);
        Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(guns.fireBtns, b => b.activeSelf));
    }

    [Fact]
    public void EnginePitchFollowsSpeedAndIsMutedWithTheIdleSoundBelowTwo()
    {
        AudioSource engine = player.AddComponent<AudioSource>();
        CarSound sound = player.AddComponent<CarSound>();
        sound.rb = player.AddComponent<Rigidbody>();
        sound.idleAudio = Make("Idle");
        // At speed 20 the expected pitch is 1.6, with sound on and the idle object hidden. At
        // speed 1, below 2, the engine is muted and the idle object shown.
        sound.rb.velocity = new Vector3(0, 0, 20);
        Run(0.02f);
        Assert.Equal(1.6f, engine.pitch, 3);
        Assert.False(engine.mute || sound.idleAudio.activeSelf);
        sound.rb.velocity = new Vector3(0, 0, 1);
        Run(0.02f);
        Assert.True(engine.mute && sound.idleAudio.activeSelf);
    }

    [Fact]
    public void CameraClosesOnItsPointBehindTheTargetLooksAtItAndComesInFrontOfAnObstacle()
    {
        CamStats stats = player.AddComponent<CamStats>();
        // With the player at the origin, distance 4 and height 2 put the target point at (0, 2,
        // -4). After 3 s the camera should be within 0.01 of that point and face the player.
        stats.distance = 4;
        stats.height = 2;
        GameObject cam = Make("Camera", 10, 10, 10);
        cam.AddComponent<CameraSmoothFollow>().target = player.transform;
        Run(3);
        Assert.True((cam.transform.position - new Vector3(0, 2, -4)).magnitude < 0.01f);
        Assert.True(Vector3.Dot(cam.transform.forward, -cam.transform.position.normalized) > 0.999f);
        // A unit box centred at z -2 lies between that point and the player. One step later the
        // camera is expected at z -1.5, the box's side nearest the player.
        Make("Obstacle", 0, 1, -2).AddComponent<BoxCollider>();
        Run(0.02f);
        Assert.Equal(-1.5f, cam.transform.position.z, 3);
    }

    [Fact]
    public void EnemyInSquaredRangeTurnsToThePlayerAndShootsItUnlessTheGameIsOver()
    {
        EnemyFireGrounded enemy = Enemy("EnemyTankGun", 10);
        player.transform.position = new Vector3(10, 0, 10);
        // The range threshold falls between 99 and 101 for this layout. At 99 no shot lands, and
        // at 101 none lands while gameOver is set. Once gameOver is cleared, the enemy turns to
        // yaw 90 and one bullet takes health from 100 to 97.
        enemy.maxRange = 99;
        Run(1.1f);
        Assert.Equal(100, manager.playerHealth);
        enemy.maxRange = 101;
        manager.gameOver = true;
        Run(1.1f);
        Assert.Equal(100, manager.playerHealth);
        manager.gameOver = false;
        Run(1.1f);
        Assert.Equal(90, enemy.transform.eulerAngles.y, 3);
        Assert.NotNull(GameObject.Find("EnemyBullet"));
        Assert.Equal(97, manager.playerHealth);
    }

    [Fact]
    public void EnemyDiesOnceRetaggedBlownUpOffTheMinimapAndCounted()
    {
        EnemyFireGrounded enemy = Enemy("EnemyGun", 10);
        // After 10 damage the slider reads 20, and the next two hits of 20 kill the enemy. Its
        // grandparent is retagged Finish and a Blast appears; 0.25 s later the enemy and its
        // minimap item are gone and one target is counted.
        enemy.ReduceEnemyHealth(10);
        Assert.Equal(20, enemy.healthSlider.value);
        enemy.ReduceEnemyHealth(20);
        enemy.ReduceEnemyHealth(20);
        Assert.Equal("Finish", enemy.transform.parent.parent.tag);
        Assert.NotNull(GameObject.Find("Blast"));
        Run(0.25f);
        Assert.False(enemy || enemy.GetComponent<bl_MiniMapItem>());
        Assert.Equal(1, manager.targetsDown);
        EnemyFireGrounded other = Enemy("EnemyGun", 10);
        // Contact with a Sphere-tagged collider is expected to leave a fresh enemy at -970 health.
        other.gameObject.SendMessage("OnTriggerEnter", Make("Sphere", 0, 0, 0, null, "Sphere").AddComponent<BoxCollider>());
        Assert.Equal(-970, other.enemyHealth);
    }

    [Fact]
    public void EnemyMissileFliesHurtsThePlayerItHitsAndGoesOnAnyHitOrWithItsLifetime()
    {
        // After 0.1 s the first missile is expected at z 0.8.
        EnemyMissileMover[] missiles = { Missile(0, 0), Missile(5, 0), Missile(10, 0) };
        Run(0.1f);
        Assert.Equal(0.8f, missiles[0].transform.position.z, 3);
        // A hit on the player costs 20 health (100 to 80) and leaves a MissileBlast. A hit on any
        // other object also removes its missile, while the untouched third missile goes only when
        // its lifetime ends, within 10 s.
        missiles[0].gameObject.SendMessage("OnCollisionEnter", new Collision { transform = player.transform });
        missiles[1].gameObject.SendMessage("OnCollisionEnter", new Collision { transform = Make("Wall").transform });
        Run(0.02f);
        Assert.Equal(80, manager.playerHealth);
        Assert.NotNull(GameObject.Find("MissileBlast"));
        Assert.False(missiles[0] || missiles[1]);
        Assert.True(missiles[2]);
        Run(10);
        Assert.False(missiles[2]);
    }

    [Fact]
    public void ObstacleHitByThePlayerEndsTheGame()
    {
        GameObject wall = Make("Wall");
        wall.AddComponent<DestroyPlayer>();
        // Only a collision with the player is sent, and it must both set gameOver and show the
        // panel.
        wall.SendMessage("OnCollisionEnter", new Collision { transform = player.transform });
        Assert.True(manager.gameOver && manager.gameOverPanel.activeSelf);
    }

    [Fact]
    public void NuclearBlastTakesContainersWithTheirParentAndTheTankThenHides()
    {
        DestroyNuclearObject nuke = Make("NuclearBlast").AddComponent<DestroyNuclearObject>();
        nuke.blast = Template("Blast");
        GameObject stack = Make("Containers");
        GameObject container = Make("Container", 0, 0, 0, stack.transform, "Container");
        GameObject tank = Make("EnemyTank");
        bl_MiniMapItem item = tank.AddComponent<bl_MiniMapItem>();
        // The container enters first and the tank second. One step later the tank's minimap item
        // is gone and one target is counted; after 1 s the container's parent and the tank are
        // both destroyed. DestroyObject then only deactivates the blast.
        nuke.gameObject.SendMessage("OnTriggerEnter", container.AddComponent<BoxCollider>());
        nuke.gameObject.SendMessage("OnTriggerEnter", tank.AddComponent<BoxCollider>());
        Run(0.02f);
        Assert.False(item);
        Assert.Equal(1, manager.targetsDown);
        Run(1);
        Assert.False(stack || tank);
        nuke.DestroyObject();
        Assert.False(nuke.gameObject.activeSelf);
    }

    [Fact]
    public void CarAtNoHealthBlowsUpPlaysItsAnimationAndGoesThreeSecondsLater()
    {
        CarDamage car = Make("EnemyCar").AddComponent<CarDamage>();
        Animation animation = car.gameObject.AddComponent<Animation>();
        car.blast = Template("Blast");
        // 20 damage starts the animation and spawns a Blast at once. The car must still exist
        // after 2.9 s and be gone by 3.1 s.
        car.ReduceCarHealth(20);
        Assert.True(animation.isPlaying);
        Assert.NotNull(GameObject.Find("Blast"));
        Run(2.9f);
        Assert.True(car);
        Run(0.2f);
        Assert.False(car);
    }

    [Fact]
    public void PlaneAtNoHealthHidesItsCanvasLosesItsColliderCountsAndIsGone()
    {
        PlaneScript plane = Plane(10, 0);
        // Two hits of 40 bring the plane down at once: its canvas is hidden, its collider disabled
        // and one target counted. The object itself is gone after 3.1 s.
        plane.ReduceEnemyHealth(40);
        plane.ReduceEnemyHealth(40);
        Assert.False(plane.mainCanvas.activeSelf || plane.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, manager.targetsDown);
        Assert.NotNull(GameObject.Find("Blast"));
        Run(3.1f);
        Assert.False(plane);
    }

    [Fact]
    public void OnlyThePlayerEnteringTheZoneStartsItsMission()
    {
        StartMission start = Make("Zone").AddComponent<StartMission>();
        start.missionNumb = 2;
        start.missionText = "Take the bridge";
        // The truck's collider must leave the dialog hidden. The player's own collider opens it
        // with the zone's text and moves currentMission from 1 to 2.
        start.gameObject.SendMessage("OnTriggerEnter", Make("Truck").AddComponent<BoxCollider>());
        Assert.False(manager.missionDialog.activeSelf);
        start.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.True(manager.missionDialog.activeSelf);
        Assert.Equal("Take the bridge", manager.missionDialogText.text);
        Assert.Equal(2, manager.currentMission);
    }

    [Fact]
    public void MissionCompletesWhenItsTargetsAreDown()
    {
        manager.updateSubObjective();
        Assert.False(manager.missionCompletePanel.activeSelf);
        manager.updateSubObjective();
        Assert.True(manager.missionCompletePanel.activeSelf);
    }

    [Fact]
    public void PlayerDamageLowersHealthAndItsSliderUntilTheGameIsOver()
    {
        // 30 damage leaves 70 on the slider without ending the game. 70 more reaches 0 and ends
        // it, and the further 5 is expected to keep health at 0.
        manager.ReducePlayerHealth(30);
        Assert.Equal(70, manager.playerHealthSlider.value);
        Assert.False(manager.gameOver);
        manager.ReducePlayerHealth(70);
        manager.ReducePlayerHealth(5);
        Assert.Equal(0, manager.playerHealth);
        Assert.True(manager.gameOver && manager.gameOverPanel.activeSelf);
    }

    [Fact]
    public void PatrolDrivesFromPointToPointAndStopsWhenDisabled()
    {
        WayPoints patrol = Make("EnemyTruck").AddComponent<WayPoints>();
        patrol.points = new[] { Make("A", 0, 0, 1).transform, Make("B", 1, 0, 1).transform };
        // After 0.4 s the truck should have passed A at (0, 0, 1) and be partway to B, facing yaw
        // 90 along +x. Disabling the component must then freeze it in place.
        Run(0.4f);
        Vector3 position = patrol.transform.position;
        Assert.Equal(1, position.z, 3);
        Assert.InRange(position.x, 0.1f, 0.9f);
        Assert.Equal(90, patrol.transform.eulerAngles.y, 3);
        patrol.enabled = false;
        Run(0.1f);
        Assert.Equal(position, patrol.transform.position);
    }
}
