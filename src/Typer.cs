/*
 * Reveals a Text component's starting string one character at a time, adding a character every
 * 0.05 seconds in a coroutine launched on Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;

public class Typer : MonoBehaviour {
    // gets pulled from textbox!
    public Text UIText;
    string words_;

    void Start () {
        // Copied first because the coroutine overwrites UIText.text with the growing prefix.
        words_ = UIText.text;
        StartCoroutine(WriteText(words_));
    }
	
    void Update () {
		
    }
	
    public IEnumerator WriteText(string words) {
        //type is done here!
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < words.Length; i++){
            sb.Append(words[i]);

            UIText.text = sb.ToString();
            yield return new WaitForSeconds(0.05f);

        }
    }
}
