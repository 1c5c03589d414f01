using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Health and death handling for an enemy or animal; Death_OFEnemy drives the health slider,
/// Death_Of_OtherAnimal kills listed animals outright.
/// </summary>
public class Health_Bar_Decreas : MonoBehaviour
{
    public GameObject Level_Objective; // level objective script

    private Animator anim;

    public Slider Healthslider;

    private Rendom_NevMesh random_nav;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator> ();
        if (GetComponent<Rendom_NevMesh> ()) {
            random_nav = GetComponent<Rendom_NevMesh> ();
        }
       
    }

    // For player  Enemy
    public void Death_OFEnemy(){
        random_nav.get_hit = true;
        if (Healthslider.value <= 1.0f) {
            Healthslider.value -= 0.3f;
            Debug.Log ("attack");
        }
        // Exact comparison works because Slider clamps its value to its minimum, so repeated 0.3
        // steps (1.0, 0.7, 0.4, 0.1, then clamped 0) land on zero when the minimum is zero. The
        // navigation is switched off at death, so later hits do not die again.
        if (Healthslider.value == 0.0f && random_nav.enabled) {
            random_nav.enabled = false;
            anim.SetTrigger ("die");
            // Clearing the tag stops tag-based lookups from treating the body as a live target.
            gameObject.tag = "Untagged";
            StartCoroutine (Delay_For_Death ());
            StartCoroutine (Delay_For_HideGameObject ());
           Debug.Log ("gameover");
        }

     

    }

    // For other animal
    public void Death_Of_OtherAnimal (){
        
        // Matches the GameObject name exactly, so renamed or "(Clone)" instances fall through and
        // nothing happens.
        switch (gameObject.name) {
        case "Gazelle":
        case "Hyena":
        case "Tiger":
        case "lioness":
        case "Lion_LP":
        case "cheetah":
        case "Elephant":
        case "Zebra":
        case "Hippo":
            if (gameObject.transform.GetComponent<Rendom_NevMesh> () != null) {
                gameObject.transform.GetComponent<Rendom_NevMesh> ().enabled = false;
                gameObject.transform.GetComponent<NavMeshAgent> ().enabled = false;
            }

            gameObject.transform.GetComponent<Animation> ().Play ("Death");
            gameObject.GetComponent<BoxCollider> ().enabled = false;
            gameObject.tag = "Untagged";
            StartCoroutine (Delay_For_HideGameObject ());
            break;
        }
       
        

    }

   

    IEnumerator Delay_For_Death(){
       
        yield return new WaitForSeconds (1);
        // Kill is reported one second after death, before the object is hidden at four seconds.
        Level_Objective.GetComponent<LevelEnemiesMgr> ().UpdateKillStatus ();
    }

    IEnumerator Delay_For_HideGameObject (){
        yield return new WaitForSeconds (4);
        gameObject.SetActive (false);

    }

}
