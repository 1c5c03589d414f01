/*
 * Drives a third-person shooter character. Every physics step a ray from raycast_object tints the
 * crosshair red when it points at an object tagged "enemy", and the shoot button fires half a
 * second later at whatever that ray last struck. A kill plays the death animation and sound,
 * raises the static kill count and compares it with the target that Start loaded from the saved
 * "Level" value, telling GameController when the target is met. Touching a "Vehicle" collider
 * shows the enter button and remembers the vehicle's name. Entering swaps cameras and canvases,
 * hides Hunter and parents it to that vehicle; leaving reverses this in two steps, press then
 * release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
public class Player_Raycast : MonoBehaviour
{

    /// <summary>
    /// Length of the aim ray in world units, used by the physics cast and by both debug lines.
    /// </summary>
    public float ray_range;
    public GameObject raycast_object;
    public GameObject Bulet;
    public float Bulet_Forward_Force;
    RaycastHit hit;
    public GameObject MainCAmera;
    public GameObject MainCamra_Edy;
    public GameObject Canves_Shoot;
    public GameObject Vehicle_Canves;
    public GameObject Hunter;
    public GameObject Text_;
    public GameObject GameController;
    public GameObject Objective_Dialouge;
    public GameObject CRosshair;
    public GameObject control_shift_butten;
    /// <summary>
    /// Holds only layer 9 here; Start inverts it so the aim ray tests every layer except 9.
    /// </summary>
    int layerMask = 1 << 9;
    /// <summary>
    /// Static, so one value is shared by every instance and outlives a scene reload. SetObjective
    /// sets it only for levels 1 to 10 and otherwise leaves the old value.
    /// </summary>
    public static int objective_enemy_count;
    /// <summary>
    /// Static kill tally compared against objective_enemy_count; Start zeroes it so a count from an
    /// earlier play of the scene does not carry over.
    /// </summary>
    public static int Total_enemy_Killed;
    public Text objective_Count;
    public Text total_objective;
    public GameObject Vehicles_All;
   
    public GameObject VehMngr;
    public GameObject MuzzleFlash;
    public GameObject Tracer;
    public AudioClip deathSound;
    public AudioClip FireSound;
    /// <summary>
    /// Cleared when the fire sound plays and set again by SoundDelay, so the sound plays at most
    /// once per 0.5 seconds however fast the button is pressed.
    /// </summary>
    bool IsPlaySound = true;
    /// <summary>
    /// Stays null until the first contact with a "Vehicle" collider, and while null Car_Character
    /// does nothing.
    /// </summary>
    string Vehicle_Name;
    // Use this for initialization
    void Start()
    {
        // Turns the layer-9-only mask into all layers but 9; for example 1 << 9 is 512, and ~512
        // clears only that bit.
        layerMask = ~layerMask;
        SetObjective();
        // Reset after SetObjective; the order does not matter because SetObjective reads only the
        // saved level and never the kill count.
        Total_enemy_Killed = 0;
    }

    /// <summary>
    /// Runs at the physics rate rather than per frame, so hit is refreshed on the same clock as the
    /// physics scene.
    /// </summary>
    void FixedUpdate()
    {
        Raycat_hit();
        Debug.DrawRay(raycast_object.transform.position, raycast_object.transform.TransformDirection(Vector3.forward) * ray_range, Color.yellow);
    }
    /// <summary>
    /// Casts from raycast_object along its local forward axis, converted to world space, and paints
    /// the crosshair red when the nearest hit in range carries the "enemy" tag. It paints it white
    /// when the hit has any other tag or nothing is hit.
    /// </summary>
    public void Raycat_hit()
    {
        Vector3 forward = raycast_object.transform.TransformDirection(Vector3.forward);
        // hit is a field, not a local. ShootAction reads whatever the latest physics-step ray
        // stored here.
        if (Physics.Raycast(raycast_object.transform.position, forward, out hit, ray_range, layerMask))
        {
            
            // Only the nearest collider counts, so an enemy behind any other object in the allowed
            // layers leaves the crosshair white.
            if (hit.collider.tag == "enemy")
            {
                CRosshair.GetComponent<Image>().color = Color.red;
            }
            else
            {
                CRosshair.GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            CRosshair.GetComponent<Image>().color = Color.white;
        }
        Debug.DrawRay(raycast_object.transform.position, forward * ray_range, Color.red);
        
    }
    /// <summary>
    /// Re-arms the fire sound after the given delay; ShootAction starts it right after the sound
    /// plays.
    /// </summary>
    IEnumerator SoundDelay(float time_)
    {
        yield return new WaitForSeconds(time_);
        IsPlaySound = true;
    }
    /// <summary>
    /// Hides the flash and moves the animator from Shoot back to Idle; with the 0.2 second delay
    /// used by ShootAction, the flash shows for 0.2 seconds per shot.
    /// </summary>
    IEnumerator MuzzleOff(float time_)
    {
        yield return new WaitForSeconds(time_);
        MuzzleFlash.SetActive(false);
        this.gameObject.GetComponent<Animator>().SetBool("Shoot", false);
        this.gameObject.GetComponent<Animator>().SetBool("Idle", true);
    }
    /// <summary>
    /// UI entry point. Each press starts its own ShootAction coroutine, so several quick presses
    /// each resolve a shot half a second after their own press.
    /// </summary>
    public void ShootBtn()
    {
     
        StartCoroutine(ShootAction(0.5f));
    }
  
    IEnumerator ShootAction(float time_)
    {
        // The shot is resolved only after this wait, so it uses the ray result from 0.5 seconds
        // after the press, not from the moment of pressing.
        yield return new WaitForSeconds(time_);
    
        if (IsPlaySound)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(FireSound);
            IsPlaySound = false;
            StartCoroutine(SoundDelay(0.5f));

        }
        MuzzleFlash.SetActive(true);
        StartCoroutine(MuzzleOff(0.2f));
        // Unity's bool test on the collider is false both when the stored hit has no collider and
        // when that object has already been destroyed. The tag test skips targets already killed,
        // because they lose the tag below.
        if (hit.collider && hit.collider.tag == "enemy")
        {
            Debug.Log(hit.collider.name + "enmy");
            hit.collider.GetComponent<Animator>().SetBool("Death", true);
            Total_enemy_Killed++;
            
            // Only direct children are checked, so an "Arrow" nested deeper stays visible.
            foreach(Transform child in hit.collider.gameObject.transform)
            {
                if(child.gameObject.name.Equals("Arrow"))
                {
                    child.gameObject.SetActive(false);
                }
                Debug.Log("nam----" + child.gameObject.name);

            }
         
            Camera.main.GetComponent<AudioSource>().PlayOneShot(deathSound);
            // Called after the increment so the shown count and the comparison include this kill.
            Check_LevelComplition();
            // Delayed by 6 seconds so the body stays in place while the death animation plays.
            Destroy(hit.collider.gameObject, 6);
            // Removing the tag at once stops the crosshair turning red on the body. It also stops
            // a second shot during the 6 second delay from counting the same enemy again.
            hit.collider.tag = "Untagged";
           
        }
    }
    /// <summary>
    /// Sets only the Shoot flag; the next MuzzleOff still forces it back to false 0.2 seconds after
    /// a shot.
    /// </summary>
    public void every_time_shooting(bool isshoot)
    {
        this.gameObject.GetComponent<Animator>().SetBool("Shoot",isshoot);
    }
    /// <summary>
    /// Button handler that enters the vehicle most recently touched, using the name OnCollisionStay
    /// stored.
    /// </summary>
    public void Car_Character()
    {
        Control_shift(Vehicle_Name);
    }
    /// <summary>
    /// Index sent to the vehicle manager for the last vehicle entered; being static, it is shared
    /// by all instances.
    /// </summary>
    public static int Vehicleno = 0;
    /// <summary>
    /// Names must match the case labels and the child names under Vehicles_All exactly. Any other
    /// name, including a null Vehicle_Name, does nothing.
    /// </summary>
    public void Control_shift(string vehicleName)
    {
        // Every case runs the same steps and differs only in the index sent. For example "Bus"
        // sends 1 and "Supersport_1A" sends 3, because the index comes from the case and not from
        // the vehicle's position under Vehicles_All.
        switch (vehicleName)
        {
            case "Sport Coupe":
                Vehicleno = 0;
                // SendMessage calls CurrentVehicle with the index on every script on the manager's
                // GameObject that defines such a method.
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
               
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        // Parenting keeps the hidden Hunter moving with the vehicle, so when
                        // Leave_Vehicle unparents it, it reappears wherever the vehicle was
                        // driven.
                        Hunter.transform.parent = vchild.gameObject.transform;
                        // Puts Hunter at the vehicle's first child; the matched vehicle must have
                        // at least one child or GetChild(0) throws.
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "Bus":
                Vehicleno = 1;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Debug.Log("anderaagya");
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "L200-Blue":
                Vehicleno = 2;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "L200-Red":
                Vehicleno = 34;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "Red_Coupe":
                Vehicleno = 4;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                Canves_Shoot.SetActive(false);
                MainCAmera.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "Supersport":
                Vehicleno = 5;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "Supersport_1A":
                Vehicleno = 3;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
            case "Coupe_1B":
                Vehicleno = 7;
                VehMngr.GetComponent<EVP.VehicleManager>().SendMessage("CurrentVehicle", Vehicleno);
                MainCAmera.SetActive(false);
                Canves_Shoot.SetActive(false);
                Vehicle_Canves.SetActive(true);
                MainCamra_Edy.SetActive(true);
                Hunter.SetActive(false);
                foreach (Transform vchild in Vehicles_All.transform)
                {
                    if (vchild.gameObject.name.Equals(vehicleName))
                    {
                        Hunter.transform.parent = vchild.gameObject.transform;
                        Hunter.transform.position = vchild.gameObject.transform.GetChild(0).transform.position;

                    }
                }
                break;
        }
    }
    /// <summary>
    /// Unity calls this once per touching collider each physics step. When the player touches a
    /// vehicle and something else at once, the last call in the step decides whether the button
    /// shows.
    /// </summary>
    void OnCollisionStay(Collision stay)
    {
        if (stay.collider.tag == "Vehicle")
        {
           
                   control_shift_butten.SetActive(true);
            // Vehicle_Name keeps the last vehicle touched even after the button is hidden.
            // Car_Character then enters that vehicle.
            Vehicle_Name = stay.gameObject.name;
            Debug.Log("------------------------------" + Vehicle_Name);
        }
        else
        {
            control_shift_butten.SetActive(false);
        }
    }
    /// <summary>
    /// First half of leaving, run on the button press: restores the on-foot camera and shoot
    /// canvas, shows and unparents Hunter, and starts the roll-jump animation. The vehicle canvas
    /// stays up until Leave_Vehicle_Pointer_Up.
    /// </summary>
    public void Leave_Vehicle()
    {
        MainCAmera.SetActive(true);
        Canves_Shoot.SetActive(true);
        MainCamra_Edy.SetActive(false);
        Hunter.SetActive(true);
        Hunter.transform.parent = null;
        this.gameObject.GetComponent<Animator>().SetBool("Roll_Jump", true);
        // Disabling the component stops Unity from calling its per-frame messages while the player
        // is on foot.
        VehMngr.GetComponent<EVP.VehicleManager>().enabled = false;

    }
    /// <summary>
    /// Second half of leaving, run on the button release: hides the vehicle controls and clears the
    /// Roll_Jump flag that Leave_Vehicle set.
    /// </summary>
    public void Leave_Vehicle_Pointer_Up()
    {       
        Vehicle_Canves.SetActive(false);
        this.gameObject.GetComponent<Animator>().SetBool("Roll_Jump", false);
    }
    /// <summary>
    /// Reads the saved "Level" value and sets the kill target to the level number, from 1 to 10.
    /// For example, level 3 sets objective_enemy_count to 3 and objective_Count to "/3", and shows
    /// the dialog with a 3-enemy message. Any other value, including the 0 that GetInt returns when
    /// no key is saved, matches no case and leaves the target, the label and the dialog as they
    /// were.
    /// </summary>
    void SetObjective()
    {
        switch (PlayerPrefs.GetInt("Level"))
        {
            case 1:
                objective_enemy_count = 1;
                objective_Count.text = "/" +objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                // Expects the dialog's first child to have a second child holding a Text
                // component; otherwise this line throws.
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 1 Enemies To Complete Mission";
                break;
            case 2:
                objective_enemy_count = 2;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 2 Enemies To Complete Mission";
                break;
            case 3:
                objective_enemy_count = 3;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 3 Enemies To Complete Mission";
                break;
            case 4:
                objective_enemy_count = 4;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 4 Enemies To Complete Mission";
                break;
            case 5:
                objective_enemy_count = 5;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 5 Enemies To Complete Mission";
                break;
            case 6:
                objective_enemy_count = 6;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 6 Enemies To Complete Mission";
                break;
            case 7:
                objective_enemy_count = 7;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 7 Enemies To Complete Mission";
                break;
            case 8:
                objective_enemy_count = 8;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 8 Enemies To Complete Mission";
                break;
            case 9:
                objective_enemy_count = 9;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 9 Enemies To Complete Mission";
                break;
            case 10:
                objective_enemy_count = 10;
                objective_Count.text = "/" + objective_enemy_count.ToString();
                Objective_Dialouge.SetActive(true);
                Objective_Dialouge.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Kill 10 Enemies To Complete Mission";
                break;

        }

    }
    /// <summary>
    /// Shows the kill count and tells GameController the level is done once kills reach the target.
    /// Because the test is &gt;=, every kill at or beyond the target sends LevelCompleted again.
    /// </summary>
    void Check_LevelComplition()
    {
        total_objective.text = Total_enemy_Killed.ToString();
        // For example, with a target of 3, two kills send nothing and the third kill sends the
        // message.
        if (Total_enemy_Killed >= objective_enemy_count)
        {
            this.GameController.GetComponent<GameController>().SendMessage("LevelCompleted");
        }
    }

}
