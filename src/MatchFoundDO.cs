/*
 * An immutable pair of an item id and its match count, both set once in the constructor.
 */
using UnityEngine;

public class MatchFoundDO
{
    private string id;
    private int matchCount;

    public MatchFoundDO(string pId, int pCount)
    {
        id = pId;
        matchCount = pCount;
    }

    public string ItemId { get { return id; } }
    public int Count { get { return matchCount; } }
}
