/*
 * Counts physics ticks as a level timer and ends the level when the first car enters the goal
 * trigger. It tells the car LevelComplete, grades the time into one to three stars, records the
 * level and stars in loadscene and in the matching StarController field, and loads the completion
 * scene on top of the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoalController : MonoBehaviour
{
	public int level;
	public int threeStarWin;
	public int twoStarWin;
	int timer;
	public Text timerText;
	bool levelCompleted;
	void FixedUpdate()
	{
		if (levelCompleted == false)
		{
			timer++;
		}
		// Integer division shows whole multiples of 60 ticks, and once the level ends the timer
		// stops and the shown value freezes.
		timerText.text = "" + timer/60;
	}
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(levelCompleted == false && (other.tag == "Bumper" || other.tag == "Jumper" || other.tag == "Booster"))
		{
			// Set first so that a second car or a re-entry cannot complete the level twice.
			levelCompleted = true;
			loadscene.currentLevel = level;
			other.SendMessage("LevelComplete");
			// Thresholds are exclusive: with threeStarWin 20 and twoStarWin 30, a timer of 1500
			// gives 25, which earns 2 stars.
			if (timer/60 < threeStarWin)
			{
				loadscene.currentLevelStars = 3;
			}
			else if(timer/60 < twoStarWin){   
				loadscene.currentLevelStars = 2;
			}
			else
			{
				loadscene.currentLevelStars = 1;
			}


			// Level 8 loads GameComplete instead, and additive loading keeps the level scene
			// beneath.
			if(level != 8){
				SceneManager.LoadScene("LevelComplete", LoadSceneMode.Additive);
			}
			else{
				SceneManager.LoadScene("GameComplete", LoadSceneMode.Additive);
			}
			// Each block repeats the grading into the StarController field for its level, so a
			// level outside 1 to 8 sets none.
			if(level == 1)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelOneStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelOneStars = 2;
				}
				else
				{
					StarController.levelOneStars = 1;
				}
			}

			if(level == 2)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelTwoStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelTwoStars = 2;
				}
				else
				{
					StarController.levelTwoStars = 1;
				}
			}

			if(level == 3)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelThreeStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelThreeStars = 2;
				}
				else
				{
					StarController.levelThreeStars = 1;
				}
			}

			if(level == 4)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelFourStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelFourStars = 2;
				}
				else
				{
					StarController.levelFourStars = 1;
				}
			}

			if(level == 5)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelFiveStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelFiveStars = 2;
				}
				else
				{
					StarController.levelFiveStars = 1;
				}
			}

			if(level == 6)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelSixStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelSixStars = 2;
				}
				else
				{
					StarController.levelSixStars = 1;
				}
			}

			if(level == 7)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelSevenStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelSevenStars = 2;
				}
				else
				{
					StarController.levelSevenStars = 1;
				}
			}

			if(level == 8)
			{
				if (timer/60 < threeStarWin)
				{
					StarController.levelEightStars = 3;
				}
				else if(timer/60 < twoStarWin){
					StarController.levelEightStars = 2;
				}
				else
				{
					StarController.levelEightStars = 1;
				}
			}

			
		}
	}
}
