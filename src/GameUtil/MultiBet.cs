using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// Holds one ticket's bets. The dictionary passed in is stored by reference. Unity's own
    /// serializer skips Dictionary fields.
    /// </summary>
    [System.Serializable]
    public class MultiBet
    {
        public string ticketID;
        public string gameID;
        public string ticketTime;
        public Dictionary<string, int> multibetDict = new Dictionary<string, int>();
        public MultiBet(string gId, string tickID, Dictionary<string, int> dict, string tickTime)
        {
            gameID = gId;
            ticketID = tickID;
            multibetDict = dict;
            ticketTime = tickTime;

        }
    }
}
