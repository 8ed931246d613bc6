/*
 * Declares an empty component whose behaviour comes wholly from its Singleton base.
 */
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton> {
}
