// Stand-in for the Google Play Games services of a device and their servers (sign-in,
// achievements, real-time rooms), which are not rebuilt. The static members are the host's: they
// play the services' side and the opponent.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.Android {
	public class AndroidClient : IPlayGamesClient, IRealTimeMultiplayerClient {
		// Host: sign-in refuses while set.
		public static bool refuseSignIn;
		public static Participant localPlayer = new Participant("local", "Player");
		// Host: what the servers keep per achievement id.
		public static HashSet<string> unlocked = new HashSet<string>();
		public static Dictionary<string, int> steps = new Dictionary<string, int>();
		// Host: every message this device sent to the room.
		public static List<byte[]> sent = new List<byte[]>();
		static RealTimeMultiplayerListener listener;
		static List<Participant> participants = new List<Participant>();

		public void Authenticate(Action<bool> callback) {
			callback(!refuseSignIn);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback) {
			unlocked.Add(achievementId);
			callback(true);
		}

		public void IncrementAchievement(string achievementId, int increment, Action<bool> callback) {
			int before;
			steps.TryGetValue(achievementId, out before);
			steps[achievementId] = before + increment;
			callback(true);
		}

		public IRealTimeMultiplayerClient GetRtmpClient() {
			return this;
		}

		// Reports setup progress, then waits for an opponent to join.
		public void CreateQuickGame(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener roomListener) {
			listener = roomListener;
			participants.Clear();
			listener.OnRoomSetupProgress(20f);
		}

		public List<Participant> GetConnectedParticipants() {
			return new List<Participant>(participants);
		}

		public Participant GetSelf() {
			return localPlayer;
		}

		public void SendMessageToAll(bool reliable, byte[] data) {
			sent.Add(data);
		}

		public void LeaveRoom() {
			RealTimeMultiplayerListener left = listener;
			listener = null;
			participants.Clear();
			if (left != null) {
				left.OnLeftRoom();
			}
		}

		// Host: an opponent joins the waiting room, which then connects, participants sorted by id.
		public static void OpponentJoins(string participantId, string displayName) {
			participants.Add(localPlayer);
			participants.Add(new Participant(participantId, displayName));
			participants.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
			listener.OnRoomSetupProgress(100f);
			listener.OnPeersConnected(new string[] { participantId });
			listener.OnRoomConnected(true);
		}

		// Host: the room cannot be set up, as on a network error.
		public static void RoomSetupFails() {
			listener.OnRoomConnected(false);
		}

		// Host: a message from the opponent reaches this device.
		public static void DeliverMessage(byte[] data) {
			listener.OnRealTimeMessageReceived(true, Opponent().ParticipantId, data);
		}

		// Host: the opponent leaves the room.
		public static void OpponentLeaves() {
			string opponentId = Opponent().ParticipantId;
			participants.Remove(Opponent());
			listener.OnPeersDisconnected(new string[] { opponentId });
		}

		// Host: a new device, signed out of no room, with nothing kept.
		public static void Reset() {
			refuseSignIn = false;
			unlocked.Clear();
			steps.Clear();
			sent.Clear();
			listener = null;
			participants.Clear();
		}

		static Participant Opponent() {
			return participants.Find(p => p != localPlayer);
		}
	}
}
