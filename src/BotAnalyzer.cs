/*
 * Loads a CSV of bot game results and derives win statistics from it. loadCSV resets the collected
 * state and reads every row, counting Won and Lost rows. For each win it records moves, shuffles
 * and scores, and counts the wins per move count. From the won rows it computes averages, extremes
 * and three rounded score predictions. It then finds the smallest move count at which cumulative
 * wins reach idealPercent of all rows. Callers set idealPercent through the constructor and read
 * the public fields after loadCSV.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;

public class BotAnalyzer
{

    public List<Dictionary<string, object>> csv;

	public int WonCount = 0;
	public int LostCount = 0;

    public float WonPercent = 0f;

    public float avgMovesCount = 0f;
    public int minMovesCount = 0;
    public int maxMovesCount = 0;

    public float avgScoreBeforeParty = 0f;
    public int minScoreBeforeParty = 0;
    public int maxScoreBeforeParty = 0;

    public float avgFinalScore = 0f;
    public int minFinalScore = 0;
    public int maxFinalScore = 0;

    public int firstScorePredict = 0;
    public int secondScorePredict = 0;
    public int thirdScorePredict = 0;

	public string _csvPath = string.Empty;
	public string _filename = string.Empty;

	public List<int> WonMovesCount = new List<int>();
	public List<int> WonShufflesCount = new List<int>();
	public List<int> WonScoreBeforPartyTime = new List<int>();
	public List<int> WonFinalScore = new List<int>();
	public List<int> WonPartyScore = new List<int>();

	public Dictionary<int, int> movesCountWonDistribution = new Dictionary<int, int>();

	public float idealPercent = 0.35f;
	public int idealMoveCount = 0;

    /// <summary>
    /// wantedPercent is a fraction of all rows, for example 0.35, not a percentage.
    /// </summary>
    public BotAnalyzer(float wantedPercent) {
        idealPercent = wantedPercent;
    }

	public string getFullPathAndFile() {
		return _csvPath + _filename + ".csv";
	}

	public void loadCSV(string path, string filename) {
		
		_csvPath = path;
		_filename = filename;
		
		// A missing file returns early: the new path and filename are kept, along with every
		// statistic from the previous load.
		if(!File.Exists(_csvPath + _filename + ".csv")) {
			return;
		}
		movesCountWonDistribution = new Dictionary<int, int>();
		WonCount = 0;
		LostCount = 0;
		idealMoveCount = 0;
		WonMovesCount = new List<int>();
		WonShufflesCount = new List<int>();
		WonScoreBeforPartyTime = new List<int>();
		WonFinalScore = new List<int>();
		WonPartyScore = new List<int>();
        csv = CSVReader.Read(WorkAround.IO.File.ReadAllText(_csvPath + _filename + ".csv"));

        for (var i = 0; i < csv.Count; i++)
        {
            // Rows whose EndStatus is neither Won nor Lost are skipped here but still count in
            // csv.Count for the ideal move search. Each int.Parse throws if a column of a won row
            // is not an integer.
            switch (csv[i]["EndStatus"].ToString())
            {
                case "Won":
                    WonCount++;
					WonMovesCount.Add(int.Parse(csv[i]["Moves"].ToString()));
					WonShufflesCount.Add(int.Parse(csv[i]["Shuffles"].ToString()));
					WonScoreBeforPartyTime.Add(int.Parse(csv[i]["ScoreBeforPartyTime"].ToString()));
					WonFinalScore.Add(int.Parse(csv[i]["FinalScore"].ToString()));
					WonPartyScore.Add(int.Parse(csv[i]["PartyScore"].ToString()));

					// Tallies wins per move count: three wins at 14 moves give
					// movesCountWonDistribution[14] = 3.
					if(movesCountWonDistribution.ContainsKey(int.Parse(csv[i]["Moves"].ToString()))) {
						movesCountWonDistribution[int.Parse(csv[i]["Moves"].ToString())] = movesCountWonDistribution[int.Parse(csv[i]["Moves"].ToString())] + 1;
					}
					else {
						movesCountWonDistribution.Add(int.Parse(csv[i]["Moves"].ToString()), 1);
					}

                    break;
                case "Lost":
                    LostCount++;
                    break;
                default:
                    break;
            }
        }

        // Percentage over Won and Lost rows only: 30 won and 70 lost give 30.
        WonPercent = (float)WonCount / (float)(WonCount + LostCount) * 100f;

        // With no wins, the averages, extremes and predictions keep their earlier values.
        if (WonCount > 0)
        {
            avgMovesCount = float.Parse(WonMovesCount.Average().ToString());
            maxMovesCount = WonMovesCount.Max();
            minMovesCount = WonMovesCount.Min();

            avgScoreBeforeParty = float.Parse(WonScoreBeforPartyTime.Average().ToString());
            maxScoreBeforeParty = WonScoreBeforPartyTime.Max();
            minScoreBeforeParty = WonScoreBeforPartyTime.Min();

            avgFinalScore = float.Parse(WonFinalScore.Average().ToString());
            maxFinalScore = WonFinalScore.Max();
            minFinalScore = WonFinalScore.Min();


            // Integer division halves the value before rounding, so a minimum of 1250 passes 625
            // to RoundTenDown.
            firstScorePredict = Common.RoundTenDown(minScoreBeforeParty / 2);
            secondScorePredict = Common.RoundHundredDown((int)avgScoreBeforeParty);
            thirdScorePredict = Common.RoundHundredDown((int)avgFinalScore);

			// Sorting comes after min and max are read, so those statistics are unaffected;
			// readers see the highest final score first.
			WonFinalScore.Sort( (x, y)=>y.CompareTo(x) );
        }

		// Calcul Ideal move count
		float cumulativePercent = 0f;
		// Sums win shares per move count, as fractions of all rows, until idealPercent is reached.
		for(int i = 0; i <= this.maxMovesCount; i++) {

			if(movesCountWonDistribution.ContainsKey(i)) {

				cumulativePercent += (float)movesCountWonDistribution[i] / (float)csv.Count;

				// Example: 100 rows, idealPercent 0.35, 20 wins at 12 moves and 18 at 13 give sums
				// of 0.20 and then 0.38, so idealMoveCount is 13; if the sum never reaches
				// idealPercent, it stays 0.
				if(cumulativePercent >= this.idealPercent) {
					idealMoveCount = i;
                    Debug.LogWarning("Ideal Move : " + i);
					break;
				}
			}

		}
    }

    /// <summary>
    /// Returns 0 until a file has been read; after that, the number of data rows, counting rows
    /// that are neither Won nor Lost.
    /// </summary>
    public int totalCount() {
        if(this.csv == null) {
            return 0;
        }

        return this.csv.Count;
    }


    public int Sum(params int[] values)
    {
        int total = 0;
        for (int i = 0; i < values.Length; i++)
        {
            total += values[i];
        }
        return total;
    }

    /// <summary>
    /// Decimal division keeps the fraction: 1 and 2 give 1.5. An empty argument list throws
    /// DivideByZeroException.
    /// </summary>
    public Decimal Average(params int[] values)
    {
        int total = Sum(values);
        return (decimal)total / values.Length;
    }
}
