// Plain stand-in for the Google Play Games leaderboard service: the local user's sign-in completes at the frame's end,
// scores stay in memory and the leaderboard is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		Dictionary<string, long> scores = new Dictionary<string, long>();
		Dictionary<string, double> achievements = new Dictionary<string, double>();

		public ILocalUser localUser { get; } = new PlayGamesLocalUser();

		public static void Activate() {
			Social.Active ??= new PlayGamesPlatform();
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			scores[board] = score;
			callback(true);
		}

		public void ReportProgress(string achievement, double progress, Action<bool> callback) {
			achievements[achievement] = progress;
			callback(true);
		}

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("leaderboard " + board + ": " + scores[board]);
		}
	}

	class PlayGamesLocalUser : ILocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			Engine.Run(SignIn(callback));
		}

		IEnumerator SignIn(Action<bool> callback) {
			yield return null;
			authenticated = true;
			callback(true);
		}
	}
}
