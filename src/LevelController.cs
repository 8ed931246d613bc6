/*
 * Walks a level through checkpoints, each holding waves of enemies. A whole wave is spawned
 * through EnemyPoolController, every kill returns the enemy to the pool and advances a counter, a
 * finished wave spawns the next one, and a finished checkpoint resumes the player. setGamePoints
 * must run before StartGame and UpdateKills, since it fills the wave and enemy totals.
 */
using UnityEngine;

public class LevelController : MonoBehaviour 
{
		EnemyPoolController Pooler;

		public int TotalCheckPoints;

		private int Total_Wave;
		private int Total_Enemies_Wave;

		public int Current_CheckPointIndex;

		public int StartGamePoint;
		public int MaxCheckpoints;

		private int Current_WaveIndex;
		private int Current_EnemyIndex;

		public CheckPoints[] AllCheckPoints;

		bool isLevelEnd;

		int myStartChP;
	
		public void setGamePoints (int startPoint, int maxCheckpoints)
		{
				StartGamePoint = Current_CheckPointIndex = startPoint;
				MaxCheckpoints = maxCheckpoints;

				// Example: start 2 with 3 checkpoints and 4 defined gives 5, capped to 4, so
				// checkpoints 2 and 3 are played.
				TotalCheckPoints = startPoint + maxCheckpoints;
				// Capped at Length when too large, so play ends with the last checkpoint.
				if (TotalCheckPoints > AllCheckPoints.Length) {
						TotalCheckPoints = AllCheckPoints.Length;
				}
				
				Total_Wave = AllCheckPoints [Current_CheckPointIndex].AllWaves.Length;
				Total_Enemies_Wave = AllCheckPoints [Current_CheckPointIndex].AllWaves [Current_WaveIndex].AllEnemies.Length;
		}

		void Start ()
		{
				Pooler = FindObjectOfType<EnemyPoolController> ();
		}

		public bool getLevelStatus ()
		{
				return isLevelEnd;
		}

		public void StartGame ()
		{
				for (int i = 0; i < Total_Enemies_Wave; i++) {
						Pooler.generateEnemy (AllCheckPoints [Current_CheckPointIndex].AllWaves [Current_WaveIndex].AllEnemies [i]);
				}
		}

		public void UpdateKills (GameObject KilledEnemy)
		{
				Pooler.ResetEnemy (KilledEnemy);

				Current_EnemyIndex++;
				// Example: in a three-enemy wave the third kill resets the counter to 0 and moves
				// to the next wave.
				if (Current_EnemyIndex >= Total_Enemies_Wave) {

						Current_EnemyIndex = 0;
						Current_WaveIndex++;
						if (Current_WaveIndex >= Total_Wave) {
								
								Current_WaveIndex = 0;
								Current_CheckPointIndex++;
								if (Current_CheckPointIndex >= TotalCheckPoints) {
								
										Debug.Log ("Game Level Completed");

										FindObjectOfType<GamePlayController> ().GameCompleted ();

										// The stored completion value rises by one only when it is
										// exactly one above the stored level, so 4 and 3 give 5;
										// any other difference leaves it unchanged.
										if (PlayerPrefs.GetInt ("GlasgowPrimary_LevelComp") - PlayerPrefs.GetInt ("GlasgowPrimary_Level") == 1) {
												PlayerPrefs.SetInt ("GlasgowPrimary_LevelComp", PlayerPrefs.GetInt ("GlasgowPrimary_LevelComp") + 1);
										}
										isLevelEnd = true;
								} else {
										//setting up the total waves and the first enemy in the check point
										Current_WaveIndex = 0;
										// A new checkpoint starts at wave 0 but spawns nothing
										// here; only the wave branch below calls StartGame.
										Total_Wave = AllCheckPoints [Current_CheckPointIndex].AllWaves.Length;
										Total_Enemies_Wave = AllCheckPoints [Current_CheckPointIndex].AllWaves [Current_WaveIndex].AllEnemies.Length;

										//reseting the player current position
										FindObjectOfType<PlayerShootController> ().Resume ();
								}

						} else {
								Current_EnemyIndex = 0;
								Total_Enemies_Wave = AllCheckPoints [Current_CheckPointIndex].AllWaves [Current_WaveIndex].AllEnemies.Length;
								StartGame ();
						}

			
				}
		}
}
