using System.Text;

public static class RandomLetterWords
{
    /// <summary>
    /// _count random letters, A to Z.
    /// </summary>
    public static string Get(int _count)
    {
        StringBuilder _word = new StringBuilder();
        for (int i = 0; i < _count; i++)
        {
            _word.Append((char)('A' + UnityEngine.Random.Range(0, 26)));
        }
        return _word.ToString();
    }
}
