/// <summary>
/// Serializable record pairing an id with a top score; the constructor just copies both values into
/// public fields.
/// </summary>
[System.Serializable]
public class MagicContentInfo
{
    //----------------------------------------------------
    // Constructors
    //----------------------------------------------------
    public MagicContentInfo(int _id, int _topScore)
    {
        id = _id;
        topScore = _topScore;

    }

    public int id;
    public int topScore;


}
