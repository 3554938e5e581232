/*
 * Starts a quick real-time match in Start and serves as the Play Games listener for that room,
 * passing room events to HUDHandler and ConnectionHandler. On a good connection it hands the first
 * two connected participants and the local id to SetStart and sets play. When the connection fails
 * or a peer drops, it shows the disconnected menu and leaves the room. Incoming messages go
 * straight to SetPlayer.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using SmartLocalization;

public class Room : MonoBehaviour, RealTimeMultiplayerListener {
	
	/// <summary>
	/// One opponent as both minimum and maximum asks for a two-player room.
	/// </summary>
	private const int MinOpponents = 1, MaxOpponents = 1;

	public HUDHandler hudHandler;
	public ConnectionHandler connectionHandler;
	public int GameVariant;
	
	public AudioSource waitmusic;
	
	private float roomProgress = 0f;
	
	private void Start () {
		
		waitmusic.Play();
		
		hudHandler.ShowMenu("waiting");

		PlayGamesPlatform.Instance.RealTime.CreateQuickGame(MinOpponents, MaxOpponents, GameVariant, this);
		
    }
	
	public void OnRoomSetupProgress(float percent)  {
		// Logs only when the percentage differs from the last one reported.
		if (roomProgress != percent) {
			Debug.Log("Program: OnRoomSetupProgress reports " + percent);
		}
		roomProgress = percent;
	}
	
	public void OnRoomConnected(bool success)  {
		Debug.Log("Program: OnRoomConnected reports " + success);
		if (success) {
			waitmusic.Stop();
			List<Participant> parts = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
			// Reads the first two connected participants, which matches the two-player room
			// requested in Start.
			connectionHandler.SetStart(parts[0], parts[1], PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId);
			connectionHandler.play = true;
			hudHandler.ShowMenu("null");
		} else {
			waitmusic.Stop();
			hudHandler.ShowMenu("disconnected");
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		}
	}
	
	public void OnLeftRoom() {

	}
	
	public void OnPeersConnected(string[] participantIds) {
		string str = string.Empty;
		foreach(string id in participantIds)  {
			str += id + " ";
		}
		Debug.Log("Program: OnPeersConnected reports " + str);
	}
	
	public void OnPeersDisconnected(string[] participantIds) {
		hudHandler.ShowMenu("disconnected");
		connectionHandler.ingame = false;
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();
	}
	
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)  {
		connectionHandler.SetPlayer(senderId, data);
	}
}
