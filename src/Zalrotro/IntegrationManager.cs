/*
 * Keeps one instance across scenes through Singleton, and wraps scene loading, analytics and
 * banner logging, and ad playback. Six game-event methods all go to ShowInterstitial, which shows
 * the "video" placement only when the ad service reports it ready. Rewarded videos use the
 * "rewardedVideo" placement. Their result comes back through a callback, is turned into a
 * RewardVideoResults and raised with the requested reward type and value on
 * OnRewardedVideoCallBack.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace Zalrotro
{
    /// <summary>
    /// Results are matched to ShowResult by name, not by number, so these names must stay the same
    /// as ShowResult's even though the member order differs.
    /// </summary>
    public enum RewardVideoResults { Finished, Skipped, Failed }

    public enum RewardType { Recover }

    /// <summary>
    /// Kept from the first scene on: which services the game uses, scene loading, analytics, and
    /// the banner, interstitial and rewarded video ads.
    /// </summary>
    public class IntegrationManager : Singleton<IntegrationManager>
    {
        /// <summary>
        /// Set from the Preloader scene.
        /// </summary>
        public bool hasServices;
        public bool hasInappPurchases;

        /// <summary>
        /// Subscribers get the result, the reward type and its value. With no subscribers, the
        /// result is dropped.
        /// </summary>
        public event System.Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

        GameObject Canvas;

        public void SetCanvas(GameObject canvas)
        {
            Canvas = canvas;
        }

        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public void UpdateAnalytics(string eventName)
        {
            Debug.Log("Analytics : " + eventName);
        }

        public void ShowBanner()
        {
            Debug.Log("Banner shown");
        }

        public void HideBannerForcefully()
        {
            Debug.Log("Banner hidden");
        }

        public void OnReplayButton()
        {
            ShowInterstitial();
        }

        public void OnHomeButton()
        {
            ShowInterstitial();
        }

        public void OnGameFailed()
        {
            ShowInterstitial();
        }

        public void OnGameCompleted()
        {
            ShowInterstitial();
        }

        public void OnGamePause()
        {
            ShowInterstitial();
        }

        public void OnSettingScreen()
        {
            ShowInterstitial();
        }

        void ShowInterstitial()
        {
            // When no ad is ready, nothing is shown and the caller isn't told.
            if (Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
            }
        }

        public bool hasUnityAds_RewardedVideo()
        {
            return Advertisement.IsReady("rewardedVideo");
        }

        // The result of the video is handed on to OnRewardedVideoCallBack with the reward asked for
        public void ShowUnityAds_RewardedVideo(RewardType type, int value)
        {
            ShowOptions options = new ShowOptions();
            // The type and value the caller asked for are captured here and passed through
            // unchanged with the result.
            options.resultCallback = (result) =>
            {
                // A result name that RewardVideoResults lacks would make Enum.Parse throw
                // ArgumentException.
                RewardVideoResults videoResult = (RewardVideoResults)System.Enum.Parse(typeof(RewardVideoResults), result.ToString());
                if (OnRewardedVideoCallBack != null)
                {
                    OnRewardedVideoCallBack(videoResult, type, value);
                }
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }
}
