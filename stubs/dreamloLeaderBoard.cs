// Stand-in for the dreamlo leaderboard's Unity script: only the board codes that GameMaster sets and reads.
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
    public string privateCode = "";
    public string publicCode = "";
}
