/// <summary>
/// Rejects ranking names holding a word of its list, in any case.
/// </summary>
public class BadWordsFilter
{
	private static readonly string[] palavras = new string[] {
		"fuck", "shit", "bitch", "cunt", "dick", "ass",
		"porra", "merda", "caralho", "puta", "bosta"
	};

	public static bool IsBadText(string text)
	{
		string[] words = text.ToLower().Split(' ');
		for(int i = 0; i < words.Length; i++)
		{
			for(int j = 0; j < palavras.Length; j++)
			{
				if(words[i] == palavras[j])
					return true;
			}
		}
		return false;
	}
}
