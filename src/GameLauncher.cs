/*
 * Startup script that initializes the game's services and tweening. If the intro has been seen, it
 * loads scene 1; otherwise it sets the frame rate and swipe controls, picks tower 0 of world
 * registry entry 1 and loads scene 2.
 */
using UnityEngine;

public class GameLauncher : MonoBehaviour
{
    void Start() 
    {
        AdventureBeaksQuality.Initialize();
        AdventureBeaksIAP.Initialize();
        ProgressKeeper.Initialize();
        GRAnalytics.Initialize();
        GRVideoRecording.Initialize();
        BillboardManager.Initialize();

        AdventureBeaksAds.GameLaunched();

        GoKitLite.init();

        if (ProgressKeeper.seenIntro)
        {
            Application.LoadLevel(1);
        }
        else
        {
            Application.targetFrameRate = AdventureBeaksQuality.gameFramerate;
            PlayerInput.controlScheme = ControlScheme.SWIPE;

            GameState.currentWorld = ProgressKeeper.worldRegistry[1];
            GameState.currentTower = GameState.currentWorld[0];

            Application.LoadLevel(2);
        }
    }
}
