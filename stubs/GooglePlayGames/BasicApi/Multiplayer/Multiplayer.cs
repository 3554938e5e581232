// The Google Play Games plug-in's multiplayer types, written from their callers in the game.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Participant {
		public Participant(string participantId, string displayName) {
			ParticipantId = participantId;
			DisplayName = displayName;
		}

		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }
	}

	// What a real-time room reports to the game.
	public interface RealTimeMultiplayerListener {
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient {
		void CreateQuickGame(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener);
		List<Participant> GetConnectedParticipants();
		Participant GetSelf();
		void SendMessageToAll(bool reliable, byte[] data);
		void LeaveRoom();
	}

	// Named by the plug-in's delegates; the game calls none of their members.
	public class Invitation { }

	public class TurnBasedMatch { }
}
