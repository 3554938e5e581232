// The Google Play Games plug-in's client for the editor, where no Play Games services run: sign-in
// and achievements answer false and its real-time client connects no room.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi {
	public class DummyClient : IPlayGamesClient, IRealTimeMultiplayerClient {
		public void Authenticate(Action<bool> callback) {
			callback(false);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback) {
			callback(false);
		}

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) {
			callback(false);
		}

		public IRealTimeMultiplayerClient GetRtmpClient() {
			return this;
		}

		public void CreateQuickGame(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener) {
			Debug.Log("DummyClient: no room in the editor");
		}

		public List<Participant> GetConnectedParticipants() {
			return new List<Participant>();
		}

		public Participant GetSelf() {
			return null;
		}

		public void SendMessageToAll(bool reliable, byte[] data) { }

		public void LeaveRoom() { }
	}
}
