/*
 * Component holding only a public GameController reference and no logic.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
	public GameController GameC;

}
