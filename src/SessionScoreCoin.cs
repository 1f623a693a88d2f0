/*
 * Holds the session's score, hit and skunk counters in a single static instance set in Awake.
 * Other scripts add to the counters and read them back, and Reset sets all three to zero.
 */
using UnityEngine;

public class SessionScoreCoin : MonoBehaviour {

    public static SessionScoreCoin sessionInst;

    int currentSceneScore;

    int hits;
    int skuns;

    void Awake()
    {
        sessionInst = this;
    }

    public void Reset()
    {
        currentSceneScore = 0;
        hits = 0;
        skuns = 0;
    }

    public void AddScore(int score)
    {
        currentSceneScore += score;
    }

    public int GetScore()
    {
        return currentSceneScore;
    }

    public void AddHit(int hit)
    {
        hits += hit;
    }

    public int GetHits()
    {
        return hits;
    }

    public void AddSkunk(int skuns)
    {
        this.skuns += skuns;
    }

    public int GetSkunk()
    {
        return skuns;
    }
}
