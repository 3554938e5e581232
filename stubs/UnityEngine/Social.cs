// Stand-in for the Unity engine: the social API, which hands on to the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}
}
