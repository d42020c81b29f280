// Stand-in for the store's leaderboard service: it keeps the scores reported here and prints each
// with the best so far; nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Stores
{
    public class Leaderboard : MonoBehaviour
    {
        public readonly List<int> scores = new List<int>();

        public void reportScore(int score)
        {
            scores.Add(score);
            print("Leaderboard: score " + score + ", best " + scores.Max());
        }
    }
}
