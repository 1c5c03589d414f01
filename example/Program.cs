// The host's part, which the engine plays in the game: builds the scene in code from the scripts,
// hands them their inspector fields, delivers the player's input and lets game time pass.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Hunt
{
    /// <summary>
    /// Animal i stands at x = -13.5 + 3i, so Gazelle is at -13.5, lioness at -4.5 and Buffalo at
    /// 13.5; commands must name each animal with this exact spelling and case.
    /// </summary>
    static readonly string[] Animals = { "Gazelle", "Hyena", "Tiger", "lioness", "Lion_LP", "cheetah", "Elephant", "Zebra", "Hippo", "Buffalo" };
    /// <summary>
    /// Vehicle i stands at x = 20 + 5i, from 20 for Sport Coupe to 55 for Coupe_1B, clear of the
    /// animals' row.
    /// </summary>
    static readonly string[] Vehicles = { "Sport Coupe", "Bus", "L200-Blue", "L200-Red", "Red_Coupe", "Supersport", "Supersport_1A", "Coupe_1B" };

    /// <summary>
    /// A null parent leaves a root object, since parent?.transform gives null; the GameObject
    /// constructor already adds the object to the scene, so Scene.Find reaches it by name.
    /// </summary>
    static GameObject Add(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Both cameras carry the MainCamera tag, so whether they are active decides which one
    /// Camera.main returns and Status prints.
    /// </summary>
    static GameObject AddCamera(string name, bool active)
    {
        var o = Add(name, null, active, "MainCamera");
        o.AddComponent<Camera>();
        o.AddComponent<AudioSource>();
        return o;
    }

    /// <summary>
    /// The position is set after parenting, so it is a world position; the box is centred there,
    /// and size gives the full side lengths.
    /// </summary>
    static GameObject Body(string name, GameObject parent, Vector3 position, Vector3 size, string tag)
    {
        var o = Add(name, parent, true, tag);
        o.transform.position = position;
        o.AddComponent<BoxCollider>().size = size;
        return o;
    }

    // The scene: the Hunter with its gun, cameras and UI, ten animals in a row 10 m ahead and eight
    // vehicles beside them.
    public static Player_Raycast Build()
    {
        var hunter = Body("Hunter", null, new Vector3(0, 0, 0), new Vector3(1, 2, 1), "Untagged");
        hunter.layer = 9;
        hunter.AddComponent<Animator>();
        var player = hunter.AddComponent<Player_Raycast>();
        player.Hunter = hunter;
        player.raycast_object = Add("Gun", hunter);
        // A ray along +z from here does not hit the hunter's own box: it enters that box at -1,
        // and BoxCollider.Entry counts only entries beyond 0.
        player.raycast_object.transform.position = new Vector3(0, 0, 0.5f);
        player.ray_range = 100;
        player.FireSound = new AudioClip { name = "fire" };
        player.deathSound = new AudioClip { name = "death" };
        player.MainCAmera = AddCamera("Main Camera", true);
        player.MainCamra_Edy = AddCamera("Vehicle Camera", false);
        player.Canves_Shoot = Add("Shoot Canvas");
        player.Vehicle_Canves = Add("Vehicle Canvas", null, false);
        player.CRosshair = Add("Crosshair");
        player.CRosshair.AddComponent<Image>();
        player.control_shift_butten = Add("Enter Button", null, false);
        player.total_objective = Add("Kills").AddComponent<Text>();
        player.total_objective.text = "0";
        player.objective_Count = Add("Goal").AddComponent<Text>();
        player.objective_Count.text = "/0";
        player.MuzzleFlash = Add("Muzzle Flash", null, false);
        player.Objective_Dialouge = Add("Objective Dialogue", null, false);
        var panel = Add("Dialogue Panel", player.Objective_Dialouge);
        // Status reads the mission text as child 1 of the panel, so Title must stay the first
        // child and Mission the second.
        Add("Title", panel);
        var mission = Add("Mission", panel);
        mission.AddComponent<Typer>().UIText = mission.AddComponent<Text>();
        player.GameController = Add("GameController");
        player.GameController.AddComponent<GameController>().LevelComplete_Panel = Add("Level Complete", null, false);
        var objective = Add("Level_Objective");
        objective.AddComponent<LevelEnemiesMgr>().Player = hunter;
        for (var i = 0; i < Animals.Length; i++)
        {
            // Each 2 m box spans z 9 to 11, so a ray along +z from the gun at z 0.5 enters it 8.5
            // m out, within ray_range.
            var animal = Body(Animals[i], null, new Vector3(-13.5f + 3 * i, 0, 10), new Vector3(2, 2, 2), "enemy");
            animal.AddComponent<Animator>();
            animal.AddComponent<Animation>();
            animal.AddComponent<NavMeshAgent>();
            animal.AddComponent<Rendom_NevMesh>();
            var health = animal.AddComponent<Health_Bar_Decreas>();
            health.Healthslider = animal.AddComponent<Slider>();
            health.Healthslider.value = 1;
            health.Level_Objective = objective;
            // Ten objects share this name, so Scene.Find returns the first arrow whose animal is
            // still there; a child counts as gone once its parent is destroyed.
            Add("Arrow", animal);
        }
        player.VehMngr = Add("VehMngr");
        player.VehMngr.AddComponent<EVP.VehicleManager>();
        player.Vehicles_All = Add("Vehicles");
        for (var i = 0; i < Vehicles.Length; i++)
        {
            var vehicle = Body(Vehicles[i], player.Vehicles_All, new Vector3(20 + 5 * i, 0, 10), new Vector3(3, 2, 4), "Vehicle");
            // The seat stands 3 m in front of its vehicle's centre, at z 7; the value is a world
            // position because it is set after parenting.
            Add("Seat", vehicle).transform.position = new Vector3(20 + 5 * i, 0, 7);
        }
        return player;
    }

    // The player turns to the target: the gun moves sideways in front of it.
    public static void Aim(Player_Raycast player, GameObject target)
    {
        var gun = player.raycast_object.transform;
        // Only x changes, and the setter stores it as an offset from the hunter; aim Zebra, for
        // example, sets x to -13.5 + 3·7 = 7.5, in line with that animal along z.
        gun.position = new Vector3(target.transform.position.x, gun.position.y, gun.position.z);
    }

    // Carries out one command; returns a line to print, or null.
    static string Do(Player_Raycast player, string line)
    {
        // The limit of 2 keeps the rest of the line whole, so names with spaces such as Sport
        // Coupe reach Scene.Find intact.
        var words = line.Split(' ', 2);
        var target = Scene.Find(words.Length > 1 ? words[1] : "");
        switch (words[0])
        {
            case "shoot":
                player.every_time_shooting(true);
                player.ShootBtn();
                break;
            case "enter":
                player.Car_Character();
                break;
            case "leave":
                player.Leave_Vehicle();
                player.Leave_Vehicle_Pointer_Up();
                break;
            // A missing, unparsable or negative number fails this case, and the line falls through
            // to cannot do.
            case "wait" when words.Length > 1 && double.TryParse(words[1], out var seconds) && seconds >= 0:
                Scene.Pass(seconds);
                break;
            // A GameObject converts to false when it was not found or was destroyed, so these
            // guarded cases fall to the default instead of throwing.
            case "aim" when target:
                Aim(player, target);
                break;
            case "hit" when target && target.GetComponent<Health_Bar_Decreas>():
                target.GetComponent<Health_Bar_Decreas>().Death_OFEnemy();
                break;
            case "kill" when target && target.GetComponent<Health_Bar_Decreas>():
                target.GetComponent<Health_Bar_Decreas>().Death_Of_OtherAnimal();
                break;
            case "touch" when target && target.GetComponent<Collider>():
                // The Collision is built by hand and goes to every MonoBehaviour on the hunter
                // that has an OnCollisionStay method.
                player.SendMessage("OnCollisionStay", new Collision { collider = target.GetComponent<Collider>() });
                break;
            case "show" when target:
                return Show(target);
            default:
                return "cannot do: " + line;
        }
        return null;
    }

    static string OnOff(bool? on) => on == null ? "-" : on.Value ? "on" : "off";

    static string Show(GameObject o)
    {
        var p = o.transform.position;
        var animator = o.GetComponent<Animator>();
        var parameters = animator == null ? "-" : string.Join(",", animator.bools.Select(b => b.Key + "=" + b.Value).Concat(animator.triggers));
        return $"{o.name} active={(o.activeSelf ? "yes" : "no")} tag={o.tag} parent={o.transform.parent?.name ?? "-"} pos=({p.x},{p.y},{p.z})"
            + $" collider={OnOff(o.GetComponent<Collider>()?.enabled)} nav={OnOff(o.GetComponent<Rendom_NevMesh>()?.enabled)}"
            + $" agent={OnOff(o.GetComponent<NavMeshAgent>()?.enabled)} animator={parameters}"
            + $" clip={o.GetComponent<Animation>()?.lastPlayed ?? "-"} health={o.GetComponent<Slider>()?.value.ToString() ?? "-"}";
    }

    static string Status(Player_Raycast player)
    {
        var manager = player.VehMngr.GetComponent<EVP.VehicleManager>();
        // Red only on an exact match with Color.red, because Color is a record struct; any other
        // colour prints as white.
        return $"t={Scene.time:0.00} crosshair={(player.CRosshair.GetComponent<Image>().color == Color.red ? "red" : "white")}"
            + $" kills={player.total_objective.text}{player.objective_Count.text}"
            + $" mission=\"{player.Objective_Dialouge.transform.GetChild(0).GetChild(1).GetComponent<Text>().text}\""
            + $" complete={(player.GameController.GetComponent<GameController>().LevelComplete_Panel.activeSelf ? "yes" : "no")}"
            + $" camera={Camera.main?.name ?? "-"} button={OnOff(player.control_shift_butten.activeSelf)}"
            + $" vehicle_canvas={OnOff(player.Vehicle_Canves.activeSelf)} hunter_parent={player.Hunter.transform.parent?.name ?? "-"}"
            + $" vehicle={manager.currentVehicle} manager={OnOff(manager.enabled)}";
    }

    // dotnet run --project example -- LEVEL, then one command a line on standard input.
    static void Main(string[] args)
    {
        // The level must be given as an integer argument, or Parse or the index throws; it is
        // stored before the first Pass, so it is in PlayerPrefs before any Start runs.
        PlayerPrefs.SetInt("Level", int.Parse(args[0]));
        var player = Build();
        // This first step runs Start on each enabled behaviour of an active object before the
        // first status line.
        Scene.Pass(Scene.step);
        Console.WriteLine(Status(player));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var said = Do(player, line.Trim());
            if (said != null)
                Console.WriteLine(said);
            // One step follows every command, so wait 0 still advances t by 0.02, and wait 1
            // advances it by 1.02 (fifty steps in Pass plus this one).
            Scene.Pass(Scene.step);
            Console.WriteLine(Status(player));
        }
    }
}
