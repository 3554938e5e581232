// The Google Play Games plug-in's social platform, written from its callers in the game: it hands
// sign-in, achievements and real-time rooms on to the client that PlayGamesClientFactory gives.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		static PlayGamesPlatform instance;
		IPlayGamesClient client;
		PlayGamesLocalUser user;

		PlayGamesPlatform() {
			user = new PlayGamesLocalUser(this);
		}

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null) {
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		// Starts the platform for this run of the game and makes it Social.Active.
		public static void Activate() {
			instance = new PlayGamesPlatform();
			Social.Active = instance;
		}

		// The client is made on first use.
		internal IPlayGamesClient Client {
			get {
				if (client == null) {
					client = PlayGamesClientFactory.GetPlatformPlayGamesClient();
				}
				return client;
			}
		}

		public ILocalUser localUser { get { return user; } }

		public IRealTimeMultiplayerClient RealTime { get { return Client.GetRtmpClient(); } }

		// Progress 100 unlocks the achievement; less is not reported.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (progress >= 100) {
				Client.UnlockAchievement(achievementID, callback);
			} else {
				callback(false);
			}
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) {
			Client.IncrementAchievement(achievementID, steps, callback);
		}
	}

	public class PlayGamesLocalUser : ILocalUser {
		PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform) {
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback) {
			platform.Client.Authenticate(callback);
		}
	}
}
