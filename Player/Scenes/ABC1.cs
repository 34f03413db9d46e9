using UnityEngine;
using UnityEngine.UI;

static partial class Program
{
    /// <summary>
    /// ABC1 (room ABC1): the group buttons ANDAR and BAHAR (seats "0" and "1") and the ranks
    /// "1".."13" (the rank in each suit, suit digit then rank), which register themselves; and what
    /// both andar bahar timers hold (BuildAB).
    /// </summary>
    static partial void BuildABC1(ABC1.GameAB game)
    {
        GroupABC1(game.transform, "ANDAR", ABC1.GroupButtonAB.GroupBetType.ANDAR, "0");
        GroupABC1(game.transform, "BAHAR", ABC1.GroupButtonAB.GroupBetType.BAHAR, "1");
        for (int rank = 1; rank <= 13; rank++)
            GroupABC1(game.transform, rank.ToString(), ABC1.GroupButtonAB.GroupBetType.SINGLE, "0" + rank, "1" + rank, "2" + rank, "3" + rank);
        BuildAB(game);
    }

    /// <summary>
    /// A group button whose label child (2 for ANDAR and BAHAR, 1 otherwise) holds the amount
    /// and a chip with its amount.
    /// </summary>
    static void GroupABC1(Transform parent, string name, ABC1.GroupButtonAB.GroupBetType type, params string[] seats)
    {
        GameObject group = NodeAB(name, parent);
        NodeAB("outline", group.transform);
        if (type == ABC1.GroupButtonAB.GroupBetType.ANDAR || type == ABC1.GroupButtonAB.GroupBetType.BAHAR)
            NodeAB("title", group.transform);
        Transform label = NodeAB("label", group.transform).transform;
        Add<Text>("amount", label);
        Add<Text>("amount", NodeAB("chip", label).transform);
        ABC1.GroupButtonAB button = group.AddComponent<ABC1.GroupButtonAB>();
        button._groupBetTypes = type;
        button.connectButtons = seats;
    }
}
