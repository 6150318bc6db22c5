/*
 * Draws a kiosk's photo submission and the panel that judges it. AddPhotoGUI opens the player's
 * reel when the kiosk picture is clicked (hover), puts the chosen photo on imageObject and keeps
 * its reel entry in tempPhotoData. A click on the kiosk button (buttonHover) then scores that
 * entry into judgeArray and sets isSubmitting. JudgeGUI only reads judgeArray; its confirm button
 * clears isSubmitting and, for a match, marks the kiosk and posts the score.
 */
using UnityEngine;
using System.Collections;

public partial class KioskControl
{
    public virtual void AddPhotoGUI()
    {
        // A click on the kiosk picture opens the player's reel.
        if (hover && !isAdding && Input.GetMouseButtonDown(0))
        {
            LoadReel();
            isAdding = true;
        }

        if (isAdding)
        {
            GUI.DrawTexture(new Rect(0, Screen.height - Screen.height * 0.3f, Screen.width, Screen.height * 0.3f), scrollerTexture);
            // The content is Screen.height × 0.3125 wide per photo: four photos on a 1080 high
            // screen give 1350.
            this.addPosition = GUI.BeginScrollView(this.currPhotoReelRect, this.addPosition, new Rect(this.currPhotoReelRect.height * 0.1f, 0, kioskPhotoReel.length * Screen.height * 0.25f * 1.25f, this.currPhotoReelRect.height * 0.8f));
            for (int i = 0; i < kioskPhotoReel.length; i++)
            {
                // Photo i starts at 1.25 × the reel height × i and is 1.2 heights wide: with a 200
                // high reel, photos sit at 0, 250 and 500, each 240 wide and 140 high.
                Rect scrollerRect = new Rect(this.currPhotoReelRect.height * 1.25f * i, 0, this.currPhotoReelRect.height * 1.2f, this.currPhotoReelRect.height * 0.7f);
                // The add button is a square a fifth of the photo's width, in its lower right
                // corner.
                Rect currButtonRect = new Rect(scrollerRect.xMax - scrollerRect.width * 0.2f, scrollerRect.yMax - scrollerRect.width * 0.2f, scrollerRect.width * 0.2f, scrollerRect.width * 0.2f);
                GUI.DrawTexture(scrollerRect, ((IList)kioskPhotoReel[i])[0] as Texture2D);
                if (GUI.Button(currButtonRect, "", addStyle))
                {
                    isAdding = false;
                    // Choosing closes the reel and keeps the whole entry, so the judging reads its
                    // data and not the texture.
                    tempPhoto = ((IList)kioskPhotoReel[i])[0] as Texture2D;
                    // Slot 0 holds the reel entry: {shot, bird name, distance, isLooking, action}.
                    tempPhotoData = new UnityScript.Lang.Array(kioskPhotoReel[i]);
                    this.imageObject.renderer.material.mainTexture = tempPhoto;
                }
            }
            GUI.EndScrollView();
            // The close button hides the reel and leaves any earlier choice in place.
            if (GUI.Button(new Rect(this.currPhotoReelRect.xMax, this.currPhotoReelRect.y, 60, 60), "", closeStyle))
            {
                isAdding = false;
            }
        }

        // A click on the kiosk button judges the added photo against the kiosk's goal bird.
        if (buttonHover && (tempPhotoData.length > 0) && Input.GetMouseButtonDown(0))
        {
            IList photo = (IList)tempPhotoData[0];
            System.String submitName = photo[1] as System.String;
            float distance = System.Convert.ToSingle(photo[2]);
            bool isLooking = System.Convert.ToBoolean(photo[3]);
            // The rule of GuideGUI.JudgePhoto: 100 + 100*50/distance, + 200 when the bird faces the
            // camera, and 0 when it is not the goal bird.
            float direcBonus = isLooking ? 200 : 0;
            // With distance 25: 100 × (50 / 25) = 200, so the score is 300, or 500 if the bird
            // faces the camera.
            float distBonus = 100 * (50 / distance);
            float score = 100 + distBonus + direcBonus;
            int match = 1;
            System.String description = "You correctly identified this bird!";
            // A wrong bird zeroes score and match, but both bonuses still go into judgeArray.
            if (submitName != kioskGoal)
            {
                description = "Sorry! You've misidentified the bird.";
                score = 0;
                match = 0;
            }
            // Slots: 0 goal, 1 submitted name, 2 match as "1" or "0", 3 distance, 4 score, 5
            // facing, 6 direction bonus, 7 description, 8 distance bonus, 9 action.
            judgeArray = new System.String[] { kioskGoal, submitName, match.ToString(), distance.ToString(), score.ToString(), isLooking.ToString(), direcBonus.ToString(), description, distBonus.ToString(), System.Convert.ToString(photo[4]) };
            hasJudged = true;
            isSubmitting = true;
        }
    }

    public virtual void JudgeGUI()
    {
        GUI.Box(this.judgeRect, "", judgeStyle);
        GUI.Box(this.judgeTitleRect, "Goal: " + judgeArray[0], judgeTitleStyle);
        GUI.Box(this.judgeContentRect, "Submitted: " + judgeArray[1] + "\nDistance: " + judgeArray[3] + "\nBird facing camera: " + judgeArray[5] + "\nAction: " + judgeArray[9], judgeTitleStyle);
        GUI.Box(this.judgeScoreRect, judgeArray[7] + "\nScore: " + judgeArray[4], judgeTitleStyle);
        if (GUI.Button(new Rect(this.judgeScoreRect.xMax - this.judgeScoreRect.width * 0.11f, this.judgeScoreRect.yMax - this.judgeScoreRect.width * 0.11f, this.judgeScoreRect.width * 0.1f, this.judgeScoreRect.width * 0.1f), "", judgeConfirmStyle))
        {
            isSubmitting = false;
            // Only a match posts; the score is parsed back from the string made in AddPhotoGUI, in
            // the same culture it was written in.
            if (judgeArray[2] == "1")
            {
                kioskSuccess = true;
                SetKioskMarker(kioskNum, true);
                StartCoroutine_Auto(this.GetComponent<HighScoreControl>().postScore(PlayerPrefs.GetString("Player Name"), System.Convert.ToSingle(judgeArray[4]), kioskGoal, playerStateController.user));
            }
        }
    }
}
