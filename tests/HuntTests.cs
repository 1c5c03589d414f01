/*
 * Tests that a hunting game's scripts behave correctly in a simulated scene. Each test rebuilds
 * the scene for one level, drives it through the player's own handlers (shooting, touching,
 * vehicle buttons), advances simulated time, and checks the UI, animators, tags and counters that
 * result. Shoot and Touch stand in for real input, and Mission and Complete read the text and
 * panel that show progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and Player_Raycast's counters are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts at work in the example's scene, each test in a new one.
public class HuntTests
{
    /// <summary>
    /// Replaced by Play in every test, so no test sees another test's player.
    /// </summary>
    Player_Raycast player;

    /// <summary>
    /// The level is stored before the build, and one step is passed so the first frame has run
    /// before a test makes its checks.
    /// </summary>
    void Play(int level)
    {
        Scene.Clear();
        PlayerPrefs.SetInt("Level", level);
        player = Hunt.Build();
        Scene.Pass(Scene.step);
    }

    /// <summary>
    /// The second child of the objective dialog's first child holds the mission text that is typed
    /// out.
    /// </summary>
    Text Mission => player.Objective_Dialouge.transform.GetChild(0).GetChild(1).GetComponent<Text>();
    bool Complete => player.GameController.GetComponent<GameController>().LevelComplete_Panel.activeSelf;
    Animator HunterAnimator => player.GetComponent<Animator>();
    EVP.VehicleManager Manager => player.VehMngr.GetComponent<EVP.VehicleManager>();

    /// <summary>
    /// Aims the ray at the named object before the button is pressed, so the shot resolves against
    /// it.
    /// </summary>
    void Shoot(string name)
    {
        Hunt.Aim(player, Scene.Find(name));
        player.every_time_shooting(true);
        player.ShootBtn();
    }

    /// <summary>
    /// Acts as if the hunter had touched the named object, by sending OnCollisionStay with that
    /// object's collider.
    /// </summary>
    void Touch(string name) => player.SendMessage("OnCollisionStay", new Collision { collider = Scene.Find(name).GetComponent<Collider>() });

    [Fact]
    public void LevelSetsTheGoalAndShowsTheObjective()
    {
        // Set to a nonzero value beforehand, so the final check shows that starting a level resets
        // the count.
        Player_Raycast.Total_enemy_Killed = 5;
        Play(3);
        Assert.Equal(3, Player_Raycast.objective_enemy_count);
        Assert.Equal("/3", player.objective_Count.text);
        Assert.True(player.Objective_Dialouge.activeSelf);
        Assert.Equal("Kill 3 Enemies To Complete Mission", Mission.text);
        Assert.Equal(0, Player_Raycast.Total_enemy_Killed);
    }

    [Fact]
    public void LevelOutsideOneToTenLeavesTheObjective()
    {
        // Set beforehand, so the check shows that level 11 leaves it unchanged.
        Player_Raycast.objective_enemy_count = 7;
        Play(11);
        Assert.Equal(7, Player_Raycast.objective_enemy_count);
        Assert.Equal("/0", player.objective_Count.text);
        Assert.False(player.Objective_Dialouge.activeSelf);
        Assert.Equal("", Mission.text);
    }

    [Fact]
    public void MissionTypesOutOneCharacterAtATime()
    {
        Play(1);
        var box = new GameObject("Box").AddComponent<Text>();
        box.text = "Go";
        // A second typer with its own box shows that each typer only writes to its own text: after
        // one step the box holds "G" and the mission holds "K".
        new GameObject("Typer").AddComponent<Typer>().UIText = box;
        Scene.Pass(Scene.step);
        Assert.Equal("K", Mission.text);
        Assert.Equal("G", box.text);
        // 0.06 s adds one more character, and 2 s is enough for all 34 characters of the mission
        // to appear.
        Scene.Pass(0.06);
        Assert.Equal("Ki", Mission.text);
        Scene.Pass(2);
        Assert.Equal("Kill 1 Enemies To Complete Mission", Mission.text);
    }

    [Fact]
    public void CrosshairTurnsRedOverAnEnemyOnly()
    {
        Play(1);
        // The Tiger counts as an enemy and the Bus does not, so the crosshair changes color only
        // for the Tiger.
        Hunt.Aim(player, Scene.Find("Tiger"));
        Scene.Pass(Scene.step);
        Assert.Equal(Color.red, player.CRosshair.GetComponent<Image>().color);
        Hunt.Aim(player, Scene.Find("Bus"));
        Scene.Pass(Scene.step);
        Assert.Equal(Color.white, player.CRosshair.GetComponent<Image>().color);
    }

    [Fact]
    public void ShotKillsTheEnemyUnderTheRayHalfASecondLater()
    {
        Play(2);
        var zebra = Scene.Find("Zebra");
        Shoot("Zebra");
        // 0.48 s is just short of the half-second delay, so there is no flash yet. One more step
        // passes the delay and the kill resolves.
        Scene.Pass(0.48);
        Assert.False(player.MuzzleFlash.activeSelf);
        Scene.Pass(Scene.step);
        Assert.True(player.MuzzleFlash.activeSelf);
        Assert.True(zebra.GetComponent<Animator>().bools["Death"]);
        Assert.False(zebra.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("1", player.total_objective.text);
        // Both sounds play on the main camera, the fire sound before the death sound.
        Assert.Equal(new[] { "fire", "death" }, player.MainCAmera.GetComponent<AudioSource>().played.Select(c => c.name));
        Assert.Equal("Untagged", zebra.tag);
        // 0.2 s later the flash is off and the hunter is back to idle.
        Scene.Pass(0.2);
        Assert.False(player.MuzzleFlash.activeSelf);
        Assert.False(HunterAnimator.bools["Shoot"]);
        Assert.True(HunterAnimator.bools["Idle"]);
        // After 6 s the zebra is destroyed, and Unity's bool conversion returns false for a
        // destroyed object.
        Scene.Pass(6);
        Assert.False(zebra);
    }

    [Fact]
    public void ShotAtNothingCountsNothingAndFireSoundWaitsHalfASecond()
    {
        Play(1);
        // Two presses 0.1 s apart with no target: by 0.6 s only one sound has played, and no kill
        // has been counted.
        player.ShootBtn();
        Scene.Pass(0.1);
        player.ShootBtn();
        Scene.Pass(0.5);
        Assert.Single(player.MainCAmera.GetComponent<AudioSource>().played);
        Assert.Equal(0, Player_Raycast.Total_enemy_Killed);
        Assert.False(Complete);
    }

    [Fact]
    public void LevelCompletesAtTheGoal()
    {
        // Level 2 needs two kills, so the first kill does not complete it.
        Play(2);
        Shoot("Tiger");
        Scene.Pass(0.6);
        Assert.False(Complete);
        Shoot("Hippo");
        Scene.Pass(0.6);
        Assert.True(Complete);
    }

    [Fact]
    public void FourthHitKillsTheEnemyAndCountsTowardTheGoal()
    {
        Play(1);
        var gazelle = Scene.Find("Gazelle");
        // Three hits leave the gazelle marked as hit, still moving and still tagged as an enemy.
        for (var i = 0; i < 3; i++)
            gazelle.GetComponent<Health_Bar_Decreas>().Death_OFEnemy();
        Assert.True(gazelle.GetComponent<Rendom_NevMesh>().get_hit);
        Assert.True(gazelle.GetComponent<Rendom_NevMesh>().enabled);
        Assert.Equal("enemy", gazelle.tag);
        // The fourth hit empties the slider, stops the movement script, triggers "die" and removes
        // the tag.
        gazelle.GetComponent<Health_Bar_Decreas>().Death_OFEnemy();
        Assert.Equal(0, gazelle.GetComponent<Slider>().value);
        Assert.False(gazelle.GetComponent<Rendom_NevMesh>().enabled);
        Assert.Contains("die", gazelle.GetComponent<Animator>().triggers);
        Assert.Equal("Untagged", gazelle.tag);
        // A hit after death does not count again, so the total stays "1". That meets level 1's
        // goal of one kill.
        gazelle.GetComponent<Health_Bar_Decreas>().Death_OFEnemy();
        Scene.Pass(1);
        Assert.Equal("1", player.total_objective.text);
        Assert.True(Complete);
        Assert.True(gazelle.activeSelf);
        // Still active 1 s after death and gone after 4 s.
        Scene.Pass(3);
        Assert.False(gazelle.activeSelf);
    }

    [Fact]
    public void ListedAnimalDiesAtOnce()
    {
        Play(1);
        var tiger = Scene.Find("Tiger");
        // The Tiger is one of the listed animals, so everything shuts down at once and the object
        // is deactivated within 4 s.
        tiger.GetComponent<Health_Bar_Decreas>().Death_Of_OtherAnimal();
        Assert.False(tiger.GetComponent<Rendom_NevMesh>().enabled);
        Assert.False(tiger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        Assert.Equal("Death", tiger.GetComponent<Animation>().lastPlayed);
        Assert.False(tiger.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Untagged", tiger.tag);
        Scene.Pass(4);
        Assert.False(tiger.activeSelf);
    }

    [Fact]
    public void UnlistedAnimalIsLeftAsItWas()
    {
        Play(1);
        var buffalo = Scene.Find("Buffalo");
        // The Buffalo is not listed, so nothing changes, even after 4 s.
        buffalo.GetComponent<Health_Bar_Decreas>().Death_Of_OtherAnimal();
        Scene.Pass(4);
        Assert.True(buffalo.activeSelf);
        Assert.Equal("enemy", buffalo.tag);
        Assert.True(buffalo.GetComponent<BoxCollider>().enabled);
        Assert.Null(buffalo.GetComponent<Animation>().lastPlayed);
    }

    [Fact]
    public void EnterButtonSeatsTheHunterInTheTouchedVehicle()
    {
        Play(1);
        // Kept so the test can check that the hunter becomes a child of the vehicle, placed at the
        // vehicle's first child.
        var vehicle = Scene.Find("L200-Red").transform;
        Touch("L200-Red");
        Assert.True(player.control_shift_butten.activeSelf);
        player.Car_Character();
        Assert.Equal(34, Manager.currentVehicle);
        Assert.Equal("Vehicle Camera", Camera.main.name);
        Assert.False(player.Canves_Shoot.activeSelf);
        Assert.True(player.Vehicle_Canves.activeSelf);
        Assert.False(player.Hunter.activeSelf);
        Assert.Same(vehicle, player.Hunter.transform.parent);
        Assert.Equal(vehicle.GetChild(0).position, player.Hunter.transform.position);
    }

    [Fact]
    public void EnterButtonNeedsAVehicleTouchedAndOtherTouchesHideIt()
    {
        Play(1);
        // With no vehicle touched, the enter button changes nothing.
        player.Car_Character();
        Assert.Equal("Main Camera", Camera.main.name);
        Assert.True(player.Hunter.activeSelf);
        Assert.False(player.Vehicle_Canves.activeSelf);
        // The Bus touch shows the button, and the later Zebra touch hides it again.
        Touch("Bus");
        Touch("Zebra");
        Assert.False(player.control_shift_butten.activeSelf);
    }

    [Fact]
    public void LeaveButtonBringsTheHunterBack()
    {
        Play(1);
        Touch("Bus");
        player.Car_Character();
        player.Leave_Vehicle();
        Assert.Equal("Main Camera", Camera.main.name);
        Assert.True(player.Canves_Shoot.activeSelf);
        Assert.True(player.Hunter.activeSelf);
        Assert.Null(player.Hunter.transform.parent);
        Assert.True(HunterAnimator.bools["Roll_Jump"]);
        Assert.False(Manager.enabled);
        // The vehicle canvas stays visible until the pointer is lifted, which also ends the roll
        // jump.
        Assert.True(player.Vehicle_Canves.activeSelf);
        player.Leave_Vehicle_Pointer_Up();
        Assert.False(player.Vehicle_Canves.activeSelf);
        Assert.False(HunterAnimator.bools["Roll_Jump"]);
    }
}
