/*
 * Checks the club calls against the local game server. A club joined from the lobby is kept across
 * a quit and restart and shows with rank 1st in the club report. The server still serves a join
 * after it has refused a POST sent without a body.
 */
using System.Net.Sockets;
using System.Text;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class GameServerTests
{
	[Fact]
	public void AJoinedClubIsKeptAndShownInTheClubReportAlsoAfterARestart()
	{
		string prefs = SocialTests.StartInTheLobby();
		Play.Tap("ClubReportButton", 2f);
		string before = GameHost.Screen();
		Play.Tap("closeButton");
		Play.Tap("JoinClubButton");
		Play.Tap("yesButton", 61f);
		GameHost.Execute("quit");
		// The restart reuses the prefs folder, so the club must come back from what the first run
		// kept.
		SocialTests.StartInTheLobby(prefs);
		Play.Tap("ClubReportButton", 2f);

		Assert.Contains("clubNameLabel: No club yet", before);
		Assert.Contains("clubNameLabel: Club 1\n      rankLabel: 1st", GameHost.Screen());
		Assert.True(ClubManager.userClubInfo.userMemberInfo.me);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AfterAPostWithNoBodyTheServerStillAnswers()
	{
		SocialTests.StartInTheLobby();
		int port = new System.Uri(App.Configuration.appConfig.GetServerURL()).Port;
		string refused;
		using (TcpClient client = new TcpClient("127.0.0.1", port))
		{
			NetworkStream stream = client.GetStream();
			// A raw request with no Content-Length and no body. The server answers it with 411
			// (Length Required), and the join that follows shows that it still serves requests.
			byte[] request = Encoding.ASCII.GetBytes("POST /api/clubs/sync HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
			stream.Write(request, 0, request.Length);
			// 100 bytes are enough to hold the status line that is checked.
			byte[] answer = new byte[100];
			refused = Encoding.ASCII.GetString(answer, 0, stream.Read(answer, 0, answer.Length));
		}
		Play.Tap("JoinClubButton");
		Play.Tap("yesButton", 2f);

		Assert.StartsWith("HTTP/1.1 411", refused);
		Assert.Equal("Club 1", ClubManager.userClubInfo.name);
		Assert.Empty(World.Errors);
	}
}
