/*
 * Holds the current difficulty, which is Easy by default as the enum's first member.
 */
using UnityEngine;

public class DifficultyLevelManager : MonoBehaviour
{
	public eDifficultyLevels mv_currentDifficultyLevel;
}
