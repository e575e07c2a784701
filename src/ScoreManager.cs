/*
 * Tracks the current score and the best score, raising an event on each change. The best score is
 * read from PlayerPrefs on Awake but is written back only when SaveHighscore is called, so a
 * record reached in AddScore stays in memory until then.
 */
using System;

using UnityEngine;

public class ScoreManager : Service<ScoreManager>
{
	public Action<int> OnCurrentScoreUpdate = delegate(int currentScore) { };
	public Action<int> OnHighscoreUpdate = delegate(int highscore) { };

	public int currentScore
	{
		get;

		private set;
	}

	public int highscore
	{
		get; private set;
	}

	void Awake()
	{
		highscore = PlayerPrefs.GetInt("Highscore", 0);
	}

	public void ResetCurrentScore()
	{
		currentScore = 0;

        if (OnCurrentScoreUpdate != null) OnCurrentScoreUpdate(currentScore);
    }

	public void AddScore(int amount)
	{
		currentScore += amount;
		if(OnCurrentScoreUpdate != null)
			OnCurrentScoreUpdate(currentScore);

		// Strictly greater, so tying the record raises no highscore event.
		if(currentScore > highscore)
		{
			highscore = currentScore;
			if(OnHighscoreUpdate != null)
				OnHighscoreUpdate(highscore);
		}
	}

	public void SaveHighscore()
	{
		PlayerPrefs.SetInt("Highscore", highscore);
	}
}
