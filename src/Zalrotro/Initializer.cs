using UnityEngine;
using SA.Common.Pattern;

/// <summary>
/// This script has to be attached to the first game start scene; it connects to game services and in-app purchases
/// </summary>

namespace Zalrotro
{
    /// <summary>
    /// First-scene startup: waits for game services and in-app purchases before loading
    /// YourFirstGameLevelName.
    /// </summary>
    public class Initializer : MonoBehaviour
    {

        public string YourFirstGameLevelName = "MainMenu";


        // Use this for initialization
        void Start()
        {

            goToMainMenu();
        }





        // Go to the main menu after all services or IAPs connected
        private void goToMainMenu()
        {

            // Subscribes before any connect call so the connect result raised later in
            // OnConnectFinished is received.
            if (IntegrationManager.Instance.hasServices)
            {
                UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
                UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
            }

            if (IntegrationManager.Instance.hasInappPurchases)
            {
                UM_InAppPurchaseManager.Client.OnServiceConnected += OnConnectFinished;
                UM_InAppPurchaseManager.Client.Connect();
            }
            else
            {
                // With no purchases the scene loads at once, even when game services are enabled.
                HidePreloader();
            }
        }

        private void HidePreloader()
        {
            // The scene is loading, so no later sign-in or sign-out may rerun this startup step.
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
            AndroidNativeUtility.HidePreloader();
            IntegrationManager.Instance.LoadScene(YourFirstGameLevelName);
        }


        // Called if player connected to google services
        private void OnPlayerConnected()
        {

            // The preloader is shown and HidePreloader hides it again at once before loading the
            // scene.
            AndroidNativeUtility.ShowPreloader("Loading", "Please wait...");
            HidePreloader();

            // Unsubscribing keeps a later reconnect from loading the scene again.
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        }

        // Called if player disconnected or can't connect to google services
        private void OnPlayerDisconnected()
        {

            AndroidNativeUtility.ShowPreloader("Loading", "Please wait...");
            HidePreloader();

            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        }


        // Called after connection to IAP serves is finished and determined result
        // don't forget to call Connect function of IAP system first
        private void OnConnectFinished(UM_BillingConnectionResult result)
        {


            // With services, loading waits for a player connect or disconnect event; without them
            // the scene loads now.
            if (IntegrationManager.Instance.hasServices)
            {

                // If result not equals UM_ConnectionState.CONNECTED we still can try to login to google play
                if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
                {
                    UM_GameServiceManager.Instance.Connect();
                }

            }
            else
            {

                // HIDE PRELOADER
                HidePreloader();

            }





            // Detaches so repeated billing connections never rerun this startup step.
            UM_InAppPurchaseManager.Client.OnServiceConnected -= OnConnectFinished;
        }



    }
}
