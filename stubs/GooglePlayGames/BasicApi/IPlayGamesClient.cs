// The Google Play Games plug-in's client interface, written from what PlayGamesPlatform calls.
using System;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi {
	public interface IPlayGamesClient {
		void Authenticate(Action<bool> callback);
		void UnlockAchievement(string achievementId, Action<bool> callback);
		void IncrementAchievement(string achievementId, int steps, Action<bool> callback);
		IRealTimeMultiplayerClient GetRtmpClient();
	}
}
