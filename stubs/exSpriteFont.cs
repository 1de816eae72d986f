// Stand-in for the outside sprite-text plugin's label (exSpriteFont): it keeps the text that was
// last committed, which is what the label shows.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
    public string text = string.Empty;

    /// <summary>
    /// Host's part: the text the label shows since the last Commit.
    /// </summary>
    public string shownText { get; private set; }

    public void Commit()
    {
        shownText = text;
    }
}
