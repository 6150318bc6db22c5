/*
 * Tracks which birds are photo goals and keeps each bird's photo record. LoadFullGoalSet registers
 * every bird from a data dictionary as unfound with an empty record, then calls MakeCurrGoalSet.
 * That method picks the current goals from the unfound birds, based on the player type from
 * PlayerState. CheckGoal and ScoreBird test names against the current set, and GetPhoto and
 * SetPhoto read and write the per-bird record.
 */
using UnityEngine;

[System.SerializableAttribute]
public class GoalControl : MonoBehaviour
{
    //name/found
    public System.Collections.Generic.Dictionary<System.String, System.Boolean> fullGoalSet = new System.Collections.Generic.Dictionary<System.String, System.Boolean>();
    //name/found
    public System.Collections.Generic.Dictionary<System.String, System.Boolean> currGoalSet = new System.Collections.Generic.Dictionary<System.String, System.Boolean>();
    //name/distance/score/texture
    public System.Collections.Generic.Dictionary<System.String, UnityScript.Lang.Array> scoreBirdSet = new System.Collections.Generic.Dictionary<System.String, UnityScript.Lang.Array>();
    //name
    public UnityScript.Lang.Array scoreHistory = new UnityScript.Lang.Array();

    public virtual System.Boolean CheckGoal(System.String name)
    {
        bool r = false;
        // True whenever the name is a current goal, whether or not it has been found.
        if (currGoalSet.ContainsKey(name))
        {
            r = true;
        }

        return r;
    }

    public virtual void ScoreBird(System.String name, System.Single distance, System.Single action)
    {

        float goalMultiplier = 1;

        if (currGoalSet.ContainsKey(name))
        {

            // Unfound current goals get a multiplier of 4 and found ones 2; all other birds keep
            // 1.
            if (!fullGoalSet[name])
            {
                goalMultiplier = 4;
            }
            else
            {
                goalMultiplier = 2;
            }
        }
    }

    public virtual void MakeCurrGoalSet()
    {
        currGoalSet.Clear();
        float playerMultiplier = this.GetComponent<PlayerState>().GetPlayerType();
        var reqCurrGoals = 0;
        var totalGoals = 0;

        foreach (var bird in this.fullGoalSet)
        {

            if (!bird.Value){totalGoals++;}
        }
        // A player type of 1 or more gets one goal and below 1 gets three, capped by the unfound
        // count: with two unfound birds and type 0.5, the 3 becomes 2.
        if (playerMultiplier >= 1) {reqCurrGoals = 1;}else{reqCurrGoals = 3;}
        if (totalGoals == 0) { reqCurrGoals = 0; } else if (reqCurrGoals > totalGoals) { reqCurrGoals = totalGoals; }

        foreach (var bird in this.fullGoalSet)
        {
            // Takes the first unfound birds in the dictionary's enumeration order.
            if (this.currGoalSet.Count >= reqCurrGoals){break;}

            if (!bird.Value){
                currGoalSet.Add(bird.Key, false);
            }
        }

    }

    public virtual void LoadFullGoalSet(System.Collections.Generic.Dictionary<System.String, UnityScript.Lang.Array> d)
    {
        foreach (var data in d)
        {

            // Dictionary.Add throws on a repeated name, so loading the same bird twice fails.
            fullGoalSet.Add(data.Key, false);
            scoreBirdSet.Add(data.Key, new UnityScript.Lang.Array(0f, 0f, 0f, false, Resources.Load("addphoto_without") as Texture2D, false));
        }

        MakeCurrGoalSet();
    }

    public virtual Texture2D GetPhoto(System.String name)
    {
        return this.scoreBirdSet[name][4] as Texture2D;
    }

    public virtual void SetPhoto(System.String name, Texture2D texture, System.Single distance, System.Single score)
    {
        // Record slots written here are 0 score, 1 distance, 3 photo taken and 4 texture; GetPhoto
        // reads slot 4, which starts as the addphoto_without resource.
        scoreBirdSet[name][4] = texture;
        scoreBirdSet[name][3] = true;
        scoreBirdSet[name][1] = distance;
        scoreBirdSet[name][0] = score;
    }

}
