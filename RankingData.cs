/*
 * Parses the ranking server's reply into records: records are split on "[!!!]" and fields on
 * "[!]", in the order gameid, deviceid, nick, points, position, tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingData
{
	public string gameid;
	public string deviceid;
	public string nick;
	public int points;
	public int position;
	public string tag;

	public static List<RankingData> FromString(string str)
	{
		List<RankingData> list = new List<RankingData>();
		string[] lines = str.Split(new string[]{"[!!!]"}, System.StringSplitOptions.None);
		for(int i = 0; i < lines.Length; i++)
		{
			string[] values = lines[i].Split(new string[]{"[!]"}, System.StringSplitOptions.None);
			// Pieces with fewer than six fields, such as an empty piece after a trailing
			// separator, are dropped; extra fields are ignored, and non-numeric points or position
			// make int.Parse throw.
			if(values.Length >= 6)
			{
				RankingData data = new RankingData();
				data.gameid = values[0];
				data.deviceid = values[1];
				data.nick = values[2];
				data.points = int.Parse(values[3]);
				data.position = int.Parse(values[4]);
				data.tag = values[5];

				list.Add(data);
			}
		}

		return list;
	}

}
