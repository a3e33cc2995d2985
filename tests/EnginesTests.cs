using System;
using System.IO;
using Xunit;

public class EnginesTests
{
	[Fact]
	public void BotAnalyzerSumsUpRecordedRuns()
	{
		string dir = Path.Combine(Path.GetTempPath(), "bot-" + Guid.NewGuid().ToString("N")) + "/";
		Directory.CreateDirectory(dir);
		File.WriteAllText(dir + "runs.csv", "EndStatus,Moves,Shuffles,ScoreBeforPartyTime,FinalScore,PartyScore\n" +
			"Won,10,0,1234,3000,500\nWon,12,1,2000,4000,600\nWon,12,0,3000,5000,700\nLost,20,0,800,800,0\n");
		BotAnalyzer a = new BotAnalyzer(0.35f);
		a.loadCSV(dir, "runs");
		Assert.Equal(3, a.WonCount);
		Assert.Equal(1, a.LostCount);
		Assert.Equal(75f, a.WonPercent);
		Assert.Equal(10, a.minMovesCount);
		Assert.Equal(12, a.maxMovesCount);
		Assert.Equal(34f / 3f, a.avgMovesCount, 3);
		Assert.Equal(new[] { 610, 2000, 4000 }, new[] { a.firstScorePredict, a.secondScorePredict, a.thirdScorePredict });
		Assert.Equal(new[] { 5000, 4000, 3000 }, a.WonFinalScore.ToArray());
		// 10 moves hold a quarter of the runs, 12 reach the wanted 35 %.
		Assert.Equal(12, a.idealMoveCount);
		Assert.Equal(4, a.totalCount());
	}
}
