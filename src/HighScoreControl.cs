/*
 * Sends scores to a web server and fetches its high score tables, showing the fetched text on a
 * TextMesh. Start loads the table for the kiosk's goal bird. postScore uploads a score as a form
 * and then reloads that bird's table.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class HighScoreControl : MonoBehaviour
{
    public System.String addScoreUrl = "http://birdscores.example/Avian/HighScoreUpload.php?";
    public System.String highscoreUrl = "http://birdscores.example/Avian/HighScoreDownload.php";
    public GameObject scoreObject;

    public virtual void Start()
    {
        StartCoroutine_Auto(this.getScores(this.GetComponent<KioskControl>().kioskGoal));
    }

    public virtual IEnumerator postScore(System.String name, System.Single score, System.String bird, System.String userID)
    {
        // Nothing is sent unless PlayerState on the main camera allows uploads.
        if (!Camera.main.GetComponent<PlayerState>().uploadData) { yield break; }
        // Create a form object for sending high score data to the server
        var form = new WWWForm();
        form.AddField("action", "score upload");
        form.AddField("user", name);
        form.AddField("bird", bird);
        form.AddField("score", System.Convert.ToString(score));
        form.AddField("userID", userID);
        // Create a download object
        var w = new WWW(addScoreUrl, form);
        // Wait until the download is done
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
        }

        // The table is reloaded even when the upload reported an error.
        StartCoroutine_Auto(this.getScores(bird));


    }

    public virtual IEnumerator getScores(System.String bird)
    {
        var form = new WWWForm();
        form.AddField("action", "score download");
        form.AddField("bird", bird);
        var hs_get = new WWW(highscoreUrl, form);
        yield return hs_get;


        // On failure the error message itself replaces the score text, so the TextMesh shows the
        // latest result either way.
        if (!System.String.IsNullOrEmpty(hs_get.error))
        {

            print("There was an error getting the high score: " + hs_get.error);

            scoreObject.GetComponent<TextMesh>().text = hs_get.error;
        }
        else
        {
            scoreObject.GetComponent<TextMesh>().text = hs_get.text;
        }
    }
}
